/*
 * Provides extension and helper methods in three groups: reading custom attributes off enum
 * members by reflection, doing rectangle and point arithmetic, and fitting text or images into
 * rectangles with GDI+. Most enum helpers find the member's FieldInfo by the name from ToString()
 * and take the first attribute of the requested kind. Each has its own fallback when no attribute
 * is declared: the member name, an empty string, null, Unknown or a default from
 * DataStructure.Common. Thumbnail ties the groups together: Center places the picture, and
 * GetImage, through GetImageKey and Common.GetResourceImage, supplies the format badge drawn over
 * it. The class declares no fields, so each call depends only on its arguments and on values read
 * from DataStructure.Common.
 */
#region USINGS

using System;
using System.Collections.Generic;
using System.Drawing;

#endregion

namespace AltaNex.NET.CustomExtensions
{
    internal static class Extensions
    {
        #region Private

        #region Methods

        #region Manipulate Rectangles

        /// <summary>
        /// Creates a new bitmap of ThumbnailSize and draws Image into it, scaled to fit with its
        /// aspect ratio kept and centred. It fills Background only where that leaves a margin, puts
        /// the PictureFormat badge in the top-right corner inside the border, and then outlines the
        /// whole bitmap with Border. It returns null when Image, Background or Border is null, or
        /// when a size dimension is zero or negative. Any exception is caught and its stack trace
        /// written to debug output, and the method then returns whatever bitmap had already been
        /// created, which may be only partly drawn.
        /// </summary>
        static System.Drawing.Image thumbnail(this System.Drawing.Image Image
                                            , System.Drawing.Size ThumbnailSize
                                            , System.Drawing.Brush Background
                                            , System.Drawing.Pen Border
                                            , DataStructure.PictureFormat PictureFormat)
        {
            // Stays null, and becomes the return value, whenever a validation step below rejects
            // the input.
            System.Drawing.Bitmap bmpThumbnail = null;
            try
            {
                // A null brush or pen is rejected here along with a null image, because both are
                // drawn unconditionally further down.
                if (Image != null && Background != null && Border != null)
                {
                    // A zero or negative width or height skips all work without a debug message,
                    // so the caller simply gets null.
                    if (Image != null && ThumbnailSize.Width > 0 && ThumbnailSize.Height > 0)
                    {
                        // Premultiplied 64-bit ARGB keeps an alpha channel, so any area left
                        // unfilled stays transparent.
                        bmpThumbnail = new System.Drawing.Bitmap(
                             ThumbnailSize.Width
                            ,ThumbnailSize.Height
                            ,System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
                        if (bmpThumbnail != null)
                        {
                            // Locks on the drawing objects serialise their use between threads.
                            // The brush and pen normally come from shared defaults in
                            // DataStructure.Common, so concurrent thumbnail calls contend on them.
                            lock (bmpThumbnail)
                            {
                                using (System.Drawing.Graphics gx = System.Drawing.Graphics.FromImage(bmpThumbnail))
                                {
                                    if (gx != null)
                                    {
                                        lock (gx)
                                        {                                            
                                            gx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
                                            // Bicubic interpolation is used because the picture is
                                            // usually scaled by a large factor to reach thumbnail
                                            // size.
                                            gx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                            System.Drawing.Rectangle rectThumbnail = ToRectangle(ThumbnailSize);                   
                                            // Aspect-fit placement, traced: an 800x600 image in a
                                            // 100x100 thumbnail has ratio 1.333 against 1.0, so
                                            // Center gives height (int)(100/1.333) = 75 and y =
                                            // (100-75)/2 = 12, which yields the rectangle
                                            // (0,12,100,75).
                                            System.Drawing.Rectangle rectPicture = ToRectangle(Image.Size).Center(rectThumbnail);
                                            // A positive offset means there is a letterbox or
                                            // pillarbox margin. When the aspect ratios match
                                            // exactly, the offset is 0,0, no fill happens, and
                                            // transparent pixels in the source stay transparent.
                                            if (rectPicture.X > 0 || rectPicture.Y > 0)
                                            {
                                                lock (Background)
                                                {
                                                    System.Drawing.Brush shbrush = Background;
                                                    gx.FillRectangle(shbrush, rectThumbnail);
                                                }
                                            }
                                            lock (Border)
                                            {
                                                // The pen width is rounded up so the badge sits
                                                // fully inside the border: a 1.5 pen gives an inset
                                                // of 2, and a zero or negative width gives no inset.
                                                int borderWidth = 0;
                                                float fltTemp = Border.Width;
                                                if (fltTemp > 0)
                                                {
                                                    borderWidth = (int)Math.Ceiling(fltTemp);
                                                }
                                                // The picture is drawn before the badge and the
                                                // border so that both of them stay on top of it.
                                                gx.DrawImage(Image, rectPicture);
                                                if (PictureFormat != DataStructure.PictureFormat.Unknown)
                                                {
                                                    // Unknown skips the badge. For any other format the
                                                    // image is looked up through the member's
                                                    // ImageKeyAttribute, and the using statement
                                                    // disposes it once it has been drawn.
                                                    using (System.Drawing.Image img = GetImage(PictureFormat))
                                                    {
                                                        if (img != null)
                                                        {
                                                            // Top-right badge position, traced: with a thumbnail
                                                            // width of 100, a badge width of 16 and a border of
                                                            // 1, the badge goes to x = 100-16-1 = 83, y = 1.
                                                            System.Drawing.Point pt = new System.Drawing.Point(ThumbnailSize.Width - img.Width - borderWidth, borderWidth);
                                                            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(pt, img.Size);
                                                            gx.DrawImage(img, rect);
                                                        }
                                                    }
                                                }
                                                // The border is drawn last so it frames the picture
                                                // and the badge.
                                                gx.DrawRectangle(Border, rectThumbnail);
                                            }
                                        }
                                    } else {
                                        System.Diagnostics.Debug.WriteLine("ERROR: Extensions.cs Thumbnail() could not load image!");
                                    }
                                }
                            }
                        } else {
                            System.Diagnostics.Debug.WriteLine("ERROR: Extensions.cs Thumbnail() could not create bitmap!");
                        }
                    }
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("ERROR: Extensions.cs Thumbnail() has received one or more invalid parameters!");
                }
            }
            catch (System.Exception err)
            {
                // Only the stack trace is logged, not the exception message, and nothing is
                // rethrown.
                System.Diagnostics.Debug.WriteLine(err.StackTrace);
            }
            return bmpThumbnail;
        }
        #endregion Manipulate Rectangles

        #endregion Methods

        #endregion Private

        #region Public        

        #region Methods

        #region General

        #region Graphics

        #region Images
        
        /// <summary>
        /// Public entry point that supplies the default background brush and border pen from
        /// DataStructure.Common. The critical-region calls tell the hosting runtime that
        /// interrupting this thread while it holds the shared GDI+ objects could affect other code
        /// in the application domain. The private method catches its own exceptions, so
        /// EndCriticalRegion is reached after it returns.
        /// </summary>
        public static System.Drawing.Image Thumbnail(this System.Drawing.Image Image
                                                   , System.Drawing.Size ThumbnailSize
                                                   , DataStructure.PictureFormat PictureFormat)
        {
            System.Drawing.Brush shbrush = DataStructure.Common.DefaultThumbnailBackground;
            System.Drawing.Pen shpen = DataStructure.Common.DefaultThumbnailBorder;
            System.Drawing.Image bmp = null;
            System.Threading.Thread.BeginCriticalRegion();
            bmp = thumbnail(Image, ThumbnailSize, shbrush, shpen, PictureFormat);            
            System.Threading.Thread.EndCriticalRegion();
            return bmp;
        }

        #endregion Images

        #endregion Graphics

        #region Manipulate Enums

        /// <summary>
        /// Tries to convert a given actiontype to its respective action group value.
        /// </summary>
        /// <returns>true - Value successfully converted
        /// <para />false - Value couldn't be converted (Unknown action type).</returns>
        public static bool TryConvert(this DataStructure.ActionType ActionType, out DataStructure.ActionGroup ActionGroup)
        {
            // Returns true for every member other than Unknown, even when Convert finds no
            // EnumGroupAttribute and therefore yields ActionGroup.Unknown. When the result is
            // false, the out value is set to Audio only because an out parameter must be assigned,
            // and callers should not use it.
            var blnReturn = false;
            if (ActionType != DataStructure.ActionType.Unknown)
            {
                ActionGroup = ActionType.Convert();
                blnReturn = true;
            }
            else
            {
                ActionGroup = DataStructure.ActionGroup.Audio;
            }
            return blnReturn;
        }

        /// <summary>
        /// Maps an action type to its group through the EnumGroupAttribute on the member, casting
        /// the attribute's EnumValue to ActionGroup. A member without the attribute maps to
        /// ActionGroup.Unknown. A value that is not a named member makes GetField return null, so
        /// the following call throws a NullReferenceException.
        /// </summary>
        public static DataStructure.ActionGroup Convert(this DataStructure.ActionType ActionType)
        {
            Type enumType = ActionType.GetType();
            System.Reflection.FieldInfo fi = enumType.GetField(ActionType.ToString());
            DataStructure.EnumGroupAttribute[] attArray = fi.GetCustomAttributes(typeof(DataStructure.EnumGroupAttribute), false) as DataStructure.EnumGroupAttribute[];
            if (attArray != null)
            {
                if (attArray.Length > 0)
                    return (DataStructure.ActionGroup)attArray[0].EnumValue;
            }
            return DataStructure.ActionGroup.Unknown;
        }

        /// <summary>
        /// Converts in the opposite direction by underlying number only, without reading any
        /// attribute. A group number that matches no ActionType member gives an unnamed ActionType
        /// value.
        /// </summary>
        public static DataStructure.ActionType Convert(this DataStructure.ActionGroup ActionGroup)
        {
            return (DataStructure.ActionType)ActionGroup;
        }

        /// <summary>
        /// Get all types for the specified action group.
        /// </summary>
        public static List<DataStructure.ActionType> GetActionTypes(this DataStructure.ActionGroup ActionGroup)
        {
            // Scans every ActionType member and keeps those whose grouping attribute resolves to
            // the requested group, in the order Enum.GetValues returns them, which is by
            // underlying value. Asking for ActionGroup.Unknown returns the members that have no
            // EnumGroupAttribute, because TryConvert still reports success for them.
            List<DataStructure.ActionType> lstReturn = new List<DataStructure.ActionType>();
            // The initial value is never read, since the out argument of TryConvert overwrites it
            // on every pass.
            DataStructure.ActionGroup ag = DataStructure.ActionGroup.Audio;
            foreach (DataStructure.ActionType child in Enum.GetValues(typeof(DataStructure.ActionType)))
            {
                if (TryConvert(child, out ag) && ag == ActionGroup)
                {
                    lstReturn.Add(child);
                }
            }

            return lstReturn;
        }

        /// <summary>
        /// Starts from the global per-cell limit, DataStructure.Common.MaxActionsPerCell. A
        /// MaximumAllowed attribute on the member replaces that limit, so undecorated members share
        /// the default.
        /// </summary>
        public static int MaximumAllowedActions(this DataStructure.ActionType ActionType)
        {
            var size = DataStructure.Common.MaxActionsPerCell;
            System.Reflection.FieldInfo fi = typeof(DataStructure.ActionType).GetField(ActionType.ToString());
            DataStructure.MaximumAllowed[] attArray = fi.GetCustomAttributes(typeof(DataStructure.MaximumAllowed), false) as DataStructure.MaximumAllowed[];
            if (attArray != null)
            {
                if (attArray.Length > 0)
                    size = attArray[0].Maximum;
            }
            return size;
        }

        /// <summary>
        /// Translates the nine-way alignment into a GDI+ StringFormat. StringFormat.Alignment
        /// carries the horizontal part and LineAlignment the vertical part; BottomCenter, for
        /// example, gives LineAlignment Far and Alignment Center. Any value not listed falls
        /// through as Near/Near, which is top-left. The caller owns the returned StringFormat and
        /// should dispose it.
        /// </summary>
        public static StringFormat ToStringFormat(this DataStructure.Alignment Alignment)
        {
            var vertical = StringAlignment.Near;
            var horizontal = StringAlignment.Near;

            switch (Alignment)
            {
                case DataStructure.Alignment.TopLeft:
                    break;

                case DataStructure.Alignment.TopCenter:
                    horizontal = StringAlignment.Center;
                    break;

                case DataStructure.Alignment.TopRight:
                    horizontal = StringAlignment.Far;
                    break;

                case DataStructure.Alignment.BottomLeft:
                    vertical = StringAlignment.Far;
                    break;

                case DataStructure.Alignment.BottomCenter:
                    vertical = StringAlignment.Far;
                    horizontal = StringAlignment.Center;
                    break;

                case DataStructure.Alignment.BottomRight:
                    vertical = StringAlignment.Far;
                    horizontal = StringAlignment.Far;
                    break;

                case DataStructure.Alignment.MiddleLeft:
                    vertical = StringAlignment.Center;
                    break;

                case DataStructure.Alignment.MiddleRight:
                    vertical = StringAlignment.Center;
                    horizontal = StringAlignment.Far;
                    break;

                case DataStructure.Alignment.Center:
                    vertical = StringAlignment.Center;
                    horizontal = StringAlignment.Center;
                    break;
            }

            var format = new StringFormat();
            format.Alignment = horizontal;
            format.LineAlignment = vertical;
            return format;
        }
       
        /// <summary>
        /// Retrieves all bluetooth keys that are user choosable.
        /// </summary>
        /// <returns>A list of bluetooth keys that are user choosable.</returns>
        public static List<DataStructure.BluetoohKeyboard> GetUserChoosableBluetoothKeys()
        {
            // A member is included when its field has at least one UserChoosableAttribute.
            // GetUpperBound(0) > -1 is another way of writing Length > 0, and the attribute's
            // contents are never read.
            var list = new List<DataStructure.BluetoohKeyboard>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.BluetoohKeyboard child in Enum.GetValues(typeof(DataStructure.BluetoohKeyboard)))
            {
                fi = typeof(DataStructure.BluetoohKeyboard).GetField(child.ToString());
                var attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                    list.Add(child);
            }

            return list;
        }

        /// <summary>
        /// Returns the first KeyboardInformationAttribute on the key's member, or null when there
        /// is none, so callers must check the result before using it.
        /// </summary>
        public static DataStructure.KeyboardInformationAttribute GetKeyboardInformation(this DataStructure.irPCLinkKeyboard Key)
        {
            System.Reflection.FieldInfo fi = Key.GetType().GetField(Key.ToString());
            var attr = fi.GetCustomAttributes(typeof (DataStructure.KeyboardInformationAttribute), false)
                as DataStructure.KeyboardInformationAttribute[];
            if(attr != null && attr.Length > 0)
                return attr[0];
            return null;
        }

        /// <summary>
        /// Retrieves all irpclink keys that are user choosable.
        /// </summary>
        /// <returns>A list of irpclink keys that are user choosable.</returns>
        public static List<DataStructure.irPCLinkKeyboard> GetUserChoosableIrPCLinkKeys()
        {
            // Same attribute filter as the Bluetooth list, applied to the irPCLink key enum; the
            // result follows the order of Enum.GetValues.
            var list = new List<DataStructure.irPCLinkKeyboard>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.irPCLinkKeyboard child in Enum.GetValues(typeof(DataStructure.irPCLinkKeyboard)))
            {
                fi = typeof(DataStructure.irPCLinkKeyboard).GetField(child.ToString());
                var attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                    list.Add(child);
            }

            return list;
        }

        /// <summary>
        /// Same lookup as the irPCLink overload, applied to the general keyboard enum; null means
        /// the member carries no KeyboardInformationAttribute.
        /// </summary>
        public static DataStructure.KeyboardInformationAttribute GetKeyboardInformation(this DataStructure.KeyboardEnum keyboard)
        {
            System.Reflection.FieldInfo fi = keyboard.GetType().GetField(keyboard.ToString());
            var attr = fi.GetCustomAttributes(typeof(DataStructure.KeyboardInformationAttribute), false) as DataStructure.KeyboardInformationAttribute[];
            if (attr != null && attr.Length > 0)
                return attr[0];
            return null;
        }

        /// <summary>
        /// Retrieves all keyboard keys that are user choosable.
        /// </summary>
        /// <returns>A list of keys that are user choosable.</returns>
        public static List<DataStructure.KeyboardEnum> GetUserChoosableKeyboardKeys()
        {
            // Lists the keyboard keys marked with UserChoosableAttribute, in underlying-value
            // order.
            var list = new List<DataStructure.KeyboardEnum>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.KeyboardEnum child in Enum.GetValues(typeof(DataStructure.KeyboardEnum)))
            {
                fi = typeof(DataStructure.KeyboardEnum).GetField(child.ToString());
                var attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                    list.Add(child);
            }

            return list;
        }

        /// <summary>
        /// Retrieves all keyboard words that are user choosable.
        /// </summary>
        /// <returns>A list of words that are user choosable.</returns>
        public static List<DataStructure.KeyboardWordEnum> GetUserChoosableKeyboardWords()
        {
            // Lists the keyboard words marked with UserChoosableAttribute, in underlying-value
            // order.
            var list = new List<DataStructure.KeyboardWordEnum>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.KeyboardWordEnum child in Enum.GetValues(typeof(DataStructure.KeyboardWordEnum)))
            {
                fi = typeof(DataStructure.KeyboardWordEnum).GetField(child.ToString());
                var attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                    list.Add(child);
            }

            return list;
        }

        /// <summary>
        /// Finds the picture format whose ExtensionAttribute text equals the string, ignoring case;
        /// the first match in underlying-value order wins. A null or empty string returns Unknown
        /// straight away. Because of that check, a format without an ExtensionAttribute, for which
        /// GetExtension returns the empty string, can never be matched.
        /// </summary>
        public static DataStructure.PictureFormat GetPictureFormat(this string String)
        {
            if (!string.IsNullOrEmpty(String))
            {
                foreach (DataStructure.PictureFormat fmt in Enum.GetValues(typeof(DataStructure.PictureFormat)))
                {
                    if (string.Compare(String, fmt.GetExtension(), true) == 0)
                    {
                        return fmt;
                    }
                }
            }
            return DataStructure.PictureFormat.Unknown;
        }

        public static System.Drawing.Imaging.ImageFormat GetImageFormat(this DataStructure.PictureFormat PictureFormat)
        {
            // Only Jpeg and Bmp have explicit encoders; every other value, Unknown included, falls
            // back to PNG.
            switch (PictureFormat)
            {
                case DataStructure.PictureFormat.Jpeg:
                    return System.Drawing.Imaging.ImageFormat.Jpeg;

                case DataStructure.PictureFormat.Bmp:
                    return System.Drawing.Imaging.ImageFormat.Bmp;                    
            }

            return System.Drawing.Imaging.ImageFormat.Png;
        }

        /// <summary>
        /// Encodes the image into an in-memory stream in the given format and returns a copy of the
        /// encoded bytes; MemoryStream.ToArray returns the whole contents whatever the stream
        /// position. A null Image throws a NullReferenceException.
        /// </summary>
        public static byte[] ToByteArray(this System.Drawing.Image Image, System.Drawing.Imaging.ImageFormat ImageFormat)
        {
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    Image.Save(stream, ImageFormat);
                    return stream.ToArray();
                }
            }
        }

        #endregion Manipulate Enums

        #region Manipulate Points

        /// <summary>
        /// Containment is inclusive on all four edges, so a rectangle counts as inside itself and
        /// inside any rectangle that shares one of its edges.
        /// </summary>
        public static bool Inside(this System.Drawing.Rectangle InnerRectangle, System.Drawing.Rectangle Rectangle)
        {
            return InnerRectangle.Left >= Rectangle.Left
                   && InnerRectangle.Top >= Rectangle.Top
                   && InnerRectangle.Right <= Rectangle.Right
                   && InnerRectangle.Bottom <= Rectangle.Bottom;
        }

        /// <summary>
        /// Includes Right and Bottom, which in System.Drawing lie one past the last covered pixel.
        /// For the rectangle (0,0,10,10), the point (10,10) counts as inside here, whereas
        /// Rectangle.Contains excludes it.
        /// </summary>
        public static bool Inside(this System.Drawing.Point Point, System.Drawing.Rectangle Rectangle)
        {
            return Point.X >= Rectangle.Left
                   && Point.X <= Rectangle.Right
                   && Point.Y >= Rectangle.Top
                   && Point.Y <= Rectangle.Bottom;
        }

        /// <summary>
        /// Accepts a width and height of 0 or 1 each, so (5,5,1,0) and (5,5,0,0) both qualify as
        /// points, while negative sizes do not.
        /// </summary>
        public static bool IsPoint(this System.Drawing.Rectangle Rectangle)
        {
            return (Rectangle.Width == 0 || Rectangle.Width == 1) && (Rectangle.Height == 0 || Rectangle.Height == 1);
        }

        #endregion Manipulate Points

        #region Manipulate Rectangles

        /// <summary>
        /// Returns the top-left corner only when the rectangle is at most one pixel in each
        /// direction, and null otherwise, so callers can tell a click apart from a dragged
        /// selection.
        /// </summary>
        public static System.Drawing.Point? ToPoint(this System.Drawing.Rectangle Rectangle)
        {
            if (Rectangle.IsPoint())
                return new System.Drawing.Point(Rectangle.X, Rectangle.Y);
            return null;
        }

        #endregion Manipulate Rectangles

        #endregion General

        #region Attributes

        #region EnumDescriptionAttribute

        /// <summary>
        /// Reads DataStructure.EnumDescriptionAttribute and falls back to the member name. A null
        /// argument returns the empty string. This differs from GetEnumDescription, which reads
        /// System.ComponentModel.DescriptionAttribute.
        /// </summary>
        public static string GetDescription(this Enum EnumerationValue)
        {
            string Description = "";

            if (EnumerationValue != null)
            {
                System.Type enumType = EnumerationValue.GetType();
                System.Reflection.FieldInfo fi = enumType.GetField(EnumerationValue.ToString());

                DataStructure.EnumDescriptionAttribute[] attArray = fi.GetCustomAttributes(typeof(DataStructure.EnumDescriptionAttribute), false) as DataStructure.EnumDescriptionAttribute[];

                if (attArray != null)
                {
                    if (attArray.Length > 0)
                        Description = attArray[0].Description;
                    else
                        Description = EnumerationValue.ToString();
                }
            }
            return Description;
        }

        #endregion EnumDescriptionAttribute

        #region EnumXmlAttribute

        /// <summary>
        /// Returns the name from XmlEnumAttribute, or the member name when there is none;
        /// FromXmlEnum uses this value as the text to match.
        /// </summary>
        public static string GetXmlEnumValue(this Enum EnumerationValue)
        {
            string XmlEnumValue = "";

            if (EnumerationValue != null)
            {
                System.Type enumType = EnumerationValue.GetType();
                System.Reflection.FieldInfo fi = enumType.GetField(EnumerationValue.ToString());

                System.Xml.Serialization.XmlEnumAttribute[] attArray = fi.GetCustomAttributes(typeof(System.Xml.Serialization.XmlEnumAttribute), false) as System.Xml.Serialization.XmlEnumAttribute[];

                if (attArray != null)
                {
                    if (attArray.Length > 0)
                        XmlEnumValue = attArray[0].Name;
                    else
                        XmlEnumValue = EnumerationValue.ToString();
                }
            }
            return XmlEnumValue;
        }

        #endregion EnumXmlAttribute

        #region ExtensionAttribute

        /// <summary>
        /// Returns string.Empty, not null, when no ExtensionAttribute is declared; GetPictureFormat
        /// depends on this, because its empty-input check stops an empty extension from ever
        /// matching.
        /// </summary>
        public static string GetExtension(this System.Enum EnumerationValue)
        {
            string Extension = string.Empty;

            if (EnumerationValue != null)
            {
                System.Type enumType = EnumerationValue.GetType();
                System.Reflection.FieldInfo fi = enumType.GetField(EnumerationValue.ToString());

                DataStructure.ExtensionAttribute[] attArray = fi.GetCustomAttributes(typeof(DataStructure.ExtensionAttribute), false) as DataStructure.ExtensionAttribute[];

                if (attArray != null)
                {
                    if (attArray.Length > 0)
                        Extension = attArray[0].Extension;
                }
            }
            return Extension;
        }

        #endregion ExtensionAttribute

        #region ImageKeyAttribute

        /// <summary>
        /// Used to retrieve image from .NET resources.
        /// </summary>
        public static System.Drawing.Image GetResourceImage(this System.Enum EnumerationValue)
        {
            // Passes the enum value itself to the resource lookup in DataStructure.Common, unlike
            // GetImage, which first resolves a string key.
            return DataStructure.Common.GetResourceImage(EnumerationValue);
        }

        /// <summary>
        /// Used to retrieve images embedded in KMD per ImageKeyAttribute; considered as extensions for current object.
        /// </summary>
        public static System.Drawing.Image GetImage(this System.Enum EnumerationValue)
        {
            // Stays null when the member has no ImageKeyAttribute or its key is empty, and in that
            // case the resource lookup is skipped entirely.
            System.Drawing.Image img = null;
            var Key = GetImageKey(EnumerationValue);
            if (!string.IsNullOrEmpty(Key))
                img = DataStructure.Common.GetResourceImage(Key);
            return img;
        }

        /// <summary>
        /// Used to retrieve the image key embedded in KMD per ImageKeyAttribute.
        /// </summary>
        public static string GetImageKey(this System.Enum EnumerationValue)
        {
            // Null, not empty, marks a missing ImageKeyAttribute; GetImage tests for both.
            string ImageKey = null;

            if (EnumerationValue != null)
            {
                System.Type enumType = EnumerationValue.GetType();
                System.Reflection.FieldInfo fi = enumType.GetField(EnumerationValue.ToString());

                DataStructure.ImageKeyAttribute[] attArray = fi.GetCustomAttributes(typeof(DataStructure.ImageKeyAttribute), false) as DataStructure.ImageKeyAttribute[];

                if (attArray != null)
                {
                    if (attArray.Length > 0)
                        ImageKey = attArray[0].ImageKey;
                }
            }
            return ImageKey;
        }

        #endregion ImageKeyAttribute

        #endregion Attributes

        #region Extensions

        #region Manipulate Arrays

        /// <summary>
        /// Returns if array is null or empty from 0 index.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this T[] Array)
        {
            // GetUpperBound(0) is -1 for a zero-length array, so both null and empty give true.
            var blnReturn = false;
            if (Array == null)
                blnReturn = true;
            else if (Array.GetUpperBound(0) < 0)
                blnReturn = true;
            return blnReturn;
        }

        #endregion Manipulate Arrays

        #region Manipulate Points

        public static System.Drawing.RectangleF ToRectangleF(this System.Drawing.Rectangle Rectangle)
        {
            return new System.Drawing.RectangleF((float)Rectangle.X,
                                                 (float)Rectangle.Y,
                                                 (float)Rectangle.Width,
                                                 (float)Rectangle.Height);
        }

        /// <summary>
        /// The (int) casts truncate toward zero: X 2.7 becomes 2, X -1.5 becomes -1 and Width 10.9
        /// becomes 10. Fractional edges are therefore dropped rather than rounded.
        /// </summary>
        public static System.Drawing.Rectangle ToRectangle(this System.Drawing.RectangleF Rectangle)
        {
            return new System.Drawing.Rectangle((int)Rectangle.X,
                                               (int)Rectangle.Y,
                                               (int)Rectangle.Width,
                                               (int)Rectangle.Height);
        }

        public static System.Drawing.Point ToPoint(this System.Drawing.PointF Point)
        {
            // The early return gives the same (0,0) result that the conversion would produce
            // anyway.
            if (Point.IsEmpty)
                return System.Drawing.Point.Empty;

            // Both coordinates are truncated toward zero, as in ToRectangle.
            return new System.Drawing.Point((int)Point.X,
                                            (int)Point.Y);
        }

        public static System.Drawing.PointF ToPointF(this System.Drawing.Point Point)
        {
            if (Point.IsEmpty)
                return System.Drawing.PointF.Empty;

            return new System.Drawing.PointF((float)Point.X,
                                             (float)Point.Y);
        }

        #endregion Manipulate Points

        #region Manipulate Rectangles

        /// <overloads>
        /// Creates a copy of a Rectangle or RectangleF object with the specified property values.
        /// </overloads>
        /// <summary>
        /// Creates a copy of a Rectangle object with the specified property values.
        /// </summary>
        public static System.Drawing.Rectangle Copy(this System.Drawing.Rectangle Rectangle)
        {
            return new System.Drawing.Rectangle(Rectangle.X,
                                                Rectangle.Y,
                                                Rectangle.Width,
                                                Rectangle.Height);
        }

        /// <summary>
        /// Creates a copy of a RectangleF object with the specified property values.
        /// </summary>
        public static System.Drawing.RectangleF Copy(this System.Drawing.RectangleF Rectangle)
        {
            return new System.Drawing.RectangleF(Rectangle.X,
                                                 Rectangle.Y,
                                                 Rectangle.Width,
                                                 Rectangle.Height);
        }

        /// <summary>
        /// Returns the top-left corner, the same point as Rectangle.Location.
        /// </summary>
        public static System.Drawing.Point Corner(this System.Drawing.Rectangle Rectangle)
        {
            return new System.Drawing.Point(Rectangle.X, Rectangle.Y);
        }

        public static System.Drawing.PointF Corner(this System.Drawing.RectangleF Rectangle)
        {
            return new System.Drawing.PointF(Rectangle.X, Rectangle.Y);
        }

        /// <summary>
        /// Scales both position and size about the origin by an integer factor: (2,3,4,5) zoomed by
        /// 3 becomes (6,9,12,15). In the default unchecked context, a product outside the int range
        /// wraps around.
        /// </summary>
        public static System.Drawing.Rectangle Zoom(this System.Drawing.Rectangle rectangleArg, int zoomArg)
        {
            return new System.Drawing.Rectangle(
                rectangleArg.X * zoomArg,
                rectangleArg.Y * zoomArg,
                rectangleArg.Width * zoomArg,
                rectangleArg.Height * zoomArg);
        }

        public static System.Drawing.Rectangle Resize(this System.Drawing.Rectangle Rectangle, float Factor)
        {
            float fx;
            float fy;
            float fwidth;
            float fheight;

            // A zero or negative factor throws an ArgumentException with no message.
            if (Factor <= 0)
                throw new ArgumentException();
            // A factor of exactly 1 returns the input unchanged without any arithmetic.
            if (Factor == 1)
                return Rectangle;

            // The position is scaled too, so the rectangle moves relative to (0,0). For example,
            // (10,10,15,15) scaled by 1.5 gives 15, 15, 22.5 and 22.5, which truncate to
            // (15,15,22,22).
            fx = Rectangle.X * Factor;
            fy = Rectangle.Y * Factor;
            fwidth = Rectangle.Width * Factor;
            fheight = Rectangle.Height * Factor;
            return new System.Drawing.Rectangle((int)fx, (int)fy, (int)fwidth, (int)fheight);
        }

        public static System.Drawing.RectangleF Resize(this System.Drawing.RectangleF Rectangle, float Factor)
        {
            float fx;
            float fy;
            float fwidth;
            float fheight;

            if (Factor <= 0)
                throw new ArgumentException();
            if (Factor == 1)
                return Rectangle;

            // Same scaling as the integer overload, but nothing is truncated.
            fx = Rectangle.X * Factor;
            fy = Rectangle.Y * Factor;
            fwidth = Rectangle.Width * Factor;
            fheight = Rectangle.Height * Factor;
            return new System.Drawing.RectangleF(fx, fy, fwidth, fheight);
        }

        /// <summary>
        /// Grows the rectangle by Pixels on every side, or shrinks it when Pixels is negative, so
        /// each dimension changes by twice Pixels.
        /// </summary>
        public static System.Drawing.Rectangle Resize(this System.Drawing.Rectangle Rectangle, int Pixels)
        {
            int x;
            int y;
            int width;
            int height;

            if (Pixels == 0)
                return Rectangle;

            x = Rectangle.X - Pixels;
            y = Rectangle.Y - Pixels;
            width = Rectangle.Width + (Pixels * 2);
            height = Rectangle.Height + (Pixels * 2);
            // Only the left and top edges are clamped at 0, and the width and height keep their
            // full growth. For example, (2,2,10,10) grown by 5 becomes (0,0,20,20), so its right
            // and bottom edges move from 17 to 20.
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;

            return new System.Drawing.Rectangle(x, y, width, height);
        }

        public static System.Drawing.RectangleF Resize(this System.Drawing.RectangleF Rectangle, int Pixels)
        {
            float x;
            float y;
            float width;
            float height;

            if (Pixels == 0)
                return Rectangle;

            // Same growth and clamping as the integer overload, but in float coordinates.
            x = Rectangle.X - Pixels;
            y = Rectangle.Y - Pixels;
            width = Rectangle.Width + (Pixels * 2);
            height = Rectangle.Height + (Pixels * 2);
            if (x < 0)
                x = 0;
            if (y < 0)
                y = 0;
            return new System.Drawing.RectangleF(x, y, width, height);
        }

        public static System.Drawing.RectangleF Translate(this System.Drawing.RectangleF Rectangle, System.Drawing.PointF Offset)
        {
            float x;
            float y;

            // RectangleF.IsEmpty is true whenever the width or the height is zero or negative, so
            // any degenerate rectangle makes this overload throw.
            if (Rectangle.IsEmpty)
                throw new ArgumentException();
            // A zero offset returns the input unchanged.
            if (Offset.X == 0 && Offset.Y == 0)
                return Rectangle;

            x = Rectangle.X + Offset.X;
            y = Rectangle.Y + Offset.Y;
            return new System.Drawing.RectangleF(x, y, Rectangle.Width, Rectangle.Height);
        }

        public static System.Drawing.Rectangle Translate(this System.Drawing.Rectangle Rectangle, System.Drawing.Point Offset)
        {
            int x;
            int y;

            // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero. The integer
            // overload therefore rejects far fewer inputs than the float one: (5,5,0,0), for
            // instance, is translated normally.
            if (Rectangle.IsEmpty)
                throw new ArgumentException();
            if (Offset.X == 0 && Offset.Y == 0)
                return Rectangle;

            x = Rectangle.X + Offset.X;
            y = Rectangle.Y + Offset.Y;
            return new System.Drawing.Rectangle(x, y, Rectangle.Width, Rectangle.Height);
        }

        /// <summary>
        /// Returns the largest rectangle with Rectangle's aspect ratio that fits inside In, centred
        /// in it. This can scale up as well as down, since only the ratio of Rectangle is used.
        /// </summary>
        public static System.Drawing.Rectangle Center(this System.Drawing.Rectangle Rectangle, System.Drawing.Rectangle In)
        {
            var width = In.Width;
            var height = In.Height;
            var x = 0;
            var y = 0;
            var fRatio = (float)Rectangle.Width / (float)Rectangle.Height;
            var fRatioIn = (float)In.Width / (float)In.Height;
            // If In is relatively wider than the source, its height would overflow, so the height
            // is cut to width divided by the ratio. In the opposite case the width is cut to
            // height times the ratio. Equal ratios keep In's size unchanged.
            if (fRatioIn < fRatio)
                height = (int)(width / fRatio);
            else if (fRatioIn > fRatio)
                width = (int)(height * fRatio);
            // Integer division puts any odd leftover pixel on the right or bottom side: a leftover
            // of 25 gives an offset of 12.
            x = ((In.Width - width) / 2) + In.X;
            y = ((In.Height - height) / 2) + In.Y;
            return new System.Drawing.Rectangle(x, y, width, height);
        }

        /// <summary>
        /// Keeps Rectangle's own size and moves it to one of nine anchor positions inside In. When
        /// Rectangle is larger than In, the offsets come out negative and it overhangs on the left
        /// or top. Example: TopRight with In = (0,0,100,50) and a 20x10 rectangle gives x = 80, y =
        /// 0. An alignment not handled by the switch leaves it at In's top-left.
        /// </summary>
        public static System.Drawing.Rectangle Align(this System.Drawing.Rectangle Rectangle, System.Drawing.Rectangle In, DataStructure.Alignment Alignment)
        {
            var width = Rectangle.Width;
            var height = Rectangle.Height;
            var x = In.X;
            var y = In.Y;
            var ratio_rectangle = (float)Rectangle.Width / (float)Rectangle.Height;
            var ratio_in = (float)In.Width / (float)In.Height;

            switch (Alignment)
            {
                case DataStructure.Alignment.TopLeft:
                    break;
                case DataStructure.Alignment.TopCenter:
                    // The centring offsets use integer division, so an odd difference places the
                    // extra pixel after the rectangle.
                    x += (In.Width - width) / 2;
                    break;
                case DataStructure.Alignment.TopRight:
                    x += In.Width - width;
                    break;
                case DataStructure.Alignment.MiddleLeft:
                    y += (In.Height - height) / 2;
                    break;
                case DataStructure.Alignment.Center:
                    x += (In.Width - width) / 2;
                    y += (In.Height - height) / 2;
                    break;
                case DataStructure.Alignment.MiddleRight:
                    x += In.Width - width;
                    y += (In.Height - height) / 2;
                    break;
                case DataStructure.Alignment.BottomLeft:
                    y += In.Height - height;
                    break;
                case DataStructure.Alignment.BottomCenter:
                    x += (In.Width - width) / 2;
                    y += In.Height - height;
                    break;
                case DataStructure.Alignment.BottomRight:
                    x += In.Width - width;
                    y += In.Height - height;
                    break;
            }
            return new System.Drawing.Rectangle(x, y, width, height);
        }

        #endregion Manipulate Rectangles

        #region Manipulate Sizes

        /// <summary>
        /// Measures single-line text size with a Graphics taken from a scratch bitmap of
        /// maxSizeArg. That size affects only the bitmap and does not constrain the measurement,
        /// and a zero dimension makes the Bitmap constructor throw.
        /// </summary>
        public static System.Drawing.Size GetSize(this string textArg, System.Drawing.Font fontArg, System.Drawing.Size maxSizeArg)
        {
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(maxSizeArg.Width, maxSizeArg.Height);
            System.Drawing.Graphics grp = System.Drawing.Graphics.FromImage(bmp);
            System.Drawing.SizeF textSize = grp.MeasureString(textArg, fontArg);

            // Adding 1 before truncating rounds each fractional measurement up to whole pixels: a
            // width of 42.3 becomes 43. An exact 42.0, however, becomes 43 as well.
            return new System.Drawing.Size((int)(textSize.Width + 1), (int)(textSize.Height + 1));
        }

        public static System.Drawing.Rectangle ToRectangle(this System.Drawing.Size Size)
        {
            // Places the size at the origin; Thumbnail relies on this so that both rectangles it
            // passes to Center start at (0,0).
            return new System.Drawing.Rectangle(0, 0, Size.Width, Size.Height);
        }

        #endregion Manipulate Sizes

        #region Manipulate Colors and Brushes

        public static System.Drawing.SolidBrush ToBrush(this System.Drawing.Color Color)
        {
            // Creates a new brush on each call, which the caller must dispose.
            return new System.Drawing.SolidBrush(Color);
        }

        #endregion Manipulate Colors and Brushes

        #region Manipulate Strings

        /// <summary>
        /// Finds the member of the enum T whose XML name, or member name when no XmlEnumAttribute
        /// is present, equals Value, ignoring case. It then converts by parsing the member name. An
        /// empty string, a type that is not an enum, or text with no match all end in the
        /// ArgumentException at the bottom.
        /// </summary>
        public static T FromXmlEnum<T>(this string Value)
        {
            if (!string.IsNullOrEmpty(Value) && typeof(T).IsEnum)
            {
                foreach (System.Enum item in System.Enum.GetValues(typeof(T)))
                {
                    if (string.Compare(Value, item.GetXmlEnumValue(), true) == 0)
                    {
                        return (T)System.Enum.Parse(typeof(T), item.ToString(), true);
                    }
                }
            }

            throw new ArgumentException(string.Format("Couldn't convert string:{0} to {1}.", Value, typeof(T)));
        }

        /// <summary>
        /// Removes control characters
        /// </summary>
        public static string StripBadCharacters(this string InputString)
        {
            // Null and empty strings are returned as they are; otherwise every character for which
            // char.IsControl is true, such as tab, CR, LF or NUL, is removed.
            if (!string.IsNullOrEmpty(InputString))
            {
                string returnString = "";

                foreach (char c in InputString)
                {
                    if (!char.IsControl(c))
                        returnString += c.ToString();
                }
                return returnString;
            }
            return InputString;
        }

        #endregion Manipulate Strings

        #region Manipulate Types

        /// <summary>
        /// Requires exactly one ClassDescriptionAttribute declared directly on the type, without
        /// inheritance. With none, with more than one, or with a base-class attribute only, it
        /// returns ClassDescription.Empty.
        /// </summary>
        public static DataStructure.ClassDescriptionAttribute.ClassDescription GetClassDescription(this Type Class)
        {
            var attArr = Class.GetCustomAttributes(typeof(DataStructure.ClassDescriptionAttribute), false);
            if (attArr != null && attArr.Length == 1)
            {
                var att = attArr[0] as DataStructure.ClassDescriptionAttribute;
                if (att != null)
                    return att.Description;
            }
            return DataStructure.ClassDescriptionAttribute.ClassDescription.Empty;
        }

        #endregion Manipulate Types

        /// <summary>
        /// Searches for a font size at which the text just fits rectArg, stepping the size in
        /// multiples of the zoom factor. It shrinks while the text overflows and, when
        /// zoomFactorArg is positive, grows while the text still fits. The size stays between
        /// DataStructure.Common.MinFontSize times the zoom factor and 2000. When the search ends,
        /// rectArg is resized to the final measured text plus one pixel and the matching pixel-unit
        /// font is returned. Empty text returns fontArg untouched and leaves rectArg unchanged.
        /// </summary>
        public static System.Drawing.Font MatchTextAndRectangle(string textArg,
                                                                System.Drawing.Font fontArg,
                                                                ref System.Drawing.Rectangle rectArg,
                                                                int zoomFactorArg,
                                                                System.Drawing.Graphics graphicsArg,
                                                                ref System.Drawing.StringFormat stringFormatArg)
        {
            if (string.IsNullOrEmpty(textArg))
                return fontArg;
            int zoomFactorT = zoomFactorArg;

            // A zoom factor of 0 counts as 1 for stepping and for the minimum size. The grow
            // branch below, however, tests the original argument, so zoom 0 can only shrink.
            if (zoomFactorArg == 0)
                zoomFactorT = 1;
            int minFontSize = DataStructure.Common.MinFontSize * zoomFactorT;
            int maxFontSize = 2000;

            int curFontSize = (int)fontArg.Size;
            int fontSizeStep = 0;
            bool stringFormatted = false;
            // The font is rebuilt in pixel units from fontArg.Size, whatever unit fontArg uses, so
            // that size is always read as pixels.
            System.Drawing.Font font = new System.Drawing.Font(fontArg.Name, fontArg.Size, fontArg.Style, System.Drawing.GraphicsUnit.Pixel);

            // Determine the size of the string
            System.Drawing.Size stringSize = graphicsArg.MeasureString(textArg, font).ToSize();

            // Test wordwrapping
            if (textArg.Contains(" ") && rectArg.Height > stringSize.Height * 2)
            {
                stringFormatted = true;
                // stringFormatArg is passed by ref, so a format created here is handed back to the
                // caller. A format supplied by the caller has its Trimming reset and its
                // FormatFlags replaced outright rather than combined.
                if (stringFormatArg == null)
                    stringFormatArg = new System.Drawing.StringFormat();
                stringFormatArg.Trimming = System.Drawing.StringTrimming.None;
                stringFormatArg.FormatFlags = System.Drawing.StringFormatFlags.NoClip;
                stringSize = graphicsArg.MeasureString(textArg, font, rectArg.Size, stringFormatArg).ToSize();
            }

            if (stringSize.Width > rectArg.Width || stringSize.Height > rectArg.Height)
            {
                // Shrinking: the size is aligned down to a multiple of the zoom factor and then
                // raised by one step, so that the loop's first decrement lands on the aligned
                // value. For example, size 25 at zoom 4 becomes 24 + 4 = 28, and the first size
                // the loop measures is 24.
                fontSizeStep = -zoomFactorT;
                // Adjust the font size so it's a multiple of zoomFactor
                curFontSize -= curFontSize % zoomFactorT;
                curFontSize += zoomFactorT;
            }
            else if (zoomFactorArg > 0 && stringSize.Width < rectArg.Width && stringSize.Height < rectArg.Height)
            {
                // Growing: the size is aligned down to a multiple of the zoom factor, and the loop
                // adds one step before its first measurement. For example, 25 at zoom 4 becomes
                // 24, and 28 is tried first.
                fontSizeStep = zoomFactorT;
                // Adjust the font size so it's a multiple of zoomFactor
                curFontSize -= curFontSize % zoomFactorT;
            }
            else
                fontSizeStep = 0;

            // Each pass changes the size and then remeasures at the bottom, so every decision uses
            // the measurement of the previous size. A size pushed above 2000 ends the loop with
            // the font built at that size, which can exceed 2000 by up to one step.
            while (fontSizeStep != 0 && curFontSize >= minFontSize && curFontSize <= maxFontSize)
            {
                if (fontSizeStep < 0)
                {
                    if (stringSize.Width > rectArg.Width || stringSize.Height > rectArg.Height)
                        curFontSize += fontSizeStep;
                    else
                        fontSizeStep = 0;
                    // If the next size would fall below the minimum, the minimum is used instead
                    // and the search stops, even though the text may still overflow at that size.
                    if (curFontSize < minFontSize)
                    {
                        fontSizeStep = 0;
                        curFontSize = minFontSize;
                    }
                }
                else
                {
                    if (stringSize.Width < rectArg.Width && stringSize.Height < rectArg.Height)
                        curFontSize += fontSizeStep;
                    else
                    {
                        // Once the text no longer fits while growing, the size goes back one step
                        // to the last size that fitted, and the search ends after the font is
                        // rebuilt at that size.
                        curFontSize -= fontSizeStep;
                        fontSizeStep = 0;
                    }
                }
                font = new System.Drawing.Font(fontArg.Name, (float)curFontSize, fontArg.Style,
                                               System.Drawing.GraphicsUnit.Pixel);
                // The remeasurement uses the same mode, wrapped or single-line, that was chosen
                // before the loop, so comparisons stay consistent.
                if (!stringFormatted)
                    stringSize = graphicsArg.MeasureString(textArg, font).ToSize();
                else
                    stringSize = graphicsArg.MeasureString(textArg, font, rectArg.Size, stringFormatArg).ToSize();
            }
            // Only the width and height are replaced, and X and Y stay where they were. After a
            // search that stopped at the minimum size, the new box can be larger than the original
            // one.
            rectArg.Width = stringSize.Width + 1;
            rectArg.Height = stringSize.Height + 1;
            return font;
        }

        /// <summary>
        /// Rounds the position to the nearest multiple of the grid, and a tie goes to the lower
        /// one. Position 8 on a grid of 5 gives floor 5 and ceiling 10, and 2 &lt; 3 picks 10.
        /// Position 10 on a grid of 4 is a tie (2 against 2) and stays at 8. A grid size of 0
        /// throws a DivideByZeroException.
        /// </summary>
        public static int SnapToGrid(int positionArg, int gridSizeArg)
        {
            int remainder = positionArg % gridSizeArg;
            int floor = positionArg - remainder;
            int ceiling = floor + gridSizeArg;

            if ((ceiling - positionArg) < (positionArg - floor))
                return ceiling;
            else
                return floor;
        }

        /// <summary>
        /// Lists the names of the public fields of the type. The instance field value__ that every
        /// enum carries is marked as a special name, so the filter leaves only the member names.
        /// Their order is whatever Type.GetFields returns.
        /// </summary>
        public static List<string> GetAllValues(System.Type enumTypeArg)
        {
            List<string> allValues = new List<string>();
            System.Reflection.FieldInfo[] staticFieldsA = enumTypeArg.GetFields();
            if (staticFieldsA != null && staticFieldsA.GetUpperBound(0) > -1)
            {
                foreach (System.Reflection.FieldInfo fi in staticFieldsA)
                    if (!fi.IsSpecialName)
                        allValues.Add(fi.Name);
            }
            return allValues;
        }

        /// <summary>
        /// No special-name filter is needed here, because only members that carry
        /// UserChoosableAttribute are collected, and value__ has none.
        /// </summary>
        public static List<string> GetUserChoosableValues(System.Type enumTypeArg)
        {
            List<string> choosableValues = new List<string>();
            System.Reflection.FieldInfo[] staticFieldsB = enumTypeArg.GetFields();
            if (staticFieldsB != null && staticFieldsB.GetUpperBound(0) > -1)
            {
                foreach (System.Reflection.FieldInfo fi in staticFieldsB)
                {
                    object[] attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                    if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                        choosableValues.Add(fi.Name);
                }
            }
            return choosableValues;
        }

        public static List<DataStructure.InputAreaType> GetAllInputAreaTypes()
        {
            List<DataStructure.InputAreaType> list = new List<DataStructure.InputAreaType>();            

            // Copies every member in underlying-value order, without filtering.
            foreach (DataStructure.InputAreaType child in Enum.GetValues(typeof(DataStructure.InputAreaType)))
                list.Add(child);

            return list;
        }

        public static List<DataStructure.InputAreaType> GetUserChoosableInputAreaTypes()
        {
            var list = new List<DataStructure.InputAreaType>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.InputAreaType child in Enum.GetValues(typeof(DataStructure.InputAreaType)))
            {
                // Same UserChoosableAttribute test as the other choosable lists, applied to the
                // input area types.
                fi = child.GetType().GetField(child.ToString());
                var attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                {
                    list.Add(child);
                }
            }

            return list;
        }

        /// <summary>
        /// Collects member names, not values, whose EnumGroupAttribute.Value string equals
        /// groupValueArg under a case-sensitive ordinal comparison. Only the first grouping
        /// attribute on each member is checked.
        /// </summary>
        public static List<string> GetAllActionTypeNames(string groupValueArg)
        {
            List<string> allValues = new List<string>();
            System.Reflection.FieldInfo[] staticFieldsA = typeof(DataStructure.ActionType).GetFields();
            if (staticFieldsA != null && staticFieldsA.GetUpperBound(0) > -1)
            {
                foreach (System.Reflection.FieldInfo fi in staticFieldsA)
                {
                    DataStructure.EnumGroupAttribute[] actionTypeGroupSearch = (DataStructure.EnumGroupAttribute[])fi.GetCustomAttributes(typeof(DataStructure.EnumGroupAttribute), false);
                    if (actionTypeGroupSearch != null && actionTypeGroupSearch.Length > 0 && actionTypeGroupSearch[0].Value == groupValueArg)
                    {
                        allValues.Add(fi.Name);
                    }
                }                   
               
            }
            return allValues;
        }

        /// <summary>
        /// Combines the two filters: a name is returned only when its member is marked
        /// user-choosable and also belongs to the requested group.
        /// </summary>
        public static List<string> GetUserChoosableActionTypeNames(string groupValueArg)
        {
            List<string> choosableValues = new List<string>();
            
            System.Reflection.FieldInfo[] staticFieldsB = typeof(DataStructure.ActionType).GetFields();
            if (staticFieldsB != null && staticFieldsB.GetUpperBound(0) > -1)
            {
                foreach (System.Reflection.FieldInfo fi in staticFieldsB)
                {
                    object[] attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                    DataStructure.EnumGroupAttribute[] actionTypeGroupSearch = (DataStructure.EnumGroupAttribute[])fi.GetCustomAttributes(typeof(DataStructure.EnumGroupAttribute), false);
                    if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                    {
                        if (actionTypeGroupSearch != null && actionTypeGroupSearch.Length > 0 && actionTypeGroupSearch[0].Value == groupValueArg)
                        {
                            choosableValues.Add(fi.Name);
                        }
                    }
                }
            }
            return choosableValues;
        }

        /// <summary>
        /// Value-returning counterpart of GetAllActionTypeNames; it iterates Enum.GetValues, so the
        /// result comes in underlying-value order rather than in field order.
        /// </summary>
        public static List<DataStructure.ActionType> GetAllActionTypes(string groupValueArg)
        {
            List<DataStructure.ActionType> allActionTypes = new List<DataStructure.ActionType>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.ActionType child in Enum.GetValues(typeof(DataStructure.ActionType)))
            {
                fi = child.GetType().GetField(child.ToString());
                DataStructure.EnumGroupAttribute[] actionTypeGroupSearch = (DataStructure.EnumGroupAttribute[])fi.GetCustomAttributes(typeof(DataStructure.EnumGroupAttribute), false);
                if (actionTypeGroupSearch != null && actionTypeGroupSearch.Length > 0 && actionTypeGroupSearch[0].Value == groupValueArg)
                {
                    allActionTypes.Add(child);
                }
            }

            return allActionTypes;
        }

        /// <summary>
        /// Value-returning counterpart of GetUserChoosableActionTypeNames, applying both the
        /// choosable filter and the group filter.
        /// </summary>
        public static List<DataStructure.ActionType> GetUserChoosableActionTypes(string groupValueArg)
        {            
            List<DataStructure.ActionType> userChoosableValues = new List<DataStructure.ActionType>();            

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.ActionType child in Enum.GetValues(typeof(DataStructure.ActionType)))
            {
                fi = child.GetType().GetField(child.ToString());
                object[] attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                DataStructure.EnumGroupAttribute[] actionTypeGroupSearch = (DataStructure.EnumGroupAttribute[])fi.GetCustomAttributes(typeof(DataStructure.EnumGroupAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                {
                    if (actionTypeGroupSearch != null && actionTypeGroupSearch.Length > 0 && actionTypeGroupSearch[0].Value == groupValueArg)
                    {
                        userChoosableValues.Add(child);
                    }
                }
            }

            return userChoosableValues;
        }

        /// <summary>
        /// Reuses EnumGroupAttribute to tie each input area sub type to a parent input area type,
        /// given by its string value, and keeps only the choosable ones.
        /// </summary>
        public static List<DataStructure.InputAreaSubType> GetUserChoosableInputAreaSubTypes(string inputAreaTypeArg)
        {            
            List<DataStructure.InputAreaSubType> userChoosableValues = new List<DataStructure.InputAreaSubType>();

            System.Reflection.FieldInfo fi;
            foreach (DataStructure.InputAreaSubType child in Enum.GetValues(typeof(DataStructure.InputAreaSubType)))
            {
                fi = child.GetType().GetField(child.ToString());
                object[] attrArr = fi.GetCustomAttributes(typeof(DataStructure.UserChoosableAttribute), false);
                DataStructure.EnumGroupAttribute[] inputAreaTypeSearch = (DataStructure.EnumGroupAttribute[])fi.GetCustomAttributes(typeof(DataStructure.EnumGroupAttribute), false);
                if (attrArr != null && attrArr.GetUpperBound(0) > -1)
                {
                    if (inputAreaTypeSearch != null && inputAreaTypeSearch.Length > 0 && inputAreaTypeSearch[0].Value == inputAreaTypeArg)
                    {
                        userChoosableValues.Add(child);
                    }
                }
            }

            return userChoosableValues;
        }

        /// <summary>
        /// Retrieves the description of the specified enum.
        /// </summary>
        /// <param name="Enum">Enum to retrieve description from.</param>
        /// <returns>Returns the description for the specified enum, or the enum.ToString() when no description was declared.</returns>
        public static string GetEnumDescription(Enum Enum)
        {
            // The parameter named Enum hides the type name, so Enum.GetType() and Enum.ToString()
            // here act on the argument value.
            System.Reflection.FieldInfo fi = Enum.GetType().GetField(Enum.ToString());

            System.ComponentModel.DescriptionAttribute[] attArray = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attArray.Length > 0)
                return attArray[0].Description;
            else
                return Enum.ToString();
        }

        /// <summary>
        /// Retrieves the description of the specified enum.
        /// </summary>
        /// <param name="EnumType">The type of enumeration to retrieve the value from.</param>
        /// <param name="EnumValue">The string value associated with the enum to retrieve the description from.</param>
        /// <returns>The description associated with the enum value, or the "EnumValue" when no description was declared.</returns>
        public static string GetEnumDescription(Type EnumType, string EnumValue)
        {
            // EnumValue must be an exact, case-sensitive member name; any other string makes
            // GetField return null, and the next line then throws a NullReferenceException.
            System.Reflection.FieldInfo fi = EnumType.GetField(EnumValue);

            System.ComponentModel.DescriptionAttribute[] attArray = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attArray.Length > 0)
                return attArray[0].Description;
            else
                return EnumValue;
        }

        /// <summary>
        /// Fits text into a box in unzoomed units. It divides the box and the font size by zoomArg,
        /// lowers the font one pixel at a time until the text fits strictly inside, and trims
        /// trailing characters if even the smallest size overflows. The possibly shortened text
        /// comes back through textArg, the measured size scaled up by zoomArg through sizeArg, and
        /// the return value is a font scaled up by zoomArg. A zoomArg of 0 throws a
        /// DivideByZeroException.
        /// </summary>
        public static System.Drawing.Font fitText(ref string textArg, ref System.Drawing.Size sizeArg, System.Drawing.Font fontArg, System.Drawing.Rectangle textRectArg, int zoomArg)
        {
            // The bitmap only provides a Graphics to measure with; its 400x300 size does not limit
            // the measurements.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(400, 300);
            System.Drawing.Graphics grp = System.Drawing.Graphics.FromImage(bmp);
            System.Drawing.Rectangle textRect = textRectArg.Copy();
            textRect.Width = textRectArg.Width / zoomArg;
            textRect.Height = textRectArg.Height / zoomArg;

            // Starts at the minimum size, so that when the first loop never runs, because the
            // scaled size is already at or below the minimum, this font is the one measured and
            // returned.
            System.Drawing.Font tmpFont = new System.Drawing.Font(fontArg.Name, (float)DataStructure.Common.MinFontSize, fontArg.Style, System.Drawing.GraphicsUnit.Pixel);
            // Integer division truncates: a 25-pixel font at zoom 2 starts the search at 12.
            int fontSize = (int)fontArg.Size / zoomArg;
            System.Drawing.Size textSize = grp.MeasureString(textArg, tmpFont).ToSize();

            while (fontSize > DataStructure.Common.MinFontSize)
            {
                tmpFont = new System.Drawing.Font(fontArg.Name, (float)fontSize, fontArg.Style, System.Drawing.GraphicsUnit.Pixel);
                textSize = grp.MeasureString(textArg, tmpFont).ToSize();

                // Both comparisons are strict, so text exactly as wide or as tall as the box is
                // treated as not fitting and the size keeps decreasing.
                if ((textSize.Width < textRect.Width) && (textSize.Height < textRect.Height))
                    break;
                else
                    fontSize--;
            }

            // Trimming happens only when the size search ended exactly at the minimum. It works
            // with the last font built by the first loop and drops one trailing character per pass
            // until the text fits.
            while (fontSize == DataStructure.Common.MinFontSize)
            {
                textSize = grp.MeasureString(textArg, tmpFont).ToSize();

                if ((textSize.Width < textRect.Width) && (textSize.Height < textRect.Height))
                    break;
                else
                    textArg = textArg.Remove(textArg.Length - 1);
            }

            // The result is scaled back up by the zoom factor, so callers get a size and a font in
            // zoomed coordinates.
            textSize.Width = textSize.Width * zoomArg;
            textSize.Height = textSize.Height * zoomArg;
            sizeArg = textSize;
            tmpFont = new System.Drawing.Font(tmpFont.Name, tmpFont.Size * zoomArg, tmpFont.Style, System.Drawing.GraphicsUnit.Pixel);

            return tmpFont;
        }

        /// <summary>
        /// Returns true if more than one process with the specified name is running, false otherwise
        /// </summary>
        public static bool IsProcessOpen(string name)
        {
            // Compares process names exactly and case-sensitively, as returned by
            // Process.ProcessName, which has no file extension. It requires at least two matches,
            // so a single running instance, such as the caller itself, gives false.
            int count = 0;

            foreach (System.Diagnostics.Process clsProcess in System.Diagnostics.Process.GetProcesses())
                if (clsProcess.ProcessName == name) count++;
            if (count > 1) return true;

            return false;
        }

        /// <summary>
        /// Returns the sub directory name for the specified content type.
        /// </summary>
        public static string GetSubDirectory(this DataStructure.ContentType ContentType)
        {
            // Styles maps to string.Empty and any value not listed maps to null, so callers can
            // tell the content root apart from an unsupported content type.
            switch (ContentType)
            {
                case DataStructure.ContentType.Audio:

                    return "Sound";

                case DataStructure.ContentType.Cache:

                    return "Cache";

                case DataStructure.ContentType.Pages:

                    return "Sheet";

                case DataStructure.ContentType.Pictures:

                    return "Picture";

                case DataStructure.ContentType.Text:

                    return "Text";

                case DataStructure.ContentType.Styles:

                    return string.Empty;

                default:

                    return null;
            }
        }

        /// <summary>
        /// Retrieves the cell spacing for the specified FixedGridSize enum value.
        /// </summary>
        /// <returns>Value returns NULL if no cell spacing was declared for the value.</returns>
        public static int? GetCellSpacing(this DataStructure.FixedGridSize FixedGridSize)
        {
            // Stays null when the member has no CellSpacingAttribute; otherwise it takes the
            // attribute's CellSpacing value, which may itself be 0.
            int? CellSpacing = null;
            System.Reflection.FieldInfo fi = typeof(DataStructure.FixedGridSize).GetField(FixedGridSize.ToString());

            DataStructure.CellSpacingAttribute[] attArray = fi.GetCustomAttributes(typeof(DataStructure.CellSpacingAttribute), false) as DataStructure.CellSpacingAttribute[];

            if (attArray != null && attArray.Length > 0)
                CellSpacing = attArray[0].CellSpacing;

            return CellSpacing;
        }

        #endregion Extensions

        #endregion Methods

        #endregion Public
    }
}
