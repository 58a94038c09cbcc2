/*
 * Wraps Rebex ZipArchive for two tasks. The first is building a zip at a scratch path and moving
 * it into place only after a free-space check. The second is unpacking archives through a scratch
 * folder and then moving the contents into the destination. The creating constructors delete any
 * file at the path and open a new archive; Add fills it, and Close or SafeMove finish it. Both
 * SafeUnpack methods use the same "saveUnpack" folder and zip copy under
 * KMDCreate.LocalAppDirectory, so one unpack must finish before another starts. QuikZipReadKDF
 * reads one entry straight into memory.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using Rebex.IO.Compression;

namespace AltaNex.NET
{
    public class SafeArchive
    {
        /// <summary>
        /// Stays null with the message-only constructor, so Add, Close and SafeMove require one of
        /// the creating constructors.
        /// </summary>
        private Rebex.IO.Compression.ZipArchive safeArchive = null;
        public string ArchivePath;
        public string AbortMessage;

        public SafeArchive()
        {
            // Depends on KMDCreate.LocalAppDirectory, so KMDCreate.Init must have run first.
            MakeArchive(KMDCreate.LocalAppDirectory + "\\safeKMDArchive.zip");
        }

        public SafeArchive(string archivePathArg)
        {
            MakeArchive(archivePathArg);
        }

        /// <summary>
        /// Opens no archive and only sets AbortMessage, which becomes the caption of the error
        /// boxes in SafeMove and the instance SafeUnpack.
        /// </summary>
        public SafeArchive(string abortMessageArg, bool Unpack)
        {
            AbortMessage = abortMessageArg;
        }

        private void MakeArchive(string archivePathArg)
        {
            // first make zip file
            ArchivePath = archivePathArg;

            // Deleted first so that Create mode always starts from an empty archive.
            if(File.Exists(ArchivePath))
                File.Delete(ArchivePath);

            safeArchive = new Rebex.IO.Compression.ZipArchive(ArchivePath, Rebex.IO.Compression.ArchiveOpenMode.Create, ArchiveAccessMode.ReadWrite);

            safeArchive.ProgressChanged += safeArchive_ProgressChanged;
            safeArchive.ProblemDetected += safeArchive_ProblemDetected;
        }

        /// <summary>
        /// Only two problem types get an answer; every other type keeps the library's default
        /// action.
        /// </summary>
        void safeArchive_ProblemDetected(object sender, ZipProblemDetectedEventArgs e)
        {
            switch (e.ProblemType)
            {
                case ArchiveProblemType.FileOverwrite:
                    // overwrite existing file, works for both extracting and adding
                    if (e.IsActionPossible(ArchiveProblemActions.Overwrite))
                    {
                        // write log message
                        if (e.Operation == ArchiveOperation.Extract)
                            Console.WriteLine("Overwriting file {0} with {1}...", e.ArchiveItemPath, e.ExternalItemPath);
                        else
                            Console.WriteLine("Overwriting file {0} with {1}...", e.ExternalItemPath, e.ArchiveItemPath);
                        e.Action = ArchiveProblemActions.Overwrite;
                    }
                    break;
                case ArchiveProblemType.IntegrityCheck:
                    // the checksum check failed. this happens only while extracting so the command will never fail
                    // while adding because files are compressed and checksummed as they are being streamed into zip
                    Console.WriteLine("CRC check faild. Deleting local file {0}...", e.ExternalItemPath);
                    // The local file that failed the checksum is removed before the library is
                    // told to delete it.
                    File.Delete(e.ExternalItemPath);
                    e.Action = ArchiveProblemActions.Delete;
                    break;
                default:
                    break;
            }
        }

        public event EventHandler<ZipProgressChangedEventArgs> ProgressChanged;
        /// <summary>
        /// Forwards the progress event with the Rebex archive as sender, not this wrapper.
        /// </summary>
        void safeArchive_ProgressChanged(object sender, ZipProgressChangedEventArgs e)
        {
            if(ProgressChanged != null)
                ProgressChanged(sender, e);
        }

        public ArchiveOperationResult Add(string pathArg)
        {
            return safeArchive.Add(pathArg);
        }

        public void Close()
        {
            safeArchive.Close(ArchiveSaveAction.Default);
        }

        /// <summary>
        /// Closes the archive first so that the file is complete and its final length is known.
        /// After subtracting that length from the drive's free space it requires at least 10 MB (10
        /// x 1024 x 1024 = 10485760 bytes) to remain; with 50 MB free and a 45 MB archive only 5 MB
        /// is left, so it returns false. In that case the closed archive stays at ArchivePath.
        /// </summary>
        public bool SafeMove(string driveArg,string pathArg, string fileNameArg)
        {
            // The parts are joined with no separator between them, so "E:" and "\Backup" give
            // "E:\Backup\<name>.zip".
            string rootDir = driveArg+pathArg;
            string archive = rootDir + "\\" + fileNameArg + ".zip";

            try
            {
                safeArchive.Close(ArchiveSaveAction.Default);

                double spaceAvailable = FileActions.FreeSpaceOfDrive(driveArg);
                spaceAvailable -= new FileInfo(ArchivePath).Length;

                if (spaceAvailable < 10485760) // less than 10 MB available
                {
                    MessageBox.Show("Er is niet genoeg ruimte op disk " + driveArg + " beschikbaar", AbortMessage, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                if (!Directory.Exists(rootDir))
                    Directory.CreateDirectory(rootDir);
                // An existing archive is replaced, because File.Move does not overwrite.
                if (File.Exists(archive))
                    File.Delete(archive);

                File.Move(ArchivePath, archive);
            }
            catch (Exception e)
            {
                // Any failure while closing, checking space, creating folders or moving reports a
                // message and returns false.
                Debug.WriteLine(e.StackTrace);
                MessageBox.Show("Fout opgetreden tijdens maken archief", AbortMessage, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works on a copy of the archive, so the source is only read. It clears the scratch
        /// folder, extracts into it, then moves each top-level file and folder into the
        /// destination, replacing same-named ones. Destination items without a counterpart are
        /// kept, and no problem handlers are attached, so the library defaults apply.
        /// </summary>
        public static bool SafeUnpack(string archiveArg,string destinationArg,string abortMessageArg)
        {
            string unPackDir = KMDCreate.LocalAppDirectory + "\\saveUnpack";
            try
            {
                if (Directory.Exists(unPackDir))
                    Directory.Delete(unPackDir, true);
                Directory.CreateDirectory(unPackDir);
                if (File.Exists(unPackDir + ".zip"))
                    File.Delete(unPackDir + ".zip");
                File.Copy(archiveArg, unPackDir + ".zip");

                Rebex.IO.Compression.ZipArchive safeArchive = new ZipArchive(unPackDir + ".zip", Rebex.IO.Compression.ArchiveOpenMode.Open, ArchiveAccessMode.Read);

                safeArchive.ExtractAll(unPackDir);
                safeArchive.Close(ArchiveSaveAction.Default);

                if (!Directory.Exists(destinationArg))
                    Directory.CreateDirectory(destinationArg);

                DirectoryInfo unPackDirInfo = new DirectoryInfo(unPackDir);
                string target;
                foreach (FileInfo fileI in unPackDirInfo.GetFiles())
                {
                    target = destinationArg + "\\" + fileI.Name;
                    if (File.Exists(target))
                        File.Delete(target);
                    File.Move(fileI.FullName, target);
                }
                // A same-named subfolder is deleted recursively and replaced, not merged.
                foreach (DirectoryInfo dirI in unPackDirInfo.GetDirectories())
                {
                    target = destinationArg + "\\" + dirI.Name;
                    if (Directory.Exists(target))
                        Directory.Delete(target, true);
                    Directory.Move(dirI.FullName, target);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                MessageBox.Show("Fout opgetreden tijdens uitpakken archief", abortMessageArg, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same steps as the static version, except that this object's handlers are attached, so
        /// the overwrite and CRC rules and ProgressChanged forwarding apply; AbortMessage is the
        /// error caption.
        /// </summary>
        public bool SafeUnpack(string archiveArg, string destinationArg)
        {
            string unPackDir = KMDCreate.LocalAppDirectory + "\\saveUnpack";
            try
            {
                if (Directory.Exists(unPackDir))
                    Directory.Delete(unPackDir, true);
                Directory.CreateDirectory(unPackDir);
                if (File.Exists(unPackDir + ".zip"))
                    File.Delete(unPackDir + ".zip");
                File.Copy(archiveArg, unPackDir + ".zip");

                using (Rebex.IO.Compression.ZipArchive myArchive = new ZipArchive(unPackDir + ".zip", Rebex.IO.Compression.ArchiveOpenMode.Open, ArchiveAccessMode.Read))
                {
                    myArchive.ProgressChanged += safeArchive_ProgressChanged;
                    myArchive.ProblemDetected += safeArchive_ProblemDetected;

                    myArchive.ExtractAll(unPackDir);

                    myArchive.Close(ArchiveSaveAction.Default);
                }
                
                if (!Directory.Exists(destinationArg))
                    Directory.CreateDirectory(destinationArg);

                DirectoryInfo unPackDirInfo = new DirectoryInfo(unPackDir);
                string target;
                foreach (FileInfo fileI in unPackDirInfo.GetFiles())
                {
                    target = destinationArg + "\\" + fileI.Name;
                    if (File.Exists(target))
                        File.Delete(target);
                    File.Move(fileI.FullName, target);
                }
                foreach (DirectoryInfo dirI in unPackDirInfo.GetDirectories())
                {
                    target = destinationArg + "\\" + dirI.Name;
                    if (Directory.Exists(target))
                        Directory.Delete(target, true);
                    Directory.Move(dirI.FullName, target);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                MessageBox.Show("Fout opgetreden tijdens uitpakken archief", AbortMessage, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        

        /// <summary>
        /// Opens the zip read-only and extracts only "project.kdf" into memory, parsing it only
        /// when the entry existed (FilesAffected above zero).
        /// </summary>
        public static QuickDocRefs QuikZipReadKDF(string ZipFileArg)
        {
            QuickDocRefs retVal = null;

            try
            {
                using (ZipArchive safeArchive = new ZipArchive(ZipFileArg, Rebex.IO.Compression.ArchiveOpenMode.Open, ArchiveAccessMode.Read))
                {
                    retVal = null;

                    using (MemoryStream target = new MemoryStream())
                    {
                        string fileName = "project.kdf";
                        ArchiveOperationResult res = safeArchive.ExtractFile(fileName, target);
                        if (res.FilesAffected > 0)
                        {
                            retVal = QuickDocRefs.QuickReadKDF(target);
                        }
                    }

                    safeArchive.Close(ArchiveSaveAction.Default);
                }
            }
            catch (Exception)
            {
            }
            // Null covers a missing entry, an unreadable zip and a parse failure alike, because
            // every exception is swallowed.
            return retVal;
        }
    }
}
