// Stand-in for Rebex.IO.Compression (Rebex ZIP, served only with a paid key): the members the editor
// and dalrebex call, handing the zip work on to SharpZipLib. Entry names take '\' or '/' and are looked
// up ignoring case; local paths may use '\' (the callers' Windows paths).
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

namespace Rebex.IO.Compression
{
    #region Enums and event arguments
    public enum ArchiveOpenMode { Open, OpenOrCreate, Create }

    public enum ArchiveAccessMode { Read, ReadWrite }

    public enum ArchiveSaveAction { Default, None }

    public enum ArchiveOperation { Compress, Extract }

    public enum ArchiveOperationStep { FileProcessed, DataProcessed }

    public enum ArchiveProblemType { FileOverwrite, IntegrityCheck }

    [Flags]
    public enum ArchiveProblemActions { Fail = 1, Overwrite = 2, Skip = 4, Delete = 8 }

    public class ArchiveOperationResult
    {
        public int FilesAffected { get; internal set; }
    }

    public class ZipProgressChangedEventArgs : EventArgs
    {
        public ArchiveOperation Operation { get; internal set; }
        public ArchiveOperationStep OperationStep { get; internal set; }
        public string ArchiveItemPath { get; internal set; }
        public string ExternalItemPath { get; internal set; }
        public long CurrentFileLength { get; internal set; }
        public int FilesProcessed { get; internal set; }
        public int FilesTotal { get; internal set; }
        public int CurrentFileProgressPercentage { get; internal set; }
        public int ProgressPercentage { get; internal set; }
    }

    public class ZipProblemDetectedEventArgs : EventArgs
    {
        internal ArchiveProblemActions possibleActions;
        public ArchiveProblemType ProblemType { get; internal set; }
        public ArchiveOperation Operation { get; internal set; }
        public string ArchiveItemPath { get; internal set; }
        public string ExternalItemPath { get; internal set; }
        public ArchiveProblemActions Action { get; set; }

        public bool IsActionPossible(ArchiveProblemActions actionArg)
        {
            return (possibleActions & actionArg) == actionArg;
        }
    }
    #endregion

    /// <summary>
    /// A zip file opened for reading (SharpZipLib ZipFile) or created for writing (ZipOutputStream, each
    /// Add compresses at once). ExtractFile to a stream leaves the stream where the entry starts.
    /// </summary>
    public class ZipArchive : IDisposable
    {
        private ZipFile zipFile;
        private ZipOutputStream zipOut;
        private readonly ArchiveAccessMode accessMode;
        private string password;
        private long bytesTotal, bytesDone;

        public event EventHandler<ZipProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<ZipProblemDetectedEventArgs> ProblemDetected;

        public ZipArchive(string pathArg) : this(pathArg, ArchiveOpenMode.OpenOrCreate, ArchiveAccessMode.ReadWrite)
        {
        }

        public ZipArchive(string pathArg, ArchiveOpenMode openModeArg) : this(pathArg, openModeArg, ArchiveAccessMode.ReadWrite)
        {
        }

        public ZipArchive(string pathArg, ArchiveOpenMode openModeArg, ArchiveAccessMode accessModeArg)
        {
            string path = LocalPath(pathArg);
            accessMode = accessModeArg;
            if (openModeArg == ArchiveOpenMode.Create || (openModeArg == ArchiveOpenMode.OpenOrCreate && !File.Exists(path)))
            {
                if (accessModeArg == ArchiveAccessMode.Read)
                    throw new ArgumentException("Een nieuw archief kan niet alleen-lezen geopend worden.");
                zipOut = new ZipOutputStream(File.Create(path));
            }
            else
                zipFile = new ZipFile(path);
        }

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                if (zipFile != null)
                    zipFile.Password = value;
                if (zipOut != null)
                    zipOut.Password = value;
            }
        }

        #region Add
        /// <summary>
        /// Adds a file, or a folder with everything below it; a folder's entries start with its own name
        /// (C:\x\Project gives Project\...).
        /// </summary>
        public ArchiveOperationResult Add(string pathArg)
        {
            if (accessMode == ArchiveAccessMode.Read || (zipOut == null && zipFile == null))
                throw new InvalidOperationException("Het archief is niet geopend om te schrijven.");
            string path = LocalPath(pathArg);
            if (path.Length > 1)
                path = path.TrimEnd(Path.DirectorySeparatorChar);
            List<KeyValuePair<string, string>> files = new List<KeyValuePair<string, string>>();
            List<string> emptyDirs = new List<string>();
            if (Directory.Exists(path))
            {
                int cut = Path.GetDirectoryName(path).TrimEnd(Path.DirectorySeparatorChar).Length + 1;
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    files.Add(new KeyValuePair<string, string>(file, file.Substring(cut)));
                List<string> dirs = new List<string>(Directory.GetDirectories(path, "*", SearchOption.AllDirectories));
                dirs.Add(path);
                foreach (string dir in dirs)
                    if (Directory.GetFileSystemEntries(dir).Length == 0)
                        emptyDirs.Add(dir.Substring(cut) + "/");
            }
            else if (File.Exists(path))
                files.Add(new KeyValuePair<string, string>(path, Path.GetFileName(path)));
            else
                throw new FileNotFoundException("Bestand of map niet gevonden.", pathArg);

            bytesTotal = 0;
            bytesDone = 0;
            foreach (KeyValuePair<string, string> file in files)
                bytesTotal += new FileInfo(file.Key).Length;
            if (zipFile != null)
                zipFile.BeginUpdate();
            for (int i = 0; i < files.Count; i++)
                AddFile(files[i].Key, EntryName(files[i].Value), i, files.Count);
            foreach (string dir in emptyDirs)
            {
                if (zipOut != null)
                {
                    zipOut.PutNextEntry(new ZipEntry(EntryName(dir)) { IsUnicodeText = true });
                    zipOut.CloseEntry();
                }
                else
                    zipFile.AddDirectory(EntryName(dir));
            }
            if (zipFile != null)
                zipFile.CommitUpdate();
            return new ArchiveOperationResult { FilesAffected = files.Count };
        }

        private void AddFile(string fileArg, string entryNameArg, int indexArg, int countArg)
        {
            long length = new FileInfo(fileArg).Length;
            ZipProgressChangedEventArgs progress = StartProgress(ArchiveOperation.Compress, entryNameArg, fileArg, length, indexArg, countArg);
            if (zipFile != null)
            {
                // An update of an existing archive is written by SharpZipLib at CommitUpdate.
                zipFile.Add(fileArg, entryNameArg);
                Report(progress, length, length);
                return;
            }
            ZipEntry entry = new ZipEntry(entryNameArg) { DateTime = File.GetLastWriteTime(fileArg), Size = length, IsUnicodeText = true };
            zipOut.PutNextEntry(entry);
            using (FileStream source = File.OpenRead(fileArg))
                Copy(source, zipOut, progress, length, null);
            zipOut.CloseEntry();
        }
        #endregion

        #region Extract
        public ArchiveOperationResult ExtractAll(string directoryArg)
        {
            string directory = Path.GetFullPath(LocalPath(directoryArg)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            List<ZipEntry> entries = new List<ZipEntry>();
            bytesTotal = 0;
            bytesDone = 0;
            foreach (ZipEntry entry in ReadableFile())
            {
                string target = Path.GetFullPath(Path.Combine(directory, EntryName(entry.Name).Replace('/', Path.DirectorySeparatorChar)));
                if (!(target + Path.DirectorySeparatorChar).StartsWith(directory))
                    throw new ZipException("Ongeldige naam in archief: " + entry.Name);
                if (entry.IsDirectory)
                    Directory.CreateDirectory(target);
                else
                {
                    entries.Add(entry);
                    bytesTotal += entry.Size;
                }
            }
            int affected = 0;
            for (int i = 0; i < entries.Count; i++)
            {
                string target = Path.Combine(directory, EntryName(entries[i].Name).Replace('/', Path.DirectorySeparatorChar));
                if (ExtractEntry(entries[i], target, i, entries.Count))
                    affected++;
            }
            return new ArchiveOperationResult { FilesAffected = affected };
        }

        public ArchiveOperationResult ExtractFile(string entryNameArg, string localPathArg)
        {
            ZipEntry entry = FindEntry(entryNameArg);
            if (entry == null)
                return new ArchiveOperationResult();
            bytesTotal = entry.Size;
            bytesDone = 0;
            string target = LocalPath(localPathArg);
            if (Directory.Exists(target))
                target = Path.Combine(target, Path.GetFileName(EntryName(entry.Name)));
            return new ArchiveOperationResult { FilesAffected = ExtractEntry(entry, target, 0, 1) ? 1 : 0 };
        }

        public ArchiveOperationResult ExtractFile(string entryNameArg, Stream targetArg)
        {
            ZipEntry entry = FindEntry(entryNameArg);
            if (entry == null)
                return new ArchiveOperationResult();
            bytesTotal = entry.Size;
            bytesDone = 0;
            long start = targetArg.CanSeek ? targetArg.Position : 0;
            ZipProgressChangedEventArgs progress = StartProgress(ArchiveOperation.Extract, entry.Name, null, entry.Size, 0, 1);
            bool crcOk;
            using (Stream source = zipFile.GetInputStream(entry))
                crcOk = Copy(source, targetArg, progress, entry.Size, entry);
            if (!crcOk && Problem(ArchiveProblemType.IntegrityCheck, ArchiveOperation.Extract, entry.Name, null, ArchiveProblemActions.Fail | ArchiveProblemActions.Skip, ArchiveProblemActions.Fail) == ArchiveProblemActions.Fail)
                throw new ZipException("CRC-fout in " + entry.Name);
            if (targetArg.CanSeek)
                targetArg.Position = start;
            return new ArchiveOperationResult { FilesAffected = crcOk ? 1 : 0 };
        }

        public bool FileExists(string entryNameArg)
        {
            return FindEntry(entryNameArg) != null;
        }

        /// <summary>
        /// Writes one entry to a local file. An existing file and a failed checksum go to ProblemDetected;
        /// without a handler both fail with an exception.
        /// </summary>
        private bool ExtractEntry(ZipEntry entryArg, string targetArg, int indexArg, int countArg)
        {
            if (File.Exists(targetArg))
            {
                ArchiveProblemActions action = Problem(ArchiveProblemType.FileOverwrite, ArchiveOperation.Extract, entryArg.Name, targetArg,
                    ArchiveProblemActions.Overwrite | ArchiveProblemActions.Skip | ArchiveProblemActions.Fail, ArchiveProblemActions.Fail);
                if (action == ArchiveProblemActions.Skip)
                    return false;
                if (action != ArchiveProblemActions.Overwrite)
                    throw new IOException("Bestand bestaat al: " + targetArg);
            }
            string dir = Path.GetDirectoryName(targetArg);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            ZipProgressChangedEventArgs progress = StartProgress(ArchiveOperation.Extract, entryArg.Name, targetArg, entryArg.Size, indexArg, countArg);
            bool crcOk;
            using (Stream source = zipFile.GetInputStream(entryArg))
            using (FileStream target = File.Create(targetArg))
                crcOk = Copy(source, target, progress, entryArg.Size, entryArg);
            File.SetLastWriteTime(targetArg, entryArg.DateTime);
            if (crcOk)
                return true;
            ArchiveProblemActions crcAction = Problem(ArchiveProblemType.IntegrityCheck, ArchiveOperation.Extract, entryArg.Name, targetArg,
                ArchiveProblemActions.Delete | ArchiveProblemActions.Skip | ArchiveProblemActions.Fail, ArchiveProblemActions.Fail);
            if (crcAction == ArchiveProblemActions.Delete && File.Exists(targetArg))
                File.Delete(targetArg);
            if (crcAction == ArchiveProblemActions.Fail)
                throw new ZipException("CRC-fout in " + entryArg.Name);
            return false;
        }
        #endregion

        #region Close
        public void Close(ArchiveSaveAction saveActionArg)
        {
            if (zipOut != null)
            {
                zipOut.Finish();
                zipOut.Close();
                zipOut = null;
            }
            if (zipFile != null)
            {
                zipFile.Close();
                zipFile = null;
            }
        }

        public void Dispose()
        {
            Close(ArchiveSaveAction.Default);
        }
        #endregion

        #region Helpers
        internal static string LocalPath(string pathArg)
        {
            return Path.DirectorySeparatorChar == '/' ? pathArg.Replace('\\', '/') : pathArg;
        }

        private static string EntryName(string nameArg)
        {
            return nameArg.Replace('\\', '/').TrimStart('/');
        }

        private ZipFile ReadableFile()
        {
            if (zipFile == null)
                throw new InvalidOperationException("Het archief is niet geopend om te lezen.");
            return zipFile;
        }

        private ZipEntry FindEntry(string entryNameArg)
        {
            string name = EntryName(entryNameArg);
            foreach (ZipEntry entry in ReadableFile())
                if (entry.IsFile && string.Equals(EntryName(entry.Name), name, StringComparison.OrdinalIgnoreCase))
                    return entry;
            return null;
        }

        private ZipProgressChangedEventArgs StartProgress(ArchiveOperation operationArg, string entryArg, string externalArg, long lengthArg, int indexArg, int countArg)
        {
            ZipProgressChangedEventArgs progress = new ZipProgressChangedEventArgs
            {
                Operation = operationArg, OperationStep = ArchiveOperationStep.FileProcessed, ArchiveItemPath = entryArg,
                ExternalItemPath = externalArg, CurrentFileLength = lengthArg, FilesProcessed = indexArg, FilesTotal = countArg,
                ProgressPercentage = bytesTotal > 0 ? (int)(bytesDone * 100 / bytesTotal) : 0
            };
            ProgressChanged?.Invoke(this, progress);
            progress.OperationStep = ArchiveOperationStep.DataProcessed;
            return progress;
        }

        private void Report(ZipProgressChangedEventArgs progressArg, long doneArg, long lengthArg)
        {
            progressArg.CurrentFileProgressPercentage = lengthArg > 0 ? (int)(doneArg * 100 / lengthArg) : 100;
            progressArg.ProgressPercentage = bytesTotal > 0 ? (int)(Math.Min(bytesDone, bytesTotal) * 100 / bytesTotal) : 100;
            ProgressChanged?.Invoke(this, progressArg);
        }

        /// <summary>
        /// Copies the data in blocks, reporting progress; with an entry it returns whether the CRC-32
        /// matches (AES entries carry no CRC and always match).
        /// </summary>
        private bool Copy(Stream sourceArg, Stream targetArg, ZipProgressChangedEventArgs progressArg, long lengthArg, ZipEntry entryArg)
        {
            Crc32 crc = new Crc32();
            byte[] buffer = new byte[65536];
            long done = 0;
            int read;
            while ((read = sourceArg.Read(buffer, 0, buffer.Length)) > 0)
            {
                targetArg.Write(buffer, 0, read);
                crc.Update(new ArraySegment<byte>(buffer, 0, read));
                done += read;
                bytesDone += read;
                Report(progressArg, done, lengthArg);
            }
            if (done == 0)
                Report(progressArg, 0, 0);
            return entryArg == null || !entryArg.HasCrc || entryArg.AESKeySize > 0 || (uint)crc.Value == (uint)entryArg.Crc;
        }

        private ArchiveProblemActions Problem(ArchiveProblemType typeArg, ArchiveOperation operationArg, string entryArg, string externalArg,
            ArchiveProblemActions possibleArg, ArchiveProblemActions defaultArg)
        {
            ZipProblemDetectedEventArgs problem = new ZipProblemDetectedEventArgs
            {
                ProblemType = typeArg, Operation = operationArg, ArchiveItemPath = entryArg, ExternalItemPath = externalArg,
                possibleActions = possibleArg, Action = defaultArg
            };
            ProblemDetected?.Invoke(this, problem);
            return problem.Action;
        }
        #endregion
    }
}
