/*
 * Exposes backup methods that take a prefix; CreateBackup always returns true and the other two do
 * nothing.
 */
namespace GalvoRa {
    public static class BackupManager {
        public static bool CreateBackup(string prefix) {
            return true;
        }

        public static void GetBackups(string prefix = "") {

        }

        public static void GetBackup(string prefix) {
        }
    }
}
