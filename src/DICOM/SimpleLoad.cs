/*
 * Builds an ordered list of DICOM file paths from one directory, chosen in a dialog or given as a
 * path. ArchiveDICOM picks from the directory's own files, and OrderFiles sorts the picked names.
 */
using System;
using System.IO;
using DORLELIO.CT.WELRADOR.Dialogs;

namespace DORLELIO.CT.WELRADOR.DICOM {

	/// <summary>
	/// Description of SimpleLoad.
	/// </summary>
	public class SimpleLoad {
	    public static string[] GetList() {
			Directories d = new Directories();
	        System.Windows.Forms.DialogResult dr = d.ShowDialog();
	        // Cancelling the dialog or picking a missing directory gives null instead of a list.
	        if (dr == System.Windows.Forms.DialogResult.Cancel) {
	            return null;
	        }

			DirectoryInfo dif = new DirectoryInfo(d.Directory);
			if (!dif.Exists)
				return null;
			if (dif.GetDirectories() == null)
				return null;

			ArchiveDICOM ad = new ArchiveDICOM(dif.GetFiles());
			String[] files = ad.Files;
			OrderFiles of = new OrderFiles(files);
			files = of.Files;
			return files;
		}

        /// <summary>
        /// Same as GetList() but takes the directory path directly, with no dialog.
        /// </summary>
        public static string[] GetList(string dir) {
            DirectoryInfo dif = new DirectoryInfo(dir);
            if (!dif.Exists)
                return null;
            if (dif.GetDirectories() == null)
                return null;

            ArchiveDICOM ad = new ArchiveDICOM(dif.GetFiles());
            String[] files = ad.Files;
            OrderFiles of = new OrderFiles(files);
            files = of.Files;
            return files;
        }
		
		public void Help() {
			
		}
		
		/// <summary>
		/// Prints fixed author and ownership lines to the console.
		/// </summary>
		public void About() {
			Console.WriteLine("Author: John Doe");
			Console.WriteLine("Date: ");
			Console.WriteLine("Owner: Example Imaging Corp - Research Group");
		}
	}
}
