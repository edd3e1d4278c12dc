/*
 * Static helpers that read field values for domain elements. BuildReferencedLabelMap turns a
 * reference field into a map from referenced element id to label, and adds a localized "none"
 * entry under id 0. GetValuesForElementList picks a scenario-aware read path through
 * GetValuesForElementListImpl. If the first read fails in one of the recognized ways, it prunes
 * element ids the manager no longer has and reads once more. The pruned list is handed back
 * through its ref parameter.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Collections;
using Syrofen.Support.Library;

namespace Syrofen.Mapping.Support
{
   public class MappingDomainLibrary
   {
      /// <summary>
      /// The private constructor blocks instances, since every member is static.
      /// </summary>
      private MappingDomainLibrary()
      {
      }

      /// <summary>
      /// A null field returns an empty HmIDToObjectHashtable, without the id 0 "none" entry that
      /// every other path adds.
      /// </summary>
      public static IDictionary BuildReferencedLabelMap(IReferenceField referencefield)
      {
         if (referencefield == null)
         {
            return new HmIDToObjectHashtable();
         }
         IModelingElementManager manager = referencefield.ReferencedElementManager;
         IDictionary labelMap;

         if (manager is IDomainElementManager)
         {
            // The cast requires a domain element manager to come with an IDomainField, or it
            // throws InvalidCastException. Example: unique values {0, 5, 7} become ids {5, 7}.
            int[] ids = (int[])((IDomainField)referencefield).GetUniqueValues();
            HmIDCollection refIDs = new HmIDCollection(ids);
            // Zero is dropped here because id 0 gets the "none" text after the lookup. Only the
            // first zero is removed, which covers every case when the values are unique.
            int index = refIDs.IndexOf(0);
            if (index >= 0)
            {
               refIDs.RemoveAt(index);
            }

            IField labelField = manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);

            // Labels are fetched only for the ids this field actually references, not for every
            // element of the manager.
            labelMap = labelField.GetValues(refIDs);
         }
         else
         {
            IField labelField = manager.ModelingElementField("Label");
            // For managers that are not domain element managers, every label of the manager is
            // read.
            labelMap = labelField.GetValues();
         }

         // The labels are copied into a new Hashtable, so setting key 0 never writes into the
         // collection the field returned. Example: {5: "J-5", 7: "J-7"} becomes {5: "J-5", 7:
         // "J-7", 0: none text}.
         IDictionary results = new Hashtable(labelMap);
         results[0] = TextManager.Current["noneWithBrackets"];

         return results;
      }

      public static IDictionary GetValuesForElementList(IField field, IDomainElementManager manager, ref HmIDCollection elementIds)
      {
         // Scenario id 0 skips every scenario-specific branch in GetValuesForElementListImpl and
         // goes straight to a plain field read.
         return GetValuesForElementList(field, manager, ref elementIds, 0);
      }

      /// <summary>
      /// Makes at most two attempts. A COM exception with one of the two recognized error codes, or
      /// a NullReferenceException, triggers the retry; any other COM exception is rethrown, and
      /// exceptions from the second attempt reach the caller.
      /// </summary>
      public static IDictionary GetValuesForElementList(IField field, IDomainElementManager manager, ref HmIDCollection elementIds, int scenarioId)
      {
         bool tryAgain = false;
         IDictionary results = null;
         try
         {
            results = GetValuesForElementListImpl(field, manager, elementIds, scenarioId);
         }
         catch (System.Runtime.InteropServices.COMException exception)
         {
            TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(MappingDomainLibrary), "GetValuesForElementList", exception);
            if (!IsCOMExceptionOfNoCurrentRecordType(exception))
            {
               throw exception;
            }
            tryAgain = true;
         }
         catch (NullReferenceException)
         {
            tryAgain = true;
         }

         if (tryAgain)
         {
            // Keeps only the ids the manager still reports as existing, in their original order.
            // Example: {3, 8, 12} with 8 gone becomes {3, 12}, and the caller's variable then
            // refers to this new collection.
            HmIDCollection existingElementIds = new HmIDCollection(elementIds.Count);
            for (int i = 0; i < elementIds.Count; i++)
            {
               int elementId = elementIds[i];
               if (manager.Exists(elementId))
               {
                  existingElementIds.Add(elementId);
               }
            }
            elementIds = existingElementIds;
            results = GetValuesForElementListImpl(field, manager, elementIds, scenarioId);
         }
         return results;
      }

      /// <summary>
      /// Chooses a read by field kind when scenarioId is positive. Each branch falls back to a
      /// broader read when the targeted read gives nothing for a non-empty id list. An empty but
      /// non-null result from a branch is returned as it is; only a null result reaches the generic
      /// read at the end.
      /// </summary>
      private static IDictionary GetValuesForElementListImpl(IField field, IDomainElementManager manager, HmIDCollection elementIds, int scenarioId)
      {
         IDictionary results = null;
         if (scenarioId > 0)
         {
            if (field is IAlternativeField)
            {
               (field as IAlternativeField).ActiveAlternativeID = (manager.DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario).AlternativeID((field as IAlternativeField).AlternativeType.Id);
               results = field.GetValues(elementIds);
               if (((results == null) || (results.Count == 0)) && (elementIds != null) && (elementIds.Count > 0))
               {
                  results = field.GetValues();
               }
            }
            else if (field is IResultNonTimeVariantField)
            {
               results = (field as IResultNonTimeVariantField).GetValuesForElementIDs(elementIds, scenarioId);
               if (((results == null) || (results.Count == 0)) && (elementIds != null) && (elementIds.Count > 0))
               {
                  // The fallback passes a one-item collection holding the manager's element type
                  // id, not element ids, to the result field's GetValues.
                  HmIDCollection topologyIds = new HmIDCollection(1);
                  topologyIds.Add(manager.DomainElementType().Id);
                  results = (field as IResultNonTimeVariantField).GetValues(topologyIds, scenarioId);
               }
            }
            else if (field is IResultTimeVariantField)
            {
               IResultTimeVariantField var = field as IResultTimeVariantField;
               IScenario scenario = (IScenario)(manager.DomainDataSet.ScenarioManager.Element(scenarioId));
               // Time-variant results are read at the scenario's currently active time step only.
               int timeStepIndex = scenario.ActiveTimeStep;
               results = var.GetValuesForElementIDs(elementIds, scenarioId, timeStepIndex);
               if ((results == null) || (results.Count == 0))
               {
                  if ((elementIds != null) && (elementIds.Count > 0))
                  {
                     HmIDCollection topologyIds = new HmIDCollection(1);
                     topologyIds.Add(manager.DomainElementType().Id);
                     results = var.GetValues(topologyIds, scenarioId, timeStepIndex);
                  }
               }
            }
         }

         // Reached for scenario 0, for field kinds not handled above, or when a branch produced
         // null. The read for the given ids falls back to all values of the field if it returns
         // nothing for a non-empty id list.
         if (results == null)
         {
            results = field.GetValues(elementIds);
            if (((results == null) || (results.Count == 0)) && (elementIds != null) && (elementIds.Count > 0))
            {
               results = field.GetValues();
            }
         }
         return results;
      }

      private static bool IsCOMExceptionOfNoCurrentRecordType(System.Runtime.InteropServices.COMException e)
      {
         // Compares ErrorCode against two fixed values. Any other code makes
         // GetValuesForElementList rethrow instead of retrying.
         return e.ErrorCode == -2147467259 || e.ErrorCode == -2146825267;
      }
   }
}
