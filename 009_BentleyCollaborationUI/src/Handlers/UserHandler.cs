/*
 * Changes the signed-in user's presence between Chat and Dnd, and reads the user's organization ID
 * and display name from a SAML sign-in token. Each status method acts only when the current
 * presence matches. It sends the new show value through the current client, copies it into the
 * local Presence object, then resets the inactivity timers. The token readers decode
 * ExpertAdvisorInformation.Password from Base64 as UTF-8 XML, pick saml:Attribute elements by
 * their AttributeName attribute, and return an empty string when anything is missing or fails.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Globals;

namespace Bentley.Collaboration.UI.Handlers
{
    /// <summary>
    /// This class encapsulates all methods directly or indirectly related to the CurrentUser object.
    /// </summary>
    internal class UserHandler
    {
        #region Methods (Public)

        /// <summary>
        /// Sets the status of current user to Chat.
        /// </summary>
        public static void SetStatusChat()
        {
            try
            {
                // Acts only when presence is a Show item set to Chat, and then moves the user to
                // Dnd, so repeated calls do nothing until the state is Chat again.
                if(ExpertAdvisorInformation.CurrentUser.Presence != null && ExpertAdvisorInformation.CurrentUser.Presence.Type == PresenceItemType.Show && ExpertAdvisorInformation.CurrentUser.Presence.Show == ShowType.Chat)
                {
                    // The server is told first and the local Type and Show are changed after, so a
                    // throw from SendPresence leaves the local state as it was.
                    ExpertAdvisorInformation.CurrentClient.SendPresence(ShowType.Dnd);
                    ExpertAdvisorInformation.CurrentUser.Presence.Type = PresenceItemType.Show;
                    ExpertAdvisorInformation.CurrentUser.Presence.Show = ShowType.Dnd;

                    // Assigning Presence back to itself runs its setter with the edited object, so
                    // whatever that setter does sees the new Type and Show.
                    ExpertAdvisorInformation.CurrentUser.Presence = ExpertAdvisorInformation.CurrentUser.Presence;

                    //update away time for current user
                    UserInactivityHandler.Instance.UpdateInactivityTimers();
                }
            }
            catch(Exception ex)
            {
                Logging.OperationError("execute method SetStatusChat () in UserHandler", ex);
            }
        }

        /// <summary>
        /// Sets the status of current user to Available.
        /// </summary>
        public static void SetStatusAvailable()
        {
            try
            {
                // There is no null check on Presence here, so a null Presence throws and is only
                // logged; otherwise it acts only on Show/Dnd and moves the user to Chat.
                if(ExpertAdvisorInformation.CurrentUser.Presence.Type == PresenceItemType.Show && ExpertAdvisorInformation.CurrentUser.Presence.Show == ShowType.Dnd)
                {
                    ExpertAdvisorInformation.CurrentClient.SendPresence(ShowType.Chat);
                    ExpertAdvisorInformation.CurrentUser.Presence.Type = PresenceItemType.Show;
                    ExpertAdvisorInformation.CurrentUser.Presence.Show = ShowType.Chat;

                    ExpertAdvisorInformation.CurrentUser.Presence = ExpertAdvisorInformation.CurrentUser.Presence;

                    //update away time for current user
                    UserInactivityHandler.Instance.UpdateInactivityTimers();
                }
            }
            catch(Exception ex)
            {
                Logging.OperationError("execute method SetStatusAvailable () in UserHandler", ex);
            }
        }
        public static string GetOrganizationIDFromToken()
        {
            string organizationid = string.Empty;
            try
            {
                // Password must hold Base64 text of a UTF-8 XML document; bad Base64 or bad XML
                // throws, is logged, and the empty string is returned.
                string signin = Encoding.UTF8.GetString(Convert.FromBase64String(ExpertAdvisorInformation.Password));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(signin);
                // GetElementsByTagName matches the qualified name, so attributes are found only
                // when written with the saml prefix.
                var attributeList = doc.GetElementsByTagName("saml:Attribute").Cast<XmlElement>();
                if(attributeList != null)
                {
                    // The AttributeName match is case-sensitive and takes the first element whose
                    // value is exactly organizationid; empty text leaves the result empty.
                    var organizationIDElement = attributeList.Where(item=> item.HasAttribute("AttributeName") && item.Attributes["AttributeName"].Value.Equals("organizationid")).FirstOrDefault();
                    if(organizationIDElement != null && !string.IsNullOrEmpty(organizationIDElement.InnerText))
                    {
                        organizationid = organizationIDElement.InnerText;
                    }
                }
            }
            catch(Exception ex)
            {
                Logging.OperationError("execute method GetOrganizationIDFromToken () in UserHandler", ex);
            }
            return organizationid;
        }
        public static string GetDisplayNameFromToken()
        {
            string name = string.Empty;
            try
            {
                string signin = Encoding.UTF8.GetString(Convert.FromBase64String(ExpertAdvisorInformation.Password));
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(signin);
                var attributeList = doc.GetElementsByTagName("saml:Attribute").Cast<XmlElement>();
                if(attributeList != null)
                {
                    var firstNameElement = attributeList.Where(item => item.HasAttribute("AttributeName") && item.Attributes["AttributeName"].Value.Equals("givenname")).FirstOrDefault();
                    var lastNameElement = attributeList.Where(item => item.HasAttribute("AttributeName") && item.Attributes["AttributeName"].Value.Equals("surname")).FirstOrDefault();
                    if(firstNameElement != null && !string.IsNullOrEmpty(firstNameElement.InnerText))
                    {
                        name = firstNameElement.InnerText;
                    }
                    // The space is added only when both parts exist: given name X and surname Y
                    // give "X Y", a surname alone gives "Y", and neither gives the empty string.
                    if(lastNameElement != null && !string.IsNullOrEmpty(lastNameElement.InnerText))
                    {
                        if(!string.IsNullOrEmpty(name))
                        {
                            name += " ";
                        }
                        name += lastNameElement.InnerText;
                    }
                }
            }
            catch(Exception ex)
            {
                Logging.OperationError("execute method GetDisplayNameFromToken () in UserHandler", ex);
            }
            return name;
        }
        #endregion
    }
}
