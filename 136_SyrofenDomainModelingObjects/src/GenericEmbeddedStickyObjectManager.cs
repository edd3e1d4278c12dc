using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region Class GenericEmbeddedStickyObjectManager

    /// <summary>
    /// The generic conreate implementation of IEmbeddedStickyObjectManager.
    /// </summary>
    /// 
    [ImplementationProvider(typeof(ImplementationCreator<GenericEmbeddedStickyObjectManager, IEmbeddedStickyObjectManager>))]
    internal sealed class GenericEmbeddedStickyObjectManager : EmbeddedStickyObjectManagerBase
    {


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GenericEmbeddedStickyObjectManager class.
        /// </summary>
        /// <param name="domainDataSet">The <see cref="IDomainDataSet"/> that the ElementManager is to 
        /// be constructed  with.</param>
        /// <param name="modelingElementManagerDataBroker">
        /// The <see cref="IEmbeddedStickyObjectManagerDataBroker"/> that the ElementManager is to 
        /// be constructed with.</param>
        public GenericEmbeddedStickyObjectManager(IDomainDataSet domainDataSet, IEmbeddedStickyObjectManagerDataBroker modelingElementManagerDataBroker)
            : base(domainDataSet, modelingElementManagerDataBroker)
        {
        }



        #endregion
        #region Protected Methods

        /// <summary>
        /// Factory hook the base manager calls to build the element for an id; every call returns a
        /// new object.
        /// </summary>
        protected override IModelingElement NewModelingElement(int id)
        {
            // The new object is bound to this manager and gets the same data broker the manager
            // was built with.
            return new GenericEmbeddedStickyObject(id, this, ModelingElementManagerDataBroker);
        }

        #endregion
    }

    #endregion
}
