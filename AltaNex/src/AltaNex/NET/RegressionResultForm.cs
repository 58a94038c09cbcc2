/*
 * Shows a plain-text report of a failed regression run. ShowResult reads the expected folder from
 * UserAction.RegressionSet, the result folder from KMDCreate.ProjectDirectory and the four
 * difference lists that FileActions keeps. It must be called after a comparison has filled those
 * lists; the form only reads them and writes the report into a read-only monospace box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AltaNex.NET
{
    /// <summary>
    /// Shows the differences FileActions.CompareDirectories found between the regression set and
    /// the replayed working copy (UserAction.CheckRegression).
    /// </summary>
    public class RegressionResultForm : Form
    {
        private readonly TextBox resultTB;

        public RegressionResultForm()
        {
            Text = "Regressie resultaat";
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterScreen;
            // A monospace font without word wrap keeps each path on its own aligned line, with
            // horizontal scrolling for long ones.
            resultTB = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
            resultTB.SetBounds(8, 8, 624, 368);
            resultTB.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Button closeBtn = new Button { Text = "Sluiten", Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            closeBtn.SetBounds(552, 386, 80, 26);
            closeBtn.Click += (s, e) => Close();
            Controls.Add(resultTB);
            Controls.Add(closeBtn);
            // Escape closes the form through the same button.
            CancelButton = closeBtn;
        }

        public void ShowResult()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Regressie mislukt.");
            sb.AppendLine("Verwacht: " + UserAction.RegressionSet);
            sb.AppendLine("Resultaat: " + KMDCreate.ProjectDirectory);
            AppendList(sb, "Ontbrekende of extra bestanden", FileActions.CompareUnmatchedFiles);
            AppendList(sb, "Bestanden met een andere grootte", FileActions.CompareUnmatchedSizeFiles);
            AppendList(sb, "Bestanden met een andere inhoud (CRC)", FileActions.CompareUnmatchedCrcFiles);
            AppendList(sb, "Ontbrekende of extra mappen", FileActions.CompareUnmatchedDirectories);
            resultTB.Text = sb.ToString();
            // The caret goes to the start, so the box opens at the top without its text selected.
            resultTB.Select(0, 0);
        }

        private static void AppendList(StringBuilder sbArg, string titleArg, List<string> itemsArg)
        {
            // A null list counts as zero, so its heading is still written with "(0)".
            int count = itemsArg == null ? 0 : itemsArg.Count;
            sbArg.AppendLine();
            sbArg.AppendLine(titleArg + " (" + count + "):");
            if (count > 0)
                foreach (string item in itemsArg)
                    sbArg.AppendLine("  " + item);
        }
    }
}
