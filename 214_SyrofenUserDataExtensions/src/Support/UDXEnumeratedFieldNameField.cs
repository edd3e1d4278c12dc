/*
 * Binds the Name of items in a UDXEnumeratedElementManager to an attribute column. Reads and
 * writes go through ElementAt one item at a time. The GetValues overloads collect the names into a
 * position-keyed Hashtable for every item or for the ids supplied.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;
using System.Collections;

namespace Syrofen.UserDataExtensions.Support
{
	/// <summary>
	/// Summary description for UDXEnumeratedFieldNameField.
	/// </summary>
	public class UDXEnumeratedFieldNameField : UDXEnumeratedFieldBase
	{
		public UDXEnumeratedFieldNameField(IAttributeDefinition attribute, UDXEnumeratedElementManager manager, string fieldName) 
			: base(attribute, manager, fieldName)
		{}

		#region IAttributeModel Members

		public override object GetValue(int id)
		{
            return UDXEnumeratedElementManager.ElementAt(id).Name;
		}
        public override IDictionary GetValues()
        {
            IList ol = UDXEnumeratedElementManager.Elements();
            IDictionary outputData = new Hashtable(ol.Count);

            for (var i = 0; i < ol.Count; i++)
            {
                // Each item is cast to UDXElement to read Name, and the entry is stored under its
                // list position.
                outputData[i] = ((UDXElement)ol[i]).Name;
            }

            return outputData;
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary outputData = new Hashtable(ids.Count);

            for (var i = 0; i < ids.Count; i++)
            {
                outputData[i] = GetValue(ids[i]);
            }

            return outputData;
        }

        public override void SetValue(int id, object value)
        {
            // The name is stored unchanged, with no space replacement, and a non-string value
            // throws InvalidCastException.
            UDXEnumeratedElementManager.ElementAt(id).Name = (string)value;
        }
        #endregion
    } // eofc UDXEnumeratedFieldNameField
}
