/*
 * Defines a collection field whose table editor is a time-series table editor model. That model
 * gets the associated attribute name, result record and unit encoder, plus the project's data set
 * and numeric presentation manager. SetAssociatedAttribute stores the three associated values, and
 * NewTableEditorModelFor reads them. If SetAssociatedAttribute has not been called when a table
 * editor is created, the model receives null for all three. The domain element type from the
 * constructor is passed to every table editor this definition creates.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager ;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
    public class TimeSeriesCollectionFieldDefinition : CollectionDomainFieldDefinition
    {
        private IDomainProject m_Project;
        private string m_AssociatedAttributeName;
        private string m_AssociatedResultRecord;
        private Syrofen.Framework.Support.DataUnitEncoder m_dataUnitEncoder;
        private int m_DomainElementType;

        public TimeSeriesCollectionFieldDefinition(
            IDomainProject project,
            string acollectionEditorModelName,
            Type acollectionEditorType,
            IElementEditorModel aeditormodel,
            NumericPresentationManager anpm,
            IField afield,
            string aname, int domainElementType)
            : base(acollectionEditorModelName, acollectionEditorType, aeditormodel,
            anpm, afield, aname)
        {
            m_Project = project;
            m_DomainElementType = domainElementType;
        }

        /// <summary>
        /// This returns null for every position, so the field gives no display text in tabular
        /// reports.
        /// </summary>
        public override string GetTabularReportDisplayValue(int aintPositiong)
        {
            return null;
        }

        public void SetAssociatedAttribute(string associatedAttributeName, string associatedResultRecord, Syrofen.Framework.Support.DataUnitEncoder dataUnitEncoder)
        {
            m_AssociatedAttributeName = associatedAttributeName;
            m_AssociatedResultRecord = associatedResultRecord;
            m_dataUnitEncoder = dataUnitEncoder;
        }

        /// <summary>
        /// This reports true, so callers may set values on this collection field.
        /// </summary>
        public override bool SupportsSetValues
        {
            get
            {
                return true;
            }
        }

        public string AssociatedAttributeName
        {
            get
            {
                return m_AssociatedAttributeName;
            }
        }

        public string AssociatedResultRecord
        {
            get
            {
                return m_AssociatedResultRecord;
            }
        }

        /// <summary>
        /// The collection is cast to ICollectionFieldListManager, so any other type throws
        /// InvalidCastException. The field's own Name is passed on to the table editor model.
        /// </summary>
        protected override ITableEditorModel NewTableEditorModelFor(object acollection)
        {
            return new TimeSeriesCollectionTableEditorModel(m_AssociatedAttributeName, m_AssociatedResultRecord, m_dataUnitEncoder, m_Project.DomainDataSet,
                m_DomainElementType,
            (ICollectionFieldListManager)acollection, Name, m_Project.NumericPresentationManager );
        }
    }
}
