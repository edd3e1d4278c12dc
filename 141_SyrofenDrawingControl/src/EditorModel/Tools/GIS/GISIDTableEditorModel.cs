using System.Collections;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Control.Support.Tools.GIS;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Library;
using System.Collections.Generic;
using System;

namespace Syrofen.Drawing.Control.EditorModel.Tools.GIS
{
	/// <summary>
	/// Table model listing elements of every domain element type together, with label, type, GIS ID
	/// count and GIS IDs; rows cannot be added or removed, only edited.
	/// </summary>
	public class GISIDTableEditorModel : GraphicalDomainElementEditorModelBase, ITableEditorModel, System.ComponentModel.IEditableObject, IFlexTableWrapperedEditorModel
	{
		#region Fields

		IList m_columnDefinitions;
		IDictionary m_fieldIDToFieldMap;

		#endregion

		#region Constructors

		public GISIDTableEditorModel(string aname, int elementTypeID, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel):
			base(aname, elementTypeID, null,anpm, achannel, aundomanager, aprojectDomain, aapplicationmodel, parentFormUIModel)
		{
			// Looks fields up by name, so it relies on the base constructor having already filled
			// the field definitions.
			InitializeColumnDefinitions();
		}
		#endregion

		#region Methods

		public string GetRowLabelAt(int aindex)
		{
			IPositioningFieldDefinition rowNumberFieldDef = FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
			// Builds the row caption from the element ID and the Label field's value at the same
			// row index.
			return TextManager.Current["hfe.FlexTableEditorModelElementIDElementValue", ElementIdAt(aindex).ToString(), rowNumberFieldDef.GetValueAt(aindex).ToString()];
		}

		public override int Commit()
		{
			return base.Commit();
		}
		/// <summary>
		/// Implement this method if implementing <see cref="IFlexGridTableEditorModel"/>.
		/// </summary>
		public void InitializeUsingWrapper(IFlexGridTableEditorModel tableModel)
		{
		}

		public override void ApplySortFilter()
		{
			base.ApplySortFilter();
		}
		#endregion

		#region Properties

		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return false; }
		}

		public IList ColumnDefinitions
		{
			get
			{
				if (m_columnDefinitions == null)
					m_columnDefinitions = new ArrayList();

				return m_columnDefinitions;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return true; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return true; }
		}

		public virtual int UnfilteredCount
		{
			// Sums the element counts of every type collected so far, so it stays zero until the
			// element IDs have been retrieved at least once.
			get {
				int totalCount = 0;
				foreach (var item in SupportedDomainElementTypes)
					totalCount += item.Value.Count;
				return totalCount;
			}
		}

		#endregion

		#region Helper Methods

		protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			// With no sort and no filter the IDs are returned directly, skipping the data view;
			// the selection, when present, still limits the rows.
			if(sortContexts.Count == 0 && filterContexts.Count == 0)
				return new GenericHmIDDelayedCollection(SelectedIds != null ? RemoveInvalidIDs(SelectedIds) : RetrieveAllElementIDs());

			GISIDsFilterSortLibrary filter = new GISIDsFilterSortLibrary(SelectedIds != null ? RemoveInvalidIDs(SelectedIds) : RetrieveAllElementIDs());
			// Non-positive IDs are dropped from the filter input as well, so both the source list
			// and the filter list hold only positive IDs.
			filterContexts.IdsToFilter = RemoveInvalidIDs(filterContexts.IdsToFilter);

			return filter.SelectElementIDsWithDataView(filterContexts, sortContexts);
		}

		protected override void InitializeFieldDefinitions()
		{
			// The order of these definitions is used: the last two lines address the GIS IDs
			// definition as the final entry in the list.
			Syrofen.Support.Support.IField field = null;
			field = Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.ModelElement, 0);
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			field = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.ModelElement, 0);
			FieldDefinitions.Add(new GISIDDomainFieldDefinition(this, field, field.Name, string.Empty));

			// Derives the element type column from the ElementID field, so it has no stored field
			// of its own.
			field = new GISIDElementTypeField(Project.DomainDataSet, Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.ModelElement, 0));
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			field = Project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.ModelElement, 0);
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

			field = Project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.ModelElement, 0);
			FieldDefinitions.Add(new GISIDDomainFieldDefinition(this, field, field.Name, string.Empty));
			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(HmiGISIDs_ValueSet);
		}
		
		protected override IUndoableAction NewUndoableModifyAction()
		{
			// The element type is resolved from the edited element each time, because one table
			// mixes elements of many types.
			int domainElementTypeID = Project.DomainDataSet.DomainElementTypeID(EditId);
			IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager(domainElementTypeID);
			return new UndoableGISIDModifyAction(this, domainElementTypeID, EditId, domainElementManager, DomainElementEventChannel, Project);
		}

		protected override void InitializeElementIds()
		{
			if(SupportedDomainElementTypes == null)
				SupportedDomainElementTypes = new Dictionary<int, IDomainElementManager>();

			// While handling a reset the flag is true, so only the dictionary is ensured and
			// ElementIds is left as it is.
			if(! RetrieveSpecificElementTypeIDs)
				ElementIds = RetrieveAllElementIDs();
		}

		protected override bool ShouldHandleElementsChanged(int elementTypeId)
		{
			return SupportedDomainElementTypes.ContainsKey(elementTypeId);
		}

		protected override void HandleDomainElementsReset()
		{
			// The flag is reset in finally so that a failing reinitialisation cannot leave it set.
			RetrieveSpecificElementTypeIDs = true;
			try
			{
				InitializeElementIds();
			}
			finally
			{
				RetrieveSpecificElementTypeIDs = false;
			}
		}

		private HmIDCollection RemoveInvalidIDs(HmIDCollection selectedIDs)
		{
			// Null passes through as null. IDs of zero or less are skipped, so {5, 0, -1, 7} gives
			// {5, 7}.
			if(selectedIDs == null)
				return null;

			HmIDCollection filteredIDList = new HmIDCollection(selectedIDs.Count);
			for(int i = 0; i < selectedIDs.Count; i++)
			{
				if(selectedIDs[i] > 0)
					filteredIDList.Add(selectedIDs[i]);
			}
			return filteredIDList;
		}

		private HmIDCollection RetrieveAllElementIDs() {
			HmIDCollection results = new HmIDCollection();
			
			DomainElementTypeCollection elementTypes = DomainElementTypeLibrary.GetOrderedDomainElementTypes(Project.DomainDataSet, false);

			for(int i = 0; i < elementTypes.Count; i++)
			{
				IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager(elementTypes[i].Id);
				results.AddRange(domainElementManager.ElementIDs());
				// Records each visited type and its manager, which both UnfilteredCount and
				// ShouldHandleElementsChanged depend on.
				if(!SupportedDomainElementTypes.ContainsKey(elementTypes[i].Id))
					SupportedDomainElementTypes.Add(elementTypes[i].Id, Project.DomainDataSet.DomainElementManager(elementTypes[i].Id));
			}
			return results;
		}

		void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GISIDElementType"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HMIModelingElementGISIDsCount"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GISIDs"), 25));
		}

		IDictionary CreateFieldIDToFieldMap()
		{
			IDictionary map = new Hashtable();

			map.Add("ElementID", Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.ModelElement, 0));
			map.Add("Label", Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.ModelElement, 0));
			map.Add("GISIDElementType", new GISIDElementTypeField(Project.DomainDataSet, Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.ModelElement, 0)));
			map.Add("HMIModelingElementGISIDsCount", Project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.ModelElement, 0));
			map.Add("GISIDs", Project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.ModelElement, 0));

			return map;
		}

		#endregion

		#region Member Variables

		bool RetrieveSpecificElementTypeIDs { get; set; }
		IDictionary<int, IDomainElementManager> SupportedDomainElementTypes { get; set; }
		HmIDCollection OriginalElementIDs { get; set; }
		bool Committing { get; set; }

		#endregion

		#region ElementEditorModelBase Overrides

		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
		{
			// The event's element type is set only for the base handling and is put back to 0
			// afterwards, even if that handling throws.
			m_elementTypeID = e.ElementTypeID;
			try
			{
				base.HandleElementsChanged(asender, e);
			}
			finally
			{
				m_elementTypeID = 0;
			}
		}

		protected override string HasCalculationMessagesNowFieldName {
			get { return null; }
		}
		
		public override IDictionary FieldIDToFieldMap
		{
			get
			{
				if (m_fieldIDToFieldMap == null)
					m_fieldIDToFieldMap = CreateFieldIDToFieldMap();

				return m_fieldIDToFieldMap;
			}
		}
		#endregion

		private void HmiGISIDs_ValueSet(object sender, EventArgs e)
		{
			// Guards against re-entry: if Commit sets GIS IDs again, the event would otherwise
			// commit recursively.
			if(!Committing)
			{
				Committing = true;
				try
				{
					Commit();
				}
				finally
				{
					Committing = false;
				}
			}
		}
	}
}
