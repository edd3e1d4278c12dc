/*
 * Binds the Expression string of UDXElement objects to an attribute column. Each GetValue or
 * SetValue resolves one element with the manager's ElementAt. GetValues builds a Hashtable keyed
 * by position, over all elements or over the requested ids.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.UserDataExtensions.Support
{
	/// <summary>
	/// Summary description for UDXExpressionField.
	/// </summary>
	public class UDXExpressionField : UDXFieldBase
	{
		public UDXExpressionField(IAttributeDefinition attribute, UDXElementManager manager, string fieldName) : base(attribute, manager, fieldName)
		{}

		#region IAttributeModel Members

		public override object GetValue(int id)
		{
            return UDXElementManager.ElementAt(id).Expression;
		}

        public override IDictionary GetValues()
        {
            IList ol = UDXElementManager.Elements();
            IDictionary outputData = new Hashtable(ol.Count);

            for (var i = 0; i < ol.Count; i++)
            {
                outputData[i] = ((UDXElement)ol[i]).Expression;
            }

            return outputData;
        }

        /// <summary>
        /// Reuses GetValue for each id. For ids {12, 5}, the expression of 12 is stored under key 0
        /// and that of 5 under key 1.
        /// </summary>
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
            // Null is stored as is, and a non-string value throws InvalidCastException.
            UDXElementManager.ElementAt(id).Expression = (string)value;
        }
        #endregion

    } // eofc UDXExpressionField
}
