using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DORLELIO.CT.WELRADOR.Definition
{
    public class ImagePixels : IImagePixels, IDisposable, ICloneable
    {
        /// <summary>
        /// Flag values passed to VirtualAlloc and VirtualFree: commit pages, read/write protection,
        /// and release of the whole region.
        /// </summary>
        private const int MemCommit = 0x1000;
        private const int PageReadWrite = 0x04;
        private const int MemRelease = 0x8000;

        /// Reserves or commits a region of memory within the virtual address space of a specified process. 
        /// The function initializes the memory it allocates to zero, unless MEM_RESET is used.
        /// The pointer that specifies a desired starting address for the region of pages that you want to allocate. 
        /// If you are reserving memory, the function rounds this address down to the nearest multiple of the allocation granularity.
        /// If you are committing memory that is already reserved, the function rounds this address down to the nearest page boundary. 
        /// To determine the size of a page and the allocation granularity on the host computer, use the GetSystemInfo function.
        /// If this parameter is NULL, the system determines where to allocate the region.
        /// The size of the region, in bytes. If the lpAddress parameter is NULL, the function rounds this value up to the next page boundary. 
        /// Otherwise, the system allocates all pages spanning from lpAddress to lpAddress+dwSize.
        /// Since the lpAddress parameter is rounded down to the nearest page boundary, the allocated pages can exceed the requested dwSize amount 
        /// (by up to nearly 1 page minus the minimum allocation unit of the page).
        /// The type of allocation. 
        /// This parameter must contain one of the following values: MEM_COMMIT | MEM_RESERVE | MEM_RESET | MEM_TOP_DOWN | 
        /// MEM_WRITE_WATCH | MEM_LARGE_PAGES | MEM_PHYSICAL | MEM_RESERVE_PLACEHOLDER | MEM_RESET_UNDO
        /// The memory protection for the region of pages to be allocated. If the pages are being committed, you can specify any one of the memory protection constants.
        /// If the function succeeds, the return value is the base address of the allocated region of pages.
        [DllImport("kernel32.dll")]
        static extern IntPtr VirtualAlloc(IntPtr lpAddress, int dwSize, int flAllocationType, int flProtect);

        /// Releases, decommits, or releases and decommits a region of memory within the virtual address space of a specified process.
        [DllImport("kernel32.dll")]
        static extern int VirtualFree(IntPtr lpAddress, int dwSize, int dwFreeType);

        int width;
        int height;
        PixelFormat pixelFormat;
        IntPtr data;

        public ImagePixels(int width, int height, PixelFormat pixelFormat)
        {
            this.width = width;
            this.height = height;
            this.pixelFormat = pixelFormat;

            int bytesPerPixel = 1;
            int channels = 1;

            // A format not listed here keeps the defaults of one byte and one channel, so it gets
            // width * height bytes.
            switch (pixelFormat)
            {
                case PixelFormat.GRAY_8:
                    bytesPerPixel = 1;
                    channels = 1;
                    break;
                case PixelFormat.GRAY_16:
                    bytesPerPixel = 2;
                    channels = 1;
                    break;
                case PixelFormat.RGB:
                    bytesPerPixel = 1;
                    channels = 3;
                    break;
                case PixelFormat.ARGB:
                    bytesPerPixel = 1;
                    channels = 4;
                    break;
            }

            // Calculate and store image size
            int imageSize = width * height * bytesPerPixel * channels;

            // Allocate raw image
            data = AllocateForRawIO(imageSize);
            // VirtualAlloc returns null on failure, so the object is never left holding no buffer.
            if (data == IntPtr.Zero)
            {
                throw new System.OutOfMemoryException("Error allocating image");
            }
        }

        /// Allocates raw I/O memory for the given size.
        /// The size.
        /// IntPtr the allocated memory
        private static IntPtr AllocateForRawIO(int size)
        {
            // With a null address the system picks the location and rounds the size up to whole
            // pages; committed pages start zeroed.
            return VirtualAlloc(IntPtr.Zero, size, MemCommit, PageReadWrite);
        }

        /// Free the specified address.
        /// The address.
        private static void FreeRawIO(IntPtr address)
        {
            // MEM_RELEASE needs a size of zero and the base address VirtualAlloc returned, and
            // frees the whole region.
            VirtualFree(address, 0, MemRelease);
        }

        /// Destructor.
        ~ImagePixels()
        {
            // Frees the native buffer when Dispose was never called.
            Dispose(false);
        }

        /// Copy the image.
        /// The original.
        private unsafe void CopyFrom(IImagePixels original)
        {
            int pixelCount = 0;
            int bytesPerPixel = 1;
            int channels = 1;

            switch (this.pixelFormat)
            {
                case PixelFormat.GRAY_8:
                    channels = 1;
                    break;
                case PixelFormat.GRAY_16:
                    bytesPerPixel = 2;
                    channels = 1;
                    break;
                case PixelFormat.RGB:
                    channels = 3;
                    break;
                case PixelFormat.ARGB:
                    channels = 4;
                    break;
            }

            // Calculate and store image size
            pixelCount = width * height * bytesPerPixel * channels;

            // Unlock is called in finally so each Lock stays paired even if the copy throws.
            byte* src = (byte*)original.Lock();
            byte* dst = (byte*)this.Lock();
            try
            {
                for (int i = 0; i < pixelCount; i++)
                {
                    dst[i] = src[i];
                }
            }
            finally
            {
                original.Unlock();
                this.Unlock();
            }
        }

        /// Releases the raw image memory.
        public void Dispose()
        {
            Dispose(true);
            // The buffer is already freed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// Dispose implementation.
        /// true
        /// if [disposing]; false otherwise.
        private void Dispose(bool disposing)
        {
            // Resetting the pointer makes a second Dispose, or a later finalizer run, do nothing.
            if (data != IntPtr.Zero)
            {
                FreeRawIO(data);
                data = IntPtr.Zero;
            }
        }

        /// Gets the width.
        /// The width.
        public int Width
        {
            get
            {
                return width;
            }
        }

        /// Gets the pixel format.
        /// The pixel format.
        public PixelFormat PixelFormat
        {
            get
            {
                return pixelFormat;
            }
        }

        /// Gets the height.
        /// The height.
        public int Height
        {
            get
            {
                return height;
            }
        }

        /// Unlock the image.
        public void Unlock()
        {
        }

        /// Lock the image.
        /// IntPtr the raw image.
        public IntPtr Lock()
        {
            // Returns IntPtr.Zero after Dispose.
            return data;
        }

        /// Returns a new cloned instance of the image with the same content.
        /// A cloned object of this image.
        public object Clone()
        {
            ImagePixels tmpImg = new ImagePixels(Width, Height, this.PixelFormat);
            tmpImg.CopyFrom(this);
            return tmpImg;
        }
    }
}
