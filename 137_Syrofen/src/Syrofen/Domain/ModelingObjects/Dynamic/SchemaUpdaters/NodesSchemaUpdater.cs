/*
 * Moves node-related data to schema version 2.4.0.7. Maps are built inside the pre-update rather
 * than the constructor because their alternators take the data set being updated. Most maps get a
 * fresh list from GetInflowAlternators, while the wet well map gets GetFlowAlternators. The
 * pre-update runs the map pre steps, deletes fields, and renames alternative types 9 and 6 with
 * new IDs 13 and 21. The post-update first derives type 40 alternatives from type 4 ones and gives
 * the resulting ID map to three maps. It then runs the map post steps and the wet well levels.
 */
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class NodesSchemaUpdater : SchemaUpdaterBase
    {
        private IDomainDataSet _PreNanjingDataSet; 
        private ConduitHeadlossMap _ConduitHeadlossMap;
        private WetWellMap _WetWellMap;
        private ManholeMap _ManholeMap;
        private CatchBasinMap _CatchBasinMap;
        public NodesSchemaUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base(new SchemaVersion(2, 4, 0, 7), dataSetType, progressIndicator)
        {
            _PreNanjingDataSet = preNanjingDataSet;
        }

        #region Required by the base class

        /// <summary>
        /// By default returns the same single inflow alternator list as GetInflowAlternators; a
        /// subclass can override it to give the wet well map a different list.
        /// </summary>
        protected virtual List<DynamicAlternator> GetFlowAlternators(IDomainDataSet dataSet)
        {
            //Return the old inflow alternators for use on wet well, original base alternator
            return GetInflowAlternators(dataSet);
        }
        /// <summary>
        /// Builds a new list on each call holding one non-cached alternator over the given data
        /// set, with arguments 9 and 13, the label "Node Inflow" and the second data set, so each
        /// map gets its own alternator instance.
        /// </summary>
        protected virtual List<DynamicAlternator> GetInflowAlternators(IDomainDataSet dataSet)
        {
            DynamicAlternator inflowAlternator = new DynamicAlternatorNonCached(dataSet, 9,
                13, ProgressIndicator, "Node Inflow", _PreNanjingDataSet);
            
            inflowAlternator.AddFieldMap(new InflowListMap());
            inflowAlternator.AddFieldMap("InflowHydrographList");

            List<DynamicAlternator> inflowAlternators = new List<DynamicAlternator>();
            inflowAlternators.Add(inflowAlternator);

            return inflowAlternators;
        }

        /// <summary>
        /// Four of the maps are also kept in fields because ApplyHeadlossDataToMaps and
        /// RunPostUpdate call them directly; RunPostUpdate without a prior RunPreUpdate would find
        /// those fields null.
        /// </summary>
        protected virtual void InitializeMaps(IDomainDataSet dataSet)
        {
            _CatchBasinMap = new CatchBasinMap(DataSetType, GetInflowAlternators(dataSet), ProgressIndicator, _PreNanjingDataSet);
            AddDomainElementMap(_CatchBasinMap);
            AddDomainElementMap(new OutfallMap(DataSetType, GetInflowAlternators(dataSet), ProgressIndicator, _PreNanjingDataSet));

            _WetWellMap = new WetWellMap(DataSetType, GetFlowAlternators(dataSet), ProgressIndicator);
            AddDomainElementMap(_WetWellMap);
            _ManholeMap = new ManholeMap(DataSetType, GetInflowAlternators(dataSet), ProgressIndicator, _PreNanjingDataSet);
            AddDomainElementMap(_ManholeMap);
            
            AddDomainElementMap(new CrossSectionMap(DataSetType, GetInflowAlternators(dataSet), ProgressIndicator));
            AddDomainElementMap(new PondMap(DataSetType, GetInflowAlternators(dataSet), ProgressIndicator));
            
            AddDomainElementMap(new CatchmentInfiltrationAndInflowMap(DataSetType, GetInflowAlternators(dataSet), ProgressIndicator));

            _ConduitHeadlossMap = new ConduitHeadlossMap(DataSetType, ProgressIndicator);
            AddDomainElementMap(_ConduitHeadlossMap);
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // The maps must exist before RunDomainMapsPreUpdates below.
            InitializeMaps(dataSet);
            
            //Side Step the setting of the istance type
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = true;
            RunDomainMapsPreUpdates(dataSet);
            DeleteFields();
            // Type 9 is renamed to InfiltrationAndInflow with ID 13 only after DeleteFields, which
            // still looks the type up as 9.
            IAlternativeType infiltrationAndInflow = DataSetType.AlternativeType(9);
            ((IElementTypeUpdatable)infiltrationAndInflow).SetName("InfiltrationAndInflow");
            ((IElementTypeUpdatable)infiltrationAndInflow).SetId(13);

            // The same variable is reused for type 6, which becomes InitialSettings with ID 21.
            infiltrationAndInflow = DataSetType.AlternativeType(6);
            ((IElementTypeUpdatable)infiltrationAndInflow).SetName("InitialSettings");
            ((IElementTypeUpdatable)infiltrationAndInflow).SetId(21);
            
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = false;
        }

        /// <summary>
        /// Runs while IsSchemaUpdating is set; the type 9 deletions rely on that type still having
        /// ID 9.
        /// </summary>
        protected virtual void DeleteFields()
        {
            // Cross Section Delete fields
            DeleteFieldType((AlternativeType)4, "StructureShapeType");
            
            // Cross Sction Cumulative HDPCSA Fields
            // Don't delete the HDPCSAGrpCount - We need it.
            DeleteFieldType((AlternativeType)4, "HeadlossMethodType");

            //Outfall Cumulative Delete fields
            DeleteFieldType((AlternativeType)4, "Physical_InvertElevation");
            DeleteFieldType((AlternativeType)4, "Physical_SetRimToGroundElevation");
            DeleteFieldType((AlternativeType)4, "Physical_RimElevation");

            // Catchment Infiltration and Inflow Delete fields
            DeleteFieldType((AlternativeType)4, "SurfaceConstantAreaType_SurfaceConstantArea");
            DeleteFieldType((AlternativeType)4, "SurfaceDepthAreaList");
            DeleteFieldType((AlternativeType)4, "SurfaceDepthAreaListCount");
            DeleteFieldType((AlternativeType)4, "SurfaceStorageType");

            //Inflow List
            DeleteFieldType(9, "InflowList");
            DeleteFieldType(9, "InflowListCount");
            DeleteFieldType(9, "InflowHydrographList");
            DeleteFieldType(9, "InflowHydrographListCount");

            // Wet Well Delete fields
            DeleteFieldType((AlternativeType)4, "WetWellDepthAreaCurve");
            DeleteFieldType((AlternativeType)4, "WetWellConstantAreaType_WetWellArea");
            DeleteFieldType((AlternativeType)4, "WetWellVolumeFunctionType_WetWellCoefficient");
            DeleteFieldType((AlternativeType)4, "WetWellVolumeFunctionType_WetWellConstant");
            DeleteFieldType((AlternativeType)4, "WetWellVolumeFunctionType_WetWellExponent");
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // Headloss alternatives are built and handed to the maps first, so the maps hold the
            // ID map when their post steps run.
            EstablishHeadlossData(dataSet);
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = true;
            RunDomainMapsPostUpdates(dataSet);
            // Runs after every map post step and while the flag is still set.
            _WetWellMap.EstablishInitialLevels(dataSet);
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = false;

        }
        protected void EstablishHeadlossData(IDomainDataSet dataSet)
        {
            // The dictionary from ConstructHeadlossAlternatives is passed unchanged to the three
            // maps.
            IDictionary<int, int> idsNewOldIndex = ConstructHeadlossAlternatives(dataSet);
            ApplyHeadlossDataToMaps(idsNewOldIndex);
        }


        /// <summary>
        /// Set the domain elements to the new HeadlossAlternative.
        /// </summary>
        /// <param name="physToHeadlossMap">dictionary of physical alternative ids to headloss alternative ids.</param>
        protected virtual void ApplyHeadlossDataToMaps(IDictionary<int, int> physToHeadlossMap)
        {
            _ManholeMap.SetPhysToHeadlossAlternativeMap(physToHeadlossMap);
            _CatchBasinMap.SetPhysToHeadlossAlternativeMap(physToHeadlossMap);
            _ConduitHeadlossMap.SetPhysToHeadlossAlternativeMap(physToHeadlossMap);
        }

        /// <summary>
        /// If the type 40 manager holds more than one ID, deletes the one at index 0; with zero or
        /// one ID nothing is removed.
        /// </summary>
        private void DeleteBaseHeadlossAlternative(IDomainDataSet dataSet)
        {

            IAlternativeManager headlossManager = dataSet.AlternativeManager(40);
            HmIDCollection headlossIDs = headlossManager.ElementIDs();
            if (headlossIDs.Count > 1)
            {
                // The first one is the base.
                int id = headlossIDs[0];
                headlossManager.Delete(id);
            }
        }

        /// <summary>
        /// Builds type 40 alternatives from the type 4 alternatives with the label "Headloss", then
        /// passes the resulting ID map and dataSet.ScenarioManager to
        /// ApplyAlternativesForAlternatives before returning the map.
        /// </summary>
        private IDictionary<int, int> ConstructHeadlossAlternatives(IDomainDataSet dataSet)
        {
            IList<int> idsOldToNot;
            IDictionary<int, int> idsNewOldIndex = Support.SchemaUpdateHelper.BuildAlternativesFromSourceAlternatives(dataSet, (AlternativeType)4, 
                (AlternativeType)40, "Headloss", out idsOldToNot);

            #region Apply the alternatives for alternatives.
            
            Support.SchemaUpdateHelper.ApplyAlternativesForAlternatives(
            (AlternativeType)4,
            (AlternativeType)40,
            idsNewOldIndex,
            dataSet.ScenarioManager
            );

            #endregion

            return idsNewOldIndex;
        }

        #endregion

        #region Privates and Protected
        /// <summary>
        /// Exposes the second data set to subclasses.
        /// </summary>
        protected IDomainDataSet PreNanjingDataSet
        {
            get { return _PreNanjingDataSet; }
        }
        #endregion
    }
}
