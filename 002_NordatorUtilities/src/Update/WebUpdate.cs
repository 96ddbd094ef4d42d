/*
 * Reads an XML update manifest from a web address or a local file and stages each listed zip whose
 * Version exceeds VersaoBase. GetUpdateFiles clears the Update folder under the application
 * folder, and the private overload downloads or finds each zip and unzips it into a subfolder
 * named by its Destination. Web downloads run through WebClient while the calling thread pumps
 * messages and polls the flags DownloadCompleted sets. A zip holding the application's own
 * executable has it copied straight into the application folder. VersaoBase is then raised to the
 * highest version processed, and the base class Update moves the staged files into place.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;


namespace Nordator.Utilities.Update
{
	public class WebUpdate : WebUpdateBase
	{
		// Fields...
		protected bool bWebSource;
		/// <summary>
		/// Set by DownloadCompleted and polled by the wait loop; a clean end and a cancel or error
		/// never both hold.
		/// </summary>
		protected bool bDownloadEnded;
		protected bool bDownloadCanceled;
		protected string sTempFolder;
		private frmWait _wait;

		// Methods...
		public WebUpdate() { }

		public static bool IsWebUpdateSource(string sWebUpdateFile)
		{
			// "http" or "www" at the start, in any case, means a web source; anything else is read
			// as a file path.
			return (sWebUpdateFile.StartsWith("http", StringComparison.InvariantCultureIgnoreCase)
					|| sWebUpdateFile.StartsWith("www", StringComparison.InvariantCultureIgnoreCase));
		}

		public bool GetUpdateFiles(string sWebUpdateFile)
		{
			// Honors file versions and shows no progress.
			return GetUpdateFiles(sWebUpdateFile, false, null);
		}

		public bool GetUpdateFiles(string sWebUpdateFile, bool ignoreVersion, frmWait wait)
		{
			
			InitLogFile();

			Trace.WriteLine("Starting copy of remote files...");

			bWebSource = IsWebUpdateSource(sWebUpdateFile); // Check if file is in remote server...

			DataSet dsUpdates = new DataSet();
			try
			{
				if (bWebSource)
				{
                    if (!sWebUpdateFile.StartsWith("http", StringComparison.InvariantCultureIgnoreCase)) sWebUpdateFile = "http://" + sWebUpdateFile;
					using (XmlTextReader xr = new XmlTextReader(sWebUpdateFile))
					{
						// With no resolver, external DTDs and entities named in the manifest are
						// not fetched.
						xr.XmlResolver = null;
						dsUpdates.ReadXml(xr);
					}
				}
				else
				{
					using (StreamReader sr = new StreamReader(sWebUpdateFile, Encoding.Default))
					{
						using (StringReader sro = new StringReader(sr.ReadToEnd()))
						{
							dsUpdates.ReadXml(sro);
						}
					}
				}

				// Without a base version every row versioned above 0.0 qualifies.
				if (VersaoBase == null)
					VersaoBase = new Version();

				// Drops the file name and the separator before it, e.g. "a/b/list.xml" gives
				// "a/b", the folder that holds the zips.
				string webUpdateSourceFolder = sWebUpdateFile.Substring(0, sWebUpdateFile.Length - Path.GetFileName(sWebUpdateFile).Length - 1);

				string UpdateFolder = Path.Combine(appFolder, SolsariaMED_UpdateFolder);

				// The staging folder is emptied each run, so only files from this manifest remain
				// in it.
				if (Directory.Exists(UpdateFolder))
					Directory.Delete(UpdateFolder, true);

				Directory.CreateDirectory(UpdateFolder);

				_wait = wait;

				Version maxVersao = GetUpdateFiles(webUpdateSourceFolder, UpdateFolder, dsUpdates, ignoreVersion);


				dsUpdates = null;

				if (maxVersao > VersaoBase)
				{
					VersaoBase = maxVersao;
					WriteLogLine("Final Version\t" + VersaoBase.ToString());
					WriteLogLine("Operation finished!\n" + DateTime.Now.ToString());
				}
				// True when at least one destination subfolder was staged; zips unzipped into the
				// reports folder land outside it and do not count.
				return (Directory.GetDirectories(UpdateFolder).Length != 0);
			}
			catch (Exception ex)
			{
				string sMessage = "Error during application update:\r\n" + ex.Message;
				WriteLogLine(sMessage);

				// In silent mode errors go to the event log and false is returned; otherwise an
				// ApplicationException wraps the original.
				if (bSilent)
					EventLog.WriteEntry(SolsariaMED_EventLogSource, sMessage, EventLogEntryType.Error);
				else
					throw new ApplicationException(sMessage, ex);
				return false;
			}
		}

		protected Exception downloadException;

		private Version GetUpdateFiles(string sSourceFolder, string sDestFolder, DataSet dsUpdates, bool ignoreVersion)
		{
			string sTempFolder = null;

			// maxVersion tracks the highest row processed, while VersaoBase stays fixed so every
			// row is compared with the starting version.
			Version maxVersion = (Version)VersaoBase.Clone();

			if (_wait != null)
			{
				_wait.ResetProgress(WaitProgress.Main, dsUpdates.Tables[0].Rows.Count);
				_wait.SetBarStyle(WaitProgress.Main, ProgressBarStyle.Continuous);
				_wait.SetBarStyle(WaitProgress.Child, ProgressBarStyle.Continuous);
				_wait.ShowChildProgress = true;
			}


			foreach (DataRow drUpdate in dsUpdates.Tables[0].Rows)
			{
				// A Version value that cannot be parsed throws and ends the whole run through the
				// caller's catch.
				Version fileVersion = new Version(drUpdate.Null2String("Version"));
				if (_wait != null)
				{
					_wait.InfoText = "Copying files";
					_wait.IncreaseProgress(WaitProgress.Main);
					_wait.ResetProgress(WaitProgress.Child, 100);
					Application.DoEvents();
				}

				// check file version
				if (fileVersion > VersaoBase || ignoreVersion)
				{
					string sSourceFile = drUpdate.Null2String("File");

					List<string> filesNames = null;

					if (bWebSource)
					{
						if (_wait != null)
						{
							_wait.InfoText = "Downloading file " + sSourceFile;
						}

						// The temp folder is created on the first download only and deleted after
						// the loop.
						if (sTempFolder == null)
						{
							sTempFolder = Path.Combine(Path.GetTempPath(), appName + SolsariaMED_UpdateFolder);

							if (!Directory.Exists(sTempFolder))
								Directory.CreateDirectory(sTempFolder);
						}

						string sFileName = sSourceFile;
						sSourceFile = Path.Combine(sTempFolder, sFileName);

						if (File.Exists(sSourceFile))
							File.Delete(sSourceFile);

						using (WebClient wc = new WebClient())
						{
							int iTimeoutCounter = 18000;	// steps of 100 ms: half an hour
							// Reset per file so the previous file's completion cannot end this
							// wait.
							bDownloadEnded = bDownloadCanceled = false;
							wc.DownloadFileCompleted += DownloadCompleted;
							wc.DownloadProgressChanged += DownloadProgressChanged;
							wc.DownloadFileAsync(new Uri(sSourceFolder + "/" + sFileName), sSourceFile);

							// Pumping messages lets WebClient's progress and completion events run
							// on this thread; the loop ends on completion, cancel, error or after
							// 18000 steps.
							for (; iTimeoutCounter > 0 && !bDownloadEnded && !bDownloadCanceled; iTimeoutCounter--)
							{
								Application.DoEvents();
								Thread.Sleep(100);
							}
							// An error is rethrown before the timeout and cancel checks, so it
							// surfaces as itself.
							if (downloadException != null)
								throw (downloadException);
							if (iTimeoutCounter == 0)
							{
								wc.CancelAsync();
								throw new TimeoutException("Timeout downloading update file - " + sFileName);
							}

							if (bDownloadCanceled)
								throw new OperationCanceledException("Canceled while downloading update file - " + sFileName);
						}

					}
					else
					{
						sSourceFile = Path.Combine(sSourceFolder, sSourceFile);
					}

					// A missing zip is skipped without a message but its version still counts
					// toward maxVersion.
					if (File.Exists(sSourceFile))
					{
						string sDestinationFolder = drUpdate.Null2String("Destination");

						// REPORTS, in any case, unzips straight into ReportFolder and is skipped
						// when none is set; other destinations become subfolders of the staging
						// folder.
						if (sDestinationFolder.ToUpper().Equals("REPORTS"))
						{
							sDestinationFolder = (sReportFolder.Length > 0 ? sReportFolder : "");
						}
						else
						{
							sDestinationFolder = Path.Combine(sDestFolder, drUpdate.Null2String("Destination"));
						}

						if (sDestinationFolder.Length > 0)
						{
							WriteLogLine("Unziping " + drUpdate.Null2String("File") + " to " + sDestinationFolder);

							filesNames = SolsariaZip.UnzipToFolder(sSourceFile, sDestinationFolder);
							
							#region update executable
							string myName = appName + ".exe";
							// The running application's executable is copied over the one in
							// appFolder and removed from staging; the other names are only logged.
							if( filesNames.Contains(myName))
							{
								File.Copy(Path.Combine(sDestinationFolder, myName), Path.Combine(appFolder, myName), true);
								File.Delete(Path.Combine(sDestinationFolder, myName));
								WriteLogLine("\t" + myName + " moved to " + appFolder);
								filesNames.Remove(myName);
							}
							#endregion
							for (int i = 0; i < filesNames.Count; i++)
							{
								WriteLogLine("\t" + filesNames[i]);
							}
						}
					}
					if (_wait != null)
					{
						_wait.SetProgress(WaitProgress.Child, 100);
					}

					if (fileVersion > maxVersion)
						maxVersion = fileVersion;
				}
			}

			if (sTempFolder != null)
				Directory.Delete(sTempFolder, true);
			return maxVersion;
		}

		private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			if ( _wait != null)
			{
				_wait.SetProgress(WaitProgress.Child, e.ProgressPercentage);
				Application.DoEvents();
			}

		}

		/// <summary>
		/// Error and cancel both set bDownloadCanceled; only a clean finish sets bDownloadEnded.
		/// </summary>
		private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
		{
			downloadException = e.Error;
			bDownloadCanceled = (e.Cancelled || downloadException != null);
			bDownloadEnded = !bDownloadCanceled;

            if (downloadException != null)
            {
                System.Diagnostics.Trace.WriteLine("Download Error! - " + downloadException.Message);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("Download completed!");
            }
		}
	}
}
