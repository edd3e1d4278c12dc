/*
 * Defines the table editor for a pump station's pump list, where each row pairs a pump element
 * with a pump definition. Rows cannot be added or removed through this model. Both columns are
 * read-only pick lists, and their choices are fetched from the current project each time the
 * choices delegate runs. InitializeColumnDefinitions looks up definitions by the field names
 * registered in InitializeFieldDefinitions, so it depends on those definitions already existing
 * under the same names.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
   #region PumpStationPumpIDsTableEditorModel Class
	public class PumpStationPumpIDsTableEditorModel 
      : CollectionElementTableEditorModelBase
	{
		#region Constructors
		public PumpStationPumpIDsTableEditorModel( 
				ICollectionFieldListManager aicflm, 
				string stringName, 
				NumericPresentationManager anpm, 
				CollectionEventArgs args )
            : base( aicflm, stringName, anpm, args )
		{
		}
		#endregion

		public override bool AllowNew 
		{
            get
            {
                return false;
            }
        }

		public override bool AllowRemove 
		{
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Editing is reported as allowed, though both field definitions set up below are marked
		/// read-only.
		/// </summary>
		public override bool AllowEdit 
		{
            get
            {
                return true;
            }
        }

		protected override void InitializeFieldDefinitions() 
		{									 
			IField field;

			#region Pump ID

			// Each property assignment that follows casts the last entry of FieldDefinitions, so
			// it must come directly after the matching Add. Another Add placed in between would
			// configure the wrong definition.
			field  = CollectionFieldListManager.Field( "PumpStationPumpIDs_PumpId" );						
			FieldDefinitions.Add( new ChoiceDomainFieldDefinition( 
					this, field, field.Name, 0 ));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = 
                delegate(IFieldDefinition choiceIfd, int id)
                {
                    // The project is resolved on every call rather than captured at setup, so the
                    // choices follow whichever project is current when the delegate runs. The as
                    // casts yield null, and then a NullReferenceException, if the application
                    // model or project is not of the domain type.
                    IDomainProject dp = (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
                    IDomainElementManager idem = dp.DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
                    // Wraps the pump element manager using the project's element identifier
                    // format. The entries AvailableChoices returns are shown by their Key and
                    // stored by their Value, per the members set above.
                    ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(
                        idem, true, dp.Options.ElementIdentifierFormat );
                    return wrapper.AvailableChoices(choiceIfd, id);
                };
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;

			#endregion

			#region Pump Definition ID

			field  = CollectionFieldListManager.Field( "PumpStationPumpIDs_PumpDefinitionID" );						
			FieldDefinitions.Add( new ChoiceDomainFieldDefinition( 
					this, field, field.Name, 0 ));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ChoicesDelegate = 
                delegate(IFieldDefinition choiceIfd, int id)
                {
                    IDomainProject dp = (CollectionArguments.ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject;
                    // This follows the same pattern as the pump column, but the choices come from
                    // the support element manager selected by IdahoPumpDefinitionElementManager
                    // rather than from a domain element manager.
                    ISupportElementManager idem = dp.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
                    ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(
                        idem, true, dp.Options.ElementIdentifierFormat );
                    return wrapper.AvailableChoices(choiceIfd, id);
                };
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).ReadOnly = true;
			#endregion
		}

		protected override void InitializeColumnDefinitions() 
		{
			// Column widths are 20 and 35. FieldDefinitionNamed finds the definitions by the same
			// names that were passed to Field above.
			this.ColumnDefinitions.Add( 
					new ColumnDefinition( 
						this.FieldDefinitionNamed( "PumpStationPumpIDs_PumpId" ), 20 ) );
			
			this.ColumnDefinitions.Add( 
					new ColumnDefinition( 
						this.FieldDefinitionNamed( "PumpStationPumpIDs_PumpDefinitionID" ), 35 ) );
		}
	}
	#endregion
}
