/*
 * An editor-model action registered under the name "SwmmInterfaceFileOpenAction" whose command
 * always opens the SWMM interface file for the given field, using the OpenFile handler from
 * SWMMInterfaceFileActionBase, with no check of the field's usage mode.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Scenarios.CalculationOptions
{
    #region OpenSWMMInterfaceFileAction

    public class OpenSWMMInterfaceFileAction : SWMMInterfaceFileActionBase
	{
		#region Constructors

		public OpenSWMMInterfaceFileAction(IQueryApplicationState queryApplicationState, IDomainField field, IDomainElementEditorModel domainEditorModel)
			: base("SwmmInterfaceFileOpenAction", queryApplicationState, field, domainEditorModel)
		{
		}
		#endregion

		#region Implementation of abstract methods

		protected override CommandDelegate GetCommandDelegate()
		{
			return this.OpenFile;
		}
		#endregion
	}

	#endregion
}
