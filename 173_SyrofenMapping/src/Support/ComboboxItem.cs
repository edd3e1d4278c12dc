/*
 * Pairs a display label with a typed value for list controls. ToString returns the label, so the
 * control shows it while Value carries the payload.
 */
namespace Syrofen.Mapping.Support
{
    public class ComboboxItem<T>
    {
        public ComboboxItem(string label, T value)
        {
            m_Label = label;
            m_Value = value;
        }

        /// <summary>
        /// Returns the stored label as is, which is null if the item was built with a null label.
        /// </summary>
        public override string ToString()
        {
            return m_Label;
        }

        public T Value
        {
            get
            {
                return m_Value;
            }
        }

        private string m_Label;

        private T m_Value;
    }
}
