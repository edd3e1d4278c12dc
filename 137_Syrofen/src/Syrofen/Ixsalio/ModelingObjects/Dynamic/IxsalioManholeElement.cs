using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    #region ixsalio manhole element
    /// <summary>
    /// Ixsalio manhole element class for the Ixsalio product.
    /// </summary>
    public class IxsalioManholeElement : ManholeElement
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="IxsalioManholeElement"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="domainElementDataBroker">The domain element data broker.</param>
        public IxsalioManholeElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker) :
            base(id, manager, domainElementDataBroker)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the sanitary loads.
        /// </summary>
        /// <value>The sanitary loads.</value>
        public ICollectionFieldListManager SanitaryLoads
        {
            get
            {
                // Reads the sanitary load list stored for this element's id through the manager's
                // shared field. The cast assumes the field holds an ICollectionFieldListManager.
                return (ICollectionFieldListManager)IxsalioManholeElementManager.SanitaryLoadingField.GetValue(Id);
            }
            set
            {
                // Writes through the same shared field, keyed by this element's id, so the value
                // lands in the manager's storage rather than in the element.
                IxsalioManholeElementManager.SanitaryLoadingField.SetValue(Id, value);
            }
        }


        /// <summary>
        /// Gets the manhole element manager.
        /// </summary>
        /// <value>The manhole element manager.</value>
        private IxsalioManholeElementManager IxsalioManholeElementManager
        {
            // Valid only while elements of this type are created by IxsalioManholeElementManager,
            // as NewModelingElement does; any other manager makes this cast throw.
            get { return ((IxsalioManholeElementManager)Manager); }
        }


        #endregion

    }
    #endregion

}
