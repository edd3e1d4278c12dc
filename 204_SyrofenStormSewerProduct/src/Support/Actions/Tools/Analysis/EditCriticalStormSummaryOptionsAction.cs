/*
 * Opens the critical storm summary options dialog modally for an options element supplied by the
 * caller and reports whether the user accepted it. Nothing is stored here, and the element passed
 * in goes straight to the form model.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Tools;
using Syrofen.StormSewerProduct.Application.Tools.Analysis;
using Syrofen.StormSewerProduct.Forms;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools.Analysis
{
	public class EditCriticalStormSummaryOptionsAction : ActionBase<bool, Syrofen.Framework.Support.IQueryApplicationState>
	{
		public EditCriticalStormSummaryOptionsAction(Syrofen.Framework.Support.IQueryApplicationState queryApplicationState, CriticalStormSummaryOptionsElement options, object ownerWindow)
				: base("EditCriticalStormSummaryOptionsAction", queryApplicationState)
		{
			Options = options;
			OwnerWindow = ownerWindow;
		}

		/// <summary>
		/// Returns true only for DialogResult.OK, and any other close yields false. A new form
		/// model and form are built on each execution, so repeated calls never share dialog state.
		/// </summary>
		protected override bool ExecuteImpl(Syrofen.Framework.Support.IQueryApplicationState queryApplicationState)
		{
			CriticalStormSummaryOptionsFormModel options = new CriticalStormSummaryOptionsFormModel(queryApplicationState.QueryApplicationModel<Syrofen.Framework.Application.IApplicationModel>(), Options);
			CriticalStormSummaryOptionsForm form = new CriticalStormSummaryOptionsForm(options);
			return FormLibrary.ShowDialog(form, OwnerWindow, true) == System.Windows.Forms.DialogResult.OK;
		}

		private CriticalStormSummaryOptionsElement Options { get; set; }
		/// <summary>
		/// Owner window passed through to ShowDialog as the dialog's parent.
		/// </summary>
		private object OwnerWindow { get; set; }
	}
}
