/*
 * Keeps existence checks on slow or unreachable paths from blocking the caller longer than a set
 * time, and adds static helpers that empty folders, delete and move files, guess a text encoding
 * and read whole files. FileExists and DirectoryExists start a worker thread that runs File.Exists
 * or Directory.Exists and writes the instance field _exists. Meanwhile the calling thread polls
 * every 100 ms until the worker ends or TimeOut is used up. Because that field belongs to the
 * instance, each static overload builds a fresh SearchEngine. The other helpers keep no state.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Nordator.Utilities.SystemManagement
{
    /// <summary>
    /// This class encapsulate search file e folder functionality in order to protect
    /// application when a directory or file doesn't exists and has something
    /// wrong with an acess, where this verification freeze application (in case 
    /// server is unreachable);
    /// </summary>
    public class SearchEngine
    {
        #region "Fields"

        /// <summary>
        /// Default time before file checking timeout.
        /// </summary>
        public const int DEFAULT_TIMEOUT = 5000;

        /// <summary>
        /// Internal timer built so user define default timeout until stop attribbute. this timer is normally 0.1 second.
        /// </summary>
        private const int timerInterval = 100;

        /// <summary>
        /// internal flag created to indicate if path is Valid.
        /// </summary>
        private bool _exists;

        #endregion



        #region "Constructors"

       
        /// <summary>
        /// Class default constructor.
        /// </summary>
        public SearchEngine()
        {
            TimeOut = DEFAULT_TIMEOUT;
        }

        /// <summary>
        /// Class full constructor.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="timeOut"></param>
        public SearchEngine(string path, Int32 timeOut)
        {
            Path = path;
            TimeOut = timeOut;
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Timeout property defines the timeout of a f. (default) 5.0 seconds
        /// </summary>
        public Int32 TimeOut { get; set; }

        /// <summary>
        /// Path of a file.
        /// </summary>
        public string Path { get; set; }

        #endregion

        #region "Exists functions"

        /// <summary>
        /// Static function to verify a file existance with default 5 seconds timeout.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool FileExists(string path)
        {
            SearchEngine search = new SearchEngine(path, DEFAULT_TIMEOUT);
            return search.FileExists();
        }

        /// <summary>
        /// Static function to verify a file existence passing a custom timeout.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static bool FileExists(string path, Int32 timeOut)
        {
            SearchEngine search = new SearchEngine(path, timeOut);
            return search.FileExists();
        }

        /// <summary>
        /// Verify if a file or folder exists based on its timeout.
        /// </summary>
        /// <returns></returns>
        public bool FileExists()
        {
            // Reset first, so a check abandoned at the timeout reports false rather than a result
            // left by an earlier call.
            _exists = false;

            Int32 time = 0;

            Thread myThread = new Thread(new ThreadStart(CheckFileExistence));
            myThread.Start();

            // The wait rounds up to whole 100 ms steps. With TimeOut 250 the loop sleeps at time
            // 0, 100 and 200 and stops at 300. With TimeOut 0 or less it does not wait at all. The
            // default of 5000 allows up to 50 sleeps.
            for (; myThread.IsAlive && time < TimeOut; time += timerInterval)
            {
                Thread.Sleep(timerInterval);
            }

            // A worker still running at this point is treated as stuck on the path. It is aborted,
            // and the method returns _exists, which is normally still false.
            if (myThread.IsAlive)
            {
                myThread.Abort();
            }

            return _exists;
        }

        #endregion

        /// <summary>
        /// Static function to clean files from an especific folder.
        /// </summary>
        /// <param name="sReportFolder"></param>
        public static void EmptyDirectory(string sReportFolder)
        {
            // Keeps the folder itself but removes its files, then each subfolder with all its
            // contents. The first delete that throws ends the run and leaves the rest in place,
            // and the exception reaches the caller.
            DirectoryInfo directory = new DirectoryInfo(sReportFolder);

            foreach (FileInfo file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (DirectoryInfo subdirectory in directory.GetDirectories())
            {
                subdirectory.Delete(true);
            }
        }

        /// <summary>
        /// Static function to clean files from an especific folder.
        /// </summary>
        /// <param name="sReportFolder"></param>
        /// <returns>
        /// sucess or failure operation
        /// </returns>
        public static bool TryEmptyDirectory(string sReportFolder)
        {
            // Every file and subfolder is tried even after a failure, and the result is false if
            // any delete threw. Listing the folder happens outside the try blocks, so an error
            // there still propagates.
            var sucess = true;
            DirectoryInfo directory = new DirectoryInfo(sReportFolder);

            foreach (FileInfo file in directory.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch
                {
                    sucess = false;
                }
            }

            foreach (DirectoryInfo subdirectory in directory.GetDirectories())
            {
                try
                {
                    subdirectory.Delete(true);
                }
                catch
                {
                    sucess = false;
                }
            }

            return sucess;
        }
        #region "Directory Exists functions"

        /// <summary>
        /// Static function to verify a directory existence with default 5 seconds timeout.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool DirectoryExists(string path)
        {
            SearchEngine search = new SearchEngine(path, DEFAULT_TIMEOUT);
            return search.DirectoryExists();
        }

        /// <summary>
        /// Static function to verify a directory existence passing a custom timeout.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public static bool DirectoryExists(string path, Int32 timeOut)
        {
            SearchEngine search = new SearchEngine(path, timeOut);
            return search.DirectoryExists();
        }

        /// <summary>
        /// Verify if a directory exists based on its timeout.
        /// </summary>
        /// <returns></returns>
        public bool DirectoryExists()
        {
            // Uses the same timed scheme as FileExists, but because Directory.Exists is used, a
            // path that names a file reports false.
            _exists = false;

            Int32 time = 0;

            Thread myThread = new Thread(new ThreadStart(CheckDirectoryExistence));
            myThread.Start();

            for (; myThread.IsAlive && time < TimeOut; time += timerInterval)
            {
                Thread.Sleep(timerInterval);
            }

            if (myThread.IsAlive)
            {
                myThread.Abort();
            }

            return _exists;
        }

        #endregion

        #region "Threading functions"

        /// <summary>
        /// Internal function to verify in other thread a file existence.
        /// </summary>
        private void CheckFileExistence()
        {
            // Runs on the worker thread, and its only output is the shared _exists field.
            _exists = File.Exists(Path);
        }

        /// <summary>
        /// Internal function to verify if a directory exists.
        /// </summary>
        private void CheckDirectoryExistence()
        {
            _exists = Directory.Exists(Path);
        }

        #endregion

        /// <summary>
        /// Retrieve last directory name based on its path.
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static string GetLastDirectoryName(string sPath)
        {
            // Returns the second-to-last part after splitting on the platform separator. For
            // C:\a\b\report.txt the parts are C:, a, b and report.txt, which gives b. For C:\a\b\
            // the trailing empty part also gives b. Null, empty or single-part input returns an
            // empty string.
            if (!string.IsNullOrEmpty(sPath))
            {
                string[] directories = sPath.Split(System.IO.Path.DirectorySeparatorChar);

                int totalDirectories = directories.Count();

                if (totalDirectories > 1)
                {
                    return directories[totalDirectories - 2];
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// A UNC path counts as a network path by its prefix alone. Anything else is judged by the
        /// drive type of its root, so Z:\reports is checked through Z:\. Any exception, for example
        /// from malformed path text, yields false.
        /// </summary>
        public static bool IsNetworkPath(string path)
        {
            try
            {
                // Validação de entrada
                if (NorleRen.IsNullOrWhiteSpace(path))
                {
                    return false;
                }

                // Verificação para caminhos UNC 
                if (path.StartsWith("\\\\"))
                {
                    return true;
                }

                // Obtenção da letra da unidade do caminho
                DirectoryInfo dir = new DirectoryInfo(path);
                var driveInfo = new DriveInfo(dir.Root.ToString());

                // Verificação do tipo de drive
                return driveInfo.DriveType == DriveType.Network;
            }
            catch
            {
                // Tratamento de erro para caminhos inválidos
                return false;
            }
        }

        /// <summary>
        /// Every listed file is tried, and the result is false if any delete threw. File.Delete
        /// does not throw for a missing file, so absent files count as success.
        /// </summary>
        public static bool TryDeleteFile(params string[] files)
        {
            bool sucesso = true;

            foreach (var file in files)
            {
                try
                {
                    System.IO.File.Delete(file);
                }
                catch
                {
                    sucesso = false;
                }
            }

            return sucesso;
        }

        /// <summary>
        /// File.Move does not overwrite, so an existing destination file gives false rather than an
        /// exception.
        /// </summary>
        public static bool TryMoveFile(string sourceFileName, string destFileName)
        {
            var sucess = true;
            try
            {
                File.Move(sourceFileName, destFileName);
            }
            catch
            {
                sucess = false;
            }

            return sucess;
        }



        /// <summary>
        /// Função para copiar arquivos da pasta do sistema para a pasta do usuário
        /// </summary>
        /// <param name="sDestinationFolder"></param>
        /// <param name="arrSourceFullPath"></param>
        public static bool MoveFileToFolder(string sDestinationFolder, params string[] arrSourceFullPath)
        {
            // Null or empty entries are skipped and do not affect the result. Any other failure
            // sets the result to false, and the remaining files are still processed.
            var sucess = true;
            foreach (var sourceFilePath in arrSourceFullPath)
            {
                if (!string.IsNullOrEmpty(sourceFilePath))
                {
                    try
                    {
                        // The timed DirectoryExists runs again for every file, so an unreachable
                        // destination can cost up to the default 5 second timeout per file.
                        if (!SearchEngine.DirectoryExists(sDestinationFolder)) Directory.CreateDirectory(sDestinationFolder);
                        string fileName = System.IO.Path.GetFileName(sourceFilePath);
                        File.Copy(sourceFilePath, System.IO.Path.Combine(sDestinationFolder, fileName), true);
                        // The copy overwrites any same-named file, and the source is deleted only
                        // after that copy succeeded. A failed delete therefore leaves the file in
                        // both places and the result false.
                        File.Delete(sourceFilePath);
                    }
                    catch
                    {
                        sucess = false;
                    }
                }
            }

            return sucess;
        }

        /// <summary>
        /// Compares the first four bytes with byte-order marks in a fixed order, and the first
        /// match wins. Without a match it returns defaultEncoding, or Encoding.Default when none is
        /// given, which on .NET Framework is the system ANSI code page.
        /// </summary>
        public static Encoding GetEncoding(string filename, Encoding defaultEncoding = null)
        {
            // Read the BOM
            var bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                file.Read(bom, 0, 4);
            }

            // Analyze the BOM
            if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
            if (bom[0] == 0xff && bom[1] == 0xfe && bom[2] == 0 && bom[3] == 0) return Encoding.UTF32; //UTF-32LE
            if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
            if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
            if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return new UTF32Encoding(true, true);
            return defaultEncoding ?? Encoding.Default;
        }

        public static byte[] ReadAllBytes(string path)
        {
            byte[] bytes;
            // FileShare.ReadWrite lets the read go ahead while another process holds the file open
            // for writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                int index = 0;
                long fileLength = stream.Length;
                if (fileLength > int.MaxValue)
                    throw new IOException("IO.IO_FileTooLong2GB");

                int count = (int)fileLength;
                bytes = new byte[count];
                // Stream.Read may return fewer bytes than asked, so the loop keeps going until the
                // length captured at the start is filled. A zero return before that means the file
                // shrank, and it raises an IOException.
                while (count > 0)
                {
                    int n = stream.Read(bytes, index, count);
                    if (n == 0)
                        throw new IOException("Unexpected EndOfFile");

                    index += n;
                    count -= n;
                }
            }
            return bytes;
        }
    } // CLass
} // NameSpace
