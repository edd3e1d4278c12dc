/*
 * Holds the updaters that carry UK-specific data from an older data set into the current schema,
 * each tied to a fixed schema version. The catch basin and catchment updaters create a
 * DomainElementMap in RunPreUpdate and reuse it in RunPostUpdate, so the pre step must run first
 * or the post step dereferences a null map. The engine updater does nothing before the update;
 * afterwards it copies calculation-option fields and the grating parameter collection from the old
 * facade's options manager into the target's. The storm event group and catalog inlet updaters
 * work per source ID, copying chosen fields and collections and normalizing some type values.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.UKToSuda
{
    /// <summary>
    /// Maps catch basin elements onto the same element type on both sides, using one alternator
    /// only; its field renamers and plain field maps stay empty.
    /// </summary>
    public class UKCatchBasinMap : DomainElementMap
    {
        #region Vars
        private IDomainDataSet _UKDataSet;
        #endregion

        public UKCatchBasinMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldDataSet)
            : base((int)DomainElementType.CatchBasinElementManager, (int)DomainElementType.CatchBasinElementManager, dataSetType, progressIndicator)
        {
            _UKDataSet = oldDataSet;
        }

        #region DynamicDomainElementMap Overrides
        protected override void InitializeFieldRenamers()
        {
        }
        protected override void InitializeAlternators()
        {
            // The old UK data set from the constructor goes in as the alternator's last argument.
            // The two physical fields added below keep the same name on source and target.
            DynamicAlternator physical = new DynamicAlternatorNonCached(DataSet, 4, 4, ProgressIndicator, "CatcBasin Physical", _UKDataSet);

            physical.AddFieldMap("Physical_GratingType");
            physical.AddFieldMap("Physical_MaintenanceFactor");

            Alternators.Add(physical);
        }
        protected override void InitializeFieldMaps()
        {
        }
        #endregion
    }

    /// <summary>
    /// Works at schema version 8.11.4.205. A fresh map is built in each RunPreUpdate and kept for
    /// RunPostUpdate.
    /// </summary>
    public class UKCatchBasinUpdater : SchemaUpdaterBase
    {
        #region Vars
        private UKCatchBasinMap _CatchBasinMap;
        private IDomainDataSet _OldUKDataSet;
        #endregion

		public UKCatchBasinUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldUKDataSet)
			: base(new SchemaVersion(8, 11, 4, 205), dataSetType, progressIndicator)
        {
            _OldUKDataSet = oldUKDataSet;
        }

        #region SchemaUpdaterBase Overrides
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            // The map is created here rather than in the constructor, so RunPostUpdate relies on
            // this having run; otherwise _CatchBasinMap is null.
            _CatchBasinMap = new UKCatchBasinMap(DataSetType, ProgressIndicator, _OldUKDataSet);

            _CatchBasinMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _CatchBasinMap.RunPostUpdate(dataSet);
        }
        #endregion
    }

    /// <summary>
    /// Maps catchments onto themselves through one hydrologic alternator. It combines a plain
    /// field, an enumerated choice remap, the Tc collection map, a Tc compute type derived from a
    /// count, and the subarea collection map.
    /// </summary>
    public class UKCatchmentMap : DomainElementMap
    {
        #region Vars
        private UKVersion _SourceUKVersion;
        private UKSubareaCollectionMap _SubareaCollectionMap;
        private IDomainDataSet _UKDataSet;
        #endregion

        public UKCatchmentMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldDataSet, UKVersion ukVersion)
            : base((int)DomainElementType.CatchmentElementManager, (int)DomainElementType.CatchmentElementManager, dataSetType, progressIndicator)
        {
            _UKDataSet = oldDataSet;
            _SourceUKVersion = ukVersion;
        }

        #region IDynamicDomainElementMapDataLookup Overrides
        /// <summary>
        /// _SubareaCollectionMap is only assigned in InitializeAlternators, so this override
        /// assumes that has run. The post-update data set is handed to it before delegating to the
        /// base post step.
        /// </summary>
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _SubareaCollectionMap.SetPostSchemaUpdateDataSet(dataSet);
            base.RunPostUpdate(dataSet);
        }
        #endregion

        #region DynamicDomainElementMap Overrides
        protected override void InitializeFieldRenamers()
        {
        }
        protected override void InitializeAlternators()
        {
            DynamicAlternator hydrologic = new DynamicAlternatorNonCached(DataSet, 7, 7, ProgressIndicator, "Catchment Hydrologic", _UKDataSet);

            // Kept in a field as well as added to the alternator, so that RunPostUpdate can reach
            // it later.
            _SubareaCollectionMap = new UKSubareaCollectionMap();

            hydrologic.AddFieldMap("Hydrologic_Cv");
            hydrologic.AddFieldMap(GetRunoffMethodChoiceToChoiceMap());
            hydrologic.AddFieldMap(new UKTcDataListMap(_SourceUKVersion));
            hydrologic.AddFieldMap(new UKTcComputeTypeMap());
            hydrologic.AddFieldMap(_SubareaCollectionMap);

            Alternators.Add(hydrologic);
        }
        /// <summary>
        /// Builds a choice remap constructed with ScsMethodType.None. The old developed value maps
        /// to None and the old natural watershed value maps to NaturalWatershed. The two new values
        /// map to themselves, so a value already in the new form, such as NaturalWatershed, passes
        /// through unchanged.
        /// </summary>
        private DynamicAlternatorEnumeratedFieldMap GetRunoffMethodChoiceToChoiceMap()
        {
			ChoiceToChoiceMap choiceToChoiceMap = new ChoiceToChoiceMap(ScsMethodType.None);

			choiceToChoiceMap.AddChoiceForSourceChoice((int)Rainfall.SoilConservationServiceMethodType.ScsDeveloped, ScsMethodType.None);
			choiceToChoiceMap.AddChoiceForSourceChoice((int)Rainfall.SoilConservationServiceMethodType.ScsNaturalWatershed, ScsMethodType.NaturalWatershed);
			choiceToChoiceMap.AddChoiceForSourceChoice(ScsMethodType.NaturalWatershed, ScsMethodType.NaturalWatershed);
			choiceToChoiceMap.AddChoiceForSourceChoice(ScsMethodType.None, ScsMethodType.None);

            DynamicAlternatorEnumeratedFieldMap ret = new DynamicAlternatorEnumeratedFieldMap("RunoffMethodType", "RunoffMethodType", choiceToChoiceMap);
            return ret;
        }
        protected override void InitializeFieldMaps()
        {
        }
        #endregion
    }

    /// <summary>
    /// Sets the target TcComputeType from the source TcDataListCount rather than copying a field of
    /// the same name.
    /// </summary>
    public class UKTcComputeTypeMap : DynamicAlternatorFieldMap
    {
        public UKTcComputeTypeMap()
            : base("TcDataListCount", "TcComputeType")
        {
        }

        #region DynamicAlternatorFieldMap Overrides
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            // Only a positive int count writes anything, and the value written is always 1. For
            // example, a count of 3 sets TcComputeType to 1, while 0, null or a non-int leaves the
            // target untouched.
            if ((sourceVal != null) && (sourceVal is int) && ((int)sourceVal > 0))
                base.SetValue(1, fromElementID, toElementID, toField, altID);
        }
        #endregion
    }

    /// <summary>
    /// Copies the TcDataList collection row by row, carrying each listed sub-field from its source
    /// name to its target name.
    /// </summary>
    public class UKTcDataListMap : DynamicAlternatorCollectionFieldMap
    {
        public UKTcDataListMap(UKVersion ukVersion)
            : base("TcDataList", "TcDataList")
        {
            AddFieldMap("TcMethodType", "TcMethodType");
            AddFieldMap("TcMethodType_HydraulicLength", "TcMethodType_HydraulicLength");
            AddFieldMap("TcMethodType_Slope", "TcMethodType_Slope");
            AddFieldMap("TcMethodType_HydraulicRadius", "TcMethodType_HydraulicRadius");
            AddFieldMap("FaaType_OverlandQLength", "FaaType_OverlandQLength");
            AddFieldMap("FaaType_RationalMethodC", "FaaType_RationalMethodC");
            AddFieldMap("TcMethodType_TcMultiplier", "TcMethodType_TcMultiplier");
            AddFieldMap("LengthAndVelocityType_Velocity", "LengthAndVelocityType_Velocity");
            AddFieldMap("Tr55SheetFlowType_TwoYearTwentyFourHourPrecip", "Tr55SheetFlowType_TwoYearTwentyFourHourPrecip");
            AddFieldMap("Tr55ShallowConcentratedFlowType_isPaved", "Tr55ShallowConcentratedFlowType_isPaved");
            AddFieldMap("TcMethodType_FlowArea", "TcMethodType_FlowArea");
            AddFieldMap("TcMethodType_WettedPerimeter", "TcMethodType_WettedPerimeter");
            AddFieldMap("EspeyWinslowType_ChannelFactor", "EspeyWinslowType_ChannelFactor");
            AddFieldMap("EspeyWinslowType_PercentImpervious", "EspeyWinslowType_PercentImpervious");

            // SS3 sources name the last three sub-fields without the TcDataList_ prefix, while
            // other versions carry it. Both cases land on the same unprefixed target names.
            if (ukVersion == UKVersion.SS3)
            {
                AddFieldMap("TcMethodType_ManningsN", "TcMethodType_ManningsN");
                AddFieldMap("UserDefinedTcType_TcValue", "UserDefinedTcType_TcValue");
                AddFieldMap("ScsLagType_ScsCN", "ScsLagType_ScsCN");
            }
            else
            {
                AddFieldMap("TcDataList_TcMethodType_ManningsN", "TcMethodType_ManningsN");
                AddFieldMap("TcDataList_UserDefinedTcType_TcValue", "UserDefinedTcType_TcValue");
                AddFieldMap("TcDataList_ScsLagType_ScsCN", "ScsLagType_ScsCN");
            }
        }

        #region DynamicAlternatorCollectionFieldMap Overrides
        /// <summary>
        /// Runs for each copied value, with its row index and source field name. Only a
        /// TcMethodType holding the int 13 is rewritten through the ref parameter; every other
        /// field and value passes through as given.
        /// </summary>
        protected override void ProcessValue(int index, string field, ICollectionFieldListManager toCollection, ref object val)
        {
            //check for sheet flow type which was removed in source and changed to UserDefined TC
            if ((field == "TcMethodType") && (val != null) && (val is int) && ((int)val == 13))
                val = (int)global::TcMethodTypeEnum.UserDefinedTcType;
        }
        #endregion
    }

    /// <summary>
    /// Follows the same two-phase pattern as the catch basin updater, and also passes the UK
    /// version on so the Tc sub-field names are chosen to match.
    /// </summary>
    public class UKCatchmentUpdater : SchemaUpdaterBase
    {
        #region Vars
        private UKCatchmentMap _CatchmentMap;
        private IDomainDataSet _OldUKDataSet;
        private UKVersion _UKVersion;
        #endregion

		public UKCatchmentUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldUKDataSet, UKVersion ukVersion)
			: base(new SchemaVersion(8, 11, 4, 205), dataSetType, progressIndicator)
        {
            _UKVersion = ukVersion;
            _OldUKDataSet = oldUKDataSet;
        }

        #region SchemaUpdaterBase Overrides
        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            _CatchmentMap = new UKCatchmentMap(DataSetType, ProgressIndicator, _OldUKDataSet, _UKVersion);
            _CatchmentMap.RunPreUpdate(dataSet);
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _CatchmentMap.RunPostUpdate(dataSet);
        }
        #endregion
    }

    /// <summary>
    /// Does all its work in RunPostUpdate, copying calculation options from the old UK facade into
    /// the updated data set; RunPreUpdate does nothing.
    /// </summary>
    public class UKEngineUpdater : SchemaUpdaterBase
    {
        #region Fields (1)
        private DomainFacade _OldUkDomainFacade;
        private IDomainDataSet _TargetDataSet;
        ICalculationOptionsManager _TargetManager;
        ICalculationOptionsManager _SourceManager;
        private UKVersion _UKVersion;
        #endregion

        #region Constructors (1)

        public UKEngineUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, DomainFacade oldUKFacade,
            UKVersion ukVersion)
            : base(new SchemaVersion(8, 11, 4, 205), dataSetType, progressIndicator)
        {
            _UKVersion = ukVersion;
            _OldUkDomainFacade = oldUKFacade;
        }

        #endregion

        #region Public Methods (2)

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            //no-op
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            _TargetDataSet = dataSet;

            // Managers are resolved here, not in the constructor, because the target manager comes
            // from the data set passed to this call.
            InitializeManagers();

            // IDs come from the source manager and are written to the same IDs in the target
            // manager. Each source calculation option ID therefore has to exist on the target side
            // too.
            HmIDCollection calcOptionIDs = _SourceManager.ElementIDs();

            foreach (int id in calcOptionIDs)
            {
                CopyField(id, "GVFEngine_ApplyArealReductionFactor", "GVFEngine_ApplyArealReductionFactor");
                CopyField(id, "GVFEngine_RunoffRoutingCoefficient", "GVFEngine_RunoffRoutingCoefficient");
                CopyInletCollection(id);
            }
        }

        #endregion

        #region Private Methods (3)

        private void InitializeManagers()
        {
            _SourceManager = _OldUkDomainFacade.DataSet.ScenarioManager.CalculationOptionsManager(SourceEngineName);
            _TargetManager = _TargetDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
        }

        /// <summary>
        /// SS3 data keeps these options under GVFEngine. Other UK versions already use
        /// IxsalioProductEngine, the same name the target manager uses.
        /// </summary>
        private string SourceEngineName
        {
            get
            {
                if (_UKVersion == UKVersion.SS3)
                    return "GVFEngine";

                return "IxsalioProductEngine";
            }
        }

        /// <summary>
        /// Copies one option value for id from the source field to the target field. The explicit
        /// cast throws InvalidCastException if the target field is not an IEditField.
        /// </summary>
        private void CopyField(int id, string sourceField, string targetField)
        {
            IField sourceGvfField = _SourceManager.CalculationOptionsField(sourceField);
            var targetGvfField = (IEditField)_TargetManager.CalculationOptionsField(targetField);
            targetGvfField.SetValue(id, sourceGvfField.GetValue(id));
        }

        /// <summary>
        /// Replaces the target grating collection with a copy of the source rows, but only when the
        /// source has at least one row. With zero rows the target keeps whatever it held.
        /// </summary>
        private void CopyInletCollection(int id)
        {
            IField oldGratingTypes = _SourceManager.CalculationOptionsField("GratingParametersUK");
            var newGratingTypes = (IEditField)_TargetManager.CalculationOptionsField("GratingParametersUK");

            // The casts assume the option value is a collection manager; any other type throws
            // InvalidCastException.
            var oldGratingTypeCollection = (ICollectionFieldListManager)oldGratingTypes.GetValue(id);
            var numOldGratingTypes = oldGratingTypeCollection.Count;

            if (numOldGratingTypes > 0)
            {
                var newGratingTypeCollection = (ICollectionFieldListManager)newGratingTypes.GetValue(id);

                var oldGratingParams = oldGratingTypeCollection.Field("GratingParametersUK_GratingParameter");
                var oldGratingType = oldGratingTypeCollection.Field("GratingParametersUK_GratingType");

                var newGratingParams = (IEditField)newGratingTypeCollection.Field("GratingParametersUK_GratingParameter");
                var newGratingType = (IEditField)newGratingTypeCollection.Field("GratingParametersUK_GratingType");

                // Clearing first makes this a replacement rather than an append: 3 source rows
                // give exactly 3 target rows, whatever the target held before.
                newGratingTypeCollection.Clear();

                for (int i = 0; i < numOldGratingTypes; i++)
                {
                    int newIndex = newGratingTypeCollection.Add();
                    newGratingParams.SetValue(newIndex, oldGratingParams.GetValue(i));
                    newGratingType.SetValue(newIndex, oldGratingType.GetValue(i));
                }
                // The rebuilt collection is written back to the option field for this id.
                newGratingTypes.SetValue(id, newGratingTypeCollection);
            }
        }
        #endregion
    }

    public class UKStormEventGroupTypeUpdater : UKSupportElementUpdater
    {
        public UKStormEventGroupTypeUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, DomainFacade oldUKDataFacade)
			: base(new SchemaVersion(8, 11, 4, 207), dataSetType, progressIndicator, oldUKDataFacade, SupportElementType.StormEventGroup)
        {
        }

        #region DynamicFieldLookupElementMap Overrides
        /// <summary>
        /// Standard and NonStandard groups both get their three UK standard fields copied, and
        /// NonStandard is then collapsed into Standard. Other group types are left alone. The
        /// unboxing cast throws if the source value is not a boxed int.
        /// </summary>
        protected override void MapSupportElement(int sourceID)
        {
            int sourceValue = (int)GetSourceValue("StormEventGroupType", sourceID);

            if ((sourceValue == (int)StormEventGroupTypeEnum.Standard) || (sourceValue == (int)StormEventGroupTypeEnum.NonStandard))
            {
                MapValue("UKStandardType_R", sourceID);
                MapValue("UKStandardType_M560", sourceID);
                MapValue("UKStandardLocation", sourceID);
            }

            if (sourceValue == (int)StormEventGroupTypeEnum.NonStandard)
                SetValue("StormEventGroupType", sourceID, (int)StormEventGroupTypeEnum.Standard);
        }
        #endregion
    }

	/// <summary>
	/// Acts only on kerb and grating UK inlet types; every other inlet type keeps its target
	/// values.
	/// </summary>
	public class UKCatalogInletUpdater : UKSupportElementUpdater
	{
		public UKCatalogInletUpdater(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, DomainFacade oldUKDataFacade)
			: base(new SchemaVersion(8, 11, 4, 205), dataSetType, progressIndicator, oldUKDataFacade, SupportElementType.InletElementManager)
		{
		}

		protected override void MapSupportElement(int sourceID)
		{
			int sourceValue = (int)GetSourceValue("InletType", sourceID);

			if ((sourceValue == (int)UKInletType.InletType_KerbUK) || (sourceValue == (int)UKInletType.InletType_GratingUK))
				MapInlet(sourceID, sourceValue);
		}

		/// <summary>
		/// Both inlet types get their type value and the two kerb angles. Only grating inlets also
		/// get the catch basin grating type and the design grating list.
		/// </summary>
		private void MapInlet(int id, int inletType)
		{
			SetValue("InletType", id, inletType);
			MapValue("KerbUK_AngleAlpha", id);
			MapValue("KerbUK_AngleBeta", id);

			if (inletType == (int)UKInletType.InletType_GratingUK)
			{
				MapValue("CatchBasinGratingType", id);
				MapDesignGratingTypes(id);
			}
		}

		/// <summary>
		/// Uses the same clear-and-refill copy as the engine updater's grating collection, read
		/// through GetSourceValue and GetTargetValue for this id. It is skipped when the source
		/// list is empty, leaving the target list unchanged.
		/// </summary>
		private void MapDesignGratingTypes(int id)
		{
			var gratingType = (ICollectionFieldListManager)GetSourceValue("DesignGratingTypes", id);

			int gratingTypeCount = gratingType.Count;

			if (gratingTypeCount > 0)
			{
				var sourceType = gratingType.Field("DesignGratingTypes_GratingTypes");

				var targetGratingType = (ICollectionFieldListManager)GetTargetValue("DesignGratingTypes", id);
				var targetType = (IEditField)targetGratingType.Field("DesignGratingTypes_GratingTypes");
				
				targetGratingType.Clear();

				for (int i = 0; i < gratingTypeCount; i++)
				{
					int index = targetGratingType.Add();

					targetType.SetValue(index, sourceType.GetValue(i));
				}

				// The refilled target collection is written back to this element's
				// DesignGratingTypes field.
				SetValue("DesignGratingTypes", id, targetGratingType);
			}
		}
	}
}
