using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using Bentley.Collaboration.Core;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.Core.Providers;
using Bentley.Collaboration.UI.Models;

namespace Bentley.Collaboration.UI.Globals
{
    /// <summary>
    /// The signed-in session's shared state (only the members that the built files use).
    /// </summary>
    public static class ExpertAdvisorInformation
    {
        /// <summary>The signed-in user's name; saved conversations are kept per user.</summary>
        public static string UserName { get; set; }

        /// <summary>The sign-in token, base64-encoded, handed in by Initialize.</summary>
        public static string Password { get; set; }

        /// <summary>The host product's id, handed in by ExpertAdvisorControl's Initialize.</summary>
        public static int ParentApplicationId { get; set; }

        /// <summary>The CONNECT project the panel works in.</summary>
        public static ProjectItem CurrentProject { get; set; }

        /// <summary>The region (DLS) the services are looked up in, such as "QA".</summary>
        public static string Regioncode { get; set; }

        /// <summary>The XMPP resource of this client.</summary>
        public static string ResourceId { get; set; }

        public static CultureInfo ApplicationCulture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>The collaboration client of the signed-in user.</summary>
        public static ClientManager CurrentClient { get; set; }

        /// <summary>The signed-in user as a contact, with the presence the user shows.</summary>
        public static ContactItem CurrentUser { get; set; }

        /// <summary>The contacts by category, as the contact list shows them.</summary>
        public static ObservableCollection<ContactCategoryItem> ContactList { get; set; } = new ObservableCollection<ContactCategoryItem>();

        /// <summary>The user's saved conversations, as the saved-conversations list shows them.</summary>
        public static ObservableCollection<SavedConversationItem> SavedConversations { get; set; } = new ObservableCollection<SavedConversationItem>();

        /// <summary>The host window that the panel's windows are owned by. Its value is kept in a
        /// holder of its own, so that the rest of this state loads where WPF does not (Mono).</summary>
        public static Window OwnerWindow
        {
            get { return OwnerWindowHolder.Value; }
            set { OwnerWindowHolder.Value = value; }
        }

        private static class OwnerWindowHolder
        {
            public static Window Value;
        }

        /// <summary>"NONE" shows contacts of every organisation.</summary>
        public static string RestrictionLevel { get; set; }

        public static bool IsDeveloperMode { get; set; }

        public static bool IsConfirmationWindowShown { get; set; }
    }
}
