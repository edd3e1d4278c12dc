/*
 * Answers role and permission questions about users of the current project from one cached list of
 * role-based access items that a web service returns. Every public method first calls
 * GetRBACProjectInformation, which fills the shared m_ProjectInformation list on the first call or
 * when forcedCheck is true, and otherwise returns the list already held. The methods then look for
 * items by name and type and match a user GUID against each item's related instance ids. Each
 * method catches and logs its own exceptions and returns a default or partial result, so callers
 * never see an exception from here.
 */
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// RBAC manager
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal sealed class RBACManager
    {
        #region Singleton

        /// <summary>
        /// Lock object for the lazy creation of the single instance. It is shared by every thread
        /// that reads Instance.
        /// </summary>
        private static readonly Object padlock = new Object();

        private static RBACManager instance = null;

        /// <summary>
        /// Takes the lock on every read, not only the first one, so two threads racing at startup
        /// still get the same object.
        /// </summary>
        public static RBACManager Instance
        {
            get
            {
                lock (RBACManager.padlock)
                {
                    if (null == RBACManager.instance)
                    {
                        RBACManager.instance = new RBACManager();
                    }

                    return RBACManager.instance;
                }
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to get an object, which keeps one shared cache
        /// of project roles.
        /// </summary>
        private RBACManager()
        {
        }

        #endregion

        /// <summary>
        /// Check whether the current user is a expert.
        /// </summary>
        /// <returns>check EA exert result</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated in Connect.")]
        public async Task<bool> CheckEAExpert(string userGUID, bool forcedCheck = false)
        {
            // Stays false if the role is missing, the user is not related to it, or any step
            // throws.
            bool isEAExpert = false;

            try
            {
                var info = await GetRBACProjectInformation(forcedCheck);
                // Only the first item of type "Organization" whose name matches the expert role is
                // checked, ignoring case. A second item with the same name is never looked at.
                var eaInfo = info.Where(item => item.properties.Type.Equals("Organization") && item.properties.Name.Equals(Constants.RBACEAExpertRole, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (null != eaInfo)
                {
                    // The GUID comparison is ordinal and case-sensitive, unlike the role-name
                    // match. Any relationship class counts here, not only "RoleUser".
                    var specifiedUserInfo = eaInfo.relationshipInstances.Where(item => item.relatedInstance.instanceId.Equals(userGUID)).FirstOrDefault();
                    if (null != specifiedUserInfo)
                    {
                        isEAExpert = true;
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.OperationError("execute CheckEAExpert() of RBACManager.", exp);
            }

            return isEAExpert;
        }

        /// <summary>
        /// Check whether the current user is EA user (expert or expert advisor).
        /// </summary>
        /// <returns>check EA user result</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated in Connect.")]
        public async Task<bool> CheckEAUser(string userGUID, bool forcedCheck = false)
        {
            // Same lookup as CheckEAExpert, but against the EA user role constant.
            bool isEAUser = false;

            try
            {
                var info = await GetRBACProjectInformation(forcedCheck);
                var eaInfo = info.Where(item => item.properties.Type.Equals("Organization") && item.properties.Name.Equals(Constants.RBACEAUserRole, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (null != eaInfo)
                {
                    // Example: if the role's relationshipInstances hold ids "a1" and "b2", a
                    // userGUID of "b2" gives true and "B2" gives false.
                    var specifiedUserInfo = eaInfo.relationshipInstances.Where(item => item.relatedInstance.instanceId.Equals(userGUID)).FirstOrDefault();
                    if (null != specifiedUserInfo)
                    {
                        isEAUser = true;
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.OperationError("excute CheckEAUser() of RBACManager.", exp);
            }

            return isEAUser;
        }

        /// <summary>
        /// Update contact's EA User property.
        /// </summary>
        /// <param name="userContactList">contact user list</param>
        [SuppressMessage("Microsoft.Reliability", "CA2007:ConsiderCallingConfigureAwait")]
        public async Task UpdateEAUsers(IEnumerable<ContactItem> userContactList, bool forcedCheck = false)
        {
            try
            {
                // A null or empty contact list returns at once, without touching the cache or the
                // network.
                if (null != userContactList && userContactList.Count() > 0)
                {
                    var info = await GetRBACProjectInformation(forcedCheck);
                    var eaInfo = info.Where(item => item.properties.Type.Equals("Organization") && item.properties.Name.Equals(Constants.RBACEAUserRole, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    // When the role item is absent, no contact is changed, so earlier IsEAUser
                    // values stay as they were.
                    if (null != eaInfo)
                    {
                        // A lazy query of the contacts' Jid user parts, evaluated again each time
                        // it is enumerated.
                        IEnumerable<string> userGuidList = userContactList.Select(contact => { return contact.Jid.User; });
                        // Also lazy: the ids of role members that appear among the given contacts.
                        // It runs again for each Contains call below.
                        var eaUserGuidList = eaInfo.relationshipInstances.Where(item => userGuidList.Contains(item.relatedInstance.instanceId)).AsParallel().Select(item => item.relatedInstance.instanceId);
                        foreach (var item in userContactList)
                        {
                            if (null != item)
                            {
                                // Overwrites the flag both ways. A contact whose id is not among
                                // the role's members is set to false even if it was true before.
                                item.IsEAUser = eaUserGuidList.Contains(item.Jid.User);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.OperationError("excute UpdateEAUsers() of RBACManager.", exp);
            }
        }

        /// <summary>
        /// Update contact's EA expert property.
        /// </summary>
        /// <param name="userContactList">contact user list</param>
        [SuppressMessage("Microsoft.Reliability", "CA2007:ConsiderCallingConfigureAwait")]
        public async Task UpdateEAExpert(IEnumerable<ContactItem> userContactList, bool forcedCheck = false)
        {
            try
            {
                // Mirrors UpdateEAUsers, but reads the expert role and sets IsEAExpert.
                if (null != userContactList && userContactList.Count() > 0)
                {
                    var info = await GetRBACProjectInformation(forcedCheck);
                    var eaInfo = info.Where(item => item.properties.Type.Equals("Organization") && item.properties.Name.Equals(Constants.RBACEAExpertRole, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    if (null != eaInfo)
                    {
                        IEnumerable<string> userGuidList = userContactList.Select(contact => { return contact.Jid.User; });
                        var eaUserGuidList = eaInfo.relationshipInstances.Where(item => userGuidList.Contains(item.relatedInstance.instanceId)).AsParallel().Select(item => item.relatedInstance.instanceId);
                        foreach (var item in userContactList)
                        {
                            if (null != item)
                            {
                                item.IsEAExpert = eaUserGuidList.Contains(item.Jid.User);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.OperationError("excute UpdateEAExpert() of RBACManager.", exp);
            }
        }

        /// <summary>
        /// Get EA user's the role(s).
        /// </summary>
        /// <param name="userGUID">user guid</param>
        /// <returns>roles string</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated in Connect.")]
        public async Task<List<string>> GetUserRoles(string userGUID, bool forcedCheck = false)
        {
            // On an exception this list is returned as it stands: empty or partly filled, and
            // without the no-role placeholder.
            List<string> roles = new List<string>();

            try
            {
                var info = await GetRBACProjectInformation(forcedCheck);
                // Unlike the other lookups, items of every type are kept here. Only the two EA
                // roles are dropped, by comparing the lowercased name with the constants.
                var resultInfo = info.Where(item => !item.properties.Name.ToLower().Equals(Constants.RBACEAUserRole) && !item.properties.Name.ToLower().Equals(Constants.RBACEAExpertRole));
                foreach (var item in resultInfo)
                {
                    string roleText = item.properties.Name;
                    // A role counts only through a relationship of class "RoleUser" for this GUID.
                    // Example: membership in "Viewer" and "Editor" yields ["Viewer", "Editor"] in
                    // list order.
                    var specifiedUserInfo = item.relationshipInstances.Where(ins => ins.className.Equals("RoleUser") && ins.relatedInstance.instanceId.Equals(userGUID)).FirstOrDefault();
                    if (null != specifiedUserInfo)
                    {
                        roles.Add(roleText);
                    }
                }

                // A user with no other role gets one localized placeholder entry, so callers
                // always get a non-empty list on success.
                if (0 == roles.Count)
                {
                    roles.Add(Resources.RBACNoRole);
                }
            }
            catch (Exception exp)
            {
                Logging.OperationError("excute GetUserRoles() of RBACManager.", exp);
            }

            return roles;
        }

        /// <summary>
        /// Get EA user's permission.
        /// </summary>
        /// <param name="userGUID">user guid</param>
        /// <returns>permission object</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated in Connect.")]
        public async Task<Permission> GetUserPermissions(string userGUID, bool forcedCheck = false)
        {
            // Starts from the defaults of a new Permission. Flags are only ever ORed to true
            // below, never cleared.
            Permission permissionInfo = new Permission();

            try
            {
                List<RBACItem> info = await GetRBACProjectInformation(forcedCheck);

                // Only "Organization" items are looked at. The loop then keeps just the EA user
                // and EA expert roles.
                var roleInfo = info.Where(item => item.properties.Type.Equals("Organization")).ToList();

                foreach (var item in roleInfo)
                {
                    string roleText = item.properties.Name;
                    if (roleText.ToLower().Equals(Constants.RBACEAUserRole) || roleText.ToLower().Equals(Constants.RBACEAExpertRole))
                    {
                        // The user must be a "RoleUser" member of this role before its permissions
                        // are counted.
                        var specifiedUserInfo = item.relationshipInstances.Where(ins => ins.className.Equals("RoleUser") && ins.relatedInstance.instanceId.Equals(userGUID)).FirstOrDefault();
                        if (null != specifiedUserInfo)
                        {
                            // Each feature is granted if the role has a "RolePermission"
                            // relationship to that feature's fixed instance id.
                            var textConversationPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACTextConversationInstanceId)).FirstOrDefault();
                            // ORing with the current flag makes the result the union over both EA
                            // roles. Example: the user role grants text chat and the expert role
                            // grants voice call, so both flags end up true.
                            permissionInfo.IsTextConversationEnabled = permissionInfo.IsTextConversationEnabled || null != textConversationPermissionList;
                            var fileSharingPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACFileSharingInstanceId)).FirstOrDefault();
                            permissionInfo.IsFileSharingEnabled = permissionInfo.IsFileSharingEnabled || null != fileSharingPermissionList;
                            var screenshotSharingPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACScreenshotSharingInstanceId)).FirstOrDefault();
                            permissionInfo.IsScreenshotSharingEnabled = permissionInfo.IsScreenshotSharingEnabled || null != screenshotSharingPermissionList;
                            var voiceCallPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACVoiceCallInstanceId)).FirstOrDefault();
                            permissionInfo.IsVoiceCallEnabled = permissionInfo.IsVoiceCallEnabled || null != voiceCallPermissionList;
                            var screenSharingPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACScreenSharingInstanceId)).FirstOrDefault();
                            permissionInfo.IsScreenSharingEnabled = permissionInfo.IsScreenSharingEnabled || null != screenSharingPermissionList;
                            var whiteboardingPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACWhiteboardingInstanceId)).FirstOrDefault();
                            permissionInfo.IsWhiteboardingEnabled = permissionInfo.IsWhiteboardingEnabled || null != whiteboardingPermissionList;
                            var screenboardingPermissionList = item.relationshipInstances.Where(ins => ins.className.Equals("RolePermission") && ins.relatedInstance.instanceId.Equals(Constants.RBACScreenboardingInstanceId)).FirstOrDefault();
                            // If any step throws, the flags set before the failure are still
                            // returned.
                            permissionInfo.IsScreenboardingEnabled = permissionInfo.IsScreenboardingEnabled || null != screenboardingPermissionList;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Logging.OperationError("execute GetUserPermissions() of RBACManager.", exp);
            }

            return permissionInfo;
        }

        /// <summary>
        /// Shared cache of the project's items, read by every public method. An empty list means
        /// "not loaded", so an empty server answer causes a new fetch on each call.
        /// </summary>
        private List<RBACItem> m_ProjectInformation = new List<RBACItem>();

        /// <summary>
        /// Get EA RBAC project information.
        /// </summary>
        /// <returns>RBAC items list</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Generated in Connect.")]
        [SuppressMessage("Microsoft.Reliability", "CA2007:ConsiderCallingConfigureAwait")]
        private async Task<List<RBACItem>> GetRBACProjectInformation(bool forcedCheck = false)
        {
            try
            {
                // A published list is never changed afterwards. A refresh replaces it with a new
                // list instance, so callers only read the list they were given.
                if (forcedCheck || (0 == m_ProjectInformation.Count))
                {
                    // Reset before the fetch, so if the request or parsing throws, callers get
                    // an empty list rather than stale roles, and the next call tries again.
                    m_ProjectInformation = new List<RBACItem>();

                    // A fresh client per refresh, so the Authorization header set below applies
                    // only to this request.
                    HttpClient client = new HttpClient();

                    // get current serverURL
                    if (Globals.ExpertAdvisorInformation.Regioncode.Equals("QA"))
                    {
                        // Changes the process-wide TLS setting, not just this client, and only for
                        // the "QA" region code.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    }

                    // The server URL depends on the current region code. The delegate token is
                    // then obtained for that URL.
                    var serverURL = await Utility.GetRBACUrlByRegionCode(Globals.ExpertAdvisorInformation.Regioncode);
                    var serializedSecurityToken = ConnectionClientManager.Instance.GetSerializedDelegateSecurityToken(serverURL);

                    // The request is scoped to the current project's GUID, so switching projects
                    // needs a forced refresh to avoid keeping the old project's roles.
                    var Url = string.Format(Constants.RBACProjectInfoURLFormat, serverURL, Globals.ExpertAdvisorInformation.CurrentProject.GUID);

                    client.DefaultRequestHeaders.Add("Authorization", "Token " + serializedSecurityToken);
                    // The HTTP status is not checked. Whatever body comes back is passed on to
                    // parsing.
                    var userRBAC = await client.GetAsync(Url);

                    // An empty body leaves the cache empty from the reset above, so the next call
                    // fetches again.
                    string content = await userRBAC.Content.ReadAsStringAsync();

                    if (Globals.ExpertAdvisorInformation.IsDeveloperMode)
                    {
                        // The raw response is logged only in developer mode.
                        Logging.Debug("GetRBACUsers returned: " + content);
                    }

                    if (!string.IsNullOrEmpty(content))
                    {
                        // Deserializes into RBACRootObject. Malformed JSON throws and is caught
                        // below.
                        RBACRootObject RBACUsers = JsonConvert.DeserializeObject<RBACRootObject>(content);
                        if (null != RBACUsers)
                        {
                            if (null != RBACUsers.instances)
                            {
                                // Copies the instances into a new list and publishes it with one
                                // assignment. A null instances array leaves the empty list in
                                // place.
                                m_ProjectInformation = new List<RBACItem>(RBACUsers.instances);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Logged and swallowed, so callers get the cleared empty list and treat the user
                // as holding no roles or permissions.
                Logging.OperationError("excute GetRBACProjectInformation() of RBACManager.", exp);
            }

            // Returns the cached list, either the one just fetched or the earlier one when no
            // refresh was needed.
            return m_ProjectInformation;
        }
    }
}
