/*
 * Writes timestamped snapshots of the site list into a backup folder under the working directory,
 * keeps at most five, and can reload the newest. CreateBackup reads the current sites through
 * SiteStream, writes a .txt file and an .SM file that share one timestamp name, then calls
 * DeleteOldBackup. GetAllBackups decides which backups exist by parsing timestamps from .SM file
 * names. Both pruning and GetLastBackup rebuild file names from those parsed values with the same
 * dateFormat.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GalvoRa {
    public class Backup {
        SynchronizationContext context;
        string path = Directory.GetCurrentDirectory() + @"\backup\";
        string pathSM = Directory.GetCurrentDirectory() + @"\db.SM";
        /// <summary>
        /// Used both to build file names and to parse them back. Its resolution is one second, so
        /// two backups made within the same second get the same names.
        /// </summary>
        const string dateFormat = "yyyy-MM-dd HH-mm-ss";

        public Backup(object param) {
            context = (System.Threading.SynchronizationContext)param;
            // Creating the folder here keeps Directory.GetFiles in GetAllBackups from throwing on
            // a missing directory.
            if(!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        public void CreateBackup() {
            string date = DateTime.Now.ToString(dateFormat, CultureInfo.InvariantCulture);

            try {
                string txt = "";
                SiteManager sm = SiteStream.Open();
                for(int i = 0; i < sm.Sites.Count; i++) {
                    // Each site adds five fields, each followed by the literal "Separator", so n
                    // sites give 5n fields in one unbroken string.
                    txt += sm.Sites[i].Name + "Separator";
                    txt += sm.Sites[i].Address + "Separator";
                    txt += sm.Sites[i].Login + "Separator";
                    txt += sm.Sites[i].Password + "Separator";
                    txt += sm.Sites[i].Mail + "Separator";
                }

                using (StreamWriter outputFile = new StreamWriter(path + date + ".txt")) {
                    outputFile.Write(txt);
                    outputFile.Close();
                }
                SiteStream.Save(sm, path + date + ".SM");
            }
            catch {

            }
            // Runs even when the export above threw, because the empty catch swallows any
            // exception.
            DeleteOldBackup();
        }

        public void DeleteOldBackup() {
            // The folder is rescanned on every pass; with seven backups the loop deletes the two
            // oldest pairs and stops at five.
            while(GetAllBackups().Count > 5) {   
                DateTime min = DateTime.MaxValue;
                foreach(DateTime date in GetAllBackups()) {
                    if(min > date)
                        min = date;
                }
                string minString = min.ToString(dateFormat, CultureInfo.InvariantCulture);

                File.Delete(path + minString + ".txt");
                File.Delete(path + minString + ".SM");
            }
        }

        public SiteManager GetLastBackup() {
            List<DateTime> all = GetAllBackups();
            if(all.Count == 0)
                return null;
            all.Sort();
            // After the ascending sort the last entry is the newest. Returns null when no
            // parseable .SM file exists.
            return SiteStream.Open(path + all[all.Count - 1].ToString(dateFormat, CultureInfo.InvariantCulture) + ".SM");
        }

        public List<DateTime> GetAllBackups() {
            string[] allfiles = Directory.GetFiles(path, "*.SM");
            List<DateTime> t = new List<DateTime>();
            foreach(string file in allfiles) {
                string time = Path.GetFileNameWithoutExtension(file);
                DateTime date;
                // Files whose names don't match the exact format are skipped, so they are neither
                // pruned nor restored. Only .SM files are counted, never .txt.
                if(DateTime.TryParseExact(time, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    t.Add(date);
            }
            return t;
        }

    }
}
