/*
 * Keeps themes in a dictionary keyed by name and exposes them to XmlSerializer as a flat Theme
 * array, rebuilding the keys from each theme's own name when read back. Themes are added by
 * capturing a cell's look, which issues a new GUID each time, or by storing a Theme object as
 * given. Lookups return the stored instance, not a copy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace AltaNex.NET
{
    [XmlRoot("Themes")]
    public sealed class Themes
    {
        private Dictionary<string, Theme> _themes = null;

        public Themes()
        {
            _themes = new Dictionary<string, Theme>();
        }
        // 'Required for serialization
        [XmlElement("Theme")]
        public Theme[] ThemeList
        {
            get
            {
                int i = 0;
                int iSize = _themes.Count;
                Theme[] themes = new Theme[iSize];
                foreach (Theme oTheme in _themes.Values)
                {
                    themes[i] = oTheme;
                    i++;
                }
                return themes;
            }
            set
            {
                // A null array leaves the current themes untouched; otherwise old entries are
                // cleared and each theme is keyed by its themeName, so of two themes with the same
                // name the later one wins.
                if (value == null)
                    return;
                _themes.Clear();
                Theme[] themes = (Theme[])value;
                int iSize = themes.Length;
                for (int i = 0; i < iSize; i++)
                {
                    _themes[themes[i].themeName] = themes[i];
                }
            }
        }
        public bool IsValidTheme(string nameArg)
        {
            bool valid = false;
            if (!string.IsNullOrEmpty(nameArg) && _themes.ContainsKey(nameArg))
                valid = true;
            return valid;
        }
        public void AddTheme(string themeNameArg, DataStructure.Cell cellArg)
        {
            Theme theme;
            // An existing theme is refilled in place and keeps its original template; only a new
            // one gets the name as template. Each call issues a fresh GUID, so AddTheme("Red",
            // cell) twice keeps template Red but changes FullName.
            if (_themes.ContainsKey(themeNameArg))
                theme = _themes[themeNameArg];
            else
            {
                theme = new Theme();
                theme.themeName = themeNameArg;
                theme.themeTemplate = themeNameArg;//first iteration, templateName = themeName
            }
            theme.FillFromCell(cellArg);
            theme.themeGUID = System.Guid.NewGuid().ToString();
            _themes[themeNameArg] = theme;
        }
        public void AddTheme(string themeNameArg, Theme themeArg)
        {
            // Keys by the argument, not themeArg.themeName; if they differ, ThemeNames and a round
            // trip through ThemeList use the theme's own name.
            _themes[themeNameArg] = themeArg;
        }
        public void DeleteTheme(string themeNameArg)
        {
            if (_themes.ContainsKey(themeNameArg))
                _themes.Remove(themeNameArg);
        }

        public Theme GetTheme(string nameArg)
        {
            Theme theme = null;
            if (!string.IsNullOrEmpty(nameArg) && _themes.ContainsKey(nameArg))
                theme = _themes[nameArg];
            return theme;
        }
        public string GetFirstThemeName()
        {
            string themeName = string.Empty;
            // Returns an empty string when there are no themes, otherwise whichever key the
            // dictionary enumerates first.
            if (_themes.Count > 0)
                themeName = _themes.Keys.First();
            return themeName;
        }
        public List<string> ThemeNames()
        {
            List<string> names = new List<string>();
            foreach (Theme theme in _themes.Values)
                names.Add(theme.themeName);
            return names;
        }
        public void RemoveTheme(string themeNameArg)
        {
            if (_themes.ContainsKey(themeNameArg))
                _themes.Remove(themeNameArg);
        }
        public void SavePageThemesToDisk(DataStructure.Page pageArg, string fileNameArg)
        {
            Themes pageThemes = new Themes();
            foreach (DataStructure.Cell cell in pageArg.Cells)
            {
                // Unknown theme names are skipped, and the second check adds each theme once
                // however many cells use it; the stored instances are shared, not copied.
                if (IsValidTheme(cell.ThemeName) && !pageThemes.IsValidTheme(cell.ThemeName))
                    pageThemes.AddTheme(cell.ThemeName, GetTheme(cell.ThemeName));
            }
            DataStructure.XML.Serialize<Themes>(fileNameArg, pageThemes);

        }
        public void SaveThemesToDisk(string fileNameArg)
        {
            DataStructure.XML.Serialize<Themes>(fileNameArg, this);

        }
    }
}
