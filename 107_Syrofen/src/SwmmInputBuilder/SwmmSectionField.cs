/*
 * Models one labelled value of an input section, plus a subclass that also remembers a pair of
 * units for that value.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmSectionField : SwmmElement
    {
        string m_stringValue = string.Empty;
        string m_stringLabel = string.Empty;

        public SwmmSectionField(string label, string val)
        {
            Label = label;
            Value = val;
        }

        /// <summary>
        /// Writes the label and value on one line, e.g. Label INPUT with Value YES gives "INPUT
        /// YES" and a newline; an empty value writes nothing, so unset fields drop out.
        /// </summary>
        public override string WriteOutData()
        {
            if (Value != string.Empty)
                return Label + " " + Value + "\n";
            return string.Empty;

        }

        public string Value
        {
            get { return m_stringValue; }
            set { m_stringValue = value; }
        }

        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }
    }









    public class SwmmUnitizedSectionField : SwmmSectionField
    {        
        /// <summary>
        /// The unit pair is only stored here; WriteOutData is inherited, so the units never change
        /// the written text.
        /// </summary>
        Unit m_usUnit;
        Unit m_siUnit;

        public SwmmUnitizedSectionField(string label, string val,Unit usUnit,Unit siUnit)
            : base(label,val)
        {
            m_siUnit = siUnit;
            m_usUnit = usUnit;
        }

        public Unit UsUnit
        {
            get { return m_usUnit; }
        }
        public Unit SiUnit
        {
            get { return m_siUnit; }
        }
    }
}
