/* Stand-in for the two kernel32.dll calls the library makes (VirtualAlloc, VirtualFree), for
 * Mono on Linux, where kernel32 has neither. Memory comes zero-filled, as committed pages do. */
#include <stdlib.h>

void *VirtualAlloc(void *address, int size, int allocationType, int protect)
{
	(void)address; (void)allocationType; (void)protect;
	return size > 0 ? calloc(1, (size_t)size) : NULL;
}

int VirtualFree(void *address, int size, int freeType)
{
	(void)size; (void)freeType;
	free(address);
	return 1;
}
