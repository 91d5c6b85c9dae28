/*
 * Runs the main window of an app that stores site entries (name, address, login, password, mail),
 * shows pages in a frame and keeps a tray icon with a menu. The constructor calls OnStartApp,
 * which loads settings and language, opens the site database and builds the tray menu. After that,
 * pages and tray menu items act on the shared public fields: config, language, siteManager and
 * FavoriteSites. Tray menu clicks are routed by comparing each item's text with localized notes,
 * so the language must be loaded before the menu is built. Closing either hides the window to the
 * tray or ends the process, depending on the "Tray" setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;
using System.Drawing;

using PelbeZo.EConfig;
using PelbeZo.ELocalization;

namespace GalvoRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Tooltip of the tray icon, applied only when the tray menu is first created.
        /// </summary>
        public string iconText = "GalvoRa 4";
        /// <summary>
        /// The site collection the pages read and change through this reference; they save it with
        /// SiteStream.
        /// </summary>
        public SiteManager siteManager;
        public ConfigStream config;
        /// <summary>
        /// Rebuilt on each Tray call from every site whose IsFavorite is set, even though the menu
        /// shows at most five of them.
        /// </summary>
        public List<Site> FavoriteSites;
        /// <summary>
        /// Loaded from a file whose name comes from the "Lang" setting, so it can only be read
        /// after SetConfig.
        /// </summary>
        public Language language;

        /// <summary>
        /// Created only by a Tray call without refresh; Tray(true) clears and refills this object,
        /// so it needs that earlier call.
        /// </summary>
        private GalvoRa.TrayContextMenu trayContextMenu;
        #region Програм-процеси

        public MainWindow()
        {
            InitializeComponent();
            OnStartApp();
        }

        /// <summary>
        /// The order matters: SetConfig must run before LockG and the language load, which both
        /// read config. Language must be set before Loc and Tray read notes. Sites must be open
        /// before Tray looks for favorites.
        /// </summary>
        public void OnStartApp()
        {
            frame.Navigate(new GalvoRa.Pages.Welcome(this));
            SetConfig();
            LockG();
            // With "Lang" set to "rus" this opens "rus.L" in the process working directory, which
            // may differ from the executable's folder.
            language = LanguageStream.Open(Directory.GetCurrentDirectory() + "\\" + config.GetByKey("Lang") + ".L");
            Loc();
            siteManager = SiteStream.Open();
            // Update creates an empty list when no database file exists and fills null fields, so
            // later code can read Sites without null checks.
            siteManager.Update();
            Tray();
            StartBackup();
        }
        /// <summary>
        /// The "open" tray item gets the "show" text so iconItemsClick knows the next click should
        /// bring the window back.
        /// </summary>
        public void HideWindow() { this.Visibility = System.Windows.Visibility.Hidden; trayContextMenu.open.Text = language.GetNote("show"); GC.Collect(); }

        /// <summary>
        /// Without refresh it creates the menu and wires the handlers once. With refresh it only
        /// empties the items and re-adds them, and the fixed items keep their handlers.
        /// </summary>
        public void Tray(bool refresh = false)
        {
            // The list is emptied in place rather than replaced.
            if (FavoriteSites != null) FavoriteSites.Clear(); else FavoriteSites = new List<Site>();
            foreach (Site s in siteManager.Sites)
            {
                if (s.IsFavorite) FavoriteSites.Add(s);
            }

            if (refresh == false)
            {
                trayContextMenu = new TrayContextMenu(language);

                trayContextMenu.icon.Icon = GalvoRa.Properties.Resources.tray;
                trayContextMenu.icon.MouseDoubleClick += iconDoubleClick;
                trayContextMenu.icon.Text = iconText;

                trayContextMenu.open.Click += iconItemsClick;
                trayContextMenu.add.Click += iconItemsClick;
                trayContextMenu.list.Click += iconItemsClick;
                trayContextMenu.search.Click += iconItemsClick;
                trayContextMenu.opt.Click += iconItemsClick;
                trayContextMenu.exit.Click += iconItemsClick;
            }
            else
            {
                // Removes the favorite items and separators as well; the fixed items are added
                // again below.
                trayContextMenu.menu.Items.Clear();
            }

            if (FavoriteSites.Count > 0)
            {

                // Example: with 7 favorites, items for indexes 0 to 4 are added and then the loop
                // breaks, so at most five are shown.
                for (int i = 0; i < FavoriteSites.Count; i++)
                {
                    // The item text is the site name; FavoriteSiteClick looks the site up by this
                    // text, so when two sites share a name the first one in Sites wins.
                    ToolStripMenuItem fm = new ToolStripMenuItem(FavoriteSites[i].Name);

                    fm.Font = new Font(fm.Font, System.Drawing.FontStyle.Italic);

                    fm.Click += FavoriteSiteClick;
                    fm.ToolTipText = FavoriteSites[i].Address;
                    trayContextMenu.menu.Items.Add(fm);
                    if (i == 4) break;
                }

                // This separator is added only when at least one favorite is listed.
                trayContextMenu.menu.Items.Add(new ToolStripSeparator());
            }

            // The fixed commands always come after the favorites, with exit set apart by its own
            // separator.
            trayContextMenu.menu.Items.Add(trayContextMenu.open);
            trayContextMenu.menu.Items.Add(trayContextMenu.add);
            trayContextMenu.menu.Items.Add(trayContextMenu.list);
            trayContextMenu.menu.Items.Add(trayContextMenu.search);
            trayContextMenu.menu.Items.Add(trayContextMenu.opt);
            trayContextMenu.menu.Items.Add(new ToolStripSeparator());
            trayContextMenu.menu.Items.Add(trayContextMenu.exit);

            trayContextMenu.icon.ContextMenuStrip = trayContextMenu.menu;
            trayContextMenu.icon.Visible = true;
        }

        /// <summary>
        /// Sets the main button captions from note keys; the keys t2 to t6 are the same ones
        /// iconItemsClick matches for the matching tray commands.
        /// </summary>
        public void Loc()
        {
            btnHome.Content = language.GetNote("t1");
            btnNew.Content = language.GetNote("t2");
            btnList.Content = language.GetNote("t3");
            btnSearch.Content = language.GetNote("t4");
            btnOptions.Content = language.GetNote("t5");
            btnExit.Content = language.GetNote("t6");
            btnPassEnter.Content = language.GetNote("t31");
        }
        #endregion

        private void LockG()
        {
            // This only shows the overlay; it is hidden by btnPassEnterClick. The cast expects
            // "Lock" to hold a bool, as SetConfig registers it.
            if ((bool)config.GetByKey("Lock")) LockGrid.Visibility = System.Windows.Visibility.Visible;
        }

        private void show()
        {
            this.Visibility = System.Windows.Visibility.Visible;
            // Switches the item to "hide", the text that iconItemsClick treats as a hide request.
            trayContextMenu.open.Text = language.GetNote("hide");
        }

        private void exit()
        {
            // The tray icon is hidden before Environment.Exit ends the process with code 0.
            trayContextMenu.icon.Visible = false;
            Environment.Exit(0);
        }

        private void SetConfig()
        {
            // Settings file cfg.C is in the working directory.
            config = new ConfigStream(Directory.GetCurrentDirectory() + "\\cfg.C");
            // Keys are registered with typed default values. Later reads cast "Favorite" to int,
            // "Tray" and "Lock" to bool, and call ToString on "Password", so these types must
            // match those reads.
            config.BeginInit();
            config.Add("Favorite", 0);
            config.Add("Tray", true);
            config.Add("Start", false);
            config.Add("Lang", "rus");
            config.Add("Lock", false);
            config.Add("Password", string.Empty);
            config.EndInit();
        }        

        private void StartBackup()
        {
            // Runs from the constructor on the UI thread, so the context captured here is the UI
            // thread's, and it is handed to the backup work running on its own thread.
            new System.Threading.Thread(new Backup(System.Threading.SynchronizationContext.Current).CreateBackup).Start();
        }

        #region events

        private void DragWindow(Object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left mouse button is not pressed; the empty catch ignores
            // that.
            try { DragMove(); }
            catch { }
        }
        private void iconDoubleClick(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A double click acts only while the window is hidden; on a visible window it does
            // nothing.
            if (this.Visibility == System.Windows.Visibility.Hidden)
            {
                show();
                frame.Navigate(new GalvoRa.Pages.Welcome(this));
                LockG();
            }
        }

        private void iconItemsClick(Object sender, EventArgs e)
        {
            // This handler is attached only to ToolStripMenuItems, so the cast holds.
            ToolStripMenuItem o = (ToolStripMenuItem)sender;

            // Each branch matches the item whose text equals that note. The "open" item switches
            // between the "show" and "hide" texts, and the other items carry the t2 to t6 texts.
            if (o.Text == language.GetNote("show"))
            {
                show();
                frame.Navigate(new GalvoRa.Pages.Welcome(this));
                LockG();
            }
            else if (o.Text == language.GetNote("hide")) HideWindow();
            else if (o.Text == language.GetNote("t2"))
            {
                // When visible it only navigates. When hidden it also shows the window and shows
                // the lock overlay again if "Lock" is set.
                if (this.Visibility == Visibility.Visible)
                {
                    frame.Navigate(new GalvoRa.Pages.NewAdd(this));
                }
                else
                {
                    show();
                    frame.Navigate(new GalvoRa.Pages.NewAdd(this));
                    LockG();
                }
            }
            else if (o.Text == language.GetNote("t3"))
            {
                if (this.Visibility == Visibility.Visible)
                {
                    frame.Navigate(new GalvoRa.Pages.List(this));
                }
                else
                {
                    show();
                    frame.Navigate(new GalvoRa.Pages.List(this));
                    LockG();
                }
            }
            else if (o.Text == language.GetNote("t4"))
            {
                if (this.Visibility == Visibility.Visible)
                {
                    frame.Navigate(new GalvoRa.Pages.Search(this));
                }
                else
                {
                    show();
                    frame.Navigate(new GalvoRa.Pages.Search(this));
                    LockG();
                }
            }
            else if (o.Text == language.GetNote("t5"))
            {
                if (this.Visibility == Visibility.Visible)
                {
                    frame.Navigate(new GalvoRa.Pages.Options(this));
                }
                else
                {
                    show();
                    frame.Navigate(new GalvoRa.Pages.Options(this));
                    LockG();
                }
            }
            else if (o.Text == language.GetNote("t6")) exit();
        }

        private void FavoriteSiteClick(Object sender, EventArgs e)
        {
            Site currentSite = new Site();
            // Linear search by name. If nothing matches, currentSite stays a new empty Site.
            foreach (Site s in siteManager.Sites) { if (s.Name == ((ToolStripMenuItem)sender).Text) { currentSite = s; break; } } // Находит сайт по имени

            // The "Favorite" setting picks the action: 0 does nothing, 1 copies the login, 2 the
            // password, 3 the mail, and 4 opens the detail page. Any other value does nothing.
            switch ((int)config.GetByKey("Favorite"))
            {
                case 0:
                    break;
                case 1:
                    System.Windows.Clipboard.SetText(currentSite.Login);
                    break;
                case 2:
                    System.Windows.Clipboard.SetText(currentSite.Password);
                    break;
                case 3:
                    System.Windows.Clipboard.SetText(currentSite.Mail);
                    break;
                case 4:
                    if (this.Visibility == Visibility.Visible)
                    {
                        frame.Navigate(new GalvoRa.Pages.NewDetail(this, currentSite));
                    }
                    else
                    {
                        show();
                        frame.Navigate(new GalvoRa.Pages.NewDetail(this, currentSite));
                        LockG();
                    }
                    break;

            }
        }

        private void btnExitClick(object sender, RoutedEventArgs e) { exit(); }

        private void btnOptionsClick(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new GalvoRa.Pages.Options(this));
        }

        private void btnSearchClick(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new GalvoRa.Pages.Search(this));
        }

        private void btnListClick(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new GalvoRa.Pages.List(this));
        }

        private void btnNewClick(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new GalvoRa.Pages.NewAdd(this));
        }

        private void btnHomeClick(object sender, RoutedEventArgs e)
        {
            frame.Navigate(new GalvoRa.Pages.Welcome(this));
        }
        /// <summary>
        /// With "Tray" true the window goes to the tray; otherwise the process ends.
        /// </summary>
        private void CloseWindow(object sender, MouseButtonEventArgs e)
        {
            if ((bool)config.GetByKey("Tray")) HideWindow(); else exit();
        }

        private void MinWindow(object sender, MouseButtonEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void btnPassEnterClick(object sender, RoutedEventArgs e)
        {
            // Compares the typed text with the stored "Password" value as plain strings. A match
            // collapses the overlay; otherwise the status bar shows the "noPass" note.
            if (pbPassword.Password == config.GetByKey("Password").ToString()) LockGrid.Visibility = System.Windows.Visibility.Collapsed;
            else StatusLabel.Text = language.GetNote("noPass");
        }
        #endregion
    }
}
