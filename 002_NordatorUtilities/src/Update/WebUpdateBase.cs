/*
 * Holds the shared settings, logging and install step for updaters. Update walks each subfolder of
 * the Update folder under ApplicationFolder, maps its name to a real destination, copies each file
 * that is missing or newer (or every file with ignoreVersion) and deletes what it moved. Logging
 * goes to a log file in the application folder when LogToFile is on, and always to Trace; the file
 * opens on first use and Dispose closes it. Silent turns message boxes into event log entries or
 * exceptions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Policy;
using System.Windows.Forms;

namespace Nordator.Utilities.Update
{
	public class WebUpdateBase : IDisposable
	{
		public enum eUpdateAction
		{
			DoNothing,
			RegisterDll,
			ForceOverwrite
		}

		#region Constants
		protected const string SolsariaMED_UpdateFolder = "Update";
		protected const string SolsariaMED_EventLogSource = "SolsariaMED";
		protected const string sLogFileName = "WebUpdate.log";

		#endregion
		#region Fields
		protected string sReportFolder = "", appName = "", appFolder = "";
		protected bool bLog = true;
		#endregion
		#region public methods
		public WebUpdateBase()
		{
			// ApplicationFolder defaults to the folder of the running executable.
			ApplicationFolder = Path.GetDirectoryName(Application.ExecutablePath);
		}

		protected bool bSilent;
		public bool Silent {
			get { return bSilent; }
			set { bSilent = value; }
		}

		public bool LogToFile {
			get { return bLog; }
			set { bLog = value; }
		}

		protected Version _versaoBase;
		public Version VersaoBase {
			get { return _versaoBase; }
			set { _versaoBase = value; }
		}

		public string ReportFolder {
			get { return sReportFolder; }
			set { sReportFolder = value; }
		}

		public string ApplicationName {
			get { return appName; }
			set { appName = value; }
		}
		public string ApplicationFolder {
			get { return appFolder; }
			set { appFolder = value; }
		}
		#endregion

		#region protected methods & fields

		protected StreamWriter logFile;

		/// <summary>
		/// Compares case-insensitively: the executable's name, ApplicationName or UPDATER give
		/// appFolder, REPORTS gives ReportFolder, SYSTEM gives an empty string meaning skip, and
		/// anything else throws.
		/// </summary>
		protected string GetDestinationFolder(string sDestination)
		{
			sDestination = sDestination.ToUpper();
			if (sDestination.Equals(Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToUpper())
				|| sDestination.Equals(appName.ToUpper())
				|| sDestination.Equals("UPDATER"))
			{
				return appFolder;
			}
			else if (sDestination.Equals("REPORTS"))
			{
				return sReportFolder;
			}
			else if (sDestination.Equals("SYSTEM"))
			{
				return "";
			}
			throw new ApplicationException("Invalid destination in XML update file (" + sDestination + ")");
		}

		#endregion


		public bool HasUpdates {
			get {
				string sUpdateFolder = Path.Combine(Path.Combine(appFolder, Path.Combine(SolsariaMED_UpdateFolder)));
				bool bHasUpdates = (Directory.Exists(sUpdateFolder));
				if( bHasUpdates)
					bHasUpdates = (Directory.GetDirectories(sUpdateFolder).Length > 0 
							|| Directory.GetFiles(sUpdateFolder).Length > 0);
				return bHasUpdates;
			}
		}
		/// <summary>
		/// Finalize copy of files after download or local copy - read all new files and move to destination folders
		/// </summary>
		/// <param name="ignoreVersion">Copy files regardless of their version</param>
		public bool Update(bool ignoreVersion = false)
		{
			bool retValue = true;
			string sUpdateFolder = Path.Combine(Path.Combine(appFolder, Path.Combine(SolsariaMED_UpdateFolder)));

			if (Directory.Exists(sUpdateFolder))
			{
				InitLogFile();

				WriteLogLine("Starting file replacement...");
				foreach (string sFolder in Directory.GetDirectories(sUpdateFolder))
				{
					// retValue stays true only if every top-level folder succeeded; each folder
					// name picks its destination.
					retValue &= Update(sFolder, ignoreVersion);
					// A folder is deleted only once empty, so files kept by Ignore leave it in
					// place.
					if ( Directory.GetFileSystemEntries(sFolder).Length == 0)
					{
						// erase folder if all files and sub folders were moved (no logging)
						Directory.Delete(sFolder);
					}
				}

				WriteLogLine("\nOperation finished!\n" + DateTime.Now.ToString());
			}
			return retValue;
		}

		/// <summary>
		/// Recursive: sSourceFolder stays the top-level staged folder whose name picks the
		/// destination, while sPath is the path inside it, e.g. UPDATER with sPath "x" copies into
		/// appFolder\x.
		/// </summary>
		protected bool Update(string sSourceFolder, bool ignoreVersion, string sPath = "")
		{
			bool retValue = true;
			string sSubFolder = Path.Combine(sSourceFolder, sPath);
			string sDestFolder = Path.Combine(GetDestinationFolder(Path.GetFileName(sSourceFolder)), sPath);

			// don't copy to system folders.....
			if (sDestFolder.Length == 0)
				return true;

			if (!Directory.Exists(sDestFolder))
				Directory.CreateDirectory(sDestFolder);

			// process sub folders
			foreach (string sFolder in Directory.GetDirectories(sSubFolder))
			{
				string sFolderName = Path.GetFileName(sFolder);
				// Subfolders are handled first, depth-first, and each is removed once emptied.
				retValue &= Update(sSourceFolder, ignoreVersion, Path.Combine(sPath, sFolderName));
				if (Directory.GetFileSystemEntries(sFolder).Length == 0)
				{
					// erase folder if all files and sub folders were moved (no logging)
					Directory.Delete(sFolder);
				}
			}

			foreach (string sFile in Directory.GetFiles(sSubFolder))
			{
				try
				{
					string sFileName = Path.GetFileName(sFile);
					string sDestFile = Path.Combine(sDestFolder, sFileName);
					bool deleteItem = true;


					// The application's own executable is never copied here but is still deleted
					// from staging.
					if (!sFileName.Equals(appName + ".exe", StringComparison.InvariantCultureIgnoreCase))
					{
						bool bNeedUpdate = (ignoreVersion || !File.Exists(sDestFile));

						WriteLog("\t" + FillSpaces(sFileName, 35));
						if (!bNeedUpdate)
						{
							FileVersionInfo fviTemp = FileVersionInfo.GetVersionInfo(sFile);
							FileVersionInfo fviActual = FileVersionInfo.GetVersionInfo(sDestFile);

							Version verTemp = new Version(fviTemp.FileMajorPart, fviTemp.FileMinorPart, fviTemp.FileBuildPart, fviTemp.FilePrivatePart);
							Version verDest = new Version(fviActual.FileMajorPart, fviActual.FileMinorPart, fviActual.FileBuildPart, fviActual.FilePrivatePart);

							bNeedUpdate = (verTemp == new Version(0, 0, 0, 0) || verDest < verTemp);

							WriteLog(FillSpaces(verDest.ToString(), 20) + FillSpaces(verTemp.ToString(), 20) + "\t");
						}

						if (bNeedUpdate)
						{
							bool doIt = false;
							do
							{
								try
								{
									if (File.Exists(sDestFile) && (File.GetAttributes(sDestFile) & FileAttributes.ReadOnly) != 0)
									{
										// Read-only is cleared so the overwrite can succeed.
										File.SetAttributes(sDestFile, FileAttributes.Normal);
									}
									File.Copy(sFile, sDestFile, true);
									doIt = true;
								}
								catch (Exception ex)
								{
									if (bSilent)
										throw;

									// Abort returns false and leaves the rest staged, Retry loops,
									// and Ignore moves on but keeps the staged file.
									DialogResult result = MessageBox.Show("Failed to update file.\n" + ex.Message, appName + SolsariaMED_UpdateFolder,
										MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
									if (result == DialogResult.Abort)
										return false;
									if (result == DialogResult.Ignore)
									{
										doIt = true;
										deleteItem = false;
									}
								}
							} while (!doIt);
						}
						WriteLogLine((bNeedUpdate ? "" : "NOT ") + "Updated!");
					}
					// delete file if all copus was sucefull (no exceptions)
					if (deleteItem)
						File.Delete(sFile);
				}
				catch (Exception ex1)
				{
					// Any failure ends this folder with false, reported by event log when silent
					// or by message box otherwise.
					string sMessage = "Failed to update file.\n" + ex1.Message;

					if (bLog )
						WriteLogLine(sMessage);
					if (bSilent)
						EventLog.WriteEntry(SolsariaMED_EventLogSource, sMessage, EventLogEntryType.Error);
					else
						MessageBox.Show(sMessage, appName + SolsariaMED_UpdateFolder, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

			}
			return retValue;
		}


		protected void InitLogFile()
		{
			// Opens the log for appending once, writing a header with the time, folders and base
			// version; later calls do nothing while it is open.
			if (bLog && logFile == null)
			{
				logFile = new StreamWriter(Path.Combine(appFolder, sLogFileName), true);
				logFile.WriteLine("\n###################");
				logFile.WriteLine(DateTime.Now);
				logFile.WriteLine();
				logFile.WriteLine("Application Folder:\t" + appFolder);
				if (!string.IsNullOrEmpty(sReportFolder))
					logFile.WriteLine("Reports Folder:\t\t" + sReportFolder);
				else
					logFile.WriteLine("Reports Folder not defined");
				if (VersaoBase != null)
					logFile.WriteLine("Base Version:\t\t" + VersaoBase.ToString());
				else
					logFile.WriteLine("Base Version not found");
				logFile.WriteLine();
			}
		}

		/// <summary>
		/// Writes to the log file when logging is on, opening it on first use, and always to Trace;
		/// WriteLog below does the same without a line break.
		/// </summary>
		protected void WriteLogLine(string sBuf)
		{
			if (bLog)
			{
				if (logFile == null)
					InitLogFile();

				logFile.WriteLine(sBuf);
			}

			Trace.WriteLine(sBuf);
		}

		protected void WriteLog(string sBuf)
		{
			if (bLog)
			{
				if (logFile == null)
					InitLogFile();

				logFile.Write(sBuf);
			}

			Trace.Write(sBuf);
		}

		private string FillSpaces(string sBuf, int tam)
		{
			// Right-pads to tam characters and returns longer strings unchanged, e.g. "a.dll" with
			// 35 gives "a.dll" plus 30 spaces.
			if (sBuf.Length >= tam) return sBuf;
			return sBuf + new string(' ', tam - Math.Min(sBuf.Length, tam));
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && (logFile != null))
			{
				// Flushes only a writable stream, then clears logFile so a later log call opens a
				// fresh one.
				if (logFile.BaseStream != null && logFile.BaseStream.CanWrite)
					logFile.Flush();
				logFile.Close();
				logFile.Dispose();
				logFile = null;
			}
		}

		#endregion


	}

}
