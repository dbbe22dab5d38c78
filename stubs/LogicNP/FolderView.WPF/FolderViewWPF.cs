// Stands in for LogicNP's FolderView WPF control (FolderViewWPF, FolderViewNode, Utilities, SpecialFolders and
// the event args), compile-only: it shows no folders and raises no events; the settings the code makes are kept.
using System;
using System.Windows.Controls;
using LogicNP.FileViewControl;

namespace LogicNP.FolderViewControl
{
    public class FolderViewWPF : Control
    {
        public FolderViewUtilities Utilities { get; } = new FolderViewUtilities();
        public IntPtr RootPIDL { get; set; }
        public FileViewWPF FileView { get; set; }
        public bool ShowContextMenus { get; set; }
        public bool AllowNodeRenaming { get; set; }
        public event EventHandler<FolderViewEventArgs> AfterSelect;
        public event EventHandler<FolderViewCancelEventArgs> NodeRightClick;
        public void SelectNode(string path, bool expand, bool ensureVisible) { }
    }

    /// <summary>Shell item-id lists do not exist here: the PIDL is always empty.</summary>
    public class FolderViewUtilities
    {
        public IntPtr GetSpecialFolderPIDL(SpecialFolders folder) { return IntPtr.Zero; }
        public void PIDLFree(IntPtr pidl) { }
    }

    public enum SpecialFolders { MyComputer }

    public class FolderViewNode
    {
        public bool Selected { get; set; }
    }

    public class FolderViewEventArgs : EventArgs
    {
        public FolderViewNode Node { get; internal set; }
    }

    public class FolderViewCancelEventArgs : FolderViewEventArgs
    {
        public bool Cancel { get; set; }
    }
}
