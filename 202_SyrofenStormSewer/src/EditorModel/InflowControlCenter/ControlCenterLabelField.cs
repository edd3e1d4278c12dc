/*
 * Resolves a label for an id in two steps: the id field maps the incoming id to another integer
 * id, and that id is then looked up in the inflow node label field. Apart from the fixed name
 * "Label", every metadata property reads from the inflow node label field, and the setters write
 * through to it, so edits change that wrapped field. Both bulk GetValues overloads return null, so
 * values can only be read one id at a time through GetValue.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    public class ControlCenterLabelField : IField
    {
        #region fields

        private IField m_idField;
        private IField m_inflowNodeLabelField;

        #endregion

        #region constructor

        public ControlCenterLabelField(IField idField, IField inflowNodeLabelField)
        {
            m_idField = idField;
            m_inflowNodeLabelField = inflowNodeLabelField;
        }

        #endregion

        #region IField

        public object GetValue(int id)
        {
            // The id field must return a boxed int for this id; unboxing a null result or another
            // boxed type throws before the label lookup happens.
            return InflowNodeLabelField.GetValue((int) IdField.GetValue(id));
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            // Returns null rather than a dictionary, so callers must fall back to GetValue for
            // each id.
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        public int Id
        {
            get { return InflowNodeLabelField.Id; }
        }

        public string Notes
        {
            get { return InflowNodeLabelField.Notes; }
            set { InflowNodeLabelField.Notes = value; }
        }

        public string Name
        {
            // A constant, unlike the other properties, which all come from the inflow node label
            // field.
            get { return "Label"; }
        }

        public FieldDataType FieldDataType
        {
            get { return InflowNodeLabelField.FieldDataType; }
        }

        public string Label
        {
            get { return InflowNodeLabelField.Label; }
            set { InflowNodeLabelField.Label = value; }
        }

        public string Category
        {
            get { return InflowNodeLabelField.Category; }
            set { InflowNodeLabelField.Category = value; }
        }

        #endregion

        #region properties

        private IField IdField
        {
            get { return m_idField; }
        }

        private IField InflowNodeLabelField
        {
            get { return m_inflowNodeLabelField; }
        }

        #endregion
    }
}
