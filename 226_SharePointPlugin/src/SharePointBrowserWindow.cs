using System;
using System.Windows;
using System.Windows.Controls;

namespace SharePointPlugin
{
    /// <summary>
    /// Shows a library file of the site in a browser window, sending the sign-in cookie with the
    /// request.
    /// </summary>
    public class SharePointBrowserWindow : Window
    {
        internal readonly WebBrowser webBrowser = new WebBrowser();

        public SharePointBrowserWindow()
        {
            Width = 900;
            Height = 600;
            Content = webBrowser;
        }

        public void OpenFile(string url, string cookie)
        {
            webBrowser.Navigate(new Uri(url), null, null, string.IsNullOrEmpty(cookie) ? null : "Cookie: " + cookie + "\r\n");
        }
    }
}
