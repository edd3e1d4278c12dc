/*
 * Computes link slope and length from the physical, geometry and topology alternatives of a
 * scenario. GetSlope resolves the three alternative IDs from the scenario, reads the upstream and
 * downstream inverts, gets the unified length, and divides. GetUnifiedLength chooses between the
 * user-defined length and the scaled geometry length, then snaps the result to the data set's
 * round-to-nearest value. Virtual hooks for reversal, user-defined length and inverts let
 * subclasses replace each step. The physical fields are registered on the element type that
 * DerivedEngineLibrary reports for this data set.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormDerivedEngine.Support
{
    public abstract class LinkHelper: DomainElementHelper
    {
        public LinkHelper( IDomainDataSet domainDataSet ) : base( domainDataSet )
        {
        }

        public virtual double GetSlope( int elementID, int scenarioID )
        {
            IScenario scenario = ( IScenario )DomainDataSet.ScenarioManager.Element( scenarioID );
            int topologyAlternativeID = scenario.AlternativeID( ( int )AlternativeType.HMIDataSetTopologyAlternative );
            int physicalAlternativeID = scenario.AlternativeID( ( int )AlternativeType.PhysicalAlternative );
            int geometryAlternativeID = scenario.AlternativeID( ( int )AlternativeType.HmiDataSetGeometryAlternative );

            double startInvert = 0;
            double stopInvert = 0;
            GetBoundingInverts( elementID, physicalAlternativeID, topologyAlternativeID, out startInvert, out stopInvert );

            double length = GetUnifiedLength( elementID, geometryAlternativeID, physicalAlternativeID, topologyAlternativeID );

            // A length within 1E-9 of zero returns NaN instead of being divided by.
            if( MathLibrary.EqualsWithinAbsoluteTolerance( length, 0.0, 1E-9 ) )
            {
                return double.NaN;
            }

            // Example: inverts of 100 and 98 over a length of 200 give 2 / 200 = 0.01. An override
            // of IsReversed that returns -1 gives -0.01.
            return IsReversed( elementID ) * ( startInvert - stopInvert ) / length;
        }

        public virtual double GetUnifiedLength( int elementID, int geometryAlternativeID, int physicalAlternativeID,
            int topologyAlternativeID )
        {
            double length = 0;
            if( IsUserDefinedLength( elementID , physicalAlternativeID ) )
            {
                // Unboxing requires the stored value to be exactly a double; any other boxed type
                // throws InvalidCastException.
                length = ( double )GetValue( elementID , "Physical_UserDefinedLength" , physicalAlternativeID );
            }
            else
            {
                length = ( double )GetValue( elementID , "HMIGeometryScaledLength" , geometryAlternativeID );
            }

            // The rounding value is read with feet as its working unit, keyed by the data set ID.
            RoundToNearestField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double roundingFactor = RoundToNearestField.GetDoubleValue( DomainDataSet.Id );

            // A rounding value of zero returns the raw length, which also keeps the division below
            // from dividing by zero.
            if( roundingFactor == 0 )
            {
                return length;
            }

            double rawDivisionFactor = length/roundingFactor;
            // Convert.ToInt32 rounds halves to the even integer and throws OverflowException
            // outside the int range. Example: a length of 123.4 with factor 5 gives 24.68, which
            // rounds to 25 and returns 125. A length of 12.5 with factor 5 gives 2.5, which rounds
            // to 2 and returns 10.
            int roundedDivisionFactor = Convert.ToInt32( rawDivisionFactor );
            return roundedDivisionFactor*roundingFactor;
        }

        protected virtual int IsReversed( int elementID )
        {
            // Sign multiplier for the slope. The base returns 1, which keeps the start invert
            // minus the stop invert.
            return 1;
        }

        protected virtual bool IsUserDefinedLength( int elementID , int physicalAlternativeID )
        {
            return ( bool )GetValue( elementID , "Physical_IsUserDefinedLength" , physicalAlternativeID );
        }

        protected override void InitializeFields()
        {
            AddField( "HMITopologyStartNodeID" , AlternativeType.HMIDataSetTopologyAlternative , DomainElementType.ConduitElementManager );
            AddField( "HMITopologyStopNodeID" , AlternativeType.HMIDataSetTopologyAlternative , DomainElementType.ConduitElementManager );
            AddField( "HMIGeometryScaledLength" , AlternativeType.HmiDataSetGeometryAlternative , DomainElementType.ConduitElementManager );
            AddField( "HMIGeometry" , AlternativeType.HmiDataSetGeometryAlternative , DomainElementType.ConduitElementManager );

            // The base link element type is read first, and the field manager's UseStandardField
            // flag is switched off next. Both happen before the four physical fields below are
            // looked up. The cast requires the field manager to be a MontanaFieldManager; any
            // other type makes it throw.
            DomainElementType baseLinkElementType = DerivedEngineLibrary.Instance( DomainDataSet ).BaseLinkElementType;
            ( ( Syrofen.Domain.ModelingObjects.Montana.MontanaFieldManager )DomainDataSet.FieldManager ).UseStandardField = false;

            AddField( "Physical_UpstreamInvert" , AlternativeType.PhysicalAlternative , baseLinkElementType );
            AddField( "Physical_DownstreamInvert" , AlternativeType.PhysicalAlternative , baseLinkElementType );
            AddField( "Physical_IsUserDefinedLength" , AlternativeType.PhysicalAlternative , baseLinkElementType );
            AddField( "Physical_UserDefinedLength" , AlternativeType.PhysicalAlternative , baseLinkElementType );

            m_fieldRoundingValueField =
                DomainDataSet.FieldManager.DomainDataSetField( "HmRoundToNearest" ) as IUnitizedField;
        }

        protected virtual void GetBoundingInverts( int elementID , int physicalAlternativeID , int topologyAlternativeID ,
            out double startInvert , out double stopInvert )
        {
            startInvert = ( double )GetValue( elementID , "Physical_UpstreamInvert" , physicalAlternativeID );
            stopInvert = ( double )GetValue( elementID , "Physical_DownstreamInvert" , physicalAlternativeID );
        }

        private IUnitizedField RoundToNearestField
        {
            get
            {
                return m_fieldRoundingValueField;
            }
        }

        private IUnitizedField m_fieldRoundingValueField;
    }
}
