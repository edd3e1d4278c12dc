/*
 * Adds the constructor to the partial IdahoPatternElement; the Id and Manager that its generated
 * accessors depend on come from the arguments it passes to SupportElementBase.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;



namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
    public partial class IdahoPatternElement : SupportElementBase
    {
		#region Constructor

        public IdahoPatternElement(int id, ISupportElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementDataBroker)
             : base(id, manager, supportElementDataBroker)
        { }

		#endregion Constructor
    }
}
