/*
 * Shows a table editor model as a report table. Column labels come from the model's column
 * definitions, and each cell is the ToString of that column's value at the row index. The model is
 * either passed in ready or loaded on first use from a collection field definition for one
 * element, read with the section's scenario active. Row and column counts are read live from the
 * model, and column widths stay at the base default.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
    public class GenericCollectionReportSection : TabularReportSectionBase
    {
        #region Constructors

        public GenericCollectionReportSection(IDomainProject domainProject, int scenarioID, ITableEditorModel tableEditorModel, string sectionTitle)
            : base(domainProject, scenarioID, SectionType.Collection)
        {
            m_tableModel = tableEditorModel;
            m_sectionTitle = sectionTitle;
        }

        /// <summary>
        /// The title is the collection field definition's label, and no model is held until
        /// TableEditorModel is first read.
        /// </summary>
        public GenericCollectionReportSection(IDomainProject domainProject, int scenarioID, ICollectionFieldDefinition cfd, int elementID)
            : base(domainProject, scenarioID, SectionType.Collection)
        {
            CollectionFieldDefinition = cfd;
            ElementID = elementID;
            m_sectionTitle = cfd.Label;
        }

        #endregion

        #region Pseudo-Private Methods

        #region Public Overrides

        protected override void InitializeColumnLabels()
        {
            for (int j = 0; j < ColumnCount; j++)
            {
                ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[j];
                ColumnLabels.Add(columnDefinition.ColumnLabel);
            }
        }

        protected override void InitializeSectionTableImpl()
        {
            for (int i = 0; i < RowCount; i++)
            {
                for (int j = 0; j < ColumnCount; j++)
                {
                    ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[j];
                    SectionTable[i][j] = columnDefinition.GetValueAt(i).ToString();
                }
            }
        }

        #endregion

        #endregion

        #region Private Properties

        public override string SectionTitle
        {
            get { return m_sectionTitle; }
        }

        protected override int ColumnCount
        {
            get { return TableEditorModel.ColumnDefinitions.Count; }
        }

        protected override int RowCount
        {
            get { return TableEditorModel.Count; }
        }

        #endregion

        #region Private Fields

        private string m_sectionTitle;
        private ITableEditorModel m_tableModel;

        /// <summary>
        /// The collection field is read for ElementID between BeforeReadData and AfterReadData, so
        /// the value comes from the report's scenario. The finally block restores the previously
        /// active scenario even when the read or the cast throws.
        /// </summary>
        protected ITableEditorModel TableEditorModel
        {
            get
            {
                if (m_tableModel == null)
                {
                    BeforeReadData();
                    try
                    {
                        m_tableModel = (ITableEditorModel)CollectionFieldDefinition.GetValue(ElementID);
                    }
                    finally
                    {
                        AfterReadData();
                    }
                }

                return m_tableModel;
            }
        }

        #endregion

        private ICollectionFieldDefinition CollectionFieldDefinition { get; set; }

        private int ElementID { get; set; }
    }
}
