/*
 * Finds the first logical drive whose root holds a given marker file and returns that drive's root
 * path.
 */
using System;
using System.Runtime;
using System.Security;
using System.IO;

namespace USB {
	public class DriveIdLocator {
		/// <summary>
		/// Drives are checked in the order GetLogicalDrives lists them. The method returns an empty
		/// string when none has the file; a hit such as "E:\" is trimmed and given back one
		/// separator.
		/// </summary>
		public static string DetectDriveWithIdFile(string idFileArg) {

			string[] allDrives = Environment.GetLogicalDrives();

			string detectedDriveLetter = string.Empty;
			foreach (string DriveLetter in allDrives) {
				string testQuabezoId = string.Format("{0}\\{1}", DriveLetter, idFileArg);
				if (File.Exists(testQuabezoId)) {
					detectedDriveLetter = DriveLetter.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
					break;
				}
			}
			return detectedDriveLetter;
		}

		public static string DetectQUABEZOUsbDrive() {
			return DetectDriveWithIdFile("quabezo.id");
		}
	}
}
