/*
 * Wraps a property's StandardValues custom attribute so its ValueMap of Value/DisplayString
 * structs can be searched in either direction and its MustBeFromList flag read. The wrapped
 * instance is fixed once by Create or a constructor. When the attribute is absent or of another
 * class, the field stays null, and every member returns a default (false, null, 0 or an empty
 * string) without touching the attribute. Lookups are linear scans that return the first matching
 * entry.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Utility.UI
    {
    /// <summary>
    /// This class was created to encapsulate the StandardValues custom attribute created by PropertyPaneClass.
    /// It allows you to easily list the available valid value for a drop-down property and know if you must
    /// pick a value from the list or not. This can be helpful if you want to handle logic on the added values
    /// in EC Expressions using static functions defined in this library.
    /// </summary>
    public class StandardIntValuesHelper
        {
        public const string STANDARD_VALUES_CLASSNAME = "StandardValues";
        public const string VALUE_PROPERTYNAME = "Value";
        public const string DISPLAY_STRING_PROPERTYNAME = "DisplayString";
        IECInstance m_custAttrInstance;

        /// <summary>
        /// Returns null rather than an empty helper when the property has no StandardValues
        /// attribute. The property constructor instead yields a helper whose HasStandardIntValues
        /// is false.
        /// </summary>
        public static StandardIntValuesHelper Create (IECProperty property)
            {
            IECInstance instance = GetStandardIntValues (property);
            if (instance != null)
                return new StandardIntValuesHelper (instance);

            return null;
            }

        public static IECInstance GetStandardIntValues (IECProperty property)
            {
            return property.GetCustomAttributes (STANDARD_VALUES_CLASSNAME);
            }

        public StandardIntValuesHelper(IECProperty property)
            {
            m_custAttrInstance = property.GetCustomAttributes(STANDARD_VALUES_CLASSNAME);
            }

        public StandardIntValuesHelper (IECInstance instance)
            {
            // Any instance of another class leaves the field null, so the helper acts as if the
            // property had no standard values.
            if (instance.ClassDefinition.IsCustomAttribute && instance.ClassDefinition.Name == STANDARD_VALUES_CLASSNAME)
                m_custAttrInstance = instance;
            }

        public bool HasStandardIntValues
            {
            get { return null != m_custAttrInstance; }
            }

        public bool MustBeInList
            {
            get 
                {
                if (!HasStandardIntValues)
                    return false;

                // The cast expects the attribute to hold a bool under MustBeFromList.
                return (bool)m_custAttrInstance["MustBeFromList"].NativeValue;
                }
            }

        IECArrayValue ValueMap
            {
            get 
                {
                if (!HasStandardIntValues)
                    return null;

                // The as-cast yields null when ValueMap is not an array value.
                return m_custAttrInstance["ValueMap"] as IECArrayValue;
                }
            }
        public int Count
            {
            get 
                {
                if (!HasStandardIntValues)
                    return 0;

                IECArrayValue valueMap = ValueMap;
                return valueMap.Count;
                }
            }
        

        public string this [int intValue]
            {
            get 
                {
                if (!HasStandardIntValues)
                    return string.Empty;

                IECArrayValue valueMap = ValueMap;
                // The first entry whose Value equals intValue wins, so later duplicates are never
                // reached.
                foreach (IECStructValue structValue in valueMap)
                    {
                    if (structValue[VALUE_PROPERTYNAME].IntValue != intValue)
                        continue;

                    return structValue[DISPLAY_STRING_PROPERTYNAME].StringValue;
                    }

                return string.Empty;
                }
            }
        public int this [string displayString]
            {
            get { return this[displayString, false]; }
            }
        /// <summary>
        /// With entries Apples=0 and Oranges=1, "RANG" with substringSearch true is lowercased on
        /// both sides, found in "oranges", and returns 1. Without substringSearch, only an exact,
        /// case-sensitive "Oranges" matches.
        /// </summary>
        public int this [string displayString, bool substringSearch]
            {
            get 
                {
                if (!HasStandardIntValues)
                    return (int) 0;

                string displayLower = null;

                IECArrayValue valueMap = ValueMap;
                foreach (IECStructValue structValue in valueMap)
                    {
                    if (substringSearch)
                        {
                        // must lower case for indexof search to match
                        if (displayLower == null)
                            displayLower = displayString.ToLower();
                        
                        string storedLower = structValue[DISPLAY_STRING_PROPERTYNAME].StringValue.ToLower();
                        if (storedLower.IndexOf(displayLower) < 0)
                            continue;

                        return structValue[VALUE_PROPERTYNAME].IntValue;
                        }
                    else
                        {
                        if (structValue[DISPLAY_STRING_PROPERTYNAME].StringValue != displayString)
                            continue;

                        return structValue[VALUE_PROPERTYNAME].IntValue;
                        }
                    }

                // A miss returns 0, the same result as an entry whose Value is 0.
                return (int)0;
                }
            }
        }
    }
