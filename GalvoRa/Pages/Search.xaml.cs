/*
 * Filters the site manager's sites by name as the user types and lists the matches, opening a
 * detail page when one is picked. Results go into a private list bound to the list box, which is
 * refreshed by hand after each search.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GalvoRa.Pages
{
    public partial class Search : Page
    {
        public Search(MainWindow mw)
        {
            InitializeComponent();
            this.mw = mw;
            sites = new List<Site>();
            listBoxList.ItemsSource = sites;
            Loc();
        }

        private void Loc()
        {
            t22.Content = mw.language.GetNote("t22");
            mw.StatusLabel.Text = mw.language.GetNote("ready");
        }

        private void search(string str)
        {
            // An empty or whitespace query leaves the list cleared and reports zero matches.
            sites.Clear();
            if (!String.IsNullOrWhiteSpace(str))
            {
                foreach (Site s in mw.siteManager.Sites)
                {
                    // A case-insensitive substring test, so "hub" matches "GitHub".
                    if (s.Name.IndexOf(str, StringComparison.OrdinalIgnoreCase) > -1)
                        sites.Add(s);
                }
            }
            // A plain List raises no change events, so the bound view must be refreshed to show
            // the new results.
            listBoxList.Items.Refresh();
            mw.StatusLabel.Text = String.Format(mw.language.GetNote("loadS"), sites.Count);
        }
        private MainWindow mw;
        private List<Site> sites;

        private void tbSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            search(tbSearch.Text);
        }

        private void listBoxListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox ls = sender as ListBox;
            // Clearing or refreshing can reset the selection to -1; this guard keeps that from
            // navigating.
            if (ls.SelectedIndex > -1)
            {
                Site si = ls.SelectedItem as Site;
                mw.frame.Navigate(new NewDetail(mw, si));
            }
        }
    }
}
