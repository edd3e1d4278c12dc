/*
 * Exposes a read-only text field that shows a demand type's name instead of its numeric index.
 * GetValue reads the index for an element from the wrapped index field and returns the name stored
 * at that position in the demand type array given at construction. The metadata members return
 * fixed values. The setters for Label, Notes and Category, and both bulk GetValues overloads,
 * throw NotSupportedException, so values can only be read one ID at a time.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using System.Collections;
using Syrofen.Framework.Support;

namespace Syrofen.LoadBuilder.Domain
{
    public class DemandTypeLabelField : IAttributeDefinition, IField
    {
        #region IAttributeDefinition Members

        public DemandTypeLabelField(IField afieldDemandTypeIndex, DemandType[] ademandtypes)
        {
            m_fieldDemandTypeIndex = afieldDemandTypeIndex;
            m_demandtypes = ademandtypes;
        }

        public string Name
        {
            get { return NodeResultsManagerFieldNames.DemandTypeIndexLabel; }
        }

        public string Label
        {
            // The display label is looked up in the current TextManager by the field's fixed Name.
            get { return TextManager.Current[this.Name]; }
            set { throw new NotSupportedException("Cannot set the label for this field."); }
        }

        public int Id
        {
            // Every instance reports 0 as its Id.
            get { return 0; }
        }

        public Unit StorageUnit
        {
            get { return Unit.None; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set { throw new NotSupportedException("Notes not supported."); }
        }

        public string TypeCategory
        {
            get { return null; }
        }

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        public IChoiceValidater Validater
        {
            get { return null; }
        }

        public Type Type
        {
            get { return typeof(string); }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Category
        {
            get { return string.Empty; }
            set { throw new NotSupportedException("Category not supported."); }
        }

        public object GetValue(int id)
        {
            // For example, if the index field returns 2 for an element, the result is
            // m_demandtypes[2].DemandTypeName. A null index fails to unbox, and an index outside
            // the array throws IndexOutOfRangeException.
            int demandTypeIndex = (int)DemandTypeIndexField.GetValue(id);
            return m_demandtypes[demandTypeIndex].DemandTypeName;
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            // Bulk reads are rejected, so callers must go through GetValue for each ID.
            throw new NotSupportedException("GetValues not supported.");
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException("GetValues not supported.");
        }

        #endregion
        #region Private Members and Properties

        /// <summary>
        /// The wrapped field supplies each element's integer index into m_demandtypes.
        /// </summary>
        private IField m_fieldDemandTypeIndex;
        IField DemandTypeIndexField { get { return m_fieldDemandTypeIndex; } }
        private DemandType[] m_demandtypes;

        #endregion
    }
}
