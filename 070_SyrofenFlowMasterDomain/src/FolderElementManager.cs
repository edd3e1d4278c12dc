/*
 * Manages folder support elements: it produces FolderElement instances and exposes the
 * "ParentFolderID" and "IsFolderExpanded" support element fields that those elements read and
 * write by Id. The fields are looked up by name on first access and cached, so each lookup runs at
 * most once per manager.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
    public class FolderElementManager : SupportElementManagerBase
    {
        /// <summary>
        /// Both hold null until their property first resolves the named field.
        /// </summary>
        private IEditField m_parentfolderid;
        private IEditField m_isfolderexpanded;

        public FolderElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }

        public IEditField ParentFolderIDField
        {
            get 
            { 
                if (m_parentfolderid == null)
                {
                    // Looks up the field by its string name and casts it to IEditField; the cast
                    // throws InvalidCastException if the field found is not editable.
                    m_parentfolderid = (IEditField)SupportElementField("ParentFolderID"); 
                }
                 
                return m_parentfolderid; 
            }
        }
        public IEditField IsFolderExpandedField
        {
            get
            {
                if (m_isfolderexpanded == null)
                {
                    m_isfolderexpanded = (IEditField)SupportElementField("IsFolderExpanded");
                }

                return m_isfolderexpanded;
            }
        }

        /// <summary>
        /// Returns the values of ParentFolderIDField for all elements at once, as the IDictionary
        /// given by GetValues.
        /// </summary>
        public IDictionary ParentFolderID()
        {
 		     return ParentFolderIDField.GetValues();
        }

        #region protected methods

        /// <summary>
        /// Each element gets this manager as its owner, which is what lets FolderElement's cast of
        /// Manager to FolderElementManager succeed.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new FolderElement(aid, this, SupportElementManagerDataBroker);
        }

        #endregion

        #region private methods

        private void AssignFields()
        {

        }

        #endregion
    }
}
