/*
 * A read-only table column of graph time values. Name, data type and label come from the wrapped
 * time field definition. Each row's value is read from the time values list at the position the
 * editor model maps that row to, then formatted as text in the formatter's display unit.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Read-only time column of a graph table: row i shows the time value the editor model maps
    /// it to, formatted with the given numeric formatter.
    /// </summary>
    public class GraphTimeFieldDefinition : FieldDefinitionBase
    {
        private IGraphFieldDefinition m_timeFieldDefinition;
        private IList m_timeValues;
        private NumericFormatter m_numericFormatter;

        public GraphTimeFieldDefinition(IGraphFieldDefinition timeFieldDefinition, IEditorModel amodel, IList timeValues, NumericFormatter numericFormatter)
            : base(amodel)
        {
            m_timeFieldDefinition = timeFieldDefinition;
            m_timeValues = timeValues;
            m_numericFormatter = numericFormatter;
        }

        public override string Name
        {
            get { return m_timeFieldDefinition.Name; }
        }

        public override FieldDataType FieldDataType
        {
            get { return m_timeFieldDefinition.FieldDataType; }
        }

        public override bool ReadOnly
        {
            get { return true; }
            // Setting ReadOnly throws, so the column cannot be made editable.
            set { throw new NotSupportedException(); }
        }

        protected override string DefaultLabel
        {
            get { return m_timeFieldDefinition.Label; }
        }

        /// <summary>
        /// The time value of the row, as a number.
        /// </summary>
        public double GetNumericValueAt(int aposition)
        {
            // The editor model must be a GraphTableEditorModelBase, or the cast throws; for
            // example, if row 2 maps to position 5, m_timeValues[5] is read.
            int mappedPosition = ((Framework.EditorModel.GraphTableEditorModelBase)EditorModel).MappedPositionAt(aposition);
            return Convert.ToDouble(m_timeValues[mappedPosition]);
        }

        public override object GetValueAt(int aposition)
        {
            // The text form of the value, while GetNumericValueAt keeps the number for callers
            // that need it.
            return m_numericFormatter.StringFromDoubleUnit(GetNumericValueAt(aposition), m_numericFormatter.DisplayUnit);
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            throw new NotSupportedException();
        }

        public override bool GetReadOnlyAt(int aposition)
        {
            // Every row reports true, taken from ReadOnly.
            return ReadOnly;
        }
    }
}
