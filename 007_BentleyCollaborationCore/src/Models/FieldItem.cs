/*
 * Exposes one Matrix data-form field as an object that bindings can observe. Var, Label and Type
 * pass through to the wrapped Field, while Value edits the field's XML directly. Each setter
 * raises PropertyChanged, and ToMatrix returns the same Field, so changes made here show up in it.
 */
using System.ComponentModel;
using System.Xml.Linq;
using Matrix.Xmpp.XData;

namespace Bentley.Collaboration.Core.Models
{
    public class FieldItem : INotifyPropertyChanged
    {
        Field m_field;

        internal FieldItem(Field field)
        {
            m_field = field;
        }


        public string Var
        {
            get { return m_field.Var; }
            set
            {
                m_field.Var = value;
                OnPropertyChanged("Var");
            }
        }

        public string Value
        {
            // Reads and writes the text of the field's value child element.
            get
            {
                // The field is handled as its XML element, and the value child is looked up in the
                // field's own namespace. Only the first match is read, and a missing child reads
                // as an empty string.
                XElement fieldElement = (XElement)m_field;
                XElement valueElement = fieldElement.Element(fieldElement.Name.Namespace + "value");
                return valueElement == null ? string.Empty : valueElement.Value;
            }
            set
            {
                XElement fieldElement = (XElement)m_field;
                // Replaces the first value child's text or adds one. Passing null removes the
                // child, after which the getter returns an empty string.
                fieldElement.SetElementValue(fieldElement.Name.Namespace + "value", value);
                OnPropertyChanged("Value");
            }
        }

        public string Label
        {
            get { return m_field.Label; }
            set
            {
                m_field.Label = value;
                OnPropertyChanged("Label");
            }
        }

        public FieldItemType Type
        {
            // Converted by underlying integer value, so FieldItemType members must match the
            // library's FieldType numbering.
            get { return (FieldItemType)m_field.Type; }
            set
            {
                m_field.Type = (Matrix.Xmpp.XData.FieldType)value;
                OnPropertyChanged("Type");
            }
        }

        internal Field ToMatrix()
        {
            return m_field;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
