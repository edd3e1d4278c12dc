/*
 * Presents the Id of each item in a DomainElementTypeManager as a read-only attribute column.
 * GetValue asks the manager for the item at the given index, and SetValue has an empty body, so
 * writes through this model are discarded.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.Support
{
    /// <summary>
    /// Summary description for DomainElementTypeIdField.
    /// </summary>
    public class DomainElementTypeIdField : ObjectListAttributeModel
    {
        /// <summary>
        /// Holds the manager under its concrete type so ElementAt can be called on it. The same
        /// object is also handed to the base constructor.
        /// </summary>
        private DomainElementTypeManager m_managerDomainElementTypes;

        public DomainElementTypeIdField(IAttributeDefinition aattribute, DomainElementTypeManager amanagerDomainElementType, string astringFieldName)
            : base(aattribute, amanagerDomainElementType, astringFieldName)
        {
            m_managerDomainElementTypes = amanagerDomainElementType;
        }

        #region IAttributeModel Members

        public override object GetValue(int aiIndex)
        {
            return DomainElementTypeManager.ElementAt(aiIndex).Id;
        }

        public override void SetValue(int aiIndex, object aoValue)
        {
        }
        #endregion

        #region properties
        private DomainElementTypeManager DomainElementTypeManager
        {
            get
            {
                return m_managerDomainElementTypes;
            }
        }
        #endregion
    } // eofc DomainElementTypeIdField
}
