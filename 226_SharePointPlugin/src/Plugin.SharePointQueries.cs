/*
 * Runs queries against the SharePoint site through the shared client context m_context and turns
 * each search hit or list item into a CAProperties record. Every query method queues its request,
 * sends it with m_context.ExecuteQuery, then maps the returned rows, mostly through ToProperties.
 * Column names come from PluginConfigManager, so initConfigData must have run before any query.
 * Any exception is logged and the list built so far is returned, so a caller can get a partial or
 * empty list but never an exception. The four Get...List wrappers forward to GetRootFolders or
 * GetModules.
 */
using Bentley.Connect.IntegrateConnectAdvisor;
using Microsoft.SharePoint.Client;
using Microsoft.SharePoint.Client.Search.Query;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace SharePointPlugin
{
    public partial class Plugin
    {
        /// <summary>
        /// Searches the site for the keyword within the given libraries; an empty list when the
        /// search fails.
        /// </summary>
        public List<CAProperties> GetSharePointSearchResults(string keyword, List<string> libraryNames)
        {
            Logger.info("In GetSharePointSearchResults method of Plugin");
            List<CAProperties> results = new List<CAProperties>();
            try
            {
                KeywordQuery keywordQuery = new KeywordQuery(m_context);
                // Builds the keyword followed by an OR of path filters, one per library, with a
                // trailing slash trimmed from siteUrl so exactly one slash precedes the library
                // name; for keyword pump and libraries A and B this gives pump (path:"<site>/A" OR
                // path:"<site>/B"), and for an empty list it gives pump ().
                keywordQuery.QueryText = keyword + " (" + string.Join(" OR ", libraryNames.Select(library => "path:\"" + PluginConfigManager.siteUrl.TrimEnd('/') + "/" + library + "\"")) + ")";
                SearchExecutor searchExecutor = new SearchExecutor(m_context);
                // This call only queues the search; searchResults.Value is filled by the
                // m_context.ExecuteQuery round trip on the next line and cannot be read before it.
                ClientResult<ResultTableCollection> searchResults = searchExecutor.ExecuteQuery(keywordQuery);
                m_context.ExecuteQuery();

                // Rows of every result table are taken, not only the first table.
                foreach (IDictionary<string, object> row in searchResults.Value.SelectMany(table => table.ResultRows))
                {
                    // Created is filled from the Write column of the row, not from a creation
                    // column.
                    results.Add(new CAProperties
                    {
                        Title = Convert.ToString(row["Title"]),
                        Url = Convert.ToString(row["Path"]),
                        Description = Convert.ToString(row["HitHighlightedSummary"]),
                        Author = Convert.ToString(row["Author"]),
                        Created = Convert.ToString(row["Write"]),
                        FileType = Convert.ToString(row["FileType"]),
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in GetSharePointSearchResults method of Plugin", ex);
            }
            return results;
        }

        /// <summary>
        /// The library items behind the given course links (server-relative URLs); an empty list
        /// when the query fails.
        /// </summary>
        public List<CAProperties> GetSharepointOngoingTrainings(List<string> ongoingCourseLinks)
        {
            Logger.info("In GetSharepointOngoingTrainings method of Plugin");
            List<CAProperties> trainings = new List<CAProperties>();
            try
            {
                // The library is found by the fixed title Documents, not by a configured name;
                // GetByTitle makes no server call by itself.
                List docLibName = m_context.Web.Lists.GetByTitle("Documents");
                // Each link costs one server round trip, and a failure on one link ends the loop
                // while keeping the items found for earlier links; a link given twice adds its
                // items twice.
                foreach (string courseLink in ongoingCourseLinks)
                {
                    CamlQuery camlQuery = new CamlQuery();
                    // RecursiveAll also matches items inside subfolders. The configured
                    // relativeUrl text is pasted in as the attribute value, so it must carry its
                    // own quotes, while the link is XML-escaped so characters such as & or <
                    // cannot break the query.
                    camlQuery.ViewXml = "<View Scope='RecursiveAll'><Query><Where><Eq>" +
                                        "<FieldRef Name=" + PluginConfigManager.relativeUrl + "/>" +
                                        "<Value Type='Text'>" + SecurityElement.Escape(courseLink) + "</Value>" +
                                        "</Eq></Where></Query></View>";
                    ListItemCollection listItems = docLibName.GetItems(camlQuery);
                    m_context.Load(listItems);
                    m_context.ExecuteQuery();

                    foreach (ListItem item in listItems)
                    {
                        trainings.Add(ToProperties(item, "Documents"));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed in GetSharepointOngoingTrainings method of Plugin", ex);
            }
            return trainings;
        }

        /// <summary>
        /// Document and asset libraries use the same root-folder query.
        /// </summary>
        private List<CAProperties> GetDocumentLibraryRootFoldersList(string libraryName, string generation, string releaseLabel)
        {
            return GetRootFolders(libraryName, generation, releaseLabel);
        }

        private List<CAProperties> GetAssetLibraryRootFoldersList(string libraryName, string generation, string releaseLabel)
        {
            return GetRootFolders(libraryName, generation, releaseLabel);
        }

        /// <summary>
        /// Document and asset libraries use the same module query.
        /// </summary>
        private List<CAProperties> GetDocumentLibraryModulesList(string libraryName, string serverRelativeUrl, string rootFolderId)
        {
            return GetModules(libraryName, serverRelativeUrl, rootFolderId);
        }

        private List<CAProperties> GetAssetLibraryModulesList(string libraryName, string serverRelativeUrl, string rootFolderId)
        {
            return GetModules(libraryName, serverRelativeUrl, rootFolderId);
        }

        /// <summary>
        /// The folders at the root of the library whose name carries the product's release label
        /// (every root folder when the label maps to none); an empty list when the query fails.
        /// </summary>
        private List<CAProperties> GetRootFolders(string libraryName, string generation, string releaseLabel)
        {
            List<CAProperties> folders = new List<CAProperties>();
            try
            {
                string sharePointReleaseLabel = getSharePointReleaseLabel(generation, releaseLabel);
                CamlQuery camlQuery = new CamlQuery();
                // FSObjType 1 keeps folders only, and without a recursive scope only the library's
                // top level is searched.
                camlQuery.ViewXml = "<View><Query><Where><Eq><FieldRef Name='FSObjType'/><Value Type='Integer'>1</Value></Eq></Where></Query></View>";
                ListItemCollection listItems = m_context.Web.Lists.GetByTitle(libraryName).GetItems(camlQuery);
                m_context.Load(listItems);
                m_context.ExecuteQuery();

                foreach (ListItem item in listItems)
                {
                    CAProperties folder = ToProperties(item, libraryName);
                    // Contains is an ordinal, case-sensitive match, so the label R2 keeps a folder
                    // titled Pump R2 but not one titled pump r2.
                    if (sharePointReleaseLabel.Length == 0 || folder.Title.Contains(sharePointReleaseLabel))
                    {
                        // The caller's own generation and release label are stored, not the
                        // SharePoint label derived from them.
                        folder.Generation = generation;
                        folder.ReleaseLabel = releaseLabel;
                        folders.Add(folder);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed to get root folders of library " + libraryName, ex);
            }
            return folders;
        }

        /// <summary>
        /// The items of one folder of the library in their sequence order; an empty list when the
        /// query fails.
        /// </summary>
        private List<CAProperties> GetModules(string libraryName, string serverRelativeUrl, string rootFolderId)
        {
            List<CAProperties> modules = new List<CAProperties>();
            try
            {
                CamlQuery camlQuery = new CamlQuery();
                // Items come in ascending order of the configured sequence column, whose name must
                // include its own quotes.
                camlQuery.ViewXml = "<View><Query><OrderBy><FieldRef Name=" + PluginConfigManager.sequenceNumber + "/></OrderBy></Query></View>";
                // Limits the query to the direct children of this folder; subfolders come back as
                // items themselves.
                camlQuery.FolderServerRelativeUrl = serverRelativeUrl;
                ListItemCollection listItems = m_context.Web.Lists.GetByTitle(libraryName).GetItems(camlQuery);
                m_context.Load(listItems);
                m_context.ExecuteQuery();

                foreach (ListItem item in listItems)
                {
                    CAProperties module = ToProperties(item, libraryName);
                    // Links each module back to the root folder it was listed under.
                    module.ParentLink = rootFolderId;
                    modules.Add(module);
                }
            }
            catch (Exception ex)
            {
                Logger.OperationError("Failed to get modules of folder " + serverRelativeUrl, ex);
            }
            return modules;
        }

        /// <summary>
        /// Title falls back to the fileLeafRef column when the title column is null;
        /// Convert.ToString turns any other null column into an empty string, so the record's text
        /// fields are never null.
        /// </summary>
        private static CAProperties ToProperties(ListItem item, string libraryName)
        {
            return new CAProperties
            {
                Title = item[PluginConfigManager.title] != null ? item[PluginConfigManager.title].ToString() : Convert.ToString(item[PluginConfigManager.fileLeafRef]),
                Url = Convert.ToString(item[PluginConfigManager.relativeUrl]),
                UniqueId = Convert.ToString(item[PluginConfigManager.uniqueId]),
                Description = Convert.ToString(item[PluginConfigManager.moduleDescription]),
                FileType = Convert.ToString(item[PluginConfigManager.fileType]),
                SortOrder = Convert.ToString(item[PluginConfigManager.sequenceNumber]),
                LibraryName = libraryName,
            };
        }
    }
}
