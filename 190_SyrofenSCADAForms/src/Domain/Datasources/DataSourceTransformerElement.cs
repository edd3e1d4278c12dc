/*
 * Builds an editable view of one SCADA data source's signal transforms for pipes, pumps and, when
 * the data set has a BaseValve element type, valves. The constructor copies each element type's
 * records from the data source's SignalTransforms collection field into flat properties, creating
 * default records for any type that has none. Forms edit those properties. Commit or Copy then
 * writes them back into the collection by record position and stores it under this or another data
 * source id. Load and save use the same field names and the same BaseValve check, so both sides
 * cover the same element types.
 */
using Syrofen.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
   /// <summary>
   /// Each instance is bound to one data set and one data source id for its whole life; both are
   /// private and set only in the constructor.
   /// </summary>
   public class DataSourceTransformerElement
   {
      /// <summary>
      /// DomainDataSet must be assigned before the first LoadData, because creating default records
      /// reads it for the BaseValve check. Pipe is loaded first, so on an empty collection it
      /// creates records for every element type, and the pump and valve loads then find theirs.
      /// </summary>
      public DataSourceTransformerElement(IDomainDataSet domainDataSet, int dataSourceID)
      {
         DomainDataSet = domainDataSet;
         DataSourceID = dataSourceID;

         LoadData(domainDataSet, dataSourceID, TransformTargetElementType.Pipe);
         LoadData(domainDataSet, dataSourceID, TransformTargetElementType.Pump);
         if (domainDataSet.DomainDataSetType().DomainElementTypeExists("BaseValve"))
         {
            LoadData(domainDataSet, dataSourceID, TransformTargetElementType.Valve);
         }

      }

      /// <summary>
      /// Writes the current property values into the collection read from this data source and
      /// stores it back under the same id.
      /// </summary>
      public void Commit()
      {
         CommitData(DataSourceID);
      }

      /// <summary>
      /// Applies the current property values to this data source's collection and stores that
      /// collection under id, so the target receives this object's edited transforms; the
      /// collection is still read from this object's own id.
      /// </summary>
      public void Copy(int id)
      {
         CommitData(id);
      }

      #region Pipe
      /// <summary>
      /// Pipe values come from the records whose pipe status is Open and Closed. The transform type
      /// is read from the Open record only, and SavePipeTransform writes it to both. The status
      /// strings are TextManager display labels and are never saved.
      /// </summary>
      public int PipeTransformType { get; set; }
      public string PipeStatusOpen { get; set; }
      public string PipeStatusClosed { get; set; }
      public int PipeOpenOperator { get; set; }
      public int PipeClosedOperator { get; set; }
      public double PipeOpenThresholdValue { get; set; }
      public double PipeClosedThresholdValue { get; set; }
      public string PipeOpenValue { get; set; }
      public string PipeClosedValue { get; set; }
      #endregion

      #region Pump
      /// <summary>
      /// Pump values follow the pipe pattern with PumpOn and PumpOff records; the transform type is
      /// read from PumpOn, is saved to both, and the status strings are labels only.
      /// </summary>
      public int PumpTransformType { get; set; }
      public string PumpStatusOn { get; set; }
      public string PumpStatusOff { get; set; }
      public int PumpStatusOnOperator { get; set; }
      public int PumpStatusOffOperator { get; set; }
      public double PumpStatusOnThresholdValue { get; set; }
      public double PumpStatusOffThresholdValue { get; set; }
      public string PumpStatusOnValue { get; set; }
      public string PumpStatusOffValue { get; set; }
      #endregion

      #region Valve
      /// <summary>
      /// Valve values cover three records, Active, Closed and Inactive; the transform type is read
      /// from Active and saved to all three. They are filled only when the data set has a BaseValve
      /// element type and otherwise keep their defaults.
      /// </summary>
      public int ValveTransformType { get; set; }
      public string ValveStatusActive { get; set; }
      public string ValveStatusClosed { get; set; }
      public string ValveStatusInactive { get; set; }
      public int ValveStatusActiveOperator { get; set; }
      public int ValveStatusClosedOperator { get; set; }
      public int ValveStatusInactiveOperator { get; set; }
      public double ValveStatusActiveThresholdValue { get; set; }
      public double ValveStatusClosedThresholdValue { get; set; }
      public double ValveStatusInactiveThresholdValue { get; set; }
      public string ValveStatusActiveValue { get; set; }
      public string ValveStatusClosedValue { get; set; }
      public string ValveStatusInactiveValue { get; set; }
      #endregion

      #region Protected Methods

      /// <summary>
      /// Ensures the data source has transform records for targetElementType, then copies them into
      /// the properties through the matching Load method. An empty collection is first filled with
      /// defaults for every supported type. A collection lacking this type gets defaults for this
      /// type only.
      /// </summary>
      void LoadData(IDomainDataSet domainDataSet, int dataSourceID, TransformTargetElementType targetElementType)
      {
         // The SignalTransforms field of ScadaDataSource holds, for each data source id, a
         // collection of transform records with a target element type, a status and the transform
         // settings.
         IEditField signalTransformsField = (IEditField)domainDataSet.FieldManager.SupportElementField("SignalTransforms", "ScadaDataSource");
         ICollectionFieldListManager collectionFlm = (ICollectionFieldListManager)signalTransformsField.GetValue(dataSourceID);

         if (collectionFlm.Count == 0)
         {
            // Defaults for every supported type are added and written back to the field, and the
            // value is read again so the lookups below run on what the field now returns.
            InitializeCollection(signalTransformsField, dataSourceID, collectionFlm);
            collectionFlm = (ICollectionFieldListManager)signalTransformsField.GetValue(dataSourceID);
         }
         IField targetElementTypeField = collectionFlm.Field("TransformTargetElementType");
         FilterContextCollection fcc = new FilterContextCollection();
         // Selects, with no sort order, the ids of records whose TransformTargetElementType equals
         // the requested type.
         fcc.Add(targetElementTypeField, ComparisonOperator.EqualTo, (int)targetElementType);
         HmIDCollection indices = (HmIDCollection)((ISelectableManager)collectionFlm).SelectElementIDs(new SortContextCollection(), fcc);

         if (indices.Count == 0)
         {
            // After the write-back, the field, filter and selection are all rebuilt against the
            // collection read again from the field.
            InitializeCollection(collectionFlm, targetElementType, dataSourceID);
            signalTransformsField.SetValue(dataSourceID, collectionFlm);
            collectionFlm = (ICollectionFieldListManager)signalTransformsField.GetValue(dataSourceID);
            targetElementTypeField = collectionFlm.Field("TransformTargetElementType");
            fcc = new FilterContextCollection();
            fcc.Add(targetElementTypeField, ComparisonOperator.EqualTo, (int)targetElementType);
            indices = (HmIDCollection)((ISelectableManager)collectionFlm).SelectElementIDs(new SortContextCollection(), fcc);
         }

         switch (targetElementType)
         {
            case TransformTargetElementType.Pump:
               LoadPumpTransform(collectionFlm, indices, targetElementType);
               break;
            case TransformTargetElementType.Valve:
               LoadValveTransform(collectionFlm, indices, targetElementType);
               break;
            case TransformTargetElementType.Pipe:
               LoadPipeTransform(collectionFlm, indices, targetElementType);
               break;
         }
      }

      #region Pipe
      /// <summary>
      /// Finds the Open and Closed records by their TransformPipeStatus value, then reads the
      /// operator, matching value and threshold from each.
      /// </summary>
      void LoadPipeTransform(ICollectionFieldListManager cflm, HmIDCollection indices, TransformTargetElementType targetElementType)
      {
         IField transformTypeField = cflm.Field("TransformType");
         IField transformStatusField = cflm.Field("TransformPipeStatus");
         IField relOperatorField = cflm.Field("RelationalOperator");
         IField substituteField = cflm.Field("SubstituteTransformType_MatchingValue");
         IField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue");

         int openIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformPipeStatus.Open);
         int closedIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformPipeStatus.Closed);

         PipeTransformType = (int)transformTypeField.GetValue(openIndex);
         PipeStatusOpen = TextManager.Current["TransformPipeStatus_OpenType".ToLowerInvariant()];
         PipeOpenOperator = (int)relOperatorField.GetValue(openIndex);
         PipeOpenValue = (string)substituteField.GetValue(openIndex);
         PipeOpenThresholdValue = (double)thresholdField.GetValue(openIndex);

         PipeStatusClosed = TextManager.Current["TransformPipeStatus_ClosedType".ToLowerInvariant()];
         PipeClosedOperator = (int)relOperatorField.GetValue(closedIndex);
         PipeClosedValue = (string)substituteField.GetValue(closedIndex);
         PipeClosedThresholdValue = (double)thresholdField.GetValue(closedIndex);

      }

      /// <summary>
      /// Writes by position: the first selected id becomes the Open record and the second the
      /// Closed record. The status field is rewritten to match, so the pairing does not depend on
      /// which record held which status before. It needs at least two pipe records among the
      /// selected ids.
      /// </summary>
      void SavePipeTransform(ICollectionFieldListManager cflm, HmIDCollection indices)
      {

         IEditField transformTypeField = cflm.Field("TransformType") as IEditField;
         IEditField transformStatusField = cflm.Field("TransformPipeStatus") as IEditField;
         IEditField relOperatorField = cflm.Field("RelationalOperator") as IEditField;
         IEditField substituteField = cflm.Field("SubstituteTransformType_MatchingValue") as IEditField;
         IEditField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue") as IEditField;

         transformTypeField.SetValue(indices[0], PipeTransformType);
         transformTypeField.SetValue(indices[1], PipeTransformType);
         transformStatusField.SetValue(indices[0], (int)TransformPipeStatus.Open);
         transformStatusField.SetValue(indices[1], (int)TransformPipeStatus.Closed);
         relOperatorField.SetValue(indices[0], PipeOpenOperator);
         relOperatorField.SetValue(indices[1], PipeClosedOperator);
         substituteField.SetValue(indices[0], PipeOpenValue);
         substituteField.SetValue(indices[1], PipeClosedValue);
         thresholdField.SetValue(indices[0], PipeOpenThresholdValue);
         thresholdField.SetValue(indices[1], PipeClosedThresholdValue);

      }

      #endregion

      #region Pump
      void LoadPumpTransform(ICollectionFieldListManager cflm, HmIDCollection indices, TransformTargetElementType targetElementType)
      {
         IField transformTypeField = cflm.Field("TransformType");
         IField transformStatusField = cflm.Field("TransformPumpStatus");
         IField relOperatorField = cflm.Field("RelationalOperator");
         IField substituteField = cflm.Field("SubstituteTransformType_MatchingValue");
         IField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue");

         int onIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformPumpStatus.PumpOn);
         int offIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformPumpStatus.PumpOff);

         PumpTransformType = (int)transformTypeField.GetValue(onIndex);
         PumpStatusOn = TextManager.Current["TransformPumpStatus_OnType".ToLowerInvariant()];
         PumpStatusOnOperator = (int)relOperatorField.GetValue(onIndex);
         PumpStatusOnValue = (string)substituteField.GetValue(onIndex);
         PumpStatusOnThresholdValue = (double)thresholdField.GetValue(onIndex);

         PumpStatusOff = TextManager.Current["TransformPumpStatus_OffType".ToLowerInvariant()];
         PumpStatusOffOperator = (int)relOperatorField.GetValue(offIndex);
         PumpStatusOffValue = (string)substituteField.GetValue(offIndex);
         PumpStatusOffThresholdValue = (double)thresholdField.GetValue(offIndex);

      }

      /// <summary>
      /// Uses the same positional scheme as the pipe save. The first id is written as PumpOn and
      /// the second as PumpOff, each with its own operator, matching value and threshold, and both
      /// with PumpTransformType.
      /// </summary>
      void SavePumpTransform(ICollectionFieldListManager cflm, HmIDCollection indices)
      {

         IEditField transformTypeField = cflm.Field("TransformType") as IEditField;
         IEditField transformStatusField = cflm.Field("TransformPumpStatus") as IEditField;
         IEditField relOperatorField = cflm.Field("RelationalOperator") as IEditField;
         IEditField substituteField = cflm.Field("SubstituteTransformType_MatchingValue") as IEditField;
         IEditField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue") as IEditField;

         transformTypeField.SetValue(indices[0], PumpTransformType);
         transformTypeField.SetValue(indices[1], PumpTransformType);

         transformStatusField.SetValue(indices[0], (int)TransformPumpStatus.PumpOn);
         transformStatusField.SetValue(indices[1], (int)TransformPumpStatus.PumpOff);

         relOperatorField.SetValue(indices[0], PumpStatusOnOperator);
         relOperatorField.SetValue(indices[1], PumpStatusOffOperator);

         substituteField.SetValue(indices[0], PumpStatusOnValue);
         substituteField.SetValue(indices[1], PumpStatusOffValue);

         thresholdField.SetValue(indices[0], PumpStatusOnThresholdValue);
         thresholdField.SetValue(indices[1], PumpStatusOffThresholdValue);

      }
      #endregion

      #region Valve
      /// <summary>
      /// Reads the three valve records by their TransformValveStatus value; the Active label is
      /// looked up under the OpenType text key.
      /// </summary>
      void LoadValveTransform(ICollectionFieldListManager cflm, HmIDCollection indices, TransformTargetElementType targetElementType)
      {
         IField transformTypeField = cflm.Field("TransformType");
         IField transformStatusField = cflm.Field("TransformValveStatus");
         IField relOperatorField = cflm.Field("RelationalOperator");
         IField substituteField = cflm.Field("SubstituteTransformType_MatchingValue");
         IField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue");

         int activeIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformValveStatus.Active);
         int closedIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformValveStatus.Closed);
         int inactiveIndex = GetIndexForTransformStatusMember(transformStatusField, indices, (int)TransformValveStatus.Inactive);

         ValveTransformType = (int)transformTypeField.GetValue(activeIndex);
         ValveStatusActive = TextManager.Current["TransformValveStatus_OpenType".ToLowerInvariant()];
         ValveStatusActiveOperator = (int)relOperatorField.GetValue(activeIndex);
         ValveStatusActiveValue = (string)substituteField.GetValue(activeIndex);
         ValveStatusActiveThresholdValue = (double)thresholdField.GetValue(activeIndex);

         ValveStatusClosed = TextManager.Current["TransformValveStatus_ClosedType".ToLowerInvariant()];
         ValveStatusClosedOperator = (int)relOperatorField.GetValue(closedIndex);
         ValveStatusClosedValue = (string)substituteField.GetValue(closedIndex);
         ValveStatusClosedThresholdValue = (double)thresholdField.GetValue(closedIndex);

         ValveStatusInactive = TextManager.Current["TransformValveStatus_InactiveType".ToLowerInvariant()];
         ValveStatusInactiveOperator = (int)relOperatorField.GetValue(inactiveIndex);
         ValveStatusInactiveValue = (string)substituteField.GetValue(inactiveIndex);
         ValveStatusInactiveThresholdValue = (double)thresholdField.GetValue(inactiveIndex);

      }

      /// <summary>
      /// Writes three records by position, with ids 0, 1 and 2 becoming Active, Closed and
      /// Inactive, so it needs at least three valve records among the selected ids.
      /// </summary>
      void SaveValveTransform(ICollectionFieldListManager cflm, HmIDCollection indices)
      {

         IEditField transformTypeField = cflm.Field("TransformType") as IEditField;
         IEditField transformStatusField = cflm.Field("TransformValveStatus") as IEditField;
         IEditField relOperatorField = cflm.Field("RelationalOperator") as IEditField;
         IEditField substituteField = cflm.Field("SubstituteTransformType_MatchingValue") as IEditField;
         IEditField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue") as IEditField;

         transformTypeField.SetValue(indices[0], ValveTransformType);
         transformTypeField.SetValue(indices[1], ValveTransformType);
         transformTypeField.SetValue(indices[2], ValveTransformType);

         transformStatusField.SetValue(indices[0], (int)TransformValveStatus.Active);
         transformStatusField.SetValue(indices[1], (int)TransformValveStatus.Closed);
         transformStatusField.SetValue(indices[2], (int)TransformValveStatus.Inactive);

         relOperatorField.SetValue(indices[0], ValveStatusActiveOperator);
         relOperatorField.SetValue(indices[1], ValveStatusClosedOperator);
         relOperatorField.SetValue(indices[2], ValveStatusInactiveOperator);

         substituteField.SetValue(indices[0], ValveStatusActiveValue);
         substituteField.SetValue(indices[1], ValveStatusClosedValue);
         substituteField.SetValue(indices[2], ValveStatusInactiveValue);

         thresholdField.SetValue(indices[0], ValveStatusActiveThresholdValue);
         thresholdField.SetValue(indices[1], ValveStatusClosedThresholdValue);
         thresholdField.SetValue(indices[2], ValveStatusInactiveThresholdValue);

      }

      #endregion

      /// <summary>
      /// Scans the selected ids in order and returns the first whose status equals statusMember, or
      /// -1 if none does; with duplicate statuses only the first match is used.
      /// </summary>
      int GetIndexForTransformStatusMember(IField transformStatusField, HmIDCollection indices, int statusMember)
      {
         foreach (int index in indices)
         {
            if ((int)transformStatusField.GetValue(index) == statusMember)
            {
               return index;
            }
         }
         return -1;
      }

      /// <summary>
      /// Fills an empty collection with default records for each supported element type, using the
      /// same BaseValve check as the constructor, then stores it under dataSourceID.
      /// </summary>
      void InitializeCollection(IEditField signalTransformsField, int dataSourceID, ICollectionFieldListManager cflm)
      {
         InitializeCollection(cflm, TransformTargetElementType.Pipe, dataSourceID);
         InitializeCollection(cflm, TransformTargetElementType.Pump, dataSourceID);
         if (DomainDataSet.DomainDataSetType().DomainElementTypeExists("BaseValve"))
         {
            InitializeCollection(cflm, TransformTargetElementType.Valve, dataSourceID);
         }

         signalTransformsField.SetValue(dataSourceID, cflm);
      }

      /// <summary>
      /// Adds one record for each member of the element type's enumerated status field. Each record
      /// uses the substitute transform, a threshold equal to the member's enumeration value and a
      /// matching value equal to the member's label. Every record gets the Less operator except the
      /// last, which gets Default; with three members, records 0 and 1 get Less and record 2 gets
      /// Default. Records are only added to cflm; callers write the collection back to the field.
      /// </summary>
      void InitializeCollection(ICollectionFieldListManager cflm, TransformTargetElementType targetElementType, int dataSourceID)
      {
         int memberCount = 0;
         IEditField targetElementTypeField = cflm.Field("TransformTargetElementType") as IEditField;
         IEditField transformTypeField = cflm.Field("TransformType") as IEditField;
         IEditField relOperatorField = cflm.Field("RelationalOperator") as IEditField;
         IEditField thresholdField = cflm.Field("ThresholdTransformType_ThresholdValue") as IEditField;
         IEditField substituteField = cflm.Field("SubstituteTransformType_MatchingValue") as IEditField;
         // The status field must also be an enumerated field, because its members decide how many
         // records are created.
         IEditField transformStatusField = GetStatusField(cflm, targetElementType);
         IEnumeratedField enumeratedField = (IEnumeratedField)transformStatusField;
         IEnumeratedMember[] members = enumeratedField.GetEnumeratedMembers();
         memberCount = members.Length;
         for (int i = 0; i < memberCount; i++)
         {
            int cflmIndex = cflm.Add();

            targetElementTypeField.SetValue(cflmIndex, (int)targetElementType);
            transformTypeField.SetValue(cflmIndex, (int)TransformType.SubstituteTransform);
            relOperatorField.SetValue(cflmIndex, (i == memberCount - 1) ? (int)RelationalOperator.Default : (int)RelationalOperator.Less);
            transformStatusField.SetValue(cflmIndex, members[i].EnumerationValue);
            thresholdField.SetValue(cflmIndex, members[i].EnumerationValue);
            substituteField.SetValue(cflmIndex, members[i].Label);
         }

      }

      /// <summary>
      /// Maps the element type to its status field name; any type other than pump, valve or pipe
      /// throws InvalidOperationException.
      /// </summary>
      IEditField GetStatusField(ICollectionFieldListManager cflm, TransformTargetElementType targetElementType)
      {
         IEditField transformStatusField = null;
         switch (targetElementType)
         {
            case TransformTargetElementType.Pump:
               transformStatusField = cflm.Field("TransformPumpStatus") as IEditField;
               break;
            case TransformTargetElementType.Valve:
               transformStatusField = cflm.Field("TransformValveStatus") as IEditField;
               break;
            case TransformTargetElementType.Pipe:
               transformStatusField = cflm.Field("TransformPipeStatus") as IEditField;
               break;
            default:
               throw new System.InvalidOperationException();
         }
         return transformStatusField;
      }

      /// <summary>
      /// The collection is always read from this object's DataSourceID, edited in place by the Save
      /// methods, and then stored under targetDataSourceId, which equals DataSourceID for Commit
      /// and is another id for Copy.
      /// </summary>
      void CommitData(int targetDataSourceId)
      {
         IEditField signalTransformsField = (IEditField)DomainDataSet.FieldManager.SupportElementField("SignalTransforms", "ScadaDataSource");
         ICollectionFieldListManager cflm = (ICollectionFieldListManager)signalTransformsField.GetValue(DataSourceID);


         SavePipeTransform(cflm, GetIndicesFor(cflm, TransformTargetElementType.Pipe));
         SavePumpTransform(cflm, GetIndicesFor(cflm, TransformTargetElementType.Pump));
         // Valve records are written only under the same BaseValve check used when loading.
         if (DomainDataSet.DomainDataSetType().DomainElementTypeExists("BaseValve"))
         {
            SaveValveTransform(cflm, GetIndicesFor(cflm, TransformTargetElementType.Valve));
         }

         signalTransformsField.SetValue(targetDataSourceId, cflm);
      }

      /// <summary>
      /// Repeats the selection made in LoadData; the Save methods pair properties with records by
      /// the order of this result.
      /// </summary>
      HmIDCollection GetIndicesFor(ICollectionFieldListManager cflm, TransformTargetElementType targetElementType)
      {
         IField targetElementTypeField = cflm.Field("TransformTargetElementType");
         FilterContextCollection fcc = new FilterContextCollection();
         fcc.Add(targetElementTypeField, ComparisonOperator.EqualTo, (int)targetElementType);
         return (HmIDCollection)((ISelectableManager)cflm).SelectElementIDs(new SortContextCollection(), fcc);
      }
      /// <summary>
      /// Both are set once in the constructor and read by CommitData and the collection
      /// initialiser.
      /// </summary>
      IDomainDataSet DomainDataSet { get; set; }
      int DataSourceID { get; set; }
      #endregion
   }
}
