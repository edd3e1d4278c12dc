/*
 * Loads the settings shared by every weir from the composite outlet structure's outlet list into
 * the weir object held by the loader. The row for this ID is selected from the list keyed by the
 * owner. The order is fixed: direction, elevations, then the depth-coefficient and submergence
 * tables, then the structure IDs, and validation last unless only validating. Validation reports a
 * non-positive weir coefficient unless the coefficient varies with depth. It warns when the invert
 * is below the composite structure's minimum headwater, except for trapezoid-width weirs. The
 * tables are attached as data headers that reference the stored tables, so no table rows are read
 * here.
 */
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
    /// This is the superclass from which all weir structure data are loaded.
    /// </summary>
    public abstract class WeirStructureDataLoaderBase : OutletStructureDataLoaderBase
    {
        #region constructors
        /// <summary>
        /// Create objects of type WeirStructureDataLoaderBase.
        /// </summary>
        /// <param name="ownerId">Owner ID.</param>
        /// <param name="id">ID of this object.</param>
        /// <param name="tag">Tag of this object.</param>
        /// <param name="dataReader">DataLoader.</param>
        /// <param name="domainDataSet">Domain data set.</param>
        /// <param name="engineInput">Engine connector to the SQL data build by the core.</param>
        /// <param name="cos">Composite outlet structure to which this belongs.</param>
        /// <param name="dataLoaderCache"></param>
        public WeirStructureDataLoaderBase(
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
        /// Load the weir data. Implemented by derived classes.
        /// </summary>
        /// <param name="args">true if just validating.</param>
        /// <returns></returns>
        protected override IHHElement ReadDataImpl( params object[] args )
        {
            // Only a single bool argument changes IsValidating; any other arguments leave its
            // earlier value as it was.
            if ( args != null && args.Length == 1 && args[0] is bool )
            {
                IsValidating = (bool)args[0];
            }

            // The "as" cast yields null for a structure that is not a WeirStructureBase, and the
            // assignments below would then throw NullReferenceException.
            WeirStructureBase weir = OutletStructure as WeirStructureBase;
            // The list is keyed by the owner; the row for this structure is picked by passing ID
            // to each GetFieldValue call.
            ICollectionFieldListManager cflm = EngineInput.GetSupportElementValue(
                "CompositeOutletStructure", "OutletStructureList", OwnerID ) as ICollectionFieldListManager;

            // Read without a working unit and cast straight to the enum.
            weir.Direction = (OutletDirectionType)GetFieldValue( cflm, "LandaVioion", ID );
            // The invert and both E values are requested in feet.
            weir.InvertElevation = GetFieldValue(
                cflm, "OutletStructureList_Elevation", ID, UnitConversionManager.UnitIndex.Feet );
            weir.E1 = GetFieldValue( cflm, "OutletStructureList_E1", ID, UnitConversionManager.UnitIndex.Feet );
            weir.E2 = GetFieldValue( cflm, "OutletStructureList_E2", ID, UnitConversionManager.UnitIndex.Feet );

            // Must run before ValidateStructure, because it sets VaryCoefficientWithDepth, which
            // decides whether the coefficient check applies.
            LoadAndValidateWeirTables( weir, cflm );

            // The IDs must be set before ValidateOutletStructureIDs checks them below.
            SetStructureIDs( cflm, weir );

            // When only validating, these checks are skipped here and ValidateImpl runs them
            // instead.
            if ( !IsValidating )
            {
                ValidateStructure( weir );
                ValidateOutletStructureIDs( weir, cflm );
            }

            // Returned even when notifications were raised.
            return weir;
        }

        /// <summary>
        /// Validate the weir data.
        /// </summary>
        protected override void ValidateImpl( bool isComputing )
        {
            // No fields are loaded here; the checks run against whatever the current
            // OutletStructure already holds.
            ICollectionFieldListManager cflm = EngineInput.GetSupportElementValue(
                "CompositeOutletStructure", "OutletStructureList", OwnerID ) as ICollectionFieldListManager;
            IStructureWeir outletStructure = OutletStructure as IStructureWeir;

            ValidateStructure( outletStructure );
            ValidateOutletStructureIDs ( outletStructure, cflm );
        }

        /// <summary>
        /// Validate the weir data.
        /// </summary>
        /// <param name="outletStructure"></param>
        protected override void ValidateStructure( IOutletStructure outletStructure )
        {
            // For example, with VaryCoefficientWithDepth false and a coefficient of 0, an error is
            // raised; with the flag true and the same 0, nothing is reported.
            IStructureWeir weir = outletStructure as IStructureWeir;

            // Weir coefficient may not be less than or equal to 0 unless it varies with depth.
            if ( !weir.VaryCoefficientWithDepth && weir.WeirCoefficient <= 0.0 )
            {
                AddUserNotification(
                    eSourceMethod.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureWeirCoefficientInvalid",
                    "PreCalculationSource",
                    OwnerID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { weir.WeirCoefficient, 0.0 },
                    new Unit[] { Unit.WeirCoefficientUs, Unit.WeirCoefficientUs },
                    new string[] { "weircoefficient", "weircoefficient" },
                    -1 );
            }

            // Make sure the invert elevation of the outlet structure is
            // greater than or equal to the minimum headwater of the composite
            // outlet structure element.
            if ( weir.WeirType != WeirType.TrapezoidWidth &&
                 weir.InvertElevation < CompositeOutletStructure.Headwater.Minimum )
            {
                // This is a warning, not an error. For example, an invert of 98 ft with a minimum
                // headwater of 100 ft triggers it.
                AddOutletStructureUserNotification( NotificationLevel.Warning, "OutletStructureInvertLowerHeadwaterMinimum",
                    new object[] { weir.InvertElevation, CompositeOutletStructure.Headwater.Minimum, weir.OutletID },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.None },
                    new string[] { "elevation", "elevation", null } );
            }
        }

        /// <summary>
        /// Load the depth-coefficient table and the submergence table into the weir.
        /// </summary>
        /// <param name="weir"></param>
        /// <param name="cflm"></param>
        protected virtual void LoadAndValidateWeirTables( WeirStructureBase weir, ICollectionFieldListManager cflm )
        {
            // Read first because it decides whether a depth-coefficient table reference is needed
            // at all.
            weir.VaryCoefficientWithDepth = (bool)GetFieldValue( cflm, "WeirType_VaryCoefficientWithDepth", ID );

            if ( weir.VaryCoefficientWithDepth )
            {
                // An ID of 0 or less, or one missing from the domain data set, gives an error and
                // leaves the table unassigned.
                int weirDepthCoefficientDataTableId = GetReferencedFieldvalue( cflm, "WeirType_WeirDepthCoefficientTable", ID );
                if ( weirDepthCoefficientDataTableId > 0 && DomainDataSet.Exists(weirDepthCoefficientDataTableId) )
                {
                    // The header stores the data type, support indexes, owner, table ID and the
                    // table's label; the rows are not read here.
                    IDataHeader depthCoefficient = new DataHeader( DataType.FRMWEIRCTBL, 
                        eSupportDataIndex.OutletStructureWeir, eSupportData.OutletStructureWeirDepthCoefficient,
                        OwnerID, weirDepthCoefficientDataTableId, (string)LabelField.GetValue(weirDepthCoefficientDataTableId), string.Empty );
                    // Only a header is assigned here, so the table rows are left to whatever code
                    // uses the header later.
                    weir.WeirDepthCoeffiientTable = depthCoefficient;
                }
                else
                {
                    // No early return, so the submergence settings below are still read after this
                    // error.
                    AddUserNotification(
                        eSourceMethod.PreCalculation,
                        NotificationLevel.Error,
                        "OutletStructureWeirDepthCoefficientIDInvalid",
                        "PreCalculationSource",
                        OwnerID,
                        DomainDataSet.ScenarioManager.ActiveScenarioID );
                }
            }

            // This flag is independent of the depth-coefficient flag, so a weir may carry both
            // tables, either one, or neither.
            weir.UserDefinedTable = (bool)GetFieldValue( cflm, "WeirType_UserDefinedTable", ID );

            if ( weir.UserDefinedTable )
            {
                // Now read the submergence coefficient curve.
                int weirSubmergenceTableId = GetReferencedFieldvalue( cflm, "WeirType_WeirSubmergenceTable", ID );

                // This follows the same rule as the depth-coefficient table: a positive ID that
                // exists in the domain data set.
                if ( weirSubmergenceTableId > 0 && DomainDataSet.Exists(weirSubmergenceTableId) )
                {
                    // This has the same form as the depth-coefficient header, with the submergence
                    // data type and support data in its place.
                    IDataHeader submergence = new DataHeader( DataType.FRMWEIRSTBL, 
                        eSupportDataIndex.OutletStructureWeir, eSupportData.OutletStructureWeirSubmergence, OwnerID, weirSubmergenceTableId,
                        (string)LabelField.GetValue( weirSubmergenceTableId ), string.Empty );
                    weir.WeirSubmergenceTable = submergence;
                }
                else
                {
                    // The submergence table stays unassigned and loading continues with the
                    // returned weir.
                    AddUserNotification(
                        eSourceMethod.PreCalculation,
                        NotificationLevel.Error,
                        "OutletStructureWeirSubmergenceIDInvalid",
                        "PreCalculationSource",
                        OwnerID,
                        DomainDataSet.ScenarioManager.ActiveScenarioID );
                }
            }
        }
        #endregion access methods
    }
}
