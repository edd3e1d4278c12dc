/*
 * Builds the update path for NanjingII data by registering thirteen updaters in a fixed order. The
 * link and engine updaters also receive the Ixsalio data source. The shared catch basin, gutter
 * link, irregular channel, cross section and catchment updaters use the schema versions given
 * here. PangeaToNanjingIIEngineUpdater follows, then the extreme flow factor, global data, pump,
 * viscosity hydrologic time step and pressure method updaters.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared;
using Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.NanjingII
{
    public class NanjingIIUpdatePath : SchemaUpdatePath
    {
        IxsalioDataSource _IxsalioDataSource;
        /// <summary>
        /// The data source is stored so InitializeSchemaUpdaters can pass it to the two updaters
        /// that take it.
        /// </summary>
        public NanjingIIUpdatePath(SchemaVersion currentVersion, IxsalioDataSource dataSource)
            : base(currentVersion)
        {
            _IxsalioDataSource = dataSource;
        }
        public override void InitializeSchemaUpdaters()
        {
            AddSchemaUpdater(new NanjingIILinkUpdater(DataSetType, ProgressIndicator, _IxsalioDataSource));
            AddSchemaUpdater(new NanjingIIEngineUpdater(DataSetType, ProgressIndicator, _IxsalioDataSource));
            AddSchemaUpdater(new SharedCatchBasinUpdater(new SchemaVersion(2,5,0,92), new SchemaVersion(8,10,0,42), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SharedGutterLinkUpdater(new SchemaVersion(8,10,0, 96), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SharedIrregularChannelUpdater(new SchemaVersion(2, 4, 0, 42), new SchemaVersion(8, 10, 0, 43), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SharedCrossSectionUpdater(new SchemaVersion(8, 10, 0, 101), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new PangeaToNanjingIIEngineUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new ExtremeFlowFactorUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new NanjingIIGlobalDataUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new SharedCatchmentUpdater(new SchemaVersion(0, 0, 0, 0), new SchemaVersion(8,11,3, 33), DataSetType, ProgressIndicator));
            AddSchemaUpdater(new NanjingIIPumpUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(new ViscosityHydroTimeStepCalcOptionUpdater(DataSetType, ProgressIndicator));
            AddSchemaUpdater(GetPressureMethodUpdater());
        }

        private PressureMethodUpdater GetPressureMethodUpdater()
        {
            return new PressureMethodUpdater(new SchemaVersion(8, 10, 0, 0), new SchemaVersion(8, 11, 3, 145), DataSetType, ProgressIndicator);
        }
    }
}
