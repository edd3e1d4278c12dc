/*
 * Picks out the members of the ControlOverridesAttribute enumerated field whose notes are wrapped
 * in angle brackets and returns each as ControlOverridesAttributeFieldData, carrying its position,
 * enumeration value and notes.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.SCADA;

namespace Syrofen.Water.Forms.Library.SCADA
{
    /// <summary>
    /// Library of utility method that
    /// relate to the ControlOverridesAttribute EnumeratedField.
    /// </summary>
    public static class ControlOverridesAttributeLibrary
    {
        #region Methods

        /// <summary>
        /// Convenience method that
        /// returns all of the enabled ControlOverridesAttribute
        /// Attributes of the input field.
        /// </summary>
        public static List<ControlOverridesAttributeFieldData> GetFieldDataFor( IEnumeratedField field ) {
            List<ControlOverridesAttributeFieldData> data = new List<ControlOverridesAttributeFieldData>();
            // Any other field gives an empty list, not null.
            if( field.Name != "ControlOverridesAttribute") {
                return data;
            }

            // The cast throws InvalidCastException for a field that is not an IDomainField.
            IFieldType fieldType = ((IDomainField)field).FieldType;
            IEnumeratedTypeMember[] members = fieldType.GetEnumeratedTypeMembers();
            for( int i = 0; i < members.Length; i++) {
                // Notes of "<x>" are kept, while "x", an empty string or null are skipped.
                if( ! string.IsNullOrEmpty(members[i].Notes) &&
                    !members[i].Notes.StartsWith("-") &&
                     members[i].Notes.StartsWith("<") && 
                     members[i].Notes.EndsWith(">")) {

                    // i is the member's position in the array, which need not equal its
                    // EnumerationValue.
                    ControlOverridesAttributeFieldData element = new ControlOverridesAttributeFieldData(i, members[i].EnumerationValue, members[i].Notes); 
                    data.Add(element);
                }
            }

            return data;
        }

        #endregion Methods
    }
}
