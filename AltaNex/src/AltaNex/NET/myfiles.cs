/*
 * Wraps the program's file work. FileReader, FileWriter and FileAppender each open one stream in
 * their constructor, show failures in a message box in Dutch or English, and signal them through
 * isOpen or a bool result. DiskTools and FileActions hold static helpers that copy, move, measure
 * and hide directories. FileActions also knows the layout of a set directory, which is a root with
 * one subfolder per ContentType value, and saves or loads pages as XML files that each wrap one
 * page in its own Document. Several helpers pass state through static fields (the search key, the
 * running directory size, the comparison result lists), so calls that share a field must not
 * overlap.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using AltaNex.NET.ThirdParty;
using AltaNex.NET.DataStructure;
using System.Management;
using Rebex.Net;
using AltaNex.NET.CustomExtensions;

namespace AltaNex.NET
{
    /// <summary>
    /// This class does all action on files
    /// </summary>
    public class FileReader
    {
        /// <summary>
        /// FileReader, FileWriter and FileAppender each have their own Language field, so setting
        /// one does not change the others. Only the exact value "Dutch" gives Dutch messages; any
        /// other value gives English.
        /// </summary>
        public static string Language = "Dutch";   // Default

        /// <summary>
        /// False when the file was missing or could not be opened. In that case there is no usable
        /// reader, so callers check this before reading.
        /// </summary>
        public bool isOpen;
        private StreamReader streamReader;
        private string fileName;
        /// <summary>
        /// Opens the file at once and keeps it open until readLine reaches the end or fails, or
        /// until readSingleLine is called.
        /// </summary>
        public FileReader(string fileNameArg)
        {
            fileName = fileNameArg;
            // A missing file is reported without trying StreamReader, so the message names the
            // cause rather than showing an exception text.
            if (!File.Exists(fileNameArg))
            {
                if (Language == "Dutch")
                    MessageBox.Show("Bestand fout: Bestand " + fileNameArg + " bestaat niet!");
                else
                    MessageBox.Show("File error: File " + fileNameArg + " does not exist!");
                isOpen = false;
            }
            else
            {
                try
                {
                    streamReader = new StreamReader(fileNameArg);
                    isOpen = true;
                }
                catch (Exception e)
                {
                    if (Language == "Dutch")
                        MessageBox.Show("Fout bij openen bestand " + fileNameArg + ": " + e.Message);
                    else
                        MessageBox.Show("Error opening file " + fileNameArg + ": " + e.Message);

                    isOpen = false;
                    if (streamReader != null)
                        streamReader.Close();
                }
            }
        }

        /// <summary>
        /// Returns the next line, or null at end of file or after a read error; both cases close
        /// the reader. A later call then fails inside ReadLine, shows an error message and again
        /// returns null.
        /// </summary>
        public string readLine()
        {
            string line = null;
            try
            {
                line = streamReader.ReadLine();
                if (line == null)
                    streamReader.Close();
            }
            catch (Exception e)
            {
                if (Language == "Dutch")
                    MessageBox.Show("Fout bij lezen bestand " + fileName + ": " + e.Message);
                else
                    MessageBox.Show("Error reading file " + fileName + ": " + e.Message);
                streamReader.Close();
            }
            return line;
        }

        /// <summary>
        /// Reads only the next line and closes the reader whether or not more lines follow. For
        /// example, a file holding "5" and "7" on two lines gives "5".
        /// </summary>
        public string readSingleLine()
        {
            string line = readLine();
            streamReader.Close();
            return line;
        }
    }

    /// <summary>
    /// Writes whole lines to a file that the constructor creates or empties.
    /// </summary>
    public class FileWriter
    {
        public static string Language = "Dutch";   // Default

        public bool isOpen;
        private StreamWriter streamWriter;
        private string fileName;

        /// <summary>
        /// Flushes the buffered lines to disk and releases the file; until this runs, written text
        /// may not yet be in the file.
        /// </summary>
        public void close()
        {
            streamWriter.Close();
        }

        /// <summary>
        /// Writes to "tempFile.tmp" in the current working directory and only then replaces the
        /// target, so a failed write leaves the target untouched. An exception returns false.
        /// </summary>
        public static bool safeWriteSingleLine(string fileNameArg, string lineArg)
        {
            bool success = true;
            try
            {
                // The temporary name is relative, so it resolves against the process's current
                // working directory, and every call reuses the same temporary file.
                FileWriter fw = new FileWriter("tempFile.tmp");
                success = fw.isOpen;
                if (success)
                    success = fw.writeLine(lineArg);
                if (success)
                {
                    fw.close();
                    // File.Move does not overwrite an existing target, so the old file is deleted
                    // first; between the delete and the move no file exists under the target name.
                    if (File.Exists(fileNameArg))
                        File.Delete(fileNameArg);
                    File.Move("tempFile.tmp", fileNameArg);
                }
            }
            catch (Exception) { success = false; }
            return success;
        }

        /// <summary>
        /// A StreamWriter opened on a path creates the file or truncates an existing one, so
        /// opening alone already empties the target.
        /// </summary>
        public FileWriter(string fileNameArg)
        {
            fileName = fileNameArg;
            try
            {
                streamWriter = new StreamWriter(fileNameArg);
                isOpen = true;
            }
            catch (Exception e)
            {
                if (Language == "Dutch")
                    MessageBox.Show("Fout bij openen bestand " + fileNameArg + ": " + e.Message);
                else
                    MessageBox.Show("Error opening file " + fileNameArg + ": " + e.Message);
                isOpen = false;
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }

        /// <summary>
        /// Returns false after a write error, shows the message and closes the stream, so any later
        /// write on this instance also returns false.
        /// </summary>
        public bool writeLine(string lineArg)
        {
            bool success = true;
            try
            {
                streamWriter.WriteLine(lineArg);
            }
            catch (Exception e)
            {
                success = false;
                if (Language == "Dutch")
                    MessageBox.Show("Fout bij schrijven bestand " + fileName + ": " + e.Message);
                else
                    MessageBox.Show("Error writing file " + fileName + ": " + e.Message);
                streamWriter.Close();
            }
            return success;
        }
    }

    /// <summary>
    /// Works like FileWriter but keeps existing content: every line goes to the end of the file.
    /// </summary>
    public class FileAppender
    {
        public static string Language = "Dutch";   // Default

        public bool isOpen;
        private StreamWriter streamWriter;
        private string fileName;

        public void close()
        {
            streamWriter.Close();
        }

        /// <summary>
        /// Opens the file, appends one line and closes it. Returns false when opening or writing
        /// fails or any exception escapes, and true only when the line was written and the file
        /// closed.
        /// </summary>
        public static bool AppendSingleLine(string fileNameArg, string lineArg)
        {
            try
            {
                FileAppender fa = new FileAppender(fileNameArg);
                if (fa.isOpen)
                {
                    if (!fa.appendLine(lineArg))
                        return false;      // Operation not successful
                    fa.close();
                }
                else
                    return false;
            }
            catch (Exception) { return false; }
            return true;
        }

        public FileAppender(string fileNameArg)
        {
            fileName = fileNameArg;
            try
            {
                // File.AppendText creates the file when it is absent and otherwise positions the
                // writer after the existing content.
                streamWriter = File.AppendText(fileNameArg);
                isOpen = true;
            }
            catch (Exception e)
            {
                if (Language == "Dutch")
                    MessageBox.Show("Fout bij openen bestand " + fileNameArg + ": " + e.Message);
                else
                    MessageBox.Show("Error opening file " + fileNameArg + ": " + e.Message);
                isOpen = false;
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }

        /// <summary>
        /// Same contract as FileWriter.writeLine: false on error, with the stream closed
        /// afterwards.
        /// </summary>
        public bool appendLine(string lineArg)
        {
            bool success = true;
            try
            {
                streamWriter.WriteLine(lineArg);
            }
            catch (Exception e)
            {
                success = false;
                if (Language == "Dutch")
                    MessageBox.Show("Fout bij schrijven bestand " + fileName + ": " + e.Message);
                else
                    MessageBox.Show("Error writing file " + fileName + ": " + e.Message);
                streamWriter.Close();
            }
            return success;
        }
    }

    /// <summary>
    /// This class has a number of methods for treatment of directories and files
    /// </summary>
    public class DiskTools
    {
        /// <summary>
        /// For a root directory it collects all subdirectories and returns the set of names
        /// </summary>
        /// <param name="pathArg"></param>
        /// <returns></returns>
        public static List<string> getDirectoryNames(string pathArg)
        {
            // Only immediate subdirectories are listed, and a missing path throws
            // DirectoryNotFoundException.
            string[] subdirectories = Directory.GetDirectories(pathArg);
            List<string> arg;
            arg = new List<string>();
            for (int i = 0; i < subdirectories.Length; i++)
            {
                // GetDirectories prefixes each entry with pathArg exactly as passed, so cutting
                // pathArg.Length characters leaves the name plus any leading separator. For
                // example, "C:\Sets" with child "C:\Sets\A" gives "\A", while "C:\Sets\" gives
                // "A".
                arg.Add(subdirectories[i].Substring(pathArg.Length));
            }
            return arg;
        }

        /// <summary>
        /// Copies a root directory with all its files and subdirectories
        /// </summary>
        /// <param name="sourceName"></param>
        /// <param name="targetName"></param>
        public static void CopyDirectory(string sourceName, string targetName)
        {
            CopyAll(new DirectoryInfo(sourceName), new DirectoryInfo(targetName));
        }

        /// <summary>
        /// For a set subdirectory copies all files and directories to the same place on the other parent directory 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // Copies every file and subdirectory from source into target recursively, overwriting
            // files of the same name and creating target folders as needed. Each source file has
            // its read-only flag cleared before copying, so the source's attributes change too.
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.IsReadOnly = false;
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory also succeeds when the folder already exists, so copying onto
                // an earlier copy merges into it.
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Returns 1 on success, -1 when the source file does not exist, and -2 when the copy
        /// throws; an existing destination is overwritten.
        /// </summary>
        public static int SafeCopy(string sourcePath, string destinationPath)
        {
            try
            {
                if (!File.Exists(sourcePath))
                {
                    return -1;
                }
                File.Copy(sourcePath, destinationPath, true);
            }
            catch (Exception)
            {
                return -2;
            }
            return 1;
        }

        /// <summary>
        /// Uses the same return codes as SafeCopy. An existing destination is deleted first because
        /// File.Move does not replace it.
        /// </summary>
        public static int SafeMove(string sourcePath, string destinationPath)
        {
            try
            {
                if (!File.Exists(sourcePath))
                {
                    return -1;
                }
                if (File.Exists(destinationPath))
                    File.Delete(destinationPath);
                File.Move(sourcePath, destinationPath);
            }
            catch (Exception)
            {
                return -2;
            }
            return 1;
        }

        /// <summary>
        /// Affects only the immediate subdirectories of the parent. Assigning Attributes replaces
        /// every flag, so hiding drops flags such as ReadOnly, and unhiding sets Normal whatever
        /// was there before.
        /// </summary>
        public static void HideDirectories(string parentPathArg, bool hideArg)
        {
            foreach (string fileName in Directory.GetDirectories(parentPathArg))
            {
                var directory = new DirectoryInfo(fileName);
                if (hideArg)
                    directory.Attributes = FileAttributes.Hidden;
                else
                    directory.Attributes = FileAttributes.Normal;
            }
        }

        /// <summary>
        /// A running total shared by GetFullDirectorySize and the recursive DirectorySize calls,
        /// which add into it instead of passing a sum along.
        /// </summary>
        private static double sizeInBytes;
        /// <summary>
        /// Resets the shared total, then sums every file under the directory at all depths.
        /// </summary>
        public static double GetFullDirectorySize(string directoryArg)
        { 
            sizeInBytes = 0;
            return DirectorySize(directoryArg, true); 
        }

        /// <summary>
        /// Adds the sizes of the files here, and below when deep is set, to the shared total and
        /// returns that total rather than this directory's share alone. Called directly without
        /// GetFullDirectorySize, it adds onto what an earlier call left: after measuring a 150-byte
        /// tree, measuring a 40-byte one this way returns 190.
        /// </summary>
        public static double DirectorySize(string directory, bool deep)
        {
            var directoryInfo = new DirectoryInfo(directory);
            foreach (var fileInfo in directoryInfo.GetFiles())
            {
                sizeInBytes += fileInfo.Length;
            }

            if (deep)
            {
                foreach (var subDirectoryInfo in directoryInfo.GetDirectories())
                {
                    // The return value is ignored because each recursive call has already added
                    // into the shared field.
                    DirectorySize(subDirectoryInfo.FullName, deep);
                }
            }

            return sizeInBytes;
        }
    }

    public static class FileActions
    {
        /// <summary>
        /// The name FindImageRef compares against. FindImageRefIndex sets it just before searching,
        /// because a List.FindIndex predicate receives only the element.
        /// </summary>
        static private string UniquePictureNameToFind;
        /// <summary>
        /// These four lists are null until CompareDirectories runs, and each run replaces them.
        /// Afterwards they hold the bare names (no relative paths) of every mismatch found at any
        /// depth.
        /// </summary>
        public static List<string> CompareUnmatchedDirectories;
        public static List<string> CompareUnmatchedFiles;
        public static List<string> CompareUnmatchedCrcFiles;
        public static List<string> CompareUnmatchedSizeFiles;
        /// <summary>
        /// This class's own running total for DirectorySize, separate from the field of the same
        /// name in DiskTools.
        /// </summary>
        private static double sizeInBytes;

        /// <summary>
        /// Joins the set path with the text ContentType.GetDescription gives for the type. For
        /// example, set "D:\Sets\A" and a type whose description is "Sheet" give "D:\Sets\A\Sheet".
        /// </summary>
        static private string GetContentSubdirectory(string Path, ContentType ContentType)
        {
            string ret = string.Empty;

            string parentSubdirectory = Path;
            string subdirectory = ContentType.GetDescription();

            //Return the path which is the combination of parent folder and subdirectory folder
            ret = System.IO.Path.Combine(parentSubdirectory, subdirectory);

            return ret;
        }

        /// <summary>
        /// Finds the set root for a file path by checking the file's own directory and at most one
        /// level above it. For "D:\Sets\A\Sheet\p.xml" it tries "D:\Sets\A\Sheet", then
        /// "D:\Sets\A". Any other outcome, including a missing directory, gives an empty string.
        /// </summary>
        public static string GetSetDirectory(string Path)
        {
            string ret = System.IO.Path.GetDirectoryName(Path);

            if (!string.IsNullOrEmpty(ret) && Directory.Exists(ret))
            {
                if (IsSetDirectory(ret))
                    return ret;

                //...Not the Set root directory? Move one directory up...
                DirectoryInfo parent = Directory.GetParent(ret);
                if (IsSetDirectory(parent.FullName))
                    return parent.FullName;
            }

            return string.Empty;
        }

        /// <summary>
        /// A directory counts as a set only when a subfolder exists for every ContentType value.
        /// The first missing subfolder gives false, and a missing root also gives false.
        /// </summary>
        public static bool IsSetDirectory(string Path)
        {
            bool ret = false;

            if (Directory.Exists(Path))
            {
                //Init an array with all the Content (sub)folder types
                Array subdirectories = Enum.GetValues(typeof(ContentType));

                //Now loop through each subdirectory defined in the array 'subdirectories'
                //and check that each subdirectory is available in the root folder
                foreach (ContentType dir in subdirectories)
                {
                    if (!Directory.Exists(GetContentSubdirectory(Path, dir)))
                    {
                        return false;
                    }
                }

                ret = true;
            }

            return ret;
        }

        static private bool FindImageRef(ImageRefCount fileArg)
        {
            if (fileArg.ImageUniqueName == UniquePictureNameToFind)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the index of the first entry whose ImageUniqueName equals the name, or -1 when
        /// there is none or the list is null. The key travels through a static field, so searches
        /// must not run at the same time.
        /// </summary>
        public static int FindImageRefIndex(ref List<ImageRefCount> PictureList, string UniqueNameArg)
        {
            int index = -1;
            if (PictureList != null)
            {
                UniquePictureNameToFind = UniqueNameArg;
                // Searches from index 0; the predicate reads the name set on the line above.
                index = PictureList.FindIndex(0, FindImageRef);
            }
            return index;
        }

        /// <summary>
        /// Counts how often each image is used by PictureFromFile elements. Only page references
        /// whose page is not in memory and not marked deleted are loaded and counted; pages already
        /// loaded are skipped. For example, three elements on two pages with unique name "x" give
        /// one entry with count 3, holding the file name of the first element met.
        /// </summary>
        public static List<ImageRefCount> GetPictureUse(string PathArg, DocRefs docRefsArg)
        {
            List<ImageRefCount> tempList = new List<ImageRefCount>();

            Page curPage;
            foreach (PageRef pr in docRefsArg.AllPageRefs)
            {
                if (pr.page == null && pr.pageDeleted == false)
                {
                    // Lets the UI process pending messages between pages, since all the loading
                    // runs on the calling thread.
                    Application.DoEvents();
                    curPage = pr.LoadPage();
                    if (curPage == null)
                        MessageBox.Show("Fout tijdens inlezen pagina " + pr.PageShowName, "Pagina niet ingelezen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                    {
                        // The loaded page is given KMDCreate.Doc as parent and a transparent
                        // background, and these changes stay on the page object.
                        curPage.Parent = KMDCreate.Doc;
                        // Write something about each page
                        System.Diagnostics.Debug.WriteLine(string.Format("Bezig met Verwerken met Blad:{0}" + curPage.Name, curPage.PageNumber));
                        curPage.Background.Transparent = true;
                        foreach (DataStructure.Cell cell in curPage.Cells)
                        {
                            foreach (DataStructure.Element element in cell.Elements)
                            {
                                switch (element.Type)
                                {
                                    case ElementType.PictureFromFile:
                                        string imageFileName = element._ImageFileName;
                                        string imageUniqueName = element._ImageUniqueName;
                                        // Entries are keyed by unique name, not file name, so one
                                        // file used under two unique names gives two entries.
                                        int index = FileActions.FindImageRefIndex(ref tempList, imageUniqueName);
                                        if (index >= 0)
                                        {
                                            ImageRefCount curImageRefCount = tempList[index];
                                            curImageRefCount.ImageReferenceCount += 1;
                                        }
                                        else
                                        {
                                            ImageRefCount addImageRefCount = new ImageRefCount();
                                            addImageRefCount.ImageFileName = imageFileName;
                                            addImageRefCount.ImageUniqueName = imageUniqueName;
                                            addImageRefCount.ImageReferenceCount = 1;
                                            tempList.Add(addImageRefCount);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            return tempList;
        }

        /// <summary>
        /// True only when the directory exists and has neither files nor subdirectories at its top
        /// level; a missing directory gives false.
        /// </summary>
        public static bool IsEmptySetDirectory(string Path)
        {
            bool ret = false;

            if (Directory.Exists(Path))
            {
                if (Directory.GetDirectories(Path, "*.*", SearchOption.TopDirectoryOnly).IsNullOrEmpty() && Directory.GetFiles(Path, "*.*", SearchOption.TopDirectoryOnly).IsNullOrEmpty())
                    ret = true;
            }

            return ret;
        }

        //component comparison
        public static bool CompareDirectories(string dir1PathArg, string dir2PathArg)
        {

            //Initialize list for unmatched files' names
            CompareUnmatchedDirectories = new List<string>();
            // All four lists are recreated on each call, so earlier results are dropped.
            // CompareDirectoriesRecursive needs them to exist before it runs.
            CompareUnmatchedFiles = new List<string>();
            CompareUnmatchedCrcFiles = new List<string>();
            CompareUnmatchedSizeFiles = new List<string>();

            //call recursive comparison of directories
            return CompareDirectoriesRecursive(dir1PathArg, dir2PathArg);
        }

        /// <summary>
        /// Compares two trees by name, size and CRC32 and returns true only when nothing differs.
        /// It continues past a mismatch so that every difference is recorded in the static lists.
        /// Each file is tested in order (missing in dir2, different length, then CRC only for equal
        /// lengths), so each file lands in at most one list.
        /// </summary>
        public static bool CompareDirectoriesRecursive(string dir1PathArg, string dir2PathArg)
        {
            //initialize success variable
            bool isMatch = true;

            DirectoryInfo dir1 = new DirectoryInfo(dir1PathArg);
            DirectoryInfo dir2 = new DirectoryInfo(dir2PathArg);

            //Get first file's path and second file's path
            string dir1File, dir2File;
            FileInfo fi2;

            //collect files in first folder and check if there are files with the same name, size and if true also matching crc
            foreach (FileInfo fi1 in dir1.GetFiles())
            {
                // Paths are joined with a backslash, so this comparison relies on Windows-style
                // separators.
                dir1File = dir1PathArg + "\\" + fi1.Name;
                dir2File = dir2PathArg + "\\" + fi1.Name;
                fi2 = new FileInfo(dir2File);
                if (!File.Exists(dir2File))
                {
                    CompareUnmatchedFiles.Add(fi1.Name);
                    isMatch = false;
                }
                else if (fi1.Length != fi2.Length)
                {
                    CompareUnmatchedSizeFiles.Add(fi1.Name);
                    isMatch = false;
                }
                else //(fi1.Length == fi2.Length) File Sizes are Same, so compare Crc
                {
                    // CRC32 values come from the Rebex FTP helper run on local files and are
                    // compared as strings. This step runs only for equal lengths, so a size
                    // difference settles the result without reading either file.
                    string fi1Crc = Rebex.Net.Ftp.CalculateLocalChecksum(FtpChecksumType.Crc32, dir1File);
                    string fi2Crc = Rebex.Net.Ftp.CalculateLocalChecksum(FtpChecksumType.Crc32, dir2File);
                    if (fi1Crc != fi2Crc)
                    {
                        CompareUnmatchedCrcFiles.Add(fi1.Name);
                        isMatch = false;
                    }
                }
            }

            //collect files in second folder and if there are extra files then save them in unmatchedFiles and return false
            foreach (FileInfo fi2f in dir2.GetFiles())
            {
                // Files present only in dir2 also go into CompareUnmatchedFiles, so that list
                // mixes names missing from either side.
                dir1File = dir1PathArg + "\\" + fi2f.Name;
                if (!File.Exists(dir1File))
                {
                    CompareUnmatchedFiles.Add(fi2f.Name);
                    isMatch = false;
                }
            }

            //collect subfolders in first folder and check if there are subfolders with the same name then recurse into each pair successively
            string subdr1,subdr2;
            foreach (DirectoryInfo di in dir1.GetDirectories())
            {
                // Concatenating a DirectoryInfo uses its ToString, which is the path as given, so
                // subdr1 and subdr2 follow the argument strings.
                subdr1 = dir1 + @"\" + di.Name;
                subdr2 = dir2 + @"\" + di.Name;
                if (!Directory.Exists(subdr2))
                {
                    // A subfolder missing from dir2 is recorded and not descended into, so nothing
                    // inside it adds further entries.
                    CompareUnmatchedDirectories.Add(di.Name);
                    isMatch = false;
                    continue;
                }
                else
                {
                    if (!CompareDirectoriesRecursive(subdr1, subdr2))
                        isMatch = false;
                }
            }

            //collect subfolders in second folder and if there are extra then save them in unmatchedFiles and return false
            foreach (DirectoryInfo di in dir2.GetDirectories())
            {
                // Only names are checked here; folders present on both sides were already compared
                // in the loop above.
                subdr1 = dir1 + @"\" + di.Name;
                if (!Directory.Exists(subdr1))
                {
                    CompareUnmatchedDirectories.Add(di.Name);
                    isMatch = false;
                    continue;
                }
            }
            return isMatch;
        }

        //end of component comparison
        
        
        
        public static bool CreateSetDirectory(string Path)
        {
            //...Create the specified path as a new directory...
            if (!Directory.Exists(Path))
            {
                // Only a failure to create the root returns false. An existing root is reused, and
                // existing content folders are kept.
                try
                {
                    Directory.CreateDirectory(Path);
                }
                catch
                {
                    //...Unable to create the requested set directory...
                    return false;
                }
            }

            // Folder names here come from GetSubDirectory, while IsSetDirectory and
            // GetContentSubdirectory use GetDescription, so a set created here passes
            // IsSetDirectory only when both give the same names. Errors while creating these
            // folders are not caught and reach the caller.
            foreach (ContentType type in Enum.GetValues(typeof(ContentType)))
            {
                string subDirectoryName = type.GetSubDirectory();
                string destDirectoryPath = System.IO.Path.Combine(Path, subDirectoryName);

                //Create a sub directory
                if (!Directory.Exists(destDirectoryPath))
                    //Now create the new Content subdirectory
                    Directory.CreateDirectory(destDirectoryPath);
            }

            return true;
        }

        /// <summary>
        /// Writes the whole set under Path and returns true on success. Every failure, including a
        /// null Document, is rethrown as a new Exception carrying only the message, so false is
        /// never returned. Deleted page references lose their sheet XML and cache PNG, pages in
        /// memory are rewritten, pages not in memory keep their files, and every reference's
        /// SoundDuration is summed into KMDCreate.Doc.soundDuration.
        /// </summary>
        public static bool SaveSet(string Path, Document Document)
        {
            //...Default...
            bool bReturn = false;
            try
            {
                if (Document != null)
                {
                    bReturn = true;
                    //Create root set directory and/or subdirectories
                    if (!IsSetDirectory(Path))
                    {
                        //Attempt to create the set directory
                        CreateSetDirectory(Path);
                    }

                    // Sheet and cache files are addressed by plain backslash concatenation below
                    // the given set path.
                    string cachePath = Path + @"\Cache\";
                    string sheetPath = Path + @"\Sheet\";

                    //First create pages for docRefs, because this must be saved first
                    KMDCreate.Doc.soundDuration = 0;
                    // Page files are taken from KMDCreate.Doc.docRefs. The Document argument only
                    // becomes the parent of the saved pages and saves its own content at the end.
                    foreach (PageRef pr in KMDCreate.Doc.docRefs.AllPageRefs)
                    {
                        if (pr.pageDeleted == true)
                        {
                            //Delete the files with the page when they exist
                            if (File.Exists(sheetPath + pr.UniquePageName + ".xml")) File.Delete(sheetPath + pr.UniquePageName + ".xml");
                            if (File.Exists(cachePath + pr.PageGUID + ".png")) File.Delete(cachePath + pr.PageGUID + ".png");
                        }
                        else
                        if (pr.page != null)
                        {
                            //First save the page
                            Page curPage = pr.page;

                            pr.UpdateSoundIRInfo();
                            string fileName = sheetPath + pr.UniquePageName + ".xml";
                            // Each page is serialized inside its own Document. Its Parent points
                            // at that wrapper during serialization and at the Document argument
                            // afterwards.
                            Document subDoc = new Document(curPage);
                            curPage.Parent = subDoc;
                            XML.Serialize<Document>(fileName, subDoc);
                            
                            // Length and CRC are read from the file at pr.SheetFileName. The CRC
                            // comes back as a hex string and is parsed into a UInt32, so
                            // "1A2B3C4D" becomes 439041101.
                            FileInfo sourceFile = new FileInfo(pr.SheetFileName);
                            pr.FileLength = sourceFile.Length;
                            pr.FileCRC = System.UInt32.Parse(Rebex.Net.Ftp.CalculateLocalChecksum(FtpChecksumType.Crc32, sourceFile.FullName), System.Globalization.NumberStyles.HexNumber);

                            //Set the new filename for the page reference
                            curPage._fileName = fileName;
                            curPage.Parent = Document;
                        }
                        // Summed for every reference, including deleted and unloaded ones, after
                        // the reset to 0 above.
                        KMDCreate.Doc.soundDuration += pr.SoundDuration;
                    }

                    //Also save the document IR/Sound references
                    string refsFileName = Path + @"\SoundIRActionRefs.xml";
                    if (File.Exists(refsFileName)) File.Delete(refsFileName);
                    KMDCreate.Doc.soundIRActionRefs.SaveToDisk(Path + @"\SoundIRActionRefs.xml");

                    //Last, save all the contents in the subfolders
                    bool bDocument = Document.SaveContent(Path);
                    // SaveContent runs only after all page files are handled, and a false result
                    // is turned into an exception.
                    if (!bDocument)
                    {
                        //...Something is wrong while saving the Document contents, so bail out...
                        bReturn = false;
                        throw new Exception("Content could not be saved!");
                    }
                }
                else
                {
                    //...Something's wrong, the Document is invalid or does not exist...
                    bReturn = false;
                    throw new Exception("Directory and/or document does not exist!");
                }
            }
            catch (Exception e)
            {
                // The stack trace reaches only the debug output; the rethrown exception has a new
                // stack and no inner exception.
                System.Diagnostics.Debug.WriteLine(e.Message);
                System.Diagnostics.Debug.WriteLine(e.StackTrace);
                throw new Exception(e.Message);
            }

            return bReturn;
        }

        /// <summary>
        /// Reads a page file in the form SavePage and SaveSet write, an XML Document wrapper, and
        /// returns the first page in it. A deserialization failure gives null.
        /// </summary>
        public static Page LoadPage(string pagePathArg)
        {
            Document Doc = null;
            try
            {
                XML.Deserialize<Document>(pagePathArg, ref Doc);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.StackTrace);
                return null;
            }

            return Doc.Pages[0];
        }

        /// <summary>
        /// Writes the page into its own Document wrapper at pathArg. An existing file is first
        /// moved to pathArg + "_tmp" (for example "p.xml" to "p.xml_tmp"); it is deleted on success
        /// and restored on failure. Returns false on failure, and in both cases the page gets its
        /// original Parent back.
        /// </summary>
        public static bool SavePage(Page pageArg, string pathArg)
        {
            Document parentDocument = pageArg.Parent;

            bool bReturn = true;
            // Move existing file aside
            try
            {
                if(File.Exists(pathArg))
                {
                    // An older backup is removed first because File.Move does not overwrite.
                    if (File.Exists(pathArg + "_tmp")) File.Delete(pathArg + "_tmp");
                    File.Move(pathArg, pathArg + "_tmp");
                }
                Document Doc = new Document(pageArg);
                pageArg.Parent = Doc;
                XML.Serialize<Document>(pathArg, Doc);
                // File.Delete does not throw for a missing file, so this line also runs when there
                // was no earlier file.
                File.Delete(pathArg + "_tmp");
                // Its own document is with an XML file
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.StackTrace);
                if (File.Exists(pathArg + "_tmp"))
                {
                    // A partly written file is removed first, since File.Move does not overwrite.
                    if (File.Exists(pathArg)) File.Delete(pathArg);
                    File.Move(pathArg + "_tmp", pathArg);
                }
                bReturn = false;
            }
            pageArg.Parent = parentDocument;
            return bReturn;
        }

        /// <summary>
        /// Builds the page path inside the set's Pages content folder as Name_GUID.xml. When that
        /// file already exists, PageSavedPath is asked. Only an empty answer from it switches to
        /// the next available file name; otherwise the existing path is kept.
        /// </summary>
        public static string GetPagePath(string SetPath, Page Page)
        {
            string ret = string.Empty;

            if (Page != null)
            {
                //Set the page extension
                string sExtension = "xml";

                //Get the directory in which to save the page
                string parentDirectory = GetContentSubdirectory(SetPath, ContentType.Pages);

                // Path.ChangeExtension replaces whatever follows the last dot, so without a dot it
                // just appends .xml, while a page named "v1.2" would give "v1.xml".
                ret = System.IO.Path.ChangeExtension(System.IO.Path.Combine(parentDirectory, Page.Name + "_" + Page.strGUID), sExtension);
                if (File.Exists(ret))
                {
                    string sTest = PageSavedPath(ret, Page);
                    if (string.IsNullOrEmpty(sTest))
                        //Get the next unused path in sequence if the path currently exists...
                        ret = DataStructure.Common.GetNextAvailableFileName(ret, sExtension);
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the page from its Document wrapper, as LoadPage does. Returns Guid.Empty when the
        /// file is missing or yields no page.
        /// </summary>
        public static Guid GetSavedPageID(string Path)
        {
            Guid ret = Guid.Empty;

            if (File.Exists(Path))
            {
                Page page = LoadPage(Path);
                if (page != null)
                    ret = page.ID;
            }

            return ret;
        }


        /// <summary>
        /// Searches the folder of Path for an XML file whose path, with its counter removed by
        /// GetPathWithoutCounter, matches Path's, and returns the first one whose saved page ID
        /// equals Page.ID. Otherwise it asks GetNextFileName using the highest counter seen among
        /// matching files. Every matching file is fully loaded to read its ID, and a null Page
        /// gives an empty string.
        /// </summary>
        public static string PageSavedPath(string Path, Page Page)
        {
            string ret = string.Empty;

            if (Page != null)
            {
                string test = DataStructure.Common.GetPathWithoutCounter(Path, true);

                // Only the top level of the folder is searched, and only *.xml files.
                string[] prevFiles = Directory.GetFiles(System.IO.Path.GetDirectoryName(Path), "*.xml", SearchOption.TopDirectoryOnly);
                int counter = 0;

                foreach (string f in prevFiles)
                {
                    int containedCounter;
                    if (test == DataStructure.Common.GetPathWithoutCounter(f, false, out containedCounter))
                    {
                        if (containedCounter > counter)
                            counter = containedCounter;
                        if (GetSavedPageID(f) == Page.ID)
                            return f;
                    }
                }

                ret = DataStructure.Common.GetNextFileName(test, ref counter);
            }

            return ret;
        }

        /// <summary>
        /// Shows a save dialog and returns the chosen path, or an empty string when the user does
        /// not confirm. While the dialog is open, the subfolders of directoryArg are marked hidden;
        /// afterwards they are set to Normal, which drops the attributes they had before.
        /// </summary>
        public static string SelectFile(string defaultNameArg, string fileTypeArg, string directoryArg)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();

            fileDialog.Reset();
            fileDialog.Filter = fileTypeArg;
            fileDialog.InitialDirectory = directoryArg;
            if (!string.IsNullOrEmpty(defaultNameArg))
                fileDialog.FileName = defaultNameArg;

            // The dialog refuses a name whose folder does not exist.
            fileDialog.CheckPathExists = true;

            HideDirectories(directoryArg, true);
            DialogResult result = fileDialog.ShowDialog();
            HideDirectories(directoryArg, false);

            if (result == DialogResult.OK)
                return fileDialog.FileName;
            else
                return string.Empty;
        }

        /// <summary>
        /// Copies a root directory with all its files and subdirectories
        /// </summary>
        /// <param name="sourceName"></param>
        /// <param name="targetName"></param>
        public static void CopyDirectory(string sourceName, string targetName)
        {
            CopyAll(new DirectoryInfo(sourceName), new DirectoryInfo(targetName));
        }


        /// <summary>
        /// Copies the files of a set subdirectory that belong to the referenced pages
        /// </summary>
        /// <param name="sourceArg"></param>
        /// <param name="targetArg"></param>
        /// <param name="NameArg"></param>
        /// <param name="DocRefsArg"></param>
        public static void CopyDirectory(string sourceArg, string targetArg, string NameArg, DocRefs DocRefsArg)
        {
            DirectoryInfo sourceInfo = new DirectoryInfo(sourceArg);
            DirectoryInfo targetInfo = new DirectoryInfo(targetArg);
            FileInfo[] files;
            List<string> notFound = new List<string>();
            List<copyQUABEZO> filesToReadCopy = new List<copyQUABEZO>();

            if (!Directory.Exists(targetInfo.FullName))
                Directory.CreateDirectory(targetInfo.FullName);

            // Copy each file into the new directory.
            switch (NameArg)
            {
                // Only this case fills filesToReadCopy, with one UniquePageName.xml per page
                // reference, deleted ones included. For every other NameArg the list stays empty
                // and no file is copied.
                case "Sheet":
                    files = sourceInfo.GetFiles("*.xml");
                    foreach (PageRef pr in DocRefsArg.AllPageRefs)
                    {
                        copyQUABEZO copy = new copyQUABEZO(pr.UniquePageName + ".xml");
                        filesToReadCopy.Add(copy);
                    }
                    break;
                case "Cache":
                    files = sourceInfo.GetFiles("*.png");
                    break;
                case "Settings":
                    break;
                case "Video":
                    break;
                case "Foto":
                    break;
                case "Text":
                    break;
            }
            // Source names are matched exactly and case-sensitively against the list. A matched
            // file has its read-only flag cleared and is copied over any target file of the same
            // name.
            foreach (FileInfo fi in sourceInfo.GetFiles())
            {
                // Check here which files should be copied...
                bool found = false;
                foreach (copyQUABEZO cc in filesToReadCopy)
                {
                    if (cc.FileName == fi.Name)
                    {
                        found = true;
                        cc.copyFile = true;
                        break;
                    }
                }
                if (found)
                {
                    fi.IsReadOnly = false;
                    var temp = fi.CopyTo(Path.Combine(targetArg.ToString(), fi.Name), true);
                    if (temp == null)
                    {
                        notFound.Add(fi.Name);
                    }
                }
            }
        }
        /// <summary>
        /// For set subdirectory copies all files and directories to the same place on the other parent directory 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            // Takes the same steps as DiskTools.CopyAll and creates the target when absent.
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into the new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                // Clearing the flag changes the source file itself, and the copy then overwrites
                // any target of the same name.
                fi.IsReadOnly = false;
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Returns 1 on success, -1 for a missing source and -2 on any exception.
        /// </summary>
        public static int SafeCopy(string sourcePath, string destinationPath)
        {
            try
            {
                if (!File.Exists(sourcePath))
                {
                    return -1;
                }
                File.Copy(sourcePath, destinationPath, true);
            }
            catch (Exception)
            {
                return -2;
            }
            return 1;
        }

        /// <summary>
        /// Uses SafeCopy's codes. The destination is deleted first because File.Move does not
        /// replace it.
        /// </summary>
        public static int SafeMove(string sourcePath, string destinationPath)
        {
            try
            {
                if (!File.Exists(sourcePath))
                {
                    return -1;
                }
                if (File.Exists(destinationPath))
                    File.Delete(destinationPath);
                File.Move(sourcePath, destinationPath);
            }
            catch (Exception)
            {
                return -2;
            }
            return 1;
        }

        /// <summary>
        /// Replaces all attributes of each immediate subfolder; SelectFile calls it before and
        /// after its dialog.
        /// </summary>
        public static void HideDirectories(string parentPathArg, bool hideArg)
        {
            foreach (string fileName in Directory.GetDirectories(parentPathArg))
            {
                var directory = new DirectoryInfo(fileName);
                if (hideArg)
                    directory.Attributes = FileAttributes.Hidden;
                else
                    directory.Attributes = FileAttributes.Normal;
            }
        }

        /// <summary>
        /// Adds into this class's static total and returns the running total, so start through
        /// GetFullDirectorySize to reset it first.
        /// </summary>
        public static double DirectorySize(string directory, bool deep)
        {
            var directoryInfo = new DirectoryInfo(directory);
            foreach (var fileInfo in directoryInfo.GetFiles())
            {
                sizeInBytes += fileInfo.Length;
            }

            if (deep)
            {
                foreach (var subDirectoryInfo in directoryInfo.GetDirectories())
                {
                    DirectorySize(subDirectoryInfo.FullName, deep);
                }
            }

            return sizeInBytes;
        }

        /// <summary>
        /// Resets the total and then measures the whole tree.
        /// </summary>
        public static double GetFullDirectorySize(string directoryArg)
        {
            sizeInBytes = 0;
            return DirectorySize(directoryArg, true);
        }
        
        /// <summary>
        /// The path as the file system takes it: GDI+ under Mono ignores MONO_IOMAP, so the code's
        /// backslashes become separators there.
        /// </summary>
        public static string RealPath(string pathArg)
        {
            // Where the separator is '/', "Cache\a.png" becomes "Cache/a.png"; elsewhere the
            // string is returned unchanged.
            return Path.DirectorySeparatorChar == '/' ? pathArg.Replace('\\', '/') : pathArg;
        }

        /// <summary>
        /// Reads a logical disk's FreeSpace in bytes through the WMI class Win32_LogicalDisk. A
        /// path that starts with a drive letter is cut down to it, so "C:\Sets\A" gives "C:"; any
        /// other string is used as the DeviceID as it stands.
        /// </summary>
        public static double FreeSpaceOfDrive(string driveArg)
        {
            ManagementObject disk = new ManagementObject();
            string driveLetter = driveArg.Length > 1 && driveArg[1] == ':' ? driveArg.Substring(0, 2) : driveArg;
            string diskPath = string.Format("Win32_LogicalDisk.DeviceID=\"{0}\"",driveLetter);
            disk.Path = new ManagementPath(diskPath);
            disk.Get();
            return Convert.ToDouble(disk["FreeSpace"]);
        }
        /// <summary>
        /// Replaces dstDirArg with a copy of the set. The destination is deleted with all its
        /// contents and recreated, the top-level files are copied, and then the folders Cache,
        /// Picture, Sheet, Sound and Text are copied through DirectoryTools.CopyAll. Other source
        /// subfolders are not copied, and any exception gives false with the destination possibly
        /// partly filled.
        /// </summary>
        public static bool CopySet(string srcDirArg, string dstDirArg)
        {
            try
            {
                if (Directory.Exists(dstDirArg))
                    Directory.Delete(dstDirArg, true);
                Directory.CreateDirectory(dstDirArg);

                DirectoryInfo srcInfo = new DirectoryInfo(srcDirArg);
                DirectoryInfo dstInfo = new DirectoryInfo(dstDirArg);

                foreach (FileInfo fi in srcInfo.GetFiles())
                {
                    fi.CopyTo(Path.Combine(dstDirArg.ToString(), fi.Name), true);
                }

                Directory.CreateDirectory(dstDirArg + @"\Cache");
                DirectoryTools.CopyAll(srcDirArg + @"\Cache", dstDirArg + @"\Cache");
                Directory.CreateDirectory(dstDirArg + @"\Picture");
                DirectoryTools.CopyAll(srcDirArg + @"\Picture", dstDirArg + @"\Picture");
                Directory.CreateDirectory(dstDirArg + @"\Sheet");
                DirectoryTools.CopyAll(srcDirArg + @"\Sheet", dstDirArg + @"\Sheet");
                Directory.CreateDirectory(dstDirArg + @"\Sound");
                DirectoryTools.CopyAll(srcDirArg + @"\Sound", dstDirArg + @"\Sound");
                Directory.CreateDirectory(dstDirArg + @"\Text");
                DirectoryTools.CopyAll(srcDirArg + @"\Text", dstDirArg + @"\Text");
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pairs a file name wanted by CopyDirectory with a flag that is set when a source file of
        /// that name is found.
        /// </summary>
        private class copyQUABEZO
        {
            public string FileName;
            public bool copyFile;
            public copyQUABEZO(string fileNameArg)
            {
                FileName = fileNameArg;
                copyFile = false;
            }
        }
    }
}
