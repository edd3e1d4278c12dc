/*
 * A turbine element type and its manager. The manager exposes turbine status and installation year
 * fields, each resolved by name and category on first access and then cached. TurbineStatus and
 * Physical_InstallationYear return those fields' GetValues dictionaries. NewModelingElement builds
 * turbine elements bound to this manager and its data broker.
 */
using System.Collections.Generic;

using Syrofen.Support.Support;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Carries no behaviour beyond DomainElementBase; it gives the manager a concrete element type
    /// to create.
    /// </summary>
    public class TurbineElement : DomainElementBase
    {
        public TurbineElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {

        }
    }

    public class TurbineElementManager : DomainElementManagerBase
    {
        /// <summary>
        /// Cached field references; they stay null until first read or assignment.
        /// </summary>
        private IEditField m_turbinestatusfield;
        private IEditField m_physical_installationyearfield;

        #region Constructors

        public TurbineElementManager(IDomainDataSet domainDataSet, int domainElementTypeID,
            IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        #endregion

        #region Public Methods

        public System.Collections.IDictionary TurbineStatus()
        {
            return TurbineStatusField.GetValues();
        }

        public System.Collections.IDictionary Physical_InstallationYear()
        {
            return Physical_InstallationYearField.GetValues();
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Looks up the field the first time it is read and caches it. Assigning null makes the
        /// next get look it up again.
        /// </summary>
        public IEditField TurbineStatusField
        {
            get
            {
                if (m_turbinestatusfield == null)
                {
                    m_turbinestatusfield = (IEditField)DomainElementField("TurbineStatus", "InitialSettings");
                }
                return m_turbinestatusfield;
            }

            set { m_turbinestatusfield = value; }
        }

        public IEditField Physical_InstallationYearField
        {
            get
            {
                if (m_physical_installationyearfield == null)
                {
                    m_physical_installationyearfield = (IEditField)DomainElementField("Physical_InstallationYear", "Physical");
                }
                return m_physical_installationyearfield;
            }

            set { m_physical_installationyearfield = value; }
        }

        #endregion

        /// <summary>
        /// Called by the base manager to build the element object for a given ID.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new TurbineElement(aid, this, DomainElementManagerDataBroker);
        }

        #region Private Methods

        private void AssignFields()
        {

        }

        #endregion
    }

}
