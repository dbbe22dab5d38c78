// Stands in for LogicNP's FileView WPF control (FileViewWPF, ListItem and its event args), compile-only:
// the control lists no files and raises no events; the settings the code makes are kept.
using System;
using System.Windows.Controls;

namespace LogicNP.FileViewControl
{
    public class FileViewWPF : Control
    {
        public string CurrentFolder { get; set; }
        public bool ShowContextMenus { get; set; }
        public bool AllowItemRenaming { get; set; }
        public bool ShowBackgroundMenu { get; set; }
        public event EventHandler<FileViewEventArgs> AfterSelectionChange;
        public event EventHandler<FileViewCancelEventArgs> ItemDblClick;
        public event EventHandler<FileViewCancelEventArgs> ItemRightClick;
    }

    public class ListItem
    {
        public string DisplayName { get; internal set; }
        public string Path { get; internal set; }
        public bool Selected { get; internal set; }
        public bool IsFolder() { return System.IO.Directory.Exists(Path); }
    }

    public class FileViewEventArgs : EventArgs
    {
        public ListItem Item { get; internal set; }
    }

    public class FileViewCancelEventArgs : FileViewEventArgs
    {
        public bool Cancel { get; set; }
    }
}

// A namespace the callers import without using anything from it.
namespace LogicNP.FileView.WPF { internal static class Unused { } }
