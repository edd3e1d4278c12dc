/*
 * Shows, for each UDXElement, the name of the domain element type it belongs to, looked up in the
 * domain data set given at construction. The column is display-only: SetValue does nothing, and
 * both GetValues overloads return null. Callers must therefore fetch values one at a time through
 * GetValue.
 */
using Syrofen.Framework.Manager;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.UserDataExtensions.Support
{
	/// <summary>
	/// Summary description for UDXDomainElementTypeField.
	/// </summary>
	public class UDXDomainElementTypeField : UDXFieldBase
	{
		private IDomainDataSet m_dataSet;
		
		public UDXDomainElementTypeField(IAttributeDefinition attribute, UDXElementManager manager, string fieldName, IDomainDataSet adataSet) : base(attribute, manager, fieldName)
		{
            m_dataSet = adataSet;
		}

		#region IAttributeModel Members

		public override object GetValue(int id)
		{
            int elementTypeId = UDXElementManager.ElementAt(id).ElementTypeId;
            // An ElementTypeId of 0 is shown as the text stored under "SharedField" and is not
            // looked up.
            if (elementTypeId == 0)
            {
                return TextManager.Current["SharedField"];
            }

            // Existence is checked first, so the name lookup below runs only for type ids the data
            // set type knows. Unknown ids get the "DomainElementTypeNotSupported" text.
            if (!DomainDataSet.DomainDataSetType().DomainElementTypeExists(elementTypeId))
            {
                return TextManager.Current["DomainElementTypeNotSupported"];
            }

			return DomainDataSet.DomainDataSetType().DomainElementType(elementTypeId).Name;
		}

        public override IDictionary GetValues()
        {
            return null;
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public override void SetValue(int id, object value)
		{
		}
		#endregion

		#region properties
		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_dataSet;
			}
		}
		#endregion
	} // eofc UDXDomainElementTypeField
}
