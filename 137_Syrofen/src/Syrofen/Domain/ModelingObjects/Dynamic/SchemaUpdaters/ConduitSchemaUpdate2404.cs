#region Using Directives

using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class ConduitSchemaUpdate2404 : SchemaUpdaterBase
    {
        public ConduitSchemaUpdate2404(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet preNanjingDataSet)
            : base(new SchemaVersion(2, 4, 0, 5), dataSetType, progressIndicator)
        {
            // Stored before InitializeMaps, which passes it to ConduitMap.
            _PreNanjingDataSet = preNanjingDataSet;

            InitializeMaps();
        }

        #region Privates and Protected
        private IDomainDataSet _PreNanjingDataSet;
        private ConduitMap _ConduitMap;
        /// <summary>
        /// Assigned only by PurgeInvalidControlStructures during the post-update and null before
        /// that.
        /// </summary>
        private Hashset _ValidConduitControls;

        protected IDomainDataSet PreNanjingDataSet
        {
            get { return _PreNanjingDataSet; }
        }

        /// <summary>
        /// Virtual and called from the constructor, so an override runs before a subclass's own
        /// constructor body; it must assign _ConduitMap, which the post-update dereferences.
        /// </summary>
        protected virtual void InitializeMaps()
        {
            _ConduitMap = new ConduitMap(DataSetType, ProgressIndicator, _PreNanjingDataSet);
            // Kept in a field as well as registered, because the post-update calls
            // SetValidControlStructureIDs on it directly.
            AddDomainElementMap(_ConduitMap);
            AddDomainElementMap(new GutterMap(DataSetType, ProgressIndicator));
            AddDomainElementMap(new ChannelMap(DataSetType, ProgressIndicator));
        }
        #endregion

        #region IDomainDataSetSchemaUpdater Members

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            //Side Step the setting of the istance type
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = true;
            // The FieldManager must be a GarvivikFieldManager or the cast throws; the flag covers
            // only the maps' pre steps and is cleared before the deletions.
            RunDomainMapsPreUpdates(dataSet);
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = false;
            // Deletion follows the maps' pre steps, so the fields still exist while the maps run.
            DeleteFields();
        }

        /// <summary>
        /// Virtual so a subclass can change which fields are removed; every call names a field of
        /// alternative type 4.
        /// </summary>
        protected virtual void DeleteFields()
        {
            DeleteFieldType((AlternativeType)4, "Physical_IsUserDefinedLength");
            DeleteFieldType((AlternativeType)4, "Physical_UserDefinedLength");
            DeleteFieldType((AlternativeType)4, "Physical_SetInvertToUpstream");
            DeleteFieldType((AlternativeType)4, "Physical_LinkUpstreamInvert");
            DeleteFieldType((AlternativeType)4, "Physical_SetInvertToDownstream");
            DeleteFieldType((AlternativeType)4, "Physical_LinkDownstreamInvert");
            DeleteFieldType((AlternativeType)4, "Physical_PercentConduitCapacity");
            DeleteFieldType((AlternativeType)4, "ConduitNumberOfBarrels");
            DeleteFieldType((AlternativeType)4, "GenericConduitType_LeftBankStation");
            DeleteFieldType((AlternativeType)4, "GenericConduitType_RightBankStation"); 
            DeleteFieldType((AlternativeType)4, "GenericConduitType_StationsModifier");
            DeleteFieldType((AlternativeType)4, "GenericConduitType_ElevationsModifier");
            DeleteFieldType((AlternativeType)4, "GenericConduitCurve");
            DeleteFieldType((AlternativeType)4, "GenericConduitCurveCount");

            DeleteFieldType((AlternativeType)4, "TrapezoidalConduitType_TrapBaseWidth");
            DeleteFieldType((AlternativeType)4, "TrapezoidalConduitType_TrapDepth");
            DeleteFieldType((AlternativeType)4, "TrapezoidalConduitType_TrapLeftSideSlope");
            DeleteFieldType((AlternativeType)4, "TrapezoidalConduitType_TrapRightSideSlope");
            DeleteFieldType((AlternativeType)4, "CircularConduitType_CircularDiameter");
            DeleteFieldType((AlternativeType)4, "CircularConduitType_CircularFillDepth");
            DeleteFieldType((AlternativeType)4, "PipeCatalogConduitType_CatalogPipe");

            DeleteFieldType((AlternativeType)4, "RectRoundChannelType_RectBottomRadius");
            DeleteFieldType((AlternativeType)4, "RectTriangleChannelType_RectTriangleTriangleHeight");
            DeleteFieldType((AlternativeType)4, "PowerChannelType_PowerExponenet");
            DeleteFieldType((AlternativeType)4, "ElevationWidthCurve");
            DeleteFieldType((AlternativeType)4, "ElevationWidthCurveCount");
            DeleteFieldType((AlternativeType)4, "ConduitShape");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_SingleNType_ConduitPhysical_ManningsN");
            
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_ManningsNDepthList");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_ManningsNDepthListCount");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_ManningsNFlowList");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_ManningsNFlowListCount");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_BankChannelType_ConduitPhysical_LeftMannN");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_BankChannelType_ConduitPhysical_RightMannN");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_BankChannelType_ConduitPhysical_ChanMannsN");
            DeleteFieldType((AlternativeType)4, "ConduitPhysical_RoughnessType");
            DeleteFieldType((AlternativeType)4, "IrregularChannelCollection");
            DeleteFieldType((AlternativeType)4, "IrregularChannelCollectionCount");

            DeleteFieldType((AlternativeType)4, "Physical_HasStopControlStructure");
            DeleteFieldType((AlternativeType)4, "StartControlStructureType");
            DeleteFieldType((AlternativeType)4, "WeirCDepthTable");
            DeleteFieldType((AlternativeType)4, "WeirCDepthTableCount");

        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // Calls SetValueForField with field GutterLinkGutterType, alternative type 4, domain
            // element type 10 and value 0, before the flag is set and before any map post step.
            Support.SchemaUpdateHelper.SetValueForField(dataSet, "GutterLinkGutterType", (AlternativeType)4,
                                                        (DomainElementType)10, 0);

            //Since setting the GarvivikFieldManager , it needs to be in post-update.
            //side step the setting of the istance type of the gutter link so we can set the control structures on each conduit.
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = true;
            PurgeInvalidControlStructures(dataSet);
            // Must follow the purge, since _ValidConduitControls is only assigned there.
            _ConduitMap.SetValidControlStructureIDs(_ValidConduitControls);
            RunDomainMapsPostUpdates(dataSet);
            ((Syrofen.Domain.ModelingObjects.Dynamic.GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = false;
        }
        /// <summary>
        /// Walks every control structure support element and checks its
        /// ConduitControlStructureList: an ID with at least one entry is kept in
        /// _ValidConduitControls, and one with an empty list is deleted from the manager. Example:
        /// IDs 3 and 8 with list counts 2 and 0 leave {3} in the set and delete 8. A new set is
        /// made on each call, so IDs from an earlier call are not carried over.
        /// </summary>
        private void PurgeInvalidControlStructures(IDomainDataSet dataSet)
        {
            _ValidConduitControls = new Hashset();
            ISupportElementManager supportElementManager = dataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager);
            HmIDCollection ids = supportElementManager.ElementIDs();
            IField conduitControlStructureList = supportElementManager.SupportElementField("ConduitControlStructureList");
            foreach(int controlId in ids)
            {
                 // The field value must be an ICollectionFieldListManager or the cast throws.
                 ICollectionFieldListManager _ControlStructureList = (ICollectionFieldListManager)(conduitControlStructureList.GetValue(controlId));
                 if (_ControlStructureList.Count > 0)
                 {
                     _ValidConduitControls.Add(controlId);
                 }
                 else
                 {
                    supportElementManager.Delete(controlId);
                 }
            }
        }
        #endregion
    }
}
