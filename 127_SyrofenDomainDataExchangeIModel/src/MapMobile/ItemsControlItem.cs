/*
 * Pairs a value of type T with an optional IField whose Name and Label serve as the item's text.
 * ToString returns Label, so a list that shows the item renders the field's label. A missing Field
 * yields empty strings rather than an exception.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModel.MapMobile
{
    public class ItemsControlItem<T>
    {
        /// <summary>
        /// Chains to the two-argument constructor with a null Field, so Name and Label both return
        /// an empty string.
        /// </summary>
        public ItemsControlItem() :
            this(null, default(T))
        {
        }


        public ItemsControlItem(IField field, T value)
        {
            Field = field;
            Value = value;
        }

        public override String ToString()
        {
            return Label;
        }

        // Field provides additional information used to generate the displayed strings
        public IField Field { get; private set; }

        // Returns a string from Field
        public String Name
        {
            get
            {
                if (Field == null)
                {
                    return string.Empty;
                }
                return Field.Name;
            }
        }

        // Returns a string from Field
        public String Label
        {
            get
            {
                if (Field == null)
                {
                    return string.Empty;
                }
                return Field.Label;
            }
        }

        /// <summary>
        /// Unlike Field, Value can be replaced after construction.
        /// </summary>
        public T Value { get; set; }
        public const String DISPLAY_MEMBER = "DisplayName";
        public const String VALUE_MEMBER = "Value";
        public const String CHECKED = "Checked";
    }
}
