/*
 * Lets the user choose a symbol in PolySim's chooser dialog and renders it into a PNG in the temp
 * folder, returning the file path and the symbol name. PickSymbol checks the registration and the
 * database count, runs the chooser, opens the chosen database, reads the symbol's name and hands a
 * SymbolParams to Render. That SymbolParams carries the selection, the database handle and the
 * drawing rectangle from step to step. Each failure except a cancelled chooser goes through Fail,
 * so callers see only a bool.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SymbolPicker
{
    /// <summary>
    /// Picks a symbol from the Handicom Polysym databases through PolySim (polysym32.dll) and renders it
    /// to a PNG file. Needs a Polysym licence (software or dongle) and an installed database.
    /// </summary>
    public class SymbolPickerV2
    {
        private const string C_STR_CAPTION = "Symbool uit database";
        private const int C_INT_IMAGE_SIZE = 480;

        #region Pick
        /// <summary>
        /// Shows Polysym's symbol chooser and renders the chosen symbol to a PNG in the temp folder.
        /// Returns false, after telling the user why, without a licence, without databases or when the
        /// symbol cannot be drawn; cancelling the chooser also returns false.
        /// </summary>
        public bool PickSymbol(out string imageFileArg, out string nameArg)
        {
            // Both out values stay null on every false return and are set only after a successful
            // render.
            imageFileArg = null;
            nameArg = null;
            try
            {
                // Its return value is ignored; the check below reads PolySim.TypeRegistration
                // instead.
                PolySim.IsLicentiePolysym();
                if (PolySim.TypeRegistration == PolySim.RegType.Geen_Reg)
                    return Fail("Er is geen licentie voor de Handicom Polysym symbolen gevonden.\nSymbolen uit de database kunnen niet worden toegevoegd.");
                // A zero or negative count both mean no usable database.
                if (PolySim.GetDBInfo(0, 0) <= 0)
                    return Fail("Er zijn geen Handicom Polysym symbolendatabases geïnstalleerd.");

                PolySim.InitDatabaseLanguage((short)PolySim.Hollands);
                SymbolParams symbol = new SymbolParams(0, 0, 0);
                // The buffer's capacity is the same selectCount passed as its length, so the
                // chooser cannot be told it has more room than exists.
                StringBuilder text = new StringBuilder(symbol.selectCount);
                // Any result other than S_OK is taken as a cancel and returns false without a
                // message.
                if (PolySim.SelectSymbol(ref symbol.selectID, ref symbol.selectCC, ref symbol.selectSynNr, text, symbol.selectCount) != PolySim.S_OK)
                    return false;
                symbol.selectTxt = text.ToString();

                if (PolySim.OpenDatabase(symbol.selectID, ref symbol.databasePtr) != PolySim.S_OK)
                    return Fail("De symbolendatabase kon niet worden geopend.");
                try
                {
                    StringBuilder name = new StringBuilder(PolySim.DBNameLen);
                    PolySim.GetName(symbol.databasePtr, symbol.selectCC, symbol.selectSynNr, name, name.Capacity);
                    // Falls back to the chooser's text when GetName leaves the buffer empty.
                    symbol.nameTxt = name.Length > 0 ? name.ToString() : symbol.selectTxt;
                    // The name depends only on the selection, so picking the same symbol again
                    // overwrites the same file.
                    string file = Path.Combine(Path.GetTempPath(), string.Format("Polysym_{0}_{1}_{2}.png", symbol.selectID, symbol.selectCC, symbol.selectSynNr));
                    if (!Render(symbol, file))
                        return Fail("Het symbool '" + symbol.nameTxt + "' kon niet worden getekend.");
                    imageFileArg = file;
                    nameArg = symbol.nameTxt;
                    return true;
                }
                finally
                {
                    // Runs on success, on a Fail return and when Render throws, so the handle
                    // opened above is always closed.
                    PolySim.CloseDatabase(symbol.databasePtr);
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // Only a missing library or entry point is caught here; other exceptions reach the
                // caller.
                return Fail("Handicom Polysym (polysym32.dll) is niet geïnstalleerd.");
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Draws the symbol on a white bitmap in its own width:height ratio and saves it as PNG.
        /// </summary>
        private static bool Render(SymbolParams symbolArg, string fileArg)
        {
            // A failed ratio query or a ratio of zero or less falls back to 1, giving a square
            // image.
            if (PolySim.GetWHRatio(symbolArg.databasePtr, symbolArg.selectCC, symbolArg.selectSynNr, ref symbolArg.ratioResult) != PolySim.S_OK || symbolArg.ratioResult <= 0)
                symbolArg.ratioResult = 1.0f;
            // The longer side is C_INT_IMAGE_SIZE: ratio 2.0 gives 480x240 and 0.5 gives 240x480;
            // for ratio 1000, 480/1000 truncates to 0, so Math.Max keeps it at 1.
            symbolArg.myRect = symbolArg.ratioResult >= 1.0f
                ? new Rectangle(0, 0, C_INT_IMAGE_SIZE, Math.Max(1, (int)(C_INT_IMAGE_SIZE / symbolArg.ratioResult)))
                : new Rectangle(0, 0, Math.Max(1, (int)(C_INT_IMAGE_SIZE * symbolArg.ratioResult)), C_INT_IMAGE_SIZE);
            using (Bitmap bitmap = new Bitmap(symbolArg.myRect.Width, symbolArg.myRect.Height))
            {
                uint result;
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // PolySim draws through a GDI device context, which must be released before
                    // the Graphics is used or disposed.
                    IntPtr dc = graphics.GetHdc();
                    try
                    {
                        result = PolySim.Draw(symbolArg.databasePtr, dc, symbolArg.myRect, symbolArg.selectCC, symbolArg.selectSynNr, (uint)PolySim.DRAW_STRETCHED);
                    }
                    finally
                    {
                        graphics.ReleaseHdc(dc);
                    }
                }
                // On failure the bitmap is disposed unsaved, so no file is written.
                if (result != PolySim.S_OK)
                    return false;
                bitmap.Save(fileArg, ImageFormat.Png);
            }
            return true;
        }

        private static bool Fail(string messageArg)
        {
            MessageBox.Show(messageArg, C_STR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
        #endregion
    }
}
