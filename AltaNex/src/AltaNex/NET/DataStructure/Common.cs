using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Security.Cryptography;

using System.Text.RegularExpressions;

using AltaNex.NET.CustomExtensions;

using KMD_Create.Properties;

namespace AltaNex.NET.DataStructure {
	/// <summary>
	/// Common object containing constants and shared methods.
	/// </summary>
	[Serializable]
	public sealed class Common {

		/// <summary>
		/// (Private) Default background color.
		/// </summary>
		private static readonly Background _defaultBackground = null;

		/// <summary>
		/// (Private) Default border color.
		/// </summary>
		private static readonly Border _defaultBorder = null;

		/// <summary>
		/// (Private) Information font for the selection range information layer.
		/// </summary>
		private static Font _selectionRangeInformationFont = null;

		/// <summary>
		/// (Private) Information font for the error layer.
		/// </summary>
		private static Font _informationErrorFont = null;

		/// <summary>
		/// (Private) Information font for the cell number information layer.
		/// </summary>
		private static Font _cellNumberInformationFont = null;

		/// <summary>
		/// (Private) Information font for the information layer.
		/// </summary>
		private static Font _informationFont = null;

		/// <summary>
		/// Default overdraw/letterbox color.
		/// </summary>
		private static readonly Brush _letterBoxBrush = new HatchBrush(HatchStyle.Percent50, Color.Red, Color.Silver);

		/// <summary>
		/// Default font color.
		/// </summary>
		private static readonly Color _defaultFontColor = Color.Black;

		/// <summary>
		/// Default selection border.
		/// </summary>
		private static Pen _selectionBorder = null;

		/// <summary>
		/// Default single selection border.
		/// </summary>
		private static Pen _selectionBorderSingle = null;

		/// <summary>
		/// Default drag multiple selection border.
		/// </summary>
		private static Pen _dragSelectionBorder = null;

		/// <summary>
		/// (Private) Default border for the preview images. Used when the preview images are not transparent.
		/// </summary>
		private static Pen _defaultThumbnailBorder = null;

		/// <summary>
		/// (Private) Default background for the preview images. Used when the preview images are not transparent.
		/// </summary>
		private static Brush _defaultThumbnailBackground = null; 

		/// <summary>
		/// Default selection color/brush.
		/// </summary>
		private static Brush _selectionBrush = null; 

		/// <summary>
		/// Default drag multiple selection color/brush.
		/// </summary>
		private static Brush _dragSelectionBrush = null; 

		/// <summary>
		/// (Private) Default transparency color/brush. Used when calculating the actual background transparency.
		/// </summary>
		private static Brush _backgroundTransparencyBrush = null; 

		/// <summary>
		/// (Private) Default dog-ear color/brush.
		/// </summary>
		private static Brush _dogEarBrush = null; 

		/// <summary>
		/// (Private) Default filter to identify the counter of a duplicated filename.
		/// </summary>
		private static readonly Regex _fileNameCounter = new Regex(@".*[ ](?<Counter>[0-9]{1,})(?<Extension>[.][^.]{1,})$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>
		/// (Private) Default filter to eliminate the counter of a duplicated filename.
		/// </summary>
		private static readonly Regex _fileNameWithoutCounter = new Regex(@"(?<Path>.*)(?<FormattedCounter>[ ][(](?<Counter>[0-9]{1,})[)])(?<Extension>[.][^.]{1,})$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>
		/// (Private) Current aspect ratio of the currently selected resolution.
		/// </summary>
		private static float _resolutionAspectRatio = 1;

		/// <summary>
		/// Horizontal T3 display resolution.
		/// </summary>
		public static int HorizontalResolution = 800;

		/// <summary>
		/// Vertical T3 display resolution.
		/// </summary>
		public static int VerticalResolution = 600;
		
		/// <summary>
		/// Public mutable flag with no reader in this class; other code sets or reads it directly.
		/// </summary>
		public static bool blockDraw = false;

		/// <summary>
		/// (Private) Supported T3 device type.
		/// </summary>
		private static DeviceType deviceType = DeviceType.T3;

		/// <summary>
		/// Height in pixels reserved for the status bar. The Device setter sets it to 16 for the
		/// 800x600 and Micro models and 0 for every ToGo, T4 and PCDocument model.
		/// </summary>
		public static int StatusBarHeight = 16;

		/// <summary>
		/// Initializes the default background and border.
		/// </summary>
		static Common()
		{
			// The static constructor runs before any static member is used, so DefaultBackground
			// and DefaultBorder are never null for callers.
			_defaultBackground = new Background();
			_defaultBackground.Color = Color.White;
			_defaultBackground.Transparency = 100;

			Border border = new Border();
			border.Color = Color.Black;
			border.Radius = 0;
			border.Transparent = false;
			border.Width = 1;
			// The border is built in full before it is published, so the field never holds a
			// half-set border.
			_defaultBorder = border;
		}


		/// <summary>
		/// Supported T3 device type.
		/// </summary>
		public static DeviceType Device
		{
			get { return deviceType; }
			set 
			{
				// The resolution and status bar height change only through this setter. Code that
				// cached Resolution, PageRectangle or MaxCellImageSize before the change keeps the
				// old values.
				deviceType = value;
				switch (value)
				{         
				    case DeviceType.T3MicroPortrait:
				        HorizontalResolution = 480;
				        VerticalResolution = 800;
				        StatusBarHeight = 16;
				        break;

				    case DeviceType.T3MicroLandscape:
				        HorizontalResolution = 800;
				        VerticalResolution = 480;
				        StatusBarHeight = 16;
				        break;

				    case DeviceType.T3ToGo:
				        HorizontalResolution = 1280;
				        VerticalResolution = 800;
				        StatusBarHeight = 0;
				        break;

				    case DeviceType.T3ToGoPortrait:
				        HorizontalResolution = 800;
				        VerticalResolution = 1280;
				        StatusBarHeight = 0;
				        break;

				    // Both models share the same 1366x786 page. Adding a model to a group gives it
				    // exactly these values.
				    case DeviceType.T3ToGoWide:
				    case DeviceType.T4_WXGA_WIDE:
				        HorizontalResolution = 1366;
				        VerticalResolution = 786;
				        StatusBarHeight = 0;
				        break;

				    case DeviceType.T3ToGoFullHd:
				    // PCDocument uses the same 1920x1080 page as the Full HD devices.
				    case DeviceType.PCDocument:
				    case DeviceType.T4_FullHD:
				        HorizontalResolution = 1920;
				        VerticalResolution = 1080;
				        StatusBarHeight = 0;
				        break;

				    case DeviceType.T4_EYE_PRO4:
				        HorizontalResolution = 2736;
				        VerticalResolution = 1824;
				        StatusBarHeight = 0;
				        break;

				    case DeviceType.ToGoWUXGA:
				        HorizontalResolution = 1920;
				        VerticalResolution = 1200;
				        StatusBarHeight = 0;
				        break;

				    // Any model not listed, including T3, falls back to 800x600 with a 16 pixel
				    // status bar, which matches the field defaults.
				    default:
				        HorizontalResolution = 800;
				        VerticalResolution = 600;
				        StatusBarHeight = 16;
				        break;
				}
			}
		}


		#region Constant values

		public static Rectangle PageRectangle
		{
			get { return new Rectangle(0, 0, HorizontalResolution, VerticalResolution); }
		}

		public static Size Resolution { get { return new Size(HorizontalResolution, VerticalResolution); } }

		public static Rectangle ResolutionRectangle { get { return Resolution.ToRectangle(); } }

		public static float ResolutionAspectRatio 
		{ 
			get 
			{
				// This is recomputed on every read because Device can change the resolution. For
				// example, 800/600 gives about 1.333 and 480/800 gives 0.6.
				_resolutionAspectRatio = (float)Resolution.Width / Resolution.Height;
				return _resolutionAspectRatio;
			} 
		} 

		 public static Size MaxBackgroundImageSize { get { return Resolution; } }

		/// <summary>
		/// The largest cell image is the page divided by the smallest grid (2). For example,
		/// 1920x1080 gives 960x540. Integer division drops remainders, so 1366/2 = 683 and 786/2 =
		/// 393.
		/// </summary>
		public static Size MaxCellImageSize { get { return new Size(Resolution.Width / MinGridSize, Resolution.Height / MinGridSize); } }

		public static int MaxGridSize { get { return 16; } }

		public static int MinGridSize { get { return 2; } }
		
		public static int MinCellSpacing { get { return 1; } }
		
		public static int MinFontSize { get { return 4; } }

		public static int MaxCellSpacing { get { return 30; } }

		public static int TheoreticalMaximumColumns { get { return 16; } }

		public static int TheoreticalMaximumRows { get { return 16; } }

		public static PictureFormat DefaultPictureFormat { get { return PictureFormat.Png; } }

		public static Background DefaultBackground { get { return _defaultBackground; } }

		public static Border DefaultBorder { get { return _defaultBorder; } }
		
		public static Color DefaultFontColor { get { return _defaultFontColor; } }

		public static int DefaultGridColumns { get { return 6; } }

		public static int DefaultGridRows { get { return 6; } }
		
		public static int DefaultCellSpacing { get { return 1; } }

		public static int MaxActionsPerCell { get { return 256; } }

		#endregion

		#region Constant drawing objects

		/// <summary>
		/// The same brush instance is shared by every caller, so callers must not dispose it.
		/// </summary>
		public static Brush LetterBoxBrush { get { return _letterBoxBrush; } }

		/// <summary>
		/// Pens and brushes below are created on first read and then shared. A caller that disposes
		/// or changes one affects every later drawing. The lazy creation has no locking.
		/// </summary>
		public static Pen SelectionBorder 
		{ 
			get 
			{
				if (_selectionBorder != null) return _selectionBorder;
				
				Pen pen = new Pen(Color.FromArgb(100, 50, 50, 50), 5);
				// Inset keeps the 5 pixel stroke inside the cell rectangle, so neighbouring cells
				// do not overdraw each other's selection.
				pen.Alignment = PenAlignment.Inset;

				_selectionBorder = pen;
				return _selectionBorder; 
			}
		}

		public static Pen SelectionBorderSingel 
		{ 
			get 
			{
				if (_selectionBorderSingle != null) return _selectionBorderSingle;
				
				Pen pen = new Pen(Color.Black, 4);
				pen.DashStyle = DashStyle.Solid;
				pen.Alignment = PenAlignment.Inset;

				_selectionBorderSingle = pen;
				return _selectionBorderSingle; 
			}
		}

		public static Pen DragSelectionBorder 
		{ 
			get 
			{
				if (_dragSelectionBorder != null) return _dragSelectionBorder;
				
				Pen pen = new Pen(Color.FromArgb(100, 50, 50, 100), 5);
				pen.DashStyle = DashStyle.Solid;
				pen.Alignment = PenAlignment.Inset;

				_dragSelectionBorder = pen;
				return _dragSelectionBorder; 
			}
		}

		public static Brush SelectionBrush 
		{ 
			get 
			{
				if (_selectionBrush != null) return _selectionBrush;
				
				_selectionBrush = new SolidBrush(Color.White); 
				return _selectionBrush; 
			}
		}

		public static Brush DragSelectionBrush 
		{ 
			get 
			{
				if (_dragSelectionBrush != null) return _dragSelectionBrush;

				_dragSelectionBrush = Color.FromArgb(100, 100, 100, 150).ToBrush();
				return _dragSelectionBrush; 
			}
		}

		public static Brush BackgroundTransparencyBrush 
		{ 
			get 
			{
				if (_backgroundTransparencyBrush != null) return _backgroundTransparencyBrush;

				_backgroundTransparencyBrush = new SolidBrush(Color.White);
				return _backgroundTransparencyBrush; 
			}
		}

		public static Brush DogEarBrush 
		{ 
			get 
			{
				if (_dogEarBrush != null) return _dogEarBrush;

				_dogEarBrush = Color.FromArgb(50, 255, 255, 255).ToBrush();
				return _dogEarBrush; 
			}
		}

		#endregion

		#region Thumbnail images

		/// <summary>
		/// Default icon image for the Thumbnail image.
		/// </summary>
		private static Bitmap IconDefault { get { return GetResourceImage("IconDefault"); } }

		/// <summary>
		/// Gets the size of the default thumbnail image.
		/// </summary>
		public static Size DefaultThumbnailSize { get { return new Size(80, 80); } }

		/// <summary>
		/// Default border for the preview images. Used when the preview images are not transparent.
		/// </summary>
		public static Pen DefaultThumbnailBorder 
		{ 
			get 
			{ 
				Pen pen = null;
				if (_defaultThumbnailBorder == null)
				{
					pen = new Pen(Color.Gray, 2);
					pen.DashStyle = DashStyle.Solid;
					pen.Alignment = PenAlignment.Inset;

					_defaultThumbnailBorder = pen;
				}

				// Whether the field was just filled or already set, the cached instance is
				// returned.
				pen = _defaultThumbnailBorder;
				return pen; 
			} 
		}

		/// <summary>
		/// Default background for the preview images. Used when the preview images are not transparent.
		/// </summary>
		public static Brush DefaultThumbnailBackground { get { if (_defaultThumbnailBackground != null) return _defaultThumbnailBackground; _defaultThumbnailBackground = Color.Black.ToBrush(); return _defaultThumbnailBackground; } }

		#endregion

		#region Editor and Overlay information

		/// <summary>
		/// Information font for the selection range information layer.
		/// </summary>
		public static Font SelectionRangeInformationFont 
		{ 
			get 
			{
				if (_selectionRangeInformationFont != null) return _selectionRangeInformationFont;
				
				Font font = new Font();
				font.FontName	= "Tahoma";
				font.Size		= 20;
				font.Bold		= true;
				font.Color		= Color.DodgerBlue;

				_selectionRangeInformationFont = font;
				return _selectionRangeInformationFont; 
			}
		}

		/// <summary>
		/// Information font for the cell number information layer.
		/// </summary>
		public static Font CellNumberInformationFont 
		{ 
			get 
			{
				if (_cellNumberInformationFont != null) return _cellNumberInformationFont;
				
				Font font = new Font();
				font.FontName	= "Tahoma";
				font.Size		= 12;
				font.Bold		= true;
				font.Color		= Color.DarkOliveGreen;

				_cellNumberInformationFont = font;
				return _cellNumberInformationFont; 
			}
		}
		
		/// <summary>
		/// Information font for the information layer.
		/// </summary>
		public static Font InformationFont
		{
			get
			{
				if (_informationFont != null) return _informationFont;
				
				Font font = new Font();
				font.FontName	= "Tahoma";
				font.Size		= 9;
				font.Color		= Color.Black;

				_informationFont = font;
				return _informationFont;
			}
		}

		/// <summary>
		/// Information font for the error layer.
		/// </summary>
		public static Font InformationErrorFont
		{
			get
			{
				if (_informationErrorFont == null)
				{
					// The error font is cloned from InformationFont, so it follows that font's
					// name and size but is red and bold. The clone stops the changes from reaching
					// the shared information font.
					_informationErrorFont = (Font)InformationFont.Clone();
					_informationErrorFont.Color = Color.Red;
					_informationErrorFont.Bold = true;
				}
				return _informationErrorFont;
			}
		}

		#endregion
		
		/// <summary>
		/// Required version to parse the XML Graph file (KMD file). Since version 0 would be rather confusing this version starts at 1.
		/// </summary>
		public static int RequiredVersion { get { return 1; } }
		

		/// <summary>
		/// Default format to store the cached picture files in (extension).
		/// </summary>
		public static PictureFormat CachePictureFormat { get { return PictureFormat.Png; } }
		

		/// <summary>
		/// Determines whether the dogears are shown by default when opening a graph file.
		/// </summary>
		public static bool DefaultShowDogear { get { return true; } }


		#region public methods

		/// <summary>
		/// Calculates the scaling factor used for the file preview (scaling, position). Returns true if the scaling factor could be calculated, otherwise false.
		/// </summary>
		/// <param name="Rectangle">Bounding rectangle of the thumbnail image.</param>
		/// <param name="Parent">Parent rectangle. Usually the current (see Common) resolution of the device.</param>
		/// <param name="ScalingFactor">Calculated scaling factor to properly fit the thumbnail rectangle onto the device.</param>
		/// <param name="Offset">Calculated offset of the custom device resolution rectangle.</param>
		public static bool CalculateScalingFactorAndOffset(Rectangle Rectangle, Rectangle Parent, out float ScalingFactor, out PointF Offset)
		{
			bool Result = false;
			ScalingFactor = 1;
			Offset = new PointF();

			if (!Rectangle.IsEmpty)
			{
				// The device aspect ratio is compared with the thumbnail ratio. CompareTo returns
				// only -1, 0 or 1 here, so the default branch is reached only if Rectangle is not
				// empty.
				switch (ResolutionAspectRatio.CompareTo((float)Rectangle.Width / Rectangle.Height))
				{
					case 0:	// both rectangles are equal
					case 1: // ResolutionAspectRatio > ImageAspectRatio -> higher than wide
						float rectangleWidth = Rectangle.Width;
						float rectangleHeight = Rectangle.Height;
						float parentWidth = Parent.Width;
						float parentHeight = Parent.Height;

						// When the device is relatively wider, width decides the scale and the
						// page is centred vertically. For example, a 160x160 thumbnail of an
						// 800x600 page gives a factor of 0.2 and Offset.Y = (160 - 120) / 2 = 20.
						ScalingFactor = rectangleWidth / parentWidth;
						Offset.Y = (rectangleHeight - parentHeight * ScalingFactor) / 2;
				
						Result = true;
						break;

					case -1: // ResolutionAspectRatio < ImageAspectRatio -> wider than high
						// When the thumbnail is relatively wider, height decides the scale and the
						// page is centred horizontally. For example, a 200x100 thumbnail of
						// 800x600 gives 1/6 and Offset.X = (200 - 133.3) / 2 ≈ 33.3.
						ScalingFactor = (float)Rectangle.Height / Parent.Height;
						Offset.X = (Rectangle.Width - Parent.Width * ScalingFactor) / 2;
				
						Result = true;
						break;

					default:
						break;
				
				}
			}

			return Result;
		}

		/// <summary>
		/// Creates a valid and serializable string representation of the provided color.
		/// </summary>
		public static string ColorAsString(Color Color)
		{
			// Color.Empty is written as an empty string so it can be read back as Empty. Any other
			// color is written as 8 hex digits of ARGB, for example opaque red becomes "ffff0000".
			return (Color == Color.Empty ? string.Empty : string.Format("{0:x8}", Color.ToArgb()));
		}

		/// <summary>
		/// Gets the color from the provided string (serializable and valid representation of a color).
		/// </summary>
		public static Color ColorFromString(string Color)
		{
			// The hex parse accepts the 8 digit ARGB form written by ColorAsString. Text that is
			// not hex throws FormatException.
			return (string.IsNullOrEmpty(Color) ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb(int.Parse(Color, NumberStyles.AllowHexSpecifier)));
		}


		/// <summary>
		/// Combines the current device information and the provided content type to a fully qualified path.
		/// </summary>
		/// <param name="Path">Path to the root directory of the current T3 device.</param>
		public static string GetContentPath(string Path, ContentType ContentType)
		{
			// Path must be absolute. The root directory and the content subdirectory are created
			// when missing, so calling this has side effects on disk.
			if (string.IsNullOrEmpty(Path)) throw new ArgumentNullException();
			if (!System.IO.Path.IsPathRooted(Path)) throw new ArgumentException();

			string result = Path;
			if (!Directory.Exists(result)) Directory.CreateDirectory(result);

			string subDirectory = ContentType.GetSubDirectory();
			if (subDirectory != null)
			{
				result = System.IO.Path.Combine(result, subDirectory);
				if (!Directory.Exists(result)) Directory.CreateDirectory(result);

				return result;
			}
			// Null means the content type has no subdirectory. The root directory may still have
			// been created.
			return null;
		}


		#region Resource images

		/// <summary>
		/// Gets the image from the resource file using String.Format("Icon{TypeName}Default") for the name.
		/// </summary>
		public static Bitmap GetResourceImage(Type Enumeration)
		{
			Bitmap image = null;
			if (Enumeration.IsEnum)
			{
				string typeName = string.Format("Icon{0}Default", Enumeration.Name);
				image = GetResourceImage(typeName);
			}

			// Enum types without their own resource, and types that are not enums, fall back to
			// the generic default icon.
			if (image == null)
			{
				return IconDefault;
			}

			return image;
		}

		/// <summary>
		/// Gets the image from the resource file using String.Format("Icon{TypeName}_{EnumerationValue}") for the name.
		/// </summary>
		public static Bitmap GetResourceImage(object Value)
		{
			return GetResourceImage(Value, 32, 32);
		}

		/// <summary>
		/// Gets the image from the resource file using String.Format("Icon{TypeName}_{EnumerationValue}") for the name.
		/// </summary>
		public static Bitmap GetResourceImageOld(object Value)
		{
			Bitmap image = null;
			if (Value != null)
			{
				Type type = Value.GetType();
				if (type.IsEnum)
				{
					string typeName = string.Format("Icon{0}_{1}", type.Name, Value);
					image = GetResourceImage(typeName);

					if (image == null)
					{
						image = GetResourceImage(type);
					}
				}
			}

			if (image == null)
			{
				return IconDefault;
			}

			return image;
		}

        /// <summary>
		/// Gets the image from the resource file using String.Format("Icon{TypeName}_{EnumerationValue}") for the name.
		/// </summary>
        public static Bitmap GetResourceImage(object Value, int widthArg, int heightArg)
        {
            Icon tmpIcon = null;
            Bitmap image = null;
            if (Value != null)
            {
                Type type = Value.GetType();
                if (type.IsEnum)
                {
                    string typeName = string.Format("Icon{0}_{1}", type.Name, Value);
                    // An Icon resource is preferred because it can be rendered at the requested
                    // size. Bitmap resources are returned at their stored size.
                    tmpIcon = GetResourceImageIcon(typeName);
                    if (tmpIcon != null)
                    {
                        image = new Icon(tmpIcon, widthArg, heightArg).ToBitmap();
                    }
                    else
                    {
                        image = GetResourceImage(typeName);
                        if (image == null)
                        {
                            image = GetResourceImage(type);
                        }
                    }
                }
            }
            if (image == null)
            {
                return IconDefault;
            }
            return image;
        }

		/// <summary>
		/// Gets the icon from the resource file by using the provided name.
		/// </summary>
		public static Bitmap GetResourceImage(string Name)
		{
			// This returns null when the name is missing or the resource is not a Bitmap. Callers
			// rely on that to fall back.
			return Resources.ResourceManager.GetObject(Name) as Bitmap;
		}

		/// <summary>
		/// Gets the icon from the resource file by using the provided name.
		/// </summary>
		public static Icon GetResourceImageIcon(string Name)
		{
			return Resources.ResourceManager.GetObject(Name) as Icon;
		}

		#endregion


		#region File handling

		/// <summary>
		/// Calculates the MD5 hash of the provided stream.
		/// </summary>
		public static string CalculateHash(byte[] Bytes)
		{
			string result = string.Empty;
			// Null or empty input gives an empty string instead of a hash.
			if (!Bytes.IsNullOrEmpty())
			{
				using (MemoryStream stream = new MemoryStream(Bytes)) { result = CalculateHash(stream); }
			}
			return result;
		}

		/// <summary>
		/// Calculates the MD5 hash of the provided stream.
		/// </summary>
		public static string CalculateHash(string Path)
		{
			string result = string.Empty;
			// A missing file gives an empty string. The file is opened with FileShare.Read so
			// other readers are not blocked.
			if (File.Exists(Path))
			{
				using (FileStream stream = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read)) { result = CalculateHash(stream); }
			}
			return result;
		}

		/// <summary>
		/// Calculates the MD5 hash of the provided stream.
		/// </summary>
		private static string CalculateHash(Stream Stream)
		{
			string result = string.Empty;
			if (Stream != null)
			{
				// The stream is rewound so the whole stream is hashed. A stream that cannot seek
				// and is not at position 0 returns an empty string.
				if (Stream.Position > 0 && Stream.CanSeek) Stream.Position = 0;
				if (Stream.Position == 0)
				{
					MD5 md5 = new MD5CryptoServiceProvider();
					byte[] retVal = md5.ComputeHash(Stream);
					// The 16 raw digest bytes are mapped through ASCII, so bytes above 127 become
					// '?'. The result is only comparable with strings made by this same method.
					result = new ASCIIEncoding().GetString(retVal);
				}
			}
			return result;
		}


		/// <summary>
		/// Gets the next available file name with the given counter or default value.
		/// </summary>
		public static string GetNextAvailableFileName(string Path, string Extension)
		{
			string result = Path;
			int counter = 0;
			// A path already ending in " N.ext" resumes counting after N. The pattern looks for a
			// space and digits, not the " (N)" form written below.
			if (_fileNameCounter.IsMatch(Path) && int.TryParse(_fileNameCounter.Match(Path).Groups["Counter"].Value, out counter)) counter++;
			do
			{
				// A counter of 0 tests the original path first. Later tries become "name
				// (N).Extension". Extension is expected without its leading dot because the format
				// string adds one.
				if (counter > 0)
				{
					result = string.Format("{0} ({1}).{2}", System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), System.IO.Path.GetFileNameWithoutExtension(Path)), counter, Extension);
				}
				counter++;

			} while (System.IO.File.Exists(result));

			return result;
		}
		

		/// <summary>
		/// Gets the next available file name with the already specified counter.
		/// </summary>
		public static string GetNextFileName(string Path, ref int Counter)
		{
			string result;
			// A counter of 0 or less returns the base path with any " (N)" removed. Otherwise the
			// counter is pre-incremented, so a counter of 1 produces "name (2).ext" and the
			// caller's value becomes 2.
			if (Counter <= 0) result = GetPathWithoutCounter(Path, true);
			else
			{
				result = string.Format("{0} ({1}){2}", GetPathWithoutCounter(Path, false), ++Counter, System.IO.Path.GetExtension(Path));
			}
			return result;
		}
		

		/// <summary>
		/// Gets the path based on the provided information. The counter is omitted and given back by reference.
		/// </summary>
		public static string GetPathWithoutCounter(string FilePath, bool ReturnExtension)
		{
			int counter;
			return GetPathWithoutCounter(FilePath, ReturnExtension, out counter);
		}
		
		/// <summary>
		/// Gets the path based on the provided information. The counter is omitted and given back by reference.
		/// </summary>
		public static string GetPathWithoutCounter(string FilePath, bool ReturnExtension, out int Counter)
		{
			string result = FilePath;
			Match counterInfoMatcher = _fileNameWithoutCounter.Match(FilePath);
			// With a match, "dir\\file (3).png" yields the path "dir\\file", the counter 3 and the
			// extension ".png".
			if (counterInfoMatcher != null && !string.IsNullOrEmpty(counterInfoMatcher.Value))
			{
				result = counterInfoMatcher.Groups["Path"].Value;
				if (ReturnExtension) result += counterInfoMatcher.Groups["Extension"].Value;
				int.TryParse(counterInfoMatcher.Groups["Counter"].Value, out Counter);
			}
			else
			{
				// Without " (N)", the counter is 0. The extension is removed only when
				// ReturnExtension is false.
				if (!ReturnExtension) result = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FilePath), System.IO.Path.GetFileNameWithoutExtension(FilePath));
				else result = FilePath;
				Counter = 0;
			}
			return result;
		}


		/// <summary>
		/// Saves the provided data to the specified path with OVERWRITE.
		/// </summary>
		public static bool SaveFile(string Path, byte[] Bytes)
		{
			bool result = false;
			if (!string.IsNullOrEmpty(Path) && !Bytes.IsNullOrEmpty())
			{
				// FileMode.Create overwrites an existing file. Null or empty data writes nothing
				// and returns false, which leaves any existing file untouched.
				using (FileStream stream = new FileStream(Path, FileMode.Create))
				{
					// GetUpperBound(0) + 1 is the array length for this one-dimensional array.
					stream.Write(Bytes, 0, Bytes.GetUpperBound(0) + 1);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Loads the provided data to the specified path.
		/// </summary>
		public static byte[] LoadFile(string Path)
		{
			byte[] result = null;
			// A missing file or empty path returns null instead of throwing.
			if (!string.IsNullOrEmpty(Path) && File.Exists(Path))
			{
				result = File.ReadAllBytes(Path);
			}
			return result;
		}

		#endregion

		#endregion

	}

}
