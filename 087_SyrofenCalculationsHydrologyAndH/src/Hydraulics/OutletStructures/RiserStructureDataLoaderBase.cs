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
    /// This class serves as a base class for all of the riser structure types.
    /// </summary>
    public abstract class RiserStructureDataLoaderBase : OutletStructureDataLoaderBase
    {
        #region constructors
        /// <summary>
        /// Create objects of type RiserStructureDataLoaderBase.
        /// </summary>
        /// <param name="ownerId">Owner ID.</param>
        /// <param name="id">ID of this object.</param>
        /// <param name="tag">Tag of this object.</param>
        /// <param name="dataReader">DataLoader.</param>
        /// <param name="domainDataSet">Domain data set.</param>
        /// <param name="engineInput">Engine connector to the SQL data build by the core.</param>
        /// <param name="cos">Composite outlet structure.</param>
        /// <param name="dataLoaderCache"></param>
        public RiserStructureDataLoaderBase(
            int ownerId,
            int id,
            int tag,
            IDataLoaderFactory dataReader,
            IDomainDataSet domainDataSet,
            INumericalEngineInput engineInput,
            ICompositeOutletStructure cos,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)
        { }
        #endregion constructors

        #region access methods
        /// <summary>
        /// Load the data. Implemented in the derived classes.
        /// </summary>
        /// <param name="args">true if just validating.</param>
        /// <returns></returns>
        protected override IHHElement ReadDataImpl( params object[] args )
        {
            // A single bool argument sets validate-only mode; any other argument shape leaves
            // IsValidating as it was.
            if ( args != null && args.Length == 1 && args[0] is bool )
            {
                IsValidating = (bool)args[0];
            }

            // The structure comes from the base class, created through the derived class's
            // NewOutletStructure, so this cast expects a riser type; any other type yields null
            // and the first assignment below throws.
            RiserStructureBase riserStructureBase = OutletStructure as RiserStructureBase;
            // Every outlet structure of the composite shares one collection list, keyed by the
            // owner, and each field read below picks this structure's row by ID.
            ICollectionFieldListManager structureRiserFlm = EngineInput.GetSupportElementValue(
                "CompositeOutletStructure", "OutletStructureList", OwnerID ) as ICollectionFieldListManager;

            // Fields without a unit index are read raw and cast straight to the enum or bool, so
            // the stored value must already match that type.
            riserStructureBase.Direction = (OutletDirectionType)GetFieldValue( structureRiserFlm, "LandaVioion", ID );
            // Elevations are converted to the domain's absolute length unit on reading, so every
            // comparison in validation is made in one unit.
            riserStructureBase.E1 = GetFieldValue( structureRiserFlm, "OutletStructureList_E1", ID, UnitConversionManager.UnitIndex.Feet );
            riserStructureBase.E2 = GetFieldValue( structureRiserFlm, "OutletStructureList_E2", ID, UnitConversionManager.UnitIndex.Feet );
            riserStructureBase.EntranceVelocityLossCoefficient = GetFieldValue( structureRiserFlm, "RiserType_RiserEntranceVelocityLossCoefficient", ID, UnitConversionManager.UnitIndex.UnitlessUnit );
            riserStructureBase.InvertElevation = GetFieldValue( structureRiserFlm, "OutletStructureList_Elevation", ID, UnitConversionManager.UnitIndex.Feet );
            riserStructureBase.KReverse = GetFieldValue( structureRiserFlm, "RiserType_Kreverse", ID, UnitConversionManager.UnitIndex.UnitlessUnit );
            riserStructureBase.OrificeCoefficient = GetFieldValue( structureRiserFlm, "RiserType_OrificeCoefficient", ID, UnitConversionManager.UnitIndex.UnitlessUnit );
            riserStructureBase.TransitionElevation = GetFieldValue(structureRiserFlm, "RiserType_TransitionElevation", ID, UnitConversionManager.UnitIndex.Feet);
            riserStructureBase.TransitionHeight = GetFieldValue( structureRiserFlm, "RiserType_TransitionHeight", ID, UnitConversionManager.UnitIndex.Feet );
            // An unboxing cast that throws if the stored value is not a bool, for instance when it
            // is null.
            riserStructureBase.UseOrificeDepthToCrest = (bool)GetFieldValue( structureRiserFlm, "RiserType_RiserUseOrificeDepthToCrest", ID );
            riserStructureBase.UseSubmergenceWeirEquation = (bool)GetFieldValue( structureRiserFlm, "RiserType_UseSubmergedWeirEquation", ID );
            riserStructureBase.WeirCoefficient = GetFieldValue( structureRiserFlm, "RiserType_WeirCoefficient", ID, UnitConversionManager.UnitIndex.WeirCoefficientUs );

            // Structure IDs are set before validation because ValidateOutletStructureIDs checks
            // them.
            SetStructureIDs( structureRiserFlm, riserStructureBase );

            // In validate-only mode the data is loaded without raising notifications.
            if ( !IsValidating )
            {
                ValidateStructure( riserStructureBase );
                ValidateOutletStructureIDs( riserStructureBase, structureRiserFlm );
            }

            return riserStructureBase;
         }

        /// <summary>
        /// Validate the data specific to riser structure.
        /// </summary>
        /// <param name="outletStructure"></param>
        protected override void ValidateStructure( IOutletStructure outletStructure )
        {
            // Derived loaders call this base check first, so the cast must hold for every riser
            // type.
            IStructureRiser riser = outletStructure as IStructureRiser;

            // Weir coefficient may not be less than or equal to 0.
            if ( riser.WeirCoefficient <= 0.0 )
            {
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureWeirCoefficientInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { riser.WeirCoefficient, 0.0 },
                    new Unit[] { Unit.WeirCoefficientUs, Unit.WeirCoefficientUs },
                    new string[] { "weircoefficient", "weircoefficient" },
                    -1 );
            }

            // Orifice coefficient may not be less than or equal to 0.
            if ( riser.OrificeCoefficient <= 0.0 )
            {
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureOrificeCoefficientInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { riser.OrificeCoefficient, 0.0 },
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit },
                    new string[] { "coefficient", "coefficient" },
                    -1 );
            }
            // Make sure the invert elevation of the outlet structure is
            // greater than or equal to the minimum headwater of the composite
            // outlet structure element.
            if (riser.InvertElevation < CompositeOutletStructure.Headwater.Minimum )
            {
                // Lying below the minimum headwater is only a warning, so the calculation still
                // goes on.
                AddOutletStructureUserNotification( NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum",
                    new object[] { riser.InvertElevation, CompositeOutletStructure.Headwater.Minimum, riser.OutletID },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.None },
                    new string[] { "elevation", "elevation", null } );
            }
        }
        #endregion access methods
    }
}
