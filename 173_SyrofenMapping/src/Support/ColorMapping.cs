/*
 * Holds one entry of a colour mapping: a compare value, an ARGB colour and a symbol size, kept as
 * an element of a ColorMappingManager list. The field classes read and write these three values by
 * position through the manager. ToString turns one entry into a single text line. How the compare
 * value is shown depends on the field's data type: a localized enumeration label, a unit-formatted
 * number, or the raw value.
 */
using System;
using System.Text;
using System.Drawing;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// Has no label of its own: Label always reads null and ignores writes, so only CompareValue,
    /// Color and SymbolSize carry data.
    /// </summary>
    public class ColorMapping : ElementListManagerElementBase
    {
        /// <summary>
        /// Boxed so that it can hold a bool, int, double or string. The manager's NewElement and
        /// Read pick the runtime type to match its FieldDataType. The 0.0 default stays only for
        /// types they do not handle.
        /// </summary>
        private object m_compareValue = 0.0;
        /// <summary>
        /// Packed ARGB value; -1 is 0xFFFFFFFF, which is opaque white.
        /// </summary>
        private int    m_color        = -1;
        private double m_symbolSize   = 1.0;

        public ColorMapping(int id, IElementListManager manager)
            : base(id, manager)
        {
        }

        public ColorMappingManager ColorMappingManager
        {
            get
            {
                // A direct cast, so this throws InvalidCastException if the element was created by
                // some other IElementListManager.
                return (ColorMappingManager)m_manager;
            }
        }

        public override string Label
        {
            get
            {
                return null;
            }
            set
            {
                // Do nothing.
            }
        }

        public virtual object CompareValue
        {
            get
            {
                return m_compareValue;
            }
            set
            {
                m_compareValue = value;
            }
        }

        public int Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        public double SymbolSize
        {
            get
            {
                return m_symbolSize;
            }
            set
            {
                m_symbolSize = value;
            }
        }

        /// <summary>
        /// Builds one line: the compare value first, then optionally ", [R=.., G=.., B=..]" and ",
        /// size". For example, colour -1 and size 2 with both flags set give "&lt;value&gt;,
        /// [R=255, G=255, B=255], 2". The alpha channel is never shown.
        /// </summary>
        public string ToString(IField field, NumericFormatter formatter, bool color, bool size)
        {
            StringBuilder sb = new StringBuilder(50);

            if (field != null && field.FieldDataType == FieldDataType.PowerUnitizedEnumerated)
            {
                IEnumeratedField enumeratedField = (IEnumeratedField)field;
                // For this data type the value must be a boxed int, as NewElement and Read store
                // it. Unboxing any other type throws.
                int compareValue = (int)m_compareValue;
                IEnumeratedMember[] enumeratedMembers = enumeratedField.GetEnumeratedMembers();

                // If no member has a matching value, nothing is appended and the line starts
                // directly with any colour or size part.
                foreach (IEnumeratedMember enumeratedMember in enumeratedMembers)
                {
                    if (compareValue == enumeratedMember.EnumerationValue)
                    {
                        sb.Append(GetEnumerationMemberLabel(enumeratedField, enumeratedMember));
                        break;
                    }
                }
            }
            else if (formatter != null)
            {
                // Used for every non-enumerated field when a formatter is given, so the value must
                // be a boxed double here.
                sb.Append(formatter.StringFromDoubleUnit((double)m_compareValue, formatter.DisplayUnit));
            }
            else
            {
                sb.Append(m_compareValue);
            }

            if (color)
            {
                System.Drawing.Color c = System.Drawing.Color.FromArgb(m_color);
                sb.AppendFormat(", [R={0}, G={1}, B={2}]", c.R, c.G, c.B);
            }

            if (size)
            {
                sb.Append(", ");
                sb.Append(m_symbolSize);
            }

            return sb.ToString();
        }

        /// <summary>
        /// For standard field types the label is a localized text looked up under the key
        /// "fieldname_membername", all lower case. A field "Status" with member "Open" is looked up
        /// as "status_open". Other field types use the member's own Label.
        /// </summary>
        private string GetEnumerationMemberLabel(IEnumeratedField field, IEnumeratedMember enumeratedMember)
        {
            if (((IDomainField)field).FieldType.IsStandardType)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(field.Name);
                sb.Append('_');
                sb.Append(enumeratedMember.Name);

                return TextManager.Current[sb.ToString().ToLowerInvariant()];
            }
            else
            {
                return enumeratedMember.Label;
            }
        }
    }
}
