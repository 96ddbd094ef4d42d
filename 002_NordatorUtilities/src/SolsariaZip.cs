/*
 * Packs files into zip archives and unpacks them through System.IO.Compression. Every create
 * method first deletes any archive already at the target path, so each call builds a fresh archive
 * rather than adding to an old one. The path-based UnzipToFolder opens the file and passes the
 * stream to the stream-based overload. That overload resolves each entry against the target folder
 * and refuses any entry that would land outside it.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Nordator.Utilities
{
    public static class SolsariaZip
    {
        #region Create ZIP file

        /// <summary>
        /// Writes an archive with one entry. The entry is named by filename when NullIfEmpty
        /// returns a non-null value, otherwise by the source file's own name.
        /// </summary>
        public static void ZipFile(string zipFilename, string sourceFile, string filename = null)
        {
            if (!File.Exists(sourceFile)) throw new FileNotFoundException($"The specified file {sourceFile} could not be found. Zipping aborted");
            // Opening in Create mode fails when the file already exists, so an old archive is
            // removed first.
            if (File.Exists(zipFilename)) File.Delete(zipFilename);

            using (ZipArchive za = System.IO.Compression.ZipFile.Open(zipFilename, ZipArchiveMode.Create))
                za.CreateEntryFromFile(sourceFile, filename.NullIfEmpty() ?? Path.GetFileName(sourceFile));
            
        }
 

        public static void ZipMultipleFiles(string zipFilename, params string[] sourceFiles)
        {
            // With no sources the method returns before touching an existing archive at
            // zipFilename.
            if (sourceFiles.Length == 0) return;

            if (File.Exists(zipFilename)) File.Delete(zipFilename);

            // Update mode creates the archive file when it does not exist yet.
            using (ZipArchive newFile = System.IO.Compression.ZipFile.Open(zipFilename, ZipArchiveMode.Update))
            {
                foreach (string file in sourceFiles)
                {
                    // A missing file throws partway through the loop. Entries already added stay
                    // in the archive, which is written when the using block disposes it.
                    if (!File.Exists(file)) throw new FileNotFoundException($"The specified file {file} could not be found. Zipping aborted");
                    // Entries are named by file name only, so two sources with the same name in
                    // different folders give two entries with the same name.
                    newFile.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
        }


        public static void ZipFolder(string zipFilename, string folderName, bool includeSubFolders = false)
        {
            if (File.Exists(zipFilename)) File.Delete(zipFilename);

            // With subfolders, CreateFromDirectory stores the whole tree with relative paths.
            // Otherwise only top-level files are added, each under its bare name.
            if (includeSubFolders)
            {
                System.IO.Compression.ZipFile.CreateFromDirectory(folderName, zipFilename);
                return;
            }

            using (ZipArchive zip = System.IO.Compression.ZipFile.Open(zipFilename, ZipArchiveMode.Update))
            {
                string[] sourceFiles = Directory.GetFiles(folderName, "*", SearchOption.TopDirectoryOnly);
                foreach (string file in sourceFiles)
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
            }

            return;
        }

        #endregion

        #region Extract ZIP file

        public static List<string> UnzipToFolder(string zipFileName, string targetDirectory)
        {
            if (!File.Exists(zipFileName)) throw new FileNotFoundException($"The specified file {zipFileName} could not be found. Unzipping aborted");

            using (var fs = File.OpenRead(zipFileName))
            return UnzipToFolder(fs, targetDirectory);
        }

        /// <summary>
        /// Returns the FullName of every extracted entry in archive order. An empty targetDirectory
        /// means the current directory.
        /// </summary>
        public static List<string> UnzipToFolder(Stream fileStream, string targetDirectory)
        {
            List<string> res = new List<string>();

            string basePath = Path.GetFullPath(targetDirectory == string.Empty ? "." : targetDirectory);
            // The trailing separator makes the prefix test below exact; without it, a base of
            // C:\out would also match C:\outer\file.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            using (ZipArchive archive = new ZipArchive(fileStream, ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry file in archive.Entries)
                    {
                        string completeFileName = Path.GetFullPath(Path.Combine(basePath, file.FullName));
                        // An entry whose resolved path leaves the base, such as one named ../x,
                        // throws. Entries extracted before it remain on disk.
                        if (!completeFileName.StartsWith(basePath, System.StringComparison.OrdinalIgnoreCase))
                            throw new IOException($"The entry {file.FullName} would be extracted outside of {targetDirectory}. Unzipping aborted");

                        string directory = Path.GetDirectoryName(completeFileName);

                        if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);
                        // A folder entry (its name ends in a separator) only needs its folder.
                        if (file.Name.Length == 0) continue;

                        res.Add(file.FullName);
                        file.ExtractToFile(completeFileName, true);
                    }
                }
            return res;
        }


        public static void UnzipSingleFile(string zipFileName, string targetFile)
        {
            if (!File.Exists(zipFileName)) throw new FileNotFoundException($"The specified file {zipFileName} could not be found. Unzipping aborted");


            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zipFileName))
            {
                // Matches on the entry's file-name part, ignoring folders and case. When nothing
                // matches, the first file entry is extracted under targetFile's name instead. An
                // archive without file entries does nothing.
                ZipArchiveEntry entry = archive.Entries.FirstOrDefault(e => string.Equals(e.Name, Path.GetFileName(targetFile), System.StringComparison.OrdinalIgnoreCase));

                if (entry == null && archive.Entries.Count > 0)
                    entry = archive.Entries.FirstOrDefault(e => e.Name.Length > 0);

                if (entry != null)
                {
                    // The ReadOnly flag is cleared so that the overwriting extraction below is not
                    // refused.
                    if (File.Exists(targetFile))
                    {
                        System.IO.FileAttributes attributes = File.GetAttributes(targetFile);
                        if ((attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly) File.SetAttributes(targetFile, attributes & ~System.IO.FileAttributes.ReadOnly);
                    }

                    entry.ExtractToFile(targetFile, true);
                }
            }
        }

        #endregion
    }
}
