using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using AltaNex.NET.DataStructure;
using AltaNex.NET.CustomExtensions;
using System.Drawing;
using Action = AltaNex.NET.DataStructure.Action;
namespace AltaNex.NET
{
    /// <summary>
    /// Serialized as the project summary; the root name matches QuickDocRefs so either type can
    /// read the same file.
    /// </summary>
    [XmlRootAttribute("DocRefs")]
    public class DocRefs
    {
        [XmlAttribute("DocName")]
        public string DocName;
        [XmlAttribute("T3Revision")]
        public uint T3Revision;
        [XmlAttribute("serialNumber")]
        public uint serialNumber;

        /// <summary>
        /// Keyed by the original image file name, not by the unique copy name in the Picture
        /// folder.
        /// </summary>
        Dictionary<string, ImageRefCount> _refCounts = null;
        /// <summary>
        /// Keyed by UniquePageName; deleted pages stay in here marked pageDeleted so they can be
        /// reinserted.
        /// </summary>
        Dictionary<string, PageRef> _pageRefs = null;
        /// <summary>
        /// Only ever incremented when pages are added, so page numbers are not reused after a
        /// delete.
        /// </summary>
        int _numberLastPage = 0;
        DeviceType? _deviceType = AltaNex.NET.DataStructure.DeviceType.T3;

        public DocRefs()
        {
            _refCounts = new Dictionary<string, ImageRefCount>();
            _pageRefs = new Dictionary<string, PageRef>();
            _numberLastPage = 0;
        }

        [XmlIgnore]
        public DeviceType? DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

      [XmlIgnore]
        public bool HasOpenPages
        {
           get
           {
              // A page is open when its PageRef still holds a loaded Page object.
              foreach (PageRef pgRef in _pageRefs.Values)
              {
                 if (pgRef.page != null)
                    return true;
              }
              return false;
           }
        }
      [XmlIgnore]
      public int NumberOfPages
      {
         get
         {
            if (_pageRefs == null)
               return 0;
            int nofPages = 0;
            foreach (PageRef pgRef in _pageRefs.Values)
            {
               if (!pgRef.pageDeleted)
                  nofPages++;
            }
            return nofPages;
         }
      }
      [XmlIgnore]
      public long SoundDuration
      {
         get
         {
            // Counts only pages not marked deleted, summing their stored sound durations.
            if (_pageRefs == null)
               return 0L;
            long nofPages = 0L;
            foreach (PageRef pgRef in _pageRefs.Values)
            {
               if (!pgRef.pageDeleted)
                  nofPages += pgRef.SoundDuration;
            }
            return nofPages;
         }
      }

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
                // Empty or missing attribute keeps the default T3; an unknown name makes
                // Enum.Parse throw during deserialization.
                if (!String.IsNullOrEmpty(value))
                {
                    DeviceType = (DeviceType)Enum.Parse(typeof(DeviceType), value, true);
                }
            }
        }

        [XmlAttribute("DeviceType")]
        public string XmlDeviceType
        {
            // Always null so this legacy attribute is read but never written back.
            get{  return null;}
            set
            {
                // Only this exact legacy string maps to a device type; any other value leaves
                // DeviceType unchanged.
                if (value == "T3 micro landscape") //Used in some releases of QUABEZO Create
                    DeviceType = AltaNex.NET.DataStructure.DeviceType.T3MicroLandscape;
            }
        }

        /// <summary>
        /// remember how many pages we had
        /// </summary>
        [XmlAttribute("NumberOfPages")]
        public int NumberLastPage
        {
            set { _numberLastPage = value; }
            get { return _numberLastPage; }
        }
        /// <summary>
        /// get and set the reference count list
        /// </summary>
        [XmlArray("ImageRefCounts")]
        public ImageRefCount[] ImageRefCountList
        {
            get
            {
                int idx = 0;
                int count = _refCounts.Count;
                ImageRefCount[] imageCounts = new ImageRefCount[count];
                foreach (ImageRefCount refCount in _refCounts.Values)
                {
                    imageCounts[idx] = refCount;
                    idx++;
                }
                return imageCounts;
            }
            set
            {
                if (value == null)
                    return;
                // A later entry with the same file name overwrites an earlier one.
                _refCounts.Clear();
                foreach (ImageRefCount refCount in value)
                {
                    _refCounts[refCount.ImageFileName] = refCount;
                }
            }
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
            int count = 0;
            // Deleted pages are left out, so they are not saved and cannot be reinserted after
            // reloading.
            foreach (PageRef pageRef in _pageRefs.Values)
            {
               if (!pageRef.pageDeleted)
                  count++;
            }
            PageRef[] pageRefs = new PageRef[count];
            foreach (PageRef pageRef in _pageRefs.Values)
            {
               if (!pageRef.pageDeleted)
               {
                  pageRefs[idx] = pageRef;
                  idx++;
               }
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
               // Keyed by UniquePageName, which is rebuilt from PageNr and PageGUID read from the
               // file.
               _pageRefs[pageRef.UniquePageName] = pageRef;
            }
         }
      }

        [XmlIgnore]
        public List<PageRef> AllPageRefs
        {
            get
            {
                List<PageRef> pageRefs = new List<PageRef>();
                foreach (PageRef pageRef in _pageRefs.Values)
                {
                    pageRefs.Add(pageRef);
                }
                return pageRefs;
            }
        }

        [XmlIgnore]
        public List<PageRef> ValidPageRefs
        {
            get
            {
                List<PageRef> pageRefs = new List<PageRef>();
                foreach (PageRef pageRef in _pageRefs.Values)
                    if (!pageRef.pageDeleted)
                        pageRefs.Add(pageRef);
                return pageRefs;
            }
        }

        [XmlIgnore]
        public Dictionary<string, PageRef> ValidPageRefDictionary
        {
            get
            {
                Dictionary<string, PageRef> pageRefs = new Dictionary<string, PageRef>();
                foreach (PageRef pageRef in _pageRefs.Values)
                    if (!pageRef.pageDeleted)
                        pageRefs[pageRef.UniquePageName] = pageRef;
                return pageRefs;
            }
        }
      /// <summary>
      /// add a new page and return associated pageRef
      /// </summary>
      /// <param name="pageArg"></param>
      /// <returns></returns>
      public PageRef AddNewPage(Page pageArg)
      {
            return AddNewPage(pageArg, true);
      }
        /// <summary>
        /// add a new page and return associated pageRef
        /// </summary>
        /// <param name="pageArg"></param>
        /// <returns></returns>
        public PageRef AddNewPage(Page pageArg, bool updateRefCounts)
        {
            // PageRef will always have a unique name since GUID is unique
            PageRef pageRef;
            // Numbering the page before building the PageRef matters, since UniquePageName
            // contains the number; with 4 pages so far this page becomes 5.
            pageArg.PageNumber = ++_numberLastPage;
            pageRef = new PageRef(pageArg);
            // A PageRef already stored under the same name is replaced.
            _pageRefs[pageRef.UniquePageName] = pageRef; // multiple writes can occur for the same page
            pageArg.pageRef = pageRef;

         // update reference counts if requested
            if (updateRefCounts)
            {
                // Each image cell gets one added reference; new images are copied into the project
                // folder here.
                foreach (Cell c in pageArg.Cells)
                    UpdateRefCount(c, true);
            }

            return pageRef;
        }

        public PageRef AddPageRef(int pageNrArg, string pageGUIDArg, string pageNameArg)
        {
            PageRef pageRef = new PageRef(pageNrArg,pageGUIDArg,pageNameArg);
            // An existing entry wins, so the returned PageRef may carry a different name than
            // pageNameArg.
            if(!_pageRefs.ContainsKey(pageRef.UniquePageName))
                _pageRefs[pageRef.UniquePageName] = pageRef; //trying to write over is an error
            return _pageRefs[pageRef.UniquePageName]; // return actual PageRef added or existing
        }

        public PageRef AddNextPageRef()
        {
            PageRef pageRef = new PageRef();
            // The GUID goes through UserAction.HandleParameter so recorded playback can supply the
            // same value.
            pageRef.PageGUID = UserAction.HandleParameter(Guid.NewGuid().ToString());
            pageRef.PageNr = ++_numberLastPage;
            _pageRefs[pageRef.UniquePageName] = pageRef;
            return pageRef;
        }


        /// <summary>
        /// get a page ref given name
        /// </summary>
        /// <param name="uniqueNameArg"></param>
        /// <returns></returns>
        public PageRef GetPageRef(string uniqueNameArg)
        {
            if (_pageRefs.ContainsKey(uniqueNameArg))
                return _pageRefs[uniqueNameArg];
            return null;
        }

        /// <summary>
        /// remove the page (note this does not remove the actual output .xml) 
        /// the page is not removed from the PageRef dictionary but is set to deleted
        /// this enables reinsertions of deleted pages
        /// </summary>
        /// <param name="pageArg">Page to be removed</param>
        public void RemovePage(Page pageArg)
        {
            if (_pageRefs.ContainsKey(pageArg.UniquePageName))
            {
                PageRef pageRef = _pageRefs[pageArg.UniquePageName];
                // The entry is kept with pageDeleted set, so NumberOfPages and PageRefList skip it
                // while it can still be reinserted.
                pageRef.page = null;
                pageRef.pageDeleted = true;
            }
            // References are dropped even when the page was not registered.
            foreach (Cell c in pageArg.Cells)
            {
                UpdateRefCount(c, false);
                KMDCreate.Doc.soundIRActionRefs.DeleteActionRef(c);
            }
        }

        /// <summary>
        /// update the PageRef with updated information from the Page
        /// </summary>
        /// <param name="pageArg"></param>
        public void UpdatePageRef(Page pageArg)
        {
            if (!_pageRefs.ContainsKey(pageArg.UniquePageName))
                AddNewPage(pageArg);
            else
            {
                PageRef pageRef = _pageRefs[pageArg.UniquePageName];
                pageRef.PageName = pageArg.Name;
            }
        }

        public string MakeNameUnique(string nameArg)
        {
            // Only the first page with a given name is kept; empty names are ignored.
            Dictionary<string, PageRef> nameDictionary = new Dictionary<string, PageRef>();
            string name = String.Empty;
            int idx = 1;
            foreach (PageRef pageRef in _pageRefs.Values)
            {
                name = pageRef.PageName;
                if (!String.IsNullOrEmpty(name) && !nameDictionary.ContainsKey(name))
                    nameDictionary[name] = pageRef;
            }
            name = nameArg;
            // Deleted pages still count as taken names. With "Home" and "Home 2" in use, the
            // result is "Home 3".
            while (nameDictionary.ContainsKey(name))
            {
                idx++;
                name = nameArg + " " + idx;
            }
            return name;
        }

        /// <summary>
        /// Same search as MakeNameUnique, but returns the suffix number: 1 when the name is free, 3
        /// for "Home 3".
        /// </summary>
        public int GetPageInstanceNumber(string nameArg)
        {
            Dictionary<string, PageRef> nameDictionary = new Dictionary<string, PageRef>();
            string name = String.Empty;
            int idx = 1;
            foreach (PageRef pageRef in _pageRefs.Values)
            {
                name = pageRef.PageName;
                if (!String.IsNullOrEmpty(name) && !nameDictionary.ContainsKey(name))
                    nameDictionary[name] = pageRef;
            }
            name = nameArg;
            while (nameDictionary.ContainsKey(name))
            {
                idx++;
                name = nameArg + " " + idx;
            }
            return idx;
        }

        public bool IsValidImageRefCount(string nameArg)
        {
            bool isValid = false;
            if (!String.IsNullOrEmpty(nameArg) && _refCounts.ContainsKey(nameArg))
                isValid = true;
            return isValid;
        }

        /// <summary>
        /// Update the reference count to an image; create new if not previously present
        /// Returns the unique image reference name - read only name
        /// </summary>
        public string IncrImageRefCount(string refCountNameArg, bool compressImageArg)
        {
            ImageRefCount refCount;

            // A known file only gets its count raised; the image is not copied again.
            if (_refCounts.ContainsKey(refCountNameArg))
            {
                refCount = _refCounts[refCountNameArg];
                refCount.ImageReferenceCount++;
            }
            else
            {
                // process the image and return unique name for this copy
                string imageUniqueName = ProcessNewImage(refCountNameArg, compressImageArg);
                // An empty name means the source file could not be found, and no entry is created
                // for it.
                if (String.IsNullOrEmpty(imageUniqueName))
                    return String.Empty;

                refCount = new ImageRefCount();
                refCount.ImageUniqueName = imageUniqueName;
                refCount.ImageFileName = refCountNameArg;
                refCount.ImageReferenceCount = 1;
                _refCounts[refCountNameArg] = refCount;
            }
            // returns the new unique image name
            return refCount.ImageUniqueName;
        }

        /// <summary>
        /// update the ref count on a cell
        /// </summary>
        /// <param name="refCountNameArg"></param>
        /// <returns></returns>
        public int DecrImageRefCount(string refCountNameArg)
        {
            int count = 0;
            if (_refCounts.ContainsKey(refCountNameArg))
            {
                ImageRefCount refCount = _refCounts[refCountNameArg];
                count = refCount.ImageReferenceCount;
                // The count never goes below zero.
                if (count > 0)
                    count--;
                refCount.ImageReferenceCount = count;
                // The copy in the Picture folder is deleted as soon as the last reference is
                // released.
                if (count == 0)
                {
                    _refCounts.Remove(refCountNameArg);
                    File.Delete(KMDCreate.ProjectDirectory + "\\Picture\\" + refCount.ImageUniqueName);
                }
            }
            return count;
        }

        /// <summary>
        /// creates and fixes reference counts for images based on the values stored in the elements.
        /// this is used after reading the project file (a status that may not be valid)
        /// </summary>
        /// <param name="cellArg"></param>
        public void ReconstructRefCount(Cell cellArg)
        {
            ImageRefCount refCount;
            foreach (Element e in cellArg.Elements)
            {
                // Only these element types hold image files; every other element is skipped.
                if ((e.Type == ElementType.PictureFromFile) || (e.Type == ElementType.BlissFromFile) || (e.Type == ElementType.SymbolFromFile) )
                {
                    // Rebuilding adds to counts already present, so running it twice for the same
                    // cell counts its images twice.
                    if (_refCounts.ContainsKey(e.ImageFileName))
                    {
                        refCount = _refCounts[e.ImageFileName];
                        refCount.ImageReferenceCount++;
                    }
                    else
                    {
                        refCount = new ImageRefCount();
                        refCount.ImageUniqueName = e.ImageUniqueName;
                        refCount.ImageFileName = e.ImageFileName;
                        refCount.ImageReferenceCount = 1;
                        _refCounts[e.ImageFileName] = refCount;
                    }
                }
            }
        }
        /// <summary>
        /// load reference counts based only on unique names
        /// </summary>
        /// <param name="imageFileNameArg"></param>
        /// <param name="imageUniqueNameArg"></param>
        public void ReconstructRefCount(string imageFileNameArg, string imageUniqueNameArg)
        {
            ImageRefCount refCount;
            if (_refCounts.ContainsKey(imageFileNameArg))
            {
                refCount = _refCounts[imageFileNameArg];
                refCount.ImageReferenceCount++;
            }
            else
            {
                refCount = new ImageRefCount() 
                    { 
                        ImageFileName = imageFileNameArg,
                        ImageUniqueName = imageUniqueNameArg,
                        ImageReferenceCount = 1
                    }; 
               _refCounts[imageFileNameArg] = refCount;
            }
        }
        /// <summary>
        /// update the ref counts for all images on a cell
        /// </summary>
        /// <param name="cellArg"></param>
        /// <returns></returns>
        public void UpdateRefCount(Cell cellArg, bool incrRefArg)
        {
            foreach (Element e in cellArg.Elements)
                UpdateRefCount(e, incrRefArg);
        }
        /// <summary>
        /// incr or decr the reference count for a specific element - if it contains an image (Type = Image )
        /// </summary>
        /// <param name="elementArg"></param>
        /// <returns>true if the element contained a valid image to refCount</returns>
        public bool UpdateRefCount(Element elementArg, bool incrRefArg)
        {
            bool ret = false; //are there images reference to count on element
            // Must list the same image types as ReconstructRefCount so that increments and
            // decrements stay balanced.
            if ((elementArg.Type == ElementType.PictureFromFile) || (elementArg.Type == ElementType.BlissFromFile) || (elementArg.Type == ElementType.SymbolFromFile) )
            {
                if (incrRefArg)
                {
                    string uniqueName;
                    // Bliss images are copied unchanged; other images may be shrunk.
                    if (elementArg.Type == ElementType.BlissFromFile)
                        uniqueName = IncrImageRefCount(elementArg.ImageFileName, false);
                    else
                        uniqueName = IncrImageRefCount(elementArg.ImageFileName, true); // incr refcount if user selects an image 
                    // A picture whose last reference was released (cut, replaced) is copied in
                    // again under a new name, which the element must take over.
                    if (!String.IsNullOrEmpty(uniqueName))
                        elementArg._ImageUniqueName = uniqueName;
                }
                else
                    DecrImageRefCount(elementArg.ImageFileName);
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// look up the reference count to an image
        /// </summary>
        /// <param name="refCountNameArg"></param>
        /// <returns>the current value of the reference count</returns>        
        public int GetRefCount(string refCountNameArg)
        {
            if (_refCounts.ContainsKey(refCountNameArg))
                return _refCounts[refCountNameArg].ImageReferenceCount;
            return 0;
        }

        /// <summary>
        /// process a new image - copying it from source to the project image directory
        /// this process also involves compressing the image to a smaller size and extension
        /// insuring a unique image name
        /// </summary>
        /// <param name="origNameArg">The original filename of the image file</param>
        /// <returns>The name of the image file in the image folder</returns>
        string ProcessNewImage(string origNameArg, bool compressArg)
        {
            FileInfo fileInfo;
            string uniqueName;

            bool compressImage = compressArg;



            // In normal use the name becomes {filename}_{guid}; during playback the recorded name
            // is reused so the output matches.
            if (!UserAction.Playing) // we create our own new name
            {
                // guard against erroneous file names
                if (!File.Exists(origNameArg))
                    return String.Empty;
                fileInfo = new FileInfo(origNameArg);
                int l = fileInfo.Extension.Length;
                uniqueName = fileInfo.Name;
                uniqueName = uniqueName.Substring(0, uniqueName.Length - l);
                uniqueName = uniqueName + "_" + Guid.NewGuid(); //first name version {filename}_{guid}
            }
            else // playback of the document - use same name (images or sounds do not exist in the project folder)
            {
                string orignFileName = origNameArg;

                uniqueName = UserAction.UniqueImageName;

                if (!File.Exists(orignFileName))
                {
                    // Falls back to the regression set's copy, which is already processed and so
                    // is copied without compressing.
                    orignFileName = UserAction.RegressionSet + "\\Picture\\" + uniqueName;
                    compressImage = false;
                    if (!File.Exists(orignFileName))
                        return uniqueName; //cannot find source file - return name where it should have been
                }
                fileInfo = new FileInfo(orignFileName);
            }

            if (compressImage)
            {
                float maxWidth = 800.0f;
                float maxHeight = 800.0f;
                float outRatio = maxWidth / maxHeight;
                int desiredWidth;
                int desiredHeight;

                // Reads origNameArg rather than fileInfo, so during playback this needs the
                // original path to exist.
                System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(FileActions.RealPath(origNameArg));
                float inRatio = (float)sourceImage.Width / (float)sourceImage.Height;
                desiredWidth = sourceImage.Width;
                desiredHeight = sourceImage.Height;
                // Only images larger than 800 in both width and height are scaled; one large side
                // alone keeps its size.
                if ((sourceImage.Size.Width > maxWidth) && (sourceImage.Size.Height > maxHeight))
                {
                    float scaleFactor;
                    // Wide images are scaled by height: 1600x1000 becomes 1280x800, so the shorter
                    // side ends at 800.
                    if (inRatio >= outRatio)
                        scaleFactor = maxHeight / (float)sourceImage.Height;
                    else
                        scaleFactor = maxWidth / (float)sourceImage.Width;
                    desiredWidth = (int)(scaleFactor * sourceImage.Width);
                    desiredHeight = (int)(scaleFactor * sourceImage.Height);
                }
               // One way of compressing the image.
               {
                  System.Drawing.Bitmap resizedImage = new System.Drawing.Bitmap(desiredWidth, desiredHeight);
                  System.Drawing.Image targetImage = resizedImage;

                  System.Drawing.Graphics graphicHandler = System.Drawing.Graphics.FromImage(targetImage);
                  graphicHandler.DrawImage(sourceImage, 0, 0, desiredWidth, desiredHeight);
                  // Save new image in our project folder
                  String extension = fileInfo.Extension.ToLower().Substring(1);
                  // These formats are saved as PNG; every other extension is saved as JPEG.
                  if (extension == "png" || extension == "gif" || extension == "bmp")
                  {
                     if (!UserAction.Playing) uniqueName += ".png"; //final name version {filename}_{guid}.png
                     targetImage.Save(FileActions.RealPath(KMDCreate.ProjectDirectory + "\\Picture\\" + uniqueName),
                        System.Drawing.Imaging.ImageFormat.Png);
                  }
                  else
                  {
                     if (!UserAction.Playing) uniqueName += ".jpg";   //second name version - unique now due to guid in the name
                     targetImage.Save(FileActions.RealPath(KMDCreate.ProjectDirectory + "\\Picture\\" + uniqueName),
                        System.Drawing.Imaging.ImageFormat.Jpeg);
                  }
                  graphicHandler.Dispose();
                  sourceImage.Dispose();
                  resizedImage.Dispose();
                  targetImage.Dispose();
               }
            }
            else
            {
                // During playback the recorded name already includes its extension.
                if (!UserAction.Playing) uniqueName += fileInfo.Extension;
                // copy image to existing image folder in the project
                fileInfo.CopyTo(KMDCreate.ProjectDirectory + "\\Picture\\" + uniqueName);
            }

            return uniqueName;
        }

        /// <summary>
        /// Save the Reference Counts to a file as an xml
        /// </summary>
        /// <param name="fileNameArg"></param>
        void SaveImageRefCountsToDisk(string fileNameArg)
        {
            XML.Serialize<DocRefs>(fileNameArg, this);
            return;
        }

        /// <summary>
        /// verify that the image ref count = 0 - then deletes images
        /// </summary>
        void RemoveObsoleteFiles()
        {
            // delete the image
            // entries are collected first, since the dictionary cannot be modified while it is enumerated
            List<string> deleteThese = new List<string>();
            foreach (ImageRefCount refCount in _refCounts.Values)
            {
                if (refCount.ImageReferenceCount == 0)
                {
                    // Counts can reach zero without the file being deleted, so files with zero
                    // references are removed here before saving.
                    File.Delete(KMDCreate.ProjectDirectory + "\\Picture\\" + refCount.ImageUniqueName);
                    deleteThese.Add(refCount.ImageFileName);
                }
            }
            //go through list to remove them from _refCounts
            foreach (string fileName in deleteThese)
                _refCounts.Remove(fileName);
        }
      /// <summary>
      /// store updated information for kdf (usually done when saving the project file)
      /// </summary>
      void SaveToKdf()
      {
         // The summary file sits beside the project directory, named after it with a .kdf
         // extension.
         XML.Serialize<DocRefs>(KMDCreate.ProjectDirectory + ".kdf", this);
      }
      /// <summary>
      /// save information outside the quabezo. file format for datapreservetion
      /// all purposes.
      /// </summary>
      public void SaveKdfInfo()
      {
         // Clearing unused images first keeps them out of the saved ImageRefCounts.
         RemoveObsoleteFiles();
         DocName = KMDCreate.Doc.Name;
         SaveToKdf();
      }

        /// <summary>
        /// append the image ref counts from one doc to ourselves
        /// </summary>
        /// <param name="docRefsArg"></param>
        /// <returns></returns>
        public List<ImageRefCount> AppendImageRefs(DocRefs docRefsArg)
        {
            List<ImageRefCount> newImageList = new List<ImageRefCount>();
            foreach (ImageRefCount refCount in docRefsArg.ImageRefCountList)
            {
                if (_refCounts.ContainsKey(refCount.ImageFileName))
                {
                    ImageRefCount refPresent = _refCounts[refCount.ImageFileName];
                    // Images already known have their counts added together; only new ones are
                    // returned, so the caller can copy their files.
                    refPresent.ImageReferenceCount = refPresent.ImageReferenceCount + refCount.ImageReferenceCount;
                }
                else
                {
                    _refCounts[refCount.ImageFileName] = refCount;
                    newImageList.Add(refCount);
                }
            }
            return newImageList;
        }
    }
    /// <summary>
    /// The structure of the image ref count
    /// </summary>
    public class ImageRefCount
    {
        [XmlAttribute("FileName")]
        public string ImageFileName = String.Empty; //name on input file

        [XmlAttribute("UniqueName")]
        public string ImageUniqueName = String.Empty; //name in project folder (imagefilename + guid)

        [XmlAttribute("ReferenceCount")]
        public int ImageReferenceCount = 1;
    }
    /// <summary>    
    /// information associated with a page's output in the project (xml, thumbnail)
    /// </summary>
    public class PageRef
    {
        /// <summary>
        /// store the name of the page
        /// </summary>
        [XmlAttribute("PageName")]
        public string PageName;

        [XmlAttribute("PageNr")]
        public int PageNr = 0;

        [XmlAttribute("PageGUID")]
        public string PageGUID = String.Empty;

        [XmlAttribute("SoundDuration")]
        public long SoundDuration;

        string _pageName = String.Empty;

        /// <summary>
        /// 32 bit CRC number of generated page .xml
        /// </summary>
        [XmlAttribute("FileCRC")] 
        public uint FileCRC;

      /// <summary>
      /// The length of the generated page .xml file.
      /// </summary>
      [XmlAttribute("FileLength")]
      public long FileLength;

        [XmlIgnore]
        public Page page; //link back to associated page

        [XmlIgnore]
        public bool pageDeleted = false;

        [XmlIgnore]
        public PageThumbnail thumbNail;

        [XmlIgnore]
        public PageForm pageForm;

        [XmlIgnore]
        public string CacheFileName
        {
            get
            {
                string fileName = KMDCreate.ProjectDirectory;
                if (String.IsNullOrEmpty(fileName))
                    return String.Empty;
                fileName += @"\" + ContentType.Cache.GetSubDirectory() + @"\";
                // The cache image is named by GUID only, so renumbering a page keeps its cache
                // file.
                fileName += PageGUID + @".png";
                return fileName;
            }
        }

        [XmlIgnore]
        public string SheetFileName
        {
            get
            {
                string fileName = KMDCreate.ProjectDirectory;
                if (String.IsNullOrEmpty(fileName))
                    return String.Empty;
                fileName += @"\" + ContentType.Pages.GetSubDirectory() + @"\";
                fileName += UniquePageName + @".xml";
                return fileName;
            }
        }
        /// <summary>
        /// the page name that is used within the project - note that PageNumber will always be unique
        /// </summary>
        [XmlIgnore]
        public string PageShowName
        {
            get
            {
                if (!String.IsNullOrEmpty(PageName))
                    return PageName;
                else
                    return "Blad " + PageNr.ToString();
            }
        }
        /// <summary>
        /// the unique page name for T4/T5 full format
        /// </summary>
        [XmlIgnore]
        public string UniquePageName
        {
            // Contains PageNr, so renumbering a page changes its dictionary key and its page file
            // name.
            get {return "Blad " + PageNr.ToString() + "_" + PageGUID; }
        }
        /// <summary>
        /// the unique page name for T3/T4 (3700) micro landscape format
        /// </summary>
        [XmlIgnore]
        public string UniqueT3PageName
        {
            get
            {
                int length = PageNr.ToString().Length;
                String zeropad = "";
                // Pads to three digits: page 7 becomes "Blad 007_{guid}"; 1000 and above are left
                // unpadded.
                if (length == 1) zeropad = "00";
                else if (length == 2) zeropad = "0";

                return "Blad " + zeropad + PageNr.ToString() + "_" + PageGUID;
            }
        }

        public PageRef()
        {
        }
        public PageRef(Page pageArg)
        {
            page = pageArg;
            PageNr = pageArg.PageNumber;
            PageGUID = pageArg.strGUID;
            PageName = pageArg.Name;
            pageDeleted = false;
        }

        public PageRef(int pageNrArg, string pageGUIDArg, string pageNameArg)
        {
            PageNr = pageNrArg;
            PageGUID = pageGUIDArg;
            PageName = pageNameArg;
            pageDeleted = false;
        }

        public Page LoadPage()
        {
           return LoadPage(SheetFileName);
        }
        public Page LoadPage(string pagePathArg)
        {
            Document document = null;
            if (!File.Exists(pagePathArg))
                return null;
            try
            {
                XML.Deserialize<Document>(pagePathArg, ref document);
            } catch(Exception ex)
            {
                Debug.WriteLine(ex.StackTrace);
                return null;
            }
            // Only a file holding exactly one page is accepted; anything else returns null.
            if (document != null && document.Pages.Count == 1)
            {
                page = document.Pages[0];
                page.pageRef = this;

                // make sure that the page was parsed correctly
                page.PageNumber = this.PageNr;

                // complete all initialization missing. means that events are put into
                // the correct format and that teh parent points to the correct element.
                CompletePage();

                return page;
            }
            return null;
        }

        /// <summary>
        /// complete all unfinished housekeeping necessary to fill a newly parsed page.
        /// this must be done after the new page has been parsed, and before this page
        /// is used.
        /// </summary>
        void CompletePage()
        {
            Dictionary<int, Action> actionDig;
            List<Action> actionlist;

            // complete the InputArea classes.
            foreach (InputArea iArea in page.InputAreas)
            {
                iArea.Parent = page;
                iArea.MarkCellsAsUnderArea();
            }


            // fix all Domain classes in the Cells. in particular, we want to get all 
            // Element.Parent pointers set correctly. The Element.Parent variable is lost
            // in the xml serialization process, due to possible loops
            foreach (Cell cell in page.Cells)
            {
                // complete all elements
                if(cell.Elements != null)
                    foreach(Element element in cell.Elements)
                        element.Parent = cell;

                // complete all actions
                if (cell.Actions != null)
                {
                    int finalActionIdx = -1;
                    actionlist = new List<Action>();
                    actionDig = new Dictionary<int, Action>();
                    foreach (Action action in cell.Actions)
                    {
                        // set parent of action, too.
                        action.Parent = cell;
                        action.TranslateParameters();

                        // A negative ActionOrder means unordered; these go after all ordered
                        // actions, in the order they were read.
                        if (action.ActionOrder < 0)
                        {
                            actionlist.Add(action);
                        }
                        else
                        {
                            // A later action with the same order replaces an earlier one, and
                            // order numbers not found are skipped.
                            actionDig[action.ActionOrder] = action;
                            if (action.ActionOrder > finalActionIdx)
                                finalActionIdx = action.ActionOrder;
                        }
                    }
                    // add the sound IR actions stored for this cell, so they are rendered when the page is loaded
                    foreach (Action saref in KMDCreate.Doc.soundIRActionRefs.GetActionRef(cell))
                    {
                        saref.Parent = cell;
                        saref.TranslateParameters();
                        if (saref.ActionOrder < 0)
                        {
                            actionlist.Add(saref);
                        }
                        else
                        {
                            actionDig[saref.ActionOrder] = saref;
                            if (saref.ActionOrder > finalActionIdx)
                                finalActionIdx = saref.ActionOrder;
                        }
                    }

                    

                    // The list is rebuilt in place: ordered actions 0..max first, then the
                    // unordered ones.
                    cell.Actions.Clear();
                    for (int i = 0; i <= finalActionIdx; i++)
                    {
                        if (actionDig.ContainsKey(i))
                            cell.Actions.Add(actionDig[i]);
                    }
                    foreach (Action ll in actionlist)
                    {
                        cell.Actions.Add(ll);
                    }
                }
            }
            page.SetBackgroundImageCells();

            return;
        }

        public void UpdatePageNames(Dictionary<string, string> nameMapArg)
        {
            if (page != null)
            {
                // Pushes this PageRef's number and GUID into the loaded page, which keeps them
                // consistent after renumbering.
                page.PageNumber = this.PageNr;
                page.strGUID = this.PageGUID;

                foreach (Cell c in page.Cells)
                {
                    foreach (Action a in c.Actions)
                    {
                        if (a.Type == ActionType.CommonNavigateToPage)
                            if (nameMapArg.ContainsKey(a.PageName))
                                a.PageName = nameMapArg[a.PageName];
                    }
                }
            }
        }

        public void UpdateSoundIRInfo()
        {
            if( page != null)
            {
                // Recomputed from zero, so calling this again does not add durations twice.
                SoundDuration = 0L;
                foreach (Cell c in page.Cells)
                {
                    KMDCreate.Doc.soundIRActionRefs.AddActionRef(c, c.SoundIRActions);
                    SoundDuration += c.SoundDuration;
                }
            }
       }
    }
}
