/*
 * Opens the external tools dialog modally over the application's owner window and reports whether
 * it was closed with OK. ExecuteImpl builds an ExternalToolFormModel from the queried application
 * model and hands it to the ExternalToolsForm, so the dialog gets its data from that model.
 */
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Support;
using Syrofen.UserDataExtensions.Application;

namespace Syrofen.Drawing.Control.Support.Actions.Tools
{
    /// <summary>
    /// Handles opening the external tools form.
    /// </summary>
    public class OpenExternalToolsAction : ActionBase<bool, IQueryApplicationState>
    {
        #region Constructor

        /// <summary>
        /// Instantiates the OpenExternalToolsAction class.
        /// </summary>
        public OpenExternalToolsAction(IQueryApplicationState queryApplicationState)
            : base("OpenExternalToolsAction", queryApplicationState)
        {
           
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Opens the ExternalToolsForm and returns the result.
        /// </summary>
        /// <returns>True if the ExternalToolsForm was opened and closed the with DialogResult.OK. Otherwise returns false.</returns>
        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            // The same application model supplies the form model's input and, below, the owner
            // window for the dialog.
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            ExternalToolFormModel formModel = new ExternalToolFormModel(applicationModel);
            Syrofen.Drawing.Control.Forms.ExternalToolsForm dialog = new Syrofen.Drawing.Control.Forms.ExternalToolsForm(formModel);

            // ShowDialog blocks until the dialog closes; any result other than OK, such as Cancel
            // or closing the window, returns false.
            return FormLibrary.ShowDialog(dialog, applicationModel.UserInterface.OwnerWindow, true) == DialogResult.OK;
        }

        #endregion
    }
}
