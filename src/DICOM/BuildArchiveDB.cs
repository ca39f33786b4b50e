#region Using directives

using System;
using System.IO;
using System.Windows.Forms;
using DORLELIO.CT.WELRADOR.Dialogs;
using DORLELIO.CT.WELRADOR.Utility;

#endregion Using directives

namespace DORLELIO.CT.WELRADOR.DICOM
{
	/// <summary>
	/// Summary description for BuildArchiveDB.
	/// </summary>
	public class BuildArchiveDB
	{
		#region Data Members

		/// <summary>
		/// Last dot-separated part of the directory path. It names both the archive folder and the
		/// node file, e.g. "scans.A" gives "A". With no dot, the whole path is used.
		/// </summary>
		String nodeName;

		/// <summary>
		/// Parallel arrays, one entry per recorded series; the same index refers to the same series
		/// in each.
		/// </summary>
		String[] patientName;
		String[] studyID;
		String[] seriesID;
		String[] path;
		String[] patID;
		int[] seriesFileNumber;
		String[] studyDate;

		private WorkingProgressBar workingDialog;

		int seriesCount = 0;

		#endregion Data Members

		#region Constructor

		/// <summary>
		/// Builds the archive under the relative "system" folder. Any earlier archive for this node
		/// is deleted first, so each run replaces it.
		/// </summary>
		public BuildArchiveDB(String directory)
		{
			if (directory == null) 
				return;

			String[] name = directory.Split('.');
			nodeName = name[name.Length-1];

			// create the structure if not already there
			DirectoryInfo system = new DirectoryInfo("system");
			if(!system.Exists)
				system.Create();

			system = new DirectoryInfo("system/db");
			if(!system.Exists)
				system.Create();
			system = new DirectoryInfo("system/db/archive");
			if(!system.Exists)
				system.Create();
			system = new DirectoryInfo("system/db/nodes");
			if(!system.Exists)
				system.Create();

			// check to see if something was selected
			DirectoryInfo di = new DirectoryInfo(directory);
			// make sure this directory exists
			if(!di.Exists)
			{
				Console.WriteLine(@"Directory: " + directory +" does not exist");
				return;
			}
				
			// create a folder with the node name
			system = new DirectoryInfo("system/db/archive/"+nodeName);
			if (!system.Exists)
				system.Create();
			else		// else it's already in the system.  flush it.
			{
				system.Delete(true);
				system.Create();
			}
				
			// read the lowest sub-dir
			DirectoryInfo[] dirs = di.GetDirectories();
			// Files lying directly in the directory are never read. Without subfolders, no node
			// file is written.
			if (dirs.Length > 0)
			{
				workingDialog = new WorkingProgressBar();

				// Counting comes first so the progress total matches one increment per leaf
				// folder.
				this.CountSeries(dirs);
				this.workingDialog.Steps = seriesCount;
				this.workingDialog.Activate();
				this.workingDialog.Show();
				this.workingDialog.Refresh();

				readDirectory(dirs);
				
				this.writeNodeFile();
				this.workingDialog.Close();
			}
		}
		#endregion Constructor

		#region Methods
		/// <summary>
		/// Only leaf folders count, one series each.
		/// </summary>
		private void CountSeries(DirectoryInfo[] dirs)
		{
			foreach (DirectoryInfo dir in dirs) 
			{
					var subDir = dir.GetDirectories();
				if (subDir.Length > 0)
					this.CountSeries(subDir);
				else
					this.seriesCount++;
			}
		}
		/// <summary>
		/// Only leaf folders are read. Files in a folder that also has subfolders are ignored.
		/// </summary>
		private void readDirectory(DirectoryInfo[] dirs)
		{
			foreach (DirectoryInfo dir in dirs) 
			{
					var subDir = dir.GetDirectories();
				if (subDir.Length > 0)
					readDirectory(subDir);
				else
					readFiles(dir.GetFiles());
			}
		}

		private void readFiles(FileInfo[] files)
		{
			if (files.Length > 0)
			{
				System.Console.WriteLine(files[0].FullName);

				// create the object
				ArchiveDICOM archive = new ArchiveDICOM(files);
				// The increment comes before the checks so that skipped folders still advance the
				// bar.
				this.workingDialog.Increment();
				// Files is null when every file was skipped or removed as derived.
				if (archive.Files == null)
				{
					System.Console.WriteLine("This folder contains no orginal axial images");
					return;
				}

				// the study and series IDs become folder and file names below the node folder
				String nodeFolder = "system/db/archive/"+this.nodeName;
				String studyFolder = nodeFolder+"/"+archive.StudyID;
				// The IDs come from file contents. One that resolves outside the node or study
				// folder, such as "..", is rejected.
				if (!IsInsideFolder(nodeFolder, studyFolder)
					|| !IsInsideFolder(studyFolder, studyFolder+"/"+archive.SeriesID+"-0.txt"))
				{
					System.Console.WriteLine("Study or series ID does not form an archive path: " + files[0].DirectoryName);
					return;
				}

				// save the object to the main string[] structure
				patientName = WELRADOR.Utility.Array.AppendToArray(patientName,archive.PatientName);
				studyID = WELRADOR.Utility.Array.AppendToArray(studyID, archive.StudyID);
				seriesID = WELRADOR.Utility.Array.AppendToArray(seriesID, archive.SeriesID);
				patID = WELRADOR.Utility.Array.AppendToArray(patID, archive.PatientID);
				seriesFileNumber = WELRADOR.Utility.Array.AppendToArray(seriesFileNumber, 
					archive.Files.Length);
				studyDate = WELRADOR.Utility.Array.AppendToArray(studyDate, archive.StudyDate);

				// make the StudyID folder if it doesn't already exist
				DirectoryInfo di = new DirectoryInfo("system/db/archive/"+this.nodeName+"/"+archive.StudyID);
				if (!di.Exists)
					di.Create();

				// make the archive structure
				bool written = false;
				// set a hard-coded limit for the number of series that can be loaded.  
				// This should be sufficient.  
				for (int i=0; i<1000; i++)
				{
					FileInfo fi = new FileInfo("system/db/archive/"+this.nodeName+"/"+archive.StudyID+"/"+archive.SeriesID+"-"+i.ToString()+".txt");
					if (!fi.Exists)
					{
						written = true;
						this.path = WELRADOR.Utility.Array.AppendToArray(this.path, "system/db/archive/"+this.nodeName+"/"+archive.StudyID+"/"+archive.SeriesID+"-"+i.ToString()+".txt");
						StreamWriter sr = fi.CreateText();
						foreach (String s in archive.Files)
							sr.WriteLine(s);
						sr.Close();
						break;
					}
				}
				if (!written)
					MessageBox.Show("Error: Rebuild Failed - The number of series is greater than 1000");

			}
			else
				System.Console.WriteLine("no files were in the folder");
		}

		/// <summary>
		/// A trailing separator is added to both paths, so "A" does not match "AB". Case is
		/// ignored.
		/// </summary>
		private static bool IsInsideFolder(String baseFolder, String candidate)
		{
			String basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			String fullPath = Path.GetFullPath(candidate).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Groups series by study. One Patient line is written for the first remaining entry, then
		/// a series line for it and for every later entry with the same study ID. Each written
		/// entry is removed from all arrays.
		/// </summary>
		void writeNodeFile()
		{
			FileInfo node = new FileInfo("system/db/nodes/"+this.nodeName);
			StreamWriter sw = node.CreateText();

			// go through the temporary structure to create a list of 
			// unique studies
			String study;
			// Ends only once studyID becomes null; with no series recorded, the node file is left
			// empty.
			while (studyID != null)
			{
				study = studyID[0];
				sw.WriteLine("Patient="+patientName[0]+"="+patID[0]+"="+studyID[0]+"="+studyDate[0]);
				sw.WriteLine("series="+seriesID[0]+"="+path[0]+"="+seriesFileNumber[0].ToString());

				// remove the elements that have been read
				patID = WELRADOR.Utility.Array.RemoveFromArray(patID, 0);
				seriesFileNumber = WELRADOR.Utility.Array.RemoveFromArray(seriesFileNumber, 0);
				studyDate = WELRADOR.Utility.Array.RemoveFromArray(studyDate,0);
				studyID = WELRADOR.Utility.Array.RemoveFromArray(studyID, 0);
				seriesID = WELRADOR.Utility.Array.RemoveFromArray(seriesID, 0);
				patientName = WELRADOR.Utility.Array.RemoveFromArray(patientName, 0);
				this.path = WELRADOR.Utility.Array.RemoveFromArray(this.path, 0);
						
				if (studyID == null)
				{
					sw.Close();
					break;
				}

				// go through the rest of the bundle to find files with the 
				// same studyID
				for (int i=0; i<studyID.Length; i++)
				{
					if (studyID[i].Equals(study))
					{
						sw.WriteLine("series="+seriesID[i]+"="+path[i]+"="+seriesFileNumber[i].ToString());

						// remove this line
						patID = WELRADOR.Utility.Array.RemoveFromArray(patID, i);
						seriesFileNumber = WELRADOR.Utility.Array.RemoveFromArray(seriesFileNumber, i);
						studyDate = WELRADOR.Utility.Array.RemoveFromArray(studyDate, i);
						studyID = WELRADOR.Utility.Array.RemoveFromArray(studyID, i);
						seriesID = WELRADOR.Utility.Array.RemoveFromArray(seriesID, i);
						patientName = WELRADOR.Utility.Array.RemoveFromArray(patientName, i);
						this.path = WELRADOR.Utility.Array.RemoveFromArray(this.path, i);
						// The removal shifts the next entry into index i, so i is stepped back to
						// check it.
						i--;
					}
					// check if this was the last node to search
					if (studyID == null)
						break;
				}
			}
			sw.Close();
		}

		public void Help()
		{
		}

		public void About()
		{
			Console.WriteLine(@"Author: Sam Sample");
			Console.WriteLine(@"Date: ");
			Console.WriteLine(@"Owner: Example Systems - WELRADOR");
		}
		#endregion Methods

	}
}
