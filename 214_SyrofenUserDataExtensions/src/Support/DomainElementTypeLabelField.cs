/*
 * Presents the Label of each item in a DomainElementTypeManager as an attribute column. GetValue
 * fetches the item at the given index from the manager. SetValue never stores anything, so labels
 * cannot be edited through this model.
 */
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.Support
{
    /// <summary>
    /// Summary description for DomainElementTypeLabelField.
    /// </summary>
    public class DomainElementTypeLabelField : ObjectListAttributeModel
    {
        private DomainElementTypeManager m_managerDomainElementTypes;

        public DomainElementTypeLabelField(IAttributeDefinition aattribute, DomainElementTypeManager amanagerDomainElementType, string astringFieldName)
            : base(aattribute, amanagerDomainElementType, astringFieldName)
        {
            m_managerDomainElementTypes = amanagerDomainElementType;
        }

        #region IAttributeModel Members

        public override object GetValue(int aiIndex)
        {
            return DomainElementTypeManager.ElementAt(aiIndex).Label;
        }

        /// <summary>
        /// The body is empty, so the value passed in is ignored and the label stays as it was.
        /// </summary>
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
    } // eofc DomainElementTypeLabelField
}
