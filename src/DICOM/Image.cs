using System;
using Microsoft.Win32;

using DORLELIO.CT.WELRADOR.Definition;

namespace DORLELIO.CT.WELRADOR.Dicom
{
    /// <summary>
    /// Owns one native buffer from VirtualAlloc, freed exactly once by Dispose or the finalizer,
    /// whichever runs first.
    /// </summary>
    public class Image
    {
        /// <summary>
        /// Values of the Win32 flags passed to VirtualAlloc and VirtualFree, so they must stay as
        /// written.
        /// </summary>
        private const int MEM_COMMIT = 0x1000;
        private const int PAGE_READWRITE = 0x04;
        private const int MEM_RELEASE = 0x8000;

        // The location of the image file
        private String _path;
        // The location of the memory buffer containing the image data
        private IntPtr _address;
        private MetaData _metaData;

        #region Resource Management

        [System.Runtime.InteropServices.DllImport(@"kernel32.dll")]
        private static extern IntPtr VirtualAlloc(
            IntPtr lpAddress,   // Starting address
            int dwSize,         // Size to allocate 
            int flAllocationType, // Type of allocation (reserve, commit)
            int flProtect         // Type of access protection
        );

        // Releases a region of multipurpose memory
        [System.Runtime.InteropServices.DllImport(@"kernel32.dll")]
        private static extern int VirtualFree(
            IntPtr lpAddress,   // Address to release 
            int dwSize,         // Size to release 
            int dwFreeType        // Type of free operation
        );

        # endregion

        #region Accessor Functions

        public MetaData MetaData
        {
            get { return _metaData; }
            set { _metaData = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        #endregion

        /// <summary>
        /// Allocates an image buffer with the specified size
        /// </summary>
        /// <remarks>
        /// The Image object allocates memory for raw I/O. 
        /// This constructor can throw a System.OutOfMemoryException.
        /// </remarks>
        /// <param name="size">
        /// The number of bytes to allocate for this image.
        /// </param>
        public Image(int size)
        {
            _address = AllocateForRawIO(size);
            // VirtualAlloc returns null on failure, for example when size is zero or more than can
            // be committed.
            if (_address == IntPtr.Zero)
                throw new OutOfMemoryException("Error allocating image");
        }
        
        #region Basic Plumbing Code - Resource Mangement, Initialization, Disposal, Finalization, etc.

        /// <summary>
        /// Destructor
        /// </summary>
        ~Image()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability
            Dispose(false);
        }

        /// <summary>
        /// Dispose - releases memory for this image
        /// </summary>
        public void Dispose()
        {
            // Call the disposal function to dispose of any managed
            // or unmanaged resources - source (this), disposing (true)
            Dispose(true);

            // Call the GarbageCollector's suppress finalize function.
            // Since we just disposed our managed / unmanaged resources,
            // prevent the GarbageCollector from calling the
            // destructor which will Dispose them again
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal Dispose Function - called by Dispose and Destructor
        /// </summary>
        /// <param name="disposing">
        /// True when called from Dispose.
        /// False when called from the destructor.
        /// </param>
        private void Dispose(bool disposing)
        {
            // The zero check makes a second Dispose, or a finalizer run after Dispose, do nothing.
            // Resetting _address keeps that true. The native block is freed on both paths because
            // the runtime never reclaims it.
            if (_address != IntPtr.Zero)
            {
                FreeRawIO(_address);
                _address = IntPtr.Zero;
            }
        }

        #endregion

        #region Allocation / Deallocation - Plumbing Code - fill in _address

        private static IntPtr AllocateForRawIO(int size)
        {
            // A null base lets the system choose the address. Committed pages start zero-filled,
            // and size is rounded up to whole pages.
            return VirtualAlloc(
                IntPtr.Zero,
                size,
                MEM_COMMIT,
                PAGE_READWRITE);
        }

        private static void FreeRawIO(IntPtr address)
        {
            // MEM_RELEASE requires a size of 0 and frees the whole region allocated at this base
            // address.
            VirtualFree(address, 0, MEM_RELEASE);
        }
        #endregion

        #region Buffer Locking / Unlocking

        /// <summary>
        /// Lock Buffer to frame data
        /// </summary>
        /// <returns></returns>
        public IntPtr Lock()
        {
            // The address is valid only until Dispose. After that this returns IntPtr.Zero.
            return _address;
        }

        public void Unlock()
        {
        }

        #endregion
    }
}
