// Stands in for CefSharp (Cef, CefSettings, LogSeverity, DownloadItem, FrameLoadEndEventArgs and the handler
// interfaces) and CefSharp.Wpf (ChromiumWebBrowser), compile-only: there is no browser engine here, so Cef never
// becomes initialized (Initialize and Shutdown do nothing) and the browser loads nothing and raises no events.
using System;
using System.Windows.Controls;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get { return false; } }
        public static bool Initialize(CefSettings settings, bool shutdownOnExit = true) { return false; }
        public static void Shutdown() { }
    }

    public class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }
        public LogSeverity LogSeverity { get; set; }
    }

    public enum LogSeverity { Default, Disable }

    public class DownloadItem
    {
        public bool IsComplete { get; set; }
        public string Url { get; set; }
    }

    public class FrameLoadEndEventArgs : EventArgs { }

    public interface IContextMenuHandler { }
    public interface IDownloadHandler { }
    public interface IRequestHandler { }
}

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IDisposable
    {
        public string Address { get; set; }
        public bool IsBrowserInitialized { get { return false; } }
        public bool IsDisposed { get; private set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public void Dispose() { IsDisposed = true; }
    }
}
