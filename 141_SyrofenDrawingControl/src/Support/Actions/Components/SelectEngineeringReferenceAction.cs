using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.Support.Actions.Components
{
    /// <summary>
    /// Encapsulated action of allowing user to select an engineering reference.
    /// </summary>
    public class SelectEngineeringReferenceAction : ActionBase<IEngineeringReference, IQueryApplicationState>
    {
        #region Constructors

        /// <summary>
        /// Creates an new instance of a SelectEngineeringReferenceAction
        /// </summary>
        /// <param name="queryApplicationState">Instance of an <see cref="IQueryApplicationState"/> interface, used to query application state.</param>
        /// <param name="engineeringLibraryTypeName">The typename for which engineering library tree node type to display.</param>
        public SelectEngineeringReferenceAction(IQueryApplicationState queryApplicationState, string[] engineeringLibraryTypeName)
            : base("SelectEngineeringReferenceAction", queryApplicationState)
        {
            // The array is stored as passed and used to filter the library types shown in the
            // dialog.
            EngineeringLibraryTypeNames = engineeringLibraryTypeName;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes action to request user to select an <see cref="IEngineeringReference"/>.
        /// </summary>
        /// <param name="queryApplicationState">Interface used to query the application state.</param>
        /// <returns>Value indicating whether this action's underlying implementation was executed.</returns>
        protected override IEngineeringReference ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel hammerAppModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

            // Only engineering element nodes can be picked. The using block disposes the dialog on
            // every path, including the early return.
            using (EngineeringLibrariesForm dlg = new EngineeringLibrariesForm(hammerAppModel, true, this.EngineeringLibraryTypeNames,
                                                new EngineeringLibraryExplorerTreeNodeType[]{EngineeringLibraryExplorerTreeNodeType.EngineeringElement}, false))
            {
                if (FormLibrary.ShowDialog(dlg, hammerAppModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                {
                    // Cancel or any result other than OK falls through and returns null, so
                    // callers must handle no selection.
                    return (IEngineeringReference)dlg.SelectedEngineeringElement;
                }
            }
            return null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the engineering library table's underlying typenames to be filtered on.
        /// </summary>
        private string[] EngineeringLibraryTypeNames { get; set; }

        #endregion
    }
}
