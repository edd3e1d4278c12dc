using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// This is the class from which standpipe structure data are loaded.
    /// </summary>
    public class StandPipeRiserStructureDataLoader : RiserStructureDataLoaderBase
    {
        #region constructors
        /// <summary>
        /// Create objects of type StandPipeRiserStructureDataLoader.
        /// </summary>
        /// <param name="ownerId">Owner ID.</param>
        /// <param name="id">ID of this object.</param>
        /// <param name="tag">Tag of this object.</param>
        /// <param name="dataReader">DataLoader.</param>
        /// <param name="domainDataSet">Domain data set.</param>
        /// <param name="engineInput">Engine connector to the SQL data build by the core.</param>
        /// <param name="cos">Composite outlet structure.</param>
        /// <param name="dataLoaderCache"></param>
        public StandPipeRiserStructureDataLoader(
            int ownerId,
            int id,
            int tag,
            IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet,
            INumericalEngineInput engineInput,
            ICompositeOutletStructure cos,
            IDataLoaderCache dataLoaderCache)
            : base( ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache )
        { }
        #endregion constructors

        #region access methods
        /// <summary>
        /// Load the data.
        /// </summary>
        /// <param name="args">true if just validating.</param>
        /// <returns></returns>
        protected override IHHElement ReadDataImpl( params object[] args )
        {
            // This flag is set here and set again in the base ReadDataImpl, since both read the
            // same args.
            if ( args != null && args.Length == 1 && args[0] is bool )
            {
                IsValidating = (bool)args[0];
            }

            // This loads the same collection list the base class loads again; only the diameter
            // field is specific to stand pipes.
            ICollectionFieldListManager structureRiserFlm = EngineInput.GetSupportElementValue(
                "CompositeOutletStructure", "OutletStructureList", OwnerID ) as ICollectionFieldListManager;

            // Diameter
            ( OutletStructure as StandPipeRiserStructure ).Diameter = GetFieldValue(
                structureRiserFlm, "StandPipeType_Diameter", ID, UnitConversionManager.UnitIndex.Feet );

            // The base class validates after loading, so the diameter must be set before this call
            // for the stand pipe check to see it.
            return base.ReadDataImpl(args);
        }

     
        /// <summary>
        /// Create a stand pipe here.
        /// </summary>
        /// <returns></returns>
        protected override IOutletStructure NewOutletStructure()
        {
            // Called by the base class to make the object that ReadDataImpl later casts to
            // StandPipeRiserStructure.
            return new StandPipeRiserStructure( OwnerID, ID, Tag );
        }

        /// <summary>
        /// Validate the data for this type.
        /// </summary>
        /// <param name="outletStructure"></param>
        protected override void ValidateStructure( IOutletStructure outletStructure )
        {
            // Base riser checks run first, so a stand pipe can report both coefficient errors and
            // diameter errors.
            base.ValidateStructure( outletStructure );
            IStructureRiserStandPipe standPipe = outletStructure as IStructureRiserStandPipe;

            // Diameter
            if ( standPipe.Diameter <= 0.0 )
            {
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureStandPipeDiameterInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { standPipe.Diameter, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { "diameter", "diameter" },
                    -1 );
            }

            // Transition elevation must be greater in the water than the riser invert.
            if ( standPipe.TransitionElevation < standPipe.InvertElevation &&
                standPipe.TransitionHeight > 0.0 )
            {
                // Only an error when a transition exists, meaning TransitionHeight > 0; with zero
                // height the transition elevation is ignored.
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureRiserTransitionElevationInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { standPipe.TransitionElevation, standPipe.InvertElevation, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet },
                    new string[] { "elevation", "elevation", "elevation" },
                    -1 );
            }
        }
        #endregion access methods
    }
}
