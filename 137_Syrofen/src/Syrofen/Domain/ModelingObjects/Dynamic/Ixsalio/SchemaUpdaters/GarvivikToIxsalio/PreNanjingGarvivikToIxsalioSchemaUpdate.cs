/*
 * Drives a schema update path whose post-update phase runs a fixed sequence of element updaters,
 * each only when the current schema version is below that updater's MaxVersion, before the base
 * path's own post-update. InitializeSchemaUpdaters registers five more updaters with the base
 * path, three of them built with explicit version bounds. The constructor only stores the
 * pre-update data set, data connection and data source behind private read-only properties. Pump
 * and profile updates are coupled: the profile updater receives the pump updater's ID maps when
 * the pump updater has run.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.GarvivikToIxsalio;
using Syrofen.Support.User;


namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.GarvivikToIxsalio
{
   public class PreNanjingGarvivikToIxsalioSchemaUpdate : SchemaUpdatePath
   {
      public PreNanjingGarvivikToIxsalioSchemaUpdate(SchemaVersion currentVersion, IDomainDataSet preNangjingDataSet,
                                                    IDataConnection dataConnection, DynamicDataSource dataSource)
         : base(currentVersion)
      {
         _dataConnection = dataConnection;
         _PreNanjingDataSet = preNangjingDataSet;
         _DataSource = dataSource;
      }

      private IDomainDataSet PreNanjingDataSet
      {
         get { return _PreNanjingDataSet; }
      }

      private IDataConnection DataConnection
      {
         get { return _dataConnection; }
      }

      private DynamicDataSource DataSource
      {
         get { return _DataSource; }
      }

      /// <summary>
      /// Each guard compares against that updater's own MaxVersion, so a data set already at or
      /// past it skips the step; for example a data set at exactly nodeSchemaUpdater.MaxVersion
      /// does not run the node update. The conduit and catalog conduit updates share one guard,
      /// keyed on the conduit updater's version.
      /// </summary>
      public override void RunPostUpdate(IDomainDataSet dataSet)
      {
         if (CurrentSchemaVersion < nanjingConduitUpdater.MaxVersion)
         {
            nanjingConduitUpdater.RunPostUpdate(dataSet);
            nanjingCatalogConduitUpdater.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < nodeSchemaUpdater.MaxVersion)
         {
            nodeSchemaUpdater.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < pumpDefSchemaUpdater.MaxVersion)
         {
            pumpDefSchemaUpdater.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < catchmentSchemaUpdater.MaxVersion)
         {
            catchmentSchemaUpdater.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < rainfallSchemaUpdate.MaxVersion)
         {
            rainfallSchemaUpdate.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < pondOutletSchemaUpdate.MaxVersion)
         {
            pondOutletSchemaUpdate.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < conduitControlStructureUpdate.MaxVersion)
         {
            conduitControlStructureUpdate.RunPostUpdate(dataSet);
         }

         // The pump update runs before the profile update so its ID maps exist by the time the
         // profile step asks for them.
         if (CurrentSchemaVersion < pumpUpdate.MaxVersion)
         {
            pumpUpdate.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < profileSchemaUpdate.MaxVersion)
         {
            // If the pump update did not run, the profile update still runs but SetMaps is never
            // called on it.
            if (pumpUpdate.HasBeenRun)
            {
               profileSchemaUpdate.SetMaps(pumpUpdate.OldPumpIDToNewPumpIDMap, pumpUpdate.NewPumpIDToConnectivityObject);
            }
            profileSchemaUpdate.RunPostUpdate(dataSet);
         }

         if (CurrentSchemaVersion < swmmCalcOptionsUpdate.MaxVersion)
         {
            swmmCalcOptionsUpdate.RunPostUpdate(dataSet);
         }


         // The base path's post-update runs last, after every guarded element updater above.
         base.RunPostUpdate(dataSet);
      }

      public override void InitializeSchemaUpdaters()
      {
         AddSchemaUpdater(new GarvivikMissingSupportElementUpdater(DataSetType, ProgressIndicator));
         AddSchemaUpdater(new GarvivikEngineUpdater(DataSetType, ProgressIndicator));
         AddSchemaUpdater(new SharedCatchmentUpdater(new SchemaVersion(0, 0, 0, 0), new SchemaVersion(8, 10, 0, 0), DataSetType, ProgressIndicator));
         AddSchemaUpdater(new SharedCrossSectionUpdater(new SchemaVersion(8, 10, 0, 0), DataSetType, ProgressIndicator));
         AddSchemaUpdater(new SharedGutterLinkUpdater(new SchemaVersion(8, 10, 0, 0), DataSetType, ProgressIndicator));
      }


      private IDomainDataSet _PreNanjingDataSet;
      private IDataConnection _dataConnection;
      private DynamicDataSource _DataSource;

      private SWMMCalcOptionsSchemaUpdate swmmCalcOptionsUpdate;
      private ConduitControlStructureSchemaUpdate conduitControlStructureUpdate;
      private PondOutletSchemaUpdate pondOutletSchemaUpdate;
      private ProfileSchemaUpdate profileSchemaUpdate;
      private CatalogConduitSchemaUpdate2300 nanjingCatalogConduitUpdater;
      private ConduitSchemaUpdate2404 nanjingConduitUpdater;
      private NodesSchemaUpdater nodeSchemaUpdater;
      private PumpDefinitionSchemaUpdate pumpDefSchemaUpdater;
      private CatchmentsSchemaUpdate catchmentSchemaUpdater;
      private RainfallSchemaUpdate rainfallSchemaUpdate;
      private PumpToStandardPumpUpdate pumpUpdate;
   }
}
