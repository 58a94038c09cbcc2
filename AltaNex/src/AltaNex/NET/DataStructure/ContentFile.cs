/*
 * Holds one content item's bytes, its hash and the disk path it came from or was saved to, and
 * moves it between memory and disk. LoadFile or CheckFile sets the path and hash from an existing
 * file. SaveFile writes the bytes into a set directory, under the subdirectory for the item's
 * content type, and then records the new path. Save with no argument needs a path already set by
 * one of those calls or by PrependDirectoryPathToFile. Subclasses change how bytes are read,
 * written and validated by overriding Load, Save and Check.
 */
using AltaNex.NET.CustomExtensions;
using System;
using System.Xml.Serialization;

namespace AltaNex.NET.DataStructure
{
    [Serializable()]
    public class ContentFile
    {
        // Backing Fields -------------------------------------------------

        ContentType _contentType;
        string _hash = string.Empty;
        string _filePath = string.Empty;
        protected string _name = string.Empty;
        [NonSerialized()]
        public byte[] _bytes = null;

        // Constructors ---------------------------------------------------

        public ContentFile() { }
        public ContentFile(ContentType ContentType, string Name)
        {
            _contentType = ContentType;
            _name = Name;
        }

        // Properties -----------------------------------------------------

        [XmlIgnore]
        public ContentType ContentType { get { return _contentType; } }

        [XmlIgnore]
        protected byte[] Bytes { get { return _bytes; } }
        public string FileName { get { return System.IO.Path.GetFileName(_filePath); } }
        [XmlIgnore]
        public string FilePath { get { return _filePath; } }

        [XmlIgnore]
        public string Hash { get { return _hash; } }

        [XmlIgnore]
        public string Name { get { return _name; } }
        [XmlIgnore]
        public virtual string ListText { get { return System.IO.Path.GetFileNameWithoutExtension(_name); } }
        [XmlIgnore]
        public virtual string Extension
        {
            get
            {
                // "*" is used when there is no path yet, so GetContentFilePath searches with "*.*"
                // and matches any extension; a path ending in ".png" gives ".png", which becomes
                // the pattern "*.png".
                string ve = "*";
                if (!string.IsNullOrEmpty(_filePath))//if we alreay have a file with an extension, keep it
                    ve = System.IO.Path.GetExtension(_filePath);
                return ve;
            }
        }

        // Methods --------------------------------------------------------
        public bool Save()
        {
            bool r = false;
            // Returns false with no path, because the set directory is derived from the current
            // path.
            if (!string.IsNullOrEmpty(_filePath))
            {
                string d = FileActions.GetSetDirectory(_filePath);
                if (!string.IsNullOrEmpty(d))
                    r = SaveFile(d);
            }
            return r;
        }
        public bool SaveFile(string SetPath)
        {
            // The hash is computed before the target path is chosen, because GetContentFilePath
            // compares it with existing files.
            _hash = Common.CalculateHash(_bytes);
            string ve = GetContentFilePath(SetPath, this);
            bool r = Save(ve);
            if (r)
            {
                // The path changes only after a successful write, so a failed save keeps the old
                // location.
                _filePath = ve;
            }
            return r;
        }

        public bool PrependDirectoryPathToFile(string DirectoryPath)
        {
            bool r = false;
            if (!string.IsNullOrEmpty(DirectoryPath))
            {
                // Only the directory part is replaced; the current file name is kept.
                _filePath = System.IO.Path.Combine(DirectoryPath, FileName);
                r = true;
            }
            return r;          
        }

        public bool CheckFile(string FilePath)
        {
            bool r = false;
            if (System.IO.File.Exists(FilePath))
            {
                // The hash and path are recorded before Check runs, so an override can read them.
                _hash = Common.CalculateHash(FilePath);
                if (_hash != null)
                {
                    _filePath = FilePath;
                    r = Check(FilePath);
                }
            }
            return r;
        }

        public bool LoadFile(string FilePath)
        {
            bool r = false;
            _bytes = Load(FilePath);
            _hash = Common.CalculateHash(_bytes);
            // Success means the loader returned a non-empty array; otherwise the path is cleared,
            // so a later parameterless Save returns false.
            r = !_bytes.IsNullOrEmpty();
            if (r)
            {
                _filePath = FilePath;
            }
            else
            {
                _filePath = "";
            }
            return r;
        }

        public static string GetContentFilePath(string SetDirectoryPath, ContentFile ContentFile)
        {
            string r = string.Empty;
            if (ContentFile != null)
            {
                // Candidates are files in the type's subdirectory whose base path, once passed
                // through GetPathWithoutCounter, equals this file's base path.
                string d = System.IO.Path.Combine(SetDirectoryPath, ContentFile.ContentType.GetSubDirectory());
                string fp = Common.GetPathWithoutCounter(System.IO.Path.Combine(d, ContentFile.FileName), true);
                string[] files = System.IO.Directory.GetFiles(d, string.Format("*.{0}", (ContentFile.Extension ?? string.Empty).TrimStart('.')), System.IO.SearchOption.TopDirectoryOnly);
                int hc = 0;
                foreach (string md in files)
                {
                    int c;
                    if (fp == Common.GetPathWithoutCounter(md, true, out c))
                    {
                        if (c > hc)
                            hc = c;
                        // If a file with the same name and the same hash is found, its path is
                        // returned at once, so the save reuses it instead of adding a numbered
                        // copy.
                        if (Common.CalculateHash(md) == ContentFile.Hash)
                            return md;
                        hc++;
                    }
                }
                // With no hash match, hc carries the highest counter seen into GetNextFileName to
                // pick the new name.
                r = Common.GetNextFileName(fp, ref hc);
            }
            return r;
        }
        // Overrideable Methods -------------------------------------------
        /// <summary>
        /// Use FilePath
        /// </summary>
        protected virtual bool Save(string FilePath)
        {
            return Common.SaveFile(FilePath, _bytes);
        }
        protected bool Load()
        {
            bool r = false;
            // Reloads from the current path and returns false when no path has been set.
            if (!string.IsNullOrEmpty(_filePath))
                r = LoadFile(_filePath);
            return r;
        }
        protected virtual byte[] Load(string FilePath)
        {
            return Common.LoadFile(FilePath);
        }

        protected virtual bool Check(string FilePath)
        {
            // The default accepts any existing file; subclasses can add content checks.
            return true;
        }
    }
}
