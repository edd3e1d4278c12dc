// Stand-in for the maker's EC property pane metadata (the pane itself is host UI, not rebuilt): a
// property's category, priority, extended type, standard values and hiding are kept as custom
// attributes on the property, where the property pane would read them.
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.UI
{
    public static class ECPropertyPane
    {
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
