// Stand-in for SharePoint's client object model (outside code; its server is not here). Queries are
// built as the real library builds them, but ExecuteQuery reaches no server: it fails with the
// WebException of a request that could not connect, and nobody is ever signed in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net;
using System.Security;

namespace Microsoft.SharePoint.Client
{
    public enum ClientAuthenticationMode
    {
        Default,
        FormsAuthentication,
        Anonymous,
    }

    public enum FileSystemObjectType
    {
        Invalid = -1,
        File = 0,
        Folder = 1,
        Web = 2,
    }

    public class WebRequestExecutor
    {
        public HttpWebRequest WebRequest { get; internal set; }
    }

    public class WebRequestEventArgs : EventArgs
    {
        public WebRequestExecutor WebRequestExecutor { get; internal set; }
    }

    public class ClientContext : IDisposable
    {
        public ClientContext(string webFullUrl)
        {
            Url = webFullUrl;
            Web = new Web();
        }

        public string Url { get; private set; }
        public Web Web { get; private set; }
        public ClientAuthenticationMode AuthenticationMode { get; set; }
        public ICredentials Credentials { get; set; }

        public event EventHandler<WebRequestEventArgs> ExecutingWebRequest;

        public void Load<T>(T clientObject, params Expression<Func<T, object>>[] retrievals)
        {
        }

        /// <summary>Sends the batched queries: the request is made and handed to the handlers, then fails to connect.</summary>
        public void ExecuteQuery()
        {
            HttpWebRequest request = (HttpWebRequest)System.Net.WebRequest.Create(new Uri(new Uri(Url), "_vti_bin/client.svc/ProcessQuery"));
            ExecutingWebRequest?.Invoke(this, new WebRequestEventArgs { WebRequestExecutor = new WebRequestExecutor { WebRequest = request } });
            throw new WebException("No SharePoint server answers here: " + Url, WebExceptionStatus.ConnectFailure);
        }

        public void Dispose()
        {
        }
    }

    public class Web
    {
        public ListCollection Lists { get; } = new ListCollection();
    }

    public class ListCollection
    {
        public List GetByTitle(string title)
        {
            return new List(title);
        }
    }

    public class List
    {
        internal List(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        public ListItemCollection GetItems(CamlQuery query)
        {
            return new ListItemCollection();
        }
    }

    public class CamlQuery
    {
        public string ViewXml { get; set; }
        public string FolderServerRelativeUrl { get; set; }
    }

    /// <summary>The items a query returns: empty until a server fills them, which none does here.</summary>
    public class ListItemCollection : IEnumerable<ListItem>
    {
        private readonly List<ListItem> m_items = new List<ListItem>();

        public int Count { get { return m_items.Count; } }

        public IEnumerator<ListItem> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class ListItem
    {
        public Dictionary<string, object> FieldValues { get; } = new Dictionary<string, object>();
        public FileSystemObjectType FileSystemObjectType { get; set; }

        public object this[string fieldName]
        {
            get { return FieldValues.TryGetValue(fieldName, out object value) ? value : null; }
            set { FieldValues[fieldName] = value; }
        }
    }

    public class SharePointOnlineCredentials : ICredentials
    {
        public SharePointOnlineCredentials(string username, SecureString password)
        {
            UserName = username;
        }

        public string UserName { get; private set; }

        public NetworkCredential GetCredential(Uri uri, string authType)
        {
            return null;
        }

        /// <summary>Signs in to the online service: nobody can sign in here.</summary>
        public string GetAuthenticationCookie(Uri url)
        {
            throw new WebException("No sign-in service answers here: " + url, WebExceptionStatus.ConnectFailure);
        }
    }
}
