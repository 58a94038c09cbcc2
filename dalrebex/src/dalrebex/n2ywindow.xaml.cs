/*
 * Dialog for picking a symbol from an N2YCore, built from a tree of Dutch categories, a search
 * box, a result list and a preview image. Selecting a tree node or typing in the search box fills
 * NederlandsGroup, sorted by Dutch name, and binds it to the list. Selecting a row loads its image
 * and sets SelectedItem. OK and Cancel only hide the window, so the caller reads SelectedItem
 * after Launch returns and can show the same window again.
 */
using dalrebex.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls;
using Rebex.IO.Compression;

namespace dalrebex
{
    public partial class N2YWindow : MetroWindow
    {
        public N2YCore n2yCore;

        // search result
        List<NLDB> NederlandsGroup;
        /// <summary>
        /// Result for the caller. It is set whenever a list row is previewed and cleared by Cancel
        /// or by an empty selection.
        /// </summary>
        public NLDB SelectedItem = null;

        /// <summary>
        /// Launch copies this into the search box before showing the dialog.
        /// </summary>
        public String SearchText = null;

        /// <summary>
        /// Parameterless construction only warns and closes, without calling InitializeComponent;
        /// the window has to be built with an N2YCore.
        /// </summary>
        public N2YWindow()
        {
            System.Windows.MessageBox.Show("Gebruik brasarel.exe", "Geen geldige.exe", MessageBoxButton.OK, MessageBoxImage.Warning);
            Close();
        }

        public N2YWindow(N2YCore coreArg)
        {
            InitializeComponent();

            n2yCore = coreArg;
            LoadTreeCategories();
            
            // zoek of bepaalde gesproken term
            if(SearchText != null)
                TextSearch.Text = SearchText;

            TextSearch.Focus();
        }

        /// <summary>
        /// Shows the window modally. Because OK and Cancel call Hide rather than Close, ShowDialog
        /// returns while the window stays reusable.
        /// </summary>
        public Boolean? Launch()
        {
            if (SearchText != null)
                TextSearch.Text = SearchText;
            return ShowDialog();
        }

        /// <summary>
        /// Adds one expanded node per category, with its Dutch subcategories as collapsed children.
        /// The header text is what the selection handler later matches against.
        /// </summary>
        void LoadTreeCategories()
        {
            foreach (categorie cat in n2yCore.catNLUS)
            {
                // parents
                TreeViewItem item = new TreeViewItem();
                item.Header = cat.NL_parent;
                item.IsExpanded = true;

                // subparents
                foreach (String dir in cat.NL_sub)
                {
                    TreeViewItem item2 = new TreeViewItem();
                    item2.Header = dir;
                    item2.IsExpanded = false;
                    item.Items.Add(item2);

                }
                TreeCategories.Items.Add(item);
            }

            // event
            TreeCategories.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(TreeCategories_SelectedItemChanged);
        }

        /// <summary>
        /// ItemsSource is reset to null before Items.Clear, because Items cannot be cleared while
        /// the list is bound.
        /// </summary>
        private void GetOutZip(Boolean updatePicListArg)
        {
            TreeText.ItemsSource = null;
            TreeText.Items.Clear();
            TreeText.ItemsSource = NederlandsGroup;
            return;
        }


        /// <summary>
        /// A child node selects symbols whose SubName equals its header exactly. A top-level node
        /// maps its Dutch name back to US_parent and selects every symbol under that folder.
        /// </summary>
        void TreeCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var tree = sender as TreeView;

            TreeViewItem trvitem = (TreeViewItem)tree.SelectedItem;
            if (trvitem.Parent.GetType() == typeof(TreeViewItem))
            {
                TreeViewItem parent = (TreeViewItem)trvitem.Parent;
                string item = trvitem.Header.ToString();
                string itemparent = parent.Header.ToString();
                NederlandsGroup = new List<NLDB>();
                foreach (NLDB cat in n2yCore.Nederlands)
                {
                    if (cat.SubName == item)
                    {
                        NederlandsGroup.Add(cat);
                    }
                }
                // When nothing matches, the list keeps showing the previous results.
                if (NederlandsGroup.Count > 0)
                {
                    NederlandsGroup.Sort(delegate(NLDB x, NLDB y) { return x.name_NL.CompareTo(y.name_NL); });
                    GetOutZip(true);
                }
            }
            else if (trvitem.Parent.GetType() == typeof(TreeView))
            {
                if (trvitem.GetType() == typeof(TreeViewItem))
                {
                    string ItemNL_parent = trvitem.Header.ToString();
                    NederlandsGroup = new List<NLDB>();
                    // Case-insensitive lookup of the clicked parent; if two parents share a Dutch
                    // name, the first one wins.
                    int index = n2yCore.catNLUS.FindIndex(x => x.NL_parent.ToLower() == ItemNL_parent.ToLower());
                    string USparent = n2yCore.catNLUS[index].US_parent;
                    foreach (NLDB cat in n2yCore.Nederlands)
                    {
                        if (cat.USparent == USparent)
                        {
                            NederlandsGroup.Add(cat);
                        }
                    }
                    if (NederlandsGroup.Count > 0)
                    {
                        NederlandsGroup.Sort(delegate(NLDB x, NLDB y) { return x.name_NL.CompareTo(y.name_NL); });
                        GetOutZip(true);
                    }
                }
            }
        }

        //  event Textchange search new query
        private void TextSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Mode 0 of ComboBoxSearch is a case-insensitive prefix match, and any other mode is a
            // case-sensitive substring match on name_NL. An empty box matches every symbol in both
            // modes.
            String searchText = TextSearch.Text;
            StringComparison strCmp = StringComparison.CurrentCultureIgnoreCase;
            TreeText.ItemsSource = null;
            TreeText.Items.Clear();
            if (ComboBoxSearch.SelectedIndex == 0)
                NederlandsGroup = n2yCore.Nederlands.FindAll(x => x.name_NL.StartsWith(searchText, strCmp));
            else
                NederlandsGroup = n2yCore.Nederlands.FindAll(x => x.name_NL.Contains(searchText));

            if (NederlandsGroup.Count > 0)
            {
                NederlandsGroup.Sort(delegate(NLDB x, NLDB y) { return x.name_NL.CompareTo(y.name_NL); });
                TreeText.ItemsSource = NederlandsGroup;
                // Preselecting the first row gives TextSearch_KeyDown a selected row to accept on
                // Enter.
                TreeText.SelectedIndex = 0;

            }
        }

        private void TreeText_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Resets SelectedItem, then sets it to the row at index and previews its image from the
        /// png folder, or from the low folder when Low is set. Exceptions are swallowed.
        /// </summary>
        private void ShowImage(int index, Boolean Low)
        {
            SelectedItem = null;
            try
            {
                if (index >= 0 && NederlandsGroup != null)
                {
                    if (NederlandsGroup.Count < index)
                        return;

                    SelectedItem = NederlandsGroup[index];
                    string name = @"png\" + SelectedItem.filePath + "\\" + SelectedItem.fileName + ".hires.png";
                    if (Low)
                        name = @"low\" + SelectedItem.filePath + "\\" + SelectedItem.fileName + ".hires.png";
                    ImageToon.Source = n2yCore.getImage(name);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-encodes the image as BMP into memory and copies the decoded bitmap, so the result no
        /// longer depends on the stream disposed at the end of the block.
        /// </summary>
        private System.Drawing.Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(outStream);
                return new System.Drawing.Bitmap(decoded);
            }
        }


        private void TreeText_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TreeText.SelectedIndex >= 0)
                ShowImage(TreeText.SelectedIndex, false);
            else
                SelectedItem = null;
        }

        private void TreeText_KeyDown(object sender, KeyEventArgs e)
        {
            if (NederlandsGroup != null)
            {
                // A letter key jumps to the first row whose Dutch name starts with that letter,
                // ignoring case under Dutch culture rules. No match sets the selection to -1.
                if (e.Key >= Key.A && e.Key <= Key.Z)
                {
                    String key = e.Key.ToString();
                    System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("nl-NL");
                    int foundIndex = NederlandsGroup.FindIndex(x => x.name_NL.StartsWith(key, true, ci));
                    TreeText.SelectedIndex = foundIndex;
                    if (foundIndex >= 0)
                    {
                        TreeText.ScrollIntoView(TreeText.SelectedItem);
                        // The row's container may not exist yet, hence the null check before
                        // focusing it.
                        ListViewItem listViewItem =
TreeText.ItemContainerGenerator.ContainerFromIndex(foundIndex) as ListViewItem;
                        if (listViewItem != null)
                        {
                            listViewItem.Focus();
                        }
                    }


                    ShowImage(TreeText.SelectedIndex, false);
                }

                if (e.Key == Key.Enter)
                {
                    ButtonOk_Click(this, null);
                }
            }
        }

        private void TextSearch_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter accepts only when a row is selected, so an empty result does not hide
                    // the dialog.
                    if (TreeText.Items != null)
                    {
                        if (TreeText.SelectedIndex >= 0)
                        {
                            ButtonOk_Click(this, null);
                        }
                    }

                    break;
            }
        }

        private void TextSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Arrow keys move the list selection while focus stays in the search box; Up stops at
            // the first row.
            switch (e.Key)
            {
                case Key.Down:
                    TreeText.SelectedIndex++;
                    break;
                case Key.Up:
                    if(TreeText.SelectedIndex >  0)
                        TreeText.SelectedIndex--;
                    break;
                case Key.Enter:
                    break;
            }
        }

        /// <summary>
        /// Hides rather than closes, leaving SelectedItem for the caller.
        /// </summary>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }
        
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            SelectedItem = null;
            Hide();
        }
        private void ImageToon_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
        }
    }
}
