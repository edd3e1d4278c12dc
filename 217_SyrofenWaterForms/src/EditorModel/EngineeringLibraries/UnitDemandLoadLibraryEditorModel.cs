/*
 * Defines the editable fields for one unit demand load entry of an engineering library, and
 * whether that entry may be edited. The constructor stores a read-only flag, which AllowEdit
 * inverts, while new and remove are always refused. InitializeFieldDefinitions builds the field
 * list in a fixed order: first the Guid and Source fields, then ElementID, Label and Notes from
 * the modeling element manager, then the load, type, unit and population fields from that same
 * manager seen as an engineering library. Unit choice fields fill their pick lists through
 * delegates that turn a dimension's sorted units into key/value entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Water.Forms.Library;

namespace Syrofen.Water.Forms.EditorModel.EngineeringLibraries
{
	public abstract class UnitDemandLoadLibraryEditorModel: DomainElementEditorModelBase
	{
		#region Constructors

		/// <summary>
		/// The manager passed in must also implement IEngineeringLibrary, because
		/// EngineeringLibrary casts it to that type, and every library field lookup goes through
		/// that cast.
		/// </summary>
		public UnitDemandLoadLibraryEditorModel(IModelingElementManager manager,
										  NumericPresentationManager npm, 
										  SupportElementEventChannel eventChannel, 
										  UndoManager undoManager,
										  IDomainProject domainProject,
										  IApplicationModel aapplicationModel,
										  bool isPropertiesReadOnly) :
			base("UnitDemandLoadLibraryEditorModel", 
				 62,
				 manager, npm, eventChannel, undoManager, domainProject)
		{
			m_applicationModel = aapplicationModel;
			// IsPropertiesReadOnly reads this flag, and AllowEdit negates it, so passing true
			// makes the entry view-only.
			m_boolisPropertiesReadOnly = isPropertiesReadOnly;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// New entries can never be created through this editor, whatever the read-only flag says.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return !IsPropertiesReadOnly;
			}
		}

		/// <summary>
		/// Removal is refused in the same unconditional way.
		/// </summary>
		public override bool AllowRemove
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Initializes the field definitions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			//Add the Guid and Source fields
			this.FieldDefinitions.Add(this.NewGuidFieldDefinition());
			// Guid must be added first and Source second, because the property grid subclass
			// fetches them by index 0 and 1. Inserting any field before them would make it show
			// the wrong fields.
			this.FieldDefinitions.Add(this.NewSourceFieldDefinition());

			//Add the ElementFieldDefinition
			Syrofen.Support.Support.IField pIField = this.Manager.ModelingElementField("ElementID");
			pIField.Category = "domainStandardFieldsCategory";
			// The next line makes ElementID read-only by casting the last list entry, so it relies
			// on this Add placing the definition at the end.
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, pIField, pIField.Name, 0));
			((FieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ReadOnly = true;

			// Add Label
			IEditField pIEditField = (IEditField)this.Manager.ModelingElementField("Label");
			pIEditField.Category = "domainStandardFieldsCategory";
			this.FieldDefinitions.Add(new DomainFieldDefinition(
				this, pIEditField, pIEditField.Name, pIEditField.DefaultValue));

			// Add Notes
			pIEditField = (IEditField)this.Manager.ModelingElementField("Notes");
			pIEditField.Category = "domainStandardFieldsCategory";
			this.FieldDefinitions.Add(new DomainFieldDefinition(
				this, pIEditField, pIEditField.Name, pIEditField.DefaultValue));
									
			// Name=UnitDemandLoad_UnitLoad			
			pIEditField = this.EditableSupportElementField("UnitDemandLoad_UnitLoad");
			// The unit load is unitized and formatted through the presentation manager's
			// formatter, looked up by the name of the standard UnitLoad formatter.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, pIEditField, pIEditField.Name, pIEditField.DefaultValue, 
				this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(
				Syrofen.Framework.Support.StandardNumericFormatters.UnitLoad)]));
			
			// Name=UnitDemandLoadType
			pIEditField = this.EditableSupportElementField("UnitDemandLoadType");			
			// The load type is registered twice. This choice definition keeps the field's own
			// name, and FilteredFieldDefinitions looks up that name to decide which fields to
			// show.
			this.FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(pIEditField.Name, this, (IEnumeratedField)pIEditField));
			
			pIEditField = this.EditableSupportElementField("UnitDemandLoadType");
			// A second definition over the same field, bound to UnitDemandLoadTypeEnum. The "2"
			// suffix keeps its name from colliding with the one above in name lookups.
			this.FieldDefinitions.Add(new EnumeratedChoiceDomainFieldDefinition(
				this, pIEditField, 
				pIEditField.Name + "2",
				pIEditField.DefaultValue,
				typeof(UnitDemandLoadTypeEnum),
				pIEditField.Name));
			
			// Name=AreaBasedType_AreaUnit
			pIEditField = this.EditableSupportElementField("AreaBasedType_AreaUnit");
			// The next lines make each list entry display its Key and store its Value, take the
			// entries from GetAreaUnitList, and set PickOnly to limit input to the listed units.
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(
				this, pIEditField, pIEditField.Name, pIEditField.DefaultValue));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ChoiceDisplayMember="Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ChoiceValueMember="Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = this.GetAreaUnitList;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly=true;
							
			// Name=PopulationEquivalent
			pIEditField = this.EditableSupportElementField("PopulationEquivalent");
			// The population equivalent is formatted by the formatter registered as
			// "populationformatter".
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, pIEditField, pIEditField.Name, 
				pIEditField.DefaultValue, this.NumericPresentationManager["populationformatter"]));
			
			// Name=ReportPopEquivalent
			pIEditField = this.EditableSupportElementField("ReportPopEquivalent");
			this.FieldDefinitions.Add(new DomainFieldDefinition(
				this, pIEditField, pIEditField.Name, pIEditField.DefaultValue));
			
			// Name=PopulationBasedType_PopulationUnit
			pIEditField = this.EditableSupportElementField("PopulationBasedType_PopulationUnit");
			// Set up the same way as the area unit, but its delegate lists population units.
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(
				this, pIEditField, pIEditField.Name, pIEditField.DefaultValue));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ChoiceDisplayMember="Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count-1]).ChoiceValueMember="Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = this.GetPopulationUnitList;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly=true;
			
			// Name=CountUnitType_CountLoadUnit
			pIEditField = this.EditableSupportElementField("CountUnitType_CountLoadUnit");
			// The count load unit is a plain field with no pick list.
			this.FieldDefinitions.Add(new DomainFieldDefinition(this, pIEditField, pIEditField.Name, pIEditField.DefaultValue));
		}

		#region FieldDefinition Factories

		private IFieldDefinition NewGuidFieldDefinition()
		{
			// The field receives the delegate rather than the reference itself, so it resolves the
			// reference for whatever ElementId is current at the moment it is read.
			EngineeringReferenceGuidField pField = new EngineeringReferenceGuidField(this.GetEngineeringReference);
			IFieldDefinition field = new DomainFieldDefinition(this, pField, pField.Name, 0);
			((FieldDefinitionBase)field).ReadOnly = true;
			return field;
		}

		private IFieldDefinition NewSourceFieldDefinition()
		{
			EngineeringLibrarySourceField pField = new EngineeringLibrarySourceField(this.GetEngineeringReference);
			// Its default value is an empty string, whereas the Guid field uses 0.
			IFieldDefinition field = new DomainFieldDefinition(this, pField, pField.Name, "");
			((FieldDefinitionBase)field).ReadOnly = true;
			return field;
		}

		#endregion

		private IEngineeringReference GetEngineeringReference()
		{
			// Looks up the current element through the library seen as an IModelingElementManager.
			// The cast to IEngineeringReference throws if the element is not of that type.
			return (IEngineeringReference)((IModelingElementManager)this.EngineeringLibrary).Element(this.ElementId);
		}

		private IList GetAreaUnitList(IFieldDefinition afd, int id)
		{
			// Both arguments are ignored, so the list depends only on the Area dimension's sorted
			// units.
			return UtilityLibrary.DimensionListToDictionary(Dimension.Area.AvailableUnitsSorted);
		}
		private IList GetDischargeUnitList(IFieldDefinition afd, int id)
		{
			return UtilityLibrary.DimensionListToDictionary(Dimension.Flow.AvailableUnitsSorted);
		}
		private IList GetPopulationUnitList(IFieldDefinition afd, int id)
		{
			return UtilityLibrary.DimensionListToDictionary(Dimension.Population.AvailableUnitsSorted);
		}

		#endregion

		#region SupportElement Helpers

		private Syrofen.Support.Support.IField SupportElementField(string name)
		{
			return this.EngineeringLibrary.EngineeringLibraryField(name);
		}

		private IEditField EditableSupportElementField(string name)
		{
			// Library fields come from the engineering library, unlike ElementID, Label and Notes.
			// The cast throws InvalidCastException if the field is not an IEditField.
			return (IEditField)this.SupportElementField(name);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating whether [is properties read only].
		/// </summary>
		/// <value><c>true</c> if [is properties read only]; otherwise, <c>false</c>.</value>
		private bool IsPropertiesReadOnly
		{
			get
			{
				return m_boolisPropertiesReadOnly;
			}
		}
		/// <summary>
		/// Gets the engineering library.
		/// </summary>
		/// <value>The engineering library.</value>
		private IEngineeringLibrary EngineeringLibrary
		{
			get
			{
				// Manager is the manager given to the constructor, so this cast is what requires
				// that manager to be an IEngineeringLibrary.
				return (IEngineeringLibrary)this.Manager;
			}
		}

		#endregion

		#region Fields
		/// <summary>
		/// The application model.
		/// </summary>
		private IApplicationModel m_applicationModel;
		/// <summary>
		/// Whether the properties are read only.
		/// </summary>
		private bool m_boolisPropertiesReadOnly = false;

		#endregion
	}
}
