/*
 * Shows every site in a list box bound directly to the shared siteManager.Sites list. Buttons copy
 * the selected site's login, password or mail to the clipboard, open its detail page, delete it,
 * or toggle the sort order. Changes are made in place on that shared list. The box is then
 * refreshed by hand and the list saved to disk, and a deleted favorite also rebuilds the tray
 * menu.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace GalvoRa.Pages
{
    /// <summary>
    /// Логика взаимодействия для List.xaml
    /// </summary>
    public partial class List : Page
    {
        MainWindow mw;
        /// <summary>
        /// False means the next sort click sorts ascending.
        /// </summary>
        private bool sort = false;
        string sortAscText = "↑ Aa";
        string sortDescText = "↓ Aa";
        public List(MainWindow mw)
        {
            InitializeComponent();
            this.mw = mw;
            // Bound to the same List instance MainWindow holds, so sorting or removing here
            // changes the data every other page sees.
            listBoxList.ItemsSource = mw.siteManager.Sites;
            Loc();
            // Loc must run first because it overwrites this caption; this then adds the count,
            // e.g. "… - 12".
            t18.Content += " - " + mw.siteManager.Sites.Count.ToString();
        }

        private void Loc()
        {
            t18.Content = mw.language.GetNote("t18");
            btnLogin.Content = mw.language.GetNote("login");
            btnPassword.Content = mw.language.GetNote("pass");
            btnMail.Content = mw.language.GetNote("t11");
            btnOpen.Content = mw.language.GetNote("t19");
            btnDelete.Content = mw.language.GetNote("t20");
            labelError.Content = mw.language.GetNote("t21");
            // Also resets the main window's status bar text.
            mw.StatusLabel.Text = mw.language.GetNote("ready");
        }

        #region events

        private void btnLoginClick(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; in that case the error label is shown
            // instead of copying.
            if (listBoxList.SelectedIndex < 0) labelError.Visibility = Visibility.Visible;
            else
            {
                labelError.Visibility = Visibility.Hidden;
                Site s = (Site)listBoxList.SelectedItem;
                Clipboard.SetText(s.Login);
            }
        }

        private void btnPasswordClick(object sender, RoutedEventArgs e)
        {
            if (listBoxList.SelectedIndex < 0) labelError.Visibility = Visibility.Visible;
            else
            {
                labelError.Visibility = Visibility.Hidden;
                Site s = (Site)listBoxList.SelectedItem;
                Clipboard.SetText(s.Password);
            }
        }

        private void btnMailClick(object sender, RoutedEventArgs e)
        {
            if (listBoxList.SelectedIndex < 0) labelError.Visibility = Visibility.Visible;
            else
            {
                labelError.Visibility = Visibility.Hidden;
                Site s = (Site)listBoxList.SelectedItem;
                Clipboard.SetText(s.Mail);
            }
        }

        private void btnSortClick(object sender, RoutedEventArgs e)
        {
            // The first click sorts by name A to Z and shows "↑ Aa"; the next sorts Z to A, and
            // they keep alternating.
            if (sort == false)
            {
                sort = true;
                btnSort.Content = sortAscText;
                mw.siteManager.Sites.Sort(
                    delegate (Site site1, Site site2)
                    {
                        // String.CompareTo compares by the current culture.
                        return site1.Name.CompareTo(site2.Name);
                    });
            }
            else
            {
                sort = false;
                btnSort.Content = sortDescText;
                mw.siteManager.Sites.Sort(
                    delegate (Site site1, Site site2)
                    {
                        return site2.Name.CompareTo(site1.Name);
                    });
            }

            // List<T> raises no change notifications, so the bound box has to be refreshed by hand
            // after the in-place sort.
            listBoxList.Items.Refresh();
            // Saving keeps the new order in the database file.
            SiteStream.Save(mw.siteManager);
        }

        private void btnOpenClick(object sender, RoutedEventArgs e)
        {
            if (listBoxList.SelectedIndex < 0) labelError.Visibility = Visibility.Visible;
            else
            {
                labelError.Visibility = Visibility.Hidden;
                Site s = (Site)listBoxList.SelectedItem;
                mw.frame.Navigate(new NewDetail(mw, s));
            }
        }

        private void btnDeleteClick(object sender, RoutedEventArgs e)
        {
            if (listBoxList.SelectedIndex < 0) labelError.Visibility = Visibility.Visible;
            else
            {
                labelError.Visibility = Visibility.Hidden;
                Site s = (Site)listBoxList.SelectedItem;
                mw.siteManager.Sites.Remove(s);
                SiteStream.Save(mw.siteManager);
                listBoxList.Items.Refresh();
                // Rebuilds the caption from the note rather than appending, since the current
                // caption already ends with the old count.
                t18.Content = mw.language.GetNote("t18") + " - " + mw.siteManager.Sites.Count.ToString();
                // The tray is rebuilt only for a deleted favorite, because the tray menu lists
                // favorites only.
                if (s.IsFavorite) mw.Tray();
            }
        }
        #endregion
    }
}
