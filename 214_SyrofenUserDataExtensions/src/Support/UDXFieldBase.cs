/*
 * Abstract base for attribute columns over a UDXElementManager. It hands the manager to
 * ObjectListAttributeModel and also keeps it in a typed field, exposed to subclasses through a
 * protected property.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.Support
{
    /// <summary>
    /// Summary description for UDXFieldBase.
    /// </summary>
    public abstract class UDXFieldBase : ObjectListAttributeModel
    {
        /// <summary>
        /// The same object passed to the base. It is assigned only in the constructor.
        /// </summary>
        private UDXElementManager m_UDXElementManager;

        public UDXFieldBase(IAttributeDefinition attribute, UDXElementManager manager, string fieldName) 
			: base(attribute, manager, fieldName)
		{
            m_UDXElementManager = manager;
		}
        #region properties
        protected UDXElementManager UDXElementManager
        {
            get
            {
                return m_UDXElementManager;
            }
        }
        #endregion
	} // eofc UDXFieldBase
}
