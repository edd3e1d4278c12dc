// Stand-in for the maker's EC property pane metadata (the pane itself is host UI, not rebuilt): a
// property's category, priority, extended type, standard values and hiding are kept as custom
// attributes on the property, where the property pane would read them. The pane is also a control (031's
// coordinate system, datum and ellipsoid panes derive from it): it lists the property values of the instance
// lists set on it, one row per value (access string and value); an edited value is set on its instance, which
// tells its listeners.
using System;
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
{
    public class ECFilterList : System.Collections.Generic.List<object> { }

    public class ECMenuProviderList : System.Collections.Generic.List<object> { }

    public class ECPropertyPane : Panel
    {
        private readonly DataGridView m_grid;
        private ECInstanceListSet m_instanceListSet;

        public ECPropertyPane(ECInstanceListSet instanceListSet, ECFilterList filters, ECMenuProviderList menuProviders, string name,
            bool showToolbar, bool showDescriptions, bool mainToolbarShown, string stateFileName, int documentWidth)
        {
            Name = name;
            m_grid = new DataGridView
            {
                Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            m_grid.Columns.Add("Property", "Property");
            m_grid.Columns.Add("Value", "Value");
            m_grid.Columns[0].ReadOnly = true;
            m_grid.CellEndEdit += OnCellEndEdit;
            Controls.Add(m_grid);
            if (null != instanceListSet)
                SetInstanceListSet(instanceListSet);
        }

        public Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset LayoutPreset { get; set; }

        public ECInstanceListSet InstanceListSet { get { return m_instanceListSet; } }

        /// <summary>Builds the instance lists anew; a pane over its own model overrides this.</summary>
        protected virtual void ReloadInstanceLists()
        {
            if (null != m_instanceListSet)
                SetInstanceListSet(m_instanceListSet);
        }

        /// <summary>One row per property value of the instances (access string and value text); the values of a read-only instance can't be edited.</summary>
        public void SetInstanceListSet(ECInstanceListSet instanceListSet)
        {
            m_instanceListSet = instanceListSet;
            m_grid.Rows.Clear();
            if (null == instanceListSet)
                return;
            foreach (ECInstanceList instanceList in instanceListSet)
                foreach (IECInstance instance in instanceList)
                    foreach (IECPropertyValue value in instance)
                    {
                        int row = m_grid.Rows.Add(value.AccessString, value.IsNull ? string.Empty : value.StringValue);
                        m_grid.Rows[row].Tag = new object[] { instance, value.AccessString };
                        m_grid.Rows[row].Cells[1].ReadOnly = instance.IsReadOnly;
                    }
        }

        /// <summary>An edited value is set on its instance (as a number where the property is one), which then tells its listeners.</summary>
        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            object[] tag = (object[])m_grid.Rows[e.RowIndex].Tag;
            IECInstance instance = (IECInstance)tag[0];
            IECPropertyValue value = instance[(string)tag[1]];
            string text = Convert.ToString(m_grid.Rows[e.RowIndex].Cells[1].Value, System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty;
            IECPrimitiveType type = value.Type as IECPrimitiveType;
            double number;
            if (null != type && type.NativeCLRType == typeof(double))
            {
                if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out number))
                {
                    m_grid.Rows[e.RowIndex].Cells[1].Value = value.StringValue;
                    return;
                }
                value.DoubleValue = number;
            }
            else
                value.StringValue = text;
            instance.OnECPropertyValueChanged(value);
        }

        /// <summary>The property pane's standard categories, with their priorities.</summary>
        public enum PropertyCategory
        {
            Miscellaneous = 0,
            General = 1,
            Extended = 2,
            Geometry = 3,
        }

        private static readonly ECClass s_formatString = MakeClass("Format", false, "FormatString", ECObjects.StringType);

        /// <summary>The category instance of a standard category.</summary>
        public static IECInstance CreateStandardCategory(PropertyCategory category)
        {
            return CreateCategory(category.ToString(), category.ToString(), string.Empty, -(int)category, true);
        }

        /// <summary>The attribute that gives a property's display format (a .NET format string).</summary>
        public static IECInstance CreateFormatStringAttribute(string formatString)
        {
            IECInstance attribute = s_formatString.CreateInstance();
            attribute["FormatString"].StringValue = formatString;
            return attribute;
        }

        private static readonly ECClass s_category = MakeClass("Category", false,
            "Name", ECObjects.StringType, "DisplayLabel", ECObjects.StringType, "Description", ECObjects.StringType,
            "Priority", ECObjects.IntegerType, "Expand", ECObjects.BooleanType);
        private static readonly ECClass s_priority = MakeClass("PropertyPriority", false, "Priority", ECObjects.IntegerType);
        private static readonly ECClass s_extendedType = MakeClass("ExtendType", false,
            "Name", ECObjects.StringType, "WinFormUITypeEditor", ECObjects.StringType, "TypeConverter", ECObjects.StringType);
        private static readonly ECClass s_hide = MakeClass("HideProperty", false, "If2D", ECObjects.BooleanType, "If3D", ECObjects.BooleanType);
        private static readonly ECClass s_valueMap = MakeClass("ValueMap", true, "Value", ECObjects.IntegerType, "DisplayString", ECObjects.StringType);
        private static readonly ECClass s_standardValues = MakeClass("StandardValues", false,
            "MustBeFromList", ECObjects.BooleanType, "ValueMap", new ECArrayType(s_valueMap, 0, uint.MaxValue));

        private static ECClass MakeClass(string name, bool isStruct, params object[] properties)
        {
            ECClass ecClass = new ECClass(name, isStruct) { IsCustomAttribute = !isStruct, IsDomainClass = false };
            for (int i = 0; i < properties.Length; i += 2)
                ecClass.Add(new ECProperty((string)properties[i], (IECType)properties[i + 1]));
            return ecClass;
        }

        public static IECInstance CreateCategory(string name, string displayLabel, string description, int priority, bool autoExpand)
        {
            IECInstance category = s_category.CreateInstance();
            category["Name"].StringValue = name;
            category["DisplayLabel"].StringValue = displayLabel;
            category["Description"].StringValue = description;
            category["Priority"].NativeValue = priority;
            category["Expand"].NativeValue = autoExpand;
            return category;
        }

        public static void SetCategory(IECProperty property, IECInstance category)
        {
            property.SetCustomAttribute(category);
        }

        public static void SetPriority(IECProperty property, int priority)
        {
            IECInstance attribute = s_priority.CreateInstance();
            attribute["Priority"].NativeValue = priority;
            property.SetCustomAttribute(attribute);
        }

        public static IECInstance CreateExtendedType(string extendedTypeName)
        {
            IECInstance extendedType = s_extendedType.CreateInstance();
            extendedType["Name"].StringValue = extendedTypeName;
            return extendedType;
        }

        public static void SetExtendedTypeWinFormUIEditor(IECInstance extendedType, Type editor)
        {
            extendedType["WinFormUITypeEditor"].StringValue = editor.AssemblyQualifiedName;
        }

        public static void SetExtendedTypeTypeConverter(IECInstance extendedType, Type converter)
        {
            extendedType["TypeConverter"].StringValue = converter.AssemblyQualifiedName;
        }

        public static void SetExtendedType(IECProperty property, IECInstance extendedType)
        {
            property.SetCustomAttribute(extendedType);
        }

        public static void HideProperty(IECProperty property)
        {
            HideProperty(property, true, true);
        }

        public static void HideProperty(IECProperty property, bool hideIf2D, bool hideIf3D)
        {
            IECInstance attribute = s_hide.CreateInstance();
            attribute["If2D"].NativeValue = hideIf2D;
            attribute["If3D"].NativeValue = hideIf3D;
            property.SetCustomAttribute(attribute);
        }

        /// <summary>The values an integer property offers, each with the text shown for it.</summary>
        public static void SetStandardIntValues(IECProperty property, bool exclusive, string[] displayStrings, int[] values)
        {
            IECInstance attribute = s_standardValues.CreateInstance();
            attribute["MustBeFromList"].NativeValue = exclusive;
            IECArrayValue valueMap = (IECArrayValue)attribute["ValueMap"];
            for (int i = 0; i < values.Length; i++)
            {
                IECStructValue entry = (IECStructValue)valueMap.Add();
                entry["Value"].NativeValue = values[i];
                entry["DisplayString"].StringValue = displayStrings[i];
            }
            property.SetCustomAttribute(attribute);
        }
    }
}

namespace Bentley.ECObjects.UI
{
    /// <summary>A value a property offers, with the text shown for it.</summary>
    public class ECStandardValueMember
    {
        public ECStandardValueMember(string displayString, int value)
        {
            DisplayString = displayString;
            Value = value;
        }

        public string DisplayString { get; private set; }
        public int Value { get; private set; }
    }

    public class ECStandardValueMemberArray : System.Collections.Generic.List<ECStandardValueMember> { }

    /// <summary>The property pane's descriptor of a property over the values it shows (one per instance).</summary>
    public class ECEnumerablePropertyDescriptor : System.Collections.Generic.IEnumerable<IECPropertyValue>
    {
        private readonly System.Collections.Generic.List<IECPropertyValue> m_values;

        public ECEnumerablePropertyDescriptor(System.Collections.Generic.IEnumerable<IECPropertyValue> values)
        {
            m_values = new System.Collections.Generic.List<IECPropertyValue>(values);
        }

        public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator() { return m_values.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A converter of a property's text that the pane calls with the value and its descriptor.</summary>
    public abstract class ECCustomFormatTypeConverter : System.ComponentModel.TypeConverter
    {
        public abstract object ConvertFromString(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor, int componentIndex,
            System.Globalization.CultureInfo culture, string value);
    }

    /// <summary>A converter offering a list of standard values (each a text and an integer).</summary>
    public class ECSimpleListTypeConverter : System.ComponentModel.TypeConverter
    {
        protected virtual ECStandardValueMemberArray GetStandardValueMemberArray(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor)
        {
            return new ECStandardValueMemberArray();
        }

        /// <summary>The standard values of the property value.</summary>
        public ECStandardValueMemberArray GetStandardValues(IECPropertyValue propVal, ECEnumerablePropertyDescriptor propertyDescriptor)
        {
            return GetStandardValueMemberArray(propVal, propertyDescriptor);
        }
    }
}
