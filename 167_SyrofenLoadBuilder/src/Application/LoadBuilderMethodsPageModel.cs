/*
 * Defines the wizard page for choosing a load-build method. It is always visited, not dynamic, and
 * never allows Finish. Its control model is a LoadBuilderMethodsPageControlModel built from the
 * page's own handler and services. Title and Description use the same text keys as that control
 * model, so the two stay consistent.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Application
{
	public class LoadBuilderMethodsPageModel : LoadBuilderPageModelBase
	{
		public LoadBuilderMethodsPageModel(IMessageHandler ahandler, IListViewEditorModel amodel, InputDataContext acontext, IDisconnectedElementManager amanager, NumericPresentationManager anpm)
            : base(ahandler, amodel, acontext, amanager, anpm)
		{
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override string Description
		{
            get { return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.LoadBuilderMethodSelectionDescription]; }
		}

		public override bool IsDynamic
		{
			// Static, in contrast to the input-data page, whose control model varies with the
			// chosen method type.
			get { return false; }
		}

		public override bool IsFinishEnabled
		{
			get { return false; }
		}

		public override string Title
		{
            get { return Syrofen.Support.Support.TextManager.Current[LoadBuilderFieldNames.LoadBuilderMethodsPageControlModelTitle]; }
		}

		public override bool ShouldBeVisited
		{
			get { return true; }
		}

		protected override IWizardPageControlModel NewWizardPageControlModel(params Object[] aparameters)
		{
			// Any parameters passed in are ignored, and every call creates a new control model.
			return new LoadBuilderMethodsPageControlModel(MessageHandler, LoadBuilderListViewEditorModel, Context, LoadBuilderManager, NumericPresentationManager);
		}
	}
}
