/*
 * Restructures rainfall and storm event data for the schema step built from SchemaVersion(2, 4, 0,
 * 17). RunPreUpdate creates a catchment rainfall map and a storm event group map and runs their
 * pre-updates. It then caches the system storm event ID of each local rainfall-runoff alternative,
 * deletes the old storm event field types, and renames and re-IDs the storm event element type.
 * RunPostUpdate must run after RunPreUpdate because it reads every field set there. It runs the
 * storm map first, passes the storm map's ID-to-Guid dictionary to the catchment map, and writes
 * each cached storm ID back as a Guid string.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class RainfallSchemaUpdate : SchemaUpdaterBase
    {
        
        private CatchmentRainfallMap _CatchmentRainfallMap;
        /// <summary>
        /// Keyed by alternative ID. The values stay as object because they are read raw from the
        /// field, and SetSystemStormData checks them for null before casting to int.
        /// </summary>
        Dictionary<int, object> _AltIDToRainfallID = new Dictionary<int, object>();
        /// <summary>
        /// Holds only the alternatives whose system record value is local, and only these get a
        /// value written back in SetSystemStormData.
        /// </summary>
        List<int> _LocalAltIds = new List<int>();
        private StormEventStormEventGroupMap _StormMap;
        private DynamicDataSource _DataSource;

        public RainfallSchemaUpdate(IDomainDataSetType dataSetType, DynamicDataSource dataSource, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 17), dataSetType, progressIndicator)
        {
            _DataSource = dataSource;
        }

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {   
            _CatchmentRainfallMap = new CatchmentRainfallMap(DataSetType, ProgressIndicator);
            _CatchmentRainfallMap.RunPreUpdate(dataSet);

            _StormMap = new StormEventStormEventGroupMap();
            _StormMap.RunPreUpdate(dataSet);

            GetSystemRecordData(dataSet);

            DeleteSupportElementFieldType("StormEvent_ReturnEvent");
            DeleteSupportElementFieldType("StormEvent_StartTime");
            DeleteSupportElementFieldType("StormEvent_EndTime");
            DeleteSupportElementFieldType("StormEvent_Increment");
            DeleteSupportElementFieldType("StormEvent_Source");
            DeleteSupportElementFieldType("StormEvent_StormEventDepth");
            DeleteSupportElementFieldType("StormEvent_StormEventDuration");
            DeleteSupportElementFieldType("StormEvent_WasConstructed");
            DeleteSupportElementFieldType("StormEventDataType");
            
            ISupportElementType eType = DataSetType.SupportElementType((int)SupportElementType.StormEventElementManager);
            (eType as IElementTypeUpdatable).SetName("StormEventGroup");
            (eType as IElementTypeUpdatable).SetId(105);
            DeleteSupportElementFieldType("StormEventDepths");
            DeleteSupportElementFieldType("StormEventIntensities");
            DeleteSupportElementFieldType("StormEventDepthType");
            DeleteSupportElementFieldType("StormEventDataType");
        }

        private void GetSystemRecordData(IDomainDataSet dataSet)
        {
            var altMgr = dataSet.AlternativeManager((int)AlternativeType.RainfallRunoffAlternative);
            var sysRec = altMgr.SystemAlternativeRecord();
            var altIDs = altMgr.ElementIDs();
            IField sysField = altMgr.SystemRecordField("RainfallRunoff_SystemStormEventID");

            // Example: if alternatives 3 and 5 exist and only 5 is local in the system record,
            // only 5 is cached along with its storm event ID.
            foreach(int id in altIDs)
            {
                if(sysRec.IsLocal(id))
                {
                    _LocalAltIds.Add(id);
                    _AltIDToRainfallID.Add(id, sysField.GetValue(id));
                }
            }
        }

        /// <summary>
        /// Looks up the storm event element type again on each call and does nothing when the label
        /// is not found, so a label that is already gone is harmless.
        /// </summary>
        private void DeleteSupportElementFieldType(string fieldLabel)
        {
            var ele = DataSetType.SupportElementType((int)SupportElementType.StormEventElementManager);
            var field = ele.FieldType(fieldLabel);
            if (field != null)
            {
                ele.DeleteFieldType(field.Id);
            }
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // The storm map must finish its post-update first, because its IdToGuidDictionary
            // feeds both the catchment map and SetSystemStormData.
            _StormMap.RunPostUpdate(dataSet, _DataSource);
            _CatchmentRainfallMap.SetIdToGuidDictionary(_StormMap.IdToGuidDictionary);
            _CatchmentRainfallMap.RunPostUpdate(dataSet);

            SetSystemStormData(dataSet);
        }

        private void SetSystemStormData(IDomainDataSet dataSet)
        {
            // This reads a field label that differs from the "RainfallRunoff_SystemStormEventID"
            // label read in GetSystemRecordData.
            var sysField = dataSet.AlternativeManager((int)AlternativeType.RainfallRunoffAlternative).SystemRecordField("SystemStormEventID") as IEditField;

            foreach(int id in _LocalAltIds)
            {
                var stormID = _AltIDToRainfallID[id];

                // Example: alternative 7 cached storm ID 12; if the dictionary maps 12 to a Guid,
                // that Guid's string is stored, and if the cached value is null or 12 is absent,
                // an empty string is stored.
                if(stormID != null && _StormMap.IdToGuidDictionary.ContainsKey((int)stormID))
                {
                    Guid g = _StormMap.IdToGuidDictionary[(int)stormID];
                    sysField.SetValue(id, g.ToString());
                }
                else
                {
                    sysField.SetValue(id, string.Empty);
                }
            }

        }
    }
}
