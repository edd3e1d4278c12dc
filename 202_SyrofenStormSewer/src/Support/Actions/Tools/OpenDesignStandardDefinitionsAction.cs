/*
 * Opens the design standards definition editor over the application's owner window and returns
 * true once the call that shows it returns. A form model is built from the application model and
 * handed to the form. The wait cursor set first is restored to the default only after
 * FormLibrary.ShowDialog comes back, so it stays on while the form model and form are built and
 * shown.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.DesignStandards.Forms.Application;
using Syrofen.DesignStandards.Forms.Form;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    /// <summary>
    /// Opens the design standards definition editor.
    /// </summary>
    public class OpenDesignStandardDefinitionsAction : ActionBase<Boolean, IQueryApplicationState>
    {
        #region constructor

        public OpenDesignStandardDefinitionsAction(IQueryApplicationState queryApplicationState) : base("OpenDesignStandardDefinitionsAction", queryApplicationState)
        {

        }

        #endregion constructor

        #region Derived methods

        protected override Boolean ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            Cursor.Current = Cursors.WaitCursor;

            IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            DesignStandardsDefinitionFormModel designStandardsDefinitionFormModel = new DesignStandardsDefinitionFormModel(appModel);
            DesignStandardsDefinitionForm designStandardsDefinitionForm = new DesignStandardsDefinitionForm(designStandardsDefinitionFormModel);
            FormLibrary.ShowDialog(designStandardsDefinitionForm, appModel.UserInterface.OwnerWindow, true);

            Cursor.Current = Cursors.Default;
            designStandardsDefinitionForm.Focus();

            // True is returned on every path that reaches this line, and no result from the dialog
            // is read.
            return true;
        }

        #endregion Derived methods
    }
}
