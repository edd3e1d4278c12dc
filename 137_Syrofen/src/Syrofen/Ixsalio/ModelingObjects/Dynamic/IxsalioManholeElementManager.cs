using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    #region ixsalio manhole element manager
    
    /// <summary>
    /// Ixsalio manhole element manager class.
    /// </summary>
    public class IxsalioManholeElementManager : ManholeElementManager
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IxsalioManholeElementManager"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="domainElementTypeID">The domain element type ID.</param>
        /// <param name="domainElementManagerDataBroker">The domain element manager data broker.</param>
        public IxsalioManholeElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) :
            base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the sanitary loading field.
        /// </summary>
        /// <value>The sanitary loading field.</value>
        public IEditField SanitaryLoadingField
        {
            get
            {
                // Resolved on first use and then kept; assigning through the setter replaces the
                // cached field, and assigning null forces a fresh lookup next time.
                if (m_SanitaryLoadingField == null)
                    m_SanitaryLoadingField = (IEditField)DomainElementField("SanitaryLoads", "SanitaryLoading");
                return m_SanitaryLoadingField;
            }
            set { m_SanitaryLoadingField = value; }
        }
        #endregion

        #region modelingElementManager Methods
        /// <summary>
        /// Creates a new <see cref="IxsalioManholeElement"/> specifically for this <see cref="IxsalioManholeElementManager"/>.
        /// </summary>
        /// <param name="id">The correct ID for the given element.</param>
        protected override IModelingElement NewModelingElement(int id)
        {
            // Makes elements of this manager the Ixsalio type, which IxsalioManholeElement needs
            // for its cast of Manager.
            return new IxsalioManholeElement(id, this, DomainElementManagerDataBroker);
        }

        /// <summary>
        /// For the SanitaryLoads field type, builds the list manager that links load rows to
        /// elements by the doubly linked ElementID field. It also passes this manager's element
        /// type id, presumably so rows belonging to manholes can be told apart.
        /// </summary>
        protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType,
                                                                                 ICrossElementFieldListManagerDataBroker broker)
        {
            //create cross-element field list manager 
            if (fieldType.Name == "SanitaryLoads")
            {
                return new SanitaryLoadsCrossElementFieldListManager(DomainDataSet,
                                                                        fieldType,
                                                                        ((IDomainField)DomainDataSet.FieldManager.ModelingElementField(
                                                                            "ElementID",
                                                                            ModelingElementType.All, 0)).
                                                                            FieldType,
                                                                        broker, this.ElementTypeID);
            }
            // Every other field type uses the base list manager.
            return base.NewCrossElementFieldListManager(fieldType, broker);
        }

        #endregion

        #region private data

        /// <summary>
        /// Sanitary loading field
        /// </summary>
        private IEditField m_SanitaryLoadingField;

        #endregion

    }

    #endregion

}
