using Syrofen.Calculations.Support;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Dynamic;

using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Loading.PondRoute.Hydraulics.OutletStructures
{
    /// <summary>
    /// The tailwater loader for pond routing always produces a user-defined tailwater owned by this
    /// element's owner.
    /// </summary>
    public class PondRouteTailwaterDataLoader : TailwaterDataLoader
    {
        /// <summary>
        /// All args constructor
        /// </summary>
        /// <param name="ownerId"></param>
        /// <param name="id"></param>
        /// <param name="domainDataSet"></param>
        /// <param name="engineInput"></param>
        /// <param name="dataLoaderCache"></param>
        public PondRouteTailwaterDataLoader(int ownerId,
                                                   int id,
                                                   IDomainDataSet domainDataSet,
                                                   INumericalEngineInput engineInput,
                                                   IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
        { }

        #region Data Accessor Members

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // A single bool argument switches validation on; any other argument shape leaves the
            // current setting unchanged.
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                this.IsValidating = (bool)args[0];
            }

            // tailwater headers are a unique case
            // we do not want to load the header as another tailwater object
            // instead we want to load the next element in the loading process
            // therefor we need to use the owner's ID in he constructor for the tailwater data object
            Tailwater tailwater = new Tailwater(this.OwnerID, this.Label);
            ReadTolerances(tailwater.Tolerances);
            // The type is set after the tolerances are read and before validation, so
            // ValidateTailwater checks it as user defined.
            tailwater.TailwaterType = TailwaterTypeEnum.UserDefined;

            if (this.IsValidating)
            {
                this.ValidateTailwater(tailwater);
            }

            return tailwater;
        }

        #endregion
   }
}
