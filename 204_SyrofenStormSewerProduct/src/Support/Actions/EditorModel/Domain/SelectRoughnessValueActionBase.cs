/*
 * Base for the roughness actions, giving them a shared picker over the "MaterialLibrary"
 * engineering library. Derived actions call SelectRoughness from their command delegates and copy
 * the returned entry's values into editor fields.
 */
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Domain
{
    public abstract class SelectRoughnessValueActionBase : CreateStandardDomainFieldDefinitionActionBase
    {
        public SelectRoughnessValueActionBase(IQueryApplicationState queryApplicationState, Framework.Adapting.IDomainElementEditorModel editorModel, IDomainField field)
            : base(queryApplicationState, editorModel, field)
        { }

        /// <summary>
        /// Opens the dialog modally over the application's owner window, with refresh, batch import
        /// and checkboxes off. It returns the selection only for OK with a non-null element; cancel
        /// or no selection gives null. The direct cast throws if the selected element is not an
        /// IEngineeringReference. The form is disposed in finally on every path, including that
        /// exception.
        /// </summary>
        protected IEngineeringReference SelectRoughness(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            EngineeringLibrariesForm engineeringLibrariesForm = new EngineeringLibrariesForm(appModel, true, "MaterialLibrary", new[] { Syrofen.Framework.Windows.Forms.Adapting.EngineeringLibraryExplorerTreeNodeType.Scenario }, false);
            engineeringLibrariesForm.RefreshLibraries = false;
            engineeringLibrariesForm.SupportsBatchLibraryImport = false;
            engineeringLibrariesForm.UseCheckboxes = false;
            try
            {
                if (FormLibrary.ShowDialog(engineeringLibrariesForm, appModel.UserInterface.OwnerWindow, false) == DialogResult.OK && engineeringLibrariesForm.SelectedEngineeringElement != null)
                {
                    return (IEngineeringReference)engineeringLibrariesForm.SelectedEngineeringElement;    
                }
            }
            finally
            {
                engineeringLibrariesForm.Dispose();
            }
            
            return null;
        }
    }
}
