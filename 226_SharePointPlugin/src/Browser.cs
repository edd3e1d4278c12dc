/*
 * Supporting types for the SharePoint plugin's UI and its Yammer access. A tree node model feeds a
 * bound TreeView. An attached property rewrites a WPF window's native style bits to pick which
 * caption buttons appear. A login helper hosts a WinForms browser in a modal form and reads an
 * access token from the redirect URL. Data-contract classes are filled from Yammer JSON through a
 * shared generic parser: types deriving from SerializedJson<T> parse themselves from a string, and
 * the other contract classes are filled as their nested members.
 */
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Search.Query;
using Newtonsoft.Json;
using PluginContract;
using Bentley.Connect.IntegrateConnectAdvisor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml;

namespace SharePointPlugin
{
    #region treeview - controls

    /// <summary>
    /// One node of a hierarchical tree; children live in Items, so any depth is expressed by
    /// nesting TreeItem instances.
    /// </summary>
    public class TreeItem
    {
        public TreeItem()
        {
            // Starts with an empty collection so children can be added without a null check; being
            // observable, additions show up in a bound tree.
            Items = new ObservableCollection<TreeItem>();
        }
        public string Title { get; set; }
        public string Url { get; set; }
        public string Description { get; set; }
        public bool isEnabled { get; set; }
        public string UniqueId { get; set; }
        public ObservableCollection<TreeItem> Items { get; set; }
    }

    #endregion treeview - controls

    #region WindowBehavior - Controlbox

    public class WindowBehavior
    {
        
        #region Dependency Property

        public enum ControlBoxButtonToShow
        {
            All,
            CloseOnly,
            MaximizeAndClose,
            NoButtons
        };

        private static readonly Type OwnerType = typeof(WindowBehavior);

        /// <summary>
        /// Attached property whose change callback applies the style. WPF calls the callback only
        /// when the effective value changes, so setting All on a window that never held another
        /// value runs no callback and leaves its style bits untouched.
        /// </summary>
        public static readonly DependencyProperty ControlBoxStateProperty =
            DependencyProperty.RegisterAttached("ControlBoxState", typeof(ControlBoxButtonToShow), OwnerType,
                                          new FrameworkPropertyMetadata(ControlBoxButtonToShow.All, ControlBoxStateChangedCallback));

        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static ControlBoxButtonToShow GetControlBoxState(Window obj)
        {
            return (ControlBoxButtonToShow)obj.GetValue(ControlBoxStateProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static void SetControlBoxState(Window obj,ControlBoxButtonToShow value)
        {
            obj.SetValue(ControlBoxStateProperty,value);
        }

        /// <summary>
        /// Holds the value most recently set on any window; the deferred Loaded handler applies
        /// this shared value rather than one stored per window.
        /// </summary>
        private static ControlBoxButtonToShow val = ControlBoxButtonToShow.All;

        private static void ControlBoxStateChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            // Values attached to non-Window objects are ignored and never reach the native style
            // code.
            if (!(d is Window)) { return; }

            var w = d as Window;

           val = (ControlBoxButtonToShow)e.NewValue;
            
            // Before a window loads, its native handle may not exist yet, so the style change is
            // deferred to Loaded; otherwise it is applied at once.
            if (!w.IsLoaded) { w.Loaded += UpdateControlBoxWhenLoadedDelegate; } 
            else { UpateContorlBoxState(w, val); }

            // Mirrors the applied value into the read-only cache property, which outside code can
            // read but not set.
            SetControlBoxStateCache(w, val);

        }
        #endregion

        #region User32

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Index passed to Get/SetWindowLong to address the window's style bits; the three WS_
        /// flags below are the bits that get toggled.
        /// </summary>
        private const int GWL_STYLE = -16;

        private const int WS_SYSMENU = 0x80000;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        #endregion User32


        /// <summary>
        /// Runs once per subscription: it applies the state and then unsubscribes itself, so later
        /// Loaded events do not reapply it.
        /// </summary>
        private static readonly RoutedEventHandler UpdateControlBoxWhenLoadedDelegate = (sender, args) =>
        {
            if (!(sender is Window)) { return; }

            var w = (Window)sender;

            UpateContorlBoxState(w, val);

            w.Loaded -= UpdateControlBoxWhenLoadedDelegate;
        };

        /// <summary>
        /// Read-modify-write of the style bits. Starting from 0xCF0000, NoButtons clears WS_SYSMENU
        /// to give 0xC70000, hiding every caption button including close. CloseOnly clears 0x20000
        /// and 0x10000 to give 0xCC0000, and WS_SYSMENU is already set.
        /// </summary>
        private static void UpateContorlBoxState(Window w, ControlBoxButtonToShow v)
        {


            var hwnd = new System.Windows.Interop.WindowInteropHelper(w).Handle;
            if (v == ControlBoxButtonToShow.NoButtons)
            {

                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.CloseOnly)
            {
                // The & operators bind before |, so both boxes are cleared first and WS_SYSMENU is
                // then forced on, keeping the close button.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MINIMIZEBOX & ~WS_MAXIMIZEBOX | WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.MaximizeAndClose)
            {
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_MINIMIZEBOX | WS_MAXIMIZEBOX | WS_SYSMENU);
            }
            else if (v == ControlBoxButtonToShow.All)
            {
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) | WS_MINIMIZEBOX | WS_MAXIMIZEBOX | WS_SYSMENU);
            }
        }

        /// <summary>
        /// Read-only attached property: only this class holds the key, so only
        /// SetControlBoxStateCache can write it.
        /// </summary>
        private static readonly DependencyPropertyKey ControlBoxStateCacheKey =
           DependencyProperty.RegisterAttachedReadOnly("ControlBoxStateCache",
           typeof(ControlBoxButtonToShow), OwnerType,
           new FrameworkPropertyMetadata(ControlBoxButtonToShow.All));
        public static readonly DependencyProperty ControlBoxStateCacheProperty =
        ControlBoxStateCacheKey.DependencyProperty;

        /// <summary>
        /// Reads the cache property, not ControlBoxState, so it returns the value last passed
        /// through the change callback.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static ControlBoxButtonToShow GetIsHiddenCloseButton(Window obj)
        {

            return (ControlBoxButtonToShow)obj.GetValue(ControlBoxStateCacheProperty);
        }


        private static void SetControlBoxStateCache(Window obj, ControlBoxButtonToShow value)
        {
            obj.SetValue(ControlBoxStateCacheKey, value);
        }
    }
    #endregion WindowBehavior - Controlbox

    #region Yammer - Authentication

    /// <summary>
    /// Modal browser login that captures an access token from a redirect URL; the token is then
    /// read from the public accessToken field after Show returns.
    /// </summary>
    public class YammerAuthentication : IDisposable
    {
        private System.Windows.Forms.WebBrowser webBrowser;
        private DisplayLoginForm displayLoginForm;
        /// <summary>
        /// Stays null unless a navigated URL contains the token marker.
        /// </summary>
        public string accessToken;

        public YammerAuthentication()
        {
            webBrowser = new System.Windows.Forms.WebBrowser();
            // Navigated fires after every navigation, including each redirect, so the handler sees
            // every URL the login flow passes through.
            webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(webBrowser_LoadCompleted);
            webBrowser.ScriptErrorsSuppressed = true;
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public void Show(string loginUrl)
        {
            // The form is disposed when this block ends, right after ShowDialog returns.
            using (displayLoginForm = DisplayLoginForm.GetInstance())
            {
                if (string.IsNullOrEmpty(loginUrl))
                    throw new ApplicationException("The requested site does not appear to have claims enabled or the Login Url has not been set.");

                // Navigation starts before the form is shown; the browser is added to the form
                // afterwards and keeps its state.
                webBrowser.Navigate(loginUrl);

                displayLoginForm.SuspendLayout();
                displayLoginForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                displayLoginForm.Width = 925;
                displayLoginForm.Height = 525;
                displayLoginForm.Controls.Add(webBrowser);
                displayLoginForm.ResumeLayout(false);
                displayLoginForm.Text = Properties.Resources.YammerLoginWindowTitle;

                // Blocks until the form closes, either by the user or by the handler once a token
                // is found.
                displayLoginForm.ShowDialog();
            }
        }

        public void webBrowser_LoadCompleted(object sender, System.Windows.Forms.WebBrowserNavigatedEventArgs e)
        {
            if (e.Url.AbsoluteUri.Contains("access_token="))
            {
                // Keeps the text after the first marker up to any second one; for a URL ending in
                // "#access_token=abc" the token is "abc", and any further text after the marker
                // stays in the token.
                var token = Regex.Split(e.Url.AbsoluteUri, "access_token=")[1];
                accessToken = string.IsNullOrEmpty(token) ? string.Empty : token;
                // Closing the form ends ShowDialog in Show, which then returns.
                displayLoginForm.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the browser and the last form only when called with true; the public Dispose
        /// passes true.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (webBrowser != null)
                    webBrowser.Dispose();
                if (displayLoginForm != null)
                    displayLoginForm.Dispose();
            }
        }
    }

    #endregion Yammer - Authentication

    #region Yammer - JSON Objects

    [Serializable]
    public abstract class SerializedJson<T> where T : new()
    {
        /// <summary>
        /// Parses a JSON string into T by writing its UTF-8 bytes to a memory stream and reading it
        /// back with the data-contract JSON serializer.
        /// </summary>
        public static T GetInstanceFromJson(string data)
        {
            T item = default(T);

            try
            {
                var memoryStream = new MemoryStream();
                var byteArr = System.Text.Encoding.UTF8.GetBytes(data);
                memoryStream.Write(byteArr, 0, Convert.ToInt32(byteArr.Length));
                // The stream is rewound because ReadObject reads from the current position, which
                // after Write is the end.
                memoryStream.Position = 0;
                var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
                item = (T)serializer.ReadObject(memoryStream);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Error", ex);
                return item;
            }

            return item;
        }
    }

    public class YammerGroupStats
    {
        [System.Runtime.Serialization.DataMember(Name = "last_message_at")]
        public string LastMessageAt { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "last_message_id")]
        public string LastMessageID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "members")]
        public int Members { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "updates")]
        public int Updates { get; set; }
    }


    /// <summary>
    /// Member names map the JSON keys "parsed", "plain" and "rich" onto the three text forms of a
    /// message body.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class YammerMessageContent
    {
        [System.Runtime.Serialization.DataMember(Name = "parsed")]
        public string ParsedText { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "plain")]
        public string PlainText { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "rich")]
        public string RichText { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class YammerAttachment
    {
        [System.Runtime.Serialization.DataMember(Name = "id")]
        public string ID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "type")]
        public string Type { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "name")]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "url")]
        public string Url { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "web_url")]
        public string WebUrl { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "inline_url")]
        public string InlineUrl { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "liked_by")]
        public YammerLikes Likes { get; set; }

        /// <summary>
        /// The data-contract serializer does not run constructors when it creates objects, so this
        /// default applies only to instances built in code; a JSON object with no "liked_by" leaves
        /// Likes null.
        /// </summary>
        public YammerAttachment()
        {
            Likes = new YammerLikes();
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class YammerLikes
    {
        [System.Runtime.Serialization.DataMember(Name = "count")]
        public int Count { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "names")]
        public List<YammerLikeUser> Names { get; set; }

        public YammerLikes()
        {
            Names = new List<YammerLikeUser>();
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class YammerLikeUser
    {
        [System.Runtime.Serialization.DataMember(Name = "full_name")]
        public string FullName { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "permalink")]
        public string PermaLink { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "user_id")]
        public string UserID { get; set; }
    }

    /// <summary>
    /// Top-level message list parsed through the inherited GetInstanceFromJson; it reads the
    /// "messages" array.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class YammerMessages : SerializedJson<YammerMessages>
    {
        [System.Runtime.Serialization.DataMember(Name = "messages")]
        public List<YammerMessage> Messages { get; set; }

        public YammerMessages()
        {
            Messages = new List<YammerMessage>();
        }
    }

    /// <summary>
    /// Parses only the "references" array of a response; other keys in the same JSON are ignored.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class References : SerializedJson<References>
    {
        [System.Runtime.Serialization.DataMember(Name = "references")]
        public List<Reference> references { get; set; }

        public References()
        {
            references = new List<Reference>();
        }
    }

    [System.Runtime.Serialization.DataContract]
    public class Reference
    {
        [System.Runtime.Serialization.DataMember(Name = "type")]
        public string type { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "id")]
        public string id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "full_name")]
        public string full_name { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "mugshot_url")]
        public string mugshot_url { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "mugshot_url_template")]
        public string mugshot_url_template { get; set; }
    }

    /// <summary>
    /// Reads only the "id" key of a user object into userId.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class YammerUser : SerializedJson<YammerUser>
    {
        [System.Runtime.Serialization.DataMember(Name = "id")]
        public string userId { get; set; }
    }

    /// <summary>
    /// Wrapper exposing the response's meta section, whose older_available flag records whether
    /// older items can be fetched.
    /// </summary>
    public class RootObject
    {
        public Meta meta { get; set; }
    }

    public class Meta
    {
        public bool older_available { get; set; }
    }

    #endregion Yammer - JSON Objects

    /// <summary>
    /// The different library types available for browsing
    /// </summary>
    public enum LibraryTypes
    {
        AssetLibrary,
        DocumentLibrary
    }
}
