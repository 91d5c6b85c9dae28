/*
 * Builds the settings page, which mirrors stored options into its checkboxes and combo boxes and
 * writes each change straight back through the main window's config. Tray, start-up and lock
 * flags, the favorite index, language and password are the options handled, and each save shows a
 * status note. Turning on start-up also writes a per-user Run registry entry. Changing language
 * reloads the language file and retranslates both the main window and this page.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelbeZo.ELocalization;
using Microsoft.Win32;

namespace GalvoRa.Pages
{
    public partial class Options : Page
    {
        public Options(MainWindow mw)
        {
            InitializeComponent();
            // The main window is stored before the combo boxes are set below, because setting
            // SelectedIndex fires their SelectionChanged handlers, which use it.
            this.mw = mw;
            Loc();
            cbHideTray.IsChecked = (bool)mw.config.GetByKey("Tray");
            cbLock.IsChecked = (bool)mw.config.GetByKey("Lock");
            cbStart.IsChecked = (bool)mw.config.GetByKey("Start");
            cbFavorite.SelectedIndex = (int)mw.config.GetByKey("Favorite");
            // Any stored language other than "eng" selects the second entry.
            if ((string)mw.config.GetByKey("Lang") == "eng")
                cbLang.SelectedIndex = 0;
            else
                cbLang.SelectedIndex = 1;
            // Applies the panel height for the lock state just read from config.
            LockPass((bool)cbLock.IsChecked);
        }

        private void Loc()
        {
            t5.Content = mw.language.GetNote("t5");
            btnOneDrive.Content = mw.language.GetNote("t25");
            cbSaveCloud.Content = mw.language.GetNote("cbSaveCloud");
            cbStart.Content = mw.language.GetNote("cbStart");
            cbLock.Content = mw.language.GetNote("lock");
            cbHideTray.Content = mw.language.GetNote("cbHideTray");
            t26.Content = mw.language.GetNote("t26");
            t27.Content = mw.language.GetNote("t27");
            lb1.Content = mw.language.GetNote("lb1");
            lb2.Content = mw.language.GetNote("lb2");
            lb3.Content = mw.language.GetNote("lb3");
            lb4.Content = mw.language.GetNote("lb4");
            lb5.Content = mw.language.GetNote("lb5");
            t29.Content = mw.language.GetNote("t29");
            mw.StatusLabel.Text = mw.language.GetNote("ready");
            t33.Content = mw.language.GetNote("t33");
            btnEnterPassword.Content = mw.language.GetNote("t31");
        }

        /// <summary>
        /// Grows the grid to 58 when locking is on and shrinks it to 25 when off, so the password
        /// controls are only fully shown while locking is enabled.
        /// </summary>
        private void LockPass(bool locked)
        {
            if (locked)
                grid.Height = 58.0;
            else
                grid.Height = 25.0;
        }



        private MainWindow mw;
        /// <summary>
        /// Opened writable under the current user, so setting or removing the start-up entry needs
        /// no machine-wide rights.
        /// </summary>
        RegistryKey reg = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
        private void cbHideTrayClick(object sender, RoutedEventArgs e)
        {
            mw.config.EditValue("Tray", (bool)cbHideTray.IsChecked);
            mw.StatusLabel.Text = mw.language.GetNote("saveP");
        }

        private void cbStartClick(object sender, RoutedEventArgs e)
        {
            mw.config.EditValue("Start", (bool)cbStart.IsChecked);
            mw.StatusLabel.Text = mw.language.GetNote("saveP");
            // The entry holds the quoted executable path plus " -hide", so the path survives
            // spaces and the app starts hidden.
            if ((bool)cbStart.IsChecked)
                reg.SetValue("GalvoRa", "\"" + System.Windows.Forms.Application.ExecutablePath + "\"" + " -hide");
            else
                reg.DeleteValue("GalvoRa", false);
        }

        private void cbFavoriteSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            mw.config.EditValue("Favorite", cbFavorite.SelectedIndex);
        }

        private void cbLangSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Index 0 stores "eng" and index 1 "rus"; any other index leaves the stored
                // language unchanged but still reloads it.
                if (cbLang.SelectedIndex == 0)
                    mw.config.EditValue("Lang", "eng");
                else if (cbLang.SelectedIndex == 1)
                    mw.config.EditValue("Lang", "rus");
                // The file is looked up in the current directory as the language code plus ".L",
                // for example "rus.L".
                mw.language = LanguageStream.Open(System.IO.Directory.GetCurrentDirectory() + "\\" + mw.config.GetByKey("Lang") + ".L"); // Get language
                mw.Loc();
                mw.Tray(true);
                Loc();
                mw.StatusLabel.Text = mw.language.GetNote("saveP");
            }
            catch { }
        }

        private void HelpClick(object sender, MouseButtonEventArgs e)
        {
            mw.frame.Navigate(new Help(mw));
        }

        private void cbLockClick(object sender, RoutedEventArgs e)
        {
            mw.config.EditValue("Lock", (bool)cbLock.IsChecked);
            mw.StatusLabel.Text = mw.language.GetNote("saveP");
            LockPass((bool)cbLock.IsChecked);
        }

        private void btnEnterPasswordClick(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only input is not saved and shows the "emPass" note instead.
            if (!String.IsNullOrWhiteSpace(tbPassword.Text))
            {
                mw.config.EditValue("Password", tbPassword.Text);
                mw.StatusLabel.Text = mw.language.GetNote("saveP");
            }
            else
                mw.StatusLabel.Text = mw.language.GetNote("emPass");
        }
    }
}
