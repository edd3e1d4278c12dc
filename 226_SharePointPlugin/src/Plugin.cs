/*
 * Connects a desktop host to a SharePoint site and a Yammer group. It signs in to SharePoint by
 * collecting authentication cookies and queries SharePoint lists through a client context to build
 * product-to-library mappings and folder trees. It also calls the Yammer REST API with a bearer
 * token to read, search, like and reply to posts. Initialize must run first, because every path
 * reads the site address, list and field names and the access token from the static
 * PluginConfigManager. The static cookie container is filled by SetCookieContainer or Login, and
 * TestPluginCookie attaches it to the instance's ClientContext, which the list queries then reuse.
 */
using Microsoft.SharePoint.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PluginContract;
using Bentley.Connect.IntegrateConnectAdvisor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace SharePointPlugin
{
    public partial class Plugin : IPluginCA
    {
        /// <summary>
        /// Client context shared by all list queries of this instance. It is created in
        /// TestPluginCookie or loginUsingCredentials and reused afterwards, so
        /// GetAllProductLibraryMapping, getProductFolder and createTreeViewAsync depend on one of
        /// those having run first.
        /// </summary>
        private ClientContext m_context;

        /// <summary>
        /// Configuration of the executing assembly, opened in the constructor;
        /// loginUsingCredentials reads the UserName and Password app settings from it.
        /// </summary>
        internal static Configuration appConfig;
        public static string iconPath, cookieStorePath;
        static string sessionCookie = String.Empty;
        static string yamtrackCookie = String.Empty;
        /// <summary>
        /// One tree window shared by all instances; each folder view closes the previous window
        /// before opening a new one.
        /// </summary>
        private static TreeViewWindow treeWindow = null;
        /// <summary>
        /// Owner window for the tree view, stored here by the folder view methods before the window
        /// is created.
        /// </summary>
        internal static Window parentWindow;
        /// <summary>
        /// Cookies attached to SharePoint requests. The field is static so the static request
        /// helpers can reach it. This initial container is replaced by a new one whenever a login
        /// succeeds.
        /// </summary>
        static CookieContainer m_cookieContainer = new CookieContainer(2);

        public Plugin()
        {
            // A failure to open the configuration is only logged, which leaves appConfig unset.
            try
            {
                appConfig = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
                
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in Plugin constructor", ex);
            }
        }
        /// <summary>
        /// This function will initialize the plugin 
        /// </summary>
        public void Initialize(List<KeyValuePair<string, string>> pluginConfigurations)
        {
            Logger.info("============================ SharePoint initialized ================================");
            // Configuration is loaded before the properties below are copied from
            // PluginConfigManager; they hold the values as of this call.
            PluginConfigManager.initConfigData(pluginConfigurations);
            OrgData = PluginConfigManager.orgData;
            OrgSocialChannel = PluginConfigManager.orgSocialChannelName;
            YammerGroupName = PluginConfigManager.yammerGroupName;
        }

        public bool SetCookieContainer()
        {
            try
            {
                Logger.info("In SetCookieContainer method of Plugin");
                // Reads the authentication cookies for the configured site. A null collection
                // means no session, and the method returns false.
                CookieCollection cookieCollection = ClaimsWebAuth.ExtractAuthCookiesFromUrl(PluginConfigManager.siteUrl);
                if (cookieCollection != null)
                {
                    // A fresh container replaces the earlier one, so cookies from a previous
                    // session are dropped rather than merged.
                    m_cookieContainer = new CookieContainer();
                    // The FedAuth cookie text becomes PluginCookie, which the tree window later
                    // receives. The CookieCollection name indexer returns null when that cookie is
                    // absent, and the resulting exception ends in the catch, which returns false.
                    this.PluginCookie = cookieCollection["FedAuth"].ToString();
                    foreach (Cookie item in cookieCollection)
                    {
                        Logger.info("SetCookieContainer method: Cookie in cookieCollection: " + item.Name);
                        m_cookieContainer.Add(item);
                    }
                }
                else
                {
                    Logger.info("cookieCollection is null in SetCookieContainer method of Plugin");
                    return false;
                }
                return true;

            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in SetCookieContainer method of Plugin", ex);
                return false;
            }
        }

        public bool TestPluginCookie()
        {
            try
            {
                Logger.info("In TestPluginCookie method of Plugin");
                // The context is created only once and kept for later calls and queries.
                if (m_context == null)
                {
                    m_context = new ClientContext(PluginConfigManager.siteUrl);
                }

                // Every request the context sends carries the shared cookie container, so the
                // query below succeeds only if those cookies are still accepted by the site.
                m_context.ExecutingWebRequest += (sender, e) => e.WebRequestExecutor.WebRequest.CookieContainer = m_cookieContainer;
                // An empty round trip used as a session check. A WebException means the cookies
                // were rejected and the caller is told to log in again; other exception types are
                // not caught here and reach the caller.
                m_context.ExecuteQuery();
            }
            catch (WebException ex)
            {
                Logger.OperationError("Exception in testCookie method (Relogin will start now)", ex);
                return false;
            }
            Logger.info("TestCookie done successfully returning true");
            return true;
        }

        public bool Login()
        {

            try
            {
                // Returns false without trying when a login window is already open, so two
                // interactive logins do not run at once.
                if (!DisplayLoginForm.IsLoginWindowOpen())
                {
                    Logger.info("In Login method of Plugin");

                    // Interactive sign-in that returns the authenticated cookies; a null result is
                    // treated as a failed login.
                    CookieCollection cookieCollection = ClaimClientContext.GetAuthenticatedContext(PluginConfigManager.siteUrl);
                    if (cookieCollection != null)
                    {
                        // Same container rebuild as in SetCookieContainer. Login does not create
                        // the client context, so TestPluginCookie is what connects these cookies
                        // to list queries.
                        m_cookieContainer = new CookieContainer();
                        this.PluginCookie = cookieCollection["FedAuth"].ToString();
                        foreach (Cookie item in cookieCollection)
                        {
                            m_cookieContainer.Add(item);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.OperationError("Login failed in Login method of Plugin", ex);
                return false;
            }
        }

        public void LoginForYammer()
        {
            try
            {
                if (!DisplayLoginForm.IsLoginWindowOpen())
                {
                    Logger.info("In YammerLogin method of Plugin");
                    YammerAuthentication yammerLogin = new YammerAuthentication();
                    // Shows the OAuth dialog, then copies its token into the shared configuration.
                    // getYammerData and getYammerSearchResults test that token for empty before
                    // calling the API.
                    yammerLogin.Show("https://www.yammer.com/dialog/oauth?client_id=YOUR_CLIENT_ID&redirect_uri=https://www.yammer.com/example-network&response_type=token");
                    PluginConfigManager.accessToken = yammerLogin.accessToken;
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in LoginForYammer", ex);
            }
        }

        public void Login(string username, string password)
        {
        }

        /// <summary>
        /// Signs in with a user name and password through SharePointOnlineCredentials. When either
        /// argument is null, both values are taken from the app settings.
        /// </summary>
        void loginUsingCredentials(string username, string password)
        {
            try
            {
                if (username == null || password == null)
                {
                    username = appConfig.AppSettings.Settings["UserName"].Value;
                    password = appConfig.AppSettings.Settings["Password"].Value;
                }

                Logger.info("In Login method of SharePointPlugin");
                m_context = new ClientContext(PluginConfigManager.siteUrl);

                // The password is copied one character at a time into a SecureString, the type
                // SharePointOnlineCredentials accepts.
                var passWord = new SecureString();
                m_context.AuthenticationMode = ClientAuthenticationMode.Anonymous;

                foreach (var c in password.ToCharArray())
                    passWord.AppendChar(c);

                var credentials = new SharePointOnlineCredentials(username, passWord);
                var uri = new Uri(PluginConfigManager.siteUrl);
                // The authentication cookie string becomes PluginCookie, as in the cookie-based
                // logins.
                PluginCookie = credentials.GetAuthenticationCookie(uri);
                m_context.Credentials = credentials;

                // Runs a query to confirm the credentials. Any failure is only logged; the caller
                // receives no result either way.
                m_context.ExecuteQuery();
                Logger.info("Successfully Logged in");
                Logger.info("Current Session cookie obtained");
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in loginUsingCredentials method of SharePointPlugin", ex);
            }
        }

        /// <summary>
        /// Reads every row of the configured mapping list and turns each row that has a product
        /// value into a ProductLibraryMapping. On any failure it returns the entries gathered so
        /// far, which may be an empty list.
        /// </summary>
        public List<ProductLibraryMapping> GetAllProductLibraryMapping()
        {
            Logger.info("In GetAllProductLibraryMapping method of Plugin");
            List<ProductLibraryMapping> productLibraryMappingList = new List<ProductLibraryMapping>();
            try
            {
                List prodLibraryMapList = m_context.Web.Lists.GetByTitle(PluginConfigManager.sharePointListName);
                Logger.info("SharePoint List Name : " + PluginConfigManager.sharePointListName);

                CamlQuery camlQuery = new CamlQuery();
                // An empty View element applies no filter, so every item of the list is returned.
                camlQuery.ViewXml = "<View></View>";
                ListItemCollection prodLibMapItems = prodLibraryMapList.GetItems(camlQuery);
                m_context.Load(prodLibMapItems);
                Logger.info("Executing method to get all Product Library Mapping.");
                m_context.ExecuteQuery();
                Logger.info("AL:Done with Execute method of Product Library Mapping.");
                Logger.info("Writing Product Library Mapping data Started..");

                if (prodLibMapItems != null)
                {
                    Logger.info("items returned from mapping table Count : " + prodLibMapItems.Count);
                    ProductLibraryMapping libMapper;
                    string productInfo;
                    string[] productValue;
                    foreach (Microsoft.SharePoint.Client.ListItem item in prodLibMapItems)
                    {
                        libMapper = new ProductLibraryMapping();
                        try
                        {
                            // Logs each row's field names. An error while reading them is logged
                            // and does not skip the row.
                            foreach (var key in item.FieldValues.Keys.ToList())
                            {
                                Logger.info("Field Key Name for Library Mapping : " + key);
                            }
                        }
                        catch(Exception ex)
                        {
                            Logger.OperationError("Error while getting keys of items", ex);
                        }
                        // The product value is empty when the field is missing from the row or
                        // holds null; such rows are skipped below.
                        productInfo = item.FieldValues.ContainsKey(PluginConfigManager.bentley_Product) ? ((item[PluginConfigManager.bentley_Product] != null) ? item[PluginConfigManager.bentley_Product].ToString() : "") : "";
                        Logger.info("product returned: " + productInfo);

                        // Added the below condition for an implicit check that there exists a mapping.
                        if (!string.IsNullOrEmpty(productInfo))
                        {
                            // The product value is read as id_name, so "12_Road" gives ProductID
                            // "12" and ProductName "Road", and any text after a second underscore
                            // is dropped. A value with no underscore makes productValue[1] throw,
                            // which ends the loop in the outer catch and returns the entries added
                            // so far.
                            productValue = productInfo.Split('_');
                            libMapper.ProductID = productValue[0];
                            libMapper.ProductName = productValue[1];
                            libMapper.LibraryName = item.FieldValues.ContainsKey(PluginConfigManager.assetLibrary) ? ((item[PluginConfigManager.assetLibrary] != null) ? item[PluginConfigManager.assetLibrary].ToString() : "") : "";
                            // The library type comes from configuration rather than from the row,
                            // so every entry gets the same type.
                            libMapper.LibraryType = PluginConfigManager.libraryType;

                            Logger.info("Product ID :" + libMapper.ProductID);
                            Logger.info("Product Name :" + libMapper.ProductName);
                            Logger.info("Asset Library Name :" + libMapper.LibraryName);
                            Logger.info("Asset Library Type :" + libMapper.LibraryType);

                            productLibraryMappingList.Add(libMapper);
                        }
                    }
                }
                else
                {
                    Logger.info("Library mapping return null items");
                }
                
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed to Get Product Library Mapping data.", ex);
            }
            return productLibraryMappingList;
        }

        public List<CAProperties> GetRootFolderList(string libraryName, string generation, string releaseLabel)
        {
            Logger.info("In GetRootFolderList method of Plugin");

            // Dispatches on the configured library type string. Any value other than the two
            // LibraryTypes names returns null rather than an empty list.
            if (PluginConfigManager.libraryType.Equals(LibraryTypes.DocumentLibrary.ToString()))
            {
                return GetDocumentLibraryRootFoldersList(libraryName, generation, releaseLabel);
            }
            else if (PluginConfigManager.libraryType.Equals(LibraryTypes.AssetLibrary.ToString()))
            {
                return GetAssetLibraryRootFoldersList(libraryName, generation, releaseLabel);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts a product release label into the naming used in SharePoint for the given
        /// generation.
        /// </summary>
        private string getSharePointReleaseLabel(string generation, string productReleaseLabel)
        {
            string sharePointReleaseLabel = string.Empty;

            try
            {
                /*This code is written to handle the return relase data for v8i and CONECT for different library.
                 *V8i returns SS1,SS3,SS4,SS6,SS7 and Base
                 * CONNECT return ,SSU2, SSU3, UPDATE 1, UPDATE 2, Base
                 * here we will handle such cases.
                 */
                if (!String.IsNullOrEmpty(productReleaseLabel))
                {
                    // generation is compared exactly and case-sensitively. Any other generation,
                    // or a null or empty label, leaves the result as an empty string.
                    if (generation.Equals("V8i"))
                    {
                        if (productReleaseLabel.Contains("Base"))
                        {
                            sharePointReleaseLabel = "Base";
                        }
                        else
                        {
                            // Only the label's final character is kept, so a label ending in 4
                            // becomes "SS4".
                            sharePointReleaseLabel = "SS" + productReleaseLabel.Substring(productReleaseLabel.Length - 1);
                        }
                    }
                    else if (generation.Equals("CONNECT Edition"))
                    {
                        if (productReleaseLabel.Contains("Base"))
                        {
                            sharePointReleaseLabel = "Base";
                        }
                        else
                        {
                            // Only the last character carries over, so "SSU2" becomes "Update 2".
                            sharePointReleaseLabel = "Update " + productReleaseLabel.Substring(productReleaseLabel.Length - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in getSharePointReleaseLabel method of plugin", ex);
            }

            Logger.info("In GetSharePointReleaseLabel method of Plugin and generated releaseLabel is:"+ sharePointReleaseLabel);
            return (sharePointReleaseLabel);
        }

        /// <summary>
        /// This function is used to get all product Ids under a productFolder.
        /// It will return all the child Ids of a product folder, which is a root folder name and will be unique for every release 
        /// This function is used to handle same case when we will get multiple product near release label field.
        /// </summary>
        /// <param name="productId"> This will be a active product selected by the user</param>
        /// <returns> It will return list of all the relative url currently active for a product</returns>
        public List<string> getProductFolder(string productId)
        {
            // Collects the relative URL of every item in the Documents list whose configured
            // product-id field equals productId.
            List<string> retList = new List<string>();
            try
            {

                CamlQuery camlQuery = new CamlQuery();
                // The product id is XML-escaped before it is placed into the CAML Number value.
                camlQuery.ViewXml = "<View>" +
                                     "<Query>" +
                                     "<Where>" +
                                         "<Eq>" +
                                             "<FieldRef Name=" + PluginConfigManager.fieldProductId + "/>" +
                                             "<Value Type='Number'>" + SecurityElement.Escape(productId) + "</Value>" +
                                         "</Eq>" +
                                     "</Where>" +
                                     "</Query>" +
                                 "</View>";

                // Queries the list titled "Documents", not the configured mapping list.
                List docLibName = m_context.Web.Lists.GetByTitle("Documents");
                ListItemCollection listItems = docLibName.GetItems(camlQuery);
                m_context.Load(listItems);
                m_context.ExecuteQuery();

                foreach (ListItem item in listItems)
                {
                    // A matching item whose relative-URL field is null throws here, and the method
                    // returns the URLs gathered before that item.
                    retList.Add(item[PluginConfigManager.relativeUrl].ToString());
                }
                
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed to get Product folder", ex);
            }
            return retList;
        }

        public List<CAProperties> GetModulesList(string libraryName, string serverRelativeUrl, string rootFolderId)
        {
            Logger.info("In GetModulesList method of Plugin");

            // Same dispatch as GetRootFolderList. An unrecognised library type returns null.
            if (PluginConfigManager.libraryType.Equals(LibraryTypes.DocumentLibrary.ToString()))
            {
                return GetDocumentLibraryModulesList(libraryName, serverRelativeUrl, rootFolderId);
            }
            else if (PluginConfigManager.libraryType.Equals(LibraryTypes.AssetLibrary.ToString()))
            {
                return GetAssetLibraryModulesList(libraryName, serverRelativeUrl, rootFolderId);
            }
            else
            {
                return null;
            }
            
        }

        #region TreeViewCode

        /// <summary>
        /// Declared async void, so the caller cannot await the view or observe its exceptions; the
        /// two branch methods catch and log their own errors. An unrecognised library type does
        /// nothing.
        /// </summary>
        public async void getFolderData(Window ownerWindow, string title, string serverRelativeUrl, string rootFolderId)
        {
            if (PluginConfigManager.libraryType.Equals(LibraryTypes.DocumentLibrary.ToString()))
            {
                await getDLFolderData(ownerWindow, title, serverRelativeUrl, rootFolderId);
            }
            else if (PluginConfigManager.libraryType.Equals(LibraryTypes.AssetLibrary.ToString()))
            {
                await getALFolderData(ownerWindow, title, serverRelativeUrl, rootFolderId);
            }
        }

        #region DL Methods

        /// <summary>
        /// Opens a new tree window owned by ownerWindow, builds the tree in the background, then
        /// passes it together with PluginCookie to the window.
        /// </summary>
        async private Task getDLFolderData(Window ownerWindow, string title, string serverRelativeUrl, string rootFolderId)
        {
            try
            {
                parentWindow = ownerWindow;
                // The earlier window is closed before it is replaced, which keeps at most one tree
                // window open.
                if (treeWindow != null)
                {
                    treeWindow.Close();
                    treeWindow = null;
                }
                treeWindow = new TreeViewWindow();
                treeWindow.Owner = parentWindow;
                treeWindow.Title = title;
                // The window appears before the data arrives. The await below resumes on the
                // calling UI thread, so showTreeView can update the window.
                treeWindow.Show();

                var task = await createTreeViewAsync(serverRelativeUrl, rootFolderId);
                ObservableCollection<TreeItem> treeItems = task;
                treeWindow.showTreeView(treeItems, this.PluginCookie);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in DL View", ex);
            }
        }

        /// <summary>
        /// Loads every item under serverRelativeUrl and nests the items by parent unique id. Items
        /// whose parent id equals rootFolderId become top-level nodes.
        /// </summary>
        async private Task<ObservableCollection<TreeItem>> createTreeViewAsync(string serverRelativeUrl, string rootFolderId)
        {
            ObservableCollection<TreeItem> treeItems = new ObservableCollection<TreeItem>();
            // The synchronous ExecuteQuery runs on a thread-pool thread. The collection is
            // returned only after that work finishes.
            await Task.Run(() =>
            {
                Logger.info("In CreateTreeView method of plugin");
                Logger.info("ServerRelativeUrl: " + serverRelativeUrl);
                Logger.info("Root Folder Id: " + rootFolderId);
                try
                {
                    CamlQuery camlQuery = new CamlQuery();
                    // RecursiveAll returns files and folders at every depth under
                    // FolderServerRelativeUrl. The sort on the sequence field sets the order of
                    // siblings, and a parent has to come before its children for the attach step
                    // below to place them.
                    camlQuery.ViewXml = "<View Scope='RecursiveAll'><Query><OrderBy><FieldRef Name=" + PluginConfigManager.sequenceNumber + "/></OrderBy></Query></View>";
                    camlQuery.FolderServerRelativeUrl = serverRelativeUrl;

                    List docLibName = m_context.Web.Lists.GetByTitle("Documents");
                    ListItemCollection listItems = docLibName.GetItems(camlQuery);
                    m_context.Load(listItems);
                    m_context.ExecuteQuery();

                    Logger.info("Done with Execute method of getFolderData");
                    Logger.info("Writing Folder data Started..");

                    foreach (ListItem item in listItems)
                    {
                        Logger.info("File Type: " + item.FileSystemObjectType);

                        TreeItem tItem = new TreeItem();
                        tItem.Title = item[PluginConfigManager.title] != null ? item[PluginConfigManager.title].ToString() : item[PluginConfigManager.fileLeafRef].ToString();
                        //Name and Title are required fields/columns in sharedocuments so for folders, they will always have 'Name' while it is not necessary to be have a title but if it has a title then folder will probably have Name different from Title as title can be changed in sharepoint afterwards, in case title is not present, name will be used instead
                        Logger.info("File Name: " + tItem.Title);

                        //Extra condition for folder filter to show files only, serverRedirectUrl was showing issue in case of folders
                        if (item.FileSystemObjectType.ToString() == "File" && item[PluginConfigManager.relativeUrl] != null && item[PluginConfigManager.fileDirectory] != null)
                        {
                            // mp4 and wmv files link to the library's AllItems page, with the item
                            // as id and its folder as parent. Other files use serverRedirectUrl,
                            // and folders keep a null Url.
                            if (item[PluginConfigManager.fileType].ToString() == "mp4" || item[PluginConfigManager.fileType].ToString() == "wmv")
                            {
                                string videoUrl = item[PluginConfigManager.relativeUrl].ToString() + "&parent=" + item[PluginConfigManager.fileDirectory].ToString();
                                // Spaces become %20 and slashes become %2f, so "A B/c.mp4" is sent
                                // as "A%20B%2fc.mp4".
                                tItem.Url = PluginConfigManager.siteUrl + "/Shared%20Documents/Forms/AllItems.aspx?id=" + (videoUrl).Replace(" ", "%20").Replace("/", "%2f");
                            }
                            else
                            {
                                tItem.Url = item[PluginConfigManager.serverRedirectUrl] != null ? item[PluginConfigManager.serverRedirectUrl].ToString() : null;
                            }
                            Logger.info("File Url: " + tItem.Url);
                        }

                        tItem.UniqueId = item[PluginConfigManager.uniqueId] != null ? item[PluginConfigManager.uniqueId].ToString() : null;
                        Logger.info("Unique ID: " + tItem.UniqueId);

                        tItem.Description = item[PluginConfigManager.moduleDescription] != null ? item[PluginConfigManager.moduleDescription].ToString() : null;
                        Logger.info("Description : " + tItem.Description);

                        /*If an item is root folder of the product then the value EWP - ParentUniqueId - of that item will be null, so we go zero level deep in recursive search and it will be a starting point of the JSON.
                         If an item is has a value of parentUniqueId then we will search whether parent is present for each item, if parent is present then we continue
                        adding this item as a child of that parent else we recursively search for parent and add the items into correct tree structure */
                        string parentId = item[PluginConfigManager.parentUniqueId] != null ? item[PluginConfigManager.parentUniqueId].ToString().ToLower() : "";
                        Logger.info("Parent Unique Id: " + parentId);

                        // The parent id is normalised by lower-casing it and removing braces.
                        // rootFolderId is compared as given, so it must already be lower-case and
                        // brace-free to match top-level items.
                        parentId = parentId.Replace("{", string.Empty).Replace("}", string.Empty);
                        Logger.info("Searching for Parent.");

                        if (rootFolderId.Equals(parentId))
                        {
                            treeItems.Add(tItem);
                        }
                        else
                        {
                            // Each top-level node is checked directly, then its subtree is
                            // searched through searchForParent, and the first match receives the
                            // item. If no placed node matches, the item is not added to the tree.
                            foreach (var a in treeItems)
                            {
                                if (a.UniqueId.Equals(parentId))
                                {
                                    a.Items.Add(tItem);
                                    break;
                                }

                                Logger.info("Calling searchForParent method.");
                                TreeItem parent = searchForParent(a, parentId);
                                if (parent != null)
                                {
                                    parent.Items.Add(tItem);
                                    Logger.info("Item Successfully added to Tree Structure");
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure keeps the nodes built before it, and the method still returns that
                    // partial tree.
                    Logger.OperationError("In getFolderData of SharePointPlugin : Failed to Get Folder Data.", ex);
                }
            });
            return treeItems;
        }
        #endregion

        #region AL Methods

        /// <summary>
        /// Same flow as getDLFolderData, but rootFolderId is not passed to the tree builder.
        /// </summary>
        async private Task getALFolderData(Window ownerWindow, string title, string serverRelativeUrl, string rootFolderId)
        {
            try
            {
                parentWindow = ownerWindow;
                if (treeWindow != null)
                {
                    treeWindow.Close();
                    treeWindow = null;
                }
                treeWindow = new TreeViewWindow();
                treeWindow.Owner = parentWindow;
                treeWindow.Title = title;
                treeWindow.Show();

                var task = await createALTreeViewAsync(serverRelativeUrl);
                ObservableCollection<TreeItem> treeItems = task;
                treeWindow.showTreeView(treeItems, this.PluginCookie);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in AL View", ex);
            }
        }

        async private Task<ObservableCollection<TreeItem>> createALTreeViewAsync(string serverRelativeUrl)
        {
            ObservableCollection<TreeItem> treeItems = new ObservableCollection<TreeItem>();
            await Task.Run(() =>
            {
            });
            return treeItems;
        }
        #endregion

        #region Recursive search Parent

        /// <summary>
        /// Depth-first search below parentData for a node whose UniqueId equals parentId, using an
        /// ordinal string comparison. parentData itself is not tested, because callers check
        /// top-level nodes before calling. A null parentData or no match returns null.
        /// </summary>
        public TreeItem searchForParent(TreeItem parentData, string parentId)
        {
            if (parentData != null)
            {
                foreach (TreeItem item in parentData.Items)
                {
                    if (item.UniqueId == parentId)
                    {
                        return item;
                    }
                    else
                    {
                        // Nodes with no children are not searched further.
                        if (item.Items.Count != 0)
                        {
                            TreeItem found = searchForParent(item, parentId);
                            if (found != null)
                                return found;
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        #endregion

        #region Yammer.net Code
        /// <summary>
        /// Loads a whole thread. It fetches the current user first, then every page of messages,
        /// and maps each message to CAProperties with the author's name, avatar and like state.
        /// Errors are logged, and the messages mapped so far are returned.
        /// </summary>
        public List<CAProperties> GetCompletePost(string messageId)
        {
            List<CAProperties> plgnMsgs = new List<CAProperties>();
            YammerMessages yamMessages = new YammerMessages();
            References references = new References();
            try
            {
                Logger.info("In GetCompletePost method of Yammer.");
                #region GetCurrentUser
                // The current user is needed to compute IsLiked below. An empty response yields a
                // default YammerUser.
                string responseFromServer = MakeGetRequest("https://www.yammer.com/api/v1/users/current.json", PluginConfigManager.accessToken);
                var currentUser = responseFromServer != string.Empty ? SerializedJson<YammerUser>.GetInstanceFromJson(responseFromServer) : new YammerUser();
                #endregion
                #region getMessages

                string yamResponse = String.Empty;

                string threadUrl = "https://www.yammer.com/api/v1/messages/in_thread/" + messageId + ".json";
                string Url = threadUrl;
                yamResponse = MakeGetRequest(Url, PluginConfigManager.accessToken);
                // The same JSON is read three times: as messages, as the sender references, and as
                // RootObject to get the paging meta data.
                var receivedMessages = yamResponse != string.Empty ? SerializedJson<YammerMessages>.GetInstanceFromJson(yamResponse) : null;
                var actualReferences = yamResponse != string.Empty ? SerializedJson<References>.GetInstanceFromJson(yamResponse) : null;
                var response = SerializedJson<RootObject>.GetInstanceFromJson(yamResponse);
                Meta meta = response.meta;

                if (receivedMessages != null)
                {
                    yamMessages.Messages.AddRange(receivedMessages.Messages);
                    references.references.AddRange(actualReferences.references);
                    // Older pages are fetched while meta.older_available is true. Each page's
                    // messages and references are appended, so the lookups below can resolve
                    // senders from every page.
                    while (meta != null && meta.older_available == true)
                    {
                        yamResponse = string.Empty;
                        // Each pass rebuilds the Url from the thread address with a single
                        // "?older_than=" cursor.
                        Url = threadUrl + "?older_than=" + yamMessages.Messages.Last().ID;
                        yamResponse = MakeGetRequest(Url, PluginConfigManager.accessToken);
                        receivedMessages = yamResponse != string.Empty ? SerializedJson<YammerMessages>.GetInstanceFromJson(yamResponse) : null;
                        actualReferences = yamResponse != string.Empty ? SerializedJson<References>.GetInstanceFromJson(yamResponse) : null;
                        response = SerializedJson<RootObject>.GetInstanceFromJson(yamResponse);
                        meta = response.meta;
                        yamMessages.Messages.AddRange(receivedMessages.Messages);
                        references.references.AddRange(actualReferences.references);
                    }
                }
                if (yamMessages != null)
                {
                    foreach (var message in yamMessages.Messages)
                    {
                        CAProperties pluginMsg = new CAProperties
                        {
                            Author = references?.references.Where(i => i.id.Equals(message.SenderID)).FirstOrDefault().full_name,
                            MugshotUrl = references?.references.Where(i => i.id.Equals(message.SenderID)).FirstOrDefault().mugshot_url,
                            LikedBy = message.Likes.Count.ToString(),
                            IsLiked = (message.Likes.Names.Where(i => i.UserID.Equals(currentUser.userId)).FirstOrDefault() == null) ? false : true,
                            RepliedToID = message.RepliedToID,
                            SenderID = message.SenderID,
                            GroupName = PluginConfigManager.yammerGroupName,
                            NotifiedUsers = message.NotifiedUsers.ToList(),
                            Description = message.MessageContent.PlainText,
                            Created = message.CreatedAt,
                            Url = message.WebUrl,
                            MessageID = message.ID,
                            ThreadId = message.ThreadID
                        };
                        plgnMsgs.Add(pluginMsg);
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in GetCompletePost of Plugin", ex);
            }
            return plgnMsgs;
        }
        public string LikeYammerPost(string messageId)
        {
            string resultMessage = string.Empty;

            try
            {
                // Like and unlike use the same URL and differ only in HTTP method; MakePostRequest
                // sends "{}" as the body for both. The result is the status code name, or an empty
                // string on failure.
                var url = "https://www.yammer.com/api/v1/messages/liked_by/current.json?message_id=" + messageId;
                resultMessage = MakePostRequest("POST", url, "like", "", messageId, PluginConfigManager.accessToken);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in LikeYammerPost method of Plugin", ex);
            }

            return resultMessage;
        }
        public string UnlikeYammerPost(string messageId)
        {
            string resultMessage = string.Empty;

            try
            {
                var url = "https://www.yammer.com/api/v1/messages/liked_by/current.json?message_id=" + messageId;
                resultMessage = MakePostRequest("DELETE", url, "unlike", "", messageId, PluginConfigManager.accessToken);
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in UnlikeYammerPost method of Plugin", ex);
            }
            return resultMessage;
        }
        public string ReplyYammerPost(string messageId, string body)
        {
            string resultMessage = string.Empty;

            try
            {
                var url = "https://www.yammer.com/api/v1/messages.json";
                // The reply text and the id of the message being answered travel in the JSON body
                // that MakePostRequest builds for the "reply" action.
                resultMessage = MakePostRequest("POST", url, "reply", body, messageId, PluginConfigManager.accessToken);

            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in ReplyYammerPost method of Plugin", ex);
            }

            return resultMessage;

        }

        /// <summary>
        /// Reads the configured group's messages and builds titles of the form "Sender =&gt;
        /// Recipient". It returns an empty list when no access token is set.
        /// </summary>
        public List<CAProperties> getYammerData()
        {
            List<CAProperties> plgnMsgs = new List<CAProperties>();

            try
            {
                string Url = "https://www.yammer.com/api/v1/messages/in_group/";
                string responseFromServer = string.Empty;

                #region Get group name and access token from config and call GetGroupMessages

                if (!String.IsNullOrEmpty(PluginConfigManager.accessToken))
                {
                    Url += PluginConfigManager.groupId;
                    // threaded=true and limit=40 are query parameters of the group messages call,
                    // which caps one call at 40 messages.
                    responseFromServer = MakeGetRequest(Url + ".json?threaded=true&limit=40", PluginConfigManager.accessToken);
                    var receivedMessages = responseFromServer != string.Empty ? SerializedJson<YammerMessages>.GetInstanceFromJson(responseFromServer) : null;
                    if (receivedMessages != null)
                    {

                        foreach (var message in receivedMessages.Messages)
                        {
                            CAProperties pluginMsg = new CAProperties();
                            pluginMsg.NotifiedUsers = new List<string>();
                            // Each sender and each notified user costs a separate user lookup
                            // request.
                            string author = getAuthorById(message.SenderID);
                            pluginMsg.Title = author;

                            if (message.NotifiedUsers.Count() > 0)
                            {
                                foreach (var notifiedUser in message.NotifiedUsers)
                                {
                                    pluginMsg.NotifiedUsers.Add(getAuthorById(notifiedUser));
                                }

                                if (pluginMsg.NotifiedUsers.Count() == 1)
                                {
                                    pluginMsg.Title = pluginMsg.Title + " => " + pluginMsg.NotifiedUsers[0];
                                }
                                else
                                {
                                    // With notified users A, B and C, the title becomes "Sender =>
                                    // A and 2 more".
                                    pluginMsg.Title = pluginMsg.Title + " => " + pluginMsg.NotifiedUsers[0] + " and " + (pluginMsg.NotifiedUsers.Count() - 1) + " more";
                                }

                            }
                            pluginMsg.Description = message.MessageContent.PlainText;
                            // Here Author holds the group name and Title holds the sender's name;
                            // getYammerSearchResults puts the sender's name in Author instead.
                            pluginMsg.Author = PluginConfigManager.yammerGroupName;
                            pluginMsg.Created = message.CreatedAt;
                            pluginMsg.Url = message.WebUrl;
                            pluginMsg.MessageID = message.ID;
                            plgnMsgs.Add(pluginMsg);
                        }
                    }

                }
                else
                {
                    Logger.info("Yammer Access token is empty or null");
                }
                #endregion
            }
            catch (Exception ex)
            {

                Logger.OperationError("Failed in getYammerData of Plugin", ex);
            }

            return plgnMsgs;

        }

        /// <summary>
        /// Fetches a user's full_name. Any failure, including an empty response that JObject.Parse
        /// rejects, returns an empty string.
        /// </summary>
        private string getAuthorById(string senderId)
        {
            string author = string.Empty;
            try
            {
                string senderResponse = string.Empty;
                string senderUrl = "https://www.yammer.com/api/v1/users/" + senderId + ".json";
                senderResponse = MakeGetRequest(senderUrl, PluginConfigManager.accessToken);
                JObject senderResponseObject = JObject.Parse(senderResponse);
                author = senderResponseObject["full_name"].ToString();
            }
            catch (Exception ex)
            {

                Logger.OperationError("Failed in getAuthorById", ex);
            }

            return author;
        }

        public List<CAProperties> getYammerSearchResults(string keyword)
        {
            List<CAProperties> plgnMsgs = new List<CAProperties>();
            try
            {
                string Url = "https://www.yammer.com/api/v1/search.json?search=";

                // The search is limited to the configured group id.
                Url = Url + keyword + "&search_group=" + PluginConfigManager.groupId;
                string responseFromServer = string.Empty;
                if (!String.IsNullOrEmpty(PluginConfigManager.accessToken))
                {
                    responseFromServer = MakeGetRequest(Url, PluginConfigManager.accessToken);
                    if (responseFromServer != string.Empty)
                    {
                        JObject responseObject = JObject.Parse(responseFromServer);
                        // Search results keep their messages under a "messages" property, which is
                        // deserialised on its own.
                        string messages = responseObject["messages"].ToString();
                        var receivedMessages = SerializedJson<YammerMessages>.GetInstanceFromJson(messages);

                        foreach (var message in receivedMessages.Messages)
                        {
                            string author = getAuthorById(message.SenderID);
                            CAProperties pluginMsg = new CAProperties();
                            pluginMsg.NotifiedUsers = new List<string>();
                            pluginMsg.Title = author;
                            if (message.NotifiedUsers.Count() > 0)
                            {
                                foreach (var notifiedUser in message.NotifiedUsers)
                                {
                                    pluginMsg.NotifiedUsers.Add(getAuthorById(notifiedUser));
                                }
                                if (pluginMsg.NotifiedUsers.Count() == 1)
                                {
                                    pluginMsg.Title = pluginMsg.Title + " => " + pluginMsg.NotifiedUsers[0];
                                }
                                else
                                {
                                    pluginMsg.Title = pluginMsg.Title + " => " + pluginMsg.NotifiedUsers[0] + " and " + (pluginMsg.NotifiedUsers.Count() - 1) + " more";
                                }

                            }
                            pluginMsg.Description = message.MessageContent.PlainText;
                            pluginMsg.Author = author;
                            pluginMsg.Created = message.CreatedAt;
                            pluginMsg.Url = message.WebUrl;
                            pluginMsg.MessageID = message.ID;

                            plgnMsgs.Add(pluginMsg);
                        }
                    }
                }
                else
                {
                    Logger.info("In Yammer Search of PLugin: Access Token is empty");
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in Yammer Search of Yammer in PLugin", ex);
            }
            return plgnMsgs;
        }
        /// <summary>
        /// Sends a GET request and returns the response body, or an empty string on any error;
        /// callers test for empty to detect failure. Cookies are attached only when AddCookies is
        /// true, and the calls in this file pass only the bearer token.
        /// </summary>
        private static string MakeGetRequest(string Url, string authHeader = null, bool AddCookies = false)
        {
            string returnResponse = string.Empty;
            try
            {
                // Create a request for the URL. 		
                HttpWebRequest request = WebRequest.CreateHttp(Url);
                request.Method = "GET";
                // If required by the server, set the credentials.
                if (AddCookies)
                {
                    request.CookieContainer = m_cookieContainer;
                }

                if (!string.IsNullOrEmpty(authHeader))
                {
                    // The Yammer access token is sent with the Bearer scheme.
                    request.Headers.Add("Authorization", "Bearer " + authHeader);
                }

                // Get the response.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // Get the stream containing content returned by the server.
                Stream dataStream = response.GetResponseStream();

                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream);
                // Read the content.
                returnResponse = reader.ReadToEnd();

                // Clean up the streams.
                response.Close();
                reader.Close();
            }
            catch (Exception ex)
            {
                Logger.OperationError("Error in MakeGetRequest: " + ex.Message, ex);
            }

            return returnResponse;
        }

        /// <summary>
        /// Sends a request with the given method and a JSON body, and returns the status code name,
        /// such as "OK" or "Created". Any error returns an empty string.
        /// </summary>
        private static string MakePostRequest(string method, string Url, string yammerAction, string body, string messageId, string authHeader = null, bool AddCookies = false)
        {
            string resultMessage = string.Empty;
            try
            {
                HttpWebRequest request = WebRequest.CreateHttp(Url);

                // Set the Method property of the request to POST, PUT, or DELETE .
                request.Method = method;
                // Set credentials to use for this request.
                if (AddCookies)
                {
                    request.CookieContainer = m_cookieContainer;
                }

                if (!string.IsNullOrEmpty(authHeader))
                {
                    request.Headers.Add("Authorization", "Bearer " + authHeader);
                }

                request.Headers.Add("accept-encoding", "gzip, deflate");
                request.ContentType = "application/json";
                string json = "{}";
                // Only the reply action builds a real body; every other action sends "{}".
                if (yammerAction.ToLower().Equals("reply"))
                {

                    #region  json format
                    // JsonConvert.ToString quotes and escapes the reply text. messageId is
                    // inserted unquoted as a JSON number, so it must be numeric text.
                    json = @"{
                                     ""body"": " + JsonConvert.ToString(body) + @",
                                     ""replied_to_id"": " + messageId + @",
                                     ""direct_to_user_ids"": []
                                 }";
                    #endregion
                }
                // ContentLength is set from the UTF-8 byte count, and that has to happen before
                // the request stream is opened.
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                // Set the content length of the string being posted.
                request.ContentLength = bytes.Length;

                using (Stream os = request.GetRequestStream())
                {
                    // Push it out there
                    os.Write(bytes, 0, bytes.Length);
                    os.Close();
                }

                var response = (HttpWebResponse)request.GetResponse();
                // StatusCode.ToString gives the enum name, for example "OK", rather than the
                // number.
                resultMessage = response.StatusCode.ToString();
                response.Close();
            }
            catch (Exception ex)
            {
                Logger.OperationError("Error in MakePostRequest: YammerAction" + yammerAction + " " + ex.Message, ex);
            }

            return resultMessage;
        }

        public string GetYammerAccessToken()
        {
            if (!String.IsNullOrEmpty(PluginConfigManager.accessToken))
            {
                return PluginConfigManager.accessToken;
            }
            else
            {
                return String.Empty;
            }
        }

        public void SetYammerAccessToken(List<KeyValuePair<string,string>> pluginConfigurations)
        {
            try
            {
                // FirstOrDefault on KeyValuePair returns a default pair when "AccessToken" is
                // missing. The token then becomes null, which IsYammerAccessTokenPresent reports
                // as absent.
                PluginConfigManager.accessToken = pluginConfigurations.Where(item => item.Key == "AccessToken").FirstOrDefault().Value;
            }
            catch (Exception ex)
            {

                Logger.OperationError("Failed in SetYammerAccessToken ", ex);
            }
        }

        public bool IsYammerAccessTokenPresent()
        {
            if (!String.IsNullOrEmpty(PluginConfigManager.accessToken))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Yammer.net Code

        public string Name
        {
            // Read from configuration on every access.
            get { return PluginConfigManager.pluginOrgName; }
        }

        /// <summary>
        /// Holds the FedAuth cookie text or the credential cookie from the last login, and is
        /// passed to the tree window.
        /// </summary>
        public string PluginCookie { get; set; }

        public string OrgData { get; set; }

        public string OrgSocialChannel { get; set; }
        
        public string YammerGroupName { get; set; }

        public string DomainUrl
        {
            // Read from configuration on every access.
            get { return PluginConfigManager.domainUrl; }
        }
    }
}
