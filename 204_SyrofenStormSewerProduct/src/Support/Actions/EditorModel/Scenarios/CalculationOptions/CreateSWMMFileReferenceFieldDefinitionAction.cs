using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.EditorModel.Scenarios.CalculationOptions
{
    #region CreateSWMMFileReferenceFieldDefinitionAction

    /// <summary>
    /// Picks between opening and saving the SWMM interface file, depending on the scenario's tap
    /// import choice.
    /// </summary>
    public class CreateSWMMFileReferenceFieldDefinitionAction : SWMMInterfaceFileActionBase
    {
        #region Constructors

        public CreateSWMMFileReferenceFieldDefinitionAction(IQueryApplicationState queryApplicationState, IDomainField field, IDomainElementEditorModel domainEditorModel)
			: base("SwmmInterfaceFileChoiceAction", queryApplicationState, field, domainEditorModel)
		{
		}
		#endregion

        #region Implementation of abstract methods

        protected override CommandDelegate GetCommandDelegate()
		{
			try
			{
				// Any error while reading the tap choice produces a command that does nothing,
				// instead of throwing from the editor.
				if(this.ShouldOpen())
				{
					return OpenFile;					
				}
				else
				{
					return SaveFile;
				}
			}
			catch
			{
				return DoNothing;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Reads the enumerated field that owns this field's shared members and compares it with
		/// Use (137's SWMMInterfaceFileUsageMode: the file is used, i.e. opened). Throws if the field has no members, which GetCommandDelegate catches.
		/// </summary>
		private bool ShouldOpen()
		{
			IEnumeratedTypeMember[] members = this.DomainField.FieldType.GetSharedEnumeratedMembers();

			IDomainFieldDefinition tapFieldDefinition = (IDomainFieldDefinition)this.DomainEditorModel.FieldDefinitionNamed(members[0].ParentFieldType.Name);

			return (((int)tapFieldDefinition.GetValue(this.DomainEditorModel.ElementId)) == (int)SWMMInterfaceFileUsageMode.Use);
		}

		private void DoNothing()
		{
		}
		#endregion
	}

	#endregion
}
