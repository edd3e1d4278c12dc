/*
 * Moves storm event data into storm event groups in two phases. RunPreUpdate reads every storm
 * event element through named source fields, with unitized values in fixed working units, into
 * StormEventData objects kept in memory. The curve read depends on the event's data type.
 * RunPostUpdate then writes each one into the storm event group whose ID equals the event's ID. It
 * adds a row to the group's StormEventsCollection, fills that row, sets the group type and copies
 * the curve values. RunPreUpdate must run first. _currentID and _stormEventsCollection are the
 * shared state through which BuildStormGroup and its helpers reach the group being written. Each
 * event also gets a new Guid, exposed through IdToGuidDictionary.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class StormEventStormEventGroupMap
    {
        /// <summary>
        /// ID of the group being written; set in RunPostUpdate's loop and read by BuildStormGroup
        /// when it sets the group type.
        /// </summary>
        private int _currentID;

        /// <summary>
        /// StormEventsCollection of the current group; every GetFieldFromCollection call reads a
        /// field from it.
        /// </summary>
        private ICollectionFieldListManager _stormEventsCollection;
        private ISupportElementManager _stormGroupElementManager;
        /// <summary>
        /// Source fields keyed by field name. Dictionary.Add throws if RunPreUpdate runs twice on
        /// the same instance, because the same names would be added again.
        /// </summary>
        private Dictionary<string, IField> _SourceFieldDictionary = new Dictionary<string, IField>();
        private Dictionary<string, IField> _FieldDictionary = new Dictionary<string, IField>();
        private List<StormEventData> _StormData = new List<StormEventData>();
        /// <summary>
        /// Storm event ID to the Guid written as its storm identifier; filled only by
        /// RunPostUpdate.
        /// </summary>
        private Dictionary<int, Guid> _IdToGuidDictionary = new Dictionary<int, Guid>();
        private IDomainDataSet _DataSet;


        public void RunPreUpdate(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;

            // STORM EVENTS ------------------
            // initialize storm events
            InitializeSourceFields();
            // InitializeSourceFields above needs _DataSet, which is why it is assigned first.
            ISupportElementManager manager = dataSet.SupportElementManager((int)SupportElementType.StormEventElementManager);
            
            // Label is read through the storm event manager's modeling element field, not through
            // SupportElementField like the other source fields.
            _SourceFieldDictionary.Add("Label", manager.ModelingElementField("Label"));

            HmIDCollection ids = manager.ElementIDs();
            foreach (int id in ids)
            {
                InitializeStormDataObject(id);
            }
        }

        private void InitializeStormDataObject(int id)
        {
            // initialize storm event
            StormEventData data = new StormEventData();
            data.ID = id;
            data.Label = (string)GetSourceValue(id, "Label");
            data.ReturnEvent = (double)GetSourceValue(id, "StormEvent_ReturnEvent");
            data.StartTime = (double)GetSourceValue(id, "StormEvent_StartTime");
            data.EndTime = (double)GetSourceValue(id, "StormEvent_EndTime");
            data.Increment = (double)GetSourceValue(id, "StormEvent_Increment");
            data.Source = (string)GetSourceValue(id, "StormEvent_Source");
            data.StormEventDepth = (double)GetSourceValue(id, "StormEvent_StormEventDepth");
            data.StormEventDuration = (double)GetSourceValue(id, "StormEvent_StormEventDuration");
            data.WasConstructed = (bool)GetSourceValue(id, "StormEvent_WasConstructed");

            data.StormDataType = (StormEventDataTypeEnum)GetSourceValue(id, "StormEventDataType");
            data.StormDepthType = (StormEventDepthTypeEnum)GetSourceValue(id, "StormEventDepthType");

            // Only the three listed data types read curve values; any other type is still kept but
            // gets no Vals or Times from here.
            switch (data.StormDataType)
            {
                case StormEventDataTypeEnum.DepthStormEventType:
                    EstablishDepthStormData(data, id);
                    break;
                case StormEventDataTypeEnum.IDFStormEventType:
                    EstablishIDFStormData(data, id);
                    break;
                case StormEventDataTypeEnum.IntensityStormEventType:
                    EstablishIntensityStormData(data, id);
                    break;
            }

            _StormData.Add(data);
        }

        private void EstablishIntensityStormData(StormEventData data, int id)
        {
            // One intensity per collection row, kept in row order.
            ICollectionFieldListManager manager = (ICollectionFieldListManager)GetSourceValue(id, "StormEventIntensities");
            IField oldIntensityField = manager.Field("StormEventIntensities_StormEventIntensity");

            List<double> Vals = new List<double>();

            int count = manager.Count;
            for (int i = 0; i < count; i++)
            {
                Vals.Add((double)oldIntensityField.GetValue(i));
            }

            data.Vals = Vals;
        }

        private void EstablishDepthStormData(StormEventData data, int id)
        {
            // One depth per collection row, kept in row order.
            ICollectionFieldListManager manager = (ICollectionFieldListManager)GetSourceValue(id, "StormEventDepths");
            IField oldDepthField = manager.Field("StormEventDepths_StormEventDepth");

            List<double> Vals = new List<double>();

            int count = manager.Count;
            for (int i = 0; i < count; i++)
            {
                Vals.Add((double)oldDepthField.GetValue(i));
            }

            data.Vals = Vals;
        }

        private void EstablishIDFStormData(StormEventData data, int id)
        {
            // Intensity and time are read from the same row, so Vals[i] and Times[i] always form
            // one IDF point and both lists have the same length.
            ICollectionFieldListManager manager = (ICollectionFieldListManager)GetSourceValue(id, "IDFCurve");
            IField oldIntensityField = manager.Field("IDFCurve_IDFIntensity");
            IField oldTimeField = manager.Field("IDFCurve_IDFTime");

            List<double> Vals = new List<double>();
            List<double> ITimes = new List<double>();

            int count = manager.Count;
            for (int i = 0; i < count; i++)
            {
                Vals.Add((double)oldIntensityField.GetValue(i));
                ITimes.Add((double)oldTimeField.GetValue(i));
            }

            data.Vals = Vals;
            data.Times = ITimes;
        }

        /// <summary>
        /// Registers each storm event field by name. Unitized ones get a working unit, so values
        /// are read in years, minutes or inches. BuildStormGroup sets the same units on the target
        /// fields, so numbers pass through without conversion.
        /// </summary>
        private void InitializeSourceFields()
        {
            // Note: passing 10 assumes that we always get the storm event field.

            InitializeSourceField("StormEvent_ReturnEvent", UnitConversionManager.UnitIndex.Years);
            InitializeSourceField("StormEvent_StartTime", UnitConversionManager.UnitIndex.Minutes);
            InitializeSourceField("StormEvent_EndTime", UnitConversionManager.UnitIndex.Minutes);
            InitializeSourceField("StormEvent_Increment", UnitConversionManager.UnitIndex.Minutes);
            InitializeSourceField("StormEvent_Source");
            InitializeSourceField("StormEvent_StormEventDepth", UnitConversionManager.UnitIndex.Inches);
            InitializeSourceField("StormEvent_StormEventDuration", UnitConversionManager.UnitIndex.Minutes);
            InitializeSourceField("StormEvent_WasConstructed");
            InitializeSourceField("StormEventDataType");
            InitializeSourceField("StormEventDepths");
            InitializeSourceField("StormEventIntensities");
            InitializeSourceField("IDFCurve");
            InitializeSourceField("StormEventDepthType");

        }

        private void InitializeSourceField(string fieldName)
        {
            IField field = _DataSet.FieldManager.SupportElementField(fieldName, 10);
            _SourceFieldDictionary.Add(fieldName, field);
        }

        private void InitializeSourceField(string fieldName, UnitConversionManager.UnitIndex workingUnitIndex)
        {
            IField field = _DataSet.FieldManager.SupportElementField(fieldName, 10);
            ((IUnitizedField)field).WorkingUnitIndex = workingUnitIndex;
            _SourceFieldDictionary.Add(fieldName, field);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that InitializeSourceFields or RunPreUpdate did
        /// not register.
        /// </summary>
        private object GetSourceValue(int id, string fieldName)
        {
            IField field = _SourceFieldDictionary[fieldName];
            object val = field.GetValue(id);
            return val;
        }

        public void RunPostUpdate(IDomainDataSet dataSet, DynamicDataSource dataSource)
        {
            _DataSet = dataSet;

            _stormGroupElementManager = _DataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            IEditField stormCollectionField = (IEditField)_stormGroupElementManager.SupportElementField("StormEventsCollection");
            IEditField stormEventGroupTypeField = (IEditField)_stormGroupElementManager.SupportElementField("StormEventGroupType");

            foreach (StormEventData item in _StormData)
            {
                _currentID = item.ID;
                // The group is looked up with the storm event's own ID, so a group with that ID
                // must exist.
                _stormEventsCollection = (ICollectionFieldListManager)stormCollectionField.GetValue(_currentID);
                // Appends a row; BuildStormGroup writes to row 0, which is the added row when the
                // collection started empty.
                _stormEventsCollection.Add();
                               
                BuildStormGroup(item);
                
                // Writes the edited collection back to the group.
                stormCollectionField.SetValue(_currentID, _stormEventsCollection);
            }
        }

        private void BuildStormGroup(StormEventData data)
        {
            // Dictionary.Add throws if two storm events share an ID.
            Guid newStormGuid = Guid.NewGuid();
            _IdToGuidDictionary.Add(data.ID, newStormGuid);

            IEditField field = GetFieldFromCollection("StormEventsCollection_Label");
            field.SetValue(0, data.Label);
            field = GetFieldFromCollection("StormEventsCollection_ReturnEvent", UnitConversionManager.UnitIndex.Years);
            field.SetValue(0, data.ReturnEvent);
            field = GetFieldFromCollection("StormEventsCollection_StormIdentifier");
            // Guid.ToString() gives the default format of 32 hex digits with hyphens.
            field.SetValue(0, GetStringFromGuid(newStormGuid));
            field = GetFieldFromCollection("StormEvent_StartTime", UnitConversionManager.UnitIndex.Minutes);
            field.SetValue(0, data.StartTime);
            field = GetFieldFromCollection("StormEvent_EndTime", UnitConversionManager.UnitIndex.Minutes);
            field.SetValue(0, data.EndTime);
            field = GetFieldFromCollection("StormEvent_Increment", UnitConversionManager.UnitIndex.Minutes);
            field.SetValue(0, data.Increment);
            field = GetFieldFromCollection("StormEvent_Source");
            field.SetValue(0, data.Source);
            field = GetFieldFromCollection("StormEvent_WasConstructed");
            field.SetValue(0, data.WasConstructed);
            field = GetFieldFromCollection("StormEvent_StormEventDepth", UnitConversionManager.UnitIndex.Inches);
            field.SetValue(0, data.StormEventDepth);
            field = GetFieldFromCollection("StormEvent_StormEventDuration", UnitConversionManager.UnitIndex.Minutes);
            field.SetValue(0, data.StormEventDuration);

            // set the storm event group type
            IEditField stormEventGroupTypeField = (IEditField)_stormGroupElementManager.SupportElementField("StormEventGroupType");

            // Depth maps to Rainfall, IDF to IdfCurveEquationType and intensity to Intensity; any
            // other data type sets no group type and writes no curve.
            switch (data.StormDataType)
            {
                case StormEventDataTypeEnum.DepthStormEventType:
                    stormEventGroupTypeField.SetValue(_currentID, StormEventGroupTypeEnum.Rainfall);
                    BuildDepthCurves(data);
                    break;
                case StormEventDataTypeEnum.IDFStormEventType:
                    stormEventGroupTypeField.SetValue(_currentID, StormEventGroupTypeEnum.IdfCurveEquationType);
                    BuildIDFTableData(data);
                    break;
                case StormEventDataTypeEnum.IntensityStormEventType:
                    stormEventGroupTypeField.SetValue(_currentID, StormEventGroupTypeEnum.Intensity);
                    BuildIntensityData(data);
                    break;
            }
        }

        private string GetStringFromGuid(Guid guid)
        {
            return guid.ToString();
        }

        private void BuildIntensityData(StormEventData data)
        {
            // Intensity events use the same Depth_And_Intensity event type as depth events.
            GetFieldFromCollection("StormEventType").SetValue(0, StormEventTypeEnum.Depth_And_Intensity);
            ICollectionFieldListManager manager = (ICollectionFieldListManager)GetFieldFromCollection("StormEventIntensities").GetValue(0);
            IEditField field = (IEditField)manager.Field("StormEventIntensities_StormEventIntensity");

            List<double> vals = data.Vals;
            foreach (double item in vals)
            {
                // Each value gets a new row, written at the index that Add returns.
                int index = manager.Add();
                field.SetValue(index, item);
            }
            
            // set the storm event intensities field
            GetFieldFromCollection("StormEventIntensities").SetValue(0, manager);

        }

        private void BuildIDFTableData(StormEventData data)
        {
            GetFieldFromCollection("StormEventType").SetValue(0, StormEventTypeEnum.IDF_Table);
            ICollectionFieldListManager manager = (ICollectionFieldListManager)GetFieldFromCollection("IDFCurve").GetValue(0);
            IEditField intensityField = (IEditField)manager.Field("IDFCurve_IDFIntensity");
            IEditField timeField = (IEditField)manager.Field("IDFCurve_IDFTime");

            int size = data.Vals.Count;
            // Loops over Vals and indexes Times with the same i; RunPreUpdate filled both lists to
            // equal length.
            for (int i = 0; i < size; i++)
            {
                double val = data.Vals[i];
                double time = data.Times[i];
                int index = manager.Add();
                intensityField.SetValue(i, val);
                timeField.SetValue(i, time);
            }

            // Stores the filled IDF collection back into row 0 of the event collection.
            GetFieldFromCollection("IDFCurve").SetValue(0, manager);
        }

        private void BuildDepthCurves(StormEventData data)
        {
            GetFieldFromCollection("StormEventType").SetValue(0, StormEventTypeEnum.Depth_And_Intensity);

            // Only the cumulative and incremental types are copied; any other depth type leaves
            // the target field unchanged.
            switch (data.StormDepthType)
            {
                case StormEventDepthTypeEnum.CumulativeDepthType:
                    GetFieldFromCollection("StormEventDepthType").SetValue(0, StormEventDepthTypeEnum.CumulativeDepthType);
                    break;
                case StormEventDepthTypeEnum.IncrementalDepthType:
                    GetFieldFromCollection("StormEventDepthType").SetValue(0, StormEventDepthTypeEnum.IncrementalDepthType);
                    break;
            }

            ICollectionFieldListManager manager = (ICollectionFieldListManager)GetFieldFromCollection("StormEventDepths").GetValue(0);
            IEditField field = (IEditField)manager.Field("StormEventDepths_StormEventDepth");

            List<double> vals = data.Vals;
            foreach (double item in vals)
            {
                int index = manager.Add();
                field.SetValue(index, item);
            }
            
            // set the storm event depths field
            GetFieldFromCollection("StormEventDepths").SetValue(0, manager);
        }

        private IEditField GetFieldFromCollection(string fieldName)
        {
            return (IEditField)_stormEventsCollection.Field(fieldName);
        }

        /// <summary>
        /// Sets the working unit on the target field so the values written are taken in the same
        /// units used when reading them.
        /// </summary>
        private IEditField GetFieldFromCollection(string fieldName, UnitConversionManager.UnitIndex workingUnitIndex)
        {
            IUnitizedField unitizedField = _stormEventsCollection.Field(fieldName) as IUnitizedField;
            unitizedField.WorkingUnitIndex = workingUnitIndex;
            
            return (IEditField)unitizedField;
        }

        public Dictionary<int, Guid> IdToGuidDictionary
        {
            // Empty until RunPostUpdate runs; then holds one Guid per storm event written.
            get { return _IdToGuidDictionary; }
        }
    }
}
