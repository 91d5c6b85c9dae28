/*
 * Exercises how settings, languages and sites are saved and loaded, each test in a fresh temp
 * folder. Start stands in for program start, so a second call acts as a restart reading the file
 * the first call wrote. The tests check that values come back, what a missing key or file gives,
 * and that a file holding the wrong types throws SerializationException.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using PelbeZo.EConfig;
using PelbeZo.ELocalization;
using Xunit;

namespace GalvoRa.Tests
{
    public class StorageTests : InTempFolder
    {
        // As MainWindow.SetConfig opens the settings at each start.
        static ConfigStream Start()
        {
            // Builds the path with a backslash, so cfg.C lands in the current folder that
            // InTempFolder set.
            ConfigStream config = new ConfigStream(Directory.GetCurrentDirectory() + "\\cfg.C");
            // These values are defaults; on the second Start, the "eng" read from the file is
            // expected to win over "rus".
            config.BeginInit();
            config.Add("Favorite", 0);
            config.Add("Tray", true);
            config.Add("Start", false);
            config.Add("Lang", "rus");
            config.Add("Lock", false);
            config.Add("Password", string.Empty);
            config.EndInit();
            return config;
        }

        [Fact]
        public void SettingsAreWrittenAndAnEditSurvivesTheNextStart()
        {
            ConfigStream config = Start();
            Assert.True(File.Exists(Path.Combine(Folder, "cfg.C")));
            Assert.Equal("rus", config.GetByKey("Lang"));
            Assert.True(config.EditValue("Lang", "eng"));
            // EditValue succeeds only for a key that already exists.
            Assert.False(config.EditValue("Unknown", 1));
            config.Add("Unknown", 1);

            ConfigStream again = Start();
            Assert.Equal("eng", again.GetByKey("Lang"));
            Assert.Equal(0, again.GetByKey("Favorite"));
            // The Add after EndInit is not kept across the restart, and an unknown key yields this
            // text.
            Assert.Equal("The wrong key!", again.GetByKey("Unknown"));
        }

        [Fact]
        public void FilesHoldingOtherTypesAreRefused()
        {
            using (FileStream fs = File.Create(Path.Combine(Folder, "cfg.C")))
                new BinaryFormatter().Serialize(fs, new Dictionary<string, object> { { "Lang", new System.Version(1, 0) } });
            Assert.Throws<SerializationException>(() => Start());

            using (FileStream fs = File.Create(Path.Combine(Folder, "db.SM")))
                new BinaryFormatter().Serialize(fs, new System.Version(1, 0));
            // Open with no argument reads db.SM from the current folder.
            Assert.Throws<SerializationException>(() => SiteStream.Open());
        }

        [Fact]
        public void LanguageComesBackFromItsFile()
        {
            string path = Path.Combine(Folder, "eng.L");
            // The null value checks that a null note survives the round trip.
            Language language = new Language(new Dictionary<string, string> { { "t1", "Home" }, { "empty", null } });
            language.Name = "English";
            LanguageStream.Save(language, path);
            Language back = LanguageStream.Open(path);
            Assert.Equal("English", back.Name);
            Assert.Equal(language.GetContent(), back.GetContent());
            // A key the file lacks gives "undefind" instead of throwing.
            Assert.Equal("undefind", back.GetNote("t2"));

            language.Name = null;
            LanguageStream.Save(language, path);
            Assert.Null(LanguageStream.Open(path).Name);
            // A null language is saved and read back as null.
            LanguageStream.Save(null, path);
            Assert.Null(LanguageStream.Open(path));
        }

        [Fact]
        public void SitesComeBackFromTheSiteFile()
        {
            // With no site file yet, Open is expected to give an empty manager.
            SiteManager manager = SiteStream.Open();
            manager.Update();
            Assert.Empty(manager.Sites);

            Site site = new Site { Name = "Mail", Address = "mail.example", Login = "me", Password = "secret", Mail = "me@mail.example", IsFavorite = true };
            site.OtherFields.Add("PIN", "1234");
            manager.Sites.Add(site);
            SiteStream.Save(manager);

            Site back = Assert.Single(SiteStream.Open().Sites);
            Assert.Equal(new[] { "Mail", "mail.example", "me", "secret", "me@mail.example" }, new[] { back.Name, back.Address, back.Login, back.Password, back.Mail });
            Assert.True(back.IsFavorite);
            Assert.Equal("1234", back.OtherFields["PIN"]);
        }

        [Fact]
        public void UpdateFillsTheNullFieldsOfALoadedFileAndSavesThem()
        {
            // The site's Login and OtherFields are saved as null.
            SiteStream.Save(new SiteManager { Sites = new List<Site> { new Site { Name = "Mail", Login = null, OtherFields = null } } });
            SiteStream.Open().Update();

            // Reading again shows that Update both filled the nulls and saved the file.
            Site back = SiteStream.Open().Sites[0];
            Assert.Equal(string.Empty, back.Login);
            Assert.Empty(back.OtherFields);
        }
    }
}
