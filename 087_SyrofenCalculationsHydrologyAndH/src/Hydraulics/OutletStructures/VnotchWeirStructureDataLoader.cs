using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// This class is used to load data for a Vnotch weir structure
    /// from the database built by the core engine.
    /// </summary>
    public class VnotchWeirStructureDataLoader : WeirStructureDataLoaderBase
    {
        #region fields
        /// <summary>
        /// Upper bound in degrees; a notch angle may be up to and including 180 but must be greater
        /// than 0.
        /// </summary>
        private const double MAXIMUMANGLE = 180.0;
        #endregion fields

        #region constructors
        /// <summary>
        /// Create a V notch weir structure data loader.
        /// </summary>
        /// <param name="ownerId">Owner ID.</param>
        /// <param name="id">ID of this object.</param>
        /// <param name="tag">Tag of this object.</param>
        /// <param name="dataReader">DataLoader.</param>
        /// <param name="domainDataSet">Domain data set.</param>
        /// <param name="engineInput">Engine connector to the SQL data build by the core.</param>
        /// <param name="cos">Composite outlet structure.</param>
        /// <param name="dataLoaderCache"></param>
        public VnotchWeirStructureDataLoader(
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
            if ( args != null && args.Length == 1 && args[0] is bool )
            {
                IsValidating = (bool)args[0];
            }

            // The V-notch fields are set before the base load; the base loads
            // VaryCoefficientWithDepth, which the coefficient check depends on.
            VNotchWeirStructure outletStructure = OutletStructure as VNotchWeirStructure;
            ICollectionFieldListManager structureRectWeirFlm = EngineInput.GetSupportElementValue(
                "CompositeOutletStructure", "OutletStructureList", OwnerID ) as ICollectionFieldListManager;
            
            outletStructure.VNotchAngle = GetFieldValue(
                structureRectWeirFlm, "VNotchWeirType_VNotchAngle", ID, UnitConversionManager.UnitIndex.AngleDegrees );
            // The V-notch reads its coefficient from the discharge coefficient field, not a weir
            // coefficient field, so it is checked as unitless.
            outletStructure.WeirCoefficient = GetFieldValue(
                structureRectWeirFlm, "WeirType_DischargeCoefficient", ID, UnitConversionManager.UnitIndex.UnitlessUnit );

            // The base class loads the shared weir fields and tables, then calls this class's
            // ValidateStructure.
            return base.ReadDataImpl( args );
        }

        protected override IOutletStructure NewOutletStructure()
        {
            return new VNotchWeirStructure( OwnerID, ID, Tag );
        }

        /// <summary>
        /// Validates the data loaded into the domain user objects.
        /// </summary>
        /// <param name="outletStructure"></param>
        protected override void ValidateStructure( IOutletStructure outletStructure )
        {
            // This override replaces the base weir checks entirely, so the
            // invert-below-minimum-headwater warning is never raised for a V-notch.
            IStructureWeirVNotch vNotch = outletStructure as IStructureWeirVNotch;

            // Weir coefficient may not be less than or equal to 0 unless it varies with depth.
            if ( !vNotch.VaryCoefficientWithDepth && vNotch.WeirCoefficient <= 0.0 )
            {
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureDischargeCoefficientInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { vNotch.WeirCoefficient, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                    new string[] { "coefficient", "coefficient" },
                    -1 );
            }

            // VNotch angle may not be less than or equal to 0 or greater than the MAXIMUMANGLE.
            if ( vNotch.VNotchAngle <= 0.0 || vNotch.VNotchAngle > MAXIMUMANGLE )
            {
                // For example, an angle of 0 or 200 gives an error, while 180 is accepted.
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureVNotchAngleInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { vNotch.VNotchAngle, 0.0, MAXIMUMANGLE },
                    new Unit[] { Unit.AngleDegrees, Unit.AngleDegrees, Unit.AngleDegrees },
                    new string[] { "angle", "angle", "angle" },
                    -1 );
            }
        }
        #endregion access methods
    }
}
