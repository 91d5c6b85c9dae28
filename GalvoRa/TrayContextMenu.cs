/*
 * Holds a tray icon, its context menu and six menu items whose captions come from the given
 * Language. The constructor only creates these objects; it adds no items to the menu and sets
 * nothing on the icon. Because the struct's fields are references, copies of it share the same
 * controls.
 */
using System.Windows.Forms;
using PelbeZo.ELocalization;

namespace GalvoRa {
    struct TrayContextMenu {
        public ContextMenuStrip menu;
        public NotifyIcon icon;
        public ToolStripMenuItem open;
        public ToolStripMenuItem add;
        public ToolStripMenuItem list;
        public ToolStripMenuItem search;
        public ToolStripMenuItem opt;
        public ToolStripMenuItem exit;
        public TrayContextMenu(Language language) {
            menu = new ContextMenuStrip();
            icon = new NotifyIcon();
            open = new ToolStripMenuItem(language.GetNote("hide"));
            add = new ToolStripMenuItem(language.GetNote("t2"));
            list = new ToolStripMenuItem(language.GetNote("t3"));
            search = new ToolStripMenuItem(language.GetNote("t4"));
            opt = new ToolStripMenuItem(language.GetNote("t5"));
            exit = new ToolStripMenuItem(language.GetNote("t6"));
        }
    }
}
