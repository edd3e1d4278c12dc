/*
 * Binds the integer EnumerationValue of UDXEnumeratedElement items to an attribute column. Single
 * values pass through ElementAt on the enumerated manager. The GetValues overloads gather them
 * into a Hashtable keyed by position, either over the full list or over the ids given.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;
using System.Collections;

namespace Syrofen.UserDataExtensions.Support
{
	/// <summary>
	/// Summary description for UDXEnumeratedFieldValueField.
	/// </summary>
	public class UDXEnumeratedFieldValueField : UDXEnumeratedFieldBase
	{
		public UDXEnumeratedFieldValueField(IAttributeDefinition attribute, UDXEnumeratedElementManager manager, string fieldName) 
			: base(attribute, manager, fieldName)
		{}

		#region IAttributeModel Members

		public override object GetValue(int id)
		{
            return UDXEnumeratedElementManager.ElementAt(id).EnumerationValue;
		}

        public override IDictionary GetValues()
        {
            IList ol = UDXEnumeratedElementManager.Elements();
            IDictionary outputData = new Hashtable(ol.Count);

            for (var i = 0; i < ol.Count; i++)
            {
                // Cast to UDXEnumeratedElement, the type that carries EnumerationValue, and keyed
                // by position.
                outputData[i] = ((UDXEnumeratedElement)ol[i]).EnumerationValue;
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
            // The value must be a boxed int, and null or any other type makes the unboxing throw.
            UDXEnumeratedElementManager.ElementAt(id).EnumerationValue = (int)value;
        }
        #endregion
    } // eofc UDXEnumeratedFieldValueField

}
