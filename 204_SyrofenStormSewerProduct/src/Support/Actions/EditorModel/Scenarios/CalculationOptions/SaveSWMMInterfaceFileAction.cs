/*
 * An editor-model action registered under the name "SwmmInterfaceFileSaveAction" whose command
 * always saves the SWMM interface file for the given field, using the SaveFile handler from
 * SWMMInterfaceFileActionBase, whatever usage mode the field is set to.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Scenarios.CalculationOptions
{
    #region SaveSWMMInterfaceFileAction

    public class SaveSWMMInterfaceFileAction : SWMMInterfaceFileActionBase
    {
        #region Constructors

        public SaveSWMMInterfaceFileAction(IQueryApplicationState queryApplicationState, IDomainField field, IDomainElementEditorModel domainEditorModel)
			: base("SwmmInterfaceFileSaveAction", queryApplicationState, field, domainEditorModel)
		{
		}
		#endregion

		#region Implementation of abstract methods

		protected override CommandDelegate GetCommandDelegate()
        {
            return this.SaveFile;
		}
		#endregion
	}

	#endregion
}
