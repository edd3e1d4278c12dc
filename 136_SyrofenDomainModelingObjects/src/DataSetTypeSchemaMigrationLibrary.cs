/*
 * Brings a domain data set type's live element types, field types and stored queries into line
 * with an expected schema version, then records that version on it. Each category (support element
 * types, data-set and calculation-option fields, alternative types, domain element types, stored
 * queries) follows one pattern: CollectNewElementTypes compares the current and expected metadata
 * tables by name, giving IDs to add, IDs to correct and IDs to remove; new types are added, IDs
 * corrected, field types synchronized through GetFieldTypesDifferences and UpdateFieldType, and
 * removed types deleted last. Caller-supplied delegates decide whether a standard element or field
 * type may be removed. A sub-schema, recognized by a nonzero parent data set type ID, identifies
 * types by a hash of their name instead of the schema's numeric ID. Afterwards the user-defined
 * metadata rows of the source schema are copied into the target schema's metadata cache.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects
{
  #region Class DataSetTypeSchemaMigrationLibrary

  /// <summary>
  /// Holds no fields; each member is static, and the only state left behind after a call, besides
  /// the data set and metadata edits, is the sort that AddStoredQueries sets on the expected
  /// StoredQuery table's default view.
  /// </summary>
  public sealed class DataSetTypeSchemaMigrationLibrary
  {
    #region Methods

    // Creates consistent state between schema versions - including domain specific element types.
    public static void Migrate(IDomainDataSetType domainDataSetType, SchemaVersion expectedSchema, IProgressIndicator progressIndicator)
    {
        // Passes ShouldRemoveBasic for the alternative-type, domain-element-type and domain-field
        // handlers. That delegate returns true for any input, so every standard type or field
        // found absent from the expected schema is removed without any caller decision.
        Migrate(domainDataSetType, expectedSchema,
          new ElementTypeEventHandler(ShouldRemoveBasic), new ElementTypeEventHandler(ShouldRemoveBasic), new FieldTypeEventHandler(ShouldRemoveBasic),
          progressIndicator);
    }

    // Creates consistent state between schema versions - including domain specific element types.
    public static void Migrate(IDomainDataSetType domainDataSetType, SchemaVersion expectedSchema, 
        ElementTypeEventHandler shouldRemoveAlternativeTypeEventHandler, ElementTypeEventHandler shouldRemoveDomainElementTypeEventHandler, FieldTypeEventHandler shouldRemoveDomainFieldTypeEventHandler,
        IProgressIndicator progressIndicator)
    {
        // In this path the support and alternative field removals are approved through this
        // delegate; only the domain field handler and the two element handlers can come from the
        // caller.
        FieldTypeEventHandler shouldRemoveBasicField = new FieldTypeEventHandler(ShouldRemoveBasic);

        // Cancellation is switched off for the whole run, since stopping between phases would
        // leave some categories migrated and others not; the five tasks registered next give the
        // indicator its headings before any phase starts.
        progressIndicator.CanCancel = false;
        progressIndicator.AddTask(TextManager.Current["domainUpdateCalculationOptions"]);
        progressIndicator.AddTask(TextManager.Current["domainUpdateSupportElementTypes"]);
        progressIndicator.AddTask(TextManager.Current["domainUpdateAlternativeTypes"]);
        progressIndicator.AddTask(TextManager.Current["domainUpdateDomainElementTypes"]);
        progressIndicator.AddTask(TextManager.Current["domainUpdateCustomUpdates"]);

        try
        {
            // The source schema is read from the data set itself, so the data set's concrete type
            // must derive from DomainDataSetTypeBase; otherwise the cast throws
            // InvalidCastException before anything is changed.
            SchemaVersion sourceSchema = ((DomainDataSetTypeBase)domainDataSetType).GetSchema();


            // Null handlers are replaced by ShouldRemoveBasic here. This matters because
            // DeleteAlternativeTypes and DeleteDomainElementTypes invoke their element handlers
            // without a null check, so a null reaching them would throw as soon as a standard type
            // is flagged for removal.
            MigrateBasic(domainDataSetType, sourceSchema, 
            expectedSchema,
             shouldRemoveBasicField, shouldRemoveBasicField,
            (shouldRemoveDomainFieldTypeEventHandler == null ? new FieldTypeEventHandler(ShouldRemoveBasic) : shouldRemoveDomainFieldTypeEventHandler),
        (shouldRemoveDomainElementTypeEventHandler == null ? new ElementTypeEventHandler(ShouldRemoveBasic) : shouldRemoveDomainElementTypeEventHandler),
          (shouldRemoveAlternativeTypeEventHandler == null ? new ElementTypeEventHandler(ShouldRemoveBasic) : shouldRemoveAlternativeTypeEventHandler),
          progressIndicator);


            // Runs after MigrateBasic, so the data set is compared only with the expected schema's
            // own rows; the user-defined rows of the source schema are appended to the expected
            // metadata cache afterwards, ready to be saved with it.
            CopyNonStandardTypesToMetaData(sourceSchema, expectedSchema);
            // The new version is stamped only after every phase and the metadata copy have
            // returned; an exception anywhere above skips this line and leaves the stored version
            // as it was.
            domainDataSetType.SetSchemaVersion(expectedSchema.ToVersion());


            // Advances and closes the indicator's current task before the finally block reports
            // completion.
            progressIndicator.IncrementStep();
            progressIndicator.EndTask();
        }
        finally
        {
            // Done runs even when a phase throws, so the indicator is released in every case; the
            // exception itself still propagates to the caller.
            progressIndicator.Done();
        }
    }

    // Creates consistent state between schema versions - not including domain specific types.
    public static void MigrateBasic(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, 
        FieldTypeEventHandler shouldRemoveSupportFieldTypeEventHandler, FieldTypeEventHandler shouldRemoveAlternativeFieldTypeEventHandler, 
        FieldTypeEventHandler shouldRemoveDomainFieldTypeEventHandler, IProgressIndicator progressIndicator)
    {
        // Fills the two element handlers with ShouldRemoveBasic, so every standard alternative
        // type and domain element type missing from the expected schema is deleted. The three
        // field handlers are passed through unchanged and may be null, which the field paths that
        // delete treat as approval.
        MigrateBasic(domainDataSetType, currentSchema, expectedSchema, shouldRemoveSupportFieldTypeEventHandler, shouldRemoveAlternativeFieldTypeEventHandler, shouldRemoveDomainFieldTypeEventHandler, new ElementTypeEventHandler(ShouldRemoveBasic), new ElementTypeEventHandler(ShouldRemoveBasic), progressIndicator);
    }

    // Creates consistent state between schema versions - not including domain specific types.
    public static void MigrateBasic(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, FieldTypeEventHandler shouldRemoveSupportFieldTypeEventHandler, FieldTypeEventHandler shouldRemoveAlternativeFieldTypeEventHandler, FieldTypeEventHandler shouldRemoveDomainFieldTypeEventHandler, ElementTypeEventHandler shouldRemoveDomainElementTypeEventHandler, ElementTypeEventHandler shouldRemoveAlternativeTypeEventHandler, IProgressIndicator progressIndicator)
        {
            // Support element types go first: field types migrated later resolve Referenced
            // targets through SupportElementType(id) in UpdateFieldType, which needs these IDs
            // already corrected. Each phase here opens a one-step task, runs, then advances and
            // closes it.
            progressIndicator.AddTask(TextManager.Current["domainUpdateSupportElementTypes"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(1);
            MigrateSupportElementTypes(domainDataSetType, currentSchema, expectedSchema, shouldRemoveSupportFieldTypeEventHandler);
            progressIndicator.IncrementStep();
            progressIndicator.EndTask();

            // Data-set-level fields, modeling element fields and calculation option fields share
            // one progress task of a single step.
            progressIndicator.AddTask(TextManager.Current["domainUpdateCalculationOptions"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(1);

            MigrateDomainDataSetFieldTypes(domainDataSetType, currentSchema, expectedSchema);
            MigrateCalculationOptionTypes(domainDataSetType, currentSchema, expectedSchema);
            progressIndicator.IncrementStep();
            progressIndicator.EndTask();

            // Alternative types must be migrated before domain element types:
            // UpdateDomainElementFieldTypes resolves alternatives by name, and AddDomainFieldTypes
            // attaches a field that must already exist on the alternative, using that field's ID.
            progressIndicator.AddTask(TextManager.Current["domainUpdateAlternativeTypes"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(1);
            MigrateAlternativeTypes(domainDataSetType, currentSchema, expectedSchema, shouldRemoveAlternativeFieldTypeEventHandler, shouldRemoveAlternativeTypeEventHandler);
            progressIndicator.IncrementStep();
            progressIndicator.EndTask();

            // Opens its own progress tasks for the sub-steps that have work, so it is not wrapped
            // in a task here.
            MigrateDomainElementTypes(domainDataSetType, currentSchema, expectedSchema, progressIndicator, shouldRemoveDomainFieldTypeEventHandler, shouldRemoveDomainElementTypeEventHandler);

            // Stored queries run last and open no progress task; queries missing from the expected
            // schema are deleted by name regardless of any removal handler.
            MigrateStoredQueries(domainDataSetType, currentSchema, expectedSchema);
        }

        /// <summary>
        /// Runs the common order for support element types: compare, add new types by name, correct
        /// IDs, synchronize field types, then delete. Deletion comes last because the ID pass can
        /// swap the ID held by a type scheduled for removal and rewrites idsRemoved to match; field
        /// synchronization walks only expected rows, so types being removed are not visited.
        /// </summary>
        public static void MigrateSupportElementTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
            {
                // A nonzero parent ID marks a sub-schema; in that mode types are matched by name,
                // and the ID a type should carry is StringLibrary.GetHashCode of its name rather
                // than the schema's ID column.
                bool isSubSchema = domainDataSetType.ParentDomainDataSetTypeID != 0;
                HmIDCollection idsRemoved;
                HmIDCollection idsDifferent;

                HmIDCollection idsToProcess = CollectNewElementTypes(currentSchema.MetaDataCache.SupportElementType, expectedSchema.MetaDataCache.SupportElementType, isSubSchema, out idsDifferent, out idsRemoved);

                // New types are created by name only; their IDs are corrected in the next call,
                // because CollectNewElementTypes also places every new ID in idsDifferent.
                AddSupportElementTypes(idsToProcess, domainDataSetType, expectedSchema.MetaDataCache);

                ChangeSupportElementTypeIDs(domainDataSetType, idsDifferent, idsRemoved, expectedSchema.MetaDataCache.SupportElementType, isSubSchema);

                // The caller's handler decides each support field removal; a null handler lets
                // every standard field absent from the expected schema be deleted.
                UpdateSupportElementFieldTypes(domainDataSetType, expectedSchema.MetaDataCache.SupportElementType, beforeRemoveFieldTypeEventHandler, isSubSchema);

                // Removal is limited to standard types, so a user-defined support type absent from
                // the expected schema stays in the data set.
                DeleteSupportElementTypes(domainDataSetType, idsRemoved);
            }

        // Creates consistent state between schema versions - only updates alternative types and field types.
        public static void MigrateAlternativeTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
        {
            // Passes a null field handler, so every standard alternative field absent from the
            // expected schema is deleted without a callback.
            MigrateAlternativeTypes(domainDataSetType, currentSchema, expectedSchema, null);
        }

        // Creates consistent state between schema versions - only updates alternative types and field types.
        public static void MigrateAlternativeTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
        {
            // Defaults the alternative-type handler to ShouldRemoveBasic; DeleteAlternativeTypes
            // invokes it without a null check, so this overload supplies a non-null delegate.
            MigrateAlternativeTypes(domainDataSetType, currentSchema, expectedSchema, beforeRemoveFieldTypeEventHandler, new ElementTypeEventHandler(ShouldRemoveBasic));
        }

        // Creates consistent state between schema versions - only updates alternative types and field types.
        public static void MigrateAlternativeTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, ElementTypeEventHandler beforeRemoveAlternativeTypeEventHandler)
        {
            // Same sub-schema test as the other phases; it selects hash-based ID matching and
            // name-based row lookup for everything below.
            bool isSubSchema = domainDataSetType.ParentDomainDataSetTypeID != 0;
            HmIDCollection idsRemoved;
            HmIDCollection idsDifferent;

            HmIDCollection idsToProcess = CollectNewElementTypes(currentSchema.MetaDataCache.AlternativeType, expectedSchema.MetaDataCache.AlternativeType, isSubSchema, out idsDifferent, out idsRemoved);

            // New alternatives get their label here; their IDs are fixed by
            // ChangeAlternativeTypeIDs, since every new ID is also in idsDifferent.
            AddAlternativeTypes(idsToProcess, domainDataSetType, expectedSchema.MetaDataCache);

            // No removal list is passed here, so idsRemoved keeps the IDs it held when it was
            // collected.
            ChangeAlternativeTypeIDs(domainDataSetType, idsDifferent, expectedSchema.MetaDataCache.AlternativeType, isSubSchema);

            // Regular fields are synchronized against DomainElementFieldType rows, then the
            // separate system record fields against SystemRecordFieldType rows; both receive the
            // same handler.
            UpdateAlternativeFieldTypes(domainDataSetType, expectedSchema.MetaDataCache.AlternativeType, beforeRemoveFieldTypeEventHandler, isSubSchema);

            UpdateSystemRecordFieldTypes(domainDataSetType, expectedSchema.MetaDataCache.AlternativeType, beforeRemoveFieldTypeEventHandler, isSubSchema);

            // Each removed ID is looked up and, if standard, offered to the handler before
            // deletion; the handler must be non-null.
            DeleteAlternativeTypes(domainDataSetType, idsRemoved, beforeRemoveAlternativeTypeEventHandler);
        }

            // Creates consistent state between schema versions - only updates domain element types.
            public static void MigrateDomainElementTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
            {
                // Supplies a NullProgressIndicator so callers without a progress display can run
                // this phase, and ShouldRemoveBasic so every standard domain element type absent
                // from the expected schema is deleted.
                MigrateDomainElementTypes(domainDataSetType, currentSchema, expectedSchema, new NullProgressIndicator(), beforeRemoveFieldTypeEventHandler, new ElementTypeEventHandler(ShouldRemoveBasic));
            }

            // Creates consistent state between schema versions - only updates domain element types.
            public static void MigrateDomainElementTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema, IProgressIndicator progressIndicator, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, ElementTypeEventHandler beforeRemoveDomainElementTypeEventHandler)
            {
                bool isSubSchema = domainDataSetType.ParentDomainDataSetTypeID != 0;
                HmIDCollection idsRemoved;
                HmIDCollection idsDifferent;

                HmIDCollection idsToProcess = CollectNewElementTypes(currentSchema.MetaDataCache.DomainElementType, expectedSchema.MetaDataCache.DomainElementType, isSubSchema, out idsDifferent, out idsRemoved);

                // Uses the caller's indicator; each sub-step opens a task only when it has work,
                // except CheckAndUpdateInheritance, which opens one on every call.
                AddDomainElementTypes(idsToProcess, domainDataSetType, expectedSchema.MetaDataCache, progressIndicator);

                ChangeDomainElementTypeIDs(domainDataSetType, idsDifferent, idsRemoved, expectedSchema.MetaDataCache.DomainElementType, isSubSchema, progressIndicator);

                // Must follow the ID pass because it finds each type's expected row by the type's
                // current ID; a type whose ID has no expected row keeps its parent.
                CheckAndUpdateInheritance(domainDataSetType, expectedSchema.MetaDataCache.DomainElementType, progressIndicator);

                UpdateDomainElementFieldTypes(domainDataSetType, expectedSchema.MetaDataCache.DomainElementType, beforeRemoveFieldTypeEventHandler, isSubSchema, progressIndicator);

                // Deletion runs after field synchronization, which walks only expected rows;
                // DropObsoleteObjects is then asked of every alternative type once types and
                // fields are gone.
                DeleteDomainElementTypes(domainDataSetType, idsRemoved, beforeRemoveDomainElementTypeEventHandler, progressIndicator);

                DropObsoleteObjects(domainDataSetType);
            }

            // Creates consistent state between schema versions - only updates calculation options element types and field types.
            public static void MigrateCalculationOptionTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
            {
                // Calculation options are keyed by numerical engine type. There is no deletion
                // step, so engines absent from the expected schema stay in the data set.
                bool isSubSchema = domainDataSetType.ParentDomainDataSetTypeID != 0;
                HmIDCollection idsRemoved;
                HmIDCollection idsDifferent;

                HmIDCollection idsToProcess = CollectNewElementTypes(currentSchema.MetaDataCache.NumericalEngineType, expectedSchema.MetaDataCache.NumericalEngineType, isSubSchema, out idsDifferent, out idsRemoved);

                AddNumericalEngineTypes(idsToProcess, domainDataSetType, expectedSchema.MetaDataCache);

                // Sets IDs directly to the expected schema's values, also in a sub-schema; see
                // ChangeNumericalEngineTypeIDs.
                ChangeNumericalEngineTypeIDs(domainDataSetType, idsDifferent, expectedSchema.MetaDataCache.NumericalEngineType);

                UpdateCalculationOptionFieldTypes(domainDataSetType, expectedSchema.MetaDataCache.NumericalEngineType, isSubSchema);
            }

            // Creates consistent state between schema versions - only updates data set and modeling element field types.
            public static void MigrateDomainDataSetFieldTypes(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
            {
                // The live side is read from the data set's own field collections, and only
                // additions and updates are applied, so data-set and modeling element fields
                // absent from the expected schema remain.
                bool isSubSchema = domainDataSetType.ParentDomainDataSetTypeID != 0;

                SynchronizeDomainDataSetFieldTypes(domainDataSetType, domainDataSetType.FieldTypes(), expectedSchema.MetaDataCache.DomainDataSetFieldType, expectedSchema.MetaDataCache, isSubSchema);
                // Scenario, selection set and embedded sticky object each get their own
                // comparison, because ModelingElementFieldType rows are filtered by the modeling
                // element type name.
                SynchronizeModelingElementFieldTypes(domainDataSetType, ModelingElementType.Scenario, expectedSchema.MetaDataCache.ModelingElementFieldType, expectedSchema.MetaDataCache, isSubSchema);
                SynchronizeModelingElementFieldTypes(domainDataSetType, ModelingElementType.SelectionSet, expectedSchema.MetaDataCache.ModelingElementFieldType, expectedSchema.MetaDataCache, isSubSchema);
                SynchronizeModelingElementFieldTypes(domainDataSetType, ModelingElementType.EmbeddedStickyObject, expectedSchema.MetaDataCache.ModelingElementFieldType, expectedSchema.MetaDataCache, isSubSchema);                
            }

            public static void MigrateStoredQueries(IDomainDataSetType domainDataSetType, SchemaVersion currentSchema, SchemaVersion expectedSchema)
            {
                bool isSubSchema = domainDataSetType.ParentDomainDataSetTypeID != 0;
                HmIDCollection idsRemoved;
                HmIDCollection idsDifferent;
                // Only the list of new IDs is used: new queries are added by their expected ID,
                // while deletions and text changes are handled by name in CompareAndUpdateQueries.
                HmIDCollection idsToProcess = CollectNewElementTypes(currentSchema.MetaDataCache.StoredQuery, expectedSchema.MetaDataCache.StoredQuery, isSubSchema, out idsDifferent, out idsRemoved);
                AddStoredQueries(idsToProcess, domainDataSetType, expectedSchema.MetaDataCache);
                // Must follow AddStoredQueries, because it looks up every expected query by name
                // in the data set and reads its text.
                CompareAndUpdateQueries(domainDataSetType, expectedSchema.MetaDataCache);
            }


        // Utility method for copying field values.  Calls with a null dataTrans parameter.
        public static void UpdateDomainElementEnumFieldIntoSharedField(IField parentEnumField, IEditField sharedField, IField[] olderFields)
        {
            // Passes no transformation, so each value is written exactly as read from the older
            // field.
            UpdateDomainElementEnumFieldIntoSharedField(parentEnumField, sharedField, olderFields, null);
        }

        // Utility method for copying field values by transforming value
        public static void UpdateDomainElementEnumFieldIntoSharedField(IField parentEnumField, IEditField sharedField, IField[] olderFields, DataTransformationHandler dataTrans)
        {
            // Keys are the enumeration value of each older field's parent enum member; null slots
            // are skipped, and a later field with the same value overwrites an earlier one through
            // the Hashtable indexer.
            IDictionary valuesFieldsMap = new Hashtable(olderFields.Length);

            for (int i = 0; i < olderFields.Length; i++)
            {
                if (olderFields[i] != null)
                {
                    // Each non-null entry must be an IDomainField whose field type has a parent
                    // enumerated member; otherwise the cast throws InvalidCastException or the
                    // member access throws NullReferenceException.
                    valuesFieldsMap[((IDomainField)olderFields[i]).FieldType.ParentEnumeratedTypeMember.EnumerationValue] = olderFields[i];
                }
            }

            UpdateDomainElementEnumFieldIntoSharedField(parentEnumField, sharedField, valuesFieldsMap, dataTrans);
        }

        // Utility method for copying field values.  Calls with a null dataTrans parameter.
        public static void UpdateDomainElementEnumFieldIntoSharedField(IField parentEnumField, IEditField sharedField, IDictionary enumValuesFieldsMap)
        {
            UpdateDomainElementEnumFieldIntoSharedField(parentEnumField, sharedField, enumValuesFieldsMap, null);
        }

        // Utility method for copying field values by transforming value
        public static void UpdateDomainElementEnumFieldIntoSharedField(IField parentEnumField, IEditField sharedField, IDictionary enumValuesFieldsMap, DataTransformationHandler dataTrans)
        {
            // GetValues is read as a map from record index to that record's enum value; each key
            // is cast to int, so a key of another type throws InvalidCastException.
            IDictionary parentEnumValues = parentEnumField.GetValues();
            IDictionaryEnumerator enumer = parentEnumValues.GetEnumerator();

            while (enumer.MoveNext())
            {
                int recordIndex = (int)enumer.Key;
                object enumValue = enumer.Value;

                // Records whose value is not a boxed int, such as null, or whose value has no
                // mapped field keep their shared-field value. Example: record 7 holding enum value
                // 2 with a map entry 2 → FieldB receives FieldB's record-7 value, passed through
                // dataTrans first when one is given.
                if (enumValue is int && enumValuesFieldsMap.Contains(enumValue))
                {
                    object fieldValue = ((IField)enumValuesFieldsMap[enumValue]).GetValue(recordIndex);
                    if (dataTrans != null)
                    {
                        fieldValue = dataTrans(fieldValue);
                    }
                    sharedField.SetValue(recordIndex, fieldValue);
                }
            }
        }

        /// <summary>
        /// Appends every user-defined row (IsStandardType = false) of the source metadata to the
        /// target schema's metadata cache. Engine, result record, alternative and support element
        /// types are copied before field types, because each copied field finds its owning type in
        /// the target by name and links only when exactly one match exists. The engine, alternative
        /// and support element copies keep the source IDs.
        /// </summary>
        public static void CopyNonStandardTypesToMetaData(SchemaVersion sourceSchema, SchemaVersion targetSchema)
        {

        DataRow[] networkEngines = sourceSchema.MetaDataCache.NumericalEngineType.Select("IsStandardType = false");
            foreach (DataRow row in networkEngines) CopyNonStandardTypeToMetaDataBasic((MetaDataCache.NumericalEngineTypeRow)row, targetSchema);

        DataRow[] result = sourceSchema.MetaDataCache.ResultRecordType.Select("IsStandardType = false");
        foreach (DataRow row in result) CopyNonStandardTypeToMetaDataBasic((MetaDataCache.ResultRecordTypeRow)row, targetSchema);

            DataRow[] alternatives = sourceSchema.MetaDataCache.AlternativeType.Select("IsStandardType = false");
            foreach (DataRow row in alternatives) CopyNonStandardTypeToMetaDataBasic((MetaDataCache.AlternativeTypeRow)row, targetSchema);

            DataRow[] supportElements = sourceSchema.MetaDataCache.SupportElementType.Select("IsStandardType = false");
            foreach (DataRow row in supportElements) CopyNonStandardTypeToMetaDataBasic((MetaDataCache.SupportElementTypeRow)row, targetSchema);

            // Every user-defined FieldType row is passed through the field copy, which also
            // handles its owner link, collection sub-fields and enum members.
            DataRow[] standaloneFields = sourceSchema.MetaDataCache.FieldType.Select("IsStandardType = false");
            foreach (MetaDataCache.FieldTypeRow row in standaloneFields)
            {
                // copies fields that aren't directly related to element types.
                CopyNonStandardTypeToMetaDataBasic(row, targetSchema, false);
            }
        }

        /// <summary>
        /// Deletes support element types by the IDs CollectNewElementTypes flagged, after
        /// ChangeSupportElementTypeIDs has rewritten any ID moved by a swap; no removal handler is
        /// consulted here.
        /// </summary>
        private static void DeleteSupportElementTypes(IDomainDataSetType domainDataSetType, HmIDCollection idsRemoved)
            {
                foreach (int id in idsRemoved)
                {
                    // SupportElementType(id) must resolve each ID; a non-standard type is skipped.
                    if (domainDataSetType.SupportElementType(id).IsStandardType)
                    {
                        domainDataSetType.DeleteSupportElementType(id);
                    }
                }
            }

        /// <summary>
        /// Gives each support element type named in idsDifferent the ID the expected schema assigns
        /// (the name hash in a sub-schema). If another type already holds that ID, the two swap
        /// through a temporary -1 so no two types share an ID at any moment. Example: type X to be
        /// removed has ID 5, type Y should get 5 but has 7: Y becomes -1, X becomes 7, Y becomes 5,
        /// and the 5 in idsToFixUp is rewritten to 7 so the later deletion still targets X.
        /// </summary>
        private static void ChangeSupportElementTypeIDs(IDomainDataSetType domainDataSetType, HmIDCollection idsDifferent, HmIDCollection idsToFixUp, MetaDataCache.SupportElementTypeDataTable supportElementTypeTable, bool isSubSchema)
            {
                ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();

                // The cache is released before the loop and after each ID change so the next
                // lookups by ID and by name see the new assignments.
                for (int i = 0; i < idsDifferent.Count; i++)
                {
                    MetaDataCache.SupportElementTypeRow row = supportElementTypeTable.FindBySupportElementTypeID(idsDifferent[i]);

                    int newID = isSubSchema ? StringLibrary.GetHashCode(row.Name) : row.SupportElementTypeID;

                    // The live type is found by name, so types added earlier in this run are
                    // covered; an expected row must exist for each ID in idsDifferent.
                    ISupportElementType newSupportElementType = domainDataSetType.SupportElementType(row.Name);

                    if (domainDataSetType.SupportElementTypeExists(newID))
                    {
                        ISupportElementType existingSupportElementType = domainDataSetType.SupportElementType(newID);

                        // If the type already carries newID, the lookup by ID returns the same
                        // type and nothing changes.
                        if (newSupportElementType.Id != existingSupportElementType.Id)
                        {
                            int tempId = newSupportElementType.Id;
                            ((IElementTypeUpdatable)newSupportElementType).SetId(-1);
                            ((IElementTypeUpdatable)existingSupportElementType).SetId(tempId);
                            ((IElementTypeUpdatable)newSupportElementType).SetId(newID);

                            ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();

                            if (idsToFixUp != null)
                            {
                                int index = idsToFixUp.IndexOf(newID);
                                if (index > -1)
                                {
                                    idsToFixUp[index] = tempId;
                                }
                            }
                        }
                    }
                    else
                    {
                        ((IElementTypeUpdatable)newSupportElementType).SetId(newID);

                        ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();
                    }
                }
            }

        /// <summary>
        /// For each support element type in the expected schema, compares the live type's field
        /// types with its expected SupportElementFieldType rows and applies removals, additions and
        /// updates. Every expected type must exist by name in the data set, which the earlier add
        /// step provides.
        /// </summary>
        private static void UpdateSupportElementFieldTypes(IDomainDataSetType domainDataSetType, MetaDataCache.SupportElementTypeDataTable supportElementTypeTable, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                for (int rowIndex = 0; rowIndex < supportElementTypeTable.Count; rowIndex++)
                {
                    MetaDataCache.SupportElementTypeRow supportElementTypeRow = supportElementTypeTable[rowIndex];

                    ISupportElementType supportElementType = domainDataSetType.SupportElementType(supportElementTypeRow.Name);

                    FieldTypeCollection fieldTypes = supportElementType.FieldTypes();
                    MetaDataCache.SupportElementFieldTypeRow[] fieldTypeRows = supportElementTypeRow.GetSupportElementFieldTypeRows();

                    // The expected MetaDataCache is the DataSet owning the table, so every row
                    // lookup below stays within the same schema.
                    SynchronizeSupportElementFieldTypes(supportElementType, fieldTypes, fieldTypeRows, (MetaDataCache)supportElementTypeTable.DataSet, beforeRemoveFieldTypeEventHandler, isSubSchema);
                }
            }

        /// <summary>
        /// Creates a support element type by name for each ID; an expected row must exist for each.
        /// The new type is not configured further here: its ID is corrected and its fields are
        /// added in later steps.
        /// </summary>
        private static void AddSupportElementTypes(HmIDCollection ids, IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    MetaDataCache.SupportElementTypeRow row = expectedSchema.SupportElementType.FindBySupportElementTypeID(ids[i]);

                    ISupportElementType supportElementType = domainDataSetType.AddSupportElementType(row.Name);
                }
            }

        /// <summary>
        /// Runs the shared comparison for one support element type and applies it as remove, add,
        /// update. Update comes last because the renames found by the comparison are applied inside
        /// UpdateSupportFieldTypes and the renamed fields are then rewritten like any other update.
        /// </summary>
        private static void SynchronizeSupportElementFieldTypes(ISupportElementType supportElementType, FieldTypeCollection fieldTypes, MetaDataCache.SupportElementFieldTypeRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeSupportElementFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                RemoveSupportFieldTypes(supportElementType, fieldsToRemove, beforeRemoveFieldTypeEventHandler);
                AddSupportFieldTypes(supportElementType, fieldsToAdd, expectedMetaDataCache.SupportElementFieldType, isSubSchema);
                UpdateSupportFieldTypes(supportElementType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.SupportElementFieldType, isSubSchema);
            }

        /// <summary>
        /// Adds each named field with its expected data type, then copies the full definition
        /// through UpdateFieldType. In a sub-schema the row is found by name; when several support
        /// element types have a field of that name, the one owned by a type with this type's name
        /// wins, and with no match the row stays null and the next line throws
        /// NullReferenceException.
        /// </summary>
        private static void AddSupportFieldTypes(ISupportElementType supportElementType, StringCollection fieldsToAdd, MetaDataCache.SupportElementFieldTypeDataTable supportElementFieldTypeTable, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.SupportElementFieldTypeRow supportElementFieldTypeRow = null;

                    if (isSubSchema)
                    {
                        DataRow[] matches = supportElementFieldTypeTable.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", fieldsToAdd[i]));
                        if (matches.Length == 1)
                        {
                            supportElementFieldTypeRow = (MetaDataCache.SupportElementFieldTypeRow)matches[0];
                        }
                        else if (matches.Length > 1)
                        {
                            foreach (MetaDataCache.SupportElementFieldTypeRow row in matches)
                            {
                                if (row.SupportElementTypeRow.Name == supportElementType.Name)
                                {
                                    supportElementFieldTypeRow = row;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside a sub-schema the row is keyed by the type's ID and the field
                        // name, so the type must already carry its expected ID.
                        supportElementFieldTypeRow = supportElementFieldTypeTable.FindBySupportElementTypeIDName(supportElementType.Id, fieldsToAdd[i]);
                    }

                    IFieldType newFieldType = supportElementType.AddFieldType(supportElementFieldTypeRow.Name, (FieldDataType)supportElementFieldTypeRow.FieldTypeRow.FieldDataType);

                    UpdateFieldType(supportElementType.DomainDataSetType, newFieldType, supportElementFieldTypeRow.FieldTypeRow, "SupportElementFieldType", isSubSchema);
                }
            }

        /// <summary>
        /// Deletes standard support fields marked for removal when the handler approves or is null;
        /// names that no longer resolve and user-defined fields are left alone.
        /// </summary>
        private static void RemoveSupportFieldTypes(ISupportElementType supportElementType, StringCollection fieldsToRemove, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
            {
                for (int i = 0; i < fieldsToRemove.Count; i++)
                {
                    IFieldType oldFieldType = supportElementType.FieldType(fieldsToRemove[i]);

                    if (oldFieldType != null && oldFieldType.IsStandardType)
                    {
                        if (beforeRemoveFieldTypeEventHandler == null || beforeRemoveFieldTypeEventHandler(oldFieldType))
                        {
                            supportElementType.DeleteFieldType(oldFieldType.Id);
                        }
                    }
                }
            }

        /// <summary>
        /// Applies renames first: each old name is renamed in place (the field must implement
        /// IElementTypeUpdatable, otherwise IndexOutOfRangeException is thrown) and the new name is
        /// appended to the caller's fieldsToUpdate, so the renamed field also receives the full
        /// definition. Then each listed field is rewritten from its expected row, found as in
        /// AddSupportFieldTypes.
        /// </summary>
        private static void UpdateSupportFieldTypes(ISupportElementType supportElementType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.SupportElementFieldTypeDataTable supportElementFieldTypeTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = supportElementType.FieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.SupportElementFieldTypeRow supportElementFieldTypeRow = null;

                    if (isSubSchema)
                    {
                        DataRow[] matches = supportElementFieldTypeTable.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", fieldsToUpdate[i]));
                        if (matches.Length == 1)
                        {
                            supportElementFieldTypeRow = (MetaDataCache.SupportElementFieldTypeRow)matches[0];
                        }
                        else if (matches.Length > 1)
                        {
                            foreach (MetaDataCache.SupportElementFieldTypeRow row in matches)
                            {
                                if (row.SupportElementTypeRow.Name == supportElementType.Name)
                                {
                                    supportElementFieldTypeRow = row;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        supportElementFieldTypeRow = supportElementFieldTypeTable.FindBySupportElementTypeIDName(supportElementType.Id, fieldsToUpdate[i]);
                    }

                    // The field is fetched by the row's name, which for a renamed field is the new
                    // name set above.
                    IFieldType fieldType = supportElementType.FieldType(supportElementFieldTypeRow.Name);

                    UpdateFieldType(supportElementType.DomainDataSetType, fieldType, supportElementFieldTypeRow.FieldTypeRow, "SupportElementFieldType", isSubSchema);
                }
            }

        /// <summary>
        /// Adds each new alternative type by name and copies its label; IDs are assigned afterwards
        /// by ChangeAlternativeTypeIDs.
        /// </summary>
        private static void AddAlternativeTypes(HmIDCollection ids, IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
            {
                int[] parentIds = new int[ids.Count];
                for (int i = 0; i < ids.Count; i++)
                {
                    MetaDataCache.AlternativeTypeRow row = expectedSchema.AlternativeType.FindByAlternativeTypeID(ids[i]);

                    IAlternativeType alternativeType = domainDataSetType.AddAlternativeType(row.Name);
                    alternativeType.Label = row.Label;

                    parentIds[i] = alternativeType.Id;
                }
            }

        /// <summary>
        /// Deletes flagged alternative types that are standard and approved; the handler is called
        /// only for standard types and must not be null.
        /// </summary>
        private static void DeleteAlternativeTypes(IDomainDataSetType domainDataSetType, HmIDCollection idsRemoved, ElementTypeEventHandler beforeRemoveAlternativeTypeEventHandler)
            {
                foreach (int id in idsRemoved)
                {
                    IAlternativeType alternativeType = domainDataSetType.AlternativeType(id);
                    if (alternativeType.IsStandardType && beforeRemoveAlternativeTypeEventHandler(alternativeType))
                    {
                        domainDataSetType.DeleteAlternativeType(id);
                    }
                }
            }

        /// <summary>
        /// Same ID assignment and -1 swap as ChangeSupportElementTypeIDs, but with no removal list
        /// to rewrite.
        /// </summary>
        private static void ChangeAlternativeTypeIDs(IDomainDataSetType domainDataSetType, HmIDCollection idsDifferent, MetaDataCache.AlternativeTypeDataTable alternativeTypeTable, bool isSubSchema)
            {
                ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();

                for (int i = 0; i < idsDifferent.Count; i++)
                {
                    MetaDataCache.AlternativeTypeRow row = alternativeTypeTable.FindByAlternativeTypeID(idsDifferent[i]);

                    int newID = isSubSchema ? StringLibrary.GetHashCode(row.Name) : row.AlternativeTypeID;

                    IAlternativeType newAlternativeType = domainDataSetType.AlternativeType(row.Name);

                    if (domainDataSetType.AlternativeTypeExists(newID))
                    {
                        IAlternativeType existingAlternativeType = domainDataSetType.AlternativeType(newID);

                        if (newAlternativeType.Id != existingAlternativeType.Id)
                        {
                            int tempId = newAlternativeType.Id;
                            ((IElementTypeUpdatable)newAlternativeType).SetId(-1);
                            ((IElementTypeUpdatable)existingAlternativeType).SetId(tempId);
                            ((IElementTypeUpdatable)newAlternativeType).SetId(newID);

                            ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();
                        }
                    }
                    else
                    {
                        ((IElementTypeUpdatable)newAlternativeType).SetId(newID);

                        ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();
                    }
                }
            }

        /// <summary>
        /// For each expected alternative type, synchronizes its regular field types with the
        /// DomainElementFieldType rows that the expected alternative owns; the alternative must
        /// already exist by name.
        /// </summary>
        private static void UpdateAlternativeFieldTypes(IDomainDataSetType domainDataSetType, MetaDataCache.AlternativeTypeDataTable alternativeTypeTable, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                for (int rowIndex = 0; rowIndex < alternativeTypeTable.Count; rowIndex++)
                {
                    MetaDataCache.AlternativeTypeRow alternativeTypeRow = alternativeTypeTable[rowIndex];

                    IAlternativeType alternativeType = domainDataSetType.AlternativeType(alternativeTypeRow.Name);

                    FieldTypeCollection fieldTypes = alternativeType.FieldTypes();
                    MetaDataCache.DomainElementFieldTypeRow[] fieldTypeRows = alternativeTypeRow.GetDomainElementFieldTypeRows();

                    SynchronizeAlternativeFieldTypes(alternativeType, fieldTypes, fieldTypeRows, (MetaDataCache)alternativeTypeTable.DataSet, beforeRemoveFieldTypeEventHandler, isSubSchema);
                }
            }

        /// <summary>
        /// For each expected alternative type, synchronizes the separate system record field
        /// collection with the expected SystemRecordFieldType rows; removals here only notify the
        /// handler (see RemoveSystemAlternativeFieldTypes).
        /// </summary>
        private static void UpdateSystemRecordFieldTypes(IDomainDataSetType domainDataSetType, MetaDataCache.AlternativeTypeDataTable alternativeTypeTable, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                for (int rowIndex = 0; rowIndex < alternativeTypeTable.Count; rowIndex++)
                {
                    MetaDataCache.AlternativeTypeRow alternativeTypeRow = alternativeTypeTable[rowIndex];

                    IAlternativeType alternativeType = domainDataSetType.AlternativeType(alternativeTypeRow.Name);

                    FieldTypeCollection fieldTypes = alternativeType.SystemRecordFieldTypes();
                    MetaDataCache.SystemRecordFieldTypeRow[] fieldTypeRows = alternativeTypeRow.GetSystemRecordFieldTypeRows();

                    SynchronizeSystemRecordFieldTypes(alternativeType, fieldTypes, fieldTypeRows, (MetaDataCache)alternativeTypeTable.DataSet, beforeRemoveFieldTypeEventHandler, isSubSchema);
                }
            }

        /// <summary>
        /// Compares and applies for one alternative's regular fields as remove, add, update;
        /// Uuid-based rename detection reads through the FieldTypeDomainElementFieldType relation.
        /// </summary>
        private static void SynchronizeAlternativeFieldTypes(IAlternativeType alternativeType, FieldTypeCollection fieldTypes, MetaDataCache.DomainElementFieldTypeRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeDomainElementFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                RemoveAlternativeFieldTypes(alternativeType, fieldsToRemove, beforeRemoveFieldTypeEventHandler);
                AddAlternativeFieldTypes(alternativeType, fieldsToAdd, expectedMetaDataCache.DomainElementFieldType, isSubSchema);
                UpdateAlternativeFieldTypes(alternativeType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.DomainElementFieldType, isSubSchema);
            }

        /// <summary>
        /// Same pattern for system record fields, whose Uuid values are read through the
        /// FieldTypeSystemRecordFieldType relation.
        /// </summary>
        private static void SynchronizeSystemRecordFieldTypes(IAlternativeType alternativeType, FieldTypeCollection fieldTypes, MetaDataCache.SystemRecordFieldTypeRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeSystemRecordFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                RemoveSystemAlternativeFieldTypes(alternativeType, fieldsToRemove, beforeRemoveFieldTypeEventHandler);
                AddSystemRecordFieldTypes(alternativeType, fieldsToAdd, expectedMetaDataCache.SystemRecordFieldType, isSubSchema);
                UpdateSystemRecordFieldTypes(alternativeType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.SystemRecordFieldType, isSubSchema);                
            }

        /// <summary>
        /// Adds alternative types by name only, with no label or ID changes.
        /// </summary>
        private static void AddAlternativeElementTypes(HmIDCollection ids, IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    MetaDataCache.AlternativeTypeRow row = expectedSchema.AlternativeType.FindByAlternativeTypeID(ids[i]);

                    IAlternativeType alternativeType = domainDataSetType.AddAlternativeType(row.Name);
                }
            }

        /// <summary>
        /// Adds each named regular field to the alternative. A plain field is added with its data
        /// type, a collection field with its binary-serialization flag, and a field tied to shared
        /// enumerated members against the alternative's matching enum field, after that enum field
        /// has been updated so that all member names it needs exist. UpdateFieldType then copies
        /// the rest of the definition.
        /// </summary>
        private static void AddAlternativeFieldTypes(IAlternativeType alternativeType, StringCollection fieldsToAdd, MetaDataCache.DomainElementFieldTypeDataTable domainElementFieldTypeTable, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = null;
  
                    if (isSubSchema)
                    {
                        DataRow[] matches = domainElementFieldTypeTable.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", fieldsToAdd[i]));
                        if (matches.Length == 1)
                        {
                            domainElementFieldTypeRow = (MetaDataCache.DomainElementFieldTypeRow)matches[0];
                        }
                        else if (matches.Length > 1)
                        {
                            foreach (MetaDataCache.DomainElementFieldTypeRow row in matches)
                            {
                                if (row.AlternativeTypeRow.Name == alternativeType.Name)
                                {
                                    domainElementFieldTypeRow = row;
                                    break;
                                }
                            }
                        }
                    }
                    else 
                    {
                        domainElementFieldTypeRow = domainElementFieldTypeTable.FindByAlternativeTypeIDName(alternativeType.Id, fieldsToAdd[i]);
                    }

                    // Shared enum rows tie this field to members of some enumerated field; an
                    // empty array means an ordinary field.
                    MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] sharedEnumRows = domainElementFieldTypeRow.FieldTypeRow.GetSharedEnumeratedMemberFieldTypeRows();

                    IFieldType newFieldType;
                    FieldDataType dataType;

                    if (sharedEnumRows.Length == 0)
                    {
                        FieldDataType fieldDataType = (FieldDataType)domainElementFieldTypeRow.FieldTypeRow.FieldDataType;
                        if (fieldDataType == FieldDataType.Collection)
                        {
                            newFieldType = alternativeType.AddCollectionFieldType(domainElementFieldTypeRow.Name, domainElementFieldTypeRow.FieldTypeRow.IsSerializedAsBinary);
                        }
                        else
                        {
                            newFieldType = alternativeType.AddFieldType(domainElementFieldTypeRow.Name, fieldDataType);
                        }
                    }
                    else
                    {
                        // Shared enum field may need the enumerated field updated first
                        string[] fieldNames;
                        MetaDataCache.FieldTypeRow enumerationFieldTypeRow; //Matching Enum field for shared field
                        // Yields the enum field row owning the first member and every member name
                        // in row order.
                        GetEnumFieldAndMemberNames(sharedEnumRows, out enumerationFieldTypeRow, out fieldNames);
                        MetaDataCache.DomainElementFieldTypeRow[] domainFieldTypes = enumerationFieldTypeRow.GetDomainElementFieldTypeRows();

                        // The enum field is found through the first DomainElementFieldType row of
                        // that enum field's row, so it must already exist on this alternative.
                        IFieldType enumFieldType = alternativeType.FieldType(domainFieldTypes[0].Name);
                        IEnumeratedTypeMember[] existingEnumValues = enumFieldType.GetEnumeratedTypeMembers();

                        // Loop through enumValues and determine if there is a new enum value
                        foreach (string newName in fieldNames)
                        {
                            // createFields becomes true when the member name already exists.
                            // Example: the shared field refers to members A and B while the live
                            // enum field has only A; B is missing, so the enum field is updated
                            // from its row, which adds B, and the loop stops after that single
                            // update.
                            bool createFields = false;
                            foreach (IEnumeratedTypeMember existingEnum in existingEnumValues)
                            {
                                if (existingEnum.Name == newName)
                                {
                                    createFields = true;
                                    break;
                                }
                            }

                            if (!createFields)
                            {
                                //Split out original Enumerated Field
                                UpdateEnumeratedFieldType(alternativeType.DomainDataSetType, enumFieldType, enumerationFieldTypeRow, "DomainElementFieldType", isSubSchema);
                                break;
                            }
                        }

                        // The shared field is created against the enum field's ID with the full
                        // list of member names.
                        newFieldType = alternativeType.AddFieldType(domainElementFieldTypeRow.Name, (FieldDataType)domainElementFieldTypeRow.FieldTypeRow.FieldDataType, enumFieldType.Id, fieldNames);
                    }

                    dataType = newFieldType.FieldDataType();

                    UpdateFieldType(alternativeType.DomainDataSetType, newFieldType, domainElementFieldTypeRow.FieldTypeRow, "DomainElementFieldType", isSubSchema);
                }
            }

        /// <summary>
        /// Adds system record fields. The row is keyed by the alternative's ID and the name, so it
        /// relies on the alternative already carrying its expected ID; in a sub-schema a name
        /// without a row is skipped.
        /// </summary>
        private static void AddSystemRecordFieldTypes(IAlternativeType alternativeType, StringCollection fieldsToAdd, MetaDataCache.SystemRecordFieldTypeDataTable systemRecordFieldTypeTable, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.SystemRecordFieldTypeRow systemRecordFieldTypeRow = systemRecordFieldTypeTable.FindByAlternativeTypeIDName(alternativeType.Id, fieldsToAdd[i]);

                    if (systemRecordFieldTypeRow == null && isSubSchema)
                    {
                        continue;
                    }

                    IFieldType newFieldType = alternativeType.AddSystemRecordFieldType(systemRecordFieldTypeRow.Name, (FieldDataType)systemRecordFieldTypeRow.FieldTypeRow.FieldDataType);

                    FieldDataType dataType = newFieldType.FieldDataType();

                    UpdateFieldType(alternativeType.DomainDataSetType, newFieldType, systemRecordFieldTypeRow.FieldTypeRow, "SystemRecordFieldType", isSubSchema);
                }
            }

        /// <summary>
        /// For each standard system record field marked for removal, this only calls the handler
        /// and does not use its result; no system record field is deleted here. Each name must
        /// resolve, since the field is used without a null check.
        /// </summary>
        private static void RemoveSystemAlternativeFieldTypes(IAlternativeType alternativeType, StringCollection fieldsToRemove, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
            {
                for (int i = 0; i < fieldsToRemove.Count; i++)
                {
                    IFieldType oldFieldType = alternativeType.SystemRecordFieldType(fieldsToRemove[i]);

                    if (oldFieldType.IsStandardType)
                    {
                        if (beforeRemoveFieldTypeEventHandler != null)
                        {
                            beforeRemoveFieldTypeEventHandler(oldFieldType);
                        }
                    }
                }
            }

        /// <summary>
        /// Deletes standard regular fields of the alternative when the handler approves or is null;
        /// unresolved names and user-defined fields are kept.
        /// </summary>
        private static void RemoveAlternativeFieldTypes(IAlternativeType alternativeType, StringCollection fieldsToRemove, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
            {
                for (int i = 0; i < fieldsToRemove.Count; i++)
                {
                    IFieldType oldFieldType = alternativeType.FieldType(fieldsToRemove[i]);

                    if (oldFieldType != null && oldFieldType.IsStandardType)
                    {
                        if (beforeRemoveFieldTypeEventHandler == null || beforeRemoveFieldTypeEventHandler(oldFieldType))
                        {
                            alternativeType.DeleteFieldType(oldFieldType.Id);
                        }
                    }
                }
            }

        /// <summary>
        /// Same rename-then-update sequence as UpdateSupportFieldTypes, against the
        /// DomainElementFieldType rows that belong to this alternative.
        /// </summary>
        private static void UpdateAlternativeFieldTypes(IAlternativeType alternativeType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.DomainElementFieldTypeDataTable domainElementFieldTypeTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = alternativeType.FieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }


                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = null;

                    if (isSubSchema)
                    {
                        DataRow[] matches = domainElementFieldTypeTable.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", fieldsToUpdate[i]));
                        if (matches.Length == 1)
                        {
                            domainElementFieldTypeRow = (MetaDataCache.DomainElementFieldTypeRow)matches[0];
                        }
                        else if (matches.Length > 1)
                        {
                            foreach (MetaDataCache.DomainElementFieldTypeRow row in matches)
                            {
                                if (row.AlternativeTypeRow.Name == alternativeType.Name)
                                {
                                    domainElementFieldTypeRow = row;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        domainElementFieldTypeRow = domainElementFieldTypeTable.FindByAlternativeTypeIDName(alternativeType.Id, fieldsToUpdate[i]);
                    }

                    IFieldType fieldType = alternativeType.FieldType(domainElementFieldTypeRow.Name);

                    UpdateFieldType(alternativeType.DomainDataSetType, fieldType, domainElementFieldTypeRow.FieldTypeRow, "DomainElementFieldType", isSubSchema);
                }
            }

        /// <summary>
        /// Rename-then-update for system record fields; unlike AddSystemRecordFieldTypes, a
        /// sub-schema name is resolved by a name search with owner disambiguation.
        /// </summary>
        private static void UpdateSystemRecordFieldTypes(IAlternativeType alternativeType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.SystemRecordFieldTypeDataTable systemRecordFieldTypeTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = alternativeType.SystemRecordFieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }


                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.SystemRecordFieldTypeRow systemRecordFieldTypeRow = null;

                    if (isSubSchema)
                    {
                        DataRow[] matches = systemRecordFieldTypeTable.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", fieldsToUpdate[i]));
                        if (matches.Length == 1)
                        {
                            systemRecordFieldTypeRow = (MetaDataCache.SystemRecordFieldTypeRow)matches[0];
                        }
                        else if (matches.Length > 1)
                        {
                            foreach (MetaDataCache.SystemRecordFieldTypeRow row in matches)
                            {
                                if (row.AlternativeTypeRow.Name == alternativeType.Name)
                                {
                                    systemRecordFieldTypeRow = row;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        systemRecordFieldTypeRow = systemRecordFieldTypeTable.FindByAlternativeTypeIDName(alternativeType.Id, fieldsToUpdate[i]);
                    }

                    IFieldType fieldType = alternativeType.SystemRecordFieldType(systemRecordFieldTypeRow.Name);

                    UpdateFieldType(alternativeType.DomainDataSetType, fieldType, systemRecordFieldTypeRow.FieldTypeRow, "SystemRecordFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Handles fields owned directly by a domain element type rather than by one of its
            /// alternatives; their expected rows are ModelingElementFieldType rows of the
            /// DomainElement kind for this type's ID.
            /// </summary>
            private static void SynchronizeNonAlternativeFieldTypes(IDomainElementType domainElementType, FieldTypeCollection fieldTypes, MetaDataCache.ModelingElementFieldTypeRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeModelingElementFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                RemoveNonAlternativeFieldTypes(domainElementType, fieldsToRemove, beforeRemoveFieldTypeEventHandler);
                AddNonAlternativeFieldTypes(domainElementType, fieldsToAdd, expectedMetaDataCache.ModelingElementFieldType, isSubSchema);
                UpdateNonAlternativeFieldTypes(domainElementType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.ModelingElementFieldType, isSubSchema);
            }

            /// <summary>
            /// Deletes standard direct fields when approved or when the handler is null; each name
            /// must resolve to a field.
            /// </summary>
            private static void RemoveNonAlternativeFieldTypes(IDomainElementType domainElementType, StringCollection fieldsToRemove, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler)
            {
                for (int i = 0; i < fieldsToRemove.Count; i++)
                {
                    IFieldType oldFieldType = domainElementType.FieldType(fieldsToRemove[i]);

                    if (oldFieldType.IsStandardType)
                    {
                        if (beforeRemoveFieldTypeEventHandler == null || beforeRemoveFieldTypeEventHandler(oldFieldType))
                        {
                            domainElementType.DeleteFieldType(oldFieldType.Id);
                        }
                    }
                }
            }

            /// <summary>
            /// Rename-then-update for direct fields; rows are looked up by the type's current ID,
            /// which the ID pass has already set.
            /// </summary>
            private static void UpdateNonAlternativeFieldTypes(IDomainElementType domainElementType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.ModelingElementFieldTypeDataTable modelingElementFieldTypeTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = domainElementType.FieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = modelingElementFieldTypeTable.FindByModelingElementTypeElementTypeIDName(ModelingElementType.DomainElement.ToString(), domainElementType.Id, fieldsToUpdate[i]);

                    IFieldType fieldType = domainElementType.FieldType(modelingElementFieldTypeRow.Name);

                    UpdateFieldType(domainElementType.DomainDataSetType, fieldType, modelingElementFieldTypeRow.FieldTypeRow, "ModelingElementFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Only plain fields that are neither collections nor shared-enum fields can be added
            /// here; anything else throws NotSupportedException and stops the migration.
            /// </summary>
            private static void AddNonAlternativeFieldTypes(IDomainElementType domainElementType, StringCollection fieldsToAdd, MetaDataCache.ModelingElementFieldTypeDataTable modelingElementFieldTypeTable, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = modelingElementFieldTypeTable.FindByModelingElementTypeElementTypeIDName(ModelingElementType.DomainElement.ToString(), domainElementType.Id, fieldsToAdd[i]);

                    MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] sharedEnumRows = modelingElementFieldTypeRow.FieldTypeRow.GetSharedEnumeratedMemberFieldTypeRows();

                    IFieldType newFieldType;


                    if (sharedEnumRows.Length == 0)
                    {
                        FieldDataType fieldDataType = (FieldDataType)modelingElementFieldTypeRow.FieldTypeRow.FieldDataType;
                        if (fieldDataType == FieldDataType.Collection)
                        {
                            throw new NotSupportedException();
                        }

                        newFieldType = domainElementType.AddFieldType(modelingElementFieldTypeRow.Name, fieldDataType);
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }

                    FieldDataType dataType = newFieldType.FieldDataType();

                    UpdateFieldType(domainElementType.DomainDataSetType, newFieldType, modelingElementFieldTypeRow.FieldTypeRow, "ModelingElementFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Creates new domain element types so that each parent exists before its child. Each
            /// new type's depth is counted by walking ParentID links in the expected table, and the
            /// rows are sorted by that depth. Example: Base (parent 0), Derived (parent Base) and
            /// Leaf (parent Derived) get depths 0, 1 and 2 and are created in that order; Derived
            /// then finds Base by name and passes Base's current ID as parent.
            /// </summary>
            private static void AddDomainElementTypes(HmIDCollection ids, IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema, IProgressIndicator progressIndicator)
            {
                if (ids.Count == 0)
                {
                    return;
                }

                int[] parentIds = new int[ids.Count];
                MetaDataCache.DomainElementTypeRow[] rows = new MetaDataCache.DomainElementTypeRow[ids.Count];

                for (int i = 0; i < ids.Count; i++)
                {
                    MetaDataCache.DomainElementTypeRow row = expectedSchema.DomainElementType.FindByDomainElementTypeID(ids[i]);
                    rows[i] = row;
                    parentIds[i] = 0;
                    // The walk stops at ParentID 0; each parent ID met on the way must be present
                    // in the expected table.
                    while (row.ParentID != 0)
                    {
                        row = expectedSchema.DomainElementType.FindByDomainElementTypeID(row.ParentID);
                        parentIds[i]++;
                    }
                }

                // Array.Sort orders the rows by the parallel depth keys; equal depths may come out
                // in any order, which does not matter since a parent's depth is always one less
                // than its child's.
                Array.Sort<int, MetaDataCache.DomainElementTypeRow>(parentIds, rows);

                progressIndicator.AddTask(TextManager.Current["domainAddNewDomainElementTypes"]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(rows.Length);

                for (int i = 0; i < rows.Length; i++)
                {
                    MetaDataCache.DomainElementTypeRow row = rows[i];

                    if (row.ParentID == 0)
                    {
                        // The shape is parsed from the row's string; a name not defined in
                        // DomainElementShapeType throws ArgumentException.
                        domainDataSetType.AddDomainElementType(row.Name, (DomainElementShapeType)Enum.Parse(typeof(DomainElementShapeType), row.DomainElementShapeType));
                    }
                    else
                    {
                        MetaDataCache.DomainElementTypeRow parentTypeRow = expectedSchema.DomainElementType.FindByDomainElementTypeID(row.ParentID);
                        // The parent may be a type added earlier in this loop or one already
                        // present; it is resolved by name, so its ID need not match the expected
                        // schema yet.
                        IDomainElementType parentType = domainDataSetType.DomainElementType(parentTypeRow.Name);
                        domainDataSetType.AddDomainElementType(row.Name, (DomainElementShapeType)Enum.Parse(typeof(DomainElementShapeType), row.DomainElementShapeType), parentType.Id);
                    }

                    progressIndicator.IncrementStep();
                }

                progressIndicator.EndTask();
            }

            /// <summary>
            /// Deletes flagged domain element types that are standard and approved; the handler is
            /// invoked only for standard types and must not be null. Each ID counts as one progress
            /// step whether or not it is deleted.
            /// </summary>
            private static void DeleteDomainElementTypes(IDomainDataSetType domainDataSetType, HmIDCollection ids, ElementTypeEventHandler beforeRemoveDomainElementTypeEventHandler, IProgressIndicator progressIndicator)
            {
                if (ids.Count == 0)
                {
                    return;
                }

                progressIndicator.AddTask(TextManager.Current["domainDropDomainElementTypes"]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(ids.Count);

                foreach (int id in ids)
                {
                    IDomainElementType domainElementType = domainDataSetType.DomainElementType(id);

                    progressIndicator.IncrementStep();
                    if (domainElementType.IsStandardType && beforeRemoveDomainElementTypeEventHandler(domainElementType))
                    {
                        domainDataSetType.DeleteDomainElementType(id);
                    }
                }

                progressIndicator.EndTask();
            }

            /// <summary>
            /// Gives each domain element type in idsDifferent its expected ID (the name hash in a
            /// sub-schema), swapping through -1 with whichever type already holds it and rewriting
            /// idsToFixUp as ChangeSupportElementTypeIDs does. The cache is released even when
            /// there is nothing to change.
            /// </summary>
            private static void ChangeDomainElementTypeIDs(IDomainDataSetType domainDataSetType, HmIDCollection idsDifferent, HmIDCollection idsToFixUp, MetaDataCache.DomainElementTypeDataTable domainElementTypeTable, bool isSubSchema, IProgressIndicator progressIndicator)
            {
                ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();

                if (idsDifferent.Count == 0)
                {
                    return;
                }

                progressIndicator.AddTask(TextManager.Current["domainVerifyDomainElementTypeIDs"]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(idsDifferent.Count);

                for (int i = 0; i < idsDifferent.Count; i++)
                {
                    MetaDataCache.DomainElementTypeRow row = domainElementTypeTable.FindByDomainElementTypeID(idsDifferent[i]);

                    int newID = isSubSchema ? StringLibrary.GetHashCode(row.Name) : row.DomainElementTypeID;

                    IDomainElementType newDomainElementType = domainDataSetType.DomainElementType(row.Name);

                    if (domainDataSetType.DomainElementTypeExists(newID))
                    {
                        IDomainElementType existingDomainElementType = domainDataSetType.DomainElementType(newID);

                        // The swap runs when the type's current ID differs from the row's
                        // DomainElementTypeID column, not from newID; existingDomainElementType is
                        // the type found under newID.
                        if (newDomainElementType.Id != row.DomainElementTypeID)
                        {
                            int tempId = newDomainElementType.Id;
                            ((IElementTypeUpdatable)newDomainElementType).SetId(-1);
                            ((IElementTypeUpdatable)existingDomainElementType).SetId(tempId);
                            ((IElementTypeUpdatable)newDomainElementType).SetId(newID);
                            ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();

                            if (idsToFixUp != null)
                            {
                                int index = idsToFixUp.IndexOf(newID);
                                if (index > -1)
                                {
                                    idsToFixUp[index] = tempId;
                                }
                            }
                        }
                    }
                    else
                    {
                        ((IElementTypeUpdatable)newDomainElementType).SetId(newID);
                        ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();
                    }

                    progressIndicator.IncrementStep();
                }
                progressIndicator.EndTask();
            }

            /// <summary>
            /// Re-parents existing domain element types to match the expected schema: each live
            /// type's expected row is found by the type's current ID, and where both exist and the
            /// parents differ, the expected parent ID is written onto the type.
            /// </summary>
            private static void CheckAndUpdateInheritance(IDomainDataSetType domainDataSetType, MetaDataCache.DomainElementTypeDataTable domainElementTypeDataTable, IProgressIndicator progressIndicator)
            {
                DomainElementTypeCollection domainElementTypes = domainDataSetType.DomainElementTypes();

                progressIndicator.AddTask(TextManager.Current["domainVerifyDomainElementTypeHierarchy"]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(domainElementTypes.Count);

                for (int i = 0; i < domainElementTypes.Count; i++)
                {
                    IDomainElementType domainElementType = domainElementTypes[i];

                    MetaDataCache.DomainElementTypeRow domainElementTypeRow = domainElementTypeDataTable.FindByDomainElementTypeID(domainElementType.Id);
                    if (domainElementTypeRow != null && domainElementType.ParentID != domainElementTypeRow.ParentID)
                    {
                        ((ITreeElementTypeUpdatable)domainElementType).SetParentID(domainElementTypeRow.ParentID);
                    }

                    progressIndicator.IncrementStep();
                }

                progressIndicator.EndTask();
            }

            /// <summary>
            /// Synchronizes each expected domain element type's fields, once per supported
            /// alternative type and once for its direct fields. Depth is counted as a negative
            /// number so the ascending sort puts the deepest types first. Example: Base 0, Derived
            /// -1, Leaf -2 are processed as Leaf, Derived, Base, so descendants are handled before
            /// their ancestors.
            /// </summary>
            private static void UpdateDomainElementFieldTypes(IDomainDataSetType domainDataSetType, MetaDataCache.DomainElementTypeDataTable domainElementTypeDataTable, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema, IProgressIndicator progressIndicator)
            {
                int[] parentIds = new int[domainElementTypeDataTable.Count];
                MetaDataCache.DomainElementTypeRow[] rows = new MetaDataCache.DomainElementTypeRow[domainElementTypeDataTable.Count];

                for (int i = 0; i < domainElementTypeDataTable.Count; i++)
                {
                    MetaDataCache.DomainElementTypeRow row = domainElementTypeDataTable[i];
                    rows[i] = row;
                    parentIds[i] = 0;
                    while (row.ParentID != 0)
                    {
                        row = domainElementTypeDataTable.FindByDomainElementTypeID(row.ParentID);
                        parentIds[i]--;
                    }
                }

                Array.Sort<int, MetaDataCache.DomainElementTypeRow>(parentIds, rows);

                MetaDataCache metaDataCache = (MetaDataCache)domainElementTypeDataTable.DataSet;

                ArrayList rowToProcess = new ArrayList();
                for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
                {
                    MetaDataCache.DomainElementTypeRow domainElementTypeRow = rows[rowIndex];

                    IDomainElementType domainElementType = domainDataSetType.DomainElementType(domainElementTypeRow.Name);

                    // Names come from both the expected field links and the type's current
                    // supported alternatives, so an alternative without fields is still visited.
                    StringCollection supportedAlternativeTypeNames = GetSupportedAlternativeTypeNames(domainDataSetType, domainElementType.Id, domainElementTypeDataTable, isSubSchema);

                    for (int ii = 0; ii < supportedAlternativeTypeNames.Count; ii++)
                    {
                        IAlternativeType alternativeType = domainDataSetType.AlternativeType(supportedAlternativeTypeNames[ii]);

                        FieldTypeCollection fieldTypes = domainElementType.FieldTypes(alternativeType.Id, false);

                        // The expected rows for this alternative are the
                        // SupportedDomainElementType links of this type whose field belongs to the
                        // alternative; rowToProcess is cleared and refilled for each alternative.
                        MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementTypeRows = domainElementTypeRow.GetSupportedDomainElementTypeRows();
                        rowToProcess.Clear();

                        for (int j = 0; j < supportedDomainElementTypeRows.Length; j++)
                        {
                            if (supportedDomainElementTypeRows[j].DomainElementFieldTypeRow.AlternativeTypeRow.Name == alternativeType.Name)
                            {
                                rowToProcess.Add(supportedDomainElementTypeRows[j].DomainElementFieldTypeRow);
                            }
                        }

                        SynchronizeDomainElementFieldTypes(domainElementType, alternativeType.Id, fieldTypes, (MetaDataCache.DomainElementFieldTypeRow[])rowToProcess.ToArray(typeof(MetaDataCache.DomainElementFieldTypeRow)), metaDataCache, beforeRemoveFieldTypeEventHandler, isSubSchema, progressIndicator);
                    }

                    // Direct fields are compared with ModelingElementFieldType rows of the
                    // DomainElement kind whose ElementTypeID is the type's current ID.
                    SynchronizeNonAlternativeFieldTypes(domainElementType, domainElementType.FieldTypes(true), (MetaDataCache.ModelingElementFieldTypeRow[])metaDataCache.ModelingElementFieldType.Select(string.Format(CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}", ModelingElementType.DomainElement.ToString(), domainElementType.Id)), metaDataCache, beforeRemoveFieldTypeEventHandler, isSubSchema);
                }
            }

            /// <summary>
            /// Returns, without duplicates, the names of alternatives this domain element type
            /// supports: those owning a field that the expected schema links to the type, plus
            /// those the live type already lists as supported. The order follows Hashtable
            /// enumeration and is not defined.
            /// </summary>
            private static StringCollection GetSupportedAlternativeTypeNames(IDomainDataSetType domainDataSetType, int domainElementTypeID, MetaDataCache.DomainElementTypeDataTable domainElementTypeDataTable, bool isSubSchema)
            {
                IDomainElementType domainElementType = domainDataSetType.DomainElementType(domainElementTypeID);
                // In a sub-schema the expected row is found by the type's name, and Select(...)[0]
                // requires such a row; otherwise the given ID is used directly.
                MetaDataCache.DomainElementTypeRow domainElementTypeRow = isSubSchema ? (MetaDataCache.DomainElementTypeRow)domainElementTypeDataTable.Select("Name = '" + domainElementType.Name + "'")[0] : domainElementTypeDataTable.FindByDomainElementTypeID(domainElementTypeID);

                MetaDataCache metaDataCache = (MetaDataCache)domainElementTypeDataTable.DataSet;

                // The filter uses the expected row's own ID, which in a sub-schema can differ from
                // the live type's ID.
                DataRow[] supportedDomainElementTypeRows = metaDataCache.SupportedDomainElementType.Select("DomainElementTypeID = " + domainElementTypeRow.DomainElementTypeID.ToString());
                
                //Hashtable will hold names of AlternativeTypes that will be returned.  We use a hashtable so that duplicates names are not returned.
                Hashtable supportedTypesHash = new Hashtable();
                for (int i = 0; i < supportedDomainElementTypeRows.Length; i++)
                {
                    //Get parent field the support element relates to.
                    object fieldTypeRow = supportedDomainElementTypeRows[i].GetParentRow("DomainElementFieldTypeSupportedDomainElementType");
                    // Link rows without a DomainElementFieldTypeRow parent are ignored.
                    if (fieldTypeRow is MetaDataCache.DomainElementFieldTypeRow)
                    {
                        MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = (MetaDataCache.DomainElementFieldTypeRow)fieldTypeRow;

                        //Store Alternative Name to return with results
                        supportedTypesHash[domainElementFieldTypeRow.AlternativeTypeRow.Name] = true;
                    }
                }


                // make sure all supported alternatives are considered too, even if they don't have fields
                var supportedAlternativeTypeIds = domainElementType.SupportedAlternativeTypeIDs();
                for (var i = 0; i < supportedAlternativeTypeIds.Count; i++)
                {
                    supportedTypesHash[domainDataSetType.AlternativeType(supportedAlternativeTypeIds[i]).Name] = true;
                }

      IDictionaryEnumerator enumer = supportedTypesHash.GetEnumerator();
                
      StringCollection supportedTypes = new StringCollection();

      MetaDataCache.AlternativeTypeDataTable alternativeTable = metaDataCache.AlternativeType;

                while (enumer.MoveNext())
                {
                    //Build and populate StringCollection object from hashtable for ease of use.
                    supportedTypes.Add((string)enumer.Key);
                }


                return supportedTypes;
            }

            /// <summary>
            /// Compares one domain element type's fields for one alternative and applies only
            /// removals and additions. The field definitions live on the alternative and were
            /// rewritten in the alternative phase; here the type only gains or loses its links to
            /// them, added by the alternative field's ID.
            /// </summary>
            private static void SynchronizeDomainElementFieldTypes(IDomainElementType domainElementType, int alternativeTypeId, FieldTypeCollection fieldTypes, MetaDataCache.DomainElementFieldTypeRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema, IProgressIndicator progressIndicator)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeDomainElementFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                RemoveDomainFieldTypes(domainElementType, alternativeTypeId, fieldsToRemove, expectedMetaDataCache, beforeRemoveFieldTypeEventHandler, isSubSchema, progressIndicator);
                AddDomainFieldTypes(domainElementType, alternativeTypeId, fieldsToAdd, expectedMetaDataCache.DomainElementFieldType, progressIndicator);
            }

            /// <summary>
            /// Attaches alternative fields to the domain element type by ID. Each name must already
            /// exist as a field on the alternative. Enumerated-member and shared-enumerated-member
            /// fields are skipped but still counted as progress steps.
            /// </summary>
            private static void AddDomainFieldTypes(IDomainElementType domainElementType, int alternativeTypeId, StringCollection fieldsToAdd, MetaDataCache.DomainElementFieldTypeDataTable domainElementFieldTypeTable, IProgressIndicator progressIndicator)
            {
                if (fieldsToAdd.Count == 0)
                {
                    return;
                }

                IAlternativeType alternativeType = domainElementType.DomainDataSetType.AlternativeType(alternativeTypeId);

                // The task text shows the localized type and alternative labels, falling back to
                // the topology-fields category text when a label is empty.
                progressIndicator.AddTask(TextManager.Current["domainAddNewDomainElementFieldTypes", string.IsNullOrEmpty(domainElementType.Label) ? TextManager.Current["domainTopologyFieldsCategory"] : TextManager.Current[domainElementType.Label], string.IsNullOrEmpty(alternativeType.Label) ? TextManager.Current["domainTopologyFieldsCategory"] : TextManager.Current[alternativeType.Label]]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(fieldsToAdd.Count);

                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = domainElementFieldTypeTable.FindByAlternativeTypeIDName(alternativeTypeId, fieldsToAdd[i]);

                    IFieldType fieldType = alternativeType.FieldType(fieldsToAdd[i]);

                    progressIndicator.IncrementStep();

                    if (fieldType.IsEnumeratedMemberField || fieldType.IsSharedEnumeratedMemberField)
                    {
                        continue;
                    }

                    domainElementType.AddFieldType(fieldType.Id);
                }

                progressIndicator.EndTask();
            }

            /// <summary>
            /// Removes a standard field from a domain element type for one alternative, moving it
            /// within the hierarchy when the expected schema now attaches it to a relative. It
            /// collects the type's expected ancestors, then checks the other types the expected
            /// field row supports: for an ancestor the field is refactored up and not dropped; for
            /// a descendant it is refactored down and then dropped from this type. With no expected
            /// row, or no related type, the field is simply dropped.
            /// </summary>
            private static void RemoveDomainFieldTypes(IDomainElementType domainElementType, int alternativeTypeId, StringCollection fieldsToRemove, MetaDataCache expectedMetaDataCache, FieldTypeEventHandler beforeRemoveFieldTypeEventHandler, bool isSubSchema, IProgressIndicator progressIndicator)
            {
                if (fieldsToRemove.Count == 0)
                {
                    return;
                }

                IAlternativeType alternativeType = domainElementType.DomainDataSetType.AlternativeType(alternativeTypeId);

                progressIndicator.AddTask(TextManager.Current["domainDropDomainElementFieldTypes", string.IsNullOrEmpty(domainElementType.Label) ? TextManager.Current["domainTopologyFieldsCategory"] : TextManager.Current[domainElementType.Label], string.IsNullOrEmpty(alternativeType.Label) ? TextManager.Current["domainTopologyFieldsCategory"] : (alternativeType.IsStandardType ? TextManager.Current[alternativeType.Label] : alternativeType.Label)]);
                progressIndicator.IncrementTask();
                progressIndicator.BeginTask(fieldsToRemove.Count);

                IDictionary masterTypeIds = new Hashtable();
                // masterTypeIds collects each ancestor ID above this type, excluding the type
                // itself. Example: with Leaf → Derived → Base, processing Leaf yields {Derived,
                // Base}.
                MetaDataCache.DomainElementTypeRow masterTypeRow = isSubSchema ? (MetaDataCache.DomainElementTypeRow)expectedMetaDataCache.DomainElementType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", domainElementType.Name))[0] : expectedMetaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementType.Id);
                while (masterTypeRow.ParentID != 0)
                {
                    masterTypeRow = expectedMetaDataCache.DomainElementType.FindByDomainElementTypeID(masterTypeRow.ParentID);
                    masterTypeIds[masterTypeRow.DomainElementTypeID] = true;
                }

                for (int i = 0; i < fieldsToRemove.Count; i++)
                {
                    IFieldType oldFieldType = alternativeType.FieldType(fieldsToRemove[i]);

                    if (oldFieldType.IsStandardType)
                    {
                        if (beforeRemoveFieldTypeEventHandler == null || beforeRemoveFieldTypeEventHandler(oldFieldType))
                        {
                            bool removed = false;

                            MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = expectedMetaDataCache.DomainElementFieldType.FindByAlternativeTypeIDName(alternativeTypeId, oldFieldType.Name);

                            if (domainElementFieldTypeRow != null)
                            {
                                MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementTypeTowUpdate = domainElementFieldTypeRow.GetSupportedDomainElementTypeRows();

                                foreach (MetaDataCache.SupportedDomainElementTypeRow row in supportedDomainElementTypeTowUpdate)
                                {
                                    if (row.DomainElementTypeID != domainElementType.Id)
                                    {
                                        if (masterTypeIds.Contains(row.DomainElementTypeID))
                                        {
                                            // An enumerated-member field is not refactored up but
                                            // still counts as removed, so it is neither moved nor
                                            // dropped.
                                            if (!oldFieldType.IsEnumeratedMemberField)
                                            {
                                                domainElementType.RefactorFieldTypeUp(oldFieldType.Id, row.DomainElementTypeID);
                                            }
                                            removed = true;
                                            break;
                                        }
                                        else
                                        {
                                            // Walks the supported type's parent chain to learn
                                            // whether this type is one of its ancestors.
                                            bool foundMatchingChild = false;
                                            masterTypeRow = expectedMetaDataCache.DomainElementType.FindByDomainElementTypeID(row.DomainElementTypeID);
                                            while (masterTypeRow.ParentID != 0)
                                            {
                                                masterTypeRow = expectedMetaDataCache.DomainElementType.FindByDomainElementTypeID(masterTypeRow.ParentID);
                                                if (masterTypeRow.DomainElementTypeID == domainElementType.Id)
                                                {
                                                    foundMatchingChild = true;
                                                    break;
                                                }
                                            }
                                            if (foundMatchingChild)
                                            {
                                                // An enumerated-member field the descendant already
                                                // supports is not refactored: the loop ends and the
                                                // field is then dropped from this type.
                                                if (oldFieldType.IsEnumeratedMemberField)
                                                {
                                                    IDomainElementType refactorDownType = domainElementType.DomainDataSetType.DomainElementType(row.DomainElementTypeID);
                                                    if (refactorDownType.SupportsFieldType(oldFieldType.Id))
                                                    {
                                                        break;
                                                    }
                                                }
                                                domainElementType.RefactorFieldTypeDown(oldFieldType.Id, row.DomainElementTypeID);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            if (!removed)
                            {
                                // Reached with no expected row, with no related type, or after a
                                // downward refactor.
                                domainElementType.DropFieldType(oldFieldType.Id);
                            }
                        }
                    }

                    progressIndicator.IncrementStep();
                }

                progressIndicator.EndTask();
            }

            /// <summary>
            /// Asks every alternative type to drop its obsolete objects once types and fields have
            /// been removed.
            /// </summary>
            private static void DropObsoleteObjects(IDomainDataSetType domainDataSetType)
            {
                foreach (IAlternativeType alternativeType in domainDataSetType.AlternativeTypes())
                {
                    alternativeType.DropObsoleteObjects();
                }
            }

            #region Private Methods

            /// <summary>
            /// Creates each new numerical engine type by name and copies label, notes and the
            /// calculation assembly and class names; IDs follow in ChangeNumericalEngineTypeIDs.
            /// </summary>
            private static void AddNumericalEngineTypes(HmIDCollection newElementTypes, IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
            {
                for (int i = 0; i < newElementTypes.Count; i++)
                {
                    MetaDataCache.NumericalEngineTypeRow row = expectedSchema.NumericalEngineType.FindByNumericalEngineTypeID(newElementTypes[i]);

                    INumericalEngineType networkEngineType = domainDataSetType.AddNumericalEngineType(row.Name);
                    networkEngineType.Label = row.Label;
                    networkEngineType.Notes = row.Notes;
                    networkEngineType.CalculationAssemblyName = row.CalculationAssemblyName;
                    networkEngineType.CalculationClassName = row.CalculationClassName;
                }
            }

            /// <summary>
            /// Sets each listed engine's ID straight to the expected schema's ID, with no name hash
            /// for a sub-schema and no swap when another engine already holds that ID. The cache is
            /// released before the loop and after every change.
            /// </summary>
            private static void ChangeNumericalEngineTypeIDs(IDomainDataSetType domainDataSetType, HmIDCollection idsDifferent, MetaDataCache.NumericalEngineTypeDataTable numericalEngineTypeTable)
            {
                ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();

                for (int i = 0; i < idsDifferent.Count; i++)
                {
                    MetaDataCache.NumericalEngineTypeRow row = numericalEngineTypeTable.FindByNumericalEngineTypeID(idsDifferent[i]);

                    INumericalEngineType networkEngineType = domainDataSetType.NumericalEngineType(row.Name);
                    {
                        ((IElementTypeUpdatable)networkEngineType).SetId(row.NumericalEngineTypeID);

                        ((DomainDataSetTypeBase)domainDataSetType).ReleaseCache();
                    }
                }
            }

            /// <summary>
            /// For each expected engine, compares its calculation option fields with the
            /// ModelingElementFieldType rows of the CalculationOptions kind whose ElementTypeID is
            /// the engine's expected ID.
            /// </summary>
            private static void UpdateCalculationOptionFieldTypes(IDomainDataSetType domainDataSetType, MetaDataCache.NumericalEngineTypeDataTable numericalEngineTypeTable, bool isSubSchema)
            {
                MetaDataCache metaDataCache = (MetaDataCache)numericalEngineTypeTable.DataSet;
                MetaDataCache.ModelingElementFieldTypeDataTable modelingElementFieldTypeTable = metaDataCache.ModelingElementFieldType;

                for (int rowIndex = 0; rowIndex < numericalEngineTypeTable.Count; rowIndex++)
                {
                    MetaDataCache.NumericalEngineTypeRow networkEngineRow = numericalEngineTypeTable[rowIndex];

                    INumericalEngineType networkEngineType = domainDataSetType.NumericalEngineType(networkEngineRow.Name);

                    FieldTypeCollection fieldTypes = networkEngineType.CalculationOptionsFieldTypes();

                    MetaDataCache.ModelingElementFieldTypeRow[] fieldTypeRows = (MetaDataCache.ModelingElementFieldTypeRow[])modelingElementFieldTypeTable.Select(string.Format(CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}", ModelingElementType.CalculationOptions, networkEngineRow.NumericalEngineTypeID));

                    SynchronizeCalculationOptionsFieldTypes(networkEngineType, fieldTypes, fieldTypeRows, metaDataCache, isSubSchema);
                }
            }

            /// <summary>
            /// Applies additions and updates only; calculation option fields absent from the
            /// expected schema are kept and no removal handler is involved.
            /// </summary>
            private static void SynchronizeCalculationOptionsFieldTypes(INumericalEngineType numericalEngineType, FieldTypeCollection fieldTypes, MetaDataCache.ModelingElementFieldTypeRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeCalculationOptionsFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                AddCalculationOptionFieldTypes(numericalEngineType, fieldsToAdd, expectedMetaDataCache.ModelingElementFieldType, isSubSchema);
                UpdateCalculationFieldTypes(numericalEngineType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.ModelingElementFieldType, isSubSchema);
            }

            /// <summary>
            /// The expected engine row is found by name, so field rows are looked up under the
            /// expected engine ID; Select(...)[0] requires an engine row with that name.
            /// </summary>
            private static void AddCalculationOptionFieldTypes(INumericalEngineType numericalEngineType, StringCollection fieldsToAdd, MetaDataCache.ModelingElementFieldTypeDataTable fieldTypeDataTable, bool isSubSchema)
            {
                MetaDataCache.NumericalEngineTypeRow numericalEngineTypeRow = (MetaDataCache.NumericalEngineTypeRow)((MetaDataCache)fieldTypeDataTable.DataSet).NumericalEngineType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", numericalEngineType.Name))[0];
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = fieldTypeDataTable.FindByModelingElementTypeElementTypeIDName(ModelingElementType.CalculationOptions.ToString(), numericalEngineTypeRow.NumericalEngineTypeID, fieldsToAdd[i]);

                    IFieldType newFieldType = numericalEngineType.AddCalculationOptionsFieldType(modelingElementFieldTypeRow.Name, (FieldDataType)modelingElementFieldTypeRow.FieldTypeRow.FieldDataType);

                    UpdateFieldType(numericalEngineType.DomainDataSetType, newFieldType, modelingElementFieldTypeRow.FieldTypeRow, "ModelingElementFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Renames then updates; rows are keyed by the live engine's ID, which
            /// ChangeNumericalEngineTypeIDs has already set to the expected value.
            /// </summary>
            private static void UpdateCalculationFieldTypes(INumericalEngineType numericalEngineType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.ModelingElementFieldTypeDataTable fieldTypeDataTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = numericalEngineType.FieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = fieldTypeDataTable.FindByModelingElementTypeElementTypeIDName(ModelingElementType.CalculationOptions.ToString(), numericalEngineType.Id, fieldsToUpdate[i]);

                    IFieldType fieldType = numericalEngineType.FieldType(modelingElementFieldTypeRow.Name);

                    UpdateFieldType(numericalEngineType.DomainDataSetType, fieldType, modelingElementFieldTypeRow.FieldTypeRow, "ModelingElementFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Adds each new stored query from its expected row. Sorting the expected table's
            /// DefaultView by StoredQueryID lets Find locate a row by ID; the sort remains on that
            /// shared default view after the call.
            /// </summary>
            private static void AddStoredQueries(HmIDCollection newStoredQueries, IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
            {
                expectedSchema.StoredQuery.DefaultView.Sort = "StoredQueryID";

                for (int i = 0; i < newStoredQueries.Count; i++)
                {
                    int value = expectedSchema.StoredQuery.DefaultView.Find(newStoredQueries[i]);
                    // Each ID must be present in the view; Find returns -1 otherwise and the
                    // indexer then throws.
                    MetaDataCache.StoredQueryRow in2migrate = (MetaDataCache.StoredQueryRow)expectedSchema.StoredQuery.DefaultView[value].Row;
                    AddStoredQuery(domainDataSetType, in2migrate);
                }
            }

            /// <summary>
            /// Creates the query with its type and text, then copies label and notes.
            /// </summary>
            private static void AddStoredQuery(IDomainDataSetType domainDataSetType, MetaDataCache.StoredQueryRow row)
            {
                IStoredQuery storedQuery = domainDataSetType.AddStoredQuery(row.Name, (StoredQueryType)row.QueryType, row.QueryText);
                storedQuery.Label = row.Label;
                storedQuery.Notes = row.Notes;
            }

            /// <summary>
            /// Deletes data set queries whose names are absent from the expected schema, then
            /// replaces any query whose text differs by deleting it and adding it again from the
            /// row. A difference only in label or notes does not cause a replacement. Every
            /// expected name must resolve to a query in the data set.
            /// </summary>
            private static void CompareAndUpdateQueries(IDomainDataSetType domainDataSetType, MetaDataCache expectedSchema)
            {
                IDictionary loadedNames = new Hashtable(expectedSchema.StoredQuery.Rows.Count);
                foreach (MetaDataCache.StoredQueryRow row in expectedSchema.StoredQuery.Rows)
                {
                    loadedNames[row.Name] = row;
                }

                StringCollection storedQueries = domainDataSetType.StoredQueryNames();
                foreach (string name in storedQueries)
                {
                    if (!loadedNames.Contains(name))
                    {
                        domainDataSetType.DeleteStoredQuery(name);
                    }
                }

                foreach (MetaDataCache.StoredQueryRow row in expectedSchema.StoredQuery.Rows)
                {
                    IStoredQuery storedQuery = domainDataSetType.StoredQuery(row.Name);
                    // Texts are compared with ordinal string equality, so any character
                    // difference, including whitespace, replaces the query.
                    if (storedQuery.QueryText != row.QueryText)
                    {
                        domainDataSetType.DeleteStoredQuery(storedQuery.Name);
                        AddStoredQuery(domainDataSetType, row);
                    }
                }
            }

            /// <summary>
            /// Compares data-set-level fields with all DomainDataSetFieldType rows and applies
            /// additions and updates.
            /// </summary>
            private static void SynchronizeDomainDataSetFieldTypes(IDomainDataSetType domainDataSetType, FieldTypeCollection fieldTypes, MetaDataCache.DomainDataSetFieldTypeDataTable domainDataSetFieldTypeTable, MetaDataCache expectedMetaDataCache, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, domainDataSetFieldTypeTable.Select(), "FieldTypeDomainDataSetFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                AddDomainDataSetFieldTypes(domainDataSetType, fieldsToAdd, expectedMetaDataCache.DomainDataSetFieldType, expectedMetaDataCache, isSubSchema);
                UpdateDataSetFieldTypes(domainDataSetType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.DomainDataSetFieldType, isSubSchema);
            }

            /// <summary>
            /// Adds each new data-set-level field with its expected name and data type, then copies
            /// the full definition.
            /// </summary>
            private static void AddDomainDataSetFieldTypes(IDomainDataSetType domainDataSetType, StringCollection fieldsToAdd, MetaDataCache.DomainDataSetFieldTypeDataTable fieldTypeDataTable, MetaDataCache metaDataCache, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.DomainDataSetFieldTypeRow fieldTypeRow = fieldTypeDataTable.FindByName(fieldsToAdd[i]);

                    IFieldType newFieldType = domainDataSetType.AddFieldType(fieldTypeRow.Name, (FieldDataType)fieldTypeRow.FieldTypeRow.FieldDataType);

                    UpdateFieldType(domainDataSetType, newFieldType, fieldTypeRow.FieldTypeRow, "DomainDataSetFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Rename-then-update for data-set-level fields; rows are found by name alone through
            /// FindByName.
            /// </summary>
            private static void UpdateDataSetFieldTypes(IDomainDataSetType domainDataSetType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.DomainDataSetFieldTypeDataTable fieldTypeDataTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = domainDataSetType.FieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.DomainDataSetFieldTypeRow fieldTypeRow = fieldTypeDataTable.FindByName(fieldsToUpdate[i]);

                    IFieldType fieldType = domainDataSetType.FieldType(fieldTypeRow.Name);

                    UpdateFieldType(domainDataSetType, fieldType, fieldTypeRow.FieldTypeRow, "DomainDataSetFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Handles one modeling element kind: live fields come from
            /// ModelingElementFieldTypes(0) and expected rows are all ModelingElementFieldType rows
            /// of that kind; additions and updates then look rows up under ElementTypeID 0.
            /// </summary>
            private static void SynchronizeModelingElementFieldTypes(IDomainDataSetType domainDataSetType, ModelingElementType type, MetaDataCache.ModelingElementFieldTypeDataTable modelingElementFieldTypeTable, MetaDataCache expectedMetaDataCache, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                FieldTypeCollection fieldTypes = domainDataSetType.ModelingElementType(type).ModelingElementFieldTypes(0);
                GetFieldTypesDifferences(fieldTypes, modelingElementFieldTypeTable.Select(string.Format("ModelingElementType = '{0}'", type.ToString())), "FieldTypeModelingElementFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, false, isSubSchema);

                AddModelingElementFieldTypes(domainDataSetType, fieldsToAdd, expectedMetaDataCache.ModelingElementFieldType, type, isSubSchema);
                UpdateModelingElementFieldTypes(domainDataSetType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.ModelingElementFieldType, type, isSubSchema);
            }

            /// <summary>
            /// Adds each new field to the modeling element type of the given kind, then copies its
            /// definition.
            /// </summary>
            private static void AddModelingElementFieldTypes(IDomainDataSetType domainDataSetType, StringCollection fieldsToAdd, MetaDataCache.ModelingElementFieldTypeDataTable fieldTypeDataTable, ModelingElementType type, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = fieldTypeDataTable.FindByModelingElementTypeElementTypeIDName(type.ToString(), 0, fieldsToAdd[i]);

                    IFieldType newFieldType = domainDataSetType.ModelingElementType(type).AddModelingElementFieldType(fieldTypeRow.Name, (FieldDataType)fieldTypeRow.FieldTypeRow.FieldDataType);

                    UpdateFieldType(domainDataSetType, newFieldType, fieldTypeRow.FieldTypeRow, "ModelingElementFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Rename-then-update for the fields of one modeling element kind.
            /// </summary>
            private static void UpdateModelingElementFieldTypes(IDomainDataSetType domainDataSetType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, MetaDataCache.ModelingElementFieldTypeDataTable fieldTypeDataTable, ModelingElementType type, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = domainDataSetType.ModelingElementType(type).FieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = fieldTypeDataTable.FindByModelingElementTypeElementTypeIDName(type.ToString(), 0, fieldsToUpdate[i]);

                    IFieldType fieldType = domainDataSetType.ModelingElementType(type).FieldType(fieldTypeRow.Name);

                    UpdateFieldType(domainDataSetType, fieldType, fieldTypeRow.FieldTypeRow, "ModelingElementFieldType", isSubSchema);
                }
            }

            /// <summary>
            /// Appends a copy of a user-defined engine row, keeping its ID, name, label, notes and
            /// calculation class, to the target metadata.
            /// </summary>
            private static void CopyNonStandardTypeToMetaDataBasic(MetaDataCache.NumericalEngineTypeRow userDefinedEngine, SchemaVersion targetSchema)
            {
                MetaDataCache.NumericalEngineTypeRow newRow = targetSchema.MetaDataCache.NumericalEngineType.NewNumericalEngineTypeRow();
                newRow.CalculationAssemblyName = userDefinedEngine.CalculationAssemblyName;
                newRow.CalculationClassName = userDefinedEngine.CalculationClassName;
                newRow.NumericalEngineTypeID = userDefinedEngine.NumericalEngineTypeID;
                newRow.Name = userDefinedEngine.Name;
                newRow.Label = userDefinedEngine.Label;
                newRow.Notes = userDefinedEngine.Notes;
                targetSchema.MetaDataCache.NumericalEngineType.AddNumericalEngineTypeRow(newRow);
            }

            /// <summary>
            /// Copies a user-defined support element type row with its ID, product filtering and
            /// action factory settings.
            /// </summary>
            private static void CopyNonStandardTypeToMetaDataBasic(MetaDataCache.SupportElementTypeRow userDefinedSupportElement, SchemaVersion targetSchema)
            {
                MetaDataCache.SupportElementTypeRow newRow = targetSchema.MetaDataCache.SupportElementType.NewSupportElementTypeRow();
                newRow.ActionFactoryClassMethod = userDefinedSupportElement.ActionFactoryClassMethod;
                newRow.ProductFiltering = userDefinedSupportElement.ProductFiltering;
                newRow.SupportElementTypeID = userDefinedSupportElement.SupportElementTypeID;
                newRow.Name = userDefinedSupportElement.Name;
                newRow.Label = userDefinedSupportElement.Label;
                newRow.Notes = userDefinedSupportElement.Notes;
                targetSchema.MetaDataCache.SupportElementType.AddSupportElementTypeRow(newRow);
            }

        /// <summary>
        /// Copies name, label and notes only; the result record type's ID is not taken from the
        /// source row.
        /// </summary>
        private static void CopyNonStandardTypeToMetaDataBasic(MetaDataCache.ResultRecordTypeRow userDefinedResultRecord, SchemaVersion targetSchema)
        {
            MetaDataCache.ResultRecordTypeRow newRow = targetSchema.MetaDataCache.ResultRecordType.NewResultRecordTypeRow();
            newRow.Name = userDefinedResultRecord.Name;
            newRow.Label = userDefinedResultRecord.Label;
            newRow.Notes = userDefinedResultRecord.Notes;
            targetSchema.MetaDataCache.ResultRecordType.AddResultRecordTypeRow(newRow);
        }

            /// <summary>
            /// Copies a user-defined alternative type with its ID. ProductFiltering and OrderIndex
            /// are nullable columns, so a null is carried over with the typed null setter; reading
            /// a null through the typed property would throw StrongTypingException.
            /// </summary>
            private static void CopyNonStandardTypeToMetaDataBasic(MetaDataCache.AlternativeTypeRow userDefinedAlternative, SchemaVersion targetSchema)
            {
                MetaDataCache.AlternativeTypeRow newRow = targetSchema.MetaDataCache.AlternativeType.NewAlternativeTypeRow();
                newRow.AlternativeTypeID = userDefinedAlternative.AlternativeTypeID;
                newRow.Name = userDefinedAlternative.Name;
                newRow.Label = userDefinedAlternative.Label;
                newRow.Notes = userDefinedAlternative.Notes;
                newRow.HideInUserInterface = userDefinedAlternative.HideInUserInterface;
                if (userDefinedAlternative.IsProductFilteringNull())
                {
                    newRow.SetProductFilteringNull();
                }
                else
                {
                    newRow.ProductFiltering = userDefinedAlternative.ProductFiltering;
                }
                if (userDefinedAlternative.IsOrderIndexNull())
                {
                    newRow.SetOrderIndexNull();
                }
                else
                {
                    newRow.OrderIndex = userDefinedAlternative.OrderIndex;
                }
                targetSchema.MetaDataCache.AlternativeType.AddAlternativeTypeRow(newRow);
            }

            /// <summary>
            /// Copies one user-defined field type row into the target metadata and returns the new
            /// row. All listed columns are copied except that IsStandardType is forced false and
            /// the numeric formatter is re-pointed to the target formatter of the same name,
            /// created there when missing. The field is then linked to its owner in the target, and
            /// collection sub-fields and enum members are copied recursively.
            /// </summary>
            private static MetaDataCache.FieldTypeRow CopyNonStandardTypeToMetaDataBasic(MetaDataCache.FieldTypeRow userDefinedField, SchemaVersion targetSchema, bool isCollectionSubField)
            {
                // add standalone field type
                MetaDataCache.FieldTypeRow newFieldTypeRow = targetSchema.MetaDataCache.FieldType.NewFieldTypeRow();
                newFieldTypeRow.FieldDataType = userDefinedField.FieldDataType;
                newFieldTypeRow.Label = userDefinedField.Label;
                newFieldTypeRow.Category = userDefinedField.Category;
                newFieldTypeRow.Notes = userDefinedField.Notes;
                newFieldTypeRow.Type = userDefinedField.Type;
                newFieldTypeRow.StorageUnit = userDefinedField.StorageUnit;
                newFieldTypeRow.TextLength = userDefinedField.TextLength;
                newFieldTypeRow.ReferencedElementType = userDefinedField.ReferencedElementType;
                newFieldTypeRow.ReferencedTypeId = userDefinedField.ReferencedTypeId;
                newFieldTypeRow.ReferenceCardinality = userDefinedField.ReferenceCardinality;
                newFieldTypeRow.DefaultValue = userDefinedField.DefaultValue;
                newFieldTypeRow.EnumeratedTypeMemberParentID = userDefinedField.EnumeratedTypeMemberParentID;
                newFieldTypeRow.CollectionFieldTypeID = userDefinedField.CollectionFieldTypeID;
                newFieldTypeRow.IsStandardType = false;
                newFieldTypeRow.NumericalRangeMinValue = userDefinedField.NumericalRangeMinValue;
                newFieldTypeRow.NumericalRangeMaxValue = userDefinedField.NumericalRangeMaxValue;
                newFieldTypeRow.IsSharedEnumeratedMember = userDefinedField.IsSharedEnumeratedMember;
                newFieldTypeRow.IsSerializedAsBinary = userDefinedField.IsSerializedAsBinary;
                newFieldTypeRow.OrderIndex = userDefinedField.OrderIndex;
                if (!userDefinedField.IsNumericFormatterIDNull())
                {
                    MetaDataCache.NumericFormatterRow numericFormatterRow = userDefinedField.NumericFormatterRow;
                    // The formatter is matched by name in the target, and the matched or newly
                    // added target row's ID is written into the copy.
                    MetaDataCache.NumericFormatterRow[] lookupNumericFormatterRow = (MetaDataCache.NumericFormatterRow[])targetSchema.MetaDataCache.NumericFormatter.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", numericFormatterRow.Name));
                    MetaDataCache.NumericFormatterRow newNumericFormatterRow;
                    if (lookupNumericFormatterRow.Length == 0)
                    {
                        newNumericFormatterRow = targetSchema.MetaDataCache.NumericFormatter.AddNumericFormatterRow(numericFormatterRow.Name, numericFormatterRow.Label, numericFormatterRow.Notes, numericFormatterRow.IsStandardType);
                    }
                    else
                    {
                        newNumericFormatterRow = lookupNumericFormatterRow[0];
                    }
                    newFieldTypeRow.NumericFormatterID = newNumericFormatterRow.NumericFormatterID;
                }




                // The row is added before the link rows below, which take it as their parent.
                targetSchema.MetaDataCache.FieldType.AddFieldTypeRow(newFieldTypeRow);

                //
                // copy associated field tables to match this field data type, if needed
                //
                if (!isCollectionSubField)
                {
                    // domain element related field, since it has an alternative tie in
                    MetaDataCache.DomainElementFieldTypeRow[] domainElementFieldTypeRows = userDefinedField.GetDomainElementFieldTypeRows();
                    // Only the first kind of owner link with exactly one row is copied, checked in
                    // this order: domain element field, modeling element field, result record
                    // field, support element field, system record field, data set field. Each
                    // owner is found in the target by name and the link is skipped unless exactly
                    // one match exists.
                    if (domainElementFieldTypeRows.Length == 1)
                    {
                        MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementTypeRows = domainElementFieldTypeRows[0].GetSupportedDomainElementTypeRows();
                        MetaDataCache.AlternativeTypeRow[] alternativeMatches = (MetaDataCache.AlternativeTypeRow[])targetSchema.MetaDataCache.AlternativeType.Select(string.Format("Name='{0}'", domainElementFieldTypeRows[0].AlternativeTypeRow.Name));

                        if (alternativeMatches.Length == 1)
                        {
                            // Supported domain element types are relinked by name; a type absent
                            // from the target is left out without error.
                            MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = targetSchema.MetaDataCache.DomainElementFieldType.AddDomainElementFieldTypeRow(newFieldTypeRow, alternativeMatches[0], domainElementFieldTypeRows[0].Name);
                            for (int i = 0; i < supportedDomainElementTypeRows.Length; i++)
                            {
                                MetaDataCache.DomainElementTypeRow[] domainElementMatches = (MetaDataCache.DomainElementTypeRow[])targetSchema.MetaDataCache.DomainElementType.Select(string.Format("Name='{0}'", supportedDomainElementTypeRows[i].DomainElementTypeRow.Name));

                                if (domainElementMatches.Length == 1)
                                {
                                    targetSchema.MetaDataCache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(domainElementMatches[0], domainElementFieldTypeRow);
                                }
                            }
                        }
                    }
                    else
                    {
                        MetaDataCache.ModelingElementFieldTypeRow[] modelingElementFieldTypeRows = userDefinedField.GetModelingElementFieldTypeRows();
                        if (modelingElementFieldTypeRows.Length == 1)
                        {
                            // A null ShowInComputeCenter is copied as false.
                            MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = targetSchema.MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(newFieldTypeRow, modelingElementFieldTypeRows[0].ModelingElementType, modelingElementFieldTypeRows[0].ElementTypeID, modelingElementFieldTypeRows[0].Name, !modelingElementFieldTypeRows[0].IsShowInComputeCenterNull() && modelingElementFieldTypeRows[0].ShowInComputeCenter);
                        }
                    else
                    {
                        MetaDataCache.ResultRecordFieldTypeRow[] resultRecordFieldTypeRows = userDefinedField.GetResultRecordFieldTypeRows();
                        if (resultRecordFieldTypeRows.Length == 1)
                        {
                            DataRow[] recordMatches = targetSchema.MetaDataCache.ResultRecordType.Select(string.Format("Name='{0}'", resultRecordFieldTypeRows[0].ResultRecordTypeRow.Name));
                            if (recordMatches.Length == 1)
                            {
                                // The result record link is followed by its supported engines and
                                // domain element result links, each matched by name in the target.
                                MetaDataCache.ResultRecordFieldTypeRow newResultRecord = targetSchema.MetaDataCache.ResultRecordFieldType.AddResultRecordFieldTypeRow(newFieldTypeRow, (MetaDataCache.ResultRecordTypeRow)recordMatches[0], resultRecordFieldTypeRows[0].Name, resultRecordFieldTypeRows[0].IsTimeVariant, resultRecordFieldTypeRows[0].Expression, resultRecordFieldTypeRows[0].ExpressionType);
                                MetaDataCache.SupportedNumericalEngineTypeRow[] supportedEngineTypes = resultRecordFieldTypeRows[0].GetSupportedNumericalEngineTypeRows();
                                foreach (MetaDataCache.SupportedNumericalEngineTypeRow supportedEngineRow in supportedEngineTypes)
                                {
                                    MetaDataCache.NumericalEngineTypeRow[] supportedEngineMatches = (MetaDataCache.NumericalEngineTypeRow[])targetSchema.MetaDataCache.NumericalEngineType.Select(string.Format("Name='{0}'", supportedEngineRow.NumericalEngineTypeRow.Name));
                                    if (supportedEngineMatches.Length == 1)
                                    {
                                        MetaDataCache.SupportedNumericalEngineTypeRow newSupportedEngineRow = targetSchema.MetaDataCache.SupportedNumericalEngineType.AddSupportedNumericalEngineTypeRow(supportedEngineMatches[0], newResultRecord);
                                    }
                                }
                                MetaDataCache.DomainElementResultFieldTypeRow[] supportedDomainTypes = resultRecordFieldTypeRows[0].GetDomainElementResultFieldTypeRows();
                                foreach (MetaDataCache.DomainElementResultFieldTypeRow domainResultRow in supportedDomainTypes)
                                {
                                    MetaDataCache.DomainElementTypeRow[] supportedDomainMatches = (MetaDataCache.DomainElementTypeRow[])targetSchema.MetaDataCache.DomainElementType.Select(string.Format("Name='{0}'", domainResultRow.DomainElementTypeRow.Name));
                                    if (supportedDomainMatches.Length == 1)
                                    {
                                        MetaDataCache.DomainElementResultFieldTypeRow newDomainResultRow = targetSchema.MetaDataCache.DomainElementResultFieldType.AddDomainElementResultFieldTypeRow(supportedDomainMatches[0], newResultRecord);
                                    }
                                }
                            }
                        }
                        else
                        {
                            MetaDataCache.SupportElementFieldTypeRow[] supportElementFieldTypeRows = userDefinedField.GetSupportElementFieldTypeRows();
                            if (supportElementFieldTypeRows.Length == 1)
                            {
                                MetaDataCache.SupportElementTypeRow[] supportElementMatches = (MetaDataCache.SupportElementTypeRow[])targetSchema.MetaDataCache.SupportElementType.Select(string.Format("Name = '{0}'", supportElementFieldTypeRows[0].SupportElementTypeRow.Name));
                                if (supportElementMatches.Length == 1)
                                {
                                    MetaDataCache.SupportElementFieldTypeRow newSupportElementFieldTypeRow = targetSchema.MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(newFieldTypeRow, supportElementMatches[0], supportElementFieldTypeRows[0].Name);
                                }
                            }
                        else
                        {
                                MetaDataCache.SystemRecordFieldTypeRow[] systemRecordFieldTypeRows = userDefinedField.GetSystemRecordFieldTypeRows();
                                if (systemRecordFieldTypeRows.Length == 1)
                                {
                                    MetaDataCache.AlternativeTypeRow[] alternativeMatches = (MetaDataCache.AlternativeTypeRow[])targetSchema.MetaDataCache.AlternativeType.Select(string.Format("Name='{0}'", systemRecordFieldTypeRows[0].AlternativeTypeRow.Name));

                                    if (alternativeMatches.Length == 1)
                                    {
                                        MetaDataCache.SystemRecordFieldTypeRow systemRecordFieldTypeRow = targetSchema.MetaDataCache.SystemRecordFieldType.AddSystemRecordFieldTypeRow(newFieldTypeRow, alternativeMatches[0], systemRecordFieldTypeRows[0].Name);
                                    }
                                }
                            else
                            {
                                MetaDataCache.DomainDataSetFieldTypeRow[] domainDataSetTypeRows = userDefinedField.GetDomainDataSetFieldTypeRows();
                                if (domainDataSetTypeRows.Length == 1)
                                {
                                        targetSchema.MetaDataCache.DomainDataSetFieldType.AddDomainDataSetFieldTypeRow(newFieldTypeRow, domainDataSetTypeRows[0].Name);
                                }
                            }
                        }
                    }
                    }
                }
                }

                // Process additional subtypes for enums and collections
                switch ((FieldDataType)userDefinedField.FieldDataType)
                {
                    case FieldDataType.Collection:
                        // Each sub-field is copied with isCollectionSubField true, which skips
                        // owner linking, and then gets its CollectionFieldType row under the
                        // sub-field's name.
                        MetaDataCache.CollectionFieldTypeRow[] collectionFieldTypeRows = userDefinedField.GetCollectionFieldTypeRows();
                        for (int i = 0; i < collectionFieldTypeRows.Length; i++)
                        {
                            MetaDataCache.FieldTypeRow collectionFieldTypeRow = CopyNonStandardTypeToMetaDataBasic(collectionFieldTypeRows[i].FieldTypeRow, targetSchema, true);
                            targetSchema.MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(collectionFieldTypeRow, collectionFieldTypeRows[i].Name);
                        }
                        break;

                    case FieldDataType.Enumerated:
                        // Members are copied under the new field row, and each member copy in turn
                        // copies its child fields.
                        MetaDataCache.EnumeratedTypeMemberRow[] enumMemberTypeRows = userDefinedField.GetEnumeratedTypeMemberRows();
                        for (int i = 0; i < enumMemberTypeRows.Length; i++)
                        {
                            CopyNonStandardEnumMemberTypeToMetaDataBasic(newFieldTypeRow, enumMemberTypeRows[i], targetSchema);
                        }
                        break;
                }

                return newFieldTypeRow;
            }

            /// <summary>
            /// Copies one enum member under the new parent field row, then every source field row
            /// whose EnumeratedTypeMemberParentID is this member's ID, as a linked field.
            /// </summary>
            private static void CopyNonStandardEnumMemberTypeToMetaDataBasic(MetaDataCache.FieldTypeRow parentFieldType, MetaDataCache.EnumeratedTypeMemberRow enumMemberType, SchemaVersion targetSchema)
            {
                MetaDataCache.EnumeratedTypeMemberRow newEnumMemberRow = targetSchema.MetaDataCache.EnumeratedTypeMember.NewEnumeratedTypeMemberRow();
                newEnumMemberRow.FieldTypeRow = parentFieldType;
                newEnumMemberRow.Label = enumMemberType.Label;
                newEnumMemberRow.Name = enumMemberType.Name;
                newEnumMemberRow.Notes = enumMemberType.Notes;
                newEnumMemberRow.MemberValue = enumMemberType.MemberValue;

                targetSchema.MetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(newEnumMemberRow);

                MetaDataCache.FieldTypeDataTable childFieldTypeTable = ((MetaDataCache)enumMemberType.Table.DataSet).FieldType;
                MetaDataCache.FieldTypeRow[] childFieldTypeRows = (MetaDataCache.FieldTypeRow[])childFieldTypeTable.Select("EnumeratedTypeMemberParentID = " + enumMemberType.EnumeratedTypeMemberID);
                for (int i = 0; i < childFieldTypeRows.Length; i++)
                {
                    CopyNonStandardTypeToMetaDataBasic(childFieldTypeRows[i], targetSchema, false);
                }
            }

            /// <summary>
            /// Computes how a live field collection differs from expected rows matched by name.
            /// Live fields found by name go to fieldsToUpdate when CompareFieldType reports a
            /// difference; live fields not found become renames when their non-empty Uuid matches
            /// an expected row's Uuid, otherwise removals; expected rows not found by name go to
            /// fieldsToAdd. Names ending in "Count" are ignored on both sides. Example: live
            /// {Diameter, Length, PipeCount}, expected {Diameter with a new label, Roughness} gives
            /// update [Diameter], remove [Length], add [Roughness].
            /// </summary>
            private static void GetFieldTypesDifferences(FieldTypeCollection fieldTypes, DataRow[] fieldTypeRows, string relationNameToFieldTypeMetaTable, StringCollection fieldsToRemove, StringCollection fieldsToAdd, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, bool considerNestedCollections, bool isSubSchema)
            {
                IDictionary fieldTypeRowsByName = new Hashtable(fieldTypeRows.Length);
                IDictionary<Guid, string> fieldTypeRowsByGuid = new Dictionary<Guid, string>(fieldTypeRows.Length);

                for (int i = 0; i < fieldTypeRows.Length; i++)
                {
                    DataRow dataRow = fieldTypeRows[i];
                    // Hashtable.Add throws ArgumentException if two expected rows share a name.
                    fieldTypeRowsByName.Add(dataRow["Name"], dataRow);
                    DataRow[] relatedRows = dataRow.GetChildRows(relationNameToFieldTypeMetaTable);
                    if (relatedRows.Length == 1)
                    {
                        // A Uuid is taken only when exactly one row is related through the given
                        // relation and it holds a non-empty Guid; Dictionary.Add throws if two
                        // rows carry the same Guid.
                        object value = relatedRows[0]["Uuid"];
                        if (value is Guid)
                        {
                            Guid uniqueId = (Guid)value;
                            if (uniqueId != Guid.Empty)
                            {
                                fieldTypeRowsByGuid.Add(uniqueId, (string)dataRow["Name"]);
                            }
                        }
                    }
                }

                
          
                IDictionary fieldTypesByName = new Hashtable(fieldTypes.Count);
                IDictionary fieldTypesByGuid = new Hashtable(fieldTypes.Count);
                for (int i = 0; i < fieldTypes.Count; i++)
                {
                    // Two live fields with the same name also throw here.
                    fieldTypesByName.Add(fieldTypes[i].Name, fieldTypes[i]);
                    Guid uniqueId = fieldTypes[i].GetUniqueId();
                    if (uniqueId != Guid.Empty)
                    {
                        fieldTypesByGuid.Add(uniqueId, fieldTypes[i].Name);
                    }
                }

                for (int i = 0; i < fieldTypes.Count; i++)
                {
                    IFieldType fieldType = fieldTypes[i];
                    if (!fieldType.Name.EndsWith("Count"))
                    {
                        if (fieldTypeRowsByName.Contains(fieldType.Name))
                        {
                            DataRow dataRow = (DataRow)fieldTypeRowsByName[fieldType.Name];
                            // The FieldType parent is reached through the relation named
                            // "FieldType" plus the row's table name.
                            MetaDataCache.FieldTypeRow fieldTypeRow = (MetaDataCache.FieldTypeRow)dataRow.GetParentRow("FieldType" + dataRow.Table.TableName);

                            if (!CompareFieldType(fieldType, fieldTypeRow, isSubSchema))
                            {
                                fieldsToUpdate.Add(fieldType.Name);
                            }
                        }
                        else
                        {
                            string newName;
                            Guid uniqueId = fieldType.GetUniqueId();
                            if (uniqueId != Guid.Empty && fieldTypeRowsByGuid.TryGetValue(uniqueId, out newName))
                            {
                                fieldsRenamed.Add(fieldType.Name, newName);
                            }
                            else
                            {
                                fieldsToRemove.Add(fieldType.Name);
                            }
                        }
                    }
                }

                // Unless considerNestedCollections is set, rows whose FieldType sits under an enum
                // member or a collection are not proposed for addition; those are synchronized
                // through their parent field instead.
                for (int i = 0; i < fieldTypeRows.Length; i++)
                {
                    DataRow dataRow = fieldTypeRows[i];
                    MetaDataCache.FieldTypeRow fieldTypeRow = (MetaDataCache.FieldTypeRow)dataRow.GetParentRow("FieldType" + dataRow.Table.TableName);

                    // Filter names that end with 'Count'
                    string name = (string)dataRow["Name"];
                    if (!name.EndsWith("Count"))
                    {
                        // for collections, nested collections should not be consider part of the data model
                        if (considerNestedCollections || (fieldTypeRow.EnumeratedTypeMemberParentID == 0 && fieldTypeRow.CollectionFieldTypeID == 0))
                        {
                            if (fieldTypesByName.Contains(name) == false)
                            {
                                fieldsToAdd.Add(name);
                            }
                        }
                    }
                }
            }

            private static void UpdateFieldType(IDomainDataSetType domainDataSetType, IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow, string fieldTypeRowTableName, bool isSubSchema)
            {
                // The data type is set first, so the default value below is deserialized with the
                // new type and the later type checks see it.
                FieldDataType fieldDataType = (FieldDataType)fieldTypeRow.FieldDataType;
                if (fieldType.FieldDataType() != fieldDataType)
                {
                    fieldType.FieldDataType(fieldDataType);
                }

                if (fieldDataType != FieldDataType.Collection)
                {
                    fieldType.DefaultValue(TypeLibrary.DeserializeFromString(fieldType.FieldDataType(), fieldTypeRow.DefaultValue));
                }
                else
                {
                    UpdateCollectionFieldType(domainDataSetType, fieldType, fieldTypeRow, fieldTypeRowTableName, isSubSchema);
                }

                // The element pointers (topology start and stop, a sticky object's element) are
                // stored as Referenced fields that name no referenced element type.
                if (fieldType.FieldDataType() == FieldDataType.Referenced && fieldTypeRow.ReferencedElementType != string.Empty)
                {
                    IElementType elementType = null;
                    // Enum.Parse here is case-sensitive; the row's text must name a
                    // ReferencedElementType member exactly.
                    ReferencedElementType builtInType = (ReferencedElementType)Enum.Parse(typeof(ReferencedElementType), fieldTypeRow.ReferencedElementType);
                    int id = fieldTypeRow.ReferencedTypeId;

                    // In a sub-schema the row's ID is turned into the name hash of the referenced
                    // type, matching the IDs the sub-schema's types carry; the expected type row
                    // must exist.
                    if (isSubSchema && id != 0)
                    {
                        MetaDataCache metaDataCache = (MetaDataCache)fieldTypeRow.Table.DataSet;

                        if (builtInType == ReferencedElementType.DomainElement)
                        {
                            id = StringLibrary.GetHashCode(metaDataCache.DomainElementType.FindByDomainElementTypeID(id).Name);
                        }
                        else if (builtInType == ReferencedElementType.SupportElement)
                        {
                            id = StringLibrary.GetHashCode(metaDataCache.SupportElementType.FindBySupportElementTypeID(id).Name);
                        }
                    }

                    // A zero ID, or a kind other than domain or support element, leaves the
                    // field's reference unchanged.
                    if (id != 0)
                    {
                        if (builtInType == ReferencedElementType.DomainElement)
                        {
                            elementType = domainDataSetType.DomainElementType(id);
                        }
                        else if (builtInType == ReferencedElementType.SupportElement)
                        {
                            elementType = domainDataSetType.SupportElementType(id);
                        }


                        if (elementType != null)
                        {
                            fieldType.SetReferenceElementType(elementType);
                        }
                    }
                }

                if (fieldType.FieldDataType() == FieldDataType.Enumerated)
                {
                    UpdateEnumeratedFieldType(domainDataSetType, fieldType, fieldTypeRow, fieldTypeRowTableName, isSubSchema);
                }

                if (fieldType.FieldDataType() == FieldDataType.Real)
                {
                    UpdateUnitizedFieldType(domainDataSetType, fieldType, fieldTypeRow);
                }

                fieldType.Label = fieldTypeRow.Label;
                fieldType.Notes = fieldTypeRow.Notes;

                fieldType.IsSerializedAsBinary = fieldTypeRow.IsSerializedAsBinary;

                fieldType.SetIsReadOnly(fieldTypeRow.IsReadOnly); 

                // Outside a sub-schema, an enum-member field whose expected row no longer has a
                // member parent is refactored out of that member into a plain field.
                if (!isSubSchema)
                {
                    // handle cases where an enum field was changed to a shared enum field
                    if (fieldType.IsEnumeratedMemberField && fieldTypeRow.EnumeratedTypeMemberParentID == 0 && fieldType.ParentEnumeratedTypeMember is IEnumeratedTypeMemberUpdatable)
                {
                    ((IEnumeratedTypeMemberUpdatable)fieldType.ParentEnumeratedTypeMember).RefactorSubEnumFieldTypeToNonEnumerated(fieldType.Name);
                }
            }
            }

            /// <summary>
            /// Applies the expected numeric formatter and storage unit to a Real field, adding the
            /// formatter to the data set by name when it is missing. With no formatter row, nothing
            /// changes, the storage unit included.
            /// </summary>
            private static void UpdateUnitizedFieldType(IDomainDataSetType domainDataSetType, IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow)
            {
                MetaDataCache.NumericFormatterRow unitizedFieldRow = fieldTypeRow.NumericFormatterRow;

                if (unitizedFieldRow != null)
                {
                    NumericFormatter matchedFormatter = domainDataSetType.NumericFormatter(unitizedFieldRow.Name);
                    //add if not yet added
                    if (matchedFormatter == null)
                    {
                        domainDataSetType.AddNumericFormatter(unitizedFieldRow.Name);
                    }
                    fieldType.NumericFormatterName = unitizedFieldRow.Name;

                    fieldType.StorageUnit((UnitConversionManager.UnitIndex)fieldTypeRow.StorageUnit);
                }
            }

            /// <summary>
            /// Reports whether a live field type already matches its expected row. Label, notes,
            /// data type, serialized default value, binary flag, read-only flag and enum-member
            /// status are compared first; the checks for collections, references, enums and Real
            /// units run only while everything still matches.
            /// </summary>
            private static bool CompareFieldType(IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow, bool isSubSchema)
            {
                bool isMatch = true;

                // pull out the data type of the field row for faster access
                FieldDataType fieldTypeRowDataType = (FieldDataType)fieldTypeRow.FieldDataType;

                isMatch &= fieldType.Label == fieldTypeRow.Label;

                isMatch &= fieldType.Notes == fieldTypeRow.Notes;

                isMatch &= fieldType.FieldDataType() == fieldTypeRowDataType;

                // The default is compared in its serialized string form, the same form
                // UpdateFieldType deserializes.
                isMatch &= TypeLibrary.SerializeToString(fieldType.FieldDataType(), fieldType.DefaultValue()) == fieldTypeRow.DefaultValue;

                isMatch &= fieldType.IsSerializedAsBinary == fieldTypeRow.IsSerializedAsBinary;

        isMatch &= fieldType.IsReadOnly == fieldTypeRow.IsReadOnly;

        if (fieldType.IsEnumeratedMemberField)
                {
                    isMatch &= fieldTypeRow.EnumeratedTypeMemberParentID != 0;
                }
                else
                {
                    isMatch &= fieldTypeRow.EnumeratedTypeMemberParentID == 0;
                }

                if (isMatch && fieldTypeRowDataType == FieldDataType.Collection)
                {
                    FieldTypeCollection collFieldTypeCollection = fieldType.CollectionFieldTypes();

                    // Sub-fields are compared by position with the rows whose
                    // CollectionFieldTypeID is this field's ID, in the view's row order; a count
                    // mismatch or any differing pair fails the match.
                    DataView collRowView = new DataView(fieldTypeRow.Table);
                    collRowView.RowFilter = "CollectionFieldTypeID = " + fieldTypeRow.FieldTypeID.ToString(CultureInfo.InvariantCulture);

                    if (collFieldTypeCollection.Count == collRowView.Count)
                    {
                        for (int i = 0; i < collRowView.Count; i++)
                        {
                            isMatch &= CompareFieldType(collFieldTypeCollection[i], (MetaDataCache.FieldTypeRow)collRowView[i].Row, isSubSchema);
                            if (!isMatch)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        isMatch = false;
                    }
                }

                if (isMatch && fieldTypeRowDataType == FieldDataType.Referenced)
                {
                    ReferencedElementType builtInType = ReferencedElementType.None;
                    int refId = 0;
                    // An empty ReferencedElementType leaves the kind None, and then any reference
                    // set on the live field counts as a mismatch.
                    if (fieldTypeRow.ReferencedElementType != string.Empty)
                    {
                        builtInType = (ReferencedElementType)Enum.Parse(typeof(ReferencedElementType), fieldTypeRow.ReferencedElementType, true);
                        refId = fieldTypeRow.ReferencedTypeId;

                        if (isSubSchema && refId != 0)
                        {
                            MetaDataCache metaDataCache = (MetaDataCache)fieldTypeRow.Table.DataSet;

                            if (builtInType == ReferencedElementType.DomainElement)
                            {
                                refId = StringLibrary.GetHashCode(metaDataCache.DomainElementType.FindByDomainElementTypeID(refId).Name);
                            }
                            else if (builtInType == ReferencedElementType.SupportElement)
                            {
                                refId = StringLibrary.GetHashCode(metaDataCache.SupportElementType.FindBySupportElementTypeID(refId).Name);
                            }
                        }
                    }

                    // Any exception while reading or checking the reference counts as a mismatch,
                    // which sends the field to UpdateFieldType.
                    try
                    {
                        IElementType elementType = fieldType.GetReferenceElementType();
                        if (builtInType == ReferencedElementType.None && elementType != null)
                        {
                            isMatch = false;
                        }
                        else if (builtInType == ReferencedElementType.DomainElement)
                        {
                            isMatch &= (elementType is IDomainElementType);
                            if (isMatch)
                            {
                                isMatch &= refId == elementType.Id;
                            }
                        }
                        else if (builtInType == ReferencedElementType.SupportElement)
                        {
                            isMatch &= (elementType is ISupportElementType);
                            if (isMatch)
                            {
                                isMatch &= refId == elementType.Id;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        isMatch = false;
                    }
                }

                if (isMatch && fieldTypeRowDataType == FieldDataType.Enumerated)
                {
                    isMatch &= CompareEnumeratedFieldType(fieldType, fieldTypeRow, isSubSchema);
                }

                if (isMatch && fieldTypeRowDataType == FieldDataType.Real)
                {
                    // && binds tighter than ||: the field matches when both formatters are absent,
                    // or when the row has one and the names are equal.
                    isMatch &= fieldType.NumericFormatterName == null && fieldTypeRow.NumericFormatterRow == null ||
                               fieldTypeRow.NumericFormatterRow != null && fieldType.NumericFormatterName == fieldTypeRow.NumericFormatterRow.Name;

                    // Storage units are compared as the integer value of
                    // UnitConversionManager.UnitIndex.
                    isMatch &= (int)fieldType.StorageUnit() == fieldTypeRow.StorageUnit;
                }

                return isMatch;
            }

            /// <summary>
            /// Compares a collection's sub-fields with nested rows allowed and applies additions
            /// and updates; sub-fields absent from the schema stay on the collection.
            /// </summary>
            private static void SynchronizeCollectionSubFieldTypes(IDomainDataSetType domainDataSetType, IFieldType colFieldType, FieldTypeCollection fieldTypes, DataRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows, "FieldTypeCollectionFieldType", fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed, true, isSubSchema);

                AddCollectionSubFieldTypes(domainDataSetType, colFieldType,  fieldsToAdd, expectedMetaDataCache, isSubSchema);
                UpdateCollectionSubFieldTypes(domainDataSetType, colFieldType,  fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.CollectionFieldType, isSubSchema);
            }

            /// <summary>
            /// Compares the fields under one enum member, with nested rows allowed, and applies
            /// additions and updates; both steps look rows up in the expected table named by
            /// fieldTypeRowsTableName.
            /// </summary>
            private static void SynchronizeEnumeratedMemberFieldTypes(IDomainDataSetType domainDataSetType, IEnumeratedTypeMember memberType, FieldTypeCollection fieldTypes, DataRow[] fieldTypeRows, MetaDataCache expectedMetaDataCache, string fieldTypeRowsTableName, bool isSubSchema)
            {
                StringCollection fieldsToRemove = new StringCollection();
                StringCollection fieldsToAdd = new StringCollection();
                StringCollection fieldsToUpdate = new StringCollection();
                IDictionary<string, string> fieldsRenamed = new Dictionary<string, string>(0);

                GetFieldTypesDifferences(fieldTypes, fieldTypeRows,
                    "FieldTypeEnumeratedTypeMember",
                    fieldsToRemove, fieldsToAdd, fieldsToUpdate, fieldsRenamed,
                    true, isSubSchema);

                AddEnumeratedMemberFieldTypes(domainDataSetType, memberType, fieldsToAdd, expectedMetaDataCache.Tables[fieldTypeRowsTableName], isSubSchema);
                UpdateEnumeratedFieldTypes(domainDataSetType, memberType, fieldsToUpdate, fieldsRenamed, expectedMetaDataCache.Tables[fieldTypeRowsTableName], isSubSchema);
            }

            /// <summary>
            /// Each name is found by a binary search on a Name-sorted view of the link table, so it
            /// must be present: Find returns -1 otherwise and the indexer then throws. The
            /// FieldType parent supplies the data type.
            /// </summary>
            private static void AddEnumeratedMemberFieldTypes(IDomainDataSetType domainDataSetType, IEnumeratedTypeMember memberType, StringCollection fieldsToAdd, DataTable fieldTypeRowsTable, bool isSubSchema)
            {
                DataView fieldRowView = new DataView(fieldTypeRowsTable);
                fieldRowView.Sort = "Name";

                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    DataRow dataRow = fieldRowView[fieldRowView.Find(fieldsToAdd[i])].Row;
                    MetaDataCache.FieldTypeRow schemaFieldTypeRow = (MetaDataCache.FieldTypeRow)dataRow.GetParentRow("FieldType" + fieldTypeRowsTable.TableName);

                    IFieldType newFieldType = memberType.AddFieldType(fieldsToAdd[i], (FieldDataType)schemaFieldTypeRow.FieldDataType);

                    UpdateFieldType(domainDataSetType, newFieldType, schemaFieldTypeRow, fieldTypeRowsTable.TableName, isSubSchema);
                }
            }

            /// <summary>
            /// Looks each sub-field name up across the whole CollectionFieldType table and uses the
            /// first match, not only rows under this collection.
            /// </summary>
            private static void AddCollectionSubFieldTypes(IDomainDataSetType domainDataSetType, IFieldType colFieldType, StringCollection fieldsToAdd, MetaDataCache expectedMetaDataCache, bool isSubSchema)
            {
                for (int i = 0; i < fieldsToAdd.Count; i++)
                {
                    string fieldName = fieldsToAdd[i];

                    DataRow[] subFieldRows = expectedMetaDataCache.CollectionFieldType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", fieldName));

                    MetaDataCache.FieldTypeRow schemaFieldTypeRow = ((MetaDataCache.CollectionFieldTypeRow)subFieldRows[0]).FieldTypeRow;

                    IFieldType newFieldType = colFieldType.AddCollectionFieldType(fieldName, (FieldDataType)schemaFieldTypeRow.FieldDataType);

                    UpdateFieldType(domainDataSetType, newFieldType, schemaFieldTypeRow, expectedMetaDataCache.CollectionFieldType.TableName, isSubSchema);
                }
            }

            /// <summary>
            /// Renames in place, then rewrites each listed sub-field from its row, found by name in
            /// a sorted view of the link table.
            /// </summary>
            private static void UpdateCollectionSubFieldTypes(IDomainDataSetType domainDataSetType, IFieldType colFieldType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, DataTable fieldTypeRowsTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = colFieldType.CollectionFieldType(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                DataView fieldRowView = new DataView(fieldTypeRowsTable);
                fieldRowView.Sort = "Name";

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    DataRow dataRow = fieldRowView[fieldRowView.Find(fieldsToUpdate[i])].Row;
                    MetaDataCache.FieldTypeRow fieldTypeRow = (MetaDataCache.FieldTypeRow)dataRow.GetParentRow("FieldType" + fieldTypeRowsTable.TableName);

                    IFieldType fieldType = colFieldType.CollectionFieldType(fieldsToUpdate[i]);

                    UpdateFieldType(domainDataSetType, fieldType, fieldTypeRow, fieldTypeRowsTable.TableName, isSubSchema);
                }
            }

            /// <summary>
            /// Same rename-then-update for the fields under one enum member, which are fetched by
            /// name from the member.
            /// </summary>
            private static void UpdateEnumeratedFieldTypes(IDomainDataSetType domainDataSetType, IEnumeratedTypeMember memberType, StringCollection fieldsToUpdate, IDictionary<string, string> fieldsRenamed, DataTable fieldTypeRowsTable, bool isSubSchema)
            {
                foreach (KeyValuePair<string, string> pair in fieldsRenamed)
                {
                    IFieldType fieldType = memberType.GetFieldTypeNamed(pair.Key);
                    if (fieldType is IElementTypeUpdatable == false)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    ((IElementTypeUpdatable)fieldType).SetName(pair.Value);
                    fieldsToUpdate.Add(pair.Value);
                }

                DataView fieldRowView = new DataView(fieldTypeRowsTable);
                fieldRowView.Sort = "Name";

                for (int i = 0; i < fieldsToUpdate.Count; i++)
                {
                    DataRow dataRow = fieldRowView[fieldRowView.Find(fieldsToUpdate[i])].Row;
                    MetaDataCache.FieldTypeRow fieldTypeRow = (MetaDataCache.FieldTypeRow)dataRow.GetParentRow("FieldType" + fieldTypeRowsTable.TableName);
                    IFieldType fieldType = memberType.GetFieldTypeNamed(fieldsToUpdate[i]);
                    UpdateFieldType(domainDataSetType, fieldType, fieldTypeRow, fieldTypeRowsTable.TableName, isSubSchema);
                }
            }

            /// <summary>
            /// Finds the expected sub-field rows of a collection (FieldType rows whose
            /// CollectionFieldTypeID is this field's ID), keeps those not under an enum member, and
            /// maps each to its first CollectionFieldType row, which carries the name used for
            /// matching. The binary flag is applied again after the sub-fields are synchronized.
            /// </summary>
            private static void UpdateCollectionFieldType(IDomainDataSetType domainDataSetType, IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow, string fieldTypeRowTableName, bool isSubSchema)
            {
                FieldTypeCollection collFieldTypes = fieldType.CollectionFieldTypes();

                // get all of the collection field type rows that are directly related to the source field type
                MetaDataCache metaDataCache = (MetaDataCache)fieldTypeRow.Table.DataSet;
                MetaDataCache.FieldTypeRow[] rows = (MetaDataCache.FieldTypeRow[])metaDataCache.FieldType.Select(String.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", fieldTypeRow.FieldTypeID));
                ArrayList rowCol = new ArrayList(rows.Length);


                // create a row container
                DataRow[] collCacheRows = new DataRow[rows.Length];

                for (int i = 0; i < collCacheRows.Length; i++)
                {
                    if (rows[i].EnumeratedTypeMemberParentID == 0)
                    {
                        rowCol.Add(rows[i].GetCollectionFieldTypeRows()[0]);
                    }
                }

                SynchronizeCollectionSubFieldTypes(domainDataSetType, fieldType, collFieldTypes, (DataRow[])rowCol.ToArray(typeof(DataRow)), metaDataCache, isSubSchema);

                fieldType.IsSerializedAsBinary = fieldTypeRow.IsSerializedAsBinary;
            }

            /// <summary>
            /// Brings an enumerated field's members and their dependent fields in line with the
            /// expected rows. Members are matched by name; a missing member is appended with its
            /// row's value, existing members keep their values, and members without a row are kept.
            /// For each member, the fields whose FieldType row names that member as parent are
            /// synchronized through their link rows in fieldTypeRowTableName.
            /// </summary>
            private static void UpdateEnumeratedFieldType(IDomainDataSetType domainDataSetType, IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow, string fieldTypeRowTableName, bool isSubSchema)
            {
                IEnumeratedTypeMember[] enumeratedTypes = fieldType.GetEnumeratedTypeMembers();
                MetaDataCache.EnumeratedTypeMemberRow[] enumRows = fieldTypeRow.GetEnumeratedTypeMemberRows();

                DataView childView = new DataView(fieldTypeRow.Table);
                for (int j = 0; j < enumRows.Length; j++)
                {
                    string memberRowName = enumRows[j].Name;
                    IEnumeratedTypeMember enumMember = null;
                    for (int i = 0; i < enumeratedTypes.Length; i++)
                    {
                        if (memberRowName == enumeratedTypes[i].Name)
                        {
                            enumMember = enumeratedTypes[i];
                            break;
                        }
                    }

                    //Add enumeratedTypeMember if not present
                    if (enumMember == null)
                    {
                        // Example: live members Open=0 and Closed=1 with an expected row Partial
                        // of value 2 give [Open, Closed, Partial] and [0, 1, 2]; the returned
                        // array replaces enumeratedTypes and its last entry is the new member.
                        string[] newMembers = new string[enumeratedTypes.Length + 1];
                        int[] newValues = new int[enumeratedTypes.Length + 1];
                        for (int i = 0; i < enumeratedTypes.Length; i++)
                        {
                            newMembers[i] = enumeratedTypes[i].Name;
                            newValues[i] = enumeratedTypes[i].EnumerationValue;
                        }
                        newMembers[enumeratedTypes.Length] = memberRowName;
                        newValues[enumeratedTypes.Length] = enumRows[j].MemberValue;
                        enumeratedTypes = fieldType.SetEnumeratedTypeMembers(newMembers, newValues);
                        enumMember = enumeratedTypes[newMembers.Length - 1];
                    }


                    FieldTypeCollection enumFieldTypes = enumMember.FieldTypes();

                    // hook up the all of the enumerated field types that have this enumerated parent
                    childView.RowFilter = "EnumeratedTypeMemberParentID = " + enumRows[j].EnumeratedTypeMemberID.ToString(CultureInfo.InvariantCulture);

                    DataRow[] enumCacheRows = new DataRow[childView.Count];
                    for (int i = 0; i < enumCacheRows.Length; i++)
                    {
                        // Each child FieldType row is mapped to its first link row in the given
                        // table, which holds the name the comparison matches on.
                        enumCacheRows[i] = childView[i].Row.GetChildRows("FieldType" + fieldTypeRowTableName)[0];
                    }

                    SynchronizeEnumeratedMemberFieldTypes(domainDataSetType, enumMember, enumFieldTypes, enumCacheRows, (MetaDataCache)fieldTypeRow.Table.DataSet, fieldTypeRowTableName, isSubSchema);
                }
            }

            /// <summary>
            /// True only when the field has as many members as expected rows and, pairing members
            /// and rows by position, each member has as many fields as its expected child rows and
            /// every pair passes CompareFieldType. Member names and values are not compared here.
            /// </summary>
            private static bool CompareEnumeratedFieldType(IFieldType fieldType, MetaDataCache.FieldTypeRow fieldTypeRow, bool isSubSchema)
            {
                IEnumeratedTypeMember[] enumeratedTypes = fieldType.GetEnumeratedTypeMembers();
                MetaDataCache.EnumeratedTypeMemberRow[] cacheRows = fieldTypeRow.GetEnumeratedTypeMemberRows();

                if (cacheRows.Length == enumeratedTypes.Length)
                {
                    DataView childView = new DataView(fieldTypeRow.Table);
                    for (int i = 0; i < enumeratedTypes.Length; i++)
                    {
                        childView.RowFilter = "EnumeratedTypeMemberParentID = " + cacheRows[i].EnumeratedTypeMemberID.ToString(CultureInfo.InvariantCulture);

                        FieldTypeCollection enumFieldTypes = enumeratedTypes[i].FieldTypes();

                        if (enumFieldTypes.Count == childView.Count)
                        {
                            for (int j = 0; j < childView.Count; j++)
                            {
                                if (!CompareFieldType(enumFieldTypes[j], (MetaDataCache.FieldTypeRow)childView[j].Row, isSubSchema))
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Compares two metadata tables whose first column is the ID and which have Name and
            /// IsStandardType columns. Returns IDs of expected rows with no current row of that
            /// name; idsDifferent gets those IDs plus IDs of expected rows whose current row
            /// carries another ID (the name hash in a sub-schema); idsRemoved gets current IDs of
            /// standard rows with no expected row of that name. Example: current {A:1, B:2, U:9
            /// user-defined}, expected {A:1, B:3, C:4} gives new [4], different [3, 4], removed [].
            /// </summary>
            private static HmIDCollection CollectNewElementTypes(DataTable currentTable, DataTable expectedTable, bool isSubSchema, out HmIDCollection idsDifferent, out HmIDCollection idsRemoved)
            {
                HmIDCollection idsToProcess = new HmIDCollection();

                idsDifferent = new HmIDCollection();
                idsRemoved = new HmIDCollection();
                int smallestCount = Math.Min(currentTable.Rows.Count, expectedTable.Rows.Count);

                DataView oldTable = new DataView(currentTable);
                oldTable.Sort = "Name";

                for (int i = 0; i < expectedTable.Rows.Count; i++)
                {
                    DataRow row = expectedTable.Rows[i];
                    string rowName = (string)row["Name"];
                    // DataView.Find on the Name-sorted view returns -1 when no current row has
                    // this name.
                    int index = oldTable.Find(rowName);
                    //Find existing element type
                    if (index < 0)
                    {
                        //Not existing.  Store so that it can be added later.
                        idsToProcess.Add((int)row[0]);
                        idsDifferent.Add((int)row[0]);
                        continue;
                    }
                    else
                    {
                        int hashCode = isSubSchema ? StringLibrary.GetHashCode(rowName) : (int)row[0];
                        if ((int)oldTable[index][0] != hashCode)
                        {
                            //Exists, but IDs are different.  Store ID so that it can be updated later. 
                            idsDifferent.Add((int)row[0]);
                            continue;
                        }
                    }
                }

                DataView newTable = new DataView(expectedTable);
                newTable.Sort = "Name";

                for (int i = 0; i < currentTable.Rows.Count; i++)
                {
                    DataRow row = currentTable.Rows[i];
                    if ((bool)row["IsStandardType"])
                    {
                        string rowName = (string)row["Name"];
                        //Find existing element type
                        int index = newTable.Find(rowName);
                        if (index < 0)
                        {
                            //Not existing.  Flag ID for deletion.
                            idsRemoved.Add((int)row[0]);
                            continue;
                        }
                    }
                }

                return idsToProcess;
            }

            /// <summary>
            /// Returns the field row owning the first member and each member's name in row order;
            /// an empty input gives a null row and an empty array.
            /// </summary>
            private static void GetEnumFieldAndMemberNames(MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] rows, out MetaDataCache.FieldTypeRow enumFieldTypeRow, out string[] memberNames)
            {
                enumFieldTypeRow = null;
                memberNames = new string[rows.Length];
                for (int i = 0; i < memberNames.Length; i++)
                {
                    if (enumFieldTypeRow == null)
                    {
                        enumFieldTypeRow = rows[i].EnumeratedTypeMemberRow.FieldTypeRow;
                    }
                    memberNames[i] = rows[i].EnumeratedTypeMemberRow.Name;
                }
            }

            /// <summary>
            /// Approves every element type removal; used wherever no element handler is given.
            /// </summary>
            private static bool ShouldRemoveBasic(IElementType type)
            {
                return true;
            }

            /// <summary>
            /// Field counterpart of the approve-all handler.
            /// </summary>
            private static bool ShouldRemoveBasic(IFieldType type)
            {
                return true;
            }

            #endregion

            #endregion

            #region Delegates

            /// <summary>
            /// Asked before a standard element type is deleted; returning true allows the deletion.
            /// </summary>
            public delegate bool ElementTypeEventHandler(IElementType elementType);

            /// <summary>
            /// Asked before a standard field type is removed; returning true allows it, and the
            /// paths that delete fields treat a null handler as approval.
            /// </summary>
            public delegate bool FieldTypeEventHandler(IFieldType fieldType);

            #endregion
        }

        #endregion
  }
