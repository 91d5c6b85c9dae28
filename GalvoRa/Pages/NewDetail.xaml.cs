/*
 * Read-only detail page for a Site that turns each non-blank standard field and every extra field
 * into a label; clicking a label copies its value to the clipboard. A star label toggles
 * IsFavorite on the passed Site, saves the whole mw.siteManager and refreshes the tray through
 * mw.Tray(true). The Edit button hands this same Site instance to the Edit page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalvoRa.Pages {
    public partial class NewDetail : Page {
        MainWindow mw;
        Site site;

        /// <summary>
        /// These marks are shown in labelFavorite; at load the filled star is set only when the
        /// site is a favorite.
        /// </summary>
        string notFavoriteMark = "☆";
        string favoriteMark = "★";

        public NewDetail(MainWindow mw, Site site) {
            InitializeComponent();
            this.site = site;
            this.mw = mw;
            loadData();
            labelAdd.Content = mw.language.GetNote("t28") + " " + site.Name;
            btnEdit.Content = mw.language.GetNote("edit");
            mw.StatusLabel.Text = mw.language.GetNote("ready");
        }

        private void createLabel(string header, string content) {
            Label l = new Label();
            l.Content = header + " - " + content;
            l.Tag = header;
            l.ToolTip = mw.language.GetNote("copy") + " " + header;
            l.Template = Application.Current.FindResource("DetailText") as ControlTemplate;
            l.Height = 40;
            l.Width = 500;
            l.Margin = new System.Windows.Thickness(0, 0, 0, 5);
            l.Cursor = System.Windows.Input.Cursors.Help;
            l.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            l.MouseLeftButtonUp += l_MouseLeftButtonUp;

            panelFields.Children.Add(l);
        }

        /// <summary>
        /// Name is not listed here because it appears in the heading. Blank standard fields are
        /// skipped, while extra fields are always shown.
        /// </summary>
        private void loadData() {
            if(!string.IsNullOrWhiteSpace(site.Address))
                createLabel(mw.language.GetNote("t10"), site.Address);
            if(!string.IsNullOrWhiteSpace(site.Login))
                createLabel(mw.language.GetNote("login"), site.Login);
            if(!string.IsNullOrWhiteSpace(site.Password))
                createLabel(mw.language.GetNote("pass"), site.Password);
            if(!string.IsNullOrWhiteSpace(site.Mail))
                createLabel(mw.language.GetNote("t11"), site.Mail);

            if(site.IsFavorite)
                labelFavorite.Content = favoriteMark;
            if(site.OtherFields.Count > 0) {
                foreach(System.Collections.Generic.KeyValuePair<string, string> pair in site.OtherFields) {
                    createLabel(pair.Key, pair.Value);
                }
            }
        }

        private void labelFavoriteClick(object sender, MouseButtonEventArgs e) {
            // The flag is changed on the Site object itself, and the save keeps it only if that
            // object is the one in mw.siteManager.Sites. Both branches save and refresh the tray;
            // only the mark differs.
            site.IsFavorite = !site.IsFavorite;
            if(site.IsFavorite) {
                SiteStream.Save(mw.siteManager);
                labelFavorite.Content = favoriteMark;
                mw.Tray(true);
            }
            else {
                SiteStream.Save(mw.siteManager);
                labelFavorite.Content = notFavoriteMark;
                mw.Tray(true);
            }
        }

        private void l_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Label l = sender as Label;

            // Matching compares the label tag with the localized labels, so a custom field named
            // like a standard label copies the standard value. For custom fields the value is read
            // again from OtherFields, not from the label text.
            if(l.Tag.ToString() == mw.language.GetNote("t10"))
                Clipboard.SetText(site.Address);
            else if(l.Tag.ToString() == mw.language.GetNote("login"))
                Clipboard.SetText(site.Login);
            else if(l.Tag.ToString() == mw.language.GetNote("pass"))
                Clipboard.SetText(site.Password);
            else if(l.Tag.ToString() == mw.language.GetNote("t11"))
                Clipboard.SetText(site.Mail);
            else {
                foreach(System.Collections.Generic.KeyValuePair<string, string> pair in site.OtherFields) {
                    if(l.Tag.ToString() == pair.Key)
                        Clipboard.SetText(pair.Value);
                }
            }
        }

        private void btnEditClick(object sender, RoutedEventArgs e) {
            mw.frame.Navigate(new Edit(mw, site));
        }
    }
}
