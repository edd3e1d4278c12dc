/*
 * An editor model for time series support elements that belong to one domain element type, plus
 * the event arguments it raises when the user asks to pick a referenced element. ApplySortFilter
 * fills ElementIds with only the elements stamped with that type, and it reruns after every
 * element change. InitializeFieldDefinitions creates a TimeSeriesCollectionFieldDefinition that
 * hosts the point table. SetAssociatedAttribute and InitializeAssociatedAttribute push the
 * attribute name, result record and data unit into it. InitializeNewElement reads those values
 * back to stamp a new element, so they must be set before creation. Commit saves through the base
 * and then sorts the points by time from start.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.EditorModel.Support
{

	public delegate void SelectElementForTimeSeriesEventHandler(SelectElementForTimeSeriesEventArgs e);

	/// <summary>
	/// This carries the editor model that raised the request, so a handler can act on the current
	/// time series.
	/// </summary>
	public class SelectElementForTimeSeriesEventArgs : EventArgs
	{

		#region Constructors

		public SelectElementForTimeSeriesEventArgs(TimeSeriesEditorModel editorModel)
		{
			m_EditorModel = editorModel;
		}

		#endregion

		#region Public Members

		public TimeSeriesEditorModel TimeSeriesEditorModel
		{
			get
			{
				return m_EditorModel;
			}
		}

		#endregion

		#region Private Members

		private TimeSeriesEditorModel m_EditorModel;

		#endregion

	}

	public class TimeSeriesEditorModel : GraphicalSupportElementEditorModelBase, IReportEditorModelEx
	{

		#region Constructors

		public TimeSeriesEditorModel(int domainElementTypeId, int elementTypeID, IModelingElementManager manager,
			NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undoManager, IDomainProject project)
			: base("TimeSeriesEditorModel", elementTypeID, manager, npm, channel, undoManager, project.ProjectManager.ApplicationModel, project)
		{
			m_domainElementTypeID = domainElementTypeId;
			ApplySortFilter();
			InitializeFieldDefinitions();
		}

		#endregion

		#region Public Members

		public event SelectElementForTimeSeriesEventHandler SelectElementForTimeSeries;

		/// <summary>
		/// The position is within the filtered ElementIds, not within the whole table.
		/// </summary>
		public int PositionOfElementId(int elementId)
		{
			return ElementIds.IndexOf(elementId);
		}

		/// <summary>
		/// The first argument is the time series element and the second is the referenced domain
		/// element id written into it. Non-positive element ids are ignored.
		/// </summary>
		public void SetElementID(int elementId, int id)
		{
			if (elementId > 0)
				((IEditField)SupportElementField("TimeSeries_DomainElementID")).SetValue(elementId, id);
		}

		/// <summary>
		/// The SQL number is formatted invariantly so the filter text does not depend on the
		/// culture. For example, type 7 gives "TimeSeries_DomainElementType = 7". The map lets the
		/// filter name resolve to the support field. All matching ids are selected unsorted.
		/// ElementIds and SelectedIds then share one collection, and ItemsReset makes bound views
		/// reload.
		/// </summary>
		public override void ApplySortFilter()
		{
			FilterContextCollection fcc = new FilterContextCollection();
			fcc.AdditionalFilterSQL = "TimeSeries_DomainElementType = " + DomainElementTypeID.ToString(CultureInfo.InvariantCulture);
			fcc.AdditionalFilterStringToFieldsMap["TimeSeries_DomainElementType"] = ((ISupportElementManager)Manager).SupportElementField("TimeSeries_DomainElementType");

			ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), fcc);
			SelectedIds = ElementIds;

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayListEx()));
		}

		/// <summary>
		/// Position becomes the element's index in the filtered list.
		/// </summary>
		public void SetTimeSeriesElementId(int timeSeriesElementId)
		{
			Position = ElementIds.IndexOf(timeSeriesElementId);
		}

		/// <summary>
		/// This requires the collection definition, which InitializeFieldDefinitions creates only
		/// for a non-zero DomainElementTypeID.
		/// </summary>
		public void SetAssociatedAttribute(string associatedAttributeName, string associatedResultRecord, DataUnitEncoder dataUnitEncoder)
		{
			m_TimeSeriesCollectionFieldDefinition.SetAssociatedAttribute(associatedAttributeName, associatedResultRecord, dataUnitEncoder);
		}

		/// <summary>
		/// The attribute name, result record and import data unit stored on element id are reloaded
		/// into the point table. The unit value is cast to int. Non-positive ids do nothing.
		/// </summary>
		public void InitializeAssociatedAttribute(int id)
		{
			if (id > 0)
			{
				IField iefAssociatedAttributeName = ((ISupportElementManager)Manager).SupportElementField("TimeSeries_AssociatedField");
				IField iefAssociatedResultRecord = ((ISupportElementManager)Manager).SupportElementField("TimeSeries_AssociatedResultRecord");
				IField iefDataUnitEnum = ((ISupportElementManager)Manager).SupportElementField("TimeSeries_ImportDataUnit");

				DataUnitEncoder dataUnitEncoder = new DataUnitEncoder((int)iefDataUnitEnum.GetValue(id));

				SetAssociatedAttribute((string)iefAssociatedAttributeName.GetValue(id),
					(string)iefAssociatedResultRecord.GetValue(id), dataUnitEncoder);
			}
		}

		/// <summary>
		/// Unlike SetElementID, this writes through the binding definition, so it affects whichever
		/// element is currently bound.
		/// </summary>
		public void SetSelectedDomainElementId(int elementId)
		{
			// this will update the DomainElementId field for the currently selected object in the database
			IBindingFieldDefinition ied = BindingFieldDefinitionNamed("TimeSeries_DomainElementID");
			ied.Value = elementId;
		}

		/// <summary>
		/// The unit starts as the associated result field's storage unit. A valid stored encoder
		/// swaps it for the encoded unit of the same dimension through GetDataUnitIndex.
		/// </summary>
		public Unit GetDataStorageUnit(int id)
		{
			IEditField dataUnitEnumEditField = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_ImportDataUnit");

			int dataUnitEnum = (int)dataUnitEnumEditField.GetValue(id);
			DataUnitEncoder dataUnitEncoder = new DataUnitEncoder(dataUnitEnum);

			UnitConversionManager.UnitIndex unit = GetAssociatedField(id).StorageUnitIndex;
			if (dataUnitEncoder.IsValid) unit = GetDataUnitIndex(unit, dataUnitEncoder.Value);

			return UnitConversionManager.Current.UnitAt(unit);
		}

		/// <summary>
		/// The base commit runs first so the element exists before sorting. The sort uses
		/// this.ElementId, and the id returned by the base is passed on unchanged.
		/// </summary>
		public override int Commit()
		{
			int elementId = base.Commit();

			// sort the time series in case any points where added or removed 
			IField iefField = ((ISupportElementManager)Manager).SupportElementField("DataTimeSeries");
			SortCollection(iefField, this.ElementId);
			return elementId;
		}

		#endregion

		#region Reporting

		/// <summary>
		/// There are three sections in order: element details (ID, label, notes), a section titled
		/// by the start date field's category holding the start date and referenced element, and
		/// the point table without page breaks.
		/// </summary>
		public override IReportGenerator NewReportGenerator(int elementId)
		{
			IReportGenerator rg = new XtraReportGenerator(Name, TextManager.Current["TimeSeriesReportTitle", ElementLabel],
				0,
				elementId);

			IReportSection rs = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], rg);

			rs.FieldDefinitions.Add(FieldDefinitionNamed("ElementID"));
			rs.FieldDefinitions.Add(FieldDefinitionNamed("Label"));
			rs.FieldDefinitions.Add(FieldDefinitionNamed("Notes"));
			rg.ReportSections.Add(rs);

			string category = FieldDefinitionNamed("TimeSeries_StartDateTime").Category;
			IReportSection section = new XtraReportSection("TimeSeriesDetails", category, rg);
			section.FieldDefinitions.Add(FieldDefinitionNamed("TimeSeries_StartDateTime"));
			section.FieldDefinitions.Add(FieldDefinitionNamed("TimeSeries_DomainElementID"));
			rg.ReportSections.Add(section);

			// timeseries report section
			ITableReportSection tableSection = new XtraReportCollectionSection("DataTimeSeries",
				TextManager.Current["DataTimeSeries"], rg,
				(ICollectionFieldDefinition)FieldDefinitionNamed("DataTimeSeries"));

			tableSection.AddPageBreak = false;
			tableSection.DisplayGroupHeader = true;
			tableSection.UseBorders = true;
			tableSection.UseColumnWidthInCharacters = false;
			tableSection.UseGroupHeader = true;

			rg.ReportSections.Add(tableSection);

			return rg;
		}
		#endregion

		#region Properties

		public override bool AllowNew
		{
			get
			{
				return true;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return true;
			}
		}

		public int DomainElementTypeID
		{
			get
			{
				return m_domainElementTypeID;
			}
		}

		#endregion

		#region Initialization

		protected override void InitializeElementIds()
		{
			// unlike the default cached editor model we don't auto postulate a list of all elements in the table
			// we start off always with an empty list because the filter will always be on(optimization)
			ElementIds = new HmIDCollection();
		}

		/// <summary>
		/// With a zero type id no definitions are built and the collection definition stays null.
		/// Otherwise the order is label, ElementID, point collection, start date, import unit,
		/// referenced element and notes.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if (DomainElementTypeID == 0)
				return;

			ISupportElementManager selementManager = (ISupportElementManager)Manager;

			// make label field type
			IField iefField = Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, iefField, iefField.Name, ((IEditField)iefField).DefaultValue));

			// make ElementID Field
			iefField = Manager.ModelingElementField("ElementID");
			FieldDefinitions.Add(new DomainFieldDefinition(this, iefField, iefField.Name, 0));

			// make Collection Field
			iefField = selementManager.SupportElementField("DataTimeSeries");
			// This definition is kept in a field because SetAssociatedAttribute and
			// InitializeNewElement talk to it directly.
			m_TimeSeriesCollectionFieldDefinition = new TimeSeriesCollectionFieldDefinition(Project, "TimeSeriesCollectionTableEditorModel",
				typeof(TimeSeriesCollectionTableEditorModel), this, NumericPresentationManager, iefField, iefField.Name, 
				DomainElementTypeID);
			FieldDefinitions.Add(m_TimeSeriesCollectionFieldDefinition);

			// make StartTimeField Field
			iefField = selementManager.SupportElementField("TimeSeries_StartDateTime");
			DomainDateTimeFieldDefinition ddtfd = new DomainDateTimeFieldDefinition(this, iefField, iefField.Name, ((IEditField)iefField).DefaultValue);
			ddtfd.Format = DateTimeFormat.Custom;
			// The format combines the current culture's short date and long time patterns, so it
			// shows a date followed by a time with seconds.
			ddtfd.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
			FieldDefinitions.Add(ddtfd);

			// make DataFormat Field
			iefField = selementManager.SupportElementField("TimeSeries_ImportDataUnit");
			// The import unit is read-only and pick-only. HandleDataUnitList supplies its choices,
			// each displaying a unit label and holding the encoded unit value.
			ChoiceDomainFieldDefinition cov8dfd = new ChoiceDomainFieldDefinition(this, iefField, iefField.Name, ((IEditField)iefField).DefaultValue);
			cov8dfd.Label = TextManager.Current["timeSeriesDataStorageUnit"];
			cov8dfd.ReadOnly = true;
			cov8dfd.ChoiceDisplayMember = "Key";
			cov8dfd.ChoiceValueMember = "Value";
			cov8dfd.PickOnly = true;
			cov8dfd.ChoicesDelegate = new ChoicesDelegate(HandleDataUnitList);
			FieldDefinitions.Add(cov8dfd);

			// make the DomainElementId ComboBox Field
			IField domainElementIdField = selementManager.SupportElementField("TimeSeries_DomainElementID");
			ReferenceField referenceField = new ReferenceField((IEditField)domainElementIdField);

			IField iefNullField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Collection, 0);
			// The referenced element is chosen from HandleTimeSeriesList. The extra command raises
			// SelectElementForTimeSeries so the host can pick an element.
			IFieldDefinition iefd = new ChoiceDomainFieldDefinition(this, referenceField, referenceField.Name, ((IEditField)referenceField).DefaultValue);
			((ChoiceDomainFieldDefinition)iefd).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)iefd).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)iefd).PickOnly = true;
			((ChoiceDomainFieldDefinition)iefd).ChoicesDelegate = new ChoicesDelegate(HandleTimeSeriesList);
			iefd.ExtraEditCommands.Add(new CommandItem("SelectReferencedElement",
				new SimpleCommand(new CommandDelegate(SelectReferencedElement))));
			FieldDefinitions.Add(iefd);

			// make Notes Field
			iefField = selementManager.ModelingElementField("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, iefField, iefField.Name, ((IEditField)iefField).DefaultValue));
		}

		/// <summary>
		/// The new element is stamped with DomainElementTypeID so ApplySortFilter includes it. It
		/// also takes the associated attribute and result record currently set on the collection
		/// definition, a default data unit and a label that is not already in use.
		/// </summary>
		protected override void InitializeNewElement(int id)
		{
			// InitializeNewElement is how you affect an element as it is being created or during loading

			IEditField domainElementTypeField = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_DomainElementType");
			domainElementTypeField.SetValue(id, DomainElementTypeID);

			IEditField associatedFieldField = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_AssociatedField");
			associatedFieldField.SetValue(id, m_TimeSeriesCollectionFieldDefinition.AssociatedAttributeName);

			IEditField associatedResultRecordField = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_AssociatedResultRecord");
			associatedResultRecordField.SetValue(id, m_TimeSeriesCollectionFieldDefinition.AssociatedResultRecord);

			IEditField dataUnitEnumField = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_ImportDataUnit");
			int defaultDataUnitEnum = GetDefaultDataUnitEnum(m_TimeSeriesCollectionFieldDefinition.AssociatedAttributeName, m_TimeSeriesCollectionFieldDefinition.AssociatedResultRecord);
			// The stored value is the encoded form, which DataUnitEncoder later checks with
			// IsValid and decodes through Value.
			dataUnitEnumField.SetValue(id, DataUnitEncoder.EncodeValue(defaultDataUnitEnum));

			IEditField labelField = (IEditField)Manager.ModelingElementField("Label");
			string newLabel = GetNewLabel(m_TimeSeriesCollectionFieldDefinition.AssociatedAttributeName, m_TimeSeriesCollectionFieldDefinition.AssociatedResultRecord);
			labelField.SetValue(id, newLabel);
		}

		/// <summary>
		/// The result field is resolved from the attribute name and result record stored on element
		/// id, within DomainElementTypeID's element manager. It must be unitized or the cast
		/// throws.
		/// </summary>
		private IUnitizedField GetAssociatedField(int id)
		{
			//  get the associated field
			IEditField iefAssociatedAttributeName = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_AssociatedField");
			string attributeFieldName = (string)iefAssociatedAttributeName.GetValue(id);
			IEditField iefAssociatedResultRecord = (IEditField)((ISupportElementManager)Manager).SupportElementField("TimeSeries_AssociatedResultRecord");
			string attributeResultRecord = (string)iefAssociatedResultRecord.GetValue(id);

			IDomainElementManager dem = Project.DomainDataSet.DomainElementManager(DomainElementTypeID);
			return (IUnitizedField)dem.ResultField(attributeFieldName, attributeResultRecord);
		}

		/// <summary>
		/// The default unit is the display unit of the result field's numeric formatter.
		/// </summary>
		private int GetDefaultDataUnitEnum(string attributeFieldName, string attributeResultRecord)
		{
			IDomainElementManager dem = Project.DomainDataSet.DomainElementManager(DomainElementTypeID);
			IField iefResultField = dem.ResultField(attributeFieldName, attributeResultRecord);

			// use the DisplayUnit default as Enum!
			NumericFormatter numericFormatter = NumericPresentationManager[((IDomainField)iefResultField).FieldType.NumericFormatterName];
			return numericFormatter.DisplayUnit.EnumValue;
		}

		/// <summary>
		/// The result field's label is the base, and the TimeSeriesAutoLabelFormat text is tried
		/// with 1, 2 and so on against every existing time series label. If the texts for 1 and 2
		/// are taken, the loop ends on iteration 3.
		/// </summary>
		private string GetNewLabel(string attributeFieldName, string attributeResultRecord)
		{
			IDomainElementManager dem = Project.DomainDataSet.DomainElementManager(DomainElementTypeID);
			IField iefResultField = dem.ResultField(attributeFieldName, attributeResultRecord);
			string newLabelBase = iefResultField.Label;

			ISupportElementManager selementManager = Project.DomainDataSet.SupportElementManager((int)SupportElementType.TimeSeriesElementManager);
			IField iefTS = m_manager.ModelingElementField("Label");
			IDictionary dictionaryOfLabels = iefTS.GetValues();
			string unqiueLabel;
			bool foundIt;
			int iteration = 0;
			do
			{
				foundIt = false;
				iteration++;
				unqiueLabel = TextManager.Current["TimeSeriesAutoLabelFormat", newLabelBase, iteration.ToString(CultureInfo.CurrentCulture)];

				foreach (DictionaryEntry de in dictionaryOfLabels)
				{
					// The comparison is case-sensitive under the current culture, so labels that
					// differ only in case count as distinct.
					if (string.Compare((string)de.Value, unqiueLabel, false, CultureInfo.CurrentCulture) == 0)
					{
						foundIt = true;
						break;
					}
				}
			} while (foundIt);

			return unqiueLabel;
		}

		/// <summary>
		/// Sorts a time series. No provision is made to sort value pairs as value pairs, first operand
		/// is always the exter operand or independent variable and second the inner operator or dependent variable.
		/// </summary>
		public void SortCollection(IField collectionField, int elementId)
		{
			// An empty collection is left untouched. The ids are selected in ascending time order,
			// and both columns are copied into arrays in that order so each data value stays with
			// its time. The rows are then rewritten by position 0 to Count-1. Times 5, 1, 3 with
			// data a, b, c become 1/b, 3/c, 5/a.
			ICollectionFieldListManager cflm = (ICollectionFieldListManager)collectionField.GetValue(elementId);
			if (cflm.Count > 0)
			{
				IEditField iefTimeFromStart = (IEditField)cflm.Field("DataTimeSeries_TimeFromStart");
				IEditField iefData = (IEditField)cflm.Field("DataTimeSeries_Data");

				SortContext sctx = new SortContext(iefTimeFromStart, SortOrder.Ascending);
				SortContextCollection sctxs = new SortContextCollection(1);
				sctxs.Add(sctx);
				
				// The delayed id collection stays open until all reads and writes are done, then
				// it is disposed.
				using (IHmIDDelayedCollection ids = ((ISelectableManager)cflm).SelectElementIDs(sctxs, new FilterContextCollection()))
				{
					// load the sorted data for each field
					double[] afTimeFromStart = new double[ids.Count];
					double[] afData = new double[ids.Count];
					for (int i = 0; i < ids.Count; i++)
					{
						afTimeFromStart[i] = (double)iefTimeFromStart.GetValue(ids[i]);
						afData[i] = (double)iefData.GetValue(ids[i]);
					}

					// write the sorted data for each field
					for (int i = 0; i < ids.Count; i++)
					{
						iefTimeFromStart.SetValue(i, afTimeFromStart[i]);
						iefData.SetValue(i, afData[i]);
					}

					// without this the changes will not persist, historically they always did even without this call
					((IEditField)collectionField).SetValue(elementId, cflm);
				}
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// With no subscribers the command does nothing.
		/// </summary>
		private void SelectReferencedElement()
		{
			if (SelectElementForTimeSeries != null)
			{
				SelectElementForTimeSeriesEventArgs e = new SelectElementForTimeSeriesEventArgs(this);
				SelectElementForTimeSeries(e);
			}
		}

		/// <summary>
		/// The base handles the change first. Refiltering then rebuilds ElementIds and SelectedIds
		/// and resets bound views.
		/// </summary>
		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
		{
			base.HandleElementsChanged(asender, e);
			ApplySortFilter(); // shows all the new elements and account for any new time series element 
		}

		/// <summary>
		/// All units of the display unit's dimension are listed, ordered relative to the display
		/// unit. Each value is encoded the same way InitializeNewElement stores it, so the stored
		/// value matches one choice.
		/// </summary>
		private IList HandleDataUnitList(IFieldDefinition fd, int id)
		{
			IUnitizedField iufResultField = GetAssociatedField(id);
			NumericFormatter numericFormatter = NumericPresentationManager[((IDomainField)iufResultField).FieldType.NumericFormatterName];
			IList orderedUnits = numericFormatter.DisplayUnit.Dimension.AvailableUnitsSortedEx(numericFormatter.DisplayUnit.EnumValue);

			IList choices = new ArrayList();
			foreach (Unit u in orderedUnits)
			{
				choices.Add(new DictionaryEntryEx(u.Label, DataUnitEncoder.EncodeValue(u.EnumValue), DictionaryEntryExStringType.Key));
			}

			return choices;
		}

		private IList HandleTimeSeriesList(IFieldDefinition fd, int id)
		{
			// "the choices that can be set on the domain element id are the elements of the
			//  same element type as the reference domain element type id"

			// get the value of the reference domain element type id, then choices are of this type
			object oReferenceDomainElementId = SupportElementField("TimeSeries_DomainElementID").GetValue(ElementId);

			if (oReferenceDomainElementId is int)
			{
				int iReferenceDomainElementId = (int)oReferenceDomainElementId;
				if (iReferenceDomainElementId > 0)
				{
					int iReferenceDomainElementTypeId = Manager.DomainDataSet.DomainElementTypeID(iReferenceDomainElementId);
					IModelingElementManager ieme = Manager.DomainDataSet.DomainElementManager(iReferenceDomainElementTypeId);
					ModelingElementManagerWrapper mimw = new ModelingElementManagerWrapper(new HmIDCollection(iReferenceDomainElementId),
						ieme, true, null, Project.Options.ElementIdentifierFormat);
					return mimw.AvailableChoices(fd, id);
				}
			}

			ArrayList noChoices = new ArrayList(1);
			noChoices.Add(new DictionaryEntryEx("<" + TextManager.Current["none"] + ">", 0, DictionaryEntryExStringType.Key));
			return noChoices;
		}

		/// <summary>
		/// This maps a storage unit index to the index of the unit with dataUnitEnum in the same
		/// dimension. Both this model and the point table use it.
		/// </summary>
		internal static UnitConversionManager.UnitIndex GetDataUnitIndex(UnitConversionManager.UnitIndex unitIndex, int dataUnitEnum)
		{
			Unit associatedFieldUnit = UnitConversionManager.Current.UnitAt(unitIndex);
			Unit specificUnit = associatedFieldUnit.Dimension.UnitFromEnum(dataUnitEnum);
			return UnitConversionManager.Current.UnitIndexFor(specificUnit);
		}

		#endregion

		// Fields are a dependent property
		private int m_domainElementTypeID;
		/// <summary>
		/// This stays null until InitializeFieldDefinitions runs with a non-zero
		/// DomainElementTypeID.
		/// </summary>
		private TimeSeriesCollectionFieldDefinition m_TimeSeriesCollectionFieldDefinition = null;

	}

}
