/*
 * Keeps a static cache of roster contacts keyed by bare JID and mirrors the displayable subset
 * into the shared category list ExpertAdvisorInformation.ContactList. Roster changes come in
 * through AddRemoveContact and presence through UpdatePresence, and both touch only the cache.
 * UpdateContacts then evaluates every cached contact whose IsSameProject is still null through a
 * chain of filters: project membership from its groups, then organization, then expert or user
 * role. Each stage sees only the contacts that passed the one before, and the UI categories are
 * rebuilt from the result. SearchContactList reuses the same remove-then-add pair on name matches,
 * and the expanded state of removed categories is remembered so recreated categories keep it.
 */
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Collaboration.UI.Handlers
{
    /// <summary>
    /// Handles roster contact changes
    /// </summary>
    internal class RosterHandler
    {
        /// <summary>
        /// Cache of every known contact, keyed by bare JID. Entries are shared objects, so later
        /// edits to a cached item are seen wherever that item is displayed.
        /// </summary>
        private static Dictionary<string, ContactItem> s_Contacts = new Dictionary<string, ContactItem>();
        /// <summary>
        /// Category name mapped to its IsExpanded value at the moment the category was last removed
        /// from the UI. It is read back when the category is recreated.
        /// </summary>
        private static Dictionary<string, bool> s_contactListState = new Dictionary<string, bool>();

        /// <summary>
        /// AddRemoveContact
        /// </summary>
        /// <param name="contactItem"></param>
        public static void AddRemoveContact(ContactItem contactItem)
        {
            try
            {
                // A contact without an item or JID cannot be keyed, so it is ignored.
                if (contactItem == null || contactItem.Jid == null)
                {
                    return;
                }
                string Jid = contactItem.Jid.Bare;
                if (s_Contacts.ContainsKey(Jid) == true)
                {
                    // A known contact with no groups is dropped from the cache only. It stays on
                    // screen until RemoveContactFromUI next runs without it.
                    if (contactItem.Groups.Count == 0)
                    {
                        // User removed from the Groups, gets removed from the Contact list.
                        s_Contacts.Remove(Jid);
                    }
                    else
                    {
                        // The stored entry is changed only when the incoming name differs from the
                        // bare JID. A name equal to the JID leaves the cached name, groups and
                        // flags as they were.
                        if (contactItem.Name.Equals(Jid) == false)
                        {
                            // Updating Contact item Name and Groups in the contact list.
                            s_Contacts[Jid].Name = contactItem.Name;
                            s_Contacts[Jid].Groups = contactItem.Groups;
                            // Groups may have changed, so the contact is evaluated again.
                            s_Contacts[Jid].IsSameProject = null;
                            // Setting IsSameProject back to null is what makes UpdateContacts pick
                            // this contact up again, since it selects contacts by that null.
                            s_Contacts[Jid].IsSameOrganization = null;
                            s_Contacts[Jid].IsEAExpert = null;
                            s_Contacts[Jid].IsEAUser = null;
                        }
                    }
                }
                else
                {
                    // Adding new user to the contact List.
                    s_Contacts.Add(Jid, contactItem);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in AddRemoveContact method of Roster Handler", ex);
            }
        }

        /// <summary>
        /// ResetContacts
        /// </summary>
        public static void ResetContacts()
        {
            try
            {
                // s_contactListState is not cleared, so categories rebuilt after a reset keep
                // their earlier expanded state.
                s_Contacts.Clear();
                // reset the User list
                ExpertAdvisorInformation.ContactList.Clear();
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in ResetContacts method of Roster Handler", ex);
            }
        }

        /// <summary>
        /// GetContactItemFromJID
        /// </summary>
        /// <param name="jidItem"></param>
        /// <returns></returns>
        public static ContactItem GetContactItemFromJID(JidItem jidItem)
        {
            string Jid = jidItem.Bare;
            if (s_Contacts.ContainsKey(Jid) == true)
            {
                return s_Contacts[Jid];
            }
            else
            {
                // An unknown JID gets a placeholder named after its bare JID, with Unavailable
                // presence and a single group equal to the empty GUID string. It is cached, so
                // later lookups return this same object.
                Logging.Info("Creating contact from JID, not found in lists.");
                ContactItem item = new ContactItem()
                {
                    Jid = jidItem,
                    Name = Jid,
                    Presence = new PresenceItem(PresenceItemType.Unavailable),
                    Groups = new List<string>() { Guid.Empty.ToString() }
                };
                s_Contacts.Add(Jid, item);
                return item;
            }
        }

        /// <summary>
        /// UpdatePresence
        /// </summary>
        /// <param name="presence"></param>
        public static void UpdatePresence(PresenceItem presence)
        {
            if (presence == null)
            {
                return;
            }
            // Make sure the ResourceId matches, since we can receive broadcast messages that arent meant for us.
            if (!String.Equals(presence.From.Resource, ExpertAdvisorInformation.ResourceId))
            {
                return;
            }

            string from = presence.From.Bare;
            //do not add current user to roster
            if (!string.Equals(from, ExpertAdvisorInformation.CurrentUser.Jid.Bare))
            {
                // The lookup never returns null here; a JID not yet in the cache is added as a
                // placeholder first.
                ContactItem contact = GetContactItemFromJID(presence.From);
                if (contact != null)
                {
                    contact.Presence = presence;
                    // The stored Jid becomes the full sender JID with its resource, while the
                    // cache key stays the bare form.
                    contact.Jid = presence.From;
                }
            }
        }

        /// <summary>
        /// Updating Contacts Binded to Contact List control.
        /// </summary>
        public async static Task UpdateContacts()
        {
            try
            {
                // When no cached contact has a null IsSameProject, nothing below runs and the UI
                // is not refreshed.
                if (s_Contacts != null && s_Contacts.Count > 0)
                {
                    // Getting a list of contacts not yet updated.
                    List<ContactItem> unUpdatedContacts = s_Contacts.Values.Where(contact => contact.IsSameProject == null).ToList();
                    if (unUpdatedContacts != null && unUpdatedContacts.Count > 0)
                    {
                        // For example, with 10 unevaluated contacts where 6 have the project GUID
                        // in their groups, 4 of those are in the organization and 3 of those hold
                        // a role, only those 3 newly qualify. Contacts rejected at one stage keep
                        // null for later flags.
                        UpdateSameProjectField(unUpdatedContacts);

                        List<ContactItem> sameProjectUsers =
                            unUpdatedContacts.Where(contact => contact.IsSameProject.HasValue && contact.IsSameProject.Value).ToList();
                        Logging.Info("User with same project: " + sameProjectUsers.Count);

                        await UpdateSameOrganizationField(sameProjectUsers);

                        List<ContactItem> sameOrganizationUsers =
                            sameProjectUsers.Where(contact => contact.IsSameOrganization.HasValue && contact.IsSameOrganization.Value).ToList();
                        Logging.Info("User with same project and organization: " + sameOrganizationUsers.Count);

                        await UpdateEARolesField(sameOrganizationUsers);

                        List<ContactItem> filteredUnUpdatedContact =
                            sameOrganizationUsers.Where(contact => (contact.IsEAExpert.HasValue && contact.IsEAExpert.Value)
                                                                    || (contact.IsEAUser.HasValue && contact.IsEAUser.Value)).ToList();

                        Logging.Info("User with same project, organization and desired roles: " + filteredUnUpdatedContact.Count);

                        // Built from the whole cache rather than just the newly evaluated
                        // contacts, so contacts that qualified earlier stay displayed.
                        List<ContactItem> displayableContacts = s_Contacts.Values.Where(IsDisplayable).ToList();

                        // Any contact already on screen but absent from the displayable list is taken off the
                        // screen. Categories left empty are dropped, and then the displayable
                        // contacts are added back.
                        RemoveContactFromUI(displayableContacts);
                        AddContactsToUI(displayableContacts);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("Exception in UpdateContacts method of Roster Handler", ex);
            }
        }

        /// <summary>
        /// UpdateSameProjectField
        /// </summary>
        /// <param name="contactList"></param>
        private static void UpdateSameProjectField(IEnumerable<ContactItem> contactList)
        {
            // All is used only to iterate. The lambda always returns true, so every element is
            // visited, and groups are matched case-insensitively.
            contactList.All(contact =>
            {
                contact.IsSameProject = contact.Groups.Contains(ExpertAdvisorInformation.CurrentProject.GUID, StringComparer.OrdinalIgnoreCase);
                return true;
            });
        }

        /// <summary>
        /// UpdateSameOrganizationField
        /// </summary>
        /// <param name="contactList"></param>
        private async static Task UpdateSameOrganizationField(IEnumerable<ContactItem> contactList)
        {
            // The comparison is exact and ordinal, so any other value, including a differently
            // cased "none", goes through IMSManager, which fills IsSameOrganization.
            if (ExpertAdvisorInformation.RestrictionLevel != "NONE")
            {
                Logging.Info("Filtering contact list by current orgnization.");
                await IMSManager.Instance.UpdateContactsOrganization(contactList);
            }
            else
            {
                Logging.Info("Displaying all users from contact list.");
                contactList.All(contact =>
                {
                    contact.IsSameOrganization = true;
                    return true;
                });
            }

        }

        /// <summary>
        /// UpdateEARolesField
        /// </summary>
        /// <param name="contactList"></param>
        /// <returns></returns>
        private async static Task UpdateEARolesField(IEnumerable<ContactItem> contactList)
        {
            // Both role lookups start before either is awaited, so they run concurrently. An
            // exception from either surfaces at the await and is caught in UpdateContacts.
            List<Task> listOfTasks = new List<Task>();
            listOfTasks.Add(RBACManager.Instance.UpdateEAUsers(contactList, false));
            listOfTasks.Add(RBACManager.Instance.UpdateEAExpert(contactList, false));
            await Task.WhenAll(listOfTasks.ToArray());
        }

        /// <summary>
        /// RemoveContactFromUI
        /// </summary>
        /// <param name="contactList"></param>
        private static void RemoveContactFromUI(IEnumerable<ContactItem> contactList)
        {
            if (contactList == null && contactList.Count() <= 0)
            {
                return;
            }

            // Categories and contacts are walked backwards so that removing the current item never
            // shifts an index still to be visited.
            for (int contactCategory = ExpertAdvisorInformation.ContactList.Count - 1; contactCategory >= 0; contactCategory--)
            {
                ContactCategoryItem category = ExpertAdvisorInformation.ContactList[contactCategory];

                for (int contactIndex = category.CategoryContacts.Count - 1; contactIndex >= 0; contactIndex--)
                {

                    ContactItem categoryContact = category.CategoryContacts[contactIndex];
                    // On-screen contacts are matched to the kept list by bare JID, not by object
                    // reference.
                    ContactItem contactCandidate = contactList.Where(item => String.Equals(item.Jid.Bare, categoryContact.Jid.Bare)).FirstOrDefault();

                    //Removing contact from current UI
                    if (contactCandidate == null)
                    {
                        category.CategoryContacts.Remove(categoryContact);
                    }
                }

                //Removing current category from UI if attribute is not matched.
                if (category.CategoryContacts.Count == 0)
                {
                    // The earlier saved state is removed first, because Dictionary.Add throws on a
                    // key that already exists.
                    if (s_contactListState.ContainsKey(category.CategoryName))
                    {
                        s_contactListState.Remove(category.CategoryName);
                    }

                    s_contactListState.Add(category.CategoryName, category.IsExpanded);

                    ExpertAdvisorInformation.ContactList.RemoveAt(contactCategory);
                }
            }
        }

        /// <summary>
        /// AddContactsToUI
        /// </summary>
        /// <param name="contactList"></param>
        private static void AddContactsToUI(IEnumerable<ContactItem> contactList)
        {
            if (contactList == null && contactList.Count() <= 0)
            {
                return;
            }

            foreach (ContactItem contact in contactList)
            {
                // assume this user is a normal User
                string categoryName = Properties.Resources.Users;
                // Users is inserted at the current end of the list and Experts at index 0. For
                // example, with only Users shown, a new Experts category goes before it.
                int categoryIndex = ExpertAdvisorInformation.ContactList.Count;
                if (contact.IsEAExpert == true)
                {
                    categoryName = Properties.Resources.Experts;
                    categoryIndex = 0;
                }

                // verify if the contact belongs to a current category category
                ContactCategoryItem category = ExpertAdvisorInformation.ContactList.Where(categoryItem => String.Equals(categoryItem.CategoryName, categoryName)).FirstOrDefault();

                // add new category if not in the list
                if (category == null)
                {
                    category = new ContactCategoryItem()
                    {
                        CategoryName = categoryName,
                        IsExpanded = s_contactListState.ContainsKey(categoryName) ? s_contactListState[categoryName] : false,
                        CategoryContacts = new System.Collections.ObjectModel.ObservableCollection<ContactItem>()
                    };

                    ExpertAdvisorInformation.ContactList.Insert(categoryIndex, category);
                }

                // verify if not exist on categorie contact list
                IEnumerable<ContactItem> contactInCategory = category.CategoryContacts
                                                                     .Where(item => String.Equals(item.Jid.Bare, contact.Jid.Bare));

                // A contact already in the category, by bare JID, is not inserted again.
                if (contactInCategory == null || contactInCategory.Count() == 0)
                {
                    // get UI index
                    int contactIndex = category.CategoryContacts.Select(item => item.Name).ToList().BinarySearch(contact.Name);
                    if (contactIndex < 0)
                    {
                        // A negative result is the bitwise complement of the insertion point. For
                        // example, names [Ann, Cy] searched for Bob give ~1, and complementing
                        // yields index 1, giving [Ann, Bob, Cy]. A matching name returns its
                        // index, and the new contact goes just before it.
                        contactIndex = ~contactIndex;
                    }

                    //Insert contact to UI
                    category.CategoryContacts.Insert(contactIndex, contact);
                }
            }
        }

        /// <summary>
        /// SearchContactList
        /// </summary>
        /// <param name="searchCriteria"></param>
        public static void SearchContactList(string searchCriteria)
        {
            // The trimmed text is matched as a case-insensitive substring of the name. A blank
            // text matches every name, since IndexOf of an empty string returns 0.
            List<ContactItem> searchResult = s_Contacts.Values.Where(item => item.Name.IndexOf(searchCriteria.Trim(), StringComparison.OrdinalIgnoreCase) >= 0).ToList();

            if (searchResult != null)
            {
                List<ContactItem> userContacts = searchResult.Where(IsDisplayable).ToList();

                // Displayed contacts that do not match are removed and matching ones are added, so
                // the UI ends up showing only the displayable search results.
                RemoveContactFromUI(userContacts);
                AddContactsToUI(userContacts);
            }
        }

        /// <summary>
        /// True for a contact in the same project and organization with an expert or user role.
        /// A flag that is still null counts as false.
        /// </summary>
        /// <param name="contact"></param>
        private static bool IsDisplayable(ContactItem contact)
        {
            return contact.IsSameProject == true && contact.IsSameOrganization == true
                   && (contact.IsEAExpert == true || contact.IsEAUser == true);
        }
    }
}
