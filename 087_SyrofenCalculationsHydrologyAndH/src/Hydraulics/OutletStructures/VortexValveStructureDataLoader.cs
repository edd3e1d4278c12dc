using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    /// <summary>
    /// This class is used to load data for Vortex Valve structures
    /// from the database built by the core engine.
    /// </summary>
    public class VortexValveStructureDataLoader : OutletStructureDataLoaderBase
    {
        #region constructors
        /// <summary>
        /// Create a vortex valve structure data loader.
        /// </summary>
        /// <param name="ownerId">Owner ID.</param>
        /// <param name="id">ID of this object.</param>
        /// <param name="tag">Tag of this object.</param>
        /// <param name="dataReader">DataLoader.</param>
        /// <param name="domainDataSet">Domain data set.</param>
        /// <param name="engineInput">Engine connector to the SQL data build by the core.</param>
        /// <param name="cos">Composite outlet structure.</param>
        /// <param name="dataLoaderCache"></param>
        public VortexValveStructureDataLoader(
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

            // Unlike the riser and weir paths, this loader sets the common fields itself and does
            // not use a shared base ReadDataImpl.
            ICollectionFieldListManager structureDOFlm = EngineInput.GetSupportElementValue(
                "CompositeOutletStructure", "OutletStructureList", OwnerID ) as ICollectionFieldListManager;
            VortexValveStructure vortexValveStucture = OutletStructure as VortexValveStructure;

            vortexValveStucture.InvertElevation = GetFieldValue(
                structureDOFlm, "OutletStructureList_Elevation", ID, UnitConversionManager.UnitIndex.Feet );
            vortexValveStucture.Direction = (OutletDirectionType)GetFieldValue( structureDOFlm, "LandaVioion", ID );
            vortexValveStucture.E1 = GetFieldValue( structureDOFlm, "OutletStructureList_E1", ID, UnitConversionManager.UnitIndex.Feet );
            vortexValveStucture.E2 = GetFieldValue( structureDOFlm, "OutletStructureList_E2", ID, UnitConversionManager.UnitIndex.Feet );
            SetStructureIDs(structureDOFlm, vortexValveStucture);

            // A value of 0 or less, or an ID not in the data set, means no valve was chosen, which
            // is reported in the else branch.
            int vortexValveID = GetReferencedFieldvalue( structureDOFlm, "VortexValveType_VortexValveID", ID );

            if ( vortexValveID > 0 && DomainDataSet.Exists(vortexValveID) )
            {
                // Now read the head flow curve.
                ICollectionFieldListManager vortexValveFlm = GetSupportElementValue(
                    "VortexValve", "HeadFlowCurve", vortexValveID ) as ICollectionFieldListManager;
                
                // Both fields must be unitized; setting the working units makes GetDoubleValue
                // return domain length and discharge.
                IUnitizedField headField = vortexValveFlm.Field("HeadFlowCurve_Head") as IUnitizedField;
                IUnitizedField flowField = vortexValveFlm.Field( "HeadFlowCurve_Flow" ) as IUnitizedField;
                headField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                // Read before the table is built because it decides whether a leading zero-flow
                // point is added.
                double minHW = GetMinimumHW();               
                
                // With an empty curve no rows are added and both zero-flow inserts are skipped,
                // since they index [0].
                if ( vortexValveFlm.Count > 0 )
                {
                    // The head flow curve holds at least one item here.  It is possible however
                    //   that the list is not sorted appropriately as the core engine needs it.
                    //   First we validate against that.     
                    //
                    if ( CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(vortexValveFlm, headField, null) == false )
                    {
                        // An out-of-order curve is reported but still loaded as it stands.
                        AddUserNotification(
                        eSourceMethod.PreCalculation,
                        NotificationLevel.Error,
                        "OutletStructureVortexCrosSectionOrderInvalid",
                        "PreCalculationSource",
                        OwnerID,
                        DomainDataSet.ScenarioManager.ActiveScenarioID,
                        new object[] { headField.Label.ToLower() },
                        new Unit[] { Unit.None },
                        new string[] { null },
                        -1 );
                    }


                    //
                    // Now loop through the entries, but add the invert elevation to each head value.
                    //
                    for ( int i = 0; i < vortexValveFlm.Count; ++i )
                    {
                        // Curve heads are depths above the invert; for example, an invert of 100
                        // and a head of 2 give an elevation of 102.
                        double head = vortexValveStucture.InvertElevation + headField.GetDoubleValue(i);
                        double flow = flowField.GetDoubleValue(i);

                        vortexValveStucture.HeadFlowTable.Add(head, flow);
                    }

                    // 
                    // Now see if we need to add a zero discharge point at the valve invert
                    //
                    if ( vortexValveStucture.HeadFlowTable[0].X > vortexValveStucture.InvertElevation )
                    {
                        vortexValveStucture.HeadFlowTable.Insert( 0, new Point(vortexValveStucture.InvertElevation, 0.0) );
                    }

                    //
                    // Add a zero discharge point to the depth flow table at the minimum headwater but only if they don't already coincide.
                    //
                    if ( vortexValveStucture.HeadFlowTable[0].X > minHW )
                    {
                        vortexValveStucture.HeadFlowTable.Insert( 0, new Point(minHW, 0.0) );
                    }
                }         
            }
            else
            {
                // Missing valve selection is reported, yet the structure is still returned with an
                // empty head-flow table.
                AddUserNotification( eSourceMethod.PreCalculation, NotificationLevel.Error,
                    "VortexValveNotSelectedForCompositeOutletStructure",
                    "PreCalculationSource",
                    OwnerID,
                    -1,
                    vortexValveStucture.OutletID );
            }

            if ( !IsValidating )
            {
                ValidateStructure( vortexValveStucture );
                ValidateOutletStructureIDs( vortexValveStucture, structureDOFlm );
            }
            return vortexValveStucture;
        }

        protected override IOutletStructure NewOutletStructure()
        {
            return new VortexValveStructure( OwnerID, ID, Tag );
        }

        /// <summary>
        /// Validates the data loaded in the base class object.
        /// </summary>
        /// <param name="outletStructure"></param>
        protected override void ValidateStructure( IOutletStructure outletStructure )
        {
        }
        #endregion access methods
    }
}
