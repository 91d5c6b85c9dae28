/*
 * Help page that, on creation, only sets the main window's status text to the localized ready
 * note.
 */
using System.Windows.Controls;

namespace GalvoRa.Pages {
    public partial class Help : Page {
        MainWindow mw;

        public Help(MainWindow mw) {
            InitializeComponent();
            this.mw = mw;
            Loc();
        }

        private void Loc() {
            mw.StatusLabel.Text = mw.language.GetNote("ready");
        }

    }
}
