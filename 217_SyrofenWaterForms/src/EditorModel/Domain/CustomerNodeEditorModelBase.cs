/*
 * An abstract editor model for customer nodes that adds demand-related choice fields on top of the
 * base water element field definitions. It adds fields for the associated element, the demand
 * pattern, the unit demand pattern and the unit demand load, plus a read-only zone field when the
 * manager is not a prototype manager. Each choice field displays the "Key" of its entries, stores
 * their "Value", and gets its entries from one of the list-building delegates below. Extra edit
 * commands on these fields open pattern, unit demand and zone dialogs. The read-only state of
 * "Demand_DistributionStart" is worked out from the type of the element that the row's associated
 * element value points to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.EditorModel.Domain;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	/// <summary>
	/// The type converter controls how a property grid expands this model, and "Label" is the
	/// property a PropertyGrid selects first.
	/// </summary>
	[TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	[DefaultProperty("Label")]
	public abstract class CustomerNodeEditorModelBase : WaterElementEditorModelBase
	{
		/// <summary>
		/// Passes the palette key "PaletteCustomerNode" and the customer node manager type ID to
		/// the base along with the collaborators.
		/// </summary>
		public CustomerNodeEditorModelBase(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel aeventChannelDomain, UndoManager aundoManager,
			IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel) : base("PaletteCustomerNode", (int)DomainElementType.CustomerNodeElementManager, amanager, anpm, aeventChannelDomain, aundoManager,
			aprojectDomain, aapplicationmodel, parentFormUIModel) {}

		/// <summary>
		/// Each new definition is configured through FieldDefinitions[FieldDefinitions.Count - 1],
		/// so the casts and settings must follow their own Add directly; adding another definition
		/// in between would configure the wrong one.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();
			IEditField associatedElementField =
				EditableDomainElementField("Demand_AssociatedElement", "Demand");
			associatedElementField.Label = "Demand_AssociatedElement";
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, associatedElementField, associatedElementField.Name, DBNull.Value));
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(
				new CommandItem(TextManager.Current["SelectAssociatedElement"], new SimpleCommand(SelectAssociatedElement)));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = GetAssociationCandidateList;

			// The pattern id is wrapped in a ReferenceField so the stored value is an element id
			// chosen from the pattern element manager.
			IEditField associatedDemandPatternField = EditableDomainElementField("Demand_DemandPattern", "Demand");// id of pattern
			IEditField demandPatternReferenceField = new ReferenceField(associatedDemandPatternField);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				demandPatternReferenceField.Name,
				this,
				demandPatternReferenceField,
				Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
				Project.Options.ElementIdentifierFormat));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate 
				= HandleGetDemandPatternList;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["EditPattern"],
				new SimpleCommand(EditDemandPattern)));			

			// The unit demand pattern uses the same pattern manager, the same
			// HandleGetDemandPatternList entries and the same EditDemandPattern command as the
			// demand pattern field above.
			IEditField demandUnitLoadField = EditableDomainElementField("Demand_UnitDemandPatternID", "Demand");						
			IEditField demandUnitLoadReferenceField = new ReferenceField(demandUnitLoadField);
			
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				demandUnitLoadReferenceField.Name,
				this,
				demandUnitLoadReferenceField,
				Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
				Project.Options.ElementIdentifierFormat));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate
				= HandleGetDemandPatternList;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["EditPattern"],
				new SimpleCommand(EditDemandPattern)));				

			// The factory is given the pattern element manager, but the entries shown come from
			// HandleGetUnitDemandLoadIDList, which reads the unit demand load manager.
			IEditField unitDemandLoadField = EditableDomainElementField("Demand_UnitDemandLoadID", "Demand");
			IEditField unitDemandLoadReferenceField = new ReferenceField(unitDemandLoadField);

			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				unitDemandLoadReferenceField.Name,				
				this,
				unitDemandLoadReferenceField,
				Manager.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
				Project.Options.ElementIdentifierFormat));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate
				= HandleGetUnitDemandLoadIDList;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
			((IFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["EditUnitDemandLoad"],
				new SimpleCommand(EditUnitDemandLoadID)));

			// The zone field reads a result field ("IdahoCustomerNodeData_Zone"), so it is
			// pick-only, read-only and set-values are disabled; its default is 0.
			if (!(Manager is IPrototypeDomainElementManager))
			{
				IField referenceField = new ReferenceField(ResultField("IdahoCustomerNodeData_Zone", "IdahoCustomerNodeData"));
				IFieldDefinition zoneField = new ChoiceDomainFieldDefinition(this, referenceField, referenceField.Name, 0);
				((ChoiceDomainFieldDefinition)zoneField).ChoiceValueMember = "Value";
				((ChoiceDomainFieldDefinition)zoneField).ChoiceDisplayMember = "Key";
				((ChoiceDomainFieldDefinition)zoneField).PickOnly = true;

				((ChoiceDomainFieldDefinition)zoneField).ChoicesDelegate = GetZoneList;
				// The EditZones command stays available on the field even though the zone value
				// itself cannot be edited.
				zoneField.ExtraEditCommands.Add(new CommandItem(TextManager.Current["EditZones"],
					new SimpleCommand(this.EditZones)));

				((FieldDefinitionBase)zoneField).ReadOnly = true;
				((DomainFieldDefinition)zoneField).SetSupportsSetValues(false);

				FieldDefinitions.Add(zoneField);
			}

			// This is the same non-prototype condition as above; prototype managers keep the
			// distribution start field under its default read-only behavior.
			if (!(Manager is IPrototypeDomainElementManager))
			{
				((FieldDefinitionBase)FieldDefinitionNamed("Demand_DistributionStart")).ReadOnlyDelegate = HandleDistributionStartReadOnly;
			}

		}

		protected virtual IList HandleGetDemandPatternList(IFieldDefinition afd, int aintId)
		{
			// Create a list containing:
			//     - "Fixed Pattern" pattern entry and...
			//     - All pattern entries whose pattern category is 0
			IDomainDataSet dataset = Project.DomainDataSet;
			HmIDCollection allPatternElementIDs;
			IField patternCategoryField = dataset.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SupportElementField("PatternCategory");
			// Keeps only patterns whose PatternCategory equals 0.
			IFilterContext patternCategoryContext = new FilterContext(patternCategoryField, ComparisonOperator.EqualTo, 0);
			FilterContextCollection patternCategoryFilter = new FilterContextCollection(new IFilterContext[] { patternCategoryContext });

			allPatternElementIDs = (HmIDCollection)dataset.SupportElementManager(
				(int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(
				new SortContextCollection(), patternCategoryFilter);

			// The wrapper prepends the "Fixed Pattern" entry with value 0, so choosing it stores 0
			// rather than a pattern element id.
			ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(allPatternElementIDs, 
				dataset.SupportElementManager((int)SupportElementType.IdahoPatternElementManager), true,
				new DictionaryEntryEx(TextManager.Current["FixedPattern"], 0),
				Project.Options.ElementIdentifierFormat);

			return emw.AvailableChoices(afd, aintId);
		}

		protected virtual IList HandleGetUnitDemandLoadIDList(IFieldDefinition afd, int aintId)
		{
			IDomainDataSet dataset = Project.DomainDataSet;
			HmIDCollection allPatternElementIDs;
			// An empty filter collection applies no condition, so every unit demand load id is
			// selected.
			FilterContextCollection unitDemandLoadFilter = new FilterContextCollection();

			allPatternElementIDs = (HmIDCollection)dataset.SupportElementManager(
				(int)SupportElementType.UnitDemandLoadElementManager).SelectElementIDs(
				new SortContextCollection(), unitDemandLoadFilter);

			// Passing null as the extra entry means no leading fixed entry is added, unlike the
			// demand pattern list.
			ModelingElementManagerWrapper emw = new ModelingElementManagerWrapper(allPatternElementIDs,
				dataset.SupportElementManager((int)SupportElementType.UnitDemandLoadElementManager), true, 
				null, 
				Project.Options.ElementIdentifierFormat);

			return emw.AvailableChoices(afd, aintId);
		}		
	
		/// <summary>
		/// Busses are not associated with a distribution pipe and therefore “distribution start” should
		/// be read-only.
		/// </summary>
		protected bool HandleDistributionStartReadOnly(IFieldDefinition fd, int id)
		{
			// Converts the element id into its row position in ElementIds before reading the
			// associated element value.
			return IsAssociatedToPipe(ElementIds.IndexOf(id));
		}

		/// <summary>
		/// Returns true when the row's associated element is missing, is not an int, or has a type
		/// ID other than ModelingElementType.DomainElement; false makes distribution start
		/// editable.
		/// </summary>
		protected bool IsAssociatedToPipe(int pos)
		{
			IPositioningFieldDefinition associatedElementFieldDefinition =
				(IPositioningFieldDefinition)FieldDefinitionNamed("Demand_AssociatedElement");
			if (associatedElementFieldDefinition == null)
			{
				// When there is no associated element field definition, the field is treated as
				// read-only.
				return true;
			}
			object ass = associatedElementFieldDefinition.GetValueAt(pos);

			// For example, a DBNull value fails the int test and gives true, while an int id whose
			// type lookup equals DomainElement gives false.
			return (ass == null || !(ass is int) || Manager.DomainDataSet.DomainElementTypeID((int)ass) != (int)ModelingElementType.DomainElement);
		}
		private void EditDemandPattern()
		{
			// Delegates to the base EditPattern with the demand pattern field name.
			EditPattern("Demand_DemandPattern");
		}
		private void EditUnitDemandLoadID()
		{
			// This cast assumes the application model is a GraphicalApplicationModel and its
			// factory is a WaterEditorFormModelFactory; otherwise it throws InvalidCastException.
			UnitDemandEditorFormModel formModel 
				= ((WaterEditorFormModelFactory)((GraphicalApplicationModel)ApplicationModel).EditorFormModelFactory).NewUnitDemandEditorFormModel();
			UnitDemandEditorForm form = new UnitDemandEditorForm(formModel);
			// Shown modally over the application's owner window.
			FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow);
		}		
		/// <summary>
		/// An empty hook that the "SelectAssociatedElement" command calls; in this class that
		/// command does nothing unless a subclass overrides it.
		/// </summary>
		protected virtual void SelectAssociatedElement()
		{}

		private IList GetAssociationCandidateList(IFieldDefinition fd, int id)
		{
			IList returnValue = new ArrayList(1);
			IField associatedElementField = DomainElementField("Demand_AssociatedElement", "Demand");
			if (associatedElementField.GetValue(id) == DBNull.Value || associatedElementField.GetValue(id) == null)
			{
				returnValue.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], DBNull.Value));
			}
			else
			{
				// The type ID is looked up from the associated element ID, and picks the label
				// field and wrapper for that type.
				int associatedElementTypeID = Manager.DomainDataSet.DomainElementTypeID((int)associatedElementField.GetValue(id));
				// The label field is looked up for the associated element's own type, because
				// different element types keep labels in different fields.
				IField labelField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, associatedElementTypeID);

				ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(Manager.DomainDataSet.DomainElementManager(
					associatedElementTypeID), true, null,
					Project.Options.ElementIdentifierFormat);

				returnValue.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], DBNull.Value));
				returnValue.Add(new DictionaryEntryEx(
					wrapper.DisplayLabel((int)associatedElementField.GetValue(id), (string)labelField.GetValue((int)associatedElementField.GetValue(id))),
					(int)associatedElementField.GetValue(id)));
			}
			return returnValue;
		}

		private void EditZones()
		{
			// Opens the zone editor modally; it is built from the project manager's application
			// model.
			SyrofenFormModel formModel = new ZoneEditorFormModel(Project.ProjectManager.ApplicationModel);
			ZoneEditorForm zoneEditor = new ZoneEditorForm(formModel);
			FormLibrary.ShowDialog(zoneEditor, ApplicationModel.UserInterface.OwnerWindow);
		}

	}
}
