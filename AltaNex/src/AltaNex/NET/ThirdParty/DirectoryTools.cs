using System.IO;

namespace AltaNex.NET.ThirdParty
{
    public static class DirectoryTools
    {
        /// <summary>
        /// Copies every file and subfolder of srcDirArg into dstDirArg, overwriting files.
        /// </summary>
        public static void CopyAll(string srcDirArg, string dstDirArg)
        {
            Directory.CreateDirectory(dstDirArg);
            foreach (string file in Directory.GetFiles(srcDirArg))
                File.Copy(file, Path.Combine(dstDirArg, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(srcDirArg))
                CopyAll(dir, Path.Combine(dstDirArg, Path.GetFileName(dir)));
        }

        /// <summary>
        /// Renames a file; an existing file with the new name is replaced.
        /// </summary>
        public static void File_rename(string oldNameArg, string newNameArg)
        {
            if (oldNameArg == newNameArg) return;
            if (File.Exists(newNameArg)) File.Delete(newNameArg);
            File.Move(oldNameArg, newNameArg);
        }
    }
}
