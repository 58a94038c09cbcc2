/*
 * A WinForms editor built entirely in code: a word box and list on the left; a type choice, six
 * form boxes and an auxiliary-verb choice on the right; and buttons that save, delete or fill the
 * fields from Wiktionary. Each database action opens its own TXTDatabase on dbFile and closes it
 * again, so no connection outlives one call. ShowWord loads a word into the fields through
 * ShowVervoeg, and SaveWord reads them back into a Vervoeg. After every save or delete,
 * ChangeDatabase reloads the word list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WordDatabase
{
    /// <summary>
    /// Edits the forms of one word in the word database: pick or type a word, set its type and
    /// forms, "Opslaan" stores it. WordSelected is the word shown when the dialog closes.
    /// </summary>
    public class WoordvervoegenControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Types, TypeNames and the rows of FormNames are indexed by the position of typeCB's
        /// items, so the order of all three must stay in step.
        /// </summary>
        private static readonly edVervoegenType[] Types = { edVervoegenType.VERVOEGEN_ONBEKEND, edVervoegenType.VERVOEGEN_WW, edVervoegenType.VERVOEGEN_ZNW, edVervoegenType.vervoegenBvnw };
        private static readonly string[] TypeNames = { "Onbekend", "Werkwoord", "Zelfstandig naamwoord", "Bijvoeglijk naamwoord" };
        /// <summary>
        /// Each row holds the labels for one type in the field order OTT1, OTT2, OTT3, OVT, OTTT,
        /// VTT that ShowVervoeg and SaveWord use; an empty label hides that box.
        /// </summary>
        private static readonly string[][] FormNames =
        {
            new[] { "Vorm 1", "Vorm 2", "Vorm 3", "Vorm 4", "Vorm 5", "Vorm 6" },
            new[] { "Ik (ott)", "Jij (ott)", "Wij (ott)", "Verleden tijd", "Hij (ott)", "Voltooid deelwoord" },
            new[] { "Meervoud", "Verkleinwoord", "Verkleinwoord mv.", "", "", "" },
            new[] { "Verbogen", "Onverbogen", "Vergrotende trap", "Overtreffende trap", "Overtreffend verbogen", "" }
        };
        /// <summary>
        /// Positions match the helpCB items Geen, Hebben, Zijn, so an index and a code convert both
        /// ways.
        /// </summary>
        private static readonly char[] HelpCodes = { '0', 'H', 'Z' };

        private readonly string dbFile;
        private readonly TextBox wordTB = new TextBox();
        private readonly ListBox wordsLB = new ListBox();
        private readonly ComboBox typeCB = new ComboBox();
        private readonly ComboBox helpCB = new ComboBox();
        private readonly Label helpLbl = new Label();
        private readonly Label[] formLbls = new Label[6];
        private readonly TextBox[] formTBs = new TextBox[6];
        private readonly Label statusLbl = new Label();
        /// <summary>
        /// True while ShowVervoeg sets the list selection itself, so the list's
        /// SelectedIndexChanged handler does not load that word a second time.
        /// </summary>
        private bool showing;

        #endregion

        #region Constructor

        public WoordvervoegenControl(string wordArg, string dbFileArg)
        {
            dbFile = dbFileArg;
            Size = new Size(560, 300);

            wordTB.SetBounds(0, 0, 180, 21);
            wordsLB.SetBounds(0, 26, 180, 270);
            wordsLB.IntegralHeight = false;
            wordsLB.SelectedIndexChanged += (s, e) => { if (!showing && wordsLB.SelectedItem != null) ShowWord((string)wordsLB.SelectedItem); };
            Controls.Add(wordTB);
            Controls.Add(wordsLB);

            AddLabel("Woordsoort", 0);
            typeCB.DropDownStyle = ComboBoxStyle.DropDownList;
            typeCB.Items.AddRange(TypeNames);
            typeCB.SetBounds(340, 0, 215, 21);
            // Changing the type only relabels and hides boxes; text already typed is kept and
            // saved.
            typeCB.SelectedIndexChanged += (s, e) => UpdateLabels();
            Controls.Add(typeCB);
            for (int i = 0; i < 6; i++)
            {
                // Rows sit 28 pixels apart below the type row, at tops 28 to 168 for i 0 to 5.
                formLbls[i] = AddLabel(string.Empty, 28 * (i + 1));
                formTBs[i] = new TextBox();
                formTBs[i].SetBounds(340, 28 * (i + 1), 215, 21);
                Controls.Add(formTBs[i]);
            }
            helpLbl.Text = "Hulpwerkwoord";
            helpLbl.SetBounds(190, 199, 145, 21);
            Controls.Add(helpLbl);
            helpCB.DropDownStyle = ComboBoxStyle.DropDownList;
            helpCB.Items.AddRange(new object[] { "Geen", "Hebben", "Zijn" });
            helpCB.SetBounds(340, 196, 215, 21);
            Controls.Add(helpCB);

            AddButton("Opslaan", 190, (s, e) => SaveWord());
            AddButton("Verwijderen", 310, (s, e) => DeleteWord());
            AddButton("Wiktionary", 430, (s, e) => LookUpWiktionary());
            statusLbl.SetBounds(190, 262, 365, 34);
            Controls.Add(statusLbl);

            // The list is filled before the first word is shown, so ShowVervoeg can select that
            // word in it.
            LoadWords();
            ShowWord(wordArg ?? string.Empty);
        }

        #endregion

        #region Properties

        public string WordSelected
        {
            get { return wordTB.Text.Trim(); }
        }

        #endregion

        #region Layout helpers

        private Label AddLabel(string textArg, int topArg)
        {
            Label label = new Label { Text = textArg };
            label.SetBounds(190, topArg + 3, 145, 21);
            Controls.Add(label);
            return label;
        }

        private void AddButton(string textArg, int leftArg, EventHandler clickArg)
        {
            Button button = new Button { Text = textArg };
            button.SetBounds(leftArg, 230, 110, 26);
            button.Click += clickArg;
            Controls.Add(button);
        }

        private void UpdateLabels()
        {
            // SelectedIndex is -1 before anything is chosen; clamping to 0 treats that as
            // Onbekend.
            int type = Math.Max(0, typeCB.SelectedIndex);
            for (int i = 0; i < 6; i++)
            {
                formLbls[i].Text = FormNames[type][i];
                formLbls[i].Visible = formTBs[i].Visible = FormNames[type][i].Length > 0;
            }
            // The auxiliary-verb row is visible only for verbs.
            helpLbl.Visible = helpCB.Visible = Types[type] == edVervoegenType.VERVOEGEN_WW;
        }

        #endregion

        #region Database

        private void LoadWords()
        {
            TXTDatabase db = new TXTDatabase(dbFile);
            try
            {
                db.Open();
                wordsLB.BeginUpdate();
                wordsLB.Items.Clear();
                foreach (string word in db.GetAllWords())
                    wordsLB.Items.Add(word);
                wordsLB.EndUpdate();
            }
            catch (Exception ex)
            {
                // A read failure is reported in the status label instead of being thrown, and the
                // database is closed either way.
                statusLbl.Text = "Woordenbestand niet te lezen: " + ex.Message;
            }
            finally
            {
                db.close();
            }
        }

        private void ShowWord(string wordArg)
        {
            // If Open fails, this Vervoeg holding only the word is shown. Once GetVervoeg has
            // started, its out value replaces this object even when the query then fails.
            Vervoeg vervoeg = new Vervoeg { Woord = wordArg };
            TXTDatabase db = new TXTDatabase(dbFile);
            try
            {
                db.Open();
                // A word missing from the database is shown with empty forms and reported as new.
                statusLbl.Text = db.GetVervoeg(wordArg, out vervoeg) < 0 ? "Nieuw woord." : string.Empty;
            }
            catch (Exception ex)
            {
                statusLbl.Text = "Woordenbestand niet te lezen: " + ex.Message;
            }
            finally
            {
                db.close();
            }
            ShowVervoeg(vervoeg);
        }

        private void ShowVervoeg(Vervoeg vervoegArg)
        {
            wordTB.Text = vervoegArg.Woord;
            // Array.IndexOf gives -1 for a type not in Types, which the clamp shows as Onbekend.
            typeCB.SelectedIndex = Math.Max(0, Array.IndexOf(Types, vervoegArg.Type));
            string[] forms = { vervoegArg.OTT1, vervoegArg.OTT2, vervoegArg.OTT3, vervoegArg.OVT, vervoegArg.OTTT, vervoegArg.VTT };
            for (int i = 0; i < 6; i++)
                formTBs[i].Text = forms[i] ?? string.Empty;
            // A HELP of the null character (from an empty column) is not in HelpCodes and shows as
            // Geen.
            helpCB.SelectedIndex = Math.Max(0, Array.IndexOf(HelpCodes, vervoegArg.HELP));
            showing = true;
            // FindStringExact gives -1 for a word not in the list, which clears the selection;
            // showing keeps the resulting event from calling ShowWord again.
            wordsLB.SelectedIndex = wordsLB.FindStringExact(vervoegArg.Woord);
            showing = false;
            // Setting typeCB's index already relabels when the index changes; this call covers the
            // case where it stays the same.
            UpdateLabels();
        }

        private void SaveWord()
        {
            // An empty word box saves nothing and shows no message.
            if (WordSelected.Length == 0)
                return;
            // Fields not on the form keep their defaults, so IPA1 to IPA3 and scheid are saved as
            // empty text, replacing what the row held.
            Vervoeg vervoeg = new Vervoeg
            {
                Woord = WordSelected,
                Type = Types[Math.Max(0, typeCB.SelectedIndex)],
                OTT1 = formTBs[0].Text.Trim(),
                OTT2 = formTBs[1].Text.Trim(),
                OTT3 = formTBs[2].Text.Trim(),
                OVT = formTBs[3].Text.Trim(),
                OTTT = formTBs[4].Text.Trim(),
                VTT = formTBs[5].Text.Trim(),
                HELP = HelpCodes[Math.Max(0, helpCB.SelectedIndex)]
            };
            // The message is set only when the change did not throw; by then ChangeDatabase has
            // already reloaded the list.
            if (ChangeDatabase(db => db.SaveVervoeg(vervoeg)))
                statusLbl.Text = "'" + vervoeg.Woord + "' opgeslagen.";
        }

        private void DeleteWord()
        {
            string word = WordSelected;
            // Nothing happens for an empty word or for any answer other than Yes.
            if (word.Length == 0 || MessageBox.Show("Woord '" + word + "' verwijderen?", "Woord verwijderen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The word is then shown again as a new word with empty forms, since every row
            // matching it ignoring case was removed.
            if (ChangeDatabase(db => db.DeleteWord(word)))
                ShowWord(word);
        }

        /// <summary>
        /// Runs one change on a fresh connection and returns whether it completed without an
        /// exception. The finally block closes the database and reloads the list even after a
        /// failure, and a failing reload replaces the status message with its own.
        /// </summary>
        private bool ChangeDatabase(Action<TXTDatabase> changeArg)
        {
            TXTDatabase db = new TXTDatabase(dbFile);
            try
            {
                db.Open();
                changeArg(db);
                return true;
            }
            catch (Exception ex)
            {
                statusLbl.Text = "Opslaan mislukt: " + ex.Message;
                return false;
            }
            finally
            {
                db.close();
                LoadWords();
            }
        }

        /// <summary>
        /// Fills the fields from nl.wiktionary.org; nothing is stored until "Opslaan".
        /// </summary>
        private void LookUpWiktionary()
        {
            Vervoeg vervoeg;
            Cursor = Cursors.WaitCursor;
            bool found = Wiktionary.FindType(WordSelected, out vervoeg);
            Cursor = Cursors.Default;
            // A result whose Woord is empty counts as not found, and the fields are left
            // unchanged.
            if (found && !string.IsNullOrEmpty(vervoeg.Woord))
            {
                ShowVervoeg(vervoeg);
                statusLbl.Text = "Gevonden op Wiktionary; controleer en sla op.";
            }
            else
                statusLbl.Text = "Niet gevonden op Wiktionary.";
        }

        #endregion
    }
}
