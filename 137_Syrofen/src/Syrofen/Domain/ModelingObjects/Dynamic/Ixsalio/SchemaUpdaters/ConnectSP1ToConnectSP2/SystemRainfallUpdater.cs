/*
 * Turns a per-element yes/no climate adjustment flag in the rainfall-runoff alternative into a
 * climate adjustment type. RunPreUpdate records each element's
 * "RainfallRunoff_ApplyClimateAdjustments" value in _ApplyMonthData. RunPostUpdate needs that map
 * filled first, and then sets "ClimateAdjustmentType" to monthly for every element recorded as
 * true.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.ConnectSP1ToConnectSP2
{
    public class SystemRainfallUpdater : SchemaUpdaterBase
    {
        /// <summary>
        /// Keyed by element ID and filled only by RunPreUpdate, so RunPostUpdate on a fresh
        /// instance changes nothing.
        /// </summary>
        Dictionary<int, bool> _ApplyMonthData = new Dictionary<int, bool>();

        public SystemRainfallUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( new SchemaVersion( 8, 11, 6, 28 ), new SchemaVersion( 10, 2, 0, 7 ),
                    dataSetType, progressIndicator )
        { }

        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
            HmIDCollection IDs = dataSet.AlternativeManager( (int)AlternativeType.RainfallRunoffAlternative ).ElementIDs();
            IEditField adjustmentField = dataSet.FieldManager.SystemRecordField( "ClimateAdjustmentType", (int)AlternativeType.RainfallRunoffAlternative ) as IEditField;
            foreach ( int id in IDs )
            {
                // Elements missing from the map, or recorded as false, keep whatever adjustment
                // type they already have.
                if (_ApplyMonthData.ContainsKey(id) && _ApplyMonthData[ id ] )
                    adjustmentField.SetValue( id, (int)ClimateAdjustmentTypeEnum.MonthlyClimateAdjustment );
            }
        }

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            IField applyMonthlyAdjField = dataSet.FieldManager.SystemRecordField( "RainfallRunoff_ApplyClimateAdjustments", (int)AlternativeType.RainfallRunoffAlternative );
            HmIDCollection IDs = dataSet.AlternativeManager( (int)AlternativeType.RainfallRunoffAlternative ).ElementIDs();
            foreach ( int id in IDs )
            {
                // Dictionary.Add throws if an ID is already present, so a repeated ID, or a second
                // RunPreUpdate on the same instance, fails. The value is unboxed as bool.
                _ApplyMonthData.Add( id, (bool)applyMonthlyAdjField.GetValue( id ) );
            }
        }
    }
}
