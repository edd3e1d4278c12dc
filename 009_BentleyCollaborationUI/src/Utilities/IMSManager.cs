using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Handlers;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// Tells which contacts belong to the signed-in user's organisation (RosterHandler asks it).
    /// The user's organisation comes from the sign-in token; a contact is in it when its roster
    /// groups carry that organisation id, as they carry the project GUIDs. Without a token nobody
    /// is in the same organisation.
    /// </summary>
    internal class IMSManager
    {
        private static readonly IMSManager s_instance = new IMSManager();

        public static IMSManager Instance
        {
            get { return s_instance; }
        }

        public Task UpdateContactsOrganization(IEnumerable<ContactItem> contactList)
        {
            string organizationId = UserHandler.GetOrganizationIDFromToken();
            foreach (var contact in contactList)
            {
                contact.IsSameOrganization = !string.IsNullOrEmpty(organizationId) && contact.Groups != null
                    && contact.Groups.Contains(organizationId, StringComparer.OrdinalIgnoreCase);
            }
            return Task.FromResult(0);
        }
    }
}
