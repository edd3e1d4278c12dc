/*
 * Saves and restores a table editor's sort order as TableEditorSortContext XML elements. An
 * instance built from a CustomSortTableEditorModel can only write: it takes each row's field name
 * from column 0 and its sort order from column 1. An instance built from an
 * ISelectableTableEditorModel can only read: it matches each stored name to the column whose field
 * definition has that name and assigns the resulting contexts to the model's SortContext. In each
 * instance the other direction returns at once because its model is null.
 */
namespace Syrofen.Framework.Support {
    using System;
    using System.Collections.Generic;
    using Syrofen.Framework.Adapting;
    using Syrofen.Support.Storage;
    using Syrofen.Support.Support;
    using System.Xml;

    public class TableEditorSortContextManager : StorageElementBase {

        public TableEditorSortContextManager(ISelectableTableEditorModel tableModel) {
            TableModel = tableModel;
        }

        public TableEditorSortContextManager(CustomSortTableEditorModel customSortOrderTableModel) {
            CustomSortTableEditorModel = customSortOrderTableModel;
        }

        private ISelectableTableEditorModel TableModel { get; set; }
        private CustomSortTableEditorModel CustomSortTableEditorModel { get; set; }

        #region IStorageAtom Members

        public override int Id { get { return 1; } }
        public override string Name { 
            get { return "TableEditorSortContextManager"; }
            set {}
        }
        public override int Version { get { return 1; } }
        
        public override void Read(IStorageReadStream astream, int aiVersion) {

            if (TableModel == null) {
                return;
            }
            IStorageXmlReadStream xmlStream = astream as IStorageXmlReadStream;
            List<TableEditorSortContext> tableEditorSortContextsList = new List<TableEditorSortContext>();
            // Scans nodes until the closing TableEditorSortContexts tag or the end of the stream.
            // Each start element named TableEditorSortContext with a nonblank Name becomes a
            // context, and names that match no column are skipped.
            while (xmlStream.NextContentNode()) {
                if (xmlStream.Name == "TableEditorSortContext" && xmlStream.NodeType != XmlNodeType.EndElement) {
                    string name = xmlStream.ReadStringAttribute("Name", string.Empty);
                    if (!string.IsNullOrEmpty(name)) {
                        SortOrder sortOrder = (SortOrder)xmlStream.ReadIntAttribute("SortOrder", 1);
                        ColumnDefinition holder = FindColumnDefinition(name);
                        if (holder != null) {
                            tableEditorSortContextsList.Add(new TableEditorSortContext(holder, sortOrder));
                        }
                    }
                }
                if (xmlStream.Name == "TableEditorSortContexts" && xmlStream.NodeType == XmlNodeType.EndElement) {
                    break;
                }
            }

            // When nothing matched, including an empty or absent list, SortContext is set to null
            // rather than keeping an earlier order.
            if (tableEditorSortContextsList != null && tableEditorSortContextsList.Count > 0) {
                TableModel.SortContext = tableEditorSortContextsList.ToArray();
            } else {
                TableModel.SortContext = null;
            }
        }

        public override void Write(IStorageWriteStream astream) {

            if (CustomSortTableEditorModel == null) {
                return;
            }
            IStorageXmlWriteStream xmlStream = astream as IStorageXmlWriteStream;

            // The container element is written even when the model has no rows. The finally blocks
            // close every opened element even if reading a row throws.
            xmlStream.WriteStartElement("TableEditorSortContexts");
            try {
                for (int i = 0; i < CustomSortTableEditorModel.Count; i++) {
                    ColumnDefinition nameColumnDefinition = CustomSortTableEditorModel.ColumnDefinitions[0] as ColumnDefinition;
                    ColumnDefinition sortOrderColumnDefinition = CustomSortTableEditorModel.ColumnDefinitions[1] as ColumnDefinition;
                    // Reads row i: column 0 holds the field name and column 1 the sort order, and
                    // each cast throws if the cell holds another type.
                    string name = (string)nameColumnDefinition.GetValueAt(i);
                    SortOrder sortOrder = (SortOrder)sortOrderColumnDefinition.GetValueAt(i);

                    // Rows with a blank name are left out, so Read never sees them.
                    if (!string.IsNullOrEmpty(name)) {
                        xmlStream.WriteStartElement("TableEditorSortContext");
                        try {
                            xmlStream.WriteAttribute("Name", name);
                            xmlStream.WriteAttribute("SortOrder", (int)sortOrder);
                        } finally {
                            xmlStream.WriteEndElement();
                        }
                    }
                }
            } finally {
                xmlStream.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns the first column whose field definition name equals the given name exactly.
        /// Returns null when none matches or when the table model is not an ITableEditorModel.
        /// </summary>
        private ColumnDefinition FindColumnDefinition(string name) {
            ITableEditorModel tableEditorModel = TableModel as ITableEditorModel;
            if (tableEditorModel == null) {
                return null;
            }
            for (int i = 0; i < tableEditorModel.ColumnDefinitions.Count; i++) {
                ColumnDefinition columnDefinition = (ColumnDefinition)tableEditorModel.ColumnDefinitions[i];
                if (columnDefinition.FieldDefinition != null && columnDefinition.FieldDefinition.Name == name) {
                    return columnDefinition;
                }
            }
            return null;
        }
        #endregion
    }
}
