/*
 * Pairs a display name with a value and a checked flag, for use as an entry in list controls. The
 * three constants hold the matching property names for data binding. ToString returns the display
 * name, so a control that shows an item's text shows that name.
 */
using System;

namespace Bentley.Map.Mobile.Publisher.UI
    {
    public class ItemsControlItem<T>
        {
        public const string DISPLAY_MEMBER = "DisplayName";
        public const string VALUE_MEMBER = "Value";
        public const string CHECKED = "Checked";

        /// <summary>
        /// Read-only after construction, while Value and Checked can still change.
        /// </summary>
        readonly private string m_displayName;
        private T m_value;
        private bool m_checked;

        public ItemsControlItem()
            {
            m_displayName = string.Empty;
            m_value = default(T);
            // Items start checked unless the three-argument constructor says otherwise.
            m_checked = true;

            }

        public ItemsControlItem(string name, T value)
            {
            m_displayName = name;
            m_value = value;

            m_checked = true;

            }

        public ItemsControlItem(string name, T value, bool isChecked)
            {
            m_displayName = name;
            m_value = value;

            m_checked = isChecked;

            }

        public string DisplayName
            {
            get { return m_displayName; }
            }

        public T Value
            {
            get { return m_value; }
            set { m_value = value; }
            }

        public Boolean Checked
            {
            get { return m_checked; }
            set { m_checked = value; }
            }

        public override string ToString()
            {
            return m_displayName;
            }

        }
    }
