/*
 * Shows the welcome page with the app version, an author label and buttons that open web pages.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Reflection;

namespace GalvoRa.Pages
{
    public partial class Welcome : Page
    {
        private MainWindow mw;
        public Welcome(MainWindow mw)
        {
            InitializeComponent();
            this.mw = mw;
        }

        private void PageLoad(object sender, RoutedEventArgs e)
        {
            labelVersion.Content = mw.language.GetNote("labelVersion") + " - " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            labelAuthor.Content = mw.language.GetNote("labelAuthor");
            btnOpenWebsite.Content = mw.language.GetNote("t7");
            mw.StatusLabel.Text = mw.language.GetNote("ready");
        }

        private void btnOpenGitHubClick(object sender, RoutedEventArgs e)
        {
            // The address is handed to the system, which opens it in the default browser.
            Process.Start("https://github.com/sample-author/GalvoRa");
        }

        private void btnOpenWebsiteClick(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.sample-author.example");
        }
    }
}
