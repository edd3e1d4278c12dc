/*
 * Builds an elevation–discharge curve element for one boundary and loads its rows from the engine
 * input. When the owner is a domain element, the rows come from the outfall boundary-condition
 * curve table; for any other owner they come from the composite outlet structure's curve table.
 * Working units are set to feet and cubic feet per second before any value is read. An empty table
 * or out-of-order elevations raise error notifications, but loading still goes on and the element
 * is returned. Validation reruns the same load, so checking and loading report the same errors.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.Channels
{
    /// <summary>
    /// This is the class from which EQ channel data are loaded.
    /// </summary>
    public class EQChannelDataLoader : HHDomainElementLoaderBase
    {
        #region constructors
        /// <summary>
        /// Create objects of type EQChannelDataLoader.
        /// </summary>
        /// <param name="ownerId"></param>
        /// <param name="id"></param>
        /// <param name="domainDataSet"></param>
        /// <param name="engineInput"></param>
        /// <param name="dataLoaderCache"></param>
        public EQChannelDataLoader( int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache )
            : base( ownerId, id, domainDataSet, engineInput, dataLoaderCache )
        {
        }
        #endregion constructors

        #region access methods
        /// <summary>
        /// Get the calculation type.
        /// </summary>
        /// <returns></returns>
        public override CalculationType GetCalculationType()
        {
            // Matches the type that IncrementCalculationCount counts, so the reported and counted
            // types stay in step.
            return CalculationType.Channel;
        }

        /// <summary>
        /// Increment the EQ calculation count.
        /// </summary>
        /// <param name="configuration"></param>
        public override void IncrementCalculationCount( ICalculationTypeConfiguration configuration )
        {
            configuration.IncrementCountFor( CalculationType.Channel );
        }

        /// <summary>
        /// Load the data. Specific to EQ channels since this is usually used with a boundary condition element.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override IHHElement ReadDataImpl( params object[] args )
        {
            // The new element takes the owner and ID of this loader, and its label comes from the
            // base loader.
            IChannelEQ eqChannel = new EQChannel( OwnerID, ID );
            eqChannel.Label = Label;

            ICollectionFieldListManager cflm = null;
            string label = string.Empty;

            // Only the owner's modeling element type picks which of the two curve tables is read.
            if ( DomainDataSet.ModelingElementType( OwnerID ) == ModelingElementType.DomainElement )
            {
                // The direct cast throws InvalidCastException if the returned value is not a
                // collection field list manager.
                cflm = (ICollectionFieldListManager)EngineInput.GetDomainElementValue(
                    "BoundaryCondition",
                    "Outfall",
                    "BoundaryElevationFlowCurve",
                    ID );
                // The localized label is lowercased later and used only as a message argument.
                label = TextManager.Current["BoundaryElevationFlowCurve"];
            }
            else // Structure requiring an EQ channel, except for weirs.
            {
                // Here the ID keys the composite outlet structure's curve table, not an outfall
                // table.
                cflm = (ICollectionFieldListManager)EngineInput.GetSupportElementValue(
                    "CompositeOutletStructure",
                    "BoundaryElevationFlowCurve",
                    ID );
                label = TextManager.Current["BoundaryElevationFlowCurve"];
            }

            IUnitizedField elevation = null;
            IUnitizedField discharge = null;

            elevation = cflm.Field("BoundaryElevationFlowCurve_Elevation") as IUnitizedField;
            discharge = cflm.Field("BoundaryElevationFlowCurve_Flow") as IUnitizedField;

            // Set before the loop below reads values, so the elevations and flows are read in
            // these working units.
            elevation.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            discharge.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // There is no early return; with zero rows the loop adds nothing and an empty curve is
            // returned along with the error.
            if ( cflm.Count == 0 )
            {
                AddUserNotification( eSourceMethod.Validation, NotificationLevel.Error,
                    "TableNoItems",
                    "PreCalculationSource",
                    ID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { eTableDefinition.BoundaryConditionElevationFlowCurve, label.ToLower() },
                    new Unit[] { Unit.None, Unit.None },
                    new string[2],
                    -1 );
            }

            // Make sure they are not decreasing.
            if ( !CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder( cflm, elevation, null ) )
            {
                // Rows are still loaded in their stored order after this error. For example,
                // elevations 100 then 99 would be reported here, yet both points are still added.
                AddUserNotification( eSourceMethod.Validation, NotificationLevel.Error,
                    "ChannelElevFlowOrderInvalid",
                    "PreCalculationSource",
                    ID,
                    DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { label.ToLower(), elevation.Label.ToLower(), discharge.Label.ToLower() },
                    new Unit[] { Unit.None, Unit.None, Unit.None },
                    new string[3],
                    -1 );
            }

            // Load all of the EQ curve elements.
            for ( int i = 0; i < cflm.Count; ++i )
            {
                // Both fields use the same row index i, so each elevation is paired with the flow
                // in the same row.
                double e = elevation.GetDoubleValue( i );
                double q = discharge.GetDoubleValue( i );
                eqChannel.EQCollection.Add( e, q );
            }

            // Returned whether or not errors were raised; callers find problems through the
            // notifications.
            return eqChannel;
        }

        /// <summary>
        /// Load just to validate.
        /// </summary>
        protected override void ValidateImpl( bool isComputing )
        {
            // The loaded element is discarded; only the notifications raised while loading serve
            // as the validation result.
            ReadData();
        }
        #endregion access methods
    }
}
