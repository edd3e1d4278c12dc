/*
 * Read-only list view model over embedded DGN models, showing a single column that holds the name
 * taken from the element manager's first supported field. Row labels are read through that field's
 * positioning definition, and GetModel casts the element at an index to a DGNEmbeddedModelElement.
 * Check boxes, images, label edits and every column, row and sort customisation are turned off by
 * fixed return values.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Support.File.DGN;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Import.DGN
{
	public class DGNEmbeddedModelListViewEditorModel :
		DisconnectedObjectEditorModelBase , IListViewEditorModel
	{
        private System.Collections.IList m_listColumnDefinitions;
        public DGNEmbeddedModelListViewEditorModel(IObjectListManager amanager , NumericPresentationManager anpm) : base("DGNEmbeddedModelListViewEditorModel" ,  amanager , anpm)
		{
			// Relies on FieldDefinitions already holding the name field at index 0 when the
			// constructor body runs.
			this.ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)this.FieldDefinitions[0] , 25));
		}

		public string GetRowLabelAt(int aindex)
		{
			// Returns null when the stored value at that index is not a string.
			return ((IPositioningFieldDefinition) FieldDefinitions[0]).GetValueAt(aindex) as string;
		}

		public DGNEmbeddedModelElement GetModel(int index)
		{
		    // Null when the element at that index is not a DGNEmbeddedModelElement.
		    return ElementAt(index) as DGNEmbeddedModelElement;
		}

	    public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		/// <summary>
		/// Both setters report false, so callers see checks and label edits as not applied.
		/// </summary>
		public bool SetCheckedAt(int aposition , bool aboolchecked)
		{
			return false;
		}

		public bool SetRowLabelAt(int aposition , string alabel)
		{
			return false;
		}

		public System.Collections.IList ColumnDefinitions
		{
			// Created on first access, which lets the constructor's Add call fill it.
			get
			{				if (m_listColumnDefinitions == null)
				{									m_listColumnDefinitions = new System.Collections.ArrayList();
				}

				return m_listColumnDefinitions;
			}
		}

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
				return false;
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

		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}

        protected override void InitializeFieldDefinitions()
		{
		    // Only the first supported field is used, and its own name serves as the column label.
		    IField nameField = ElementManager.SupportedFields()[0];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this ,
			    nameField , nameField.Name));

		}

        /// <summary>
        /// The single element property exposed to the base model.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[]
                           {
                               "DGNModelName"
                           };
            }
        }
    }
}
