/*
 * Upgrades stored pond data sets from older schema versions and creates the data set manager and
 * standard types for the "MontanaDataSet" type. UpdateDataSetTypeSchemaImpl drives the upgrade. It
 * checks the current schema version, reads some old values before the base schema update runs, and
 * writes them, or values derived from them, back after it. Three instance fields carry values
 * between the reading and writing steps: the Tc field mapper, the per-alternative SBUH catchment
 * lists, and the per-alternative Tc input values. Most steps work on the data set returned by
 * DomainDataSet(1).
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components;
using Syrofen.Domain.ModelingObjects.Montana.Support.Components.Hydrology;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects.Montana
{
	public class MontanaDataSource : GenericDataSource
	{
        /// <summary>
        /// Type name that ExpectedDomainDataSetTypeName reports.
        /// </summary>
        public const string DataSetTypeName = "MontanaDataSet";

        #region Fields (3) 

        /// <summary>
        /// Created by StoreTcData before the base schema update and read by SetTcData after it. It
        /// stays null unless StoreTcData has run, and both calls sit behind the same version check.
        /// </summary>
        private PondAlternator m_tcSchemaUpdater;
        /// <summary>
        /// Maps a Hydrologic alternative ID to the catchment IDs whose UseSantaBarbaraUrbanMethod
        /// flag was true in that alternative. GetCurrentSbuhCatchmentIds fills it and
        /// ApplySBUHSettings reads it.
        /// </summary>
        private IDictionary<int, HmIDCollection> m_alternativeIdToSbuhIdMap;
        /// <summary>
        /// Maps a Hydrologic alternative ID to a dictionary of catchment ID to stored input type
        /// value. SaveTcInputTypeData fills it and RestoreTcInputTypeData writes it back.
        /// </summary>
        private IDictionary<int, IDictionary<int,int>> m_tcInputTypeMap;
        #endregion Fields 

        #region Constructors (1) 

        public MontanaDataSource()
            : base()
        { }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Creates the map on first use, so the fill and read methods never see null. An upgrade
        /// that skips the fill step just iterates an empty map.
        /// </summary>
        private IDictionary<int, HmIDCollection> SbuhIDs
        {
            get
            {
                if (m_alternativeIdToSbuhIdMap == null)
                {
                    m_alternativeIdToSbuhIdMap = new Dictionary<int, HmIDCollection>();
                }
                return m_alternativeIdToSbuhIdMap;
            }
        }

        /// <summary>
        /// Created on first use like SbuhIDs. If SaveTcInputTypeData found no TcComputeType field,
        /// the map stays empty and the restore writes nothing.
        /// </summary>
        private IDictionary<int, IDictionary<int,int>> TcInputTypeMap
        {
            get
            {
                if (m_tcInputTypeMap == null)
                {
                    m_tcInputTypeMap = new Dictionary<int, IDictionary<int,int>>();
                }
                return m_tcInputTypeMap;
            }
        }

        /// <summary>
        /// Returns the DataSetTypeName constant, "MontanaDataSet".
        /// </summary>
        public override string ExpectedDomainDataSetTypeName
        {
            get { return DataSetTypeName; }
        }

        /// <summary>
        /// The pond model of the store: its first pond data set, made (with a base scenario, base
        /// alternatives and calculation options) when the store has none. Null while the source is
        /// closed.
        /// </summary>
        public MontanaDomainDataSet MontanaDomainDataSet
        {
            get { return (MontanaDomainDataSet)InitializedDataSet; }
        }
        #endregion Properties 


        /// <summary>
        /// Builds the Montana-specific manager from the connection's data set broker, passing this
        /// source so the manager can call back into it.
        /// </summary>
        protected override IDomainDataSetManager NewDomainDataSetManager()
		{			
			return new MontanaDomainDataSetManager(DataConnection.DomainDataSetDataBroker, this);
		}

        /// <summary>
        /// A new data set type gets the pond types that MontanaSchema.txt (embedded beside this
        /// class) lists.
        /// </summary>
        protected override void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
        {
            // Base types are added first; the schema resource's types are then added on top
            // through the support element field type broker.
            base.AddStandardTypesImpl(domainDataSetType);
            DomainDataSetTypeSchema.AddTypes(domainDataSetType, typeof(MontanaDataSource).Assembly,
                "Syrofen.Domain.ModelingObjects.Montana.MontanaSchema.txt", DataConnection.SupportElementFieldTypeDataBroker);
        }

        protected override void UpdateDataSetTypeSchemaImpl(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
		{

            // For broken schemas, Loop based roughness manning's n elevation curves could not be stored properly.  
            // Proper support for some of these code paths got added in 2008, and schema version 8_11_0_142.
            // But if the broken version of the database is updated, we experience a type cast exception.
            // This is because for projects where the manning's n is entered manually before the mannings is switched to 
            // normal depth, all of the modeling object's connected to the conduit do not get notified of the change...
            // therefore fail to get reloaded into their data store wrappers. The result is an elevationroughnesscurves
            // list with count = 1, but the field value is all null object values.
            if (currentSchema.Major == 8 &&
                currentSchema.Minor == 11 && 
                currentSchema.Build == 0 &&
                currentSchema.Revision < 142 && 
                domainDataSetType.SupportElementTypeExists("CatalogConduit"))
            {
                // Each of the three curve columns is renamed only if it exists, so a partly broken
                // type still gets whichever renames apply.
                if (domainDataSetType.SupportElementType("CatalogConduit").FieldTypeExists("ElevationRoughnessCurve"))
                {
                     // Work around.  
                    IFieldType field = domainDataSetType.SupportElementType("CatalogConduit").FieldType("ElevationRoughnessCurve");
                    if (field.CollectionFieldTypeExists("ElevationRoughnessCurve_Depth"))
                    {
                        ((IElementTypeUpdatable)field.CollectionFieldType("ElevationRoughnessCurve_Depth")).SetName("VaryElevationRoughnessCurve_Depth");
                    }
                    
                    if (field.CollectionFieldTypeExists("ElevationRoughnessCurve_ManningsN"))
                    {
                        ((IElementTypeUpdatable)field.CollectionFieldType("ElevationRoughnessCurve_ManningsN")).SetName("VaryElevationRoughnessCurve_ManningsN");
                    }
                    
                    if (field.CollectionFieldTypeExists("ElevationRoughnessCurve_Interpolate"))
                    {
                        ((IElementTypeUpdatable)field.CollectionFieldType("ElevationRoughnessCurve_Interpolate")).SetName("VaryElevationRoughnessCurve_Interpolate");
                    }
                } 
            }

            // Starts empty so the later save step has a list to loop over. It is only filled for
            // 8.11.0.x revisions below 233.
            IList<GenericUnitHydrographCurve> genericUnitHydrographs = new List<GenericUnitHydrographCurve>();
            if (currentSchema.Major == 8 &&
                currentSchema.Minor == 11 &&
                currentSchema.Build == 0 &&
                currentSchema.Revision < 233)
            {
                genericUnitHydrographs = GetGenericUnitHydrographs(domainDataSetType.Id);
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 292))
            {
                StoreTcData("ScsUnitHydrographType_Tc", "Hydrologic_TimeOfConcentration");
            }
            if (currentSchema < new SchemaVersion(8, 11, 0, 295))
            {
                GetCurrentSbuhCatchmentIds();
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 296))
            {
                SaveTcInputTypeData(domainDataSetType);
            }
			base.UpdateDataSetTypeSchemaImpl(domainDataSetType, currentSchema, expectedSchema);

            // The exact-version checks only match 8.11.0.x schemas, while the comparison checks
            // also match any version that compares below the given one.
            if (currentSchema.Major == 8 &&
                currentSchema.Minor == 11 &&
                currentSchema.Build == 0 &&
                currentSchema.Revision < 219 &&
                domainDataSetType.SupportElementTypeExists("CompositeOutletStructure"))
            {
                CopyWeirCoefficientToDischargeCoefficient();
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 259))
            {
                CopyPondDataToPondMaker();
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 268))
            {
                UpdateCatalogConduitEnumIDs();
            }

            // Runs on every schema update with no version check. It only writes rows whose storm
            // event type differs from the one implied by their group type.
            UpdateStormEventTypeEnumIDs();

            if (currentSchema.Major == 8 &&
                currentSchema.Minor == 11 &&
                currentSchema.Build == 0 &&
                currentSchema.Revision < 233)
            {
                // The unit hydrograph elements are written with schema editing ended. The finally
                // block reopens schema editing even if the save throws, so the remaining steps
                // still run in edit mode.
                try
                {
                    base.EndSchemaEdit();
                    SaveGenericUnitHydrographs(domainDataSetType.Id, genericUnitHydrographs);    
                }
                finally
                {
                    base.BeginSchemaEdit();
                }
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 277))
            {
                UpdateStormDataUnits();
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 281))
            {
                UpdateCnInputType();
                UpdateTcInputType();
            }

            if (currentSchema < new SchemaVersion(8, 11, 0, 292))
            {
                SetTcData();
                UpdateRationalMethodTCInputState();
            }
            if (currentSchema < new SchemaVersion(8, 11, 0, 295))
            {
                ApplySBUHSettings();
            }
            if (currentSchema < new SchemaVersion(8, 11, 0, 296))
            {
                RestoreTcInputTypeData();
            }
		}

        /// <summary>
        /// Does nothing when the Hydrologic alternative type has no TcComputeType field. Otherwise,
        /// for each Hydrologic alternative, it switches the TCInputType field to that alternative
        /// and records each catchment's value as an int. Example: alternatives 2 and 5 with
        /// catchments 10 and 11 give four entries, keyed 2→{10,11} and 5→{10,11}.
        /// </summary>
        private void SaveTcInputTypeData(IDomainDataSetType domainDataSetType)
        {
            IAlternativeType alternativeType = domainDataSetType.AlternativeType("Hydrologic");
            if (alternativeType.FieldTypeExists("TcComputeType"))
            {
                IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
                IAlternativeManager alternativeManager = domainDataSet.AlternativeManager("Hydrologic");
                HmIDCollection catchmentAlternativeIDs = alternativeManager.ElementIDs();

                IAlternativeField tcInputType = alternativeManager.AlternativeField("TCInputType", 6, 0) as IAlternativeField;
                
                HmIDCollection catchmentIDs = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();

                for (int i = 0; i < catchmentAlternativeIDs.Count; i++)
                {
                    int id = catchmentAlternativeIDs[i];
                    tcInputType.ActiveAlternativeID = id;
                    // Add throws on a repeated alternative ID, so this relies on the map being
                    // empty for each alternative the first time it is seen.
                    TcInputTypeMap.Add(id, new Dictionary<int, int>());
                    for (int j = 0; j < catchmentIDs.Count; j++)
                    {
                        TcInputTypeMap[id].Add(catchmentIDs[j], (int)tcInputType.GetValue(catchmentIDs[j]));
                    }
                }
            }
        }

        /// <summary>
        /// Replays every value saved by SaveTcInputTypeData into the TcComputeType field. Before
        /// writing an alternative's catchment values, it switches the field to that alternative so
        /// each value lands in the alternative it was read from.
        /// </summary>
        private void RestoreTcInputTypeData()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            IAlternativeManager alternativeManager = domainDataSet.AlternativeManager("Hydrologic");
            IEditField tcInputType = alternativeManager.AlternativeField("TcComputeType", 6, 0) as IEditField;

            foreach (var idDictionaryPair in TcInputTypeMap)
            {
                ((IAlternativeField)tcInputType).ActiveAlternativeID = idDictionaryPair.Key;
                foreach (var idValuePair in idDictionaryPair.Value)
                {
                    tcInputType.SetValue(idValuePair.Key, idValuePair.Value);
                    
                }
            }
        }

        /// <summary>
        /// For each Hydrologic alternative, activates that alternative on the flag field, reads all
        /// catchment values, and keeps only the IDs whose value is true. An alternative with no
        /// true flags still gets an empty entry.
        /// </summary>
        private void GetCurrentSbuhCatchmentIds()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            IAlternativeManager alternativeManager = domainDataSet.AlternativeManager("Hydrologic");
            HmIDCollection catchmentAlternativeIDs = alternativeManager.ElementIDs();
            IField useSBUH = alternativeManager.AlternativeField("UnitHydrographTypeType_UseSantaBarbaraUrbanMethod", 6, 0);
            for (int i = 0; i < catchmentAlternativeIDs.Count; i++)
            {
                ((IAlternativeField)useSBUH).ActiveAlternativeID = catchmentAlternativeIDs[i];
                // The values are cast to bool below, so every entry in this field must hold a
                // boolean.
                IHmIDToObjectDictionary values = (IHmIDToObjectDictionary)useSBUH.GetValues();
                SbuhIDs.Add(catchmentAlternativeIDs[i], new HmIDCollection());
                IHmIDToObjectDictionaryEnumerator valuesEnumerator = values.GetEnumerator();
                while (valuesEnumerator.MoveNext())
                {
                    if ((bool)valuesEnumerator.Value)
                    {
                        SbuhIDs[catchmentAlternativeIDs[i]].Add(valuesEnumerator.Int32Key);
                    }
                }
            }
        }

        /// <summary>
        /// Sets UnitHydrographMethodType to SantaBarbaraUrbanHydrograph for the catchments saved
        /// per alternative. Example: SbuhIDs[3] = {10} sets catchment 10 in alternative 3 only, and
        /// leaves catchment 10 in other alternatives unchanged.
        /// </summary>
        private void ApplySBUHSettings()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            IAlternativeManager alternativeManager = domainDataSet.AlternativeManager("Hydrologic");
            IEditField useSBUHMethod = alternativeManager.AlternativeField("UnitHydrographMethodType", 6, 0) as IEditField;
            foreach (var sbuhIDsPair in SbuhIDs)
            {
                ((IAlternativeField)useSBUHMethod).ActiveAlternativeID = sbuhIDsPair.Key;
                for (int i = 0; i < sbuhIDsPair.Value.Count; i++)
                {
                    useSBUHMethod.SetValue(sbuhIDsPair.Value[i], (int)UnitHydrographMethodType.SantaBarbaraUrbanHydrograph);

                }
            }
        }

        private HmIDCollection GetCopy(HmIDCollection catchmentIDs)
        {
            HmIDCollection copy = new HmIDCollection();
            for (int i = 0; i < catchmentIDs.Count; i++)
            {
                copy.Add(catchmentIDs[i]);
            }
            return copy;
        }

        /// <summary>
        /// Rewrites catalog conduit shape values that still hold the two plate-arch values from
        /// DesignBasedCatalogTypesType to the matching CatalogConduitShapeType values. Any other
        /// shape value is left as is.
        /// </summary>
        private void UpdateCatalogConduitEnumIDs()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            ISupportElementManager supportElementManager = domainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            HmIDCollection catalogConduitIDs = supportElementManager.ElementIDs();
            IEditField catalogConduitShapeField = (IEditField)supportElementManager.SupportElementField("CatalogConduitShape");

            foreach (int catalogConduitID in catalogConduitIDs)
            {
                // The constants let the switch compare the stored int against enum values
                // directly.
                const int rectangularTribshowPlateArch = (int)DesignBasedCatalogTypesType.RectangularTribtShowPlateArch;
                const int rectangularClearSpacePlateArch = (int)DesignBasedCatalogTypesType.RectangularClearSpacePlateArch;

                switch ((int)catalogConduitShapeField.GetValue(catalogConduitID))
                {
                    case rectangularTribshowPlateArch:
                        {
                            catalogConduitShapeField.SetValue(catalogConduitID, (int)CatalogConduitShapeType.CATALOG_RECT_TRIBSHOW_PLATE_ARCH);
                            break;
                        }
                    case rectangularClearSpacePlateArch:
                        {
                            catalogConduitShapeField.SetValue(catalogConduitID, (int)CatalogConduitShapeType.CATALOG_RECT_CLEAR_SPACE_PLATE_ARCH);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// For each storm event group, rescales the start, end, increment and duration of every row
        /// in its event collection.
        /// </summary>
        private void UpdateStormDataUnits()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            ISupportElementManager supportElementManager = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            HmIDCollection stormEventElements = supportElementManager.ElementIDs();
            IEditField stormEventsCollectionField = (IEditField)supportElementManager.SupportElementField("StormEventsCollection");

            foreach (int stormEventID in stormEventElements)
            {
                ICollectionFieldListManager stormEventFLM = (ICollectionFieldListManager)stormEventsCollectionField.GetValue(stormEventID);
                IEditField startEditField = (IEditField)stormEventFLM.Field("StormEvent_StartTime");
                IEditField endEditField = (IEditField)stormEventFLM.Field("StormEvent_EndTime");
                IEditField incrementEditField = (IEditField)stormEventFLM.Field("StormEvent_Increment");
                IEditField durationEditField = (IEditField)stormEventFLM.Field("StormEvent_StormEventDuration");

                int count = stormEventFLM.Count;
                for (int i = 0; i < count; i++)
                {
                    ConvertToSeconds(i, startEditField);
                    ConvertToSeconds(i, endEditField);
                    ConvertToSeconds(i, incrementEditField);
                    ConvertToSeconds(i, durationEditField);
                }

                // The collection is written back only when it has rows; an empty collection is
                // left untouched.
                if (count > 0)
                {
                    stormEventsCollectionField.SetValue(stormEventID, stormEventFLM);
                }
            }
        }

        /// <summary>
        /// Multiplies the stored double by 3600 in place, so 1.5 becomes 5400.0. Each field in a
        /// row must be converted exactly once, or the value is scaled again.
        /// </summary>
        private void ConvertToSeconds(int index, IEditField field)
        {
            double currentValue = (double)field.GetValue(index);
            field.SetValue(index, currentValue * 3600.0);
        }

        /// <summary>
        /// Creates the mapper for the data set, maps the source field to the destination field, and
        /// reads the source values for all catchments. The values are held in m_tcSchemaUpdater
        /// until SetTcData runs after the base update.
        /// </summary>
        private void StoreTcData(string sourceFieldname, string destinationFieldname)
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            // The 7, 7 arguments and the 6 passed to GetData and SetData are kept unchanged across
            // both calls, so reading and writing use the same settings.
            m_tcSchemaUpdater = new PondAlternator(domainDataSet, 7, 7);
            m_tcSchemaUpdater.AddFieldMap(sourceFieldname, destinationFieldname);
            HmIDCollection baseFlowElementIDs = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();
            m_tcSchemaUpdater.GetData(6, baseFlowElementIDs);
        }

        /// <summary>
        /// Writes the values held by StoreTcData back for the current catchment IDs. It needs
        /// StoreTcData to have run first in the same upgrade, or m_tcSchemaUpdater is null.
        /// </summary>
        private void SetTcData()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            HmIDCollection baseFlowElementIDs = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();
            m_tcSchemaUpdater.SetData(baseFlowElementIDs, 6, baseFlowElementIDs);
        }

        /// <summary>
        /// For each alternative from manager 7, activates that alternative on TcComputeType. It
        /// then sets TcComputeType to 1 for catchments whose RunoffMethodType equals 4 in that same
        /// alternative.
        /// </summary>
        private void UpdateRationalMethodTCInputState()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            IDomainElementManager catchmentManager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            FilterContextCollection compareContext = new FilterContextCollection();
            IField runoffMethod = catchmentManager.DomainElementField("RunoffMethodType", "Hydrologic");
            IAlternativeManager alternativeManager = domainDataSet.AlternativeManager(7);
            HmIDCollection alternativeTcIDs = alternativeManager.ElementIDs();
            IEditField tcInputType = alternativeManager.AlternativeField("TcComputeType", 6, 0) as IEditField;
            for (int i = 0; i < alternativeTcIDs.Count; i++)
            {
                ((IAlternativeField)tcInputType).ActiveAlternativeID = alternativeTcIDs[i];
                IFilterContext isRational = new FilterContext(runoffMethod, ComparisonOperator.EqualTo, 4, alternativeTcIDs[i]);
                // The filter collection is reused across alternatives. Clearing it in finally
                // keeps only the current alternative's filter in place, even if SetValues throws.
                try
                {
                    compareContext.Add(isRational);
                    ((ISelectableField)tcInputType).SetValues(SetValuesOperation.Set, 1, compareContext);
                }
                finally { compareContext.Clear(); }
            }
        }

        /// <summary>
        /// Walks the flat list of storm event rows from all groups and fixes each row's
        /// StormEventType from its group's type. Rainfall groups give Hyetograph, Runoff groups
        /// give Hydrograph, and any other group type gives Unknown.
        /// </summary>
        private void UpdateStormEventTypeEnumIDs()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            ISupportElementManager supportElementManager = domainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);

            ICrossElementFieldListManager stormEventCollection = supportElementManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());

            IField stormEventGroupField = supportElementManager.SupportElementField("StormEventGroupType");
            IField elementIDField = stormEventCollection.Field("ElementID");
            IEditField stormEventTypeField = stormEventCollection.Field("StormEventType") as IEditField;

            int i = 0;
            // The row count is not read; the loop stops at the first row whose ElementID reads as
            // DBNull.
            while (elementIDField.GetValue(i) != DBNull.Value)
            {
                // The row's ElementID is the owning storm group's ID, which is used to look up the
                // group type.
                int stormEventGroupType = (int)stormEventGroupField.GetValue((int)elementIDField.GetValue(i));
                int stormEventType = (int)stormEventTypeField.GetValue(i);

                if (stormEventGroupType == (int)StormGroupType.Rainfall)
                {
                    if (stormEventType != (int)StormEventType.Hyetograph)
                    {
                        stormEventTypeField.SetValue(i, (int)StormEventType.Hyetograph);
                    }
                }
                else if (stormEventGroupType == (int)StormGroupType.Runoff)
                {
                    if (stormEventType != (int)StormEventType.Hydrograph)
                    {
                        stormEventTypeField.SetValue(i, (int)StormEventType.Hydrograph);
                    }
                }
                else
                {
                    if (stormEventType != (int)StormEventType.Unknown)
                    {
                        stormEventTypeField.SetValue(i, (int)StormEventType.Unknown);
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Restricts the outlet structure list to weir rows. For each row whose weir type is
        /// Standard, it copies the weir coefficient into the discharge coefficient. Other weir
        /// types keep their discharge coefficient.
        /// </summary>
        private void CopyWeirCoefficientToDischargeCoefficient()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            ISupportElementManager compoundOutletStructureElementManager = domainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);

            ICrossElementFieldListManager outletStructures = compoundOutletStructureElementManager.CrossElementFieldListManager("OutletStructureList", new SortContextCollection(), new FilterContextCollection());
            IField outletStructureTypeField = outletStructures.Field("OutletStructureType");
            IField weirTypeField = outletStructures.Field("WeirType");

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(outletStructureTypeField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.StormSewer.OutletStructureType.Weir);
            // After the reload only weir rows remain, so the row indexes used below refer to the
            // filtered list.
            outletStructures.Reload(new SortContextCollection(), filterContexts);

            IField elementIDField = outletStructures.Field("ElementID");
            IEditField dischargeCoefField = outletStructures.Field("WeirType_DischargeCoefficient") as IEditField;
            IUnitizedField weirCoefField = outletStructures.Field("WeirType_WeirCoefficient") as IUnitizedField;

            int rowIndex = 0;
            // Like the storm event walk, the loop ends at the first row whose ElementID is DBNull.
            while (elementIDField.GetValue(rowIndex) != DBNull.Value)
            {
                if ((int)weirTypeField.GetValue(rowIndex) == (int)WeirType.Standard)
                {
                    dischargeCoefField.SetValue(rowIndex, weirCoefField.GetDoubleValue(rowIndex));
                }
                rowIndex++;
            }
        }


        /// <summary>
        /// Collects, before the base update, every catchment that uses the unit hydrograph runoff
        /// method with the generic unit hydrograph method. Each one becomes a
        /// GenericUnitHydrographCurve holding its catchment ID, convolution time step and (time,
        /// flow) points in row order.
        /// </summary>
        private IList<GenericUnitHydrographCurve> GetGenericUnitHydrographs(int domainDataSetTypeID)
        {
            // Takes the first data set of the given type rather than DomainDataSet(1).
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetTypeID)[0];

            IList<GenericUnitHydrographCurve> genericUnitHydrographCurves = new List<GenericUnitHydrographCurve>();

            IDomainElementManager catchmentManager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IField runoffMethodI = catchmentManager.DomainElementField("RunoffMethodType", "Hydrologic");
            IField unitHydrographMethod = catchmentManager.DomainElementField("UnitHydrographMethodType", "Hydrologic");
            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(runoffMethodI, ComparisonOperator.EqualTo, (int)RunoffMethodType.UnitHydrograph);
            filterContexts.Add(unitHydrographMethod, ComparisonOperator.EqualTo, (int)UnitHydrographMethodType.GenericUnitHydrograph);

            HmIDCollection catchmentIDs = null;
            try
            {
                // The selected ID collection is disposed in finally whether or not the reads
                // succeed. The returned curves hold copied values, not references to it.
                catchmentIDs = (HmIDCollection)catchmentManager.SelectElementIDs(new SortContextCollection(), filterContexts);

                IUnitizedField convolutionTimeStepField = catchmentManager.DomainElementField("GenericUnitHydrographType_ConvolutionTimeStep", "Hydrologic") as IUnitizedField;
                IField catchmentGenericUnitHydrographCurveField = catchmentManager.DomainElementField("GenericUnitHydrographCurve", "Hydrologic");

                for (int i = 0; i < catchmentIDs.Count; i++)
                {
                    int catchmentID = catchmentIDs[i];
                    double convolutionTimeStep = convolutionTimeStepField.GetDoubleValue(catchmentID);

                    ICollectionFieldListManager collectionFieldList = (ICollectionFieldListManager)catchmentGenericUnitHydrographCurveField.GetValue(catchmentID);

                    IUnitizedField timeField = collectionFieldList.Field("GenericUnitHydrographCurve_UnitHydrographTime") as IUnitizedField;
                    IUnitizedField flowField = collectionFieldList.Field("GenericUnitHydrographCurve_UnitHydrographFlow") as IUnitizedField;

                    GenericUnitHydrographCurve genericUnitHydrographCurve = new GenericUnitHydrographCurve();
                    genericUnitHydrographCurve.CatchmentID = catchmentID;
                    genericUnitHydrographCurve.ConvolutionTimeStep = convolutionTimeStep;
                    for (int j = 0; j < collectionFieldList.Count; j++)
                    {
                        double time = timeField.GetDoubleValue(j);
                        double flow = flowField.GetDoubleValue(j);
                        genericUnitHydrographCurve.Points.Add(new GeometryPoint(time, flow));
                    }

                    genericUnitHydrographCurves.Add(genericUnitHydrographCurve);
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref catchmentIDs);
            }
            return genericUnitHydrographCurves;
        }

        /// <summary>
        /// Turns each captured curve into a new generic unit hydrograph support element. It copies
        /// the catchment's label to the new element, sets the catchment's reference field to the
        /// new element's ID, and refills the curve rows point by point.
        /// </summary>
        private void SaveGenericUnitHydrographs(int domainDataSetTypeID, IList<GenericUnitHydrographCurve> genericUnitHydrographs)
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSets(domainDataSetTypeID)[0];
            ISupportElementManager elementManager = domainDataSet.SupportElementManager((int)SupportElementType.GenericUnitHydrograph);

            IUnitizedField convolutionTimeStepField = elementManager.SupportElementField("GenericUnitHydrograph_ConvolutionTimeStep") as IUnitizedField;
            IField genericUnitHydrographCurveField = elementManager.SupportElementField("GenericUnitHydrographCurve");

            ReferenceField genericUnitHydrographReferenceField = new ReferenceField(domainDataSet.FieldManager.DomainElementField("GenericUnitHydrographType_GenericUnitHydrographID", "Hydrologic", "Catchment") as IEditField);
            IEditField catchmentLabelList = domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0) as IEditField;

            for (int i = 0; i < genericUnitHydrographs.Count; i++)
            {
                int catchmentID = genericUnitHydrographs[i].CatchmentID;
                int newElementID = elementManager.Add();
                ((IEditField)convolutionTimeStepField).SetValue(newElementID, genericUnitHydrographs[i].ConvolutionTimeStep);
                // The Label field is read with the catchment ID and written with the new element
                // ID, so the new element carries its catchment's label.
                catchmentLabelList.SetValue(newElementID, catchmentLabelList.GetValue(catchmentID));

                genericUnitHydrographReferenceField.SetValue(catchmentID, newElementID);

                GenericUnitHydrographCurve curve = genericUnitHydrographs[i];
                ICollectionFieldListManager curveFLM = (ICollectionFieldListManager)genericUnitHydrographCurveField.GetValue(newElementID);

                IEditField timeField = curveFLM.Field("GenericUnitHydrographCurve_UnitHydrographTime") as IEditField;
                IEditField flowField = curveFLM.Field("GenericUnitHydrographCurve_UnitHydrographFlow") as IEditField;

                for (int j = 0; j < curve.Points.Count; j++)
                {
                    // Each point gets a new row, and Add returns that row's index, so points keep
                    // their order.
                    int newRecordIndex = curveFLM.Add();
                    timeField.SetValue(newRecordIndex, curve.Points[j].X);
                    flowField.SetValue(newRecordIndex, curve.Points[j].Y);
                }

                ((IEditField)genericUnitHydrographCurveField).SetValue(newElementID, curveFLM);
            }
        }

        /// <summary>
        /// For each pond maker whose pond still exists and whose first worksheet names an existing
        /// design scenario, copies the pond's geometry, physical and hydrologic alternative values
        /// under that scenario onto the pond maker.
        /// </summary>
        private void CopyPondDataToPondMaker()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            ISupportElementManager pondMakerManager = domainDataSet.SupportElementManager((int)SupportElementType.PondMaker);

            // With no pond makers there is nothing to copy, so no fields are looked up.
            if (pondMakerManager.Count < 1)
            {
                return;
            }

            IField PondIDField = pondMakerManager.SupportElementField("PondMaker_PondID");

            IField worksheetCollectionField = pondMakerManager.SupportElementField("PondMakerWorksheetCollection");
            HmIDCollection pondMakerIDs = pondMakerManager.ElementIDs();

            for (int i = 0; i < pondMakerIDs.Count; i++)
            {
                int pondMakerID = pondMakerIDs[i];

                object pondId = PondIDField.GetValue(pondMakerID);
                // A pond maker with no pond ID, or one pointing at a deleted element, is skipped
                // rather than failing the upgrade.
                if (pondId == null || !domainDataSet.Exists((int)pondId))
                {
                    continue;
                }

                int pondID = (int)pondId;
                int designScenarioId = GetDesignScenarioId(domainDataSet, pondMakerID, worksheetCollectionField);

                if (designScenarioId > 0)
                {
                    CopyPondAlternativeDataToPondMaker(domainDataSet, pondMakerID, pondID, designScenarioId, AlternativeType.HmiDataSetGeometryAlternative);
                    CopyPondAlternativeDataToPondMaker(domainDataSet, pondMakerID, pondID, designScenarioId, AlternativeType.PhysicalAlternative);
                    CopyPondAlternativeDataToPondMaker(domainDataSet, pondMakerID, pondID, designScenarioId, AlternativeType.HydrologicAlternative);
                }
            }
        }

        /// <summary>
        /// Returns the design scenario ID from the first worksheet row, or 0 when there are no rows
        /// or the ID is null or missing. The caller treats 0 as "skip this pond maker".
        /// </summary>
        private int GetDesignScenarioId(IDomainDataSet domainDataSet, int pondMakerId, IField worksheetCollectionField)
        {
            ICollectionFieldListManager worksheetCollection = (ICollectionFieldListManager)worksheetCollectionField.GetValue(pondMakerId);
            if (worksheetCollection.Count > 0)
            {
                IField designScenarioField = worksheetCollection.Field("PondMakerWorksheetCollection_DesignScenarioID");
                object designScenarioId = designScenarioField.GetValue(0);

                if (designScenarioId != null && domainDataSet.Exists((int)designScenarioId))
                {
                    return (int)designScenarioId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Resolves the scenario's alternative of the given type, then copies each scenario field
        /// of that alternative onto the pond maker field with the same name.
        /// </summary>
        private void CopyPondAlternativeDataToPondMaker(IDomainDataSet domainDataSet,
                                                        int pondMakerId,
                                                        int pondId, int scenarioId,
                                                        AlternativeType alternativeType)
        {
            IScenario scenario = (IScenario)domainDataSet.ScenarioManager.Element(scenarioId);
            int alternativeId = scenario.AlternativeID((int)alternativeType);

            FieldCollection alternativeFields = domainDataSet.FieldManager.AlternativeFields((int)alternativeType, 7, alternativeId);
            ISupportElementManager pondMakerManager = domainDataSet.SupportElementManager((int)SupportElementType.PondMaker);

            for (int i = 0; i < alternativeFields.Count; i++)
            {
                IDomainField pondField = (IDomainField)alternativeFields[i];
                if (pondField is IModelingElementField)
                {
                    // skip non-scenario fields.                  
                    continue;
                }

                IDomainField pondMakerField = null;
                // A failure to find or copy a same-named pond maker field is written to the trace,
                // and the loop moves on, so one bad field does not stop the others.
                try
                {
                    pondMakerField = (IDomainField)pondMakerManager.SupportElementField(pondField.Name);
                    CopyFieldData(pondId, pondField, pondMakerId, (IEditField)pondMakerField);
                }
                catch (Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "CopyPondAlternativeDataToPondMaker", ex);
                }
            }
        }


        /// <summary>
        /// Scalar values are passed through as read. Collection values are first rebuilt in the
        /// pond maker field's own collection type.
        /// </summary>
        private void CopyFieldData(int pondId, IField pondField, int pondMakerId, IEditField pondMakerField)
        {
            object pondData = pondField.GetValue(pondId);

            if (pondData is ICollectionFieldListManager)
            {
                pondData = ConvertFromDomainToSupportCollection((ICollectionField)pondMakerField, (ICollectionFieldListManager)pondData);
            }

            pondMakerField.SetValue(pondMakerId, pondData);
        }

        /// <summary>
        /// Builds an empty collection of the pond maker field's type and matches its columns to the
        /// source columns by name. It then copies the source rows one by one.
        /// </summary>
        private ICollectionFieldListManager ConvertFromDomainToSupportCollection(ICollectionField pondMakerField, ICollectionFieldListManager domainElementCollection)
        {
            ICollectionFieldListManager supportElementCollection = pondMakerField.GetEmptyCollectionFieldListManager();

            FieldCollection fields = domainElementCollection.SupportedFields();
            // supportFields[j] lines up with fields[j] by index, which the inner copy loop relies
            // on.
            FieldCollection supportFields = new FieldCollection(fields.Count);

            for (int i = 0; i < fields.Count; i++)
            {
                supportFields.Add(supportElementCollection.Field(fields[i].Name));
            }

            for (int i = 0; i < domainElementCollection.Count; i++)
            {
                // Adding a row before setting values makes row i exist; each Add is expected to
                // append at index i.
                supportElementCollection.Add();
                for (int j = 0; j < supportFields.Count; j++)
                {
                    ((IEditField)supportFields[j]).SetValue(i, fields[j].GetValue(i));
                }
            }

            return supportElementCollection;
        }
        
        /// <summary>
        /// Among catchments using unit hydrograph runoff with SCS curve number losses, switches
        /// CNInputType to DetailedElement for those with at least one CN area entry. Catchments
        /// with a count of 0 keep their current input type.
        /// </summary>
        private void UpdateCnInputType()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            IDomainElementManager manager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IField runoffMethod = manager.DomainElementField("RunoffMethodType", "Hydrologic");
            IField lossMethod = manager.DomainElementField("LossMethodType", "Hydrologic");

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(runoffMethod, ComparisonOperator.EqualTo, (int)RunoffMethodType.UnitHydrograph);
            filterContexts.Add(lossMethod, ComparisonOperator.EqualTo, (int)LossMethodType.ScsCurveNumber);

            HmIDCollection catchmentIDs = null;
            try
            {
                catchmentIDs = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filterContexts);

                IEditField cnInputType = domainDataSet.FieldManager.DomainElementField("CNInputType", "Hydrologic", "Catchment") as IEditField;
                IField cnAreaListCount = domainDataSet.FieldManager.DomainElementField("CnAreaListCount", "Hydrologic", "Catchment");

                IHmIDToObjectDictionary cnEntryCount = (IHmIDToObjectDictionary)cnAreaListCount.GetValues(catchmentIDs);
                IHmIDToObjectDictionaryEnumerator cnEntryEnumerator = cnEntryCount.GetEnumerator();

                while (cnEntryEnumerator.MoveNext())
                {
                    if ((int)cnEntryEnumerator.Value > 0)
                    {
                        cnInputType.SetValue(cnEntryEnumerator.Int32Key, (int)CurveNumberInputType.DetailedElement);
                    }
                }
            }
            finally
            {
                // Disposed only when the select succeeded and returned a collection.
                if (catchmentIDs != null) DisposeLibrary.SafeDispose(ref catchmentIDs);
            }
        }

        /// <summary>
        /// Among catchments using the SCS unit hydrograph, sets TcComputeType to
        /// TimeOfConcentration for those with a Tc data count above 0. Example: counts 3 and 0
        /// update only the first catchment.
        /// </summary>
        private void UpdateTcInputType()
        {
            IDomainDataSet domainDataSet = DomainDataSetManager.DomainDataSet(1);
            IDomainElementManager manager = domainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IField runoffMethod = manager.DomainElementField("RunoffMethodType", "Hydrologic");
            IField unitHydrographMethod = manager.DomainElementField("UnitHydrographMethodType", "Hydrologic");

            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(runoffMethod, ComparisonOperator.EqualTo, (int)RunoffMethodType.UnitHydrograph);
            filterContexts.Add(unitHydrographMethod, ComparisonOperator.EqualTo, (int)UnitHydrographMethodType.ScsUnitHydrograph);

            HmIDCollection catchmentIDs = null;
            try
            {
                catchmentIDs = (HmIDCollection)manager.SelectElementIDs(new SortContextCollection(), filterContexts);

                IField tcDataCount = manager.DomainElementField("TcDataListCount", "Hydrologic");
                IEditField tcComputeType = manager.DomainElementField("TcComputeType", "Hydrologic") as IEditField;

                IHmIDToObjectDictionary tcEnties = (IHmIDToObjectDictionary)tcDataCount.GetValues(catchmentIDs);
                IHmIDToObjectDictionaryEnumerator tcEnumerator = tcEnties.GetEnumerator();

                while (tcEnumerator.MoveNext())
                {
                    if ((int)tcEnumerator.Value > 0)
                    {
                        tcComputeType.SetValue(tcEnumerator.Int32Key, (int)HydrologyTcComputeTypeType.TimeOfConcentration);
                    }
                }
            }
            finally
            {
                if (catchmentIDs != null) DisposeLibrary.SafeDispose(ref catchmentIDs);
            }
        }
    }
}
