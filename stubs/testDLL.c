/* Stand-in for the native region fill (testDLL.dll) that Utility.Matrix calls: RG and
 * GetAllNeighbors fill, in place, the 4-connected region of the seed's value with 1. The frame is
 * row-major (y * xsize + x); xbuffer and ybuffer are work buffers of one slot per pixel. */

static unsigned char fill(unsigned char *frame, int *xbuffer, int *ybuffer,
	int xseed, int yseed, int xsize, int ysize)
{
	static const int dx[4] = { 1, -1, 0, 0 }, dy[4] = { 0, 0, 1, -1 };
	unsigned char value;
	int count = 0;

	if (xseed < 0 || xseed >= xsize || yseed < 0 || yseed >= ysize)
		return 0;
	value = frame[yseed * xsize + xseed];
	if (value == 1)
		return value;
	/* a pixel is set to 1 when pushed, so each is pushed once */
	frame[yseed * xsize + xseed] = 1;
	xbuffer[count] = xseed;
	ybuffer[count++] = yseed;
	while (count > 0)
	{
		int x = xbuffer[--count], y = ybuffer[count], d;
		for (d = 0; d < 4; d++)
		{
			int nx = x + dx[d], ny = y + dy[d];
			if (nx >= 0 && nx < xsize && ny >= 0 && ny < ysize && frame[ny * xsize + nx] == value)
			{
				frame[ny * xsize + nx] = 1;
				xbuffer[count] = nx;
				ybuffer[count++] = ny;
			}
		}
	}
	return value;
}

void RG(unsigned char *frame, int *xbuffer, int *ybuffer, int xseed, int yseed, int xsize, int ysize)
{
	fill(frame, xbuffer, ybuffer, xseed, yseed, xsize, ysize);
}

unsigned char GetAllNeighbors(unsigned char *frame, int *xbuffer, int *ybuffer,
	int xseed, int yseed, int xsize, int ysize)
{
	return fill(frame, xbuffer, ybuffer, xseed, yseed, xsize, ysize);
}
