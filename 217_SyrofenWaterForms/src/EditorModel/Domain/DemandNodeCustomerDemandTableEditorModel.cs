/*
 * A table editor model listing the customer demand rows whose associated element equals a chosen
 * element id. It starts with no rows, and UpdateElementID fills both the element and selection ids
 * from a filtered query, then raises an items-reset event. The columns are built once in the
 * constructor by an overridable method, and the edit flags allow editing only.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using System.Globalization;
using Syrofen.Drawing.Domain;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	public class DemandNodeCustomerDemandTableEditorModel : CustomerNodeEditorModelBase, ITableEditorModel
	{
		#region fields

		/// <summary>
		/// Filled once from the constructor through InitializeColumnDefinitions and exposed through
		/// ColumnDefinitions.
		/// </summary>
		private ArrayList m_columnDefinitions = new ArrayList();

		#endregion

		public DemandNodeCustomerDemandTableEditorModel(IModelingElementManager amanager, 
			NumericPresentationManager anpm, DomainElementEventChannel aeventChannelDomain, 
			UndoManager aundoManager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, 
			IGraphicalParentFormUIModel parentFormUIModel) : 
			base(amanager, anpm, aeventChannelDomain, aundoManager, aprojectDomain, aapplicationmodel, 
			parentFormUIModel)
		{
			// This is a virtual call in the constructor, so overrides run before any derived
			// constructor body.
			InitializeColumnDefinitions();
		}

		public override void UpdateElementID(int id)
		{
			// Negative ids are ignored, and the previously listed rows stay as they are.
			if (id < 0) 
			{
				return;
			}

			IField associatedField = DomainElementField("Demand_AssociatedElement", "Demand");

			FilterContextCollection filterContextCollection = new FilterContextCollection();
			// Selects only demand rows whose "Demand_AssociatedElement" equals the given element
			// id.
			filterContextCollection.Add(associatedField, ComparisonOperator.EqualTo, id);
			ElementIds = (HmIDCollection)((ISelectableManager)Manager).SelectElementIDs(new SortContextCollection(), filterContextCollection);
			// The selection is set to the same collection, so every listed row starts selected.
			SelectedIds = ElementIds;
			// The reset event with an empty list tells views to reload all rows.
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public string GetRowLabelAt(int aindex)
		{
			int elementId = ElementIdAt(aindex);
			// Reads the label from the manager's "Label" field; a null label becomes an empty
			// string.
			IField labelField = Manager.ModelingElementField("Label");
			object label = labelField.GetValue(elementId);
			string labelStr = label != null ? label.ToString() : String.Empty;

			// Formats the id with the invariant culture and the label through a localized
			// template.
			return TextManager.Current["hfe.FlexTableEditorModelElementIDElementValue", 
				new string[] {
					elementId.ToString(CultureInfo.InvariantCulture), 
					labelStr
				}];
		}

		/// <summary>
		/// Rows can be edited but not added or removed, since they come from the association
		/// filter.
		/// </summary>
		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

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

		public IList ColumnDefinitions
		{
			get
			{
				return m_columnDefinitions;
			}
		}

		/// <summary>
		/// Only column width resizing is enabled among the table layout options below.
		/// </summary>
		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		protected override void InitializeElementIds()
		{
			// Starts empty, so no rows show until UpdateElementID is called.
			ElementIds = new HmIDCollection();
		}

		protected virtual void InitializeColumnDefinitions()
		{
			// Default columns are base flow and demand pattern, each 25 wide; unit-demand
			// subclasses replace them.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_BaseFlow"), 25));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Demand_DemandPattern"), 25));
		}
	}
}
