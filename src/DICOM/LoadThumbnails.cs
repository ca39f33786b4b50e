using System;
using System.IO;

namespace DORLELIO.CT.WELRADOR.DICOM
{
    /// <summary>
    /// This is a connector class for the thumbnails.
    /// </summary>

    public class LoadThumbnails : DICOMObject
    {
        /// <summary>
        /// Gray scaled thumbnails. 
        /// [row] - [column] - [image index] 
        /// </summary>
        private int[, ,] thumbnails;

        /// <summary>
        /// The gray scaled thumbnails.
        /// </summary>
        public int[, ,] getCurrFrameValue { get { return thumbnails; } }

        /// <summary>
        /// Loads the thumbnails of the given files.
        /// </summary>
        /// <param name="files">files with thumbnails</param>
        public LoadThumbnails(string[] files)
        {
            // A null list leaves the arrays unallocated, and getCurrFrameValue returns null.
            if (files == null)
                return;
            iCurrentFrame = 0;
            iZsize = files.Length;
            // Indexed [row, column, image]; the image index comes last here.
            iData = new ushort[64, 64, iZsize];
            thumbnails = new int[64, 64, iZsize];
            // Files are stored in array order, so files[k] becomes image k.
            foreach (String file in files)
            {
                f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
                getAll(file);
                f.Close();
                iCurrentFrame++;
            }
        }

        /// <summary>
        /// Returns the next tag; pixel data gets the thumbnail length.
        /// </summary>
        protected override int GetNextTag()
        {
            int group = GetShort();
            int element = GetShort();
            int tag = (group << 16) | element;
            elementLength = GetLength();
            if (tag == 0x7FE00010) // pixel data
            {
                // Forced to one byte per pixel of a 64 by 64 thumbnail (4096), whatever length the
                // file gives.
                elementLength = 64 * 64;
            }
            return tag;
        }

        /// <summary>
        /// Looks for and loads the thumbnail grayscale image values.
        /// </summary>
        /// <param name="file">file with thumbnail grayscale image values</param>
        protected override void getAll(String file)
        {
            location = 0;
            #region skip preabmle at beginning of file
            long skipCount = ID_OFFSET;
            while (skipCount > 0)
            {
                long before = f.Position;
                long bytesRead = f.Seek(skipCount, SeekOrigin.Current) - before;
                skipCount -= bytesRead;
            }
            #endregion            
            location += ID_OFFSET;
            //without the DICM prefix, read the file from its start
            if (!GetString(4).Equals(DICM))
            {
                f.Close();
                f = new BufferedStream(new FileStream(file, FileMode.Open, FileAccess.Read));
                location = 0;
            }
            bool moreTags = true;
            while (moreTags)
            {
                int currTag = GetNextTag();
                String s = Tag2hex(currTag);
                if ((location & 1) != 0)
                {
                    oddLocations = true;
                    // While dicmFound is set, an odd-aligned tag ends the read for this file and
                    // leaves its thumbnail unchanged.
                    if (dicmFound)
                    {
                        return;
                    }
                }
                switch (currTag)
                {
                    // This tag hands reading to SearchThumbnailHeader and ends the file. Its value
                    // is not skipped first.
                    case 0x00880200:
                        SearchThumbnailHeader();
                        return;

                    case 0x7FE00010:     // 7fe0 pd data
                        System.Console.WriteLine("moretags = false");
                        moreTags = false;
                        break;

                    default:
                        // Nothing to see here
                        location += elementLength;
                        f.Position = location;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the thumbnail pixel values behind the thumbnail header.
        /// </summary>
        protected void SearchThumbnailHeader()
        {
            // Eight bytes are consumed through GetByte so that location keeps matching the stream
            // position.
            GetByte();
            GetByte();
            GetByte();
            GetByte();
            GetByte();
            GetByte();
            GetByte();
            GetByte();
            bool moreTags = true;
            while (moreTags)
            {
                int currTag = GetNextTag();
                String s = Tag2hex(currTag);
                if ((location & 1) != 0)
                {
                    oddLocations = true;
                    if (dicmFound)
                    {
                        return;
                    }
                }

                switch (currTag)
                {
                    case (int)TAG.PIXEL_DATA:
                        if (elementLength == 0)
                            return;
                        else 
                        {
                            moreTags = false;
                            for (int rowNum = 0; rowNum < 64; rowNum++)
                            {
                                for (int colNum = 0; colNum < 64; colNum++)
                                {
                                    try
                                    {
                                        // Each byte is one gray value, written to both arrays.
                                        thumbnails[rowNum, colNum, iCurrentFrame] = iData[rowNum, colNum, iCurrentFrame] = (ushort)Math.Max(f.ReadByte(), 0) ;	// 0 past the end
                                    }
                                    catch(Exception e)
                                    {
                                        // no more values
                                        iData[rowNum, colNum, iCurrentFrame] = 0;
                                    }
                                }
                            }
                        }
                        return;

                    default:
                        // Nothing to see here
                        location += elementLength;
                        f.Position = location;
                        break;
                }
            }
        }
    }
}
