/*
 * Lets the user browse and search a Dutch-named symbol list held by the core object, preview the
 * chosen symbol's image and drag it out. Selecting a category tree node or changing the search box
 * rebuilds NederlandsGroup, the filtered and name-sorted list that TreeText displays. TreeText's
 * selected index is used as an index into that same list, so the list and the binding must be
 * replaced together. Selecting a row or pressing a letter key calls ShowImage, which records
 * SelectedItem and loads its image. A left click on the image then drags SelectedItem out, and
 * Cancel clears it.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using DataObject = System.Windows.DataObject;
using DataFormats = System.Windows.DataFormats;
using DragDrop = System.Windows.DragDrop;
using ListView = System.Windows.Controls.ListView;
using ListViewItem = System.Windows.Controls.ListViewItem;

namespace dalrebex
{
    /// <summary>
    /// Interaction logic for DALREBEXControl.xaml
    /// </summary>
    public partial class DALREBEXControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Supplied by the constructor. It provides the full Nederlands list, the catNLUS category
        /// mapping and the image loading used below.
        /// </summary>
        public N2YCore dalrebexCore;
        /// <summary>
        /// Current filtered list bound to TreeText. It is null until the first tree selection or
        /// search, which is why the key and image handlers check it.
        /// </summary>
        List<NLDB> NederlandsGroup;
        /// <summary>
        /// Set by ShowImage to the row being previewed and read by the image drag. Null means there
        /// is nothing to drag.
        /// </summary>
        public NLDB SelectedItem = null;
        public System.EventHandler SelectedNLDBItem;
        public DALREBEXControl(N2YCore coreArg)
        {                       
            InitializeComponent();
            dalrebexCore = coreArg;

            // Focus starts in the search box so that typing filters the list at once.
            TextSearch.Focus();
        }
        /// <summary>
        /// Rebinds TreeText to the current NederlandsGroup. ItemsSource is cleared before
        /// Items.Clear because WPF throws when Items is modified while ItemsSource is set, and
        /// rebinding from null forces the view to rebuild.
        /// </summary>
        void GetOutZip(bool updatePicListArg)
        {
            TreeText.ItemsSource = null;
            TreeText.Items.Clear();
            TreeText.ItemsSource = NederlandsGroup;            
        }
        /// <summary>
        /// A child node filters entries by exact SubName match against its header. A top-level node
        /// instead looks up its Dutch header in catNLUS, comparing in lowercase, and filters by
        /// that row's US_parent. For example, a header Abc matches a row whose NL_parent is abc and
        /// takes that row's US_parent.
        /// </summary>
        private void TreeCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeView tv = sender as TreeView;
            TreeViewItem tvi = (TreeViewItem)tv.SelectedItem;
            // The parent's type distinguishes a child node, whose parent is a TreeViewItem, from a
            // top-level node, whose parent is the TreeView itself.
            if (tvi.Parent.GetType() == typeof(System.Windows.Controls.TreeViewItem))
            {
                TreeViewItem parent = (TreeViewItem)tvi.Parent;
                string ItemNL = tvi.Header.ToString();
                string ItemNL_parent = parent.Header.ToString();
                NederlandsGroup = new List<NLDB>();

                foreach (NLDB list in dalrebexCore.Nederlands)
                {
                    if (list.SubName == ItemNL)
                    {
                        NederlandsGroup.Add(list);
                    }
                }
                if (NederlandsGroup.Count > 0)
                {
                    // Sorting by name_NL keeps the list in alphabetical order, which the
                    // letter-key jump in TreeText_KeyDown relies on when it picks the first match.
                    NederlandsGroup.Sort(delegate (NLDB x, NLDB y)
                    {
                        return x.name_NL.CompareTo(y.name_NL);
                    });
                    GetOutZip(true);
                }
            }
            else
            if (tvi.Parent.GetType() == typeof(System.Windows.Controls.TreeView))
            {
                if (tvi.GetType() == typeof(System.Windows.Controls.TreeViewItem))
                {
                    string ItemNL_parent = tvi.Header.ToString();
                    NederlandsGroup = new List<NLDB>();
                    int indexParent = dalrebexCore.catNLUS.FindIndex(x => x.NL_parent.ToLower() == ItemNL_parent.ToLower());
                    string parentUS = dalrebexCore.catNLUS[indexParent].US_parent;
                    foreach (NLDB list in dalrebexCore.Nederlands)
                    {
                        if (list.USparent == parentUS)
                        {
                            NederlandsGroup.Add(list);
                        }
                    }
                    if (NederlandsGroup.Count > 0)
                    {
                        NederlandsGroup.Sort(delegate (NLDB x, NLDB y)
                        {
                            return x.name_NL.CompareTo(y.name_NL);
                        });
                        GetOutZip(true);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the list on every keystroke. ComboBoxSearch index 0 keeps names that start with
        /// the text, and any other index keeps names that contain it. Both tests are
        /// case-sensitive, so ka matches kat but not Kat, and empty text matches every entry. With
        /// no matches, the list stays empty because ItemsSource was already cleared.
        /// </summary>
        private void TextSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            string findContains = TextSearch.Text;
            string findStartsWith = TextSearch.Text;
            TreeText.ItemsSource = null;
            TreeText.Items.Clear();
            if (ComboBoxSearch.SelectedIndex == 0)
                NederlandsGroup = dalrebexCore.Nederlands.FindAll(x => x.name_NL.StartsWith(findStartsWith));
            else NederlandsGroup = dalrebexCore.Nederlands.FindAll(x => x.name_NL.Contains(findContains));
            if (NederlandsGroup.Count > 0) {
                NederlandsGroup.Sort(delegate (NLDB x, NLDB y)
                {
                    return x.name_NL.CompareTo(y.name_NL);
                });
                TreeText.ItemsSource = NederlandsGroup;
            }            
        }
        private void TreeText_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// Resets SelectedItem first so an unusable index leaves nothing selected, then builds the
        /// image path. With filePath a\b and fileName c, the path is png\a\b\c.hires.png, or
        /// low\a\b\c.hires.png when Low is true. Any exception is swallowed, which leaves the
        /// previous image on screen.
        /// </summary>
        void ShowImage(int index,bool Low)
        {
            SelectedItem = null;
            try
            {
                if (index >= 0 && NederlandsGroup != null)
                {
                    if (NederlandsGroup.Count >= index)
                    {
                        SelectedItem = NederlandsGroup[index];
                        string path = "png\\" + SelectedItem.filePath + "\\" + SelectedItem.fileName + ".hires.png";
                        if (Low)
                            path = "low\\" + SelectedItem.filePath + "\\" + SelectedItem.fileName + ".hires.png";
                        ImageToon.Source = dalrebexCore.getImage(path);
                    }    
                }
            }
            catch { }
        }
        /// <summary>
        /// Encodes the image as BMP into memory and copies it into a GDI+ bitmap. The copy is
        /// needed because a Bitmap built from a stream needs that stream for its whole lifetime,
        /// and the using block disposes the stream on return.
        /// </summary>
        System.Drawing.Bitmap BitmapImage2Bitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);

                return new System.Drawing.Bitmap(bitmap);
            }
        }
        
        private void TreeText_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 while the list is rebound or cleared, so no image is loaded
            // then.
            if (TreeText.SelectedIndex >= 0)
                ShowImage(TreeText.SelectedIndex,false);
        }

        /// <summary>
        /// A letter key jumps to the first entry whose name starts with that letter, ignoring case
        /// under nl-NL rules; Key.ToString gives the single capital letter, such as A.
        /// ScrollIntoView runs first so the row's container exists before ContainerFromIndex asks
        /// for it. The container can still be null, so focus moves only when one is found.
        /// </summary>
        private void TreeText_KeyDown(object sender, KeyEventArgs e)
        {
            if (NederlandsGroup != null)
            {                
                if (e.Key >= Key.A && e.Key <= Key.Z)
                {
                    string StrKey = e.Key.ToString();
                    CultureInfo ci = new CultureInfo("nl-NL");
                    int index;
                    index = NederlandsGroup.FindIndex(x => x.name_NL.StartsWith(StrKey, true, ci));

                    // Setting the index also raises SelectionChanged, which shows the image. When
                    // no entry matches, -1 clears the selection, and the ShowImage call below
                    // leaves SelectedItem null.
                    this.TreeText.SelectedIndex = index;

                    if (index >= 0)
                    {                        
                        this.TreeText.ScrollIntoView(TreeText.SelectedItem);
                        ListViewItem lvi = TreeText.ItemContainerGenerator.ContainerFromIndex(index) as ListViewItem;
                        if (lvi != null)
                        {
                            lvi.Focus();
                        }                        
                    }
                    ShowImage(TreeText.SelectedIndex,false);
                }
                if (e.Key == Key.Return)
                {

                }
            }
        }
        private void TextSearch_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Up and Down move the list selection while the caret stays in the search box. Up stops at
        /// index 0 so it never clears the selection. The event isn't marked handled, so the text
        /// box still receives these keys.
        /// </summary>
        private void TextSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox b = sender as TextBox;
            switch (e.Key)
            {
                case Key.Down :
                    {
                        TreeText.SelectedIndex++;
                        break;
                    }
                case Key.Up :
                    {
                        if (this.TreeText.SelectedIndex > 0)
                            TreeText.SelectedIndex--;
                        break;
                    }
                case Key.Return :
                    {
                        break;
                    }
            }
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
        }
        
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the item means a later click on the image starts no drag until another row
            // is shown.
            SelectedItem = null;
        }
        /// <summary>
        /// Starts a copy drag carrying the selected entry under the Serializable format, so a drop
        /// target must ask for that format to get the NLDB object back. DoDragDrop returns only
        /// when the drag ends.
        /// </summary>
        private void ImageToon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedItem != null)
            {
                DataObject data = new DataObject(DataFormats.Serializable, SelectedItem);
                DragDrop.DoDragDrop((DependencyObject)e.Source, data, System.Windows.DragDropEffects.Copy);
            }
        }

        private void ImageToon_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void ImageToon2_Drop(object sender, DragEventArgs e)
        {
        }
    }
}
