/*
 * Abstract base for attribute columns over a UDXEnumeratedElementManager. It passes the manager to
 * ObjectListAttributeModel and keeps it in a typed field, which subclasses reach through the
 * protected property.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.Support
{
    /// <summary>
    /// Summary description for UDXEnumeratedFieldBase.
    /// </summary>
    public abstract class UDXEnumeratedFieldBase : ObjectListAttributeModel
    {
        /// <summary>
        /// The same object given to the base constructor. It is set once in the constructor and
        /// never replaced.
        /// </summary>
        private UDXEnumeratedElementManager m_UDXEnumeratedElementManager;

        public UDXEnumeratedFieldBase(IAttributeDefinition attribute, UDXEnumeratedElementManager manager, string fieldName)
            : base(attribute, manager, fieldName)
        {
            m_UDXEnumeratedElementManager = manager;
        }

        #region properties
        protected UDXEnumeratedElementManager UDXEnumeratedElementManager
        {
            get
            {
                return m_UDXEnumeratedElementManager;
            }
        }
        #endregion
    } // eofc UDXEnumeratedFieldBase
}
