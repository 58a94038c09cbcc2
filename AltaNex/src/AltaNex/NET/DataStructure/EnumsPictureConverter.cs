using System.CodeDom.Compiler;
using System.ComponentModel;

namespace AltaNex.NET.DataStructure
{
	/// <summary>
	/// Enumeration containing how the pictureformats are known in this application.
	/// </summary>
	public enum PictureFormat
	{
		/// <summary>Unknown format</summary>
		
		[Browsable(false)] Unknown,
		/// <summary>Joint Photographic Experts Group</summary>
		[Extension("jpg")] [EnumDescription("JPEG - Joint Photographic Experts Group")][ImageKey("jpg")] Jpeg,
		/// <summary>Windows Bitmap</summary>
		[Extension("bmp")] [EnumDescription("BMP - Windows Bitmap")][ImageKey("bmp")] Bmp,
		/// <summary>Portable Network Graphics</summary>
		[Extension("png")] [EnumDescription("PNG - Portable Network Graphics")][ImageKey("png")] Png,
		/// <summary>Undetermined</summary>
		[Extension("bin")] [EnumDescription("BIN - Any graphics format that could not be determined by the sheetconverter!")][ImageKey("bin")] Bin,
	}

	/// <summary>
	/// Tells the program if a picture should be displayed along with the textual information, and if so where that text
	/// should appear in contrast to the picture.
	/// </summary>
	[DefaultValue(PictureMode.NoMode)]
	public enum PictureMode
	{
		/// <summary>No text placement mode.</summary>
		[UserChoosable]
        [EnumDescription("Geen")]
        NoMode,
		/// <summary>Puts the text above the displayed picture.</summary>
		[UserChoosable]
        [EnumDescription("Tekst boven afbeelding")]
        TextAbovePicture,
		/// <summary>Puts the text below the displayed picture.</summary>
		[UserChoosable]
        [EnumDescription("Tekst onder afbeelding")]
        TextBelowPicture
	}
}
