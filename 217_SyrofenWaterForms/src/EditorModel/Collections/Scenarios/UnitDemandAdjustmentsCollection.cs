/*
 * Table editor model for unit-demand adjustments in a scenario, together with a field definition
 * that converts adjustment values according to each row's operation. The model's constructor
 * builds the field and column definitions and then renumbers the order indices; both builds do
 * nothing when no project is supplied. Each row picks a unit demand, an operation and a scope
 * selection set from choice lists built on request, then takes an adjustment value. The value
 * definition and the operation definition are linked to each other. Field names come from
 * overridable properties, so a subclass can bind the same layout to fields with different names.
 */
using System;
using System.Collections;
using System.Text;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Adapting.Scenarios;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;

namespace Syrofen.Water.Forms.EditorModel.Collections.Scenarios
{
	/// <summary>
	/// For the absolute, multiplier and add operation codes, values pass through a separate display
	/// formatter and storage unit instead of the field's own unit handling. Every other operation
	/// uses the base behaviour.
	/// </summary>
	public class UnitDemandAdjustmentUnitizedFieldDefinition : UnitizedDomainFieldDefinition
	{

		private IDomainFieldDefinition m_fdOperationType;
		private NumericFormatter m_formatterVirtualDisplay;
		private Unit m_unitVirtualStorageUnit;

		#region Constructors

		public UnitDemandAdjustmentUnitizedFieldDefinition(IElementEditorModel aeditorModel,
			IField attribute,
			string name,
			object defaultValue,
			NumericFormatter formatter,
			IDomainFieldDefinition operationTypeFD,
			NumericFormatter virtualDisplayFormatter,
			Unit virtualStorageUnit)
			: base(aeditorModel, attribute, name, defaultValue, formatter)
		{
			m_fdOperationType = operationTypeFD;
			m_formatterVirtualDisplay = virtualDisplayFormatter;
			m_unitVirtualStorageUnit = virtualStorageUnit;
		}

		#endregion Constructors

		#region Overrides

		protected override object GetAttributeValue(int aid)
		{
			// The operation is read per row, so two rows in the same column can convert
			// differently. The cast requires the operation definition to return a boxed int.
			int operationValue = (int)OperationTypeFieldDefinition.GetValue(aid);

			if ((operationValue == UnitDemandAdjustment.ADJUSTMENT_ABSOLUTE) ||
				(operationValue == UnitDemandAdjustment.ADJUSTMENT_MULTIPLIER) ||
				(operationValue == UnitDemandAdjustment.ADJUSTMENT_ADD))
			{
				double value = ((IUnitizedField)Attribute).GetDoubleValue(aid);
				// Reads the raw stored double and has the alternate formatter convert it from
				// VirtualStorageUnit into its display form.
				return VirtualDisplayFormatter.DoubleFromDoubleUnit(value, VirtualStorageUnit);
			}
			else
			{
				return base.GetAttributeValue(aid);
			}
		}

		protected override void SetAttributeValue(int aid, object avalue)
		{
			int operationValue = (int)OperationTypeFieldDefinition.GetValue(aid);

			if ((operationValue == UnitDemandAdjustment.ADJUSTMENT_ABSOLUTE) ||
				(operationValue == UnitDemandAdjustment.ADJUSTMENT_MULTIPLIER) ||
				(operationValue == UnitDemandAdjustment.ADJUSTMENT_ADD))
			{
				// Reverses GetAttributeValue: the entered value is treated as being in the
				// formatter's display unit and is converted into VirtualStorageUnit before it is
				// stored. avalue must be a boxed double or the cast throws.
				double doubleValue = VirtualStorageUnit.ConvertFrom((double)avalue, VirtualDisplayFormatter.DisplayUnit);
				((IEditField)Attribute).SetValue(aid, doubleValue);
			}
			else
			{
				base.SetAttributeValue(aid, avalue);
			}
		}

		#endregion Overrides

		#region Properties

			private NumericFormatter VirtualDisplayFormatter
			{
				get {return m_formatterVirtualDisplay;}
			}
			private IDomainFieldDefinition OperationTypeFieldDefinition
			{
				get { return m_fdOperationType; }
			}
			private Unit VirtualStorageUnit
			{
				get { return m_unitVirtualStorageUnit; }
			}

		#endregion Properties
	}

	public class UnitDemandAdjustmentsCollectionTableEditorModel : AdjustmentsCollectionTableEditorModelBase
	{
		/// <summary>
		/// Class tag passed to SupportElementManager to fetch the elements listed in the
		/// UnitDemandID choices.
		/// </summary>
		private const int UnitDemandCollectionClassTag = 62;

		#region Constructors

		public UnitDemandAdjustmentsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, 
			IDomainProject project)
			: base(aicflm, stringName, anpm, project) 
		{
			// Fields are built before columns because columns look up definitions by name.
			// Existing rows are then numbered 0..Count-1.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
			UpdateOrderIndices(aicflm);
		}
		#endregion Constructors


		public override bool SupportsColumnLabelEditing
		{
			get {return false;}
		}

		public override bool SupportsColumnReordering
		{
			get { return false; }
		}

		/// <summary>
		/// Overrides the base class, which turns row reordering off; this list allows it.
		/// </summary>
		public override bool SupportsRowReordering
		{
			get { return true; }
		}

		public override bool SupportsSorting
		{
			get { return false; }
		}

		public override bool AllowNew
		{
			get { return true; }
		}
		public override bool AllowEdit
		{
			get { return true; }
		}
		public override bool AllowRemove
		{
			get { return true; }
		}


		/// <summary>
		/// Uses the name from UnitDemandOrderIndex instead of the base rule of Name plus
		/// "_OrderIndex", so adding, moving and renumbering rows all target that field.
		/// </summary>
		protected override IPositioningFieldDefinition GetOrderIndexFieldDefinition()
		{
			return FieldDefinitionNamed(UnitDemandOrderIndex) as IPositioningFieldDefinition;
		}

		protected virtual string UnitDemandOrderIndex
		{
			get { return "UnitDemandAdjustmentsCollection_UnitDemandOrderIndex"; }
		}

		protected virtual string UnitDemandID
		{
			get { return "UnitDemandAdjustmentsCollection_UnitDemandID"; }
		}

		protected virtual string UnitDemandOperation
		{
			get { return "UnitDemandOperation"; }
		}

		protected virtual string UnitDemandScopeID
		{
			get { return "UnitDemandAdjustmentsCollection_UnitDemandScopeID"; }
		}

		protected virtual string UnitDemandAdjustmentValue
		{
			get { return "UnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue"; }
		}

		protected override void InitializeFieldDefinitions()
		{
			// The choice lists below read DomainProject, so without a project no field definitions
			// are added. InitializeColumnDefinitions makes the same check.
			if (DomainProject == null)
				return;

			IField field = null;
			ChoiceDomainFieldDefinition cfd = null;
			IUnitizedFieldDefinition ufd = null;

			field = CollectionFieldListManager.Field(UnitDemandID);
			cfd = new ChoiceDomainFieldDefinition(this, field, 
				field.Name, 0);
			cfd.ChoicesDelegate = new ChoicesDelegate(GetUnitDemands);
			cfd.SupportsNoPositionChoicesDelegate = true;
			cfd.ChoiceDisplayMember = "Key";
			cfd.ChoiceValueMember = "Value";
			cfd.PickOnly = true;
			FieldDefinitions.Add(cfd);

			field = CollectionFieldListManager.Field(UnitDemandOperation);
			FieldDefinitions.Add(new AdjustmentOperationChoiceFieldDefinition(this, field,	field.Name,	((IEditField)field).DefaultValue));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(OperationTypeList);
			// Both the operation definition and the raw operation field are kept so that the value
			// definition built below can be given both.
			AdjustmentOperationChoiceFieldDefinition operationTypeFieldDefinition = (AdjustmentOperationChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1];
			IField fieldOperationType = field;

			field = CollectionFieldListManager.Field(UnitDemandScopeID);
			cfd = new ChoiceDomainFieldDefinition(this, field, 
				field.Name, 0);
			cfd.ChoicesDelegate = new ChoicesDelegate(GetSelectionSets);
			cfd.SupportsNoPositionChoicesDelegate = true;
			cfd.ChoiceDisplayMember = "Key";
			cfd.ChoiceValueMember = "Value";
			cfd.PickOnly = true;
			FieldDefinitions.Add(cfd);

			field = CollectionFieldListManager.Field(UnitDemandAdjustmentValue);
			// The value definition receives the field type's own formatter and the operation field
			// and definition. It also gets a signed dimensionless F1 formatter and Unit.CFS as
			// further arguments.
			ufd = new AdjustmentsUnitizedFieldDefinition(this, field, field.Name, 0, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName],
				fieldOperationType, operationTypeFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SignDimensionlessF1)],
				Unit.CFS);
			FieldDefinitions.Add(ufd);
			// The link back from the operation definition to the value definition can only be set
			// once both exist, so it comes after the value definition is created.
			operationTypeFieldDefinition.ValueFieldDefinition = (IDomainFieldDefinition)ufd;

			field = CollectionFieldListManager.Field(UnitDemandOrderIndex);
			// The order-index definition gets no column below, so it does not appear in the grid.
			// GetOrderIndexFieldDefinition still finds it by name for adding, moving and
			// renumbering rows.
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
		}
		protected override void InitializeColumnDefinitions()
		{
			if (DomainProject == null)
				return;

			// Clearing first means a repeated call rebuilds the columns instead of adding
			// duplicates.
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(UnitDemandScopeID), FixedColumnWidths.MediumChoice));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(UnitDemandID), FixedColumnWidths.LargeChoice));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(UnitDemandOperation),FixedColumnWidths.HugeDouble));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(UnitDemandAdjustmentValue),FixedColumnWidths.HugeDouble));
		}

		private IList NewFactoryChoiceList(IEnumeratedField aief, bool aboolIsStandardField)
		{
			IList aFactoryEnumerationChoice = new ArrayList();

			IEnumeratedMember[] aiem = aief.GetEnumeratedMembers();

			int num = aiem.Length;
			for (int i = 0; i < num; i++)
			{
				IEnumeratedMember m = aiem[i];

				string stringLabel = string.Empty;

				// Standard fields take a translated label whose key is the field name, an
				// underscore and the member name, all in lower case; field Op with member Add
				// gives key "op_add". Other fields use the member's own Label.
				if (aboolIsStandardField)
				{
					StringBuilder sbAssembledKey = new StringBuilder();
					sbAssembledKey.Append(aief.Name);
					sbAssembledKey.Append("_");
					sbAssembledKey.Append(m.Name);
					stringLabel = TextManager.Current[sbAssembledKey.ToString().ToLower(CultureInfo.InvariantCulture)];
				}
				else
				{
					stringLabel = m.Label;
				}

				// Each choice pairs the label as Key with the enumeration value as Value, matching
				// the ChoiceDisplayMember and ChoiceValueMember settings above.
				aFactoryEnumerationChoice.Add(NewFactoryChoiceListElement(stringLabel, m.EnumerationValue));
			}

			return aFactoryEnumerationChoice;
		}

		private object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
		}

		private IList GetUnitDemands(IFieldDefinition afielddefinition, int id)
		{
			ISupportElementManager sem = DomainProject.DomainDataSet.SupportElementManager(UnitDemandCollectionClassTag);
			
			ArrayList list;
			list = new ArrayList();
			ModelingElementManagerWrapper pemw 
				= new ModelingElementManagerWrapper(sem, true, null, DomainProject.Options.ElementIdentifierFormat);
			// An entry with value 0 and the AllUnitBaseDemands label heads the list, ahead of the
			// individual unit-demand choices.
			list.Add(new DictionaryEntryEx(TextManager.Current["AllUnitBaseDemands"], 0, DictionaryEntryExStringType.Key));
			list.AddRange(pemw.AvailableChoices(afielddefinition, id));

			return list;
		} 

		private IList OperationTypeList(IFieldDefinition fd, int id)
		{
			IEnumeratedField field = (IEnumeratedField)CollectionFieldListManager.Field(UnitDemandOperation);
			// Passing true means operation labels always come from TextManager keys rather than
			// from the members' own labels.
			return NewFactoryChoiceList(field, true);
		}
	}
}
