/*
 * Binds the StorageUnitIndex of UDXElement objects to an attribute column. Values are read and
 * written through ElementAt on the manager. The GetValues overloads return them in a Hashtable
 * keyed by position, over all elements or over the requested ids. Writes expect a
 * UnitConversionManager.UnitIndex.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System.Collections;

namespace Syrofen.UserDataExtensions.Support
{
    /// <summary>
    /// Summary description for UDXStorageUnitIndexField.
    /// </summary>
    public class UDXStorageUnitIndexField : UDXFieldBase
    {
        public UDXStorageUnitIndexField(IAttributeDefinition attribute, UDXElementManager manager, string fieldName) : base(attribute, manager, fieldName)
        {
        }

        #region IAttributeModel Members

        public override object GetValue(int id)
        {
            return UDXElementManager.ElementAt(id).StorageUnitIndex;
        }

        public override IDictionary GetValues()
        {
            IList ol = UDXElementManager.Elements();
            IDictionary outputData = new Hashtable(ol.Count);

            for (var i = 0; i < ol.Count; i++)
            {
                // One entry per element, keyed 0 to Count-1 in the order Elements() returns.
                outputData[i] = ((UDXElement)ol[i]).StorageUnitIndex;
            }

            return outputData;
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary outputData = new Hashtable(ids.Count);

            for (var i = 0; i < ids.Count; i++)
            {
                // Filled through GetValue. For ids {3, 8}, key 0 holds the unit index of element 3
                // and key 1 that of element 8.
                outputData[i] = GetValue(ids[i]);
            }

            return outputData;
        }

        public override void SetValue(int id, object value)
        {
            // The object is cast to UnitConversionManager.UnitIndex before it is stored. A null or
            // incompatible value makes the cast throw.
            UDXElementManager.ElementAt(id).StorageUnitIndex = (UnitConversionManager.UnitIndex)value;
        }
        #endregion
    } // eofc UDXStorageUnitIndexField

}
