/*
 * Presents a tabular report section as a read-only table editor model. Field definitions are
 * created from the element manager's supported fields, and the constructor then builds one column
 * definition per field definition. Each column takes its width from the section at the same index
 * and is aligned left or right by field type or label. Every editing capability reports false, and
 * row labels are not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Reporting;

namespace Syrofen.Reporting.Presentation.XtraReports.Adapting
{
    /// <summary>
    /// Class provides an implementation of the ITableEditorModel interface for an XRTable
    /// disconnected data table editor model.  
    /// </summary>
    public class XRTableEditorModel : DisconnectedDataEditorModelBase, ITableEditorModel
    {
        #region Constructors and Destructors

        /// <summary>
        /// TabularReportSection and the empty ColumnDefinitions list must be set before
        /// InitializeColumnDefinitions runs, because that method reads the section's widths and
        /// labels and appends to the list; null is passed as the base's third argument.
        /// </summary>
        public XRTableEditorModel(
            string name, IDataTableManager amanager, ITabularReportSection tabularReportSection) : 
            base(name, amanager, null)
        {
            TabularReportSection = tabularReportSection;
            ColumnDefinitions = new ArrayList();
            InitializeColumnDefinitions();
        }

        #endregion

        #region ITableEditorModel Members
        
        public string GetRowLabelAt(int aindex)
        {            
            // Row labels are not available from this model; callers get NotSupportedException.
            throw new NotSupportedException();
        }

        public IList ColumnDefinitions { get; private set; }
        public bool SupportsColumnLabelEditing { get { return false; } }        
        public bool SupportsColumnReordering { get { return false; } }        
        public bool SupportsColumnWidthResizing { get { return false; } }        
        public bool SupportsRowHeightResizing { get { return false; } }        
        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsSorting { get { return false; } }
        #endregion

        /// <summary>
        /// One definition is added per supported field, in the manager's order, each named after
        /// the field's own Name.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldCollection fields = 
                ElementManager.SupportedFields();

            for (int i = 0; i < fields.Count; i++)
            {
                FieldDefinitions.Add(
                    FieldDefinition.NewFieldDefinition(this, fields[i], fields[i].Name));
            }
        }

        protected virtual void InitializeColumnDefinitions()
        {
            // The index i is shared between FieldDefinitions, the section's ColumnWidths and its
            // labels or flex column definitions, so the section needs at least as many entries as
            // there are field definitions.
            for (int i = 0; i < FieldDefinitions.Count; i++)
            {
                ColumnDefinitionHorizontalAlignment alignment = GetAlignment(i);

                ColumnDefinitions.Add(
                    new ColumnDefinition(
                    (IFieldDefinition)FieldDefinitions[i],
                    TabularReportSection.ColumnWidths[i],
                    alignment));
            }
        }

        /// <summary>
        /// Flex table sections align by the column field's data type: Real goes right and every
        /// other type goes left. Other sections look at the label text instead, so "Length (m)" is
        /// aligned right and "Name" is aligned left.
        /// </summary>
        private ColumnDefinitionHorizontalAlignment GetAlignment(int i)
        {
            if (
                TabularReportSection is IFlexTableReportSection)
            {
                if (((IFlexTableReportSection)TabularReportSection).GetFlexTableColumnDefinitionAt(i).Field.FieldDataType == FieldDataType.Real)
                {
                    return ColumnDefinitionHorizontalAlignment.Right;
                }

                return ColumnDefinitionHorizontalAlignment.Left;
            }


            return TabularReportSection.ColumnLabels[i].Contains("(") ?
                ColumnDefinitionHorizontalAlignment.Right :
                ColumnDefinitionHorizontalAlignment.Left;
        }

        protected ITabularReportSection TabularReportSection { get; private set; }

    }
}
