using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    /// <summary>
    /// Turns simple pump status controls into on/off elevations for each pump operational
    /// alternative, and adds a remark for the user when any elevations are written.
    /// </summary>
    public class ZendadexPumpUpdater : SchemaUpdaterBase
    {
        #region Constructors (1) 

        public ZendadexPumpUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( new SchemaVersion(8,10,0,0), dataSetType, progressIndicator )
        { }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (1) 

        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
            //Because the new UI for Ixsalio will automatically create a control when any other field is created, we need to make sure the Operational On Off elevations are off
            SchemaUpdateHelper.SetValueForField( dataSet, "Operational_IgnoreOnOffElevations", AlternativeType.OperationalAlternative, DomainElementType.PumpElementManager, true );

            // This runs after the ignore flag is set to true, so the elevations written below stay
            // inactive until the user turns them on.
            PumpOperationalMap pumpOperationalMap = new PumpOperationalMap( dataSet );
            pumpOperationalMap.MapControls();
            if( pumpOperationalMap.OnOffsGenerated )
            {
                // The notification is added only when at least one alternative received
                // elevations.
                IUserNotification notification = new StandardUserNotification( -1, NotificationLevel.Information, "NanjingToZendadexOnOffGenerated", "SchemaUpdate" );
                Notifications.Add( notification );
            }
        }

        // Public Methods (1) 

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
        }

        #endregion Methods 
    }
}
