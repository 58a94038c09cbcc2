// Stand-in for System.Management (WMI; Mono's throws NotImplementedException for every query): the
// classes, queries and indexers the editor uses, answered from this machine's block devices and mounts
// (/sys/block, /proc/mounts, DriveInfo). Drive "letters" are mount points; a removable disk, or a
// loop-mounted image under /media, counts as a USB disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string messageArg) : base(messageArg)
        {
        }
    }

    public class ManagementPath
    {
        public ManagementPath()
        {
        }

        public ManagementPath(string pathArg)
        {
            Path = pathArg;
        }

        public string Path { get; set; }

        public string ClassName
        {
            get { return Path == null ? null : Path.Split('.')[0]; }
        }

        public override string ToString()
        {
            return Path;
        }
    }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal string ClassName;
        // DeviceID of the object this one belongs to (partition → disk, logical disk → partition).
        internal string Link;

        public virtual object this[string propertyNameArg]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyNameArg, out value))
                    throw new ManagementException("Niet gevonden: " + propertyNameArg);
                return value;
            }
        }

        public object GetPropertyValue(string propertyNameArg)
        {
            return this[propertyNameArg];
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private bool loaded;

        public ManagementObject()
        {
        }

        public ManagementObject(string pathArg)
        {
            Path = new ManagementPath(pathArg);
        }

        public ManagementPath Path { get; set; }

        /// <summary>
        /// Binds to the instance the path names (Class.Key="value"); a logical disk may also be named by
        /// any path on it.
        /// </summary>
        public void Get()
        {
            // Only a single-key path with no server or namespace prefix is accepted; WMI also
            // takes forms such as \\server\root\cimv2:Class.Key="v" and keys joined by commas.
            Match m = Regex.Match(Path == null ? "" : Path.Path ?? "", @"^\s*(\w+)\.(\w+)\s*=\s*[""'](.*)[""']\s*$");
            if (!m.Success)
                throw new ManagementException("Ongeldig objectpad: " + Path);
            List<ManagementObject> all = Machine.Instances(m.Groups[1].Value);
            string key = m.Groups[3].Value;
            ManagementObject found = all.FirstOrDefault(o => string.Equals(Convert.ToString(o[m.Groups[2].Value]), key, StringComparison.OrdinalIgnoreCase));
            // WMI would report an instance whose key is not a drive letter as not found; here the
            // mount that contains the path is returned instead, preferring the longest matching
            // mount point.
            if (found == null && m.Groups[1].Value.Equals("Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase))
                found = Machine.LogicalDiskOf(all, key);
            if (found == null)
                throw new ManagementException("Niet gevonden: " + Path);
            properties.Clear();
            foreach (KeyValuePair<string, object> property in found.properties)
                properties[property.Key] = property.Value;
            ClassName = found.ClassName;
            Link = found.Link;
            loaded = true;
        }

        public override object this[string propertyNameArg]
        {
            get
            {
                if (!loaded && Path != null)
                    Get();
                return base[propertyNameArg];
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> itemsArg)
        {
            items = itemsArg;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> items;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> itemsArg)
            {
                items = itemsArg;
            }

            public ManagementBaseObject Current
            {
                get { return items[index]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++index < items.Count;
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryArg)
        {
            Query = queryArg;
        }

        public string Query { get; set; }

        /// <summary>
        /// Answers "SELECT * FROM Class [WHERE Prop='v' [AND ...]]" and
        /// "ASSOCIATORS OF {Class.Key='v'} WHERE AssocClass = X" for the disk/partition/logical disk links.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match assoc = Regex.Match(Query, @"^\s*ASSOCIATORS\s+OF\s*\{\s*(\w+)\.\w+\s*=\s*[""'](.*?)[""']\s*\}\s*WHERE\s+AssocClass\s*=\s*(\w+)", RegexOptions.IgnoreCase);
            if (assoc.Success)
            {
                string target;
                // Links only go downward, disk to partition and partition to logical disk. WMI
                // associations work both ways, but here asking from a partition through
                // Win32_DiskDriveToDiskPartition matches no disk and returns an empty collection.
                // Any other AssocClass throws.
                switch (assoc.Groups[3].Value.ToLowerInvariant())
                {
                    case "win32_diskdrivetodiskpartition":
                        target = "Win32_DiskPartition";
                        break;
                    case "win32_logicaldisktopartition":
                        target = "Win32_LogicalDisk";
                        break;
                    default:
                        throw new ManagementException("Ongeldige klasse: " + assoc.Groups[3].Value);
                }
                string key = assoc.Groups[2].Value;
                return new ManagementObjectCollection(Machine.Instances(target).Where(o => o.Link == key).ToList());
            }
            // The selected property list is ignored, so every object carries all its properties;
            // WMI fills in only the named ones (plus the keys).
            Match select = Regex.Match(Query, @"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+))?$", RegexOptions.IgnoreCase);
            if (!select.Success)
                throw new ManagementException("Ongeldige query: " + Query);
            IEnumerable<ManagementObject> result = Machine.Instances(select.Groups[1].Value);
            if (select.Groups[2].Success)
                foreach (string condition in Regex.Split(select.Groups[2].Value, @"\s+AND\s+", RegexOptions.IgnoreCase))
                {
                    // Each condition must have the form Prop='value', joined by AND. A LIKE or <>
                    // condition throws. An OR ends up inside the quoted value, so no object
                    // matches it.
                    Match c = Regex.Match(condition, @"^\s*(\w+)\s*=\s*[""']?(.*?)[""']?\s*$");
                    if (!c.Success)
                        throw new ManagementException("Ongeldige query: " + Query);
                    result = result.Where(o => o.properties.ContainsKey(c.Groups[1].Value)
                        && string.Equals(Convert.ToString(o.properties[c.Groups[1].Value]), c.Groups[2].Value, StringComparison.OrdinalIgnoreCase));
                }
            return new ManagementObjectCollection(result.ToList());
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The WMI classes as this machine shows them.
    /// </summary>
    internal static class Machine
    {
        internal static List<ManagementObject> Instances(string classNameArg)
        {
            switch (classNameArg.ToLowerInvariant())
            {
                case "win32_diskdrive":
                    return Disks();
                case "win32_diskpartition":
                    return Partitions();
                case "win32_logicaldisk":
                    return LogicalDisks();
                case "win32_physicalmedia":
                    // Tag is the /dev path of the disk, not a \\.\PHYSICALDRIVEn name as in WMI.
                    return Disks().Select(d => Make("Win32_PhysicalMedia", null, "Tag", d["DeviceID"], "SerialNumber", d["SerialNumber"])).ToList();
                default:
                    throw new ManagementException("Ongeldige klasse: " + classNameArg);
            }
        }

        /// <summary>
        /// The logical disk (mount) that holds a path, for a key that is no mount point itself.
        /// </summary>
        internal static ManagementObject LogicalDiskOf(List<ManagementObject> disksArg, string pathArg)
        {
            string path = pathArg.Replace('\\', '/');
            return disksArg.Where(d => IsUnder(path, (string)d["DeviceID"])).OrderByDescending(d => ((string)d["DeviceID"]).Length).FirstOrDefault();
        }

        private static bool IsUnder(string pathArg, string mountArg)
        {
            return mountArg == "/" ? pathArg.StartsWith("/") : pathArg == mountArg || pathArg.StartsWith(mountArg + "/");
        }

        private static ManagementObject Make(string classArg, string linkArg, params object[] pairsArg)
        {
            ManagementObject o = new ManagementObject { ClassName = classArg, Link = linkArg };
            for (int i = 0; i < pairsArg.Length; i += 2)
                o.properties[(string)pairsArg[i]] = pairsArg[i + 1];
            return o;
        }

        private static string Read(string pathArg)
        {
            try
            {
                return File.Exists(pathArg) ? File.ReadAllText(pathArg).Trim() : null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// Mounts of block devices: (device, mount point, file system).
        /// </summary>
        private static List<string[]> Mounts()
        {
            List<string[]> mounts = new List<string[]>();
            foreach (string line in File.ReadAllLines("/proc/mounts"))
            {
                string[] f = line.Split(' ');
                if (f.Length > 2 && f[0].StartsWith("/dev/"))
                    mounts.Add(new[] { f[0], Regex.Replace(f[1], @"\\([0-7]{3})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 8)).ToString()), f[2] });
            }
            return mounts;
        }

        private static List<string> PartitionNames(string diskArg)
        {
            List<string> parts = Directory.GetDirectories("/sys/block/" + diskArg).Select(Path.GetFileName)
                .Where(n => n.StartsWith(diskArg) && File.Exists("/sys/block/" + diskArg + "/" + n + "/partition")).OrderBy(n => n).ToList();
            if (parts.Count == 0)
                parts.Add(diskArg);
            return parts;
        }

        private static List<ManagementObject> Disks()
        {
            List<ManagementObject> disks = new List<ManagementObject>();
            if (!Directory.Exists("/sys/block"))
                return disks;
            List<string[]> mounts = Mounts();
            int index = 0;
            foreach (string name in Directory.GetDirectories("/sys/block").Select(Path.GetFileName).OrderBy(n => n))
            {
                string backing = Read("/sys/block/" + name + "/loop/backing_file");
                if (name.StartsWith("ram") || name.StartsWith("zram") || (name.StartsWith("loop") && backing == null))
                    continue;
                List<string> parts = PartitionNames(name);
                bool usb = Read("/sys/block/" + name + "/removable") == "1"
                    || (backing != null && mounts.Any(m => parts.Contains(Path.GetFileName(m[0])) && m[1].StartsWith("/media/")));
                long sectors;
                long.TryParse(Read("/sys/block/" + name + "/size"), out sectors);
                string model = backing != null ? "Loop " + Path.GetFileName(backing) : Read("/sys/block/" + name + "/device/model") ?? name;
                // Index and Partitions are boxed int here, while WMI gives uint32, so unboxing
                // them as uint throws InvalidCastException; DeviceID is a /dev path rather than
                // \\.\PHYSICALDRIVEn.
                disks.Add(Make("Win32_DiskDrive", null, "DeviceID", "/dev/" + name, "Name", "/dev/" + name, "Index", index++,
                    "InterfaceType", usb ? "USB" : "SCSI", "MediaType", usb ? "Removable Media" : "Fixed hard disk media",
                    "Model", model, "Caption", model, "Size", (ulong)sectors * 512, "Partitions", parts.Count,
                    "SerialNumber", Read("/sys/block/" + name + "/device/serial")));
            }
            return disks;
        }

        private static List<ManagementObject> Partitions()
        {
            List<ManagementObject> partitions = new List<ManagementObject>();
            foreach (ManagementObject disk in Disks())
            {
                string diskName = Path.GetFileName((string)disk["DeviceID"]);
                int index = 0;
                foreach (string part in PartitionNames(diskName))
                {
                    long sectors;
                    long.TryParse(Read(part == diskName ? "/sys/block/" + diskName + "/size" : "/sys/block/" + diskName + "/" + part + "/size"), out sectors);
                    // DiskIndex and Index are boxed int rather than WMI's uint32, and DeviceID is
                    // a /dev path rather than "Disk #n, Partition #m".
                    partitions.Add(Make("Win32_DiskPartition", (string)disk["DeviceID"], "DeviceID", "/dev/" + part, "Name", "/dev/" + part,
                        "DiskIndex", disk["Index"], "Index", index++, "Size", (ulong)sectors * 512));
                }
            }
            return partitions;
        }

        private static List<ManagementObject> LogicalDisks()
        {
            List<ManagementObject> logicalDisks = new List<ManagementObject>();
            foreach (string[] mount in Mounts())
            {
                if (logicalDisks.Any(d => (string)d["DeviceID"] == mount[1]))
                    continue;
                ulong free = 0, size = 0;
                try
                {
                    DriveInfo drive = new DriveInfo(mount[1]);
                    free = (ulong)drive.AvailableFreeSpace;
                    size = (ulong)drive.TotalSize;
                }
                catch (Exception)
                {
                }
                bool removable = Read("/sys/class/block/" + Path.GetFileName(mount[0]) + "/removable") == "1" || mount[1].StartsWith("/media/");
                logicalDisks.Add(Make("Win32_LogicalDisk", mount[0], "DeviceID", mount[1], "Name", mount[1], "Caption", mount[1],
                    "VolumeName", Path.GetFileName(mount[1]), "FileSystem", mount[2], "FreeSpace", free, "Size", size,
                    "DriveType", (uint)(removable ? 2 : 3)));
            }
            return logicalDisks;
        }
    }
}
