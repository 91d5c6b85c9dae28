/*
 * Tests Backup against the site file in a fresh temp folder: making a backup, trimming to the five
 * newest, and reading the newest back. Sites builds a SiteManager from names, and Named maps a
 * date-shaped file name to a path in the backup subfolder. Older backups are faked by writing
 * files straight into that folder, so the tests rely on Backup reading each date from a
 * "yyyy-MM-dd HH-mm-ss" name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace GalvoRa.Tests
{
    public class BackupTests : InTempFolder
    {
        // A culture whose dates hold '/', which a file name can't.
        public BackupTests() { Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); }

        /// <summary>
        /// Gives one Site per name, in the order given, with only Name set.
        /// </summary>
        static SiteManager Sites(params string[] names)
        {
            return new SiteManager { Sites = names.Select(name => new Site { Name = name }).ToList() };
        }

        /// <summary>
        /// The caller adds the extension itself, or leaves it off.
        /// </summary>
        string Named(string date) { return Path.Combine(Folder, "backup", date); }

        [Fact]
        public void CreateBackupWritesTheSiteFileAndItsTextUnderTodaysDate()
        {
            SiteStream.Save(Sites("Mail", "Bank"));
            Backup backup = new Backup(null);
            backup.CreateBackup();

            // Single also asserts that exactly one backup exists after one CreateBackup.
            DateTime date = Assert.Single(backup.GetAllBackups());
            // Duration makes the gap absolute, and a minute leaves room for a slow run.
            Assert.True((DateTime.Now - date).Duration() < TimeSpan.FromMinutes(1));
            // With the invariant culture and dashes in the time, a name looks like "2020-01-02
            // 10-00-00" and holds no '/'.
            string name = Named(date.ToString("yyyy-MM-dd HH-mm-ss", CultureInfo.InvariantCulture));
            Assert.Equal(2, SiteStream.Open(name + ".SM").Sites.Count);
            Assert.StartsWith("MailSeparator", File.ReadAllText(name + ".txt"));
        }

        [Fact]
        public void OnlyTheFiveNewestBackupsStay()
        {
            Backup backup = new Backup(null);
            for (int day = 1; day <= 5; day++)
            {
                // Five dated pairs of .SM and .txt files; the backup made below makes six, one
                // more than are kept.
                SiteStream.Save(Sites("Old"), Named("2020-01-0" + day + " 10-00-00.SM"));
                File.WriteAllText(Named("2020-01-0" + day + " 10-00-00.txt"), "");
            }
            // This name is not a bare date, so the test expects it to be neither counted nor
            // deleted.
            SiteStream.Save(Sites("Old"), Named("2020-01-01 10-00-00 - Copy.SM"));
            SiteStream.Save(Sites("Mail"));
            backup.CreateBackup();

            Assert.Equal(5, backup.GetAllBackups().Count);
            // Of six dated backups, the oldest (2 January is next) loses both of its files.
            Assert.False(File.Exists(Named("2020-01-01 10-00-00.SM")));
            Assert.False(File.Exists(Named("2020-01-01 10-00-00.txt")));
            Assert.True(File.Exists(Named("2020-01-02 10-00-00.SM")));
            Assert.True(File.Exists(Named("2020-01-01 10-00-00 - Copy.SM")));
        }

        [Fact]
        public void GetLastBackupReadsTheNewest()
        {
            Backup backup = new Backup(null);
            Assert.Null(backup.GetLastBackup());

            // The newer file is written first, so the pick follows the date in the name rather
            // than the order of writing.
            SiteStream.Save(Sites("Newer", "Bank"), Named("2020-01-02 10-00-00.SM"));
            SiteStream.Save(Sites("Older"), Named("2020-01-01 10-00-00.SM"));
            Assert.Equal(new[] { "Newer", "Bank" }, backup.GetLastBackup().Sites.Select(site => site.Name));
        }
    }
}
