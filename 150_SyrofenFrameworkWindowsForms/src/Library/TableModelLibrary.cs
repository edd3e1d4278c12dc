/*
 * Translates between the display value and the underlying value of an item in a choice list,
 * pairing a display member with a value member. Both public lookups walk the list once. They
 * resolve the two member properties by reflection from the first item only and reuse them for
 * every later item. A null member name makes the item stand for itself: its ToString() result on
 * the display side, the item object on the value side.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Framework.Windows.Forms.Library
{
    /// <summary>
    ///  Class containing a collection of useful methods to aid in the implementation of a tablemodel.
    /// </summary>
    public sealed partial class TableModelLibrary
    {
        #region Construction and Destruction

        /// <summary>
        /// Default Constructor
        /// </summary>
        private TableModelLibrary() {}

        #endregion Construction and Destruction

        #region Public Methods

        /// <summary>
        /// Returns the value member of the first item whose display value equals lookupValue by
        /// object.Equals, or null when choices is null, empty or has no match. For example, with
        /// items having Name "Red" and Id 1, displayMember "Name" and valueMember "Id", looking up
        /// "Red" returns 1.
        /// </summary>
        public static object GetChoiceListValueForDisplayValue(IList choices, object lookupValue, string displayMember, string valueMember)
        {
            if (choices == null)
            {
                return null;
            }

            // Optimization for dataset choice list values.  Calling 
            // GetPropertyInfo inside a foreach loop is extremely slow
            object firstObject = null;
            PropertyInfo valueMemberPropInfo = null;
            PropertyInfo displayMemberPropInfo = null;

            foreach (object listItem in choices)
            {
                if (firstObject == null)
                {
                    firstObject = listItem;

                    // Properties are looked up once, on the first item, and every later item is
                    // read through those same PropertyInfo objects, so all items are read through
                    // the first item's type.
                    valueMemberPropInfo = GetPropertyInfo(firstObject, valueMember);
                    displayMemberPropInfo = GetPropertyInfo(firstObject, displayMember);
                }

                if (object.Equals(lookupValue, GetDisplayMemberValue(listItem, displayMemberPropInfo)))
                {
                    return GetValueMemberValue(listItem, valueMemberPropInfo);
                }
            }

            return null;
        }

        /// <summary>
        /// The inverse lookup matches lookupValue against each item's value member and returns that
        /// item's display value, or null for a null, empty or unmatched list. Because of the string
        /// cast, a display property holding a non-string value makes this throw.
        /// </summary>
        public static string GetChoiceListDisplayValue(IList dataSource, object lookupValue, string displayMember, string valueMember)
        {
            if (dataSource == null)
            {
                return null;
            }

            // Optimization for dataset choice list values.  Calling 
            // GetPropertyInfo inside a foreach loop is extremely slow.
            object firstObject = null;
            PropertyInfo valueMemberPropInfo = null;
            PropertyInfo displayMemberPropInfo = null;

            foreach (object listItem in dataSource)
            {
                if (firstObject == null)
                {
                    firstObject = listItem;

                    valueMemberPropInfo = GetPropertyInfo(firstObject, valueMember);
                    displayMemberPropInfo = GetPropertyInfo(firstObject, displayMember);
                }

                if (object.Equals(lookupValue, GetValueMemberValue(listItem, valueMemberPropInfo)))
                {
                    return (string)GetDisplayMemberValue(listItem, displayMemberPropInfo);
                }
            }

            return null;
        }
 
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// A null name yields null, which the two readers below treat as "use the item itself".
        /// Type.GetProperty also returns null when the type has no public property of that name, so
        /// an unknown member name falls back the same way.
        /// </summary>
        private static PropertyInfo GetPropertyInfo(object obj, string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            return obj.GetType().GetProperty(propertyName);
        }

        private static object GetValueMemberValue(object entry, PropertyInfo valueMemberPropertyInfo)
        {
            if (valueMemberPropertyInfo == null)
            {
                // Without a value member, the item itself is the value.
                return entry;
            }
            else
            {
                return valueMemberPropertyInfo.GetValue(entry, null);
            }
        }

        private static object GetDisplayMemberValue(object entry, PropertyInfo displayMemberPropertyInfo)
        {
            if (displayMemberPropertyInfo == null)
            {
                // simply rely upon the ToString() method returning a sensible value.
                return entry.ToString();
            }
            return displayMemberPropertyInfo.GetValue(entry, null);
        }

        #endregion Private Methods

    }
}
