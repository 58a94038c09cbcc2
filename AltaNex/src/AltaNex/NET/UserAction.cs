/*
 * Records user actions as text lines and plays them back. While recording, each handler passes its
 * values to RecordParameter, which adds them to a shared buffer, and RecordSave appends the event
 * name, '~' and that buffer as one line to the action log. Run reads a log back with Playing set,
 * splits each line into PlayParameters, resets PlayPosition and dispatches the event through
 * ProcessItem. The handlers then take values with PlayParameter and record them again, so playback
 * writes a new log. Save and Restore calls must read and write values in the same order, or replay
 * picks up the wrong value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using AltaNex.NET.DataStructure;
using System.Diagnostics;

namespace AltaNex.NET
{
	public static class UserAction
	{
		private static readonly ILog log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// ProcessItem sets this to true only while it replays navigateToPageTSB_Click, and resets
		/// it afterwards.
		/// </summary>
		public static bool		 EmbeddedRegressionDisabled 	= false;

		/// <summary>
		/// Set to true when toolStripButtonImage_Click is replayed; nothing in this class resets
		/// it.
		/// </summary>
		public static bool		 IsToolStripButtonImage 		= false;

		public static   string   LastPlayParameter  = string.Empty;

		public static string	 LogFile 				= "UserActions.log";

		public static bool 		 Playing 				= false;

		/// <summary>
		/// Values of the line being replayed, in recorded order; PlayPosition indexes the next one
		/// and Run resets it to 0 for each line.
		/// </summary>
		public static string[] 	 PlayParameters 		= null;

		public static int 	     PlayPosition 			= 0;

		/// <summary>
		/// Value buffer for the current action; concatenating onto null yields just the new text,
		/// so a null buffer acts like an empty one.
		/// </summary>
		private static string    RecordParameters    	= null;

		/// <summary>
		/// Saved buffers for nested recording, used last-in first-out by RecordOnStack and
		/// RecordFromStack.
		/// </summary>
		private static List< string > RecordParametersStack = new List< string >();

		public static string	 RegressionSet 			= null;
		
		public static string	 UniqueImageName 		= null;

		/// <summary>
		/// Returns the next value and advances the position. It throws if a handler reads more
		/// values than the line holds, or if the line had no '~' and PlayParameters is null.
		/// </summary>
		public static string PlayParameter() {
			string result = PlayParameters[ PlayPosition++ ];

			LastPlayParameter = result;
			
			return result;
		}

		/// <summary>
		/// Each value ends with the separator: after RecordInit, recording "Cell" and then "12"
		/// gives "Cell¸12¸".
		/// </summary>
		public static void RecordParameter( string parameterArg ) {
			RecordParameters = RecordParameters + parameterArg + "¸";
		}

		/// <summary>
		/// Compares the RegressionSet directory with the project directory; on a mismatch the
		/// result form is shown before ShowResult fills it.
		/// </summary>
		public static void CheckRegression() {
			if( FileActions.CompareDirectories( RegressionSet, KMDCreate.ProjectDirectory ) ) {
				MessageBox.Show( "Regressie succesvol!" );
			} else {
				var form = new RegressionResultForm();
				form.Show();
				form.ShowResult();
			}
		}

		/// <summary>
		/// Restore runs first (it does nothing unless playing), then Save, so recording and replay
		/// both log the active cell number.
		/// </summary>
		public static Cell HandleActiveCell() {
			RestoreActiveCell();
			SaveActiveCell();
			return KMDCreate.GetActiveCell();
		}

		public static void HandleActivePage() {
			RestoreActivePage();
			SaveActivePage();
		}

		/// <summary>
		/// When playing, the passed cell is replaced by the recorded XML cell, and its grid size
		/// comes from its pixel size, e.g. XMLWidth 300 over a cell width of 100 gives 3 columns,
		/// with integer division dropping any remainder. The result is recorded in both modes.
		/// </summary>
		public static Cell HandleCell( Cell cellArg, Page pageArg ) {
			Cell result = cellArg;
			if( Playing ) {
				result = RestoreCell();
				// Cell kan zijn: Nieuwe cell zonder Width en/of Height. Cell kan zijn: CopyCell. Cell kan zijn: Nieuwe cell met opgegeven Width en/of Height.
				if( pageArg != null ) {
					result.NumberOfColumns 	= result.XMLWidth 	/ pageArg.GetPageCellSize().Width;
					result.NumberOfRows 	= result.XMLHeight 	/ pageArg.GetPageCellSize().Height;
					result.Parent 			= pageArg;
				}
			}
			SaveCell( result );

			return result;
		}

		/// <summary>
		/// During replay the element comes from the recorded XML and is added to cellArg, so
		/// cellArg must not be null then; while recording the element is only saved.
		/// </summary>
		public static Element HandleElement( Element elementArg, Cell cellArg ) {
			Element result = elementArg;
			if( Playing ) {
				result = RestoreElement();
				result.Parent = cellArg;
				
				cellArg.AddElement( result );
			}
			SaveElement( result );
			
			return result;
		}

		public static void HandleSelection() {
			RestoreSelection();
			SaveSelection();
		}

		/// <summary>
		/// DTDs are prohibited, so XML containing one makes the reader throw, and with no resolver
		/// external resources are not fetched.
		/// </summary>
		private static XmlReader CreateSafeReader( TextReader textReader ) {
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			return XmlReader.Create( textReader, settings );
		}

		/// <summary>
		/// Consumes exactly one value, the XML text written by SaveCell.
		/// </summary>
		public static Cell RestoreCell() {
			XmlSerializer serializer  = new XmlSerializer( typeof( Cell ) );
			StringReader  stringReader= new StringReader( PlayParameter() );
			return ( Cell ) serializer.Deserialize( CreateSafeReader( stringReader ) );
		}

		/// <summary>
		/// Serializes into memory and reads the bytes back as text so the whole XML becomes one
		/// recorded value; that text can span several lines, which is why Run joins lines.
		/// </summary>
		public static void SaveCell( Cell cellArg ) {
			using( var stream = new MemoryStream() ) {
				XML.Serialize( stream, cellArg );
				if( stream != null ) {
					using( var reader = new StreamReader( stream ) ) {
						// the stream contained data saved to the stream
						// reset the position to the beginning so you can read the data from it
						reader.BaseStream.Position = 0;

						RecordParameter( reader.ReadToEnd() );
					}
				}
			}
		}

		public static Element RestoreElement() {
			XmlSerializer serializer  = new XmlSerializer( typeof( Element ) );
			StringReader  stringReader= new StringReader( PlayParameter() );
			return ( Element ) serializer.Deserialize( CreateSafeReader( stringReader ) );
		}

		/// <summary>
		/// Same as SaveCell, for an element; RestoreElement reads it back.
		/// </summary>
		public static void SaveElement( Element elementArg ) {
			using( var stream = new MemoryStream() ) {
				XML.Serialize( stream, elementArg );
				if( stream != null ) {
					using( var reader = new StreamReader( stream ) ) {
						// the stream contained data saved to the stream
						// reset the position to the beginning so you can read the data from it
						reader.BaseStream.Position = 0;

						RecordParameter( reader.ReadToEnd() );
					}
				}
			}
		}

		/// <summary>
		/// General pattern for a single value: replay takes the recorded value instead of the
		/// argument, and both modes record the value actually used.
		/// </summary>
		public static string HandleParameter( string parameterArg ) {
			string result;
			if( Playing ) {
				result = PlayParameter();
			} else {
				result = parameterArg;
			}
			RecordParameter( result );
			return result;
		}

		/// <summary>
		/// Called before each replayed action so the new log line holds only that action's values.
		/// </summary>
		public static void RecordInit() {
			RecordParameters = string.Empty;
		}

		/// <summary>
		/// Puts the current buffer aside and starts an empty one, so a nested action records
		/// separately until RecordFromStack restores the outer buffer.
		/// </summary>
		public static void RecordOnStack() {
			RecordParametersStack.Add( RecordParameters );
			RecordParameters = string.Empty;
		}

		public static void RecordFromStack() {
			int size = RecordParametersStack.Count;
			// With an empty stack the message is shown and the current buffer is kept as it is.
			if( size <= 0 ) {
				MessageBox.Show( "Kan geen record van een lege stack afhalen. Neem contact op met QUABEZO!" );
				return;
			}

			RecordParameters = RecordParametersStack[ size - 1 ];
			RecordParametersStack.RemoveAt( size - 1 );
		}

		/// <summary>
		/// Replays the log stored in UserActionLogFilePrevious.
		/// </summary>
		public static void Run() {
			Run( KMDCreate.UserActionLogFilePrevious );
		}

		/// <summary>
		/// Playing stays true for the whole file. Any exception ends playback of the remaining
		/// lines, is logged with the current line and event, and Playing is then set back to false.
		/// </summary>
		public static void Run( string a_fileName ) {
			var reader = new FileReader( a_fileName );

			Playing = true;
			
			string startEvent 	= string.Empty;
			string myLine 		= reader.readLine();

			try {
				// A recorded line ends in the '¸' separator; a serialized cell or element can hold
				// line breaks, so physical lines are joined until one ends with '¸', or with '~'
				// for a step without values. An empty line would throw here and end playback
				// through the catch below.
				while( myLine != null && myLine[ myLine.Length - 1 ] != '¸' && myLine[ myLine.Length - 1 ] != '~' ) {
					myLine += reader.readLine();
				}
				while( myLine != null ) {
					// Only the first two parts are used: the event name and the separated values.
					string[] lineParts = myLine.Split( '~' );

					if( lineParts.Length > 0 ) {
						startEvent = lineParts[ 0 ];
					}
					if( lineParts.Length > 1 ) {
						// A trailing separator leaves an empty last element, e.g. "a¸b¸" splits to
						// "a", "b" and "".
						PlayParameters = lineParts[ 1 ].Split( '¸' );
					} else {
						PlayParameters = null;
					}
					PlayPosition = 0;

					// The buffer is cleared before dispatch so the handlers' own RecordParameter
					// calls rebuild this action's values.
					RecordInit();

					ProcessItem( startEvent );

					// Writes the action again with the values recorded during replay.
					RecordSave( startEvent );
					
					// Reads the next entry, joining physical lines as before the loop.
					myLine = reader.readLine();
					while( myLine != null && myLine[ myLine.Length - 1 ] != '¸' && myLine[ myLine.Length - 1 ] != '~' ) {
						myLine += reader.readLine();
					}
				}
			} catch( Exception exception ) {
				string error = "RUN error: myLine: " + myLine +" myCommand:" + startEvent;
				Debug.WriteLine( error );
				log.Error( error, exception );
			}
			
			Playing = false;
		}

		/// <summary>
		/// Maps a recorded event name to the handler that performs it; several names share one
		/// handler. An unknown name does nothing, but Run still writes its line with no values.
		/// </summary>
		private static void ProcessItem( string commandArg ) {
			switch( commandArg ) {
				case "addActions_Click":		KMDCreate.AppFrm.HandlePaste( PasteMode.AddActions ); 		break;
				case "addActionTSB_Click":
				case "addAction_AltEnterDown":
				case "addAction_PageForm_MouseUp":		KMDCreate.AppFrm.HandleAddAction(); 				break;
				case "addLibrary_Click":		KMDCreate.AppFrm.HandleLoadLibrary( true, null ); 			break;
				case "combineCellsTSMI_Click":	KMDCreate.AppFrm.HandleCombineCells(); 						break;
				case "newDocumentTSB_Click":	KMDCreate.AppFrm.HandleNewDocument( ( DeviceType )Enum.Parse( typeof( DeviceType ), PlayParameter() ) ); break;
				case "newPageTSB_Click":
				case "pressedKeyCtrlN":						KMDCreate.AppFrm.HandleNewSheet(); 			break;
				case "pagePropertiesTSB_Click":
				case "pagePropertiesTSMI_Click":	KMDCreate.AppFrm.HandleEditPageProperties();		break;
				case "addElement_Click":
				case "addElement_CtrlMouseUp":
				case "addElement_EnterKeyDown":
				case "addImageTSB_Click":
				case "addSymbolTSB_Click":
				case "addElement_EnterKeyUp":
				case "CellEditText":				KMDCreate.AppFrm.HandleAddElement();				break;
				case "toolStripButtonImage_Click":	IsToolStripButtonImage = true;		KMDCreate.AppFrm.HandleAddElement();		break;
				case "addElements_Click":		KMDCreate.AppFrm.HandlePaste( PasteMode.AddElements ); 		break;
				case "addElementClip_Click":	KMDCreate.AppFrm.HandlePaste( PasteMode.AddElementPicture ); break;
				case "addElementClipText_Click":
												KMDCreate.AppFrm.HandlePaste( PasteMode.AddElementText ); 	break;
				case "backgroundColorTSMI_Click":
												KMDCreate.AppFrm.HandleSetPageBackground();					break;
				case "clearToolStripMenuItem_Click":
				case "pressedKeyDelete":						KMDCreate.AppFrm.HandleErase(); 				break;
				case "copyActions_Click":		KMDCreate.AppFrm.HandlePaste( PasteMode.ReplaceActions ); 	break;
				case "copyElements_Click":		KMDCreate.AppFrm.HandlePaste( PasteMode.ReplaceElements ); 	break;
				case "copyPageTSMI_Click":		KMDCreate.AppFrm.CopyPage( null );							break;
				case "copyProperties_Click":	KMDCreate.AppFrm.HandlePaste( PasteMode.ReplaceProperties );break;
				case "copyToolStripMenuItem_Click":
				
				case "pressedKeyCtrlC":						KMDCreate.AppFrm.HandleCopy(); 					break;
				case "cutToolStripMenuItem_Click":
				
				case "pressedKeyCtrlX":						KMDCreate.AppFrm.HandleCut(); 					break;
				case "editBackgroundTSB_Click":				KMDCreate.AppFrm.HandleEditBackground(); 		break;
				case "editBorderTSB_Click":					KMDCreate.AppFrm.HandleEditBorder(); 			break;
				case "FinishEditTextInCell_DifferentCellMouseUp":
				
				case "FinishEditTextInCell_DoubleClick":
				case "FinishEditTextInCell_FinishKeyUp":
				case "FinishEditTextInCell_AddElement":		
				case "FinishEditTextInCell_CloseOperations":
					// Consumes the recorded page name and moves to that page before the edit is
					// finished.
					HandleActivePage();
					if( KMDCreate.LastClickedPF != null ) {
						KMDCreate.LastClickedPF.FinishEditTextInCell();
					}
																break;
				case "handleCellProperties":

				case "pageCellPropsTSMI_Click":		KMDCreate.AppFrm.HandleCellProperties(); 			break;
				case "handleClearBackground":		KMDCreate.AppFrm.HandleClearBackground();			break;
				case "handleClearStandardPage":		KMDCreate.AppFrm.HandleClearStandardPage();	 		break;
				case "handleCopyPage":				KMDCreate.AppFrm.HandleCopyPage();	 				break;
				case "handleDeletePage":			KMDCreate.AppFrm.HandleDeletePage();	 			break;
				case "handleSelectTheme":
				
				case "themeItemTSMI_Click":			KMDCreate.AppFrm.HandleSelectTheme( null ); 		break;
				case "handleSetImageBackground":
				
				case "backgroundImageTSMI_Click":	KMDCreate.AppFrm.HandleSetImageBackground(); 		break;
				case "handleSetPageBackground":		KMDCreate.AppFrm.HandleSetPageBackground();	 		break;
				case "handleSetStandardPage":		KMDCreate.AppFrm.HandleSetStandardPage();	 		break;
				case "mouseCellSwap":			KMDCreate.AppFrm.CellSwap( null, null ); 						break;
				// The flag is true only while this navigation handler runs.
				case "navigateToPageTSB_Click":		EmbeddedRegressionDisabled = true;
													KMDCreate.AppFrm.HandleAddActionNavigateToPage();
													EmbeddedRegressionDisabled = false;
																		break;
				case "pageForm_QuickAddAction":		KMDCreate.AppFrm.HandleAddMenuAction( null ); 				break;
				// Switches to the recorded page before adding the input area to the last clicked
				// page form.
				case "pageForm_QuickAddInputArea":	HandleActivePage();
													KMDCreate.LastClickedPF.AddInputArea( null );				break;
				case "pageRemoveTSMI_Click":		KMDCreate.AppFrm.RemovePage( null ); 				break;
				case "pasteToolStripMenuItem_Click":
				
				case "pressedKeyCtrlV":		KMDCreate.AppFrm.HandlePaste( PasteMode.ReplaceAll ); 		break;
				case "pressedKeyCtrlA":		KMDCreate.AppFrm.HandleSelectAll(); 						break;
				case "pressedKeyCtrlE":		KMDCreate.AppFrm.HandleSetStandardCell(); 					break;
				case "pressedKeyCtrlShiftE":KMDCreate.AppFrm.HandleResetStandardCell(); 				break;
				case "_quickActionManagement_Click":	KMDCreate.AppFrm.HandleManageActions(); 			break;
				case "_quickAttributes_Click":KMDCreate.AppFrm.HandleQuickAttributes();		 			break;
				case "_quickEdit_Click":
				case "editCell":					KMDCreate.AppFrm.HandleQuickEdit(); 					break;
				case "_quickProperties_Click":		KMDCreate.AppFrm.HandleQuickProperties(); 				break;
				case "_quickScanIndex_Click":		KMDCreate.AppFrm.HandleQuickScanIndex();				break;
				case "setAsStandardPageTSMI_Click":	KMDCreate.AppFrm.SetAsStandardPage( null ); 				break;
				case "splitToCellsTSMI_Click":		KMDCreate.AppFrm.HandleSplitMegaCell(); 				break;
				case "themeItem_Click":				KMDCreate.AppFrm.HandleApplyThemeToRange( null ); 				break;
			}
		}
		
		/// <summary>
		/// Produces the log line format that Run parses: event, '~', then each value followed by
		/// '¸'.
		/// </summary>
		public static void RecordSave( string startEventArg ) {
			string result 	= startEventArg + "~" + RecordParameters;
		
			FileAppender.AppendSingleLine( KMDCreate.UserActionLogFile, result );
		}

		/// <summary>
		/// The recorded number is treated as one-based: a stored "5" selects GetCellAt(4).
		/// </summary>
		public static void RestoreActiveCell() {
			if( Playing ) {
				Page page = KMDCreate.GetActivePage();
				int cellNr= Convert.ToInt32( PlayParameter() ) - 1;
				KMDCreate.SetActiveCell( page.GetCellAt( cellNr ) );
			}
		}

		/// <summary>
		/// Takes a value only when a document is open; the page is found by its unique name and
		/// opened through its thumbnail.
		/// </summary>
		public static void RestoreActivePage() {
			if( Playing && KMDCreate.Doc != null ) {
				string  pageUniqueName = PlayParameter();

				PageRef pr 	= KMDCreate.Doc.docRefs.GetPageRef( pageUniqueName );
				pr.thumbNail.GotoPage();
			}
		}

		/// <summary>
		/// Always consumes two values, the recorded full path and then a file name. If the path no
		/// longer exists, the name is looked up under RegressionSet\Picture, and null is returned
		/// when neither file exists.
		/// </summary>
		public static string  RestoreImageFile() {
			string filePath = PlayParameter();

			string alternativeFilePath = RegressionSet + @"\Picture\" + PlayParameter();

			if( ! File.Exists( filePath ) ) {
				if( File.Exists( alternativeFilePath ) ) {
					filePath = alternativeFilePath;
				} else {
					filePath = null;
				}
			}
			return filePath;
		}

		/// <summary>
		/// Reads back what SaveSelection wrote: "Cell" plus a one-based cell number, or any other
		/// tag followed by column, row, column span and row span. InputArea and RangeSelection
		/// records are therefore both restored as a RangeSelection.
		/// </summary>
		public static void RestoreSelection() {
			if( Playing ) {
				Page page = KMDCreate.GetActivePage();
				string selType = PlayParameter();
				if( selType == "Cell" ) {
					int cellNr= Convert.ToInt32( PlayParameter() ) - 1;
					var cell = page.GetCellAt( cellNr );
					KMDCreate.SetActiveCell( cell );
					page.Selection = KMDCreate.GetActiveCell();
					page.DragRange = new RangeSelection();
					page.DragRange.Dimensions.Column 	= cell.Column;
					page.DragRange.Dimensions.Row		= cell.Row;
					page.DragRange.Dimensions.ColumnSpan= cell.NumberOfColumns;
					page.DragRange.Dimensions.RowSpan	= cell.NumberOfRows;
				} else {
					page.DragRange = new RangeSelection();
					page.DragRange.Dimensions.Column 	= Convert.ToInt32( PlayParameter() );
					page.DragRange.Dimensions.Row		= Convert.ToInt32( PlayParameter() );
					page.DragRange.Dimensions.ColumnSpan= Convert.ToInt32( PlayParameter() );
					page.DragRange.Dimensions.RowSpan	= Convert.ToInt32( PlayParameter() );
					page.Selection = page.DragRange;
				}
			}
		}

		/// <summary>
		/// Records nothing when no cell is active.
		/// </summary>
		public static void SaveActiveCell() {
			Cell cell = KMDCreate.GetActiveCell();
			if( cell != null ) {
				RecordParameter( cell.CellNumber.ToString() );
			}
		}

		public static void SaveActivePage() {
			Page page = KMDCreate.GetActivePage();
			if( page != null ) {
				RecordParameter( page.UniquePageName.ToString() );
			}
		}

		/// <summary>
		/// Uses exact type matches, so a subclass of these types records nothing. Page.Selection
		/// must not be null. A merged cell is recorded as a range of its column, row and spans
		/// rather than by its number.
		/// </summary>
		public static void SaveSelection() {
			Page page = KMDCreate.GetActivePage();
			Type type = page.Selection.GetType();
			if( type == typeof( InputArea ) ) {
				InputArea art = (InputArea)page.Selection;
				RecordParameter( "InputArea" );
				RecordParameter( art.Column.ToString() );
				RecordParameter( art.Row.ToString() );
				RecordParameter( art.ColumnSpan.ToString() );
				RecordParameter( art.RowSpan.ToString() );
			} else if( type == typeof( RangeSelection ) ) {
				var art = (RangeSelection) page.Selection;
				RecordParameter( "RangeSelection" );
				RecordParameter( art.Dimensions.Column.ToString() );
				RecordParameter( art.Dimensions.Row.ToString() );
				RecordParameter( art.Dimensions.ColumnSpan.ToString() );
				RecordParameter( art.Dimensions.RowSpan.ToString() );
			} else if( type == typeof( Cell ) ) {
				var cell = (Cell)page.Selection;
				if( cell.IsMegaCell() ) {
					RecordParameter( "RangeSelection" );
					RecordParameter( cell.Column.ToString() );
					RecordParameter( cell.Row.ToString() );
					RecordParameter( cell.NumberOfColumns.ToString() );
					RecordParameter( cell.NumberOfRows.ToString() );
				} else {
					RecordParameter( "Cell" );
					RecordParameter( ( (Cell)page.Selection ).CellNumber.ToString() );
				}
			}
		}
	}
}
