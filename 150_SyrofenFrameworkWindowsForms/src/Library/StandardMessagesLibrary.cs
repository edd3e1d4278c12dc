using System.Text;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Windows.Forms.Library
{
    /// <summary> 
    /// Contains methods for displaying common messages for all applications
    /// </summary>
    public static class StandardMessagesLibrary
    {
        /// <summary>Shows the hidden data set types in source message.</summary>
        /// <param name="hiddenDataSetTypes">The hidden data set types.</param>
        /// <param name="ownerWindow">The owner window.</param>
        /// <param name="applicationLabel">The application label.</param>
        public static void ShowHiddenDataSetTypesInSourceMessage(DomainDataSetTypeCollection hiddenDataSetTypes, IWin32Window ownerWindow, string applicationLabel)
        {
            StringBuilder message = new StringBuilder();
            foreach (IDomainDataSetType dataSetType in hiddenDataSetTypes)
            {
                // Each type name is a text resource key, and each localized name gets its own line
                // in the list.
                message.AppendLine(TextManager.Current[dataSetType.Name]);
            }

            // The joined list is filled into a single information prompt; an empty collection
            // still shows the box, just with no names.
            MessageBoxLibrary.ShowInfo(ownerWindow, TextManager.Current["hfwff.HiddenSubSchemasInfoPrompt", message.ToString()], applicationLabel);
        }    
    }
}
