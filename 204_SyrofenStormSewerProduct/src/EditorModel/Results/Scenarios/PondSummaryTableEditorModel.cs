using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Support.Results;
using Syrofen.Support.LandXML;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
	/// <summary>
	/// StormSewerProduct.EditorModel.Results.Scenarios.PondSummaryTableEditorModel
	/// </summary>
	public class PondSummaryTableEditorModel : SelectableDomainElementTableEditorModelBase, IMelrevikResultSelectableTableEditorModel, ITableEditorModel
	{
		/// <summary>
		/// Built lazily by ColumnDefinitions and filled once in the constructor, one entry per
		/// field definition.
		/// </summary>
		private IList m_listColumnDefinitions;
		/// <summary>
		/// The number 203 is passed to the base unchanged as this table's element type.
		/// </summary>
		public PondSummaryTableEditorModel(IModelingElementManager manager,
			Syrofen.Framework.Manager.NumericPresentationManager npm, 
			Syrofen.Framework.Support.DomainElementEventChannel channel, Syrofen.Framework.Support.UndoManager aundoManager, Syrofen.Framework.Application.IDomainProject project)
			: base("PondSummaryTableEditorModel", 203, manager, npm, channel, aundoManager, project)

			{
			// Runs after the base constructor, so FieldDefinitions is expected to be filled by
			// then; every column is then forced read-only.
			InitializeColumnDefinitions();
		}

		/// <summary>
		/// Always returns a new empty collection, so no alternative selection is ever offered.
		/// </summary>
		public HmIDCollection AlternativeSelectedIds()
		{
			return new HmIDCollection();
		}

		/// <summary>
		/// An empty id set reapplies the sort and filter so the table is rebuilt from its own
		/// query, while a non-empty set keeps the given ids and asks the view to reload every row.
		/// </summary>
		public void UpdateElementIDs(HmIDCollection ids)
		{
			ElementIds = ids;
			if (ElementIds.Count == 0)
			{
				ApplySortFilter();
			}
			else
			{
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			}
		}

		/// <summary>
		/// Rows carry no separate label here and always answer with an empty string.
		/// </summary>
		public string GetRowLabelAt(int aindex)
		{
			return String.Empty;
		}

		#region ITableEditorModel Members

		/// <summary>
		/// If the table editor model supports a drop down list that allows
		/// the user to enter a new child table row.
		/// </summary>
		public override bool AllowNew
		{
			get { return false; }
		}

		/// <summary>
		/// If the table editor model supports a drop down list that allows
		/// the user to edit an existing child table row.
		/// </summary>
		public override bool AllowEdit
		{
			get { return false; }
		}

		/// <summary>
		/// If the table editor model supports a drop down list that allows
		/// the user to remove an existing child table row.
		/// </summary>
		public override bool AllowRemove
		{
			get { return false; }
		}

		/// <summary>
		/// If the table editor model supports the ability to reorder
		/// rows (ie the user can move rows up or down in the presentation).
		/// if the client calls UpdateRowPositions for a table that does not
		/// support reordering rows an exception will result.
		/// </summary>
		public bool SupportsRowReordering
		{
			get { return false; }
		}

		/// <summary>
		/// If the table editor model supports the ability to reorder columns
		/// (ie the user can move columns left or right in the presentation).
		/// If the client calls UpdateColumnSpacingDefinitions for a table that
		/// does not support moving columns an exception will result.
		/// </summary>
		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		/// <summary>
		/// If the table supports sorting the values by column
		/// </summary>
		public bool SupportsSorting
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the ColumnDefinition objects associated with the columns of the table.
		/// </summary>
		public IList ColumnDefinitions
		{
			get
			{
				// Created on first access, so callers never see null even before any column is
				// added.
				if (m_listColumnDefinitions == null)
				{
					m_listColumnDefinitions = new ArrayList();
				}
				return m_listColumnDefinitions;
			}
		}

		/// <summary>
		/// Is the user allowed to resize columns in the table so that they need not
		/// all have the same width.
		/// </summary>
		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		/// <summary>
		/// Is the user allowed to edit the label field of the column
		/// </summary>
		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		/// <summary>
		/// Is the user allowed to resize extend the depth of rows so that one row is much deeper
		/// than others.
		/// </summary>
		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}


		#endregion

		protected override void InitializeElementIds()
		{
			// Only elements whose active-topology flag is true become rows, so inactive elements
			// never appear.
			IField activeTopologyIsActiveField = ((IDomainElementManager)Manager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			FilterContextCollection filters = new FilterContextCollection();
			filters.Add(activeTopologyIsActiveField, ComparisonOperator.EqualTo, true);
			// Registers the field under its name as well, so the filter text can be resolved back
			// to this field.
			filters.AdditionalFilterStringToFieldsMap["HMIActiveTopologyIsActive"] = activeTopologyIsActiveField;
			ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filters);
			// Every listed row starts out selected.
			SelectedIds = ElementIds;
		}

		protected override void InitializeFieldDefinitions()
		{
			// Field order below is column order, since InitializeColumnDefinitions walks
			// FieldDefinitions by index.
			IField field = null;
			IResultField resultField = null;


			field = Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
			
			// Manually add in the 'SummaryElementType' field (which is calculated from 'DomElemType', but is represented as an enum type);
			// The regular 'Field definition' system won't readily expose this field as part of the 'normal' field definitions.
			field = new SummaryElementTypeField(Manager.DomainDataSet);
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, string.Empty));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			// SubNetwork
			resultField = this.ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");
			// The cell stores the subnetwork outfall id while the drop-down shows the text from
			// HandleSubNetworkID; the "Key" and "Value" members pick those two parts of each
			// entry.
			this.FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, resultField,
				resultField.Name, 0));
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceDomainFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate =
				new ChoicesDelegate(this.HandleSubNetworkID);

			// Inflow
			resultField = ResultField("FlowInResults_TotalFlowIn", "FlowInResults");
			this.FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
				NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

			// Flow Out
			resultField = ResultField("FlowOutResults_TotalFlowOut", "FlowOutResults");
			this.FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
				NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

			// Hydraulic Grade
			resultField = ResultField("BasicHydraulicGradeResults_HydraulicGrade", "BasicHydraulicGradeResults");
			this.FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
				NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));

			// Volume
			resultField = ResultField("BasicVolumeResults_Volume", "BasicVolumeResults");
			this.FieldDefinitions.Add(FieldDefinitionFactory.NewResultsFieldDefinition(resultField,
				NumericPresentationManager[((IDomainField)resultField).FieldType.NumericFormatterName], 0.0, this, (IDomainElementManager)Manager));
		}

		/// <summary>
		/// Resolves the result field through the element manager by field name and record type
		/// name.
		/// </summary>
		private IResultField ResultField(string resultFieldName, string resultRecordTypeName)
		{
			return (IResultField)((IDomainElementManager)Manager).ResultField(resultFieldName, resultRecordTypeName);
		}

		private void InitializeColumnDefinitions()
		{
			for (int index = 0; index < FieldDefinitions.Count; index++)
			{
				IFieldDefinition definition = ((IFieldDefinition)FieldDefinitions[index]);
				((FieldDefinitionBase)definition).ReadOnly = true;
				// Each column is created with width 15.
				ColumnDefinitions.Add(new ColumnDefinition(definition, 15));
			}
		}

		#region Selection Choices Delegates

		private IField DomainElementField(string fieldName, string alternativeTypeName)
		{
			return ((IDomainElementManager)Manager).DomainElementField(fieldName, alternativeTypeName);
		}

		/// <summary>
		/// Builds the choice list for one row's subnetwork outfall cell; the list always holds at
		/// least one entry.
		/// </summary>
		private IList HandleSubNetworkID(IFieldDefinition fd, int id)
		{
			IResultField resultField = ResultField("GVFSubnetworkResults_SubnetworkOutfallID", "GVFSubnetworkResults");
			// The stored value may be null or a non-int, and both fall through to the final NaN
			// entry.
			object fieldValue = resultField.GetValue(id);

			IList currentValue = new ArrayList();

			if (fieldValue != null && fieldValue is int)
			{
				int subnetworkID = (int)fieldValue;

				// Ids of zero or below, and ids no longer in the data set, are shown as not
				// applicable but still keep their id as the value.
				if (subnetworkID > 0 && Project.DomainDataSet.Exists(subnetworkID))
				{
					HmIDCollection ids = new HmIDCollection(new int[] { subnetworkID });
					// The manager is looked up from the outfall's own element type, which may
					// differ from the type of this table.
					IModelingElementManager domainElementManager = 
						Manager.DomainDataSet.DomainElementManager(Manager.DomainDataSet.DomainElementTypeID(subnetworkID));

					ModelingElementManagerWrapper elementManagerWrapper = 
						new ModelingElementManagerWrapper(ids, domainElementManager, true, null, Project.Options.ElementIdentifierFormat);

					return elementManagerWrapper.AvailableChoices(fd, id);
				}

				currentValue.Add(new DictionaryEntryEx(TextManager.Current["notApplicableWithParentheses"], subnetworkID));
				return currentValue;
			}

			// A missing or non-integer value gets NaN as its value, so no real element id can
			// match it.
			currentValue.Add(new DictionaryEntryEx(TextManager.Current["notApplicableWithParentheses"], double.NaN));
			return currentValue;
		}



		#endregion


	}
}
