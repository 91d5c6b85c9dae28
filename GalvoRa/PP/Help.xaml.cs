using System.Windows.Controls;

namespace GalvoRa.PP {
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
