/*
 * Presents a fixed collection of element ids as a read-only table with one row per id. The
 * constructor stores the application model and the data set before it builds the field definitions
 * and then the columns. The field definitions call back into ElementIdAt and the two label lookups
 * to fill each cell. The list-view members report that row labels, checkboxes and images are not
 * supported.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
    public class DomainElementSearchResultsTableEditorModel : HmIDCollectionReadOnlyTableEditorModelBase, IListViewEditorModel
	{
        public DomainElementSearchResultsTableEditorModel(IDomainApplicationModel domainApplicationModel,
            HmIDCollection hmIdCollection, IDomainDataSet domainDataSet)
            : base(hmIdCollection, "DomainElementSearchResultsTableEditorModel")
		{
            m_domainApplicationModel = domainApplicationModel;
            m_domainDataSet = domainDataSet;

			// Must run after the two fields are assigned, because both initializers return early
			// while the application model is null. Columns come second because they look up field
			// definitions by name.
			InitializeFieldDefinitions();
            InitializeColumnDefinitions();
		}

		protected override void InitializeFieldDefinitions()
		{
			// With a null application model the table ends up with no fields and no columns.
			if (m_domainApplicationModel == null) return;

			FieldDefinitions.Add(new DomainElementSearchResultLabelFieldDefinition(this));
			FieldDefinitions.Add(new DomainElementSearchResultIDFieldDefinition(this));
			FieldDefinitions.Add(new DomainElementSearchResultElementTypeFieldDefinition(this));
		}

		protected override void InitializeColumnDefinitions()
		{
			if (m_domainApplicationModel == null) return;

            // The names must match the Name properties of the three field definitions; the widths
            // are 30, 12 and 15.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 30));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 12));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("type"), 15));
		}

		/// <summary>
		/// DomainElementSearchResults are readonly
		/// </summary>
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			return false;
		}

		/// <summary>
		/// DomainElementSearchResults do not support images
		/// </summary>
		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		/// <summary>
		/// DomainElementSearchResults do not have checkboxes
		/// </summary>
		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		/// <summary>
		/// DomainElementSearchResults do not have checkboxes
		/// </summary>
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		/// <summary>
		/// A convenience method to get the domain element id at the current position.
		/// </summary>
		public int SelectedElementId
		{
			get
			{
				return ElementIdAt(Position);
			}
		}

		/// <summary>
		/// DomainElementSearchResults do not have checkboxes
		/// </summary>
		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// DomainElementSearchResults are readonly
		/// </summary>
		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}

		internal Int32 ElementIdAt(Int32 position)
		{
			// A row position is an index into the id collection, so row 0 is the first id found by
			// the search.
			return HmIDCollection[position];
		}

		internal Int32 ElementId
		{
			get
			{
				return ElementIdAt(Position);
			}
		}

		internal String GetLabelForDomainElementID(Int32 id)
		{
			String ret = String.Empty;

            // A data set that does not implement IDomainDataSetSearch yields empty labels instead
            // of an error.
            if (CurrentDomainDataSetSearch == null)
            {
                return ret;
            }

            try
            {
                ret = CurrentDomainDataSetSearch.GetLabelForDomainElementID(id);
            }
            catch (IndexOutOfRangeException)
            {
                // An out-of-range lookup is treated as an element that no longer exists and is
                // shown with the translated "deleted" text.
                ret = TextManager.Current["deleted"];
            }

			return ret;
		}

		internal String GetLabelForDomainElementType(Int32 id)
		{
            String ret = String.Empty;

            if (CurrentDomainDataSet == null)
            {
                return ret;
            }

            try
            {
                // Only domain elements and support elements get a label; any other type leaves the
                // result empty.
                ModelingElementType type = CurrentDomainDataSet.ModelingElementType(id);

                if (type == ModelingElementType.DomainElement)
                {
                    int eid = CurrentDomainDataSet.DomainElementTypeID(id);
                    // Domain element types are resolved through the manager for that type id,
                    // while support element types are resolved through the data set type.
                    IDomainElementManager idem = CurrentDomainDataSet.DomainElementManager(eid);

                    ret = idem.DomainElementType().Label;
                }
                else if (type == ModelingElementType.SupportElement)
                {
                    int eid = CurrentDomainDataSet.SupportElementTypeID(id);
                    ISupportElementType e = CurrentDomainDataSet.DomainDataSetType().SupportElementType(eid);

                    ret = e.Label;
                }
            }
            catch (IndexOutOfRangeException)
            {
                // Unlike the label lookup, a failed type lookup gives an empty string rather than
                // the "deleted" text.
                ret = String.Empty;
            }

			return ret;
		}

        private IDomainDataSet CurrentDomainDataSet
        {
            get {return m_domainDataSet;}
        }

		private IDomainDataSetSearch CurrentDomainDataSetSearch
		{
			get
			{
                // The "as" cast gives null when the data set has no search support, and the label
                // lookup checks for that.
                return CurrentDomainDataSet as IDomainDataSetSearch;
			}
		}

		private IDomainApplicationModel m_domainApplicationModel = null;
        private IDomainDataSet m_domainDataSet;
	}
}
