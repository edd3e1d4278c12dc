/*
 * Read-only table model for load-build results. Rows have no labels, sorting and reordering are
 * off, and only column widths can be resized. It reports element type id -1 and adds no field
 * definitions of its own. Columns come from InitializeColumnDefinitions, which wraps each field
 * definition at the default width.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Domain;

namespace Syrofen.LoadBuilder.Adapting
{
	public class LoadBuilderResultEditorModel : ListManagerEditorModelBase, ITableEditorModel
	{
		/// <summary>
		/// Width given to every column built by InitializeColumnDefinitions.
		/// </summary>
		static readonly int DEFAULT_WIDTH = 10;
		/// <summary>
		/// Null until InitializeColumnDefinitions assigns it, so ColumnDefinitions returns null
		/// before then.
		/// </summary>
		IList m_listColumnDefinitions;

		public LoadBuilderResultEditorModel(IListManager amanager, NumericPresentationManager anpm)
			: base(amanager, "LoadBuilderResultEditorModel", anpm)
		{
		}
		
		#region ITableEditorModel members
		// there is nothing in the domain model that keeps track of labels
		public string GetRowLabelAt(int aindex)
		{
			// Rows carry no labels, so each row label is empty.
			return string.Empty;
		}
		#endregion

		#region ILoadBuildResultModel Members

		public override int ElementTypeID
		{
			get { return -1; }
		}

		#endregion

        #region ITableEditorModel Members
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; ; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        /// <summary>
        /// Determines whether Supports resiszing
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Determines if the columns labeles can be edited
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Determines if the row headers can be resized
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }
        #endregion

        #region InitalizeFieldDefinitions
		/// <summary>
		/// Initializes the field defintions.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
            
		}

        private void InitializeColumnDefinitions()
        {
            // A new list replaces any earlier one, and then one column is added per field
            // definition, each DEFAULT_WIDTH wide.
            m_listColumnDefinitions = new ArrayList(4);
            foreach (IFieldDefinition fielddefinition in FieldDefinitions)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition(fielddefinition, DEFAULT_WIDTH));
            }
        }


		#endregion
	}
}
