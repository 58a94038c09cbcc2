/*
 * Holds user settings (document and library directories and custom colors) in an XML-serializable
 * form and writes itself to KMDConfig.xml in KMDCreate.LocalAppDirectory.
 */
using System.Xml.Serialization;

using AltaNex.NET.DataStructure;

namespace AltaNex.NET {
   [XmlRoot("QUABEZOConfig")]
   public class QUABEZOConfig 
   {
      private int[] _customColors;
      private string _documentDirectory;
      private string _libraryDirectory;
      
      public QUABEZOConfig()
      {
         _documentDirectory = null;
      }

      [XmlAttribute("DocumentDirectory")]
      public string DocumentDirectory {
         get { return _documentDirectory; }
         set { _documentDirectory = value; }
      }

      [XmlAttribute("LibraryDirectory")]
      public string LibraryDirectory {
         get { return _libraryDirectory; }
         set { _libraryDirectory = value; }
      }

      [XmlArray("CustomColors")]
      public int[] XMLCustomColors { 
         get { return _customColors; } 
         set { 
            _customColors = value;
         } 
      }

      [XmlIgnore]
      public int[] CustomColors {
         get { return _customColors; }
         set {
            // This is a reference comparison: reassigning the same array after editing it in place
            // does not save.
            if (_customColors != value) {
              _customColors = value;
              SaveConfig();
            }
         }
      }

      public void SaveConfig() {
         XML.Serialize<QUABEZOConfig>(KMDCreate.LocalAppDirectory + "\\KMDConfig.xml", this);
      }
   }
}
