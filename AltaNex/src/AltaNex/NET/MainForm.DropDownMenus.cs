/*
 * Rebuilds three toolbar drop-down menus from scratch on each DropDownOpening: document handling,
 * page appearance and page handling. The document menu scans client, device, project and backup
 * folders for .kdf, .zip and .backup_zip files. It makes one item per file, with the folder in
 * Tag, the set name in Text and a Click wired to a load, regress, delete or backup handler.
 * Service mode adds the regression submenu, the PC conversion and the coloured service
 * conversions. Each page handler returns early without an active page and otherwise wraps its
 * Handle* call between UserAction.RecordInit and RecordSave, passing the handler's name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Management;

using Microsoft.Win32;
using Rebex.Net;
using Rebex.IO.Compression;

namespace AltaNex.NET
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Clears and rebuilds the whole menu on every opening, so the lists follow the files on
		/// disk at that moment. The top-level order is: new set, open, regress (service mode),
		/// save, delete, print, backup, previous backup, info, folder choice, convert, then the
		/// service items.
		/// </summary>
		private void documentHandlerTSB_DropDownOpening(object sender, EventArgs e)
		{
		    string name, directory;
		    // prjs and directories are reused by every scan below and are only assigned by a scan.
		    // Whatever a check reads from them later is the result of the most recent scan that
		    // actually ran.
		    string[] prjs = null;
		    string[] directories = null;

			// Without this Clear, every opening would append a second copy of every item.
			documentHandlerTSB.DropDownItems.Clear();
			
			// This item gets no Click handler; it only serves as the parent of the four new-set
			// items below.
			ToolStripMenuItem newSetTSB = new ToolStripMenuItem("Nieuwe bladenset", KMD_Create.Properties.Resources.newSet32);
			newSetTSB.ToolTipText = "Maak een nieuwe set voor de T3 ...";

			ToolStripMenuItem newT3doc = new ToolStripMenuItem(MainForm.NewDocumentT3, KMD_Create.Properties.Resources.T3SetNew32);
			// All four new-set items share newDocumentTSB_Click and carry no Tag, so only their
			// text or the item itself tells them apart in the handler.
			newT3doc.Click += new EventHandler(newDocumentTSB_Click);
			newT3doc.ToolTipText = "Maak een nieuwe bladenset voor de T3 mini of maxi";
			newSetTSB.DropDownItems.Add(newT3doc);

			ToolStripMenuItem newMicroDoc = new ToolStripMenuItem(MainForm.NewDocumentT3MicroLandscape, KMD_Create.Properties.Resources.T3MicroSetNew32);
			newMicroDoc.Click += new EventHandler(newDocumentTSB_Click);
			newMicroDoc.ToolTipText = "Maak een nieuwe bladenset voor de T3 micro";
			newSetTSB.DropDownItems.Add(newMicroDoc);

			ToolStripMenuItem newToGoDoc = new ToolStripMenuItem(MainForm.NewDocumentToGo, KMD_Create.Properties.Resources.T3ToGoSetNew32);
			newToGoDoc.Click += new EventHandler(newDocumentTSB_Click);
			newToGoDoc.ToolTipText = "Maak een nieuwe bladenset voor de T3 To Go 8\"";
			newSetTSB.DropDownItems.Add(newToGoDoc);

			// This icon comes from an Icon resource and is converted at 32x32 to a bitmap, whereas
			// the three items above use bitmap resources directly.
			ToolStripMenuItem newToGoHDDoc = new ToolStripMenuItem(MainForm.NewDocumentToGoFullHd, new Icon(KMD_Create.Properties.Resources.T3ToGoHdSetNew, 32, 32).ToBitmap());
			newToGoHDDoc.Click += new EventHandler(newDocumentTSB_Click);
			newToGoHDDoc.ToolTipText = "Maak een nieuwe bladenset voor de T3 To Go 11\"";
			newSetTSB.DropDownItems.Add(newToGoHDDoc);
			
			documentHandlerTSB.DropDownItems.Add(newSetTSB);

			// Any IO exception in the scans jumps to the catch and skips the rest of this block.
			// For example, a client folder without a KMDG_Devices subfolder makes GetFiles throw.
			// Items already attached stay, but later groups such as save, delete, print and backup
			// are then missing. The info, folder and convert items after the catch are still
			// added.
			try
			{
				ToolStripMenuItem loadSetTSB = new ToolStripMenuItem("Bladenset openen");
				loadSetTSB.ToolTipText = "Open een bladenset van de lokale bladenset map";
				ToolStripMenuItem regressSetTSB = new ToolStripMenuItem("Bladenset regressie");
				regressSetTSB.ToolTipText = "Open een bladenset door opnieuw uitvoeren van de gebruiker acties";

				// The layout read here is ClientDirectory\<client>\KMDG_Devices and
				// \KMDG_Projects. Paths are joined by plain concatenation, so ClientDirectory must
				// end in a separator: "C:\Data\Clients\" + "ClientA" + "\KMDG_Devices".
				if (Directory.Exists(KMDCreate.ClientDirectory))
				{
					directories = Directory.GetDirectories(KMDCreate.ClientDirectory);
					foreach (string directoryName in directories)
					{
						DirectoryInfo dr = new DirectoryInfo(directoryName);
						directory = dr.Name;

						// Each client gets one submenu under open and one under regress. Both are
						// attached even when they stay empty.
						ToolStripMenuItem clientLoadSetTSB = new ToolStripMenuItem(directory);
						ToolStripMenuItem clientRegressSetTSB = new ToolStripMenuItem(directory);

						Debug.WriteLine("\\KMDG_Clients\\ ::: " + directory);
						string dirp = KMDCreate.ClientDirectory + directory + "\\KMDG_Devices";
						// GetFiles runs without an existence check on the subfolder; a missing
						// KMDG_Devices throws and lands in the catch.
						prjs = Directory.GetFiles(dirp, "*.kdf");
						foreach (string prjName in prjs)
						{
							FileInfo info = new FileInfo(prjName);
							name = info.Name;
							// Strips the extension by length: "Home.kdf" has 8 characters, minus 4
							// gives "Home".
							name = name.Substring(0, name.Length - ".kdf".Length);
							ToolStripMenuItem subSetTSB = new ToolStripMenuItem(name);
							// The Tag holds the folder with a trailing separator and the Text
							// holds the bare set name. Together they are all the load handler
							// receives.
							subSetTSB.Tag = dirp + "\\";
							subSetTSB.Click += new EventHandler(loadDocument_Click);
							clientLoadSetTSB.DropDownItems.Add(subSetTSB);
							// A regress entry appears only when the set's own subfolder holds the
							// action log, for example <dirp>\Home\<UserAction.LogFile>.
							if (File.Exists(dirp + "\\" + name + "\\" + UserAction.LogFile))
							{
								ToolStripMenuItem subRegressSetTSB = new ToolStripMenuItem(name);
								subRegressSetTSB.Tag = dirp + "\\";
								subRegressSetTSB.Click += new EventHandler(regressDocument_Click);
								clientRegressSetTSB.DropDownItems.Add(subRegressSetTSB);
							}
						}
						// The separator divides device sets from project sets within a client
						// submenu. It is added only when the device part produced items; the open
						// and regress submenus are checked separately.
						if (clientLoadSetTSB.DropDownItems.Count > 0)
							clientLoadSetTSB.DropDownItems.Add(new ToolStripSeparator());
						if (clientRegressSetTSB.DropDownItems.Count > 0)
							clientRegressSetTSB.DropDownItems.Add(new ToolStripSeparator());
						dirp = KMDCreate.ClientDirectory + directory + "\\KMDG_Projects";
						prjs = Directory.GetFiles(dirp, "*.kdf");
						foreach (string prjName in prjs)
						{
							FileInfo info = new FileInfo(prjName);
							name = info.Name;
							name = name.Substring(0, name.Length - ".kdf".Length);
							ToolStripMenuItem subSetTSB = new ToolStripMenuItem(name);
							subSetTSB.Tag = dirp + "\\";
							subSetTSB.Click += new EventHandler(loadDocument_Click);
							clientLoadSetTSB.DropDownItems.Add(subSetTSB);
							if (File.Exists(dirp + "\\" + name + "\\" + UserAction.LogFile))
							{
								ToolStripMenuItem subRegressSetTSB = new ToolStripMenuItem(name);
								subRegressSetTSB.Tag = dirp + "\\";
								subRegressSetTSB.Click += new EventHandler(regressDocument_Click);
								clientRegressSetTSB.DropDownItems.Add(subRegressSetTSB);
							}
						}

						loadSetTSB.DropDownItems.Add(clientLoadSetTSB);
						regressSetTSB.DropDownItems.Add(clientRegressSetTSB);
					}
					// One separator closes the client section in each menu, but only when at least
					// one client folder exists.
					if (directories.Length > 0)
					{
						loadSetTSB.DropDownItems.Add(new ToolStripSeparator());
						regressSetTSB.DropDownItems.Add(new ToolStripSeparator());
					}
				}

				// Records whether the device folder gave any regress entry, so that a separator is
				// placed only when regress items were actually added.
				bool anyRilsetFound = false;
				if (Directory.Exists(KMDCreate.DeviceDirectory))
				{

					prjs = Directory.GetFiles(
						KMDCreate.DeviceDirectory, "*.kdf");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".kdf".Length);
						Debug.WriteLine("\\KMDG_Clients\\ ::: " + name);
						ToolStripMenuItem subLoadTSB = new ToolStripMenuItem(name);
						// Unlike the client items, this Tag is the folder as stored, with no
						// separator appended. The log-file check below inserts its own "\\".
						subLoadTSB.Tag = KMDCreate.DeviceDirectory;
						subLoadTSB.Click += new EventHandler(loadDocument_Click);
						loadSetTSB.DropDownItems.Add(subLoadTSB);
						if (File.Exists(KMDCreate.DeviceDirectory + "\\" + name + "\\" + UserAction.LogFile))
						{
							ToolStripMenuItem subRegressTSB = new ToolStripMenuItem(name);
							subRegressTSB.Tag = KMDCreate.DeviceDirectory;
							subRegressTSB.Click += new EventHandler(regressDocument_Click);
							regressSetTSB.DropDownItems.Add(subRegressTSB);
							anyRilsetFound = true;
						}
					}
				}
				// At this point prjs holds the device-folder result when that folder exists.
				// Otherwise it holds the last client KMDG_Projects scan, or null when no scan ran.
				if (prjs != null && prjs.Length > 0)
					loadSetTSB.DropDownItems.Add(new ToolStripSeparator());
				if (anyRilsetFound)
					regressSetTSB.DropDownItems.Add(new ToolStripSeparator());
				
				
				// Sets in the default project folder are listed under open without a separator
				// after them.
				if (Directory.Exists(KMDCreate.DefaultPrjPath))
				{
					prjs = Directory.GetFiles(
						KMDCreate.DefaultPrjPath, "*.kdf");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".kdf".Length);
						Debug.WriteLine("\\KMDG_Projects\\ ::: " + prjName);
						// add_kdf receives the full file path and the folder. A null result skips
						// only the open entry; the regress check below still runs for the same
						// name.
						ToolStripMenuItem subLoadTSB = add_kdf(prjName, KMDCreate.DefaultPrjPath);
						if (subLoadTSB != null)
						{
							// The Click is wired here rather than inside add_kdf, so every
							// non-null item from it opens through loadDocument_Click.
							subLoadTSB.Click += new EventHandler(loadDocument_Click);
							loadSetTSB.DropDownItems.Add(subLoadTSB);
						}
						if (File.Exists(KMDCreate.DefaultPrjPath + "\\" + name + "\\" + UserAction.LogFile))
						{
							ToolStripMenuItem subRegressTSB = new ToolStripMenuItem(name);
							subRegressTSB.Tag = KMDCreate.DefaultPrjPath;
							subRegressTSB.Click += new EventHandler(regressDocument_Click);
							regressSetTSB.DropDownItems.Add(subRegressTSB);
						}
					}
				}
				
				documentHandlerTSB.DropDownItems.Add(loadSetTSB);
				// The regress submenu is always built, including its file scans, but is attached
				// only in service mode.
				if (KMDCreate.ServiceMode)
					documentHandlerTSB.DropDownItems.Add(regressSetTSB);

				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());

				ToolStripMenuItem saveSetTSB = new ToolStripMenuItem("Bladenset opslaan", KMD_Create.Properties.Resources.Save1);
				saveSetTSB.Click += new EventHandler(saveDocumentTSB_Click);
				saveSetTSB.ToolTipText = "De huidige bladenset opslaan";
				documentHandlerTSB.DropDownItems.Add(saveSetTSB);
				ToolStripMenuItem saveAsSetTSB = new ToolStripMenuItem("Bladenset opslaan als", KMD_Create.Properties.Resources.saveAs);
				saveAsSetTSB.Click += new EventHandler(saveDocumentAsTSB_Click);
				saveAsSetTSB.ToolTipText = "De huidige bladenset opslaan onder een ander naam";
				documentHandlerTSB.DropDownItems.Add(saveAsSetTSB);

				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());

				ToolStripMenuItem deleteDocumentTSB = new ToolStripMenuItem("Verwijder bladenset", KMD_Create.Properties.Resources.DeleteSet32);
				// The delete submenu lists only sets in DefaultPrjPath and none from client or
				// device folders.
				if (Directory.Exists(KMDCreate.DefaultPrjPath))
				{
					prjs = Directory.GetFiles(
						KMDCreate.DefaultPrjPath, "*.kdf");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".kdf".Length);
						ToolStripMenuItem subDeleteSetTSB = new ToolStripMenuItem(name);
						// The name is joined without a separator, so the path is only correct when
						// DefaultPrjPath ends in one: "C:\Sets\" + "Home" gives "C:\Sets\Home".
						// The Tag carries no extension.
						subDeleteSetTSB.Tag = KMDCreate.DefaultPrjPath + name;
						subDeleteSetTSB.Click += new EventHandler(deleteDocument_Click);
						deleteDocumentTSB.DropDownItems.Add(subDeleteSetTSB);
					}
				}
				documentHandlerTSB.DropDownItems.Add(deleteDocumentTSB);

				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
				ToolStripMenuItem printSetTSB = new ToolStripMenuItem("Print bladenset", KMD_Create.Properties.Resources.printDocument);
				printSetTSB.Click += new EventHandler(printDocument_Click);
				documentHandlerTSB.DropDownItems.Add(printSetTSB);

				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
				// The backup submenu collects .zip archives from each client's *_Backup folders,
				// then the device backup folder, then the project backup folder.
				ToolStripMenuItem backupSetTSB = new ToolStripMenuItem("Backup bladenset openen");

				if (Directory.Exists(KMDCreate.ClientDirectory))
				{
					directories = Directory.GetDirectories(KMDCreate.ClientDirectory);
					foreach (string directoryName in directories)
					{
						DirectoryInfo dr = new DirectoryInfo(directoryName);
						directory = dr.Name;

						ToolStripMenuItem clientBackupSetTSB = new ToolStripMenuItem(directory);

						// This folder is not checked for existence first; if it is missing,
						// GetFiles throws into the catch and the backup and previous-backup menus
						// are lost.
						prjs = Directory.GetFiles(
							KMDCreate.ClientDirectory + directory + "\\KMDG_Devices_Backup", "*.zip");
						foreach (string prjName in prjs)
						{
							FileInfo info = new FileInfo(prjName);
							name = info.Name;
							// Strips ".zip" by length: "Home.zip" (8 characters) minus 4 gives
							// "Home".
							name = name.Substring(0, name.Length - ".zip".Length);
							ToolStripMenuItem subBackupSetTSB = new ToolStripMenuItem(name);
							subBackupSetTSB.Tag = KMDCreate.ClientDirectory + directory + "\\KMDG_Devices_Backup\\";
							subBackupSetTSB.Click += new EventHandler(loadBackupDocument_Click);
							clientBackupSetTSB.DropDownItems.Add(subBackupSetTSB);
						}
						// The separator sits between device backups and project backups inside a
						// client submenu, and only when device backups exist.
						if (clientBackupSetTSB.DropDownItems.Count > 0)
							clientBackupSetTSB.DropDownItems.Add(new ToolStripSeparator());
						// PROJECTS backup
						prjs = Directory.GetFiles(
							KMDCreate.ClientDirectory + directory + "\\KMDG_Projects_Backup", "*.zip");
						foreach (string prjName in prjs)
						{
							FileInfo info = new FileInfo(prjName);
							name = info.Name;
							name = name.Substring(0, name.Length - ".zip".Length);
							ToolStripMenuItem subBackupSetTSB = new ToolStripMenuItem(name);
							subBackupSetTSB.Tag = KMDCreate.ClientDirectory + directory + "\\KMDG_Projects_Backup\\";
							subBackupSetTSB.Click += new EventHandler(loadBackupDocument_Click);
							clientBackupSetTSB.DropDownItems.Add(subBackupSetTSB);
						}
						backupSetTSB.DropDownItems.Add(clientBackupSetTSB);
					}
					// Closes the client section with a separator when any client folder exists,
					// even if every client submenu is empty.
					if (directories.Length > 0)
						backupSetTSB.DropDownItems.Add(new ToolStripSeparator());
				}

				if (Directory.Exists(KMDCreate.DeviceBackupDirectory))
				{

					prjs = Directory.GetFiles(
						KMDCreate.DeviceBackupDirectory, "*.zip");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".zip".Length);
						ToolStripMenuItem subBackupSetTSB = new ToolStripMenuItem(name);
						subBackupSetTSB.Tag = KMDCreate.DeviceBackupDirectory;
						subBackupSetTSB.Click += new EventHandler(loadBackupDocument_Click);
						backupSetTSB.DropDownItems.Add(subBackupSetTSB);
					}
					// A separator follows the device backups only when there are some. Nothing is
					// added after the project backups.
					if (prjs.Length > 0)
						backupSetTSB.DropDownItems.Add(new ToolStripSeparator());
				}

				if (Directory.Exists(KMDCreate.ProjectBackupDirectory))
				{
					prjs = Directory.GetFiles(
						KMDCreate.ProjectBackupDirectory, "*.zip");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".zip".Length);
						ToolStripMenuItem subBackupSetTSB = new ToolStripMenuItem(name);
						subBackupSetTSB.Tag = KMDCreate.ProjectBackupDirectory;
						subBackupSetTSB.Click += new EventHandler(loadBackupDocument_Click);
						backupSetTSB.DropDownItems.Add(subBackupSetTSB);
					}
				}
				documentHandlerTSB.DropDownItems.Add(backupSetTSB);

				// This submenu mirrors the backup menu but looks for .backup_zip files and routes
				// clicks to loadPreviousBackupDocument_Click.
				ToolStripMenuItem prevBackupSetTSB = new ToolStripMenuItem("Vorige backup openen");

				if (Directory.Exists(KMDCreate.ClientDirectory))
				{
					directories = Directory.GetDirectories(KMDCreate.ClientDirectory);
					foreach (string directoryName in directories)
					{
						DirectoryInfo dr = new DirectoryInfo(directoryName);
						directory = dr.Name;

						ToolStripMenuItem clientPrevBackupSetTSB = new ToolStripMenuItem(directory);

						// The same unchecked client backup folders are scanned again. A failure
						// here loses only this submenu, because the backup menu is already
						// attached.
						prjs = Directory.GetFiles(
							KMDCreate.ClientDirectory + directory + "\\KMDG_Devices_Backup", "*.backup_zip");
						foreach (string prjName in prjs)
						{
							FileInfo info = new FileInfo(prjName);
							name = info.Name;
							// ".backup_zip" is 11 characters: "Home.backup_zip" (15 characters)
							// minus 11 gives "Home".
							name = name.Substring(0, name.Length - ".backup_zip".Length);
							ToolStripMenuItem subPrevBackupSetTSB = new ToolStripMenuItem(name);
							subPrevBackupSetTSB.Tag = KMDCreate.ClientDirectory + directory + "\\KMDG_Devices_Backup\\";
							subPrevBackupSetTSB.Click += new EventHandler(loadPreviousBackupDocument_Click);
							clientPrevBackupSetTSB.DropDownItems.Add(subPrevBackupSetTSB);
						}
						if (clientPrevBackupSetTSB.DropDownItems.Count > 0)
							clientPrevBackupSetTSB.DropDownItems.Add(new ToolStripSeparator());
						// PROJECTS backup
						prjs = Directory.GetFiles(
							KMDCreate.ClientDirectory + directory + "\\KMDG_Projects_Backup", "*.backup_zip");
						foreach (string prjName in prjs)
						{
							FileInfo info = new FileInfo(prjName);
							name = info.Name;
							name = name.Substring(0, name.Length - ".backup_zip".Length);
							ToolStripMenuItem subPrevBackupSetTSB = new ToolStripMenuItem(name);
							subPrevBackupSetTSB.Tag = KMDCreate.ClientDirectory + directory + "\\KMDG_Projects_Backup\\";
							subPrevBackupSetTSB.Click += new EventHandler(loadPreviousBackupDocument_Click);
							clientPrevBackupSetTSB.DropDownItems.Add(subPrevBackupSetTSB);
						}
						prevBackupSetTSB.DropDownItems.Add(clientPrevBackupSetTSB);
					}
					// As in the backup menu, the client section ends with a separator whenever any
					// client folder exists.
					if (directories.Length > 0)
						prevBackupSetTSB.DropDownItems.Add(new ToolStripSeparator());
				}

				if (Directory.Exists(KMDCreate.DeviceBackupDirectory))
				{

					prjs = Directory.GetFiles(
						KMDCreate.DeviceBackupDirectory, "*.backup_zip");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".backup_zip".Length);
						ToolStripMenuItem subPrevBackupSetTSB = new ToolStripMenuItem(name);
						subPrevBackupSetTSB.Tag = KMDCreate.DeviceBackupDirectory;
						subPrevBackupSetTSB.Click += new EventHandler(loadPreviousBackupDocument_Click);
						prevBackupSetTSB.DropDownItems.Add(subPrevBackupSetTSB);
					}
					// Mirrors the device backup separator rule; the project backup group again
					// ends without a separator.
					if (prjs.Length > 0)
						prevBackupSetTSB.DropDownItems.Add(new ToolStripSeparator());
				}

				if (Directory.Exists(KMDCreate.ProjectBackupDirectory))
				{
					prjs = Directory.GetFiles(
						KMDCreate.ProjectBackupDirectory, "*.backup_zip");
					foreach (string prjName in prjs)
					{
						FileInfo info = new FileInfo(prjName);
						name = info.Name;
						name = name.Substring(0, name.Length - ".backup_zip".Length);
						ToolStripMenuItem subPrevBackupSetTSB = new ToolStripMenuItem(name);
						subPrevBackupSetTSB.Tag = KMDCreate.ProjectBackupDirectory;
						subPrevBackupSetTSB.Click += new EventHandler(loadPreviousBackupDocument_Click);
						prevBackupSetTSB.DropDownItems.Add(subPrevBackupSetTSB);
					}
				}
				documentHandlerTSB.DropDownItems.Add(prevBackupSetTSB);

				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
			}
			catch (System.Exception Exc)
			{
				// The exception is logged and swallowed so the menu still opens. Submenus that
				// were built but not yet attached when the exception hit are dropped.
				log.Error("DropDown ", Exc);
			}
			
			// From here on, items are added whether or not the scans above failed.
			ToolStripMenuItem infoTSB = new ToolStripMenuItem("KMDGCreate info", KMD_Create.Properties.Resources.Information);
			infoTSB.Click += new EventHandler(Info_Click);
			infoTSB.ToolTipText = "Info over onderdeelen van KMDGCreate";
			documentHandlerTSB.DropDownItems.Add(infoTSB);
			ToolStripMenuItem licInfoTSB = new ToolStripMenuItem("KMD licentie info", new Icon(KMD_Create.Properties.Resources.LICENTIE, 32, 32).ToBitmap());
			licInfoTSB.Click += new EventHandler(LicInfo_Click);
			licInfoTSB.ToolTipText = "Info over de KMD Licentie";
			documentHandlerTSB.DropDownItems.Add(licInfoTSB);
			documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
			
			// The two folder items follow; their handlers choose or reset the folder that later
			// openings scan.
			ToolStripMenuItem rootSetTSB = new ToolStripMenuItem("Kies document map");
			rootSetTSB.Click += new EventHandler(selectDocDirectory_Click);
			documentHandlerTSB.DropDownItems.Add(rootSetTSB);
			ToolStripMenuItem defaultSetTSB = new ToolStripMenuItem("Standaard document map");
			defaultSetTSB.Click += new EventHandler(defaultDocDirectory_Click);
			documentHandlerTSB.DropDownItems.Add(defaultSetTSB);
			
			documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());

			// The conversion submenu is always present. Each target has its own handler, and the
			// WUXGA item reuses the To Go HD icon.
			ToolStripMenuItem converttHandlerTSB = new ToolStripMenuItem("bladenset Omzetten naar ...");
				ToolStripMenuItem convertt3docTSB = new ToolStripMenuItem("bladenset Omzetten naar een T3 bladenset", 
					new Icon(KMD_Create.Properties.Resources.T3Set, 32, 32).ToBitmap());
				convertt3docTSB.Click += new EventHandler(convertT3MicroToT3Document_Click);
				converttHandlerTSB.DropDownItems.Add(convertt3docTSB);
				
				ToolStripMenuItem convertmicrodocTSB = new ToolStripMenuItem("bladenset Omzetten naar een T3 micro bladenset", 
					new Icon(KMD_Create.Properties.Resources.T3MicroSet, 32, 32).ToBitmap());
				convertmicrodocTSB.Click += new EventHandler(convertT3ToT3MicroDocument_Click);
				converttHandlerTSB.DropDownItems.Add(convertmicrodocTSB);
				
				ToolStripMenuItem convertt3togoTSB = new ToolStripMenuItem("bladenset Omzetten naar een T3 To Go 8\" (HD) bladenset", 
					new Icon(KMD_Create.Properties.Resources.T3ToGoSet, 32, 32).ToBitmap());
				convertt3togoTSB.Click += new EventHandler(convertT3ToT3Togo_Click);
				converttHandlerTSB.DropDownItems.Add(convertt3togoTSB);
				
				ToolStripMenuItem convertt3HDdocTSB = new ToolStripMenuItem("bladenset Omzetten naar een T3 To Go 11\"(Full HD) set", 
					new Icon(KMD_Create.Properties.Resources.T3ToGoHDSet, 32, 32).ToBitmap());
				convertt3HDdocTSB.Click += new EventHandler(convertT3ToT4FullHdDocument_Click);
				converttHandlerTSB.DropDownItems.Add(convertt3HDdocTSB);
				
				ToolStripMenuItem converttogoWUXGATSB = new ToolStripMenuItem("bladenset Omzetten naar een T3 To Go 12 \" WUXGA", 
					new Icon(KMD_Create.Properties.Resources.T3ToGoHDSet, 32, 32).ToBitmap());
				converttogoWUXGATSB.Click += new EventHandler(convertToGoWUXGA_Click);
				converttHandlerTSB.DropDownItems.Add(converttogoWUXGATSB);
				
				// The PC (WXGA WIDE) conversion is offered only in service mode.
				if (KMDCreate.ServiceMode)
				{
					ToolStripMenuItem convertt4docTSB = new ToolStripMenuItem("bladenset Omzetten naar een PC set (WXGA WIDE)");
					convertt4docTSB.Click += new EventHandler(convertT3ToT4WXGAWIDEDocument_Click);
					converttHandlerTSB.DropDownItems.Add(convertt4docTSB);				
				}
			documentHandlerTSB.DropDownItems.Add(converttHandlerTSB);

			#region Lt2 test functies
			// The service-only conversions are coloured red or orange-red, each with a separator
			// before it, so they stand out from the normal items.
			if ( KMDCreate.ServiceMode)
			{
				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
				ToolStripMenuItem ttsTSB = new ToolStripMenuItem("Service! Bladen set omzeteen naar symbool naam naar synthetische boodschap");
				ttsTSB.BackColor = Color.Red;
				ttsTSB.Click += new EventHandler(ConvertToTTS_Click);
				documentHandlerTSB.DropDownItems.Add(ttsTSB);
	
				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
				ToolStripMenuItem textTSB = new ToolStripMenuItem("Service! Bladen set omzeteen naar symbool naam naar Text boodschap");
				textTSB.BackColor = Color.Red;
				textTSB.Click += new EventHandler(ConvertToText_Click);
				documentHandlerTSB.DropDownItems.Add(textTSB);
	
				documentHandlerTSB.DropDownItems.Add(new ToolStripSeparator());
				ToolStripMenuItem vervoegTSB = new ToolStripMenuItem("Service! Bladen set omzeteen naar symbool naam naar Vervoeg");
				vervoegTSB.BackColor = Color.OrangeRed;
				vervoegTSB.Click += new EventHandler(ConvertToVervoeg_Click);
				documentHandlerTSB.DropDownItems.Add(vervoegTSB);
			}
			#endregion lt2
		}
		/// <summary>
		/// Builds one message from the product version and three folder paths, then appends one
		/// line per assembly this executable references, as name and version.
		/// </summary>
		private void Info_Click(object sender, EventArgs e)
		{
			// CurrentPrjPath is read at click time, so the message shows the folder in use when
			// the item is clicked.
			string info = "KMDCreate versie " + Application.ProductVersion + "\nProgrammamap: " + KMDCreate.ProgramDirectory
				+ "\nGegevensmap: " + KMDCreate.LocalAppDirectory + "\nDocumentmap: " + KMDCreate.CurrentPrjPath + "\n\nOnderdelen:";
			foreach (System.Reflection.AssemblyName part in System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies())
				info += "\n" + part.Name + " " + part.Version;
			MessageBox.Show(info, "KMDGCreate info");
		}

		/// <summary>
		/// A null userLicences means no licence was loaded, and the program reports running without
		/// one. Otherwise it shows the licence kind, quabezoFtp.path as the user, the SymbolStix
		/// flag as ja/nee, the serial number and the licence file path.
		/// </summary>
		private void LicInfo_Click(object sender, EventArgs e)
		{
			if (userLicences == null)
				MessageBox.Show("Geen geldige licentie aanwezig: KMDCreate werkt zonder licentie.", "KMD licentie info");
			else
				MessageBox.Show("Soort licentie: " + userLicences.LicenceKind + "\nGebruiker: " + userLicences.quabezoFtp.path + "\nSymbolStix: "
					+ (userLicences.SymbolStix ? "ja" : "nee") + "\nSerienummer: " + userLicences.SerialNumber + "\nBestand: " + Common.Licences.LicLicencePath, "KMD licentie info");
		}

		/// <summary>
		/// Converts and then saves the document straight away. Unlike the page handlers, it does
		/// not record the step with UserAction.
		/// </summary>
		private void ConvertToVervoeg_Click(object sender, EventArgs e)
		{
			HandleConvertVervoeg(false, true);
			SaveDocument(SaveMethode.SaveDocument);
		}

		/// <summary>
		/// Uses the same converter as the TTS item below with the flag pair reversed, (false, true)
		/// here against (true, false) there, and likewise saves immediately.
		/// </summary>
		private void ConvertToText_Click(object sender, EventArgs e)
		{
			HandleConvertCellSynthetische(false, true);
			SaveDocument(SaveMethode.SaveDocument);
		}


		/// <summary>
		/// The only difference from the text conversion is the flag pair passed to
		/// HandleConvertCellSynthetische.
		/// </summary>
		private void ConvertToTTS_Click(object sender, EventArgs e)
		{
			HandleConvertCellSynthetische(true, false);
			SaveDocument(SaveMethode.SaveDocument);
		}
		
		/// <summary>
		/// Rebuilt on each opening so the theme submenu lists the names LibThemes returns at that
		/// moment.
		/// </summary>
		private void pageAppearanceTSB_DropDownOpening(object sender, EventArgs e)
		{
			pageAppearanceTSB.DropDownItems.Clear();

			ToolStripMenuItem subPageAppearanceTSB = new ToolStripMenuItem("Vak eigenschappen");
			subPageAppearanceTSB.Click += new EventHandler(handleCellProperties);
			pageAppearanceTSB.DropDownItems.Add(subPageAppearanceTSB);

			ToolStripMenuItem applythemeSetTSB = new ToolStripMenuItem("Thema toepassen");
			foreach (string name in KMDCreate.LibThemes.ThemeNames())
			{
				ToolStripMenuItem subThemeSetTSB = new ToolStripMenuItem(name);
				// Every theme item shares one handler, which reads the theme name back from the
				// item's Text. The Text must therefore stay exactly the theme name.
				subThemeSetTSB.Click += new EventHandler(handleSelectTheme);
				applythemeSetTSB.DropDownItems.Add(subThemeSetTSB);
			}
			pageAppearanceTSB.DropDownItems.Add(applythemeSetTSB);

			ToolStripMenuItem bgcolorSetTSB = new ToolStripMenuItem("Achtergrond kleur");
			bgcolorSetTSB.Click += new EventHandler(handleSetPageBackground);
			pageAppearanceTSB.DropDownItems.Add(bgcolorSetTSB);
			ToolStripMenuItem bgimageSetTSB = new ToolStripMenuItem("Achtergrond afbeelding");
			bgimageSetTSB.Click += new EventHandler(handleSetImageBackground);
			pageAppearanceTSB.DropDownItems.Add(bgimageSetTSB);
			ToolStripMenuItem bgnoneSetTSB = new ToolStripMenuItem("Achtergrond leeg maken");
			bgnoneSetTSB.Click += new EventHandler(handleClearBackground);
			pageAppearanceTSB.DropDownItems.Add(bgnoneSetTSB);
		}

		/// <summary>
		/// The items here never change, but the menu is still cleared and rebuilt on every opening.
		/// </summary>
		private void pageHandlerTSB_DropDownOpening(object sender, EventArgs e)
		{
			pageHandlerTSB.DropDownItems.Clear();

			ToolStripMenuItem subPageHeaderTSB = new ToolStripMenuItem("Maak standaard blad");
			subPageHeaderTSB.Click += new EventHandler(handleSetStandardPage);
			pageHandlerTSB.DropDownItems.Add(subPageHeaderTSB);

			ToolStripMenuItem subClearStandardTSB = new ToolStripMenuItem("Verwijder standaard blad");
			subClearStandardTSB.Click += new EventHandler(handleClearStandardPage);
			pageHandlerTSB.DropDownItems.Add(subClearStandardTSB);

			pageHandlerTSB.DropDownItems.Add(new ToolStripSeparator());

			ToolStripMenuItem subCopyPageTSB = new ToolStripMenuItem("Kopieer blad");
			subCopyPageTSB.Click += new EventHandler(handleCopyPage);
			pageHandlerTSB.DropDownItems.Add(subCopyPageTSB);
			
			ToolStripMenuItem subPageDeleteTSB = new ToolStripMenuItem("Verwijder blad");
			subPageDeleteTSB.Click += new EventHandler(handleDeletePage);
			pageHandlerTSB.DropDownItems.Add(subPageDeleteTSB);

			pageHandlerTSB.DropDownItems.Add(new ToolStripSeparator());

			ToolStripMenuItem subPrintPageTSB = new ToolStripMenuItem("Print blad");
			subPrintPageTSB.Click += new EventHandler(handlePrintPage);
			pageHandlerTSB.DropDownItems.Add(subPrintPageTSB);
		}

		/// <summary>
		/// Needs both an active page and a last-clicked element; if either is null, nothing happens
		/// and nothing is recorded.
		/// </summary>
		private void handleCellProperties(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null || KMDCreate.LastClickedPF == null)
				return;
			// RecordInit runs before the change and RecordSave after it, tagged with this
			// handler's name, so the step is logged as one user action.
			UserAction.RecordInit();
			HandleCellProperties();
		    UserAction.RecordSave("handleCellProperties");

		}

		private void handleSelectTheme(object sender, EventArgs e)
		{
			// The guard comes before RecordInit, so no recording starts when no page is active.
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			// The cast holds only because this handler is attached to the theme items built in
			// pageAppearanceTSB_DropDownOpening and nowhere else in this code.
			HandleSelectTheme(((ToolStripMenuItem)sender).Text);
			UserAction.RecordSave("handleSelectTheme");
		}

		/// <summary>
		/// Follows the same pattern as the other page handlers: guard on the active page, start
		/// recording, apply, then save the record under this name.
		/// </summary>
		private void handleSetPageBackground(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleSetPageBackground();
			UserAction.RecordSave("handleSetPageBackground");
		}

		private void handleSetImageBackground(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleSetImageBackground();
			UserAction.RecordSave("handleSetImageBackground");
		}

		private void handleClearBackground(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleClearBackground();
			UserAction.RecordSave("handleClearBackground");
		}

		/// <summary>
		/// Uses the same record-wrapped pattern for marking the active page as the standard page.
		/// </summary>
		private void handleSetStandardPage(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleSetStandardPage();
			UserAction.RecordSave("handleSetStandardPage");
		}

		private void handleClearStandardPage(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleClearStandardPage();
			UserAction.RecordSave("handleClearStandardPage");
		}

		private void handleCopyPage(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleCopyPage();
			UserAction.RecordSave("handleCopyPage");
		}

		/// <summary>
		/// Deleting a page is recorded like every other page action, so it appears in the action
		/// log under this name.
		/// </summary>
		private void handleDeletePage(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandleDeletePage();
			UserAction.RecordSave("handleDeletePage");
		}

		/// <summary>
		/// Printing goes through the same recording wrapper, so it too is logged as a user action.
		/// </summary>
		private void handlePrintPage(object sender, EventArgs e)
		{
			if (KMDCreate.GetActivePage() == null) return;
			UserAction.RecordInit();
			HandlePrintPage();
			UserAction.RecordSave("handlePrintPage");
		}
	}
}
