using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using AltaNex.NET.DataStructure;
using System.Diagnostics;

namespace AltaNex.NET
{
    /// <summary>
    /// this serializable type contains information about a an open .kdf 
    /// file. it has 3 values:
    /// 
    ///   * DocName: name of the project
    ///   * T3Revision: which T3-revision the output should have
    ///   * serialNumber: serial-number of the T3 device
    ///   
    /// this class is used both for identifing a doc. name, as well as 
    /// for a more deep analysis before converting a project.
    /// </summary>
    [XmlRootAttribute("DocRefs")] 
    public class QuickDocRefs
    {
        /// <summary>
        /// the name of the document
        /// </summary>
        [XmlAttribute("DocName")]
        public string DocName;

        /// <summary>
        /// the revision of T3 to be used
        /// </summary>
        [XmlAttribute("T3Revision")]
        public uint T3Revision;

        /// <summary>
        /// which serial number to be used for the CRC-32
        /// </summary>
        [XmlAttribute("serialNumber")] // used only in compatibility mode
        public uint serialNumber;

        int _numberLastPage = 0;
        DeviceType? _deviceType = AltaNex.NET.DataStructure.DeviceType.T3;
        /// <summary>
        /// Unlike DocRefs, the getter below writes every entry; nothing here is marked deleted.
        /// </summary>
        Dictionary<string, PageRef> _pageRefs = null; //indexed with the unique page name

        /// <summary>
        /// constructor - initializes internal values.
        /// </summary>
        public QuickDocRefs()
        {
            _pageRefs = new Dictionary<string, PageRef>();
            _numberLastPage = 0;
        }

        /// <summary>
        /// quickly open a kdf file, and read the associated QuickDocRefs structure. 
        /// return null if the file cannot be read.
        /// </summary>
        /// <param name="pathArg"></param>
        /// <returns></returns>
        public static QuickDocRefs QuickReadKDF(string pathArg)
        {
            QuickDocRefs docRefs = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(QuickDocRefs));
                // FileMode.Open throws when the file is missing; the catch turns that into a null
                // return.
                using (FileStream reader = new FileStream(pathArg, FileMode.Open))
                {
                    System.Xml.XmlReader r = System.Xml.XmlReader.Create(reader);
                    docRefs = (QuickDocRefs)ser.Deserialize(r);
                }
            }
            catch(Exception ex)
            {
                Debug.WriteLine(ex.Message);
                docRefs = null;
            }
            return docRefs;
        }

        /// <summary>
        /// Read file as a stream
        /// </summary>
        /// <param name="StreamArg"></param>
        /// <returns></returns>
        public static QuickDocRefs QuickReadKDF(MemoryStream StreamArg)
        {
            QuickDocRefs docRefs = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(QuickDocRefs));
                // Rewinds the stream so one that was already read or written can be parsed from
                // the start.
                StreamArg.Position = 0;
                System.Xml.XmlReader r = System.Xml.XmlReader.Create(StreamArg);
                docRefs = (QuickDocRefs)ser.Deserialize(r);
            }
            catch
            {
                docRefs = null;
            }
            return docRefs;
        }

        /// <summary>
        /// Accessor to the device type value.
        /// </summary>
        [XmlIgnore]
        public DeviceType? DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        /// <summary>
        /// Get and set the device type with a string. This is the serializable
        /// representation of the <see cref="AltaNex.NET.DataStructure.DeviceType"/>, so it
        /// is marked as T3DeviceType.
        /// </summary>
        [XmlAttribute("T3DeviceType")]
        public string XmlT3DeviceType
        {
            get
            {
                if (DeviceType.HasValue)
                    return DeviceType.Value.ToString();
                else
                    return null;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType), value, true);
                }
            }
        }

        /// <summary>
        /// depricated type that is used when loading and reading old projects.
        /// </summary>
        [XmlAttribute("DeviceType")]
        public string XmlDeviceType
        {
            get{return null;}
            set
            {
                if (value == "T3 micro landscape") //Used in some releases of QUABEZO Create
                    DeviceType = AltaNex.NET.DataStructure.DeviceType.T3MicroLandscape;
            }
        }

        /// <summary>
        /// the number of the last page
        /// </summary>
        [XmlAttribute("NumberOfPages")]
        public int NumberLastPage
        {
            set { _numberLastPage = value; }
            get { return _numberLastPage; }
        }

        /// <summary>
        /// saves the present page refs
        /// </summary>
        [XmlArray("PageRefs")]
        public PageRef[] PageRefList
        {
            get
            {
                int idx = 0;
                int count = _pageRefs.Count;
                PageRef[] pageRefs = new PageRef[count];
                foreach (PageRef pageRef in _pageRefs.Values)
                {
                    pageRefs[idx] = pageRef;
                    idx++;
                }
                return pageRefs;
            }
            set
            {
                if (value == null)
                    return;
                _pageRefs.Clear();
                foreach (PageRef pageRef in value)
                {
                    _pageRefs[pageRef.UniquePageName] = pageRef;
                }
            }
        }
    }
}
