/*
 * Exposes one property of a single UDXElement as a one-row attribute model, reading and writing it
 * through reflection. The constructor resolves the property named by Field on the given element
 * type once. Because ObjectAt ignores the index and Count is 1, every GetValue and SetValue call
 * targets the same wrapped element. DBNull becomes an empty string on read and is dropped on
 * write.
 */
using System;
using System.Reflection;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.UserDataExtensions.Support
{
	/// <summary>
	/// Summary description for CategorySelectorAttributeModel.
	/// </summary>
    public class CategorySelectorAttributeModel : ObjectAttributeModelBase
	{
        private PropertyInfo m_propertyinfo;

        private UDXElement m_element;

        public CategorySelectorAttributeModel(IAttributeDefinition aiad ,UDXElement aelement,
                                              Type atypeElement, string astringField) : base (aiad, atypeElement, astringField)
        {
            m_element = aelement;
            // Type.GetProperty returns null when no public property has this name, and later reads
            // and writes would then fail. The wrapped element must also be an instance of
            // atypeElement for the PropertyInfo calls to succeed.
            m_propertyinfo = atypeElement.GetProperty(Field);
        }

        #region IAttributeModel Members

        public override object GetValue(int aiIndex)
        {
            object o = m_propertyinfo.GetValue(ObjectAt(aiIndex), null);
            if (o == DBNull.Value)
            {
                return string.Empty;
            }
            return o;
        }

        public override void SetValue(int aiIndex, object aoValue)
        {
            // A DBNull value leaves the current property value unchanged instead of being written.
            if (aoValue == DBNull.Value)
            {
                return;
            }
            m_propertyinfo.SetValue(ObjectAt(aiIndex), aoValue, null);
        }

        #endregion

        /// <summary>
        /// Any index maps to the one element, so index 0 and index 5 both reach m_element.
        /// </summary>
        protected override object ObjectAt(int aiIndex)
        {
            return Element;
        }

        protected override int Count
        {
            get
            {
                return 1;
            }
        }

        #region properties
        private UDXElement Element
        {
            get
            {
                return m_element;
            }
        }
        #endregion

    } // eofc CategorySelectorAttributeModel
}
