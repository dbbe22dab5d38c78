using System;
using CefSharp;

namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// Context-menu handler of the web-project browser in ProjectConfigurationView.
    /// </summary>
    public class MenuHandler : IContextMenuHandler
    {
    }

    /// <summary>
    /// Download handler of the web-project browser: OnDownloadUpdated raises OnDownloadUpdatedFired
    /// with the download's state, which the view handles when the download is complete.
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;

        public void OnDownloadUpdated(DownloadItem downloadItem)
        {
            OnDownloadUpdatedFired?.Invoke(this, downloadItem);
        }
    }

    /// <summary>
    /// Request handler of the web-project browser: OnRedirect raises AfterRedirectOccured.
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
        public event EventHandler AfterRedirectOccured;

        public void OnRedirect()
        {
            AfterRedirectOccured?.Invoke(this, EventArgs.Empty);
        }
    }
}
