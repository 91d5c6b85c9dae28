/*
 * Serializable record of one saved site: name, address, login, password, mail, a favorite flag,
 * and free-form extra fields.
 */
using System;
using System.Collections.Generic;

namespace GalvoRa {
    [Serializable]
    public class Site {
        public Dictionary<string, string> OtherFields;
        private bool favorite;
        private string name;
        private string login;
        private string addr;
        private string pass;
        private string mail;

        public bool IsFavorite { get => favorite; set => favorite = value; }

        public string Name { get => name; set => name = value; }

        public string Login { get => login; set => login = value; }

        public string Address { get => addr; set => addr = value; }

        public string Password { get => pass; set => pass = value; }

        public string Mail { get => mail; set => mail = value; }

        /// <summary>
        /// All strings start empty and OtherFields is never null, so the pages can test, copy and
        /// enumerate fields without null checks.
        /// </summary>
        public Site() {
            Name = string.Empty;
            Login = string.Empty;
            Address = string.Empty;
            Password = string.Empty;
            Mail = string.Empty;
            OtherFields = new Dictionary<string, string>();
        }

        /// <summary>
        /// Returning Name means any default text display of a Site shows its name.
        /// </summary>
        public override string ToString() {
            return Name;
        }

    }
}
