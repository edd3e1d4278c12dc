using System.Collections;
using System.ComponentModel;
using System.Globalization;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
	/// <summary>
	/// Table model for mapping shapefile field names: two columns, only the second editable, no
	/// sorting, no adding or removing rows.
	/// </summary>
	public class ShapefileFieldnameEditorTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel
	{
        private IList m_ColumnDefinitions;

        public ShapefileFieldnameEditorTableEditorModel(IObjectListManager manager, NumericPresentationManager npm)
            : base("ShapefileFieldnameEditorTableEditorModel", manager, npm)
        {
            InitializeColumnDefinitions();
        }

		public string GetRowLabelAt(int position)
		{	
			// Row labels are the zero-based position formatted in the current culture, so the
			// first row reads "0".
			return position.ToString(System.Globalization.CultureInfo.CurrentCulture);
		}

        public IList ColumnDefinitions
        {
            get
            {
                if (m_ColumnDefinitions == null)
                {
                    // Created lazily so the constructor can fill it before any caller asks;
                    // capacity 2 matches the two columns added below.
                    m_ColumnDefinitions = new ArrayList(2);
                }
                return m_ColumnDefinitions;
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
                return true;
            }
        }

        public bool SupportsRowHeightResizing
        {
            get
            {
                return true;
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


        ///<summary>
        ///Gets or sets a value indicating whether new items can be added to the list.
        ///</summary>
        ///<remarks>
        ///<para>The Default implementation is to return False.  Inheritors must
        /// actively set this value to True.</para>
        ///</remarks>
        public override bool AllowNew
        {
            // The getter ignores anything stored through the setter, so setting AllowNew to true
            // has no effect here.
            get
            {
                return false;
            }
            set
            {
                base.AllowNew = value;
            }
        }
        ///<summary>
        /// Gets or sets a value indicating whether elements can be edited
        ///</summary>
        ///<remarks>
        ///<para>The Default implementation is to return True.  Inheritors must
        /// actively set this value to False to disable editing.</para>
        ///</remarks>
        public override bool AllowEdit
        {
            // Always editable regardless of what the setter stores; per-field ReadOnly flags
            // decide which cells can change.
            get
            {
                return true;
            }
            set
            {
                base.AllowEdit = value;
            }
        }
        ///<summary>
        ///Gets or sets a value indicating whether items can be removed to the list.
        ///</summary>
        ///<remarks>
        ///<para>The Default implementation is to return False.  Inheritors must
        /// actively set this value to True.</para>
        ///</remarks>
        public override bool AllowRemove
        {
            // Removal is always refused; the setter only passes the value to the base and never
            // changes what this getter returns.
            get
            {
                return false;
            }
            set
            {
                base.AllowRemove = value;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
			//assume that columns [0] is id and [1] is link to domain field
			
			IField field = null;
			// Relies on the manager listing at least two supported fields in this order; fewer
			// than two makes the indexers below fail.
			FieldCollection fields = ElementManager.SupportedFields();

			field = fields[0];
			FieldDefinition fieldDefinition = FieldDefinition.NewFieldDefinition(this, field);
			// The first field is display-only so users can change only the mapped shapefile field
			// name.
			fieldDefinition.ReadOnly = true;
			FieldDefinitions.Add(fieldDefinition);

			field = fields[1];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
        }

        private void InitializeColumnDefinitions()
        {
            // These names must match field definitions created above, otherwise
            // FieldDefinitionNamed finds nothing to bind; widths are 35 and 25.
            this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 35));
            this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ShapefileFieldname"), 25));
        }



	}
}
