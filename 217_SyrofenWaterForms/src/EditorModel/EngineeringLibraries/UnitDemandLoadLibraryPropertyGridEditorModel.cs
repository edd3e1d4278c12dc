/*
 * Adapts the unit demand load editor model to a property grid for a single library element, and
 * chooses which of its fields the grid shows. The constructor fixes the model on one element id at
 * position 0. FilteredFieldDefinitions reads that element's current load type and population flag
 * to build the visible list, so calling it again after those values change can return a different
 * list.
 */
using System.Collections;
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class UnitDemandLoadLibraryPropertyGridEditorModel : UnitDemandLoadLibraryEditorModel, IPropertyGridEditorModel
	{
		#region Constructors

		public UnitDemandLoadLibraryPropertyGridEditorModel(Syrofen.Domain.IModelingElementManager manager,
										  NumericPresentationManager npm, 
										  SupportElementEventChannel eventChannel, 
										  UndoManager undoManager,
										  IDomainProject domainProject,
										  IApplicationModel aapplicationModel,
										  bool isPropertiesReadOnly,
										  int id) :
			base(manager, npm, eventChannel, undoManager, domainProject, aapplicationModel, isPropertiesReadOnly)
		{
			// Any ids already held are dropped so the model edits exactly the given id, and
			// Position 0 selects it.
			this.ElementIds.Clear();
			this.ElementIds.Add(id);
			this.Position = 0;
		}

		#endregion

		#region Public Methods

		public IList FilteredFieldDefinitions()
		{
			// The capacity of 3 is only a starting size: the list ends up with eight to ten
			// entries and grows as needed.
			IList list = new ArrayList(3);
			list.Add(this.FieldDefinitionNamed("ElementID"));
			list.Add(this.FieldDefinitionNamed("Label"));
			list.Add(this.FieldDefinitionNamed("Notes"));
			//GuidID
			list.Add(this.FieldDefinitions[0]);
			//Source
			list.Add(this.FieldDefinitions[1]);
			IBindingFieldDefinition selectedUnitDemandLoadType = this.BindingFieldDefinitionNamed("UnitDemandLoadType");
			list.Add(selectedUnitDemandLoadType);
			list.Add(this.FieldDefinitionNamed("UnitDemandLoad_UnitLoad"));
			// The value comes from the factory-made type field, not the "2" variant, and is
			// unboxed as UnitDemandLoadTypeEnum.
			UnitDemandLoadTypeEnum eType = (UnitDemandLoadTypeEnum)selectedUnitDemandLoadType.Value;
			switch(eType)
			{
				case UnitDemandLoadTypeEnum.AreaBasedType:
					list.Add(this.FieldDefinitionNamed("AreaBasedType_AreaUnit"));
					IBindingFieldDefinition pIBindingFieldDefinition = this.BindingFieldDefinitionNamed("ReportPopEquivalent");
					list.Add(pIBindingFieldDefinition);
					// PopulationEquivalent appears only when ReportPopEquivalent is true. For
					// example, an area-based entry with the flag false shows the area unit and the
					// flag, and nothing more.
					if ((bool)pIBindingFieldDefinition.Value)	
					{
						list.Add(this.FieldDefinitionNamed("PopulationEquivalent"));					
					}
					break;
				case UnitDemandLoadTypeEnum.CountUnitType:
					list.Add(this.FieldDefinitionNamed("CountUnitType_CountLoadUnit"));
					IBindingFieldDefinition pIBindingFieldDefinition2 = this.BindingFieldDefinitionNamed("ReportPopEquivalent");
					list.Add(pIBindingFieldDefinition2);
					if ((bool)pIBindingFieldDefinition2.Value)	
					{
						list.Add(this.FieldDefinitionNamed("PopulationEquivalent"));					
					}
					break;
				// Any other type, including population-based, shows only the population unit and
				// never the population equivalent fields.
				default:
					list.Add(this.FieldDefinitionNamed("PopulationBasedType_PopulationUnit"));
					break;
			}
			return list;
		}
		#endregion
	}
}
