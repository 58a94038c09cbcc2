/*
 * Implements the editing and document commands of the main window: cutting, copying, pasting,
 * swapping and dropping cell contents, reading images from the clipboard, and replacing the open
 * document. The cell commands share one paste buffer, KMDCreate.CopyCell, and act on the active
 * page and selection held by KMDCreate. Whenever cell contents are replaced, DocRefs reference
 * counts are lowered before the change and raised after it, so that image references stay
 * balanced. Clipboard images either become the content of a pasted cell or, when the buffer is
 * empty, are stored as a temporary PNG and added as a picture element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using AltaNex.NET.DataStructure;
using Common;
using Color = System.Drawing.Color;
using Icon = System.Drawing.Icon;

namespace AltaNex.NET
{
    public partial class MainForm : Form
    {
        private const int SaveUNKNOWN = -1;
        private const int SaveNoDoc = -1000;
        private const int SaveCancel = -2;
        private const int SaveOk = 1;

        const string NewDocumentT3 = "T3 bladenset";
        const string NewDocumentT3MicroLandscape = "T3 micro bladenset";
        const string NewDocumentT3MicroPortrait = "T3 staand bladenset";
        const string NewDocumentToGo = "T3 ToGo 8\" Bladenset";
        const string NewDocumentToGoPortrait = "T3 ToGo 8\" staand bladenset";
        const string NewDocumentToGoWide = "T3 ToGo Wide";
        const string NewDocumentToGoFullHd = "T3 ToGo 11\" Bladenset";


        private SaveMethode saveMethode = SaveMethode.Unknown;
        private string saveOldPath;
        private string saveOldPrjDir;
        private string saveOldPrjName;
        private string saveMyDeviceFile;
        private string saveMydriveToUse;
        private bool SaveStarted = false;
        private List<PageRef> pageRefs = null;
        private System.ComponentModel.BackgroundWorker backgroundWorkerSave;

        [NonSerialized]
        public SingleProgressBarCompact _singleProgressBar = null;

        /// <summary>
        /// Maps an int key to a list of ints; it is public so other code can fill and read it.
        /// </summary>
        public Dictionary<int, List<int>> _conflictDictionary;
        #region Members

        private MenuStrip menuStrip1;
        private ToolStripMenuItem bestandToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem nieuwProjectToolStripMenuItem;
        private ToolStripMenuItem nieuwBladToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem1;
        private ToolStripMenuItem opslaanToolStripMenuItem;
        private ToolStripMenuItem opslaanAlsToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem bladToolStripMenuItem;
        private ToolStripMenuItem bewerkenToolStripMenuItem;
        private ToolStripMenuItem beeldToolStripMenuItem;
        private ToolStripMenuItem invoegenToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem vakToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem bibliotheekToolStripMenuItem;
        private ToolStripMenuItem exporterenToolStripMenuItem;
        private ToolStripMenuItem bibliotheekToolStripMenuItem1;
        private ToolStripMenuItem afsluitenToolStripMenuItem;

        private IrActions createActions = null;
        private IrActions origActions = null;
        private IrActions t3Actions = null;
        Dictionary<string, List<ActionItem>> createActionDict;
        Dictionary<string, List<ActionItem>> origActionDict;
        Dictionary<string, List<ActionItem>> resultActionDict;
        Dictionary<string, List<ActionItem>> t3ActionDict;
        List<ActionItem> createList;
        List<ActionItem> origList;
        List<ActionItem> t3List;
        List<ActionItem> mergedList;
        private SoundFiles createSounds = null;
       
        public Common.Licences userLicences;
        #endregion

        #region User Actions

        #region ToolStripButton
        private ToolStrip toolStripSide;
        private ToolStripButton addImageTSB;
        private ToolStripButton addSymbolTSB;
        private ToolStripButton addTextTSB;
        private ToolStripButton newPageTSB;
        private Splitter splitter2;
        private FolderBrowserDialog folderBrowserDialog;
        private ToolStripButton toolInfo;
        private ToolStripMenuItem menuInfo;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem indexToolStripMenuItem;
        private ToolStripMenuItem knippenToolStripMenuItem;
        private ToolStripMenuItem kopierenToolStripMenuItem;
        private ToolStripMenuItem plakkenToolStripMenuItem;
        private ToolStripMenuItem bladToolStripMenuItem1;
        private ToolStripMenuItem recentGeopendToolStripMenuItem;
        private ToolStripMenuItem instellingenToolStripMenuItem;
        private ToolStripMenuItem themasToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton navigationToggleTSB;
        private ToolStripMenuItem wissenToolStripMenuItem;
        private ToolStripMenuItem dragCellToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem doorBladenNavigerenToolStripMenuItem;
        private ToolStripMenuItem kMDG1BladenToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem sluitenToolStripMenuItem;
        private ToolStripMenuItem verzendenNaarT3ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator6;
        private object _subject;
        private int _subIndex;
        private Cell _cutCell;
        private ToolStripButton editThemeTSB;
        private Timer autoSaveTimer;
        private ToolStripButton pagePropertiesTSB;
        private ToolStripDropDownButton recentFilesTSB;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripDropDownButton libraryManagerTSB;
        private ToolStripDropDownButton addActionTSB;
        private ToolStripDropDownButton documentManagerTSB;
        private ToolStripButton editBorderTSB;
        private ToolStripButton editBackgroundTSB;
        private ToolStripDropDownButton pageAppearanceTSB;
        private ToolStripDropDownButton documentHandlerTSB;
        private ToolStripButton saveSetTSB;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private ToolStripButton navigateToPageTSB;
        private PrintDialog printDialog1;
        private ToolStripDropDownButton deviceCommunicationTSB;
        private Timer actionExecutionTimer;
        private ToolStripButton toolStripButton1;
        private OpenFileDialog openFileDialogMain;
        private ToolStripDropDownButton pageHandlerTSB;
        private ToolStrip toolStripTouch;
        private ToolStripButton addSymbolTOP;
        private ToolStripButton addTextTOP;
        private ToolStripButton addImageTOP;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton addSymboN2YlTOP;
        private ToolStripDropDownButton deviceCommunicationTOP;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton KeyBoardTop;
        private ToolStripButton addSymbolStixTSB;
        private ToolStripButton recordAudioTSB;
      
        #endregion
        #region Cells
        #region Custom Events

        /// <summary>
        /// Signature of the NewDocumentCreated event, which the Document setter raises with the
        /// newly assigned document.
        /// </summary>
        public delegate void NewDocumentCreatedHandler(Document documentArg);

        [field: NonSerialized]
        public event NewDocumentCreatedHandler NewDocumentCreated;

        #endregion
        public Cell cutCell
        {
            get { return _cutCell; }
            set { _cutCell = value; }
        }

        /// <summary>
        /// Delete selected cell, making a copy, avoiding orphan references (imageUniqueNames)
        /// </summary>
        public void CutCell(Cell cellArg)
        {
            // The old buffer content is cleared before it is replaced. The copy is taken before
            // the counts are lowered and the cell is cleared, so the buffer still holds the full
            // content.
            if (cellArg != null)
            {
                if (KMDCreate.CopyCell != null)
                {
                    KMDCreate.CopyCell.Clear();
                }
                KMDCreate.CopyCell = new Cell(cellArg);
                KMDCreate.Doc.docRefs.UpdateRefCount(cellArg, false);  
                cellArg.Clear();
                cellArg._hasChanged = true;
                KMDCreate.Doc._hasChanged = true;  
            }
            // A null cell has nothing to split or refresh.
            if (cellArg == null)
                return;
            // A cleared megacell is split back into single cells, so the emptied area becomes
            // normal grid cells again.
            if (cellArg.IsMegaCell())
                cellArg.Parent.SplitMegaCell(cellArg);
            cellArg.Parent.Refresh(string.Empty, string.Empty);
        }
        
        public void HandleCut()
        {
            // The active page and cell are handled before the active cell is read, so the cut acts
            // on the current cell.
            UserAction.HandleActivePage();
            UserAction.HandleActiveCell();
      
            Cell cellArg = KMDCreate.GetActiveCell();

            CutCell(cellArg);
        }
        
        /// <summary>
        /// Select all cells on page
        /// </summary>
        public void HandleSelectAll()
        {
            UserAction.HandleActivePage(); 

            Page pageArg = KMDCreate.GetActivePage();

            // Drags a selection from the first cell across the full grid, from (0,0) to Columns by
            // Rows. This needs the page to have at least one cell and an active cell.
            pageArg.MakeSelection(
                pageArg.Cells[0],
                0, 0, pageArg.Columns, pageArg.Rows); 
 
            Cell cellArg = KMDCreate.GetActiveCell();
            // The active cell loses its own selection mark, and the page selection becomes the
            // dragged range that covers the whole page.
            cellArg.Selected = false;
            pageArg.Selection = pageArg.DragRange;

            Refresh();
        }

        public void HandleResetStandardCell()
        {
            // Clears the template set by HandleSetStandardCell.
            KMDCreate.StandardCell = null;            
        }
  
        /// <summary>
        /// Copy cell to paste buffer
        /// </summary>
        public void CopyCell(Cell cellArg)
        {
            // A null cell leaves the buffer unchanged. Otherwise the old buffer content is cleared
            // before being replaced. Unlike CutCell, reference counts are not changed here.
            if (cellArg != null)
            {
                if (KMDCreate.CopyCell != null)
                {
                    KMDCreate.CopyCell.Clear();
                }
                KMDCreate.CopyCell = new Cell(cellArg);
            }
        }

        /// <summary>
        /// paste selected cell on copy paste buffer
        /// </summary>
        public void HandleCopy()
        {
            UserAction.HandleActivePage(); 
            UserAction.HandleActiveCell(); 

            CopyCell(KMDCreate.GetActiveCell());
        }

        /// <summary>
        /// set current cell as standardcell to copy from.
        /// </summary>
        public void HandleSetStandardCell()
        {
            Cell cellArg = KMDCreate.GetActiveCell();
            // Stores a new Cell built from the active cell as the template. When there is no
            // active cell, the previous template is kept.
            if (cellArg != null)
                KMDCreate.StandardCell = new Cell(cellArg);            
        }


        /// <summary>
        /// Paste buffer to cell
        /// </summary>
        public void CellPaste(Cell cellArg, PasteMode pasteModeArg)
        {
            Cell targetCell = cellArg;
            if (targetCell == null)
                return;

            Page activePage = targetCell.Parent;
            // The clipboard is read on every paste, but its image is used only when the buffer is
            // empty or the mode is AddElementPicture.
            Image clipImage = getClipboardImage();

            // An empty buffer switches to AddElementPicture mode when the clipboard holds an
            // image. Because of this switch, the ReplaceAll block below never reads a null buffer.
            if (KMDCreate.CopyCell == null)
                // There is no cell in the copy buffer, check for image in clipboard 
                // and add it as a new element in the cell.
                if (clipImage != null)
                    pasteModeArg = PasteMode.AddElementPicture;
                else
                    return;
            // A cell inside a megacell is redirected to the megacell that owns it, so the paste
            // applies to the whole merged area.
            if (targetCell.megaCell != null)
                targetCell = targetCell.megaCell;

            #region create megacell if possible
            // megacell aanmaken 
            if (pasteModeArg == PasteMode.ReplaceAll)
            {
                // For ReplaceAll, the target is enlarged to the buffer's size when the page allows
                // it. For example, a buffer spanning 2 columns by 1 row turns the target into a
                // 2x1 megacell. A 1x1 buffer creates nothing, and when the size does not fit, the
                // target keeps its size.
                if (activePage.MegaCellPossible(targetCell, KMDCreate.CopyCell.NumberOfColumns, KMDCreate.CopyCell.NumberOfRows))
                {
                    if (KMDCreate.CopyCell.NumberOfColumns > 1 || KMDCreate.CopyCell.NumberOfRows > 1)
                        activePage.CreateMegaCell(targetCell, KMDCreate.CopyCell.NumberOfColumns, KMDCreate.CopyCell.NumberOfRows);
                }
            }
            #endregion

            switch (pasteModeArg)
            {
                case PasteMode.ReplaceAll:
                    // The count is lowered before the copy and raised after it. References held by
                    // the replaced elements are released, and references held by the new elements
                    // are counted.
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, false);
                    targetCell.CopyNormalProperties(KMDCreate.CopyCell);
                    targetCell.CopyElements(KMDCreate.CopyCell);
                    targetCell.CopyActions(KMDCreate.CopyCell);
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, true);
                    break;
                case PasteMode.ReplaceElements:
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, false);
                    targetCell.CopyElements(KMDCreate.CopyCell);
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, true);
                    break;
                // Actions and properties carry no image references, so their modes skip the
                // reference count update.
                case PasteMode.ReplaceActions:
                    targetCell.CopyActions(KMDCreate.CopyCell);
                    break;
                case PasteMode.ReplaceProperties:
                    targetCell.CopyNormalProperties(KMDCreate.CopyCell);
                    break;
                case PasteMode.AddElements:
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, false);
                    targetCell.AddElements(KMDCreate.CopyCell);
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, true);
                    break;
                case PasteMode.AddActions:
                    targetCell.AddActions(KMDCreate.CopyCell);
                    break;
                case PasteMode.AddElementPicture:
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, false);
                    AddImageFromClipboard(targetCell, clipImage);
                    KMDCreate.Doc.docRefs.UpdateRefCount(targetCell, true);
                    break;
                // AddElementText changes no content, but still marks the cell and document as
                // changed and refreshes.
                case PasteMode.AddElementText:
                    break;
            }
            targetCell._hasChanged = true;
            KMDCreate.Doc._hasChanged = true;
            // Records the cell that was actually changed, which is the owning megacell when the
            // paste was redirected.
            KMDCreate.TargetCell = targetCell;
            targetCell.Parent.Refresh(string.Empty, string.Empty);
        }

        /// <summary>
        /// Swap two cells on the same page
        /// </summary>
        public void CellSwap(Cell cell1Arg, Cell cell2Arg)
        {
            // Cells on different pages are not swapped. The check applies only when both arguments
            // are non-null.
            if (cell1Arg != null && cell2Arg != null && cell1Arg.Parent != cell2Arg.Parent)
                return;

            Cell cell1 = cell1Arg;
            Cell cell2 = cell2Arg;
            bool success = true;

            UserAction.HandleActivePage();
            Page activePage = KMDCreate.GetActivePage();

            // During playback, the arguments are replaced by the cells at the two recorded
            // indexes. The parameters are read in the same order they were recorded below.
            if (UserAction.Playing)
            {
                int index = Convert.ToInt32(UserAction.PlayParameter());
                cell1 = activePage.GetCellAt(index);
                index = Convert.ToInt32(UserAction.PlayParameter());
                cell2 = activePage.GetCellAt(index);
            }

            UserAction.RecordParameter(cell1.CellIndex.ToString());
            UserAction.RecordParameter(cell2.CellIndex.ToString());

            // Snapshots taken before any split. They keep the contents and megacell sizes of both
            // cells for the copy and for restoring the layout.
            Cell originalCell1 = new Cell(cell1);
            Cell originalCell2 = new Cell(cell2);

            // Both cells are split first, so that each can be re-formed at the other cell's
            // position with the other cell's size.
            if (cell1.IsMegaCell())
                activePage.SplitMegaCell(cell1);
            if (cell2.IsMegaCell())
                activePage.SplitMegaCell(cell2);

            // Example: cell1 is a 2x1 megacell and cell2 is a single cell. Cell1 is split, a 2x1
            // megacell is created at cell2, and the swap continues. If 2x1 does not fit at cell2,
            // the swap fails.
            if (originalCell1.IsMegaCell())
            {
                if (activePage.MegaCellPossible(cell2, originalCell1.NumberOfColumns, originalCell1.NumberOfRows))
                    activePage.CreateMegaCell(cell2, originalCell1.NumberOfColumns, originalCell1.NumberOfRows);
                else
                    success = false;
            }

            if (success)
            {
                if (originalCell2.IsMegaCell())
                {
                    if (activePage.MegaCellPossible(cell1, originalCell2.NumberOfColumns, originalCell2.NumberOfRows))
                        activePage.CreateMegaCell(cell1, originalCell2.NumberOfColumns, originalCell2.NumberOfRows);
                    else
                    {
                        // The megacell just created at cell2 from cell1's size is split again, so
                        // that the restore below starts from single cells.
                        activePage.SplitMegaCell(cell2);
                        success = false;
                    }
                }
            }

            if (success)
            {
                // Each cell is cleared and then filled from the snapshot of the other cell, so no
                // content from before the swap remains.
                cell1.Clear();
                cell1.Copy(originalCell2);
                cell1._hasChanged = true;
                cell2.Clear();
                cell2.Copy(originalCell1);
                cell2._hasChanged = true;
                activePage.Refresh(string.Empty, string.Empty);
            }
            else
            {
                // On failure, the original megacells are re-created at their own positions.
                // Contents were never changed, so only the layout has to be restored.
                if (originalCell1.IsMegaCell())
                    activePage.CreateMegaCell(cell1, originalCell1.NumberOfColumns, originalCell1.NumberOfRows);
                if (originalCell2.IsMegaCell())
                    activePage.CreateMegaCell(cell2, originalCell2.NumberOfColumns, originalCell2.NumberOfRows);
            }
        }

        /// <summary>
        /// Paste buffer copy to current cell (if applicable)
        /// </summary>
        public void HandlePaste(PasteMode pasteModeArg)
        {
            // Selection handling follows the same order as in the other commands: the active page
            // first, then the selection.
            UserAction.HandleActivePage();
            Page pageArg = KMDCreate.GetActivePage();
            UserAction.HandleSelection();

            // A Cell selection receives a single paste. A Page selection pastes nothing. Any other
            // selection type is treated as a range, and each of its cells is pasted into
            // separately.
            Type selectionType = pageArg.Selection.GetType();
            if (selectionType == typeof(Cell))
                CellPaste((Cell)pageArg.Selection, pasteModeArg);
            else
                if (selectionType != typeof(Page))
                {
                    List<Cell>.Enumerator e = KMDCreate.GetActiveRange().Cells.GetEnumerator();
                    while (e.MoveNext())
                        CellPaste(e.Current, pasteModeArg);
                }
        }

        /// <summary>
        /// Convert given image in clipboard  to a image element in cell
        /// </summary>
        public Element AddImageFromClipboard(Cell cellArg, Image image)
        {
            Element element = null;
            // A null image adds nothing and returns null.
            if (image != null)
            {
                string tempDir = Path.GetTempPath();
                // A new GUID gives each pasted image its own temporary file, so earlier clipboard
                // images are not overwritten.
                string clipboardImagePath = Path.Combine(tempDir, "ClipBoard_" + System.Guid.NewGuid() + @".png");
                image.Save(clipboardImagePath, System.Drawing.Imaging.ImageFormat.Png);

                System.IO.FileInfo fileInfo = new FileInfo(clipboardImagePath);
                // The element text is the file name without its extension. For example,
                // "ClipBoard_<guid>.png" has length n, and the ".png" extension removes 4
                // characters, leaving "ClipBoard_<guid>".
                int num = fileInfo.Name.Length;
                if (fileInfo.Extension.Length > 0)
                    num -= fileInfo.Extension.Length;
                string text2 = fileInfo.Name.Substring(0, num);
                KMDCreate.CurrentImageDirectory = fileInfo.DirectoryName;
                // The new element fills the cell's draw area and refers to the saved PNG by path.
                element = cellArg.CreateNewElement();

                element.Type = ElementType.PictureFromFile;
                element.boundingBox = cellArg.GetDrawAreaBox(0);
                element._ImageFileName = clipboardImagePath;  
                element.Text = text2;
                // The image is registered with the document's references, and the unique name
                // returned by DocRefs is stored on the element.
                element._ImageUniqueName = KMDCreate.Doc.docRefs.IncrImageRefCount(fileInfo.FullName, true); 
                KMDCreate.Doc._hasChanged = true;
                return element;
            }
            else
                return element;            
        }

        /// <summary>
        /// paste file on image as to new cell's image element
        /// </summary>
        public void CellDragDrop(Cell cellArg, DragDropMode dragDropModeArg)
        {
            Cell cell = cellArg;
            if (cell == null)
                return;

            Page parent = cell.Parent;
            Image image = getClipboardImage();
            // With an empty buffer, a file drop goes ahead when a drag-drop image is set.
            // Otherwise the clipboard image switches the mode to AddElementPicture, and when there
            // is no image at all nothing happens.
            if ((KMDCreate.CopyCell == null))
                if (KMDCreate.DragDropImage != null && dragDropModeArg == DragDropMode.DropPictureFromFile)
                {
                }
                else if (image != null)
                    dragDropModeArg = DragDropMode.AddElementPicture;
                else
                    return;
            if (cell.megaCell != null)
                cell = cell.megaCell;
            // Only DropPictureFromFile adds content here. Any other mode still marks the cell and
            // document as changed and refreshes.
            switch (dragDropModeArg)
            {
                case DragDropMode.DropPictureFromFile:
                    KMDCreate.Doc.docRefs.UpdateRefCount(cell, false);
                    // The dropped image is stored through the same temporary-PNG path as a
                    // clipboard image.
                    AddImageFromClipboard(cell, KMDCreate.DragDropImage);
                    KMDCreate.Doc.docRefs.UpdateRefCount(cell, true);
                    break;
            }
            cell._hasChanged = true;
            KMDCreate.Doc._hasChanged = true;
            KMDCreate.TargetCell = cell;
            cell.Parent.Refresh(string.Empty, string.Empty);
        }

 
        public void HandleDrop(DragDropMode dragDropModeArg)
        {
            // Uses the same selection dispatch as HandlePaste, but does not call UserAction before
            // reading the active page.
            Page pageArg = KMDCreate.GetActivePage();
            Type selectionType = pageArg.Selection.GetType();
            if (selectionType == typeof(Cell))
                CellDragDrop((Cell)pageArg.Selection, dragDropModeArg);
            else
                if (selectionType != typeof(Page))
                {
                    List<Cell>.Enumerator e = KMDCreate.GetActiveRange().Cells.GetEnumerator();
                    while (e.MoveNext())
                        CellDragDrop(e.Current, dragDropModeArg);
                }
        }
      
        #endregion
        #region Clipboard

       
        #region Get an image from the clipboard
        private Image getImageFromClipboard()
        {
            Image img;
            if (System.Windows.Forms.Clipboard.GetDataObject() == null)
                img = null;
            else
            {
                // 32-bit DIB data is decoded by hand. Any other bit depth, or an image without DIB
                // data, falls back to Clipboard.GetImage.
                if (System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(System.Windows.Forms.DataFormats.Dib))
                {
                    Byte[] dibBuffer = ((System.IO.MemoryStream)System.Windows.Forms.Clipboard.GetData(System.Windows.Forms.DataFormats.Dib)).ToArray();
                    // Per the BITMAPINFOHEADER layout, the width is at byte 4, the height at byte
                    // 8 and the bit count at byte 14.
                    int width = BitConverter.ToInt32(dibBuffer, 4);
                    int height = BitConverter.ToInt32(dibBuffer, 8);
                    short bpp = BitConverter.ToInt16(dibBuffer, 14);
                    if (bpp == 32)
                    {
                        // The buffer is pinned so that its address stays fixed while a Bitmap is
                        // built directly over its memory.
                        System.Runtime.InteropServices.GCHandle gch =
                            System.Runtime.InteropServices.GCHandle.Alloc(dibBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
                        Bitmap bmp = null;
                        try
                        {
                            // The pixels start after the 40-byte header. The stride is width*4,
                            // which is 4 bytes per pixel with no row padding.
                            IntPtr ptr = new IntPtr((long)gch.AddrOfPinnedObject() + 40);
                            bmp = new Bitmap(width, height, width * 4,
                          System.Drawing.Imaging.PixelFormat.Format32bppArgb, ptr);
                            // The new Bitmap(bmp) copy owns its own pixels, so the pinned buffer
                            // and the wrapping bitmap can be released in finally.
                            img = new Bitmap(bmp);
                            // Rotate180FlipX is a vertical flip. It turns the bottom-up row order
                            // of the DIB upright.
                            img.RotateFlip(RotateFlipType.Rotate180FlipX);
                        }
                        finally
                        {
                            // The pin and the wrapper are released even when building the bitmap
                            // throws.
                            gch.Free();
                            if (bmp != null) bmp.Dispose();
                        }
                    }
                    else
                        img = (System.Windows.Forms.Clipboard
                          .ContainsImage() ? System.Windows.Forms.Clipboard.GetImage() : null);
                }
                else
                {
                    img = (System.Windows.Forms.Clipboard
                    .ContainsImage() ? System.Windows.Forms.Clipboard.GetImage() : null);
                }

            }
            return img;
        }
        #endregion

        #region Get image from clipboard
        private Image getClipboardImage()
        {
            Image img = null;
            // The Clipboard.ContainsImage test guards the format checks below against a null
            // image.
            if (System.Windows.Forms.Clipboard.ContainsImage())
            {
                img = getImageFromClipboard();

                // Builds a debug line naming the image's raw format. If several formats match,
                // their names are appended one after another.
                string msg = "The image in the clipboard has the ImageFormat: ";

                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                    msg += "Bmp";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf))
                    msg += "Emf";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Exif))
                    msg += "Exif";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    msg += "Gif";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                    msg += "Icon";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                    msg += "Jpeg";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                    msg += "Png";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Tiff))
                    msg += "Tiff";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
                    msg += "Wmf";
                if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp))
                    msg += "MemoryBmp";

                System.Diagnostics.Debug.WriteLine(msg);
            }
            return img;
        }
        #endregion

        #endregion
        #endregion
      
        #region Document Management

        #region Members

        private Document _document = null;
        [NonSerialized]
        public PageList _pageList = null;
        [NonSerialized]
        public PageNavigator _pageNavigator = null;

        #endregion

        #region Properties
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        #endregion

        /// <summary>
        /// Repaints the page windows with the main window, as Windows does; Mono's Invalidate(true)
        /// stops at the MDI client.
        /// </summary>
        public override void Refresh()
        {
            // Each MDI child is invalidated together with its child controls before the main
            // window refreshes.
            foreach (Form child in MdiChildren)
                child.Invalidate(true);
            base.Refresh();
        }

        /// <summary>
        /// Stores an object and an index as one pair. getSubject returns the pair exactly as it was
        /// last set.
        /// </summary>
        public void setSubject(object what, int index)
        {
            _subject = what;
            _subIndex = index;
        }
        public void getSubject(out object what, out int index)
        {
            what = _subject;
            index = _subIndex;
        }
        /// <summary>
        /// Document containing all pages in the current project
        /// </summary>
        public Document Document
        {
            get { return _document; }
            set
            {
                // Every page window is closed before the document changes. The first entry is
                // closed once for each window present at the start, and the list is then cleared.
                if (_pageForms != null)
                {
                    int num = _pageForms.Count;
                    for (int num2 = 0; num2 < num; num2++)
                        _pageForms[0].Close();
                    _pageForms.Clear();
                }
                _document = value;
                // Parent-child links are rebuilt for the assigned document before subscribers are
                // told about it.
                XML.UpdateParentChildRelationShips(_document);
                // The event fires only for a non-null document that has at least one subscriber.
                if (_document != null && NewDocumentCreated != null)
                    NewDocumentCreated.Invoke(_document);
            }
        }

        public void NewDocument()
        {
            // An open project is closed first.
            if (KMDCreate.Doc != null)
                HandleCloseProject();
            // The page list is detached from the document before it is replaced, and attached
            // again once the new document and its references are in place.
            _pageList.Document = null;
            Document = Document.EmptyDocument;
            KMDCreate.Doc = Document;
            // A new DocRefs starts image reference counting from empty for the new document.
            KMDCreate.Doc.docRefs = new DocRefs();
            KMDCreate.CurrentPrjPath = KMDCreate.DefaultPrjPath;
            _pageList.Document = Document;
            _pageNavigator.ShowDocName(Document.Name);
        }
        #endregion
    }
}
