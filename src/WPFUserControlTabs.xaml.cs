/*
 * Keeps a strip of WPF tabs in step with open Word documents, one tab per document, with the
 * Document object stored in the tab's Tag. Each tab header is a StackPanel whose children are, in
 * order, the file icon, a Label with the document name and, on the current tab only, a close
 * image. The host calls AddTabPage, SelectTabPage, ResetTabPage and CloseTabPage as documents
 * open, activate, change name and close. The context menu, close image, "new" image and header
 * double-click send work back to Word. Closing goes through Word and does not touch the tab; the
 * tab is removed only when the host calls CloseTabPage. The static MonitorList is a lock shared by
 * all close actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace WordAddinTabs
{
    /// <summary>
    /// WPFUserControlTabs.xaml 的交互逻辑
    /// </summary>
    public partial class WPFUserControlTabs : UserControl
    {
        /// <summary>
        /// Shell call that fills the SHFILEINFO it is given; with SHGFI_ICON the hIcon field
        /// receives an icon handle for the path.
        /// </summary>
        [DllImport("shell32")]
        private static extern IntPtr SHGetFileInfo(string pszPath, int dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
        /// <summary>
        /// Field order and the fixed string sizes must match the native structure the shell writes
        /// into, because the marshaller copies each string as an inline buffer of that many
        /// characters.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        /// <summary>
        /// GetAssociatedIcon ORs these flags together. SHGFI_LARGEICON is zero, so OR-ing it
        /// changes nothing, and large is what you get when SHGFI_SMALLICON is absent.
        /// </summary>
        public const uint SHGFI_ICON = 0x000000100;    // get icon
        public const uint SHGFI_LARGEICON = 0x000000000;    // get large icon
        public const uint SHGFI_SMALLICON = 0x000000001;    // get small icon

        /// <summary>
        /// Starts null and must be assigned before New, the new-tab image, header double-click or
        /// tab focus are used, since each of these dereferences it.
        /// </summary>
        public Microsoft.Office.Interop.Word.Application FWordApp = null;
        /// <summary>
        /// Base colour for every tab brush. Brushes are built from it when tabs and headers are
        /// created or reset, so changing it later does not recolour existing tabs until
        /// SetBackground or a selection change rebuilds them.
        /// </summary>
        public System.Windows.Media.Color FTabColor;

        public WPFUserControlTabs()
        {
            InitializeComponent();
        }

        public void SetBackground()
        {
            // Using the same start and end colour makes the gradient a flat fill; the 90 degree
            // angle matters only when the colours differ.
            this.WPFTabControl.Background = new LinearGradientBrush(this.FTabColor, this.FTabColor, 90);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag lets the next SelectTabPage call from the host move the selection.
            // CheckTabPage then brings the names and icons of tabs added before loading up to
            // date.
            FChangeTabItemByClickOnThis = false;
            this.CheckTabPage();
        }

        /// <summary>
        /// Wraps the handle returned by the shell in a System.Drawing.Icon. The result is the small
        /// associated icon of the path.
        /// </summary>
        private System.Drawing.Icon GetAssociatedIcon(string FileName)
        {
            SHFILEINFO FileInfo = new SHFILEINFO();
            SHGetFileInfo(FileName, 0, ref FileInfo, (uint)Marshal.SizeOf(FileInfo), SHGFI_ICON | SHGFI_SMALLICON);
            return System.Drawing.Icon.FromHandle(FileInfo.hIcon);
        }

        /// <summary>
        /// Puts the close image on the selected document tab only and strips it from all others. It
        /// depends on the header layout where index 2 exists only when a close image was added.
        /// Example: with tabs A, B and the "new" tab, selecting B removes A's image, adds one to B,
        /// and skips the "new" tab.
        /// </summary>
        private void AddCloseImgByTabSelected()
        {
            Image img;
            HeaderedContentControl hcc;
            StackPanel sp;

            foreach (TabItem ti in this.WPFTabControl.Items)
            {
                // Tabs without a document in Tag, such as the "new" tab from AddTabItemNew, have a
                // different header layout and are skipped.
                if (ti.Tag != null)
                {
                    hcc = ti.Header as HeaderedContentControl;
                    sp = (StackPanel)(hcc.Header);

                    if (ti.IsSelected == false)
                    {
                        // Removing index 2 and restoring the flat brush returns the header to its
                        // plain icon-plus-label form.
                        if (sp.Children.Count > 2)
                        {
                            sp.Children.RemoveAt(2);
                            sp.Background = new LinearGradientBrush(this.FTabColor, FTabColor, 90);
                        }
                    }
                    else
                    {
                        // The count check keeps repeated selection events from stacking a second
                        // close image.
                        if (sp.Children.Count <= 2)
                        { 
                            img = new Image();
                            img.Width = 16;
                            img.Height = 16;
                            img.Source = GetPngBitmapSource(Properties.Resources.x1);
                            img.MouseEnter += new MouseEventHandler(Image_MouseEnter);
                            img.MouseLeave += new MouseEventHandler(Image_MouseLeave);
                            img.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                            // The close image carries the tab's Document itself, so
                            // Image_MouseLeftButtonDown can close it without searching the tabs.
                            img.Tag = ti.Tag;
                            sp.Children.Add(img);
                            sp.Background = new LinearGradientBrush(System.Windows.Media.Colors.White, FTabColor, 90);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as AddCloseImgByTabSelected, but the close image follows the given document rather
        /// than the selected tab.
        /// </summary>
        private void AddCloseImgByDocActived(Document doc)
        {
            Image img;
            StackPanel sp;

            foreach (TabItem ti in this.WPFTabControl.Items)
            {
                if (ti.Tag != null)
                {
                    HeaderedContentControl hcc = ti.Header as HeaderedContentControl;

                    sp = (StackPanel)hcc.Header;

                    // Uses reference equality on the Document objects. A Tag that is not a
                    // Document becomes null through "as" and so differs from any non-null doc.
                    if ((ti.Tag as Document) != doc)
                    {
                        if (sp.Children.Count > 2)
                        {
                            sp.Children.RemoveAt(2);
                            sp.Background = new LinearGradientBrush(this.FTabColor, FTabColor, 90);
                        }
                    }
                    else
                    {
                        if (sp.Children.Count <= 2)
                        {
                            img = new Image();
                            img.Width = 16;
                            img.Height = 16;
                            img.Source = GetPngBitmapSource(Properties.Resources.x1);
                            img.MouseEnter += new MouseEventHandler(Image_MouseEnter);
                            img.MouseLeave += new MouseEventHandler(Image_MouseLeave);
                            img.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                            img.Tag = ti.Tag;
                            sp.Children.Add(img);

                            sp.Background = new LinearGradientBrush(System.Windows.Media.Colors.White, FTabColor, 90);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-syncs one tab header with its document, for example after a save under a new name.
        /// Nothing changes unless the label text differs from doc.Name. In that case the icon comes
        /// from the file's association when FullName exists on disk; otherwise it comes from the
        /// bundled doc image.
        /// </summary>
        private void CheckDocSameTab(Document doc, TabItem atab)
        {
            HeaderedContentControl hcc = atab.Header as HeaderedContentControl;
            StackPanel sp = (StackPanel)(hcc.Header);
            // Needs both the icon (index 0) and the label (index 1). A header with a single child,
            // like the "new" tab's, is left alone.
            if (sp.Children.Count > 1)
            {
                Image argimg = sp.Children[0] as Image;
                Label arglabel = sp.Children[1] as Label;
                if ((string)(arglabel.Content)  != doc.Name)
                {
                    if (System.IO.File.Exists(doc.FullName))
                    {
                        argimg.Source = GetFileAssociatedIconBitmapSource(doc.FullName);
                    }
                    else
                    {
                        argimg.Source = GetPngBitmapSource(Properties.Resources.doc); 
                    }
                    arglabel.Content = doc.Name;
                }
            }
        }

        /// <summary>
        /// Refreshes only the first tab whose Tag is doc. If no tab holds doc, nothing happens.
        /// </summary>
        public void ResetTabPage(Document doc)
        {
            foreach (TabItem ti in this.WPFTabControl.Items)
            {
                if ((Document)(ti.Tag) == doc)
                {
                    CheckDocSameTab(doc, ti);
                    return;
                }    
            }
        }

        /// <summary>
        /// Brings every document's tab up to date, for documents renamed before the bar was loaded.
        /// </summary>
        private void CheckTabPage()
        {
            foreach (TabItem ti in this.WPFTabControl.Items)
            {
                if (ti.Tag != null)
                {
                    CheckDocSameTab((Document)(ti.Tag), ti);
                }
            }
        }

        /// <summary>
        /// Passing Type.Missing for all three optional arguments leaves the save choice, format and
        /// routing to Word's defaults.
        /// </summary>
        private void Close_Doc(Document doc)
        {
            object missingValue = Type.Missing;
            doc.Close(ref missingValue, ref missingValue, ref missingValue);
        }

        /// <summary>
        /// Static, so every instance locks on the same object; the list serves only as that lock.
        /// </summary>
        private static List<Int32> MonitorList = new List<Int32>();

        private void menuItemClose_Click(object sender, EventArgs e)
        {
            // Holding the shared lock makes this close run one at a time with the other close
            // handlers. Any exception from the casts or from Word is swallowed before the lock is
            // released.
            System.Threading.Monitor.Enter(MonitorList);

            try
            {
                MenuItem mi = (MenuItem)sender;
                // The MenuItem's Tag is the TabItem set in AddTabItemContextMenu, and that tab's
                // Tag is the Document.
                TabItem ti = (TabItem)(mi.Tag);
                Close_Doc((Document)(ti.Tag));
            }
            catch
            { }
            System.Threading.Monitor.Exit(MonitorList);
        }

        /// <summary>
        /// Closes the clicked tab's document and every document tab to its right. Example: with
        /// tabs A, B, C and the "new" tab, right-clicking B visits index 3 (no Tag, not B), closes
        /// C at 2, closes B at 1 and breaks. Because the catch is outside the loop, the first
        /// failure stops all remaining closes.
        /// </summary>
        private void menuItemCloseFromThisTab_Click(object sender, EventArgs e)
        {
            System.Threading.Monitor.Enter(MonitorList);

            try
            {
                Int32 i;
                TabItem ti = (TabItem)(sender as MenuItem).Tag;

                for (i = this.WPFTabControl.Items.Count - 1; i >= 0; i--)
                {
                    TabItem ati = this.WPFTabControl.Items[i] as TabItem;
                    if (ati.Tag != null)
                        Close_Doc((Document)(ati.Tag));
                    if (ati == ti)
                        break;
                }   
            }
            catch
            { }
            System.Threading.Monitor.Exit(MonitorList);
        }

        /// <summary>
        /// Walks from the last tab to the first, closing every tab that has a document and skipping
        /// the "new" tab. As in the handler above, one failure ends the loop.
        /// </summary>
        private void menuItemCloseAll_Click(object sender, EventArgs e)
        {
            System.Threading.Monitor.Enter(MonitorList);

            try
            {
                Int32 i;

                for (i = this.WPFTabControl.Items.Count - 1; i >= 0; i--)
                {
                    TabItem ti = this.WPFTabControl.Items[i] as TabItem;
                    if (ti.Tag != null)
                        Close_Doc((Document)(ti.Tag));
                }                
            }
            catch
            { }
            System.Threading.Monitor.Exit(MonitorList);
        }

        /// <summary>
        /// Adds a visible document based on the default template. No tab appears until the host
        /// calls AddTabPage for it.
        /// </summary>
        private void menuItemNew_Click(object sender, EventArgs e)
        {
            object missingValue = Type.Missing;
            object Visible = true;

            this.FWordApp.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref Visible);
        }

        /// <summary>
        /// Shows the About form modally, then disposes it once it is closed.
        /// </summary>
        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            WordAddinCfg.FormAbout FA = new WordAddinCfg.FormAbout();
            FA.ShowDialog();
            FA.Dispose();
        }

        /// <summary>
        /// Gives each document tab its own menu: Close, Close from this tab, Close all, a
        /// separator, New and About. Every item's Tag is the tab, so the handlers know which tab
        /// was right-clicked.
        /// </summary>
        private void AddTabItemContextMenu(TabItem ATabItem)
        {
            ATabItem.ContextMenu = new ContextMenu();

            MenuItem mi = new MenuItem();
            mi.Header = "Close";
            mi.Tag = ATabItem;
            mi.Click += new RoutedEventHandler(menuItemClose_Click);
            ATabItem.ContextMenu.Items.Add(mi);

            mi = new MenuItem();
            mi.Header = "Close from this tab";
            mi.Tag = ATabItem;
            mi.Click += new RoutedEventHandler(menuItemCloseFromThisTab_Click);
            ATabItem.ContextMenu.Items.Add(mi);

            mi = new MenuItem();
            mi.Header = "Close all";
            mi.Tag = ATabItem;
            mi.Click += new RoutedEventHandler(menuItemCloseAll_Click);
            ATabItem.ContextMenu.Items.Add(mi);

            Separator sp = new Separator();
            ATabItem.ContextMenu.Items.Add(sp);

            mi = new MenuItem();
            mi.Header = "New";
            mi.Tag = ATabItem;
            mi.Click += new RoutedEventHandler(menuItemNew_Click);
            ATabItem.ContextMenu.Items.Add(mi);

            mi = new MenuItem();
            mi.Tag = ATabItem;
            mi.Click += new RoutedEventHandler(menuItemAbout_Click);
            mi.Header = "About";
            ATabItem.ContextMenu.Items.Add(mi);      
        }

        /// <summary>
        /// Focusing a tab brings its document's window forward in Word and un-minimizes it. The
        /// step is skipped when the document is already active, so selection changes that come from
        /// Word do not re-activate it. A null Tag, as on the "new" tab, or any COM failure ends in
        /// the empty catch.
        /// </summary>
        private void ATabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Document doc = (Document)((sender as TabItem).Tag);
                if (doc != FWordApp.ActiveDocument)
                {
                    doc.ActiveWindow.Activate();
                    if (doc.ActiveWindow.WindowState == WdWindowState.wdWindowStateMinimize)
                        doc.ActiveWindow.WindowState = WdWindowState.wdWindowStateNormal;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 将Image转换成BitmapSource
        /// </summary>
        /// <param name="img">需要转换的Image</param>
        /// <returns>转换得到的BitmapSource</returns>
        public static System.Windows.Media.Imaging.BitmapSource GetPngBitmapSource(System.Drawing.Image img)
        {
            // Encodes the GDI+ image as PNG into memory and returns the first decoded frame as a
            // WPF bitmap.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            System.Windows.Media.Imaging.PngBitmapDecoder bmpDecoder = new System.Windows.Media.Imaging.PngBitmapDecoder(ms, System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat, System.Windows.Media.Imaging.BitmapCacheOption.Default);
            return bmpDecoder.Frames[0];

        }

        /// <summary>
        /// Same round trip for an Icon, using the icon decoder and its first frame.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource GetIconBitmapSource(System.Drawing.Icon ico)
        {
            // Convert Icon to Bitmap
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ico.Save(ms);
            System.Windows.Media.Imaging.IconBitmapDecoder bmpDecoder = new System.Windows.Media.Imaging.IconBitmapDecoder(ms, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
            return bmpDecoder.Frames[0];

        }


        /// <summary>
        /// 获取文件默认关联的图标
        /// </summary>
        /// <param name="FileName">文件名称</param>
        public static System.Windows.Media.Imaging.BitmapSource GetFileAssociatedIconPngBitmapSource(string FileName)
        {
            // Get Icon from file
            System.Drawing.Icon ico = System.Drawing.Icon.ExtractAssociatedIcon(FileName);
            // Convert Icon to Bitmap
            System.Drawing.Bitmap bmp = ico.ToBitmap();
            // Save leaves the stream positioned at its end, so the Seek below rewinds it before
            // the decoder reads it.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            bmp.Dispose();
            ico.Dispose();
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            System.Windows.Media.Imaging.PngBitmapDecoder bmpDecoder = new System.Windows.Media.Imaging.PngBitmapDecoder(ms, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
            return bmpDecoder.Frames[0];

        }

        /// <summary>
        /// Used by AddTabPage and CheckDocSameTab. It turns the file's associated icon into a WPF
        /// BitmapImage by way of a PNG in memory. The memory stream is handed to the BitmapImage
        /// and is not disposed here.
        /// </summary>
        public static System.Windows.Media.Imaging.BitmapSource GetFileAssociatedIconBitmapSource(string FileName)
        {
            // Get Icon from file
            System.Drawing.Icon ico = System.Drawing.Icon.ExtractAssociatedIcon(FileName);
            // Convert Icon to Bitmap
            System.Drawing.Bitmap bmp = ico.ToBitmap();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            bmp.Dispose();
            ico.Dispose();

            System.Windows.Media.Imaging.BitmapImage bimg = new System.Windows.Media.Imaging.BitmapImage();
            bimg.BeginInit();
            // Rewinding is required because bmp.Save left the position at the end of the PNG data.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            bimg.StreamSource = ms;
            bimg.EndInit();
            return bimg;
        }

        /// <summary>
        /// Does nothing if a tab already holds doc. Otherwise it builds the header as icon (index
        /// 0) and label (index 1), stores doc in Tag, wires focus activation and the context menu,
        /// and appends the tab. Because the tab is appended, it goes after a "new" tab if one is
        /// already present.
        /// </summary>
        public void AddTabPage(Document doc)
        {
            Label lab;
            StackPanel sp;
            HeaderedContentControl hcc;
            TabItem ti;

            foreach (TabItem ati in this.WPFTabControl.Items)
            {
                if ((Document)(ati.Tag) == doc)
                {
                    return;
                }
            }

            sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            // A file that exists on disk gets its associated icon; anything else gets the bundled
            // doc image.
            if (System.IO.File.Exists(doc.FullName))
            {
                Image img = new Image();
                img.Opacity = 1;
                img.Width = 16;
                img.Height = 16;
                img.Source = GetFileAssociatedIconBitmapSource(doc.FullName);
                sp.Children.Add(img);
            }
            else
            {
                Image img = new Image();
                img.Width = 16;
                img.Height = 16;
                img.Source = GetPngBitmapSource(Properties.Resources.doc);
                sp.Children.Add(img);
            }
           
            lab = new Label();
            lab.Content = doc.Name;
            sp.Children.Add(lab);

            hcc = new HeaderedContentControl();
            hcc.Header = sp;
            hcc.Padding = new Thickness(10, 10, 0, 0);

            ti = new TabItem();
            ti.Padding = new Thickness(10, 1, 0, 0);
            ti.Margin = new Thickness(1, 1, 0, 0);
            ti.Header = hcc;
            ti.Tag = doc;
            ti.Background = new LinearGradientBrush(this.FTabColor, FTabColor, 90);
            // Focus, not selection, is what activates the document's window in Word.
            ti.GotFocus += new RoutedEventHandler(ATabItem_GotFocus);
            this.AddTabItemContextMenu(ti);
            this.WPFTabControl.Items.Add(ti);
        }

        /// <summary>
        /// Returns the index of the trailing "new" tab, creating that tab if needed.
        /// </summary>
        private Int32 GetTabItemNewIndex()
        {
            return this.AddTabItemNew();
        }

        /// <summary>
        /// Reuses the last item only when it is named TabItem_New. Example: with tabs [A, B] it
        /// appends the new tab and returns 2; calling it again returns 2. If document tabs were
        /// added after it, the last item no longer matches and another "new" tab is appended. Its
        /// Tag stays null, so the document loops skip it.
        /// </summary>
        private Int32 AddTabItemNew()
        {
            if (this.WPFTabControl.Items.Count > 0)
            {
                TabItem ti = this.WPFTabControl.Items[this.WPFTabControl.Items.Count - 1] as TabItem;
                if (ti.Name == "TabItem_New")
                {
                    return this.WPFTabControl.Items.Count - 1;
                }
            }
            Image img = new Image();
            img.Width = 16;
            img.Height = 16;
            img.Source = GetPngBitmapSource(Properties.Resources.new1);
            // Clicking this image, not selecting the tab, is what creates a document.
            img.MouseLeftButtonDown += new MouseButtonEventHandler(Image_New_MouseLeftButtonDown);
            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            sp.Children.Add(img);
            HeaderedContentControl hcc = new HeaderedContentControl();
            hcc.Header = sp;
            TabItem ti1 = new TabItem();
            ti1.Name = "TabItem_New";
            ti1.Padding = new Thickness(0, 1, 0, 0);
            ti1.Margin = new Thickness(0, 0, 0, 0);
            ti1.Header = hcc;
            ti1.Background = new LinearGradientBrush(FTabColor, FTabColor, 90);
            this.WPFTabControl.Items.Add(ti1);
            return this.WPFTabControl.Items.Count - 1;
        }

        /// <summary>
        /// While true, the next SelectTabPage call ignores its document and only clears the flag.
        /// </summary>
        private bool FChangeTabItemByClickOnThis;
        public void SelectTabPage(Document doc)
        {
            // Example: with the flag true, the loop is skipped and the flag resets, so the
            // following call selects normally. The early return skips the reset, but that path
            // already had the flag false.
            if (!FChangeTabItemByClickOnThis)
            {
                foreach (TabItem ti in this.WPFTabControl.Items)
                {
                    if ((Document)(ti.Tag) == doc)
                    {
                        // Assigns the selection only when it differs; a change raises
                        // SelectionChanged, which moves the close image.
                        if (this.WPFTabControl.SelectedItem != ti)
                        {
                            this.WPFTabControl.SelectedItem = ti;
                        }
                        return;
                    }
                }
            }
            FChangeTabItemByClickOnThis = false;
        }

        /// <summary>
        /// Removes the first tab holding doc. Returning right after Remove keeps the foreach from
        /// stepping through a changed collection.
        /// </summary>
        public void CloseTabPage(Document doc)
        {
            foreach (TabItem ti in this.WPFTabControl.Items)
            {
                if ((Document)(ti.Tag) == doc)
                {
                    this.WPFTabControl.Items.Remove(ti);
                    return;
                }

            }
        }

        public void ClearTabPageItems()
        {
            // Copying to a list first lets each Remove run without disturbing the enumeration.
            // Cast<TabItem> throws if any item is not a TabItem.
            foreach (TabItem ti in this.WPFTabControl.Items.Cast<TabItem>().ToList())
            {
                this.WPFTabControl.Items.Remove(ti);
            }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every selection change moves the close image to the newly selected tab.
            AddCloseImgByTabSelected();
        }

        /// <summary>
        /// Hover swaps the close image to its highlighted picture; each swap re-encodes the
        /// resource through GetPngBitmapSource.
        /// </summary>
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            Image img = (Image)sender;
            img.Source = GetPngBitmapSource(Properties.Resources.xsel1);

        }

        /// <summary>
        /// Puts back the normal close picture when the pointer leaves.
        /// </summary>
        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            Image img = (Image)sender;
            img.Source = GetPngBitmapSource(Properties.Resources.x1);
            
        }

        /// <summary>
        /// Closes the document carried in the image's Tag under the shared lock, swallowing any
        /// failure. The tab stays until the host calls CloseTabPage.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Image img = (Image)sender;
            System.Threading.Monitor.Enter(MonitorList);

            try
            {
                Close_Doc(img.Tag as Document);
            }
            catch
            { }
            System.Threading.Monitor.Exit(MonitorList);
            
        }

        private void Image_New_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object missingValue = Type.Missing;
            object visible = true;

            this.FWordApp.Documents.Add(ref missingValue, ref missingValue, ref missingValue, ref visible);
            Image img = (Image)sender;
            // The image is made unfocusable after a document has been created from it.
            img.Focusable = false;
        }

        private void WPFTabControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void RepeatButton_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void RepeatButton_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Set on a RepeatButton double-click and consumed by HeaderPanel_MouseDoubleClick, so a
        /// double-click on those buttons does not also create a document.
        /// </summary>
        private bool Is_RepeatButton_MouseDoubleClick = false;


        private void RepeatButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Is_RepeatButton_MouseDoubleClick = true;
        }

        /// <summary>
        /// A double-click on the header panel creates a document unless the RepeatButton flag is
        /// set. Either way the flag is cleared, which depends on the RepeatButton handler running
        /// first for the same double-click.
        /// </summary>
        private void HeaderPanel_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!this.Is_RepeatButton_MouseDoubleClick)
            {
                this.menuItemNew_Click(sender, e);
            }
            Is_RepeatButton_MouseDoubleClick = false;
        }
    }
}
