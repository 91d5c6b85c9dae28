/*
 * Page for creating a new Site, whose text boxes start filled with localized label text. Extra
 * name/value pairs are collected into the pending Site s and shown as removable labels.
 * btnDoneClick copies the boxes into s, appends it to mw.siteManager and saves. clear then resets
 * the form and starts a fresh Site.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalvoRa.Pages {
    public partial class NewAdd : Page {
        MainWindow mw;
        Site s;

        public NewAdd(MainWindow mw) {
            InitializeComponent();
            this.mw = mw;
            s = new Site();

            Loc();
        }

        private void Loc() {
            t8.Content = mw.language.GetNote("t14");
            btnAddField.Content = mw.language.GetNote("t14");
            t30.Content = mw.language.GetNote("t30");
            btnDone.Content = mw.language.GetNote("t31");
            tbNameSite.Text = mw.language.GetNote("t9");
            tbAddress.Text = mw.language.GetNote("t10");
            tbLogin.Text = mw.language.GetNote("login");
            tbMail.Text = mw.language.GetNote("t11");
            tbPass.Text = mw.language.GetNote("pass");
            tbName.Text = mw.language.GetNote("t9");
            tbValue.Text = mw.language.GetNote("value");
            mw.StatusLabel.Text = mw.language.GetNote("ready");
        }

        /// <summary>
        /// Tag holds the field name, so the click handler can remove the matching OtherFields
        /// entry.
        /// </summary>
        private void createLabel(string header, string content) {
            Label l = new Label();
            l.Content = header + " - " + content;
            l.Tag = header;
            l.ToolTip = mw.language.GetNote("clickdelete");
            l.Template = Application.Current.FindResource("DetailText") as ControlTemplate;
            l.Height = 40;
            l.Width = 500;
            l.Margin = new System.Windows.Thickness(0, 0, 0, 5);
            l.Cursor = System.Windows.Input.Cursors.Help;
            l.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            l.MouseLeftButtonUp += l_MouseLeftButtonUp;

            panelFields.Children.Add(l);
        }

        private void clear() {
            tbNameSite.Text = mw.language.GetNote("t9");
            tbAddress.Text = mw.language.GetNote("t10");
            tbLogin.Text = mw.language.GetNote("login");
            tbMail.Text = mw.language.GetNote("t11");
            tbPass.Text = mw.language.GetNote("pass");
            tbName.Text = mw.language.GetNote("t9");
            tbValue.Text = mw.language.GetNote("value");
            removePanelChild(panelFields.Children);
            s = new Site();
        }

        /// <summary>
        /// Removing an item inside foreach would break the enumerator, so after each removal the
        /// loop breaks and restarts through recursion. Labels with a non-blank Name are kept; those
        /// made by createLabel have none and are removed.
        /// </summary>
        private void removePanelChild(UIElementCollection uc) {
            foreach(object o in uc) {
                if(o is Label) {
                    Label la = o as Label;
                    if(String.IsNullOrWhiteSpace(la.Name)) {
                        uc.Remove(o as UIElement);
                        removePanelChild(uc);
                        break;
                    }
                }
            }
        }

        private void btnAddFieldClick(object sender, RoutedEventArgs e) {
            // Duplicate field names are refused with the t8 status note, which keeps the labels
            // and OtherFields one-to-one.
            if(!s.OtherFields.ContainsKey(tbName.Text)) {
                createLabel(tbName.Text, tbValue.Text);
                s.OtherFields.Add(tbName.Text, tbValue.Text);
            }
            else {
                mw.StatusLabel.Text = mw.language.GetNote("t8");
            }
        }
        private void l_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            Label l = sender as Label;
            panelFields.Children.Remove(l);
            s.OtherFields.Remove(l.Tag.ToString());
        }

        private void btnDoneClick(object sender, RoutedEventArgs e) {
            // A blank site name stops the save and shows the t15 note.
            if(String.IsNullOrWhiteSpace(tbNameSite.Text)) {
                mw.StatusLabel.Text = mw.language.GetNote("t15");
                return;
            }

            // Names are compared exactly and case-sensitively, so "Mail" and "mail" count as
            // different sites.
            foreach(Site site in mw.siteManager.Sites) {
                if(tbNameSite.Text == site.Name) {
                    mw.StatusLabel.Text = mw.language.GetNote("t8");
                    return;
                }
            }

            s.Name = tbNameSite.Text;
            s.Address = tbAddress.Text;
            s.Login = tbLogin.Text;
            s.Password = tbPass.Text;
            s.Mail = tbMail.Text;
            mw.siteManager.Sites.Add(s);
            SiteStream.Save(mw.siteManager);
            mw.StatusLabel.Text = mw.language.GetNote("t7") + " " + tbNameSite.Text + " " + mw.language.GetNote("t32");
            // Runs after Add and Save and replaces s with a new Site, so later field edits don't
            // change the entry that was just saved.
            clear();
        }
    }
}
