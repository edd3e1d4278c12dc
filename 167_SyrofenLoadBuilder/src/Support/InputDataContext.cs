/*
 * Holds the inputs a load build works from: the domain data set, the enum data set, the
 * unit-system flag, application services and several collections of element type IDs. The
 * constructor sets only the data sets, the flag and the services. The ID collections stay null
 * until the matching Set...DomainElementTypeIDs method is called, and the ...DomainElementManagers
 * methods dereference them, so those setters must run first. Each manager method maps a collection
 * of type IDs to the data set's element managers, in the same order.
 */
using Syrofen.LoadBuilder.Calculations;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;

namespace Syrofen.LoadBuilder.Support
{
    public class InputDataContext
    {
        private IDataSet enumDataSet;
        private IDomainDataSet domainDataSet;
        private HmIDCollection  nodeDomainElementTypeIDs;
        /// <summary>
        /// These two collections are set together, and only by
        /// SetCustomerMetersDomainElementTypeIDs.
        /// </summary>
        private HmIDCollection  customerNodeDomainElementTypeIDs;
        private HmIDCollection customerDomainElementTypeIDs;
        private HmIDCollection linkDomainElementTypeIDs;
        private HmIDCollection propertyConnectionLinkDomainElementTypeIDs;
        /// <summary>
        /// Set only by SetPropertyConnectionDomainElementTypeIDs and read only through its
        /// property; no manager method uses it.
        /// </summary>
        private HmIDCollection propertyConnectionLinksNodeDomainElementTypeIDs;
        private HmIDCollection propertyConnectionNodeDomainElementTypeIDs;
        private bool isSI;

        /// <summary>
        /// customerType and customerAssociatedNodeIDFieldType are set only by the four-argument
        /// SetDemandDomainElementTypeIDs; the two-argument overload leaves them unchanged.
        /// </summary>
        private IElementType customerType;
        private IFieldType customerAssociatedNodeIDFieldType;
        
        private IScenarioEventChannel m_scenarioEventChannel;
        private IApplicationModel m_applicationModel;

        /// <summary>
        /// Stays false until ShouldSynchronizeDrawing is set.
        /// </summary>
        private bool m_shouldSynchronizeDrawing;

        public InputDataContext(IDomainDataSet domainDataSet, IDataSet enumDataSet, bool isSI, 
            IApplicationModel applicationModel,
            IScenarioEventChannel scenarioEventChannel)
        {
            this.domainDataSet = domainDataSet;
            this.enumDataSet = enumDataSet;
            this.isSI = isSI;
            m_applicationModel = applicationModel;
            m_scenarioEventChannel = scenarioEventChannel;
        }

        public void SetDemandDomainElementTypeIDs(HmIDCollection nodeDomainElementTypeIDs, HmIDCollection linkDomainElementTypeIDs)
        {
            this.nodeDomainElementTypeIDs = nodeDomainElementTypeIDs;
            this.linkDomainElementTypeIDs = linkDomainElementTypeIDs;
        }

        /// <summary>
        /// Stores the node and link collections through the two-argument overload, then the
        /// customer type and field type. Calling the shorter overload afterwards replaces only the
        /// collections and keeps the customer values.
        /// </summary>
        public void SetDemandDomainElementTypeIDs(HmIDCollection nodeDomainElementTypeIDs, HmIDCollection linkDomainElementTypeIDs, IElementType customerType, IFieldType customerAssociatedNodeIDFieldType)
        {
            this.SetDemandDomainElementTypeIDs(nodeDomainElementTypeIDs, linkDomainElementTypeIDs);
            this.customerType = customerType;
            this.customerAssociatedNodeIDFieldType = customerAssociatedNodeIDFieldType;
        }     

        /// <summary>
        /// Wraps the single customer type ID in a one-element collection, so
        /// CustomerDomainElementManagers returns exactly one manager.
        /// </summary>
        public void SetCustomerMetersDomainElementTypeIDs(int customerDomainElementTypeID, HmIDCollection customerNodeDomainElementTypeIDs)
        {
            this.customerDomainElementTypeIDs = new HmIDCollection(new int[] { customerDomainElementTypeID });
            this.customerNodeDomainElementTypeIDs = customerNodeDomainElementTypeIDs;
        }

        /// <summary>
        /// The single property connection type ID becomes a one-element collection, so
        /// PropertyConnectionNodeDomainElementManagers returns one manager; the two link
        /// collections are stored as passed.
        /// </summary>
        public void SetPropertyConnectionDomainElementTypeIDs(int PropertyConnectionDomainElementTypeID, HmIDCollection PropertyConnectionLinkDomainElementTypeIDs, HmIDCollection PropertyConnectionLinksNodeDomainElementTypeIDs)
        {
            this.propertyConnectionNodeDomainElementTypeIDs = new HmIDCollection(new int[] { PropertyConnectionDomainElementTypeID });
            this.propertyConnectionLinksNodeDomainElementTypeIDs = PropertyConnectionLinksNodeDomainElementTypeIDs;
            this.propertyConnectionLinkDomainElementTypeIDs = PropertyConnectionLinkDomainElementTypeIDs;
        }


        public IDomainDataSet ActiveDomainDataSet
        {
            get
            {
                return domainDataSet;
            }
        }

        public IDataSet ActiveEnumDataset
        {
            get
            {
                return enumDataSet;
            }
        }

        /// <summary>
        /// Unlike the data sets, the unit flag can be changed after construction.
        /// </summary>
        public bool IsSIUnitSystem
        {
            get
            {
                return isSI;
            }
            set
            {
                this.isSI = value;
            }
        }

        public HmIDCollection NodeDomainElementTypeIDs
        {
            get
            {
                return nodeDomainElementTypeIDs;
            }
        }

        public HmIDCollection LinkDomainElementTypeIDs
        {
            get
            {
                return linkDomainElementTypeIDs;
            }
        }

        public HmIDCollection CustomerNodeDomainElementTypeIDs
        {
            get
            {
                return this.customerNodeDomainElementTypeIDs;
            }
        }

        public HmIDCollection CustomerDomainElementTypeIDs
        {
            get
            {
                return this.customerDomainElementTypeIDs;
            }
        }

        public HmIDCollection PropertyConnectionLinkDomainElementTypeIDs
        {
            get
            {
                return this.propertyConnectionLinkDomainElementTypeIDs;
            }
        }

        public HmIDCollection PropertyConnectionLinksNodeDomainElementTypeIDs
        {
            get
            {
                return this.propertyConnectionLinksNodeDomainElementTypeIDs;
            }
        }

        public HmIDCollection PropertyConnectionNodeDomainElementTypeIDs
        {
            get
            {
                return this.propertyConnectionNodeDomainElementTypeIDs;
            }
        }

        /// <summary>
        /// Reads the collection through its property, while the customer methods read the fields
        /// directly; both give the same value.
        /// </summary>
        public IDomainElementManager[] NodeDomainElementManagers()
        {
            return GetDomainElementManagersBasic(this.NodeDomainElementTypeIDs);
        }

        public IDomainElementManager[] CustomerNodeDomainElementManagers()
        {
            return GetDomainElementManagersBasic(customerNodeDomainElementTypeIDs);
        }

        public IDomainElementManager[] CustomerDomainElementManagers()
        {
            return GetDomainElementManagersBasic(customerDomainElementTypeIDs);
        }

        public IDomainElementManager[] LinkDomainElementManagers()
        {
            return GetDomainElementManagersBasic(this.LinkDomainElementTypeIDs);
        }

        public IDomainElementManager[] PropertyConnectionLinkDomainElementManagers()
        {
            return GetDomainElementManagersBasic(this.PropertyConnectionLinkDomainElementTypeIDs);
        }

        public IDomainElementManager[] PropertyConnectionNodeDomainElementManagers()
        {
            return GetDomainElementManagersBasic(this.PropertyConnectionNodeDomainElementTypeIDs);
        }

        /// <summary>
        /// Builds a new array sized to typeIDs, with one manager per ID in order; for IDs {A, B} it
        /// returns [manager(A), manager(B)]. A collection whose setter never ran is null and throws
        /// NullReferenceException at Count, and an empty collection gives an empty array.
        /// </summary>
        private IDomainElementManager[] GetDomainElementManagersBasic(HmIDCollection typeIDs)
        {
            IDomainElementManager[] retVal = new IDomainElementManager[typeIDs.Count];
            for (int i = 0; i < retVal.Length; i++)
            {
                retVal[i] = this.ActiveDomainDataSet.DomainElementManager(typeIDs[i]);
            }

            return retVal;
        }

        public IElementType CustomerType
        {
            get
            {
                return customerType;
            }
        }

        public IFieldType CustomerAssociatedNodeIDFieldType
        {
            get
            {
                return customerAssociatedNodeIDFieldType;
            }
        }

        public IScenarioEventChannel ScenarioEventChannel
        {
            get
            {
                return m_scenarioEventChannel;
            }
        }

        /// <summary>
        /// Stored only; this class never reads it.
        /// </summary>
        public bool ShouldSynchronizeDrawing
        {
            get
            {
                return m_shouldSynchronizeDrawing;
            }
            set
            {
                m_shouldSynchronizeDrawing = value;
            }
        }

        public IApplicationModel ApplicationModel
        {
            get
            {
                return m_applicationModel;
            }
    }
}
}
