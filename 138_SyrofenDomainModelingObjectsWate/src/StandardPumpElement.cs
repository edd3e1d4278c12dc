/*
 * A pump element type and its manager. The manager exposes three fields (relative speed factor,
 * pump status and installation year) and looks each one up lazily by name and category the first
 * time it is read. Each value method returns that field's GetValues dictionary. New pump elements
 * are created through the manager's NewModelingElement, bound to the manager and its data broker.
 */
using System.Collections.Generic;

using Syrofen.Support.Support;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// Adds nothing to DomainElementBase; it exists so the manager can create pump elements by ID.
    /// </summary>
    public class StandardPumpElement : DomainElementBase
    {
        
        public StandardPumpElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {

        }
    }

    public class StandardPumpElementManager : DomainElementManagerBase
    {
        /// <summary>
        /// Cached field references; null means not yet looked up.
        /// </summary>
        private IEditField initialsettings_relativespeedfactorfield;
        private IEditField pumpstatusfield;
        private IEditField physical_installationyearfield;

        #region Constructors

        public StandardPumpElementManager(IDomainDataSet domainDataSet, int domainElementTypeID,
            IDomainElementManagerDataBroker domainElementManagerDataBroker)
            : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            AssignFields();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reading the property performs the lazy lookup first if needed, so this works without any
        /// earlier setup.
        /// </summary>
        public System.Collections.IDictionary InitialSettings_RelativeSpeedFactors()
        {
            return InitialSettings_RelativeSpeedFactorField.GetValues();
        }

        public System.Collections.IDictionary PumpStatuss()
        {
            return PumpStatusField.GetValues();
        }

        public System.Collections.IDictionary Physical_InstallationYear()
        {
            return Physical_InstallationYearField.GetValues();
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// On the first get, the field is resolved with DomainElementField by name and category and
        /// then cached. Setting null forces another lookup on the next get.
        /// </summary>
        public IEditField InitialSettings_RelativeSpeedFactorField
        {
            get
            {
                if (initialsettings_relativespeedfactorfield == null)
                {
                    initialsettings_relativespeedfactorfield = (IEditField)DomainElementField("InitialSettings_RelativeSpeedFactor", "InitialSettings");
                }
                return initialsettings_relativespeedfactorfield;
            }

            set { initialsettings_relativespeedfactorfield = value; }
        }

        public IEditField PumpStatusField
        {
            get
            {
                if (pumpstatusfield == null)
                {
                    pumpstatusfield = (IEditField)DomainElementField("PumpStatus", "InitialSettings");
                }
                return pumpstatusfield;
            }

            set { pumpstatusfield = value; }
        }

        public IEditField Physical_InstallationYearField
        {
            get
            {
                if (physical_installationyearfield == null)
                {
                    physical_installationyearfield = (IEditField)DomainElementField("Physical_InstallationYear", "Physical");
                }
                return physical_installationyearfield;
            }

            set { physical_installationyearfield = value; }
        }

        #endregion

        /// <summary>
        /// Called by the base manager to build the element object for a given ID.
        /// </summary>
        protected override IModelingElement NewModelingElement(int aid)
        {
            return new StandardPumpElement(aid, this, DomainElementManagerDataBroker);
        }

        #region Private Methods

        private void AssignFields()
        {

        }

        #endregion
    }



}
