/*
 * Holds the site list and stores it as a binary-serialized file, db.SM, in the working directory.
 * Open returns a manager whose Sites is null when the file is missing. Update must therefore run
 * after Open: it creates the list, replaces null site fields with empty values, and saves again
 * only if it changed something.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace GalvoRa
{
    /// <summary>
    /// BinaryFormatter needs this attribute to serialize the manager.
    /// </summary>
    [Serializable]
    public class SiteManager
    {
        public List<Site> Sites
        {
            get { return sites; }
            set { sites = value; }
        }

        List<Site> sites;
        public SiteManager() { }

        public void Update()
        {
            bool result = false;
            // A fresh empty list is not saved here; the file is first written on a later Save.
            if (Sites == null) { Sites = new List<Site>(); }
            else
            {
                foreach (Site site in Sites)
                {
                    if (site.Address == null) { site.Address = string.Empty; result = true; }
                    if (site.Login == null) { site.Login = string.Empty; result = true; }
                    if (site.Mail == null) { site.Mail = string.Empty; result = true; }
                    if (site.Name == null) { site.Name = string.Empty; result = true; }
                    if (site.OtherFields == null) { site.OtherFields = new Dictionary<string, string>(); result = true; }
                    if (site.Password == null) { site.Password = string.Empty; result = true; }
                }

                // Writes only when at least one null field was replaced.
                if (result == true) SiteStream.Save(this);
            }
        }
    }

    static class SiteStream
    {
        public static SiteManager Open()
        {
            return Open(System.IO.Directory.GetCurrentDirectory() + "\\db.SM");
        }

        public static SiteManager Open(string path)
        {
            SiteManager content = new SiteManager();
            // A missing file gives an empty manager whose Sites is still null.
            if (!System.IO.File.Exists(path)) return content;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The binder is given the types that make up the stored graph: the manager, the
                // list, sites, the string dictionary, its pairs, and the default string comparer
                // type.
                b.Binder = new PelbeZo.EConfig.AllowedTypesBinder(typeof(SiteManager), typeof(List<Site>), typeof(Site), typeof(Dictionary<string, string>), typeof(KeyValuePair<string, string>), EqualityComparer<string>.Default.GetType());
                // "as" returns null when the root object is not a SiteManager, and that null is
                // returned to the caller.
                content = b.Deserialize(fs) as SiteManager;
            }

            return content;
        }
        public static bool Save(SiteManager content)
        {
            string path = System.IO.Directory.GetCurrentDirectory() + "\\db.SM";
            // OpenOrCreate does not truncate, so the old file is deleted first; otherwise a
            // shorter graph would leave old bytes at the end.
            if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                b.Serialize(fs, content);
            }

            // Returns true whenever it finishes; failures come out as exceptions.
            return true;
        }

        /// <summary>
        /// Same steps as the other Save, but to the given path.
        /// </summary>
        public static bool Save(SiteManager content, string path)
        {
            if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                b.Serialize(fs, content);
            }

            return true;
        }
    }
}
