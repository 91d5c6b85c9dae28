/*
 * Edit page for one Site that shows each field as a row of two text boxes, a name and a value, and
 * lets the user add rows. Saving rebuilds a fresh Site from the rows. The five standard fields get
 * disabled name boxes, and extra fields from OtherFields get editable ones. save maps rows back to
 * standard properties by comparing each row name with the same localized labels loadData uses, so
 * the two must stay in step. The new Site replaces the old one in mw.siteManager, and the whole
 * manager is saved.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GalvoRa.Pages {
    public partial class Edit : Page {
        MainWindow mw;
        Site site;
        Site editedSite;

        public Edit(MainWindow mw, Site site) {
            InitializeComponent();
            this.mw = mw;
            this.site = site;
            labelEdit.Content = mw.language.GetNote("edit") + " " + site.Name;
            Loc();
            loadData();
        }

        /// <summary>
        /// getElementList finds each box by its "head" or "value" tag, so the order of the children
        /// doesn't matter.
        /// </summary>
        private void createItem(string head, string value, bool disableHead = false) {
            StackPanel sp = new StackPanel();

            sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
            sp.Margin = new System.Windows.Thickness(10, 0, 0, 5);
            sp.Height = 35;
            sp.Width = 500;
            sp.Tag = head;

            TextBox tb1 = new TextBox();
            tb1.Text = head;
            tb1.IsEnabled = !disableHead;
            tb1.Height = 35;
            tb1.Width = 240;
            tb1.FontSize = 18;
            tb1.Margin = new System.Windows.Thickness(0, 0, 5, 0);
            tb1.TextWrapping = System.Windows.TextWrapping.NoWrap;
            tb1.Tag = "head";

            TextBox tb2 = new TextBox();
            tb2.Text = value;
            tb2.Height = 40;
            tb2.Width = 240;
            tb2.FontSize = 18;
            tb2.Margin = new System.Windows.Thickness(5, 0, 0, 0);
            tb2.TextWrapping = System.Windows.TextWrapping.NoWrap;
            tb2.Tag = "value";

            sp.Children.Add(tb1);
            sp.Children.Add(tb2);

            panelElement.Children.Add(sp);
        }

        private void loadData() {
            createItem(mw.language.GetNote("t9"), site.Name, true);
            createItem(mw.language.GetNote("t10"), site.Address, true);
            createItem(mw.language.GetNote("login"), site.Login, true);
            createItem(mw.language.GetNote("pass"), site.Password, true);
            createItem(mw.language.GetNote("t11"), site.Mail, true);

            foreach(KeyValuePair<string, string> h in site.OtherFields) {
                createItem(h.Key, h.Value, false);
            }
        }

        private void save() {
            // A blank or dropped standard row leaves that property as the empty string set by the
            // Site constructor.
            editedSite = new Site();
            Dictionary<string, string> all = getElementList();
            foreach(KeyValuePair<string, string> k in all) {
                // A custom field whose name equals a localized standard label goes into that
                // standard property instead of OtherFields.
                if(k.Key == mw.language.GetNote("t9"))
                    editedSite.Name = k.Value;
                else if(k.Key == mw.language.GetNote("t10"))
                    editedSite.Address = k.Value;
                else if(k.Key == mw.language.GetNote("login"))
                    editedSite.Login = k.Value;
                else if(k.Key == mw.language.GetNote("pass"))
                    editedSite.Password = k.Value;
                else if(k.Key == mw.language.GetNote("t11"))
                    editedSite.Mail = k.Value;
                else
                    editedSite.OtherFields.Add(k.Key, k.Value);
            }
            // IsFavorite has no row, so it is copied across here; without this line, saving would
            // clear the favorite flag.
            editedSite.IsFavorite = site.IsFavorite;

            // Site doesn't override Equals, so Remove matches by reference and site must be the
            // instance held in the list. The edited site is appended at the end.
            mw.siteManager.Sites.Remove(site);
            mw.siteManager.Sites.Add(editedSite);
            SiteStream.Save(mw.siteManager);
        }

        private void Loc() {
            btnDone.Content = mw.language.GetNote("t31");
            btnApply.Content = mw.language.GetNote("apply");
            btnCancel.Content = mw.language.GetNote("cancel");
        }

        private Dictionary<string, string> getElementList() {
            Dictionary<string, string> f = new Dictionary<string, string>();
            foreach(object o in panelElement.Children) {
                if(o is StackPanel) {
                    string val = "";
                    string head = "";
                    foreach(object oo in (o as StackPanel).Children) {
                        if((oo as TextBox).Tag.ToString() == "head")
                            head = (oo as TextBox).Text;
                        else if((oo as TextBox).Tag.ToString() == "value")
                            val = (oo as TextBox).Text;
                    }
                    // Rows with a blank name or value are dropped, and for duplicate names the
                    // first row wins, e.g. rows (pin,1) and (pin,2) give pin=1.
                    if(String.IsNullOrWhiteSpace(head) || String.IsNullOrWhiteSpace(val) || f.ContainsKey(head)) {
                        continue;
                    }
                    f.Add(head, val);
                }
            }
            return f;
        }

        private void btnCancelClick(object sender, RoutedEventArgs e) {
            // Nothing has been written to site yet, so cancelling just reopens the details with
            // the original object.
            mw.frame.Navigate(new NewDetail(mw, site));
        }
        private void btnDoneClick(object sender, RoutedEventArgs e) {
            save();
            mw.frame.Navigate(new NewDetail(mw, editedSite));
        }
        private void btnApplyClick(object sender, RoutedEventArgs e) {
            save();
            // Reopens the editor on the new instance, so a later save removes the right object
            // from the list.
            mw.frame.Navigate(new Edit(mw, editedSite));
        }
        private void btnAddClick(object sender, RoutedEventArgs e) {
            if(!String.IsNullOrWhiteSpace(tbHead.Text) && !String.IsNullOrWhiteSpace(tbValue.Text)) {
                // Refuses a new row whose name already exists among the valid rows; rows with a
                // blank name or value are not counted.
                if(!getElementList().ContainsKey(tbHead.Text))
                    createItem(tbHead.Text, tbValue.Text);
            }
        }
    }
}
