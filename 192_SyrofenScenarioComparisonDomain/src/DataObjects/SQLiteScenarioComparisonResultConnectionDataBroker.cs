/*
 * Stores the results of comparing two scenarios in an SQLite database and reads them back. Results
 * come in two kinds: calculation option differences keyed by numerical engine type, and
 * alternative type differences keyed by domain element. Readers bind parameters on lazily built,
 * reused SQLiteCommand objects and turn the rows into ID lists or deserialized field descriptors.
 * AddCalculationOptionsResult writes in one self-contained transaction. Alternative type results
 * follow a session: BeginAlternativeTypeResults opens a transaction and a header row, the Add
 * methods insert rows through in-memory ID caches, and EndAlternativeTypeResults or
 * CancelAlternativeTypeResults finish it. Dispose disposes the commands that were built without
 * closing the connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

using Syrofen.SQLite;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
   /// <summary>
   /// The reader interface and the writer interface share one instance and one connection. As a
   /// result, the element ID dictionary filled by the writer session is the same field that
   /// IsAlternativeFieldDifferent uses as its lookup cache, so activity in one can reset the other.
   /// </summary>
   public class SQLiteScenarioComparisonResultConnectionDataBroker : IScenarioComparisonResultConnectionDataBroker, IDisposable, IScenarioComparisonResultWriterDataBroker
   {
      #region private data members

      /// <summary>
      /// The caller supplies the connection, and this class never opens or closes it; Dispose only
      /// drops the reference. Each command built by the properties below binds to the connection
      /// this field holds at the moment that command is first read.
      /// </summary>
      private SQLiteConnection dbConnection;
      /// <summary>
      /// Each command field starts null and is built on first access through the protected property
      /// with the matching capitalized name, which also adds its typed parameters once. Later calls
      /// only overwrite parameter values, so one command object is reused across calls and rows.
      /// Because of that, nested use of the same command overwrites the outer caller's bound
      /// values. Dispose disposes each command that was built.
      /// </summary>
      private SQLiteCommand hasResultsCommand, hasResultsForCalculationOptionsCommand, hasResultsForAlternativeTypeCommand;
      private SQLiteCommand invalidateAlternativeTypeResultDiffsCommand, invalidateCalculationOptionsTypeResultDiffsCommand;
      private SQLiteCommand insertCalculationOptionsResultCommand, insertCalculationOptionsFieldCommand;
      private SQLiteCommand calculationOptionsHeaderCommand;
      private SQLiteCommand calculationOptionsResultFieldsCommand;
      private SQLiteCommand alternativeTypeHeaderCommand;
      private SQLiteCommand insertAlternativeTypeResultCommand, insertAlternativeTypeFieldCommand;
      private SQLiteCommand insertDomainElementResultCommand, insertDomainElementFieldCommand, insertDomainElementSubCollectionFieldCommand;
      private SQLiteCommand domainElementIDsCommand, domainElementIDsByTypeCommand;
      private SQLiteCommand alternativeResultFieldsCommand;
      private SQLiteCommand domainElementFieldCommand;
      private SQLiteCommand domainElementTypeIdsCommand;
      private SQLiteCommand alternativeResultFieldsPerTypeCommand;
      private SQLiteCommand isAlternativeFieldDifferentCommand;
      private SQLiteCommand getDomainElementRecordIDCommand;
      private SQLiteCommand refreshAlternativeTypeResultStatsCommand;
      private SQLiteCommand insertCalculationOptionsCollectionFieldCommand;
      private SQLiteCommand calculationOptionsResultSubCollectionFieldsCommand;
      private SQLiteCommand calculationOptionsResultCollectionIndicesDiffsCommand;
		  private SQLiteCommand calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand;
      private SQLiteCommand alternativeTypeResultSubCollectionFieldsCommand;
      private SQLiteCommand alternativeResultCollectionIndicesDiffsNullParentIndexCommand, alternativeResultCollectionIndicesDiffsCommand;
      // the following commands are used for system record fields - these commands operate directly on BSIAlternativeType 
      private SQLiteCommand insertSystemRecordCollectionFieldCommand;
      private SQLiteCommand alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand, alternativeResultSystemCollectionIndicesDiffsCommand;
      private SQLiteCommand alternativeTypeResultSubCollectionSystemFieldsCommand;

      //used during result calculations to cache the BSIAlternativeType RecordID (used as parent
      //RecordID when creating BSIDomainElement and BSIAlternativeField records)
      private int activeAlternativeTypeRecordID = 0;

      //used during result calculations to cache the database IDs for fields. Because there is
      //lots of overlap with fields across and within records we don't need to save off a unique
      //description for every element even if it is the same.
      private Dictionary<int, int> alternativeTypeFieldIdToDbIdMap;

      // Used to keep track of database record Ids for domain elements. These identify
      // the parent record when we need to save off additional fields. Used for
      // BSIDomainElementField.
      private Dictionary<int, int> alternativeTypeElementIdDbIdMap;
      /// <summary>
      /// Records the order in which IsAlternativeFieldDifferent added keys to
      /// alternativeTypeElementIdDbIdMap, so the oldest entry can be evicted once the cache exceeds
      /// MaxDomainElementRecordDbIdsToCache. The writer methods add to the same dictionary without
      /// touching this queue.
      /// </summary>
      private Queue<int> elementIdQueue;
      /// <summary>
      /// Capacity of the aging cache in IsAlternativeFieldDifferent. With 500, looking up a 501st
      /// distinct domain element raises the queue count to 501, which evicts the element that was
      /// cached first.
      /// </summary>
      private const int MaxDomainElementRecordDbIdsToCache = 500;
      /// <summary>
      /// Together with the next field, these record which comparison and alternative type the
      /// cached domain element record IDs were read for. A call with either ID different starts a
      /// fresh cache, because record IDs belong to one header.
      /// </summary>
      private int activeComparisonIDForIsFieldDifferent;
      private int activeAlternativeTypeIDForIsFieldDifferent;

      /// <summary>
      /// Holds Environment.TickCount from BeginAlternativeTypeResults until
      /// EndAlternativeTypeResults, which overwrites it with the elapsed milliseconds before
      /// storing that value. Example: a start value of 10000 and an end value of 13250 give 3250
      /// ms.
      /// </summary>
      private int activeAlternativeTypeInitialTickCount;

      #endregion


      #region constructor

      /// <summary>
      /// Class constructor.
      /// </summary>
      public SQLiteScenarioComparisonResultConnectionDataBroker(SQLiteConnection dbConnection)
      {
         // Only the reference is stored here; no command exists until its property is first read.
         this.dbConnection = dbConnection;
      }

      #endregion


      #region Implementation of IScenarioComparisonResultConnectionDataBroker

      /// <summary>
      /// Reports whether the comparison has any stored result of either kind. The query adds the
      /// count of BSICalculationOptions rows to the count of BSIAlternativeType rows for the
      /// comparison. Example: 2 + 3 = 5, which is above zero, so the method returns true.
      /// </summary>
      public bool HasResults(int comparisonID)
      {
         HasResultsCommand.Parameters["@ComparisonID"].Value = comparisonID;

         int resultCount = (int) HasResultsCommand.ExecuteScalar();

         return resultCount > 0;
      }


      /// <summary>
      /// Counts the matching BSICalculationOptions rows. GetCalculationOptionsResultHeaderData
      /// needs such a row, so a caller can use this check first.
      /// </summary>
      public bool HasResultsForCalculationOptions(int comparisonID, int numericalEngineTypeID)
      {
         HasResultsForCalculationOptionsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         HasResultsForCalculationOptionsCommand.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;

         int resultCount = (int) HasResultsForCalculationOptionsCommand.ExecuteScalar();

         return resultCount > 0;
      }


      /// <summary>
      /// Fills the header of one calculation options result: the two compared option IDs, the write
      /// time, and the count of differing simple fields stored by AddCalculationOptionsResult. The
      /// query carries LIMIT 1, so if several rows match, only the first one returned is read.
      /// </summary>
      public void GetCalculationOptionsResultHeaderData(int comparisonID, int numericalEngineTypeID, 
                                                        out int calculationOptionsID1, out int calculationOptionsID2, 
                                                        out DateTime timeStamp, out int fieldDifferentCount)
      {
         CalculationOptionsHeaderCommand.Parameters["@ComparisonID"].Value = comparisonID;
         CalculationOptionsHeaderCommand.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;


         using (DbDataReader dataReader = CalculationOptionsHeaderCommand.ExecuteReader())
         {
            // The column getters run right after Read, so a matching row is a precondition here,
            // as it is for the alternative type header reader below.
            dataReader.Read();

            calculationOptionsID1 = dataReader.GetInt32(0);
            calculationOptionsID2 = dataReader.GetInt32(1);
            // TimeStamp holds the DateTime.Now value bound at insert time, so it is local time.
            timeStamp = dataReader.GetDateTime(2);
            // This count covers only the simple fields from the fieldsDifferent collection.
            // Collection field differences are stored in other rows and are not included.
            fieldDifferentCount = dataReader.GetInt32(3);
         }
      }


      /// <summary>
      /// Counts the BSIAlternativeType header rows that BeginAlternativeTypeResults inserts for
      /// this comparison and alternative type. A positive count means at least one header exists
      /// for the pair.
      /// </summary>
      public bool HasResultsForAlternativeType(int comparisonID, int alternativeTypeID)
      {
         HasResultsForAlternativeTypeCommand.Parameters["@ComparisonID"].Value = comparisonID;
         HasResultsForAlternativeTypeCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

         int resultCount = (int) HasResultsForAlternativeTypeCommand.ExecuteScalar();

         return resultCount > 0;
      }


      /// <summary>
      /// Reads the header that BeginAlternativeTypeResults inserts and EndAlternativeTypeResults
      /// completes with the compare time, the field count and the domain element count. The query
      /// has LIMIT 1, so only one row is read even when several match.
      /// </summary>
      public void GetAlternativeTypeResultHeaderData(int comparisonID, int alternativeTypeID,
                                               out int alternativeID1, out int alternativeID2,
                                               out DateTime timeStamp, out TimeSpan compareTime,
                                               out int fieldDifferentCount, out int domainElementDifferentCount)
      {
         AlternativeTypeHeaderCommand.Parameters["@ComparisonID"].Value = comparisonID;
         AlternativeTypeHeaderCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

         using (DbDataReader dataReader = AlternativeTypeHeaderCommand.ExecuteReader())
         {
            dataReader.Read();

            alternativeID1 = dataReader.GetInt32(0);
            alternativeID2 = dataReader.GetInt32(1);
            timeStamp = dataReader.GetDateTime(2);
            // The column holds whole milliseconds. Multiplying by TimeSpan.TicksPerMillisecond
            // (10,000) converts them to ticks: 1500 ms becomes 15,000,000 ticks, a TimeSpan of 1.5
            // seconds. The value is cast to long before the multiplication, so the product is not
            // limited to the int range.
            long compareTimeTicks = (long) dataReader.GetInt32(3) * TimeSpan.TicksPerMillisecond;
            compareTime = new TimeSpan(compareTimeTicks);
            // FieldDifferentCount is the number of BSIAlternativeField rows under this header.
            // GetAlternativeFieldDbId inserts all field rows into that table, so the count
            // includes system record fields, collection fields and parent collection fields, not
            // only simple element fields.
            fieldDifferentCount = dataReader.GetInt32(4);
            // The source column is DomainElementCount, the number of BSIDomainElement rows under
            // the header. GetDomainElementRecordDbId inserts one such row per distinct domain
            // element that had at least one difference recorded in the session.
            domainElementDifferentCount = dataReader.GetInt32(5);
         }
      }


      /// <summary>
      /// Returns each top-level differing field of one calculation options result as a pair: its
      /// BSICalculationOptionsField database ID and its deserialized descriptor list. Only rows
      /// with a null ParentCollectionFieldDbId come back. These are the simple fields from
      /// AddCalculationOptionsResult and the outermost collection and parent collection rows
      /// written by the sub-collection helpers.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetCalculationOptionsResultFields(int comparisonID, int numericalEngineTypeID)
      {
         CalculationOptionsResultFieldsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         CalculationOptionsResultFieldsCommand.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;

         IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> calculationOptionsResultFields = new List<KeyValuePair<int, IList<FieldTypeDescriptor>>>();


         using (DbDataReader dataReader = CalculationOptionsResultFieldsCommand.ExecuteReader())
         {
            // Pairs are appended in the order the reader returns rows; the query has no ORDER BY.
            while (dataReader.Read())
            {
               int fieldDbID = dataReader.GetInt32(0);

               IList<FieldTypeDescriptor> fieldDescriptor;
               // A null FieldDescriptor column produces an empty descriptor list, so the pair is
               // still added with a list rather than being skipped.
               if (dataReader.IsDBNull(1))//no field descriptor
               {
                  fieldDescriptor = new List<FieldTypeDescriptor>();
               }
               else
               {
                  // The descriptor blob is copied from offset 0 into a new buffer of
                  // MaxFieldTypeDescriptorBufferSize (1024) bytes in a single GetBytes call.
                  // Deserialize then receives the full 1024-byte array; any bytes past the end of
                  // the blob keep the array's initial zero value.
                  byte[] buffer = new byte[MaxFieldTypeDescriptorBufferSize];
                  dataReader.GetBytes(1, 0, buffer, 0, MaxFieldTypeDescriptorBufferSize);

                  fieldDescriptor = FieldTypeDescriptorLibrary.Deserialize(buffer);
               }

               calculationOptionsResultFields.Add(new KeyValuePair<int, IList<FieldTypeDescriptor>>(fieldDbID, fieldDescriptor));
            }
         }


         return calculationOptionsResultFields;
      }

      /// <summary>
      /// Returns the differing fields nested directly under a named collection field of a
      /// calculation options result. A subquery finds the BSICalculationOptionsField row whose
      /// FieldName is collectionFieldType.Name within the same comparison and engine type. The
      /// outer query returns the rows whose ParentCollectionFieldDbId equals that row's ID.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetCalculationOptionsResultSubCollectionFields(int comparisonID, int numericalEngineTypeID, IFieldType collectionFieldType)
      {
         CalculationOptionsResultSubCollectionFieldsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         CalculationOptionsResultSubCollectionFieldsCommand.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;
         // Only the collection's Name is bound, so the parent is matched by field name within the
         // result, not by any identity of the IFieldType object.
         CalculationOptionsResultSubCollectionFieldsCommand.Parameters["@ParentCollectionFieldName"].Value = collectionFieldType.Name;

         IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> calculationOptionsResultFields = new List<KeyValuePair<int, IList<FieldTypeDescriptor>>>();


         using (DbDataReader dataReader = CalculationOptionsResultSubCollectionFieldsCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               int fieldDbID = dataReader.GetInt32(0);

               IList<FieldTypeDescriptor> fieldDescriptor;
               if (dataReader.IsDBNull(1))//no field descriptor
               {
                  fieldDescriptor = new List<FieldTypeDescriptor>();
               }
               else
               {
                  byte[] buffer = new byte[MaxFieldTypeDescriptorBufferSize];
                  dataReader.GetBytes(1, 0, buffer, 0, MaxFieldTypeDescriptorBufferSize);

                  fieldDescriptor = FieldTypeDescriptorLibrary.Deserialize(buffer);
               }

               calculationOptionsResultFields.Add(new KeyValuePair<int, IList<FieldTypeDescriptor>>(fieldDbID, fieldDescriptor));
            }
         }


         return calculationOptionsResultFields;
      }

      /// <summary>
      /// Returns the differing element indices stored for one sub-collection field. Two queries are
      /// needed because SQL equality never matches NULL: a null indexAtParentCollection selects
      /// rows whose ParentCollectionFieldIndex IS NULL, and a value selects rows equal to it. When
      /// no row matches, the method returns an empty list.
      /// </summary>
      public IList<int> GetCalculationOptionsResultCollectionIndicesDiffs(int comparisonID, int engineTypeId, IFieldType subCollectionFieldType, int? indexAtParentCollection)
      {
         // The reader is declared outside the try so the finally block can dispose whichever
         // reader was opened, including when reading or deserializing throws after ExecuteReader
         // has succeeded.
         DbDataReader dataReader = null;

         try
         {
            if (!indexAtParentCollection.HasValue)
            {
               CalculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@ComparisonID"].Value = comparisonID;
               CalculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@NumericalEngineTypeID"].Value = engineTypeId;
               CalculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@FieldName"].Value = subCollectionFieldType.Name;

               dataReader = CalculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.ExecuteReader();
            }
            else
            {
               CalculationOptionsResultCollectionIndicesDiffsCommand.Parameters["@ComparisonID"].Value = comparisonID;
               CalculationOptionsResultCollectionIndicesDiffsCommand.Parameters["@NumericalEngineTypeID"].Value = engineTypeId;
               CalculationOptionsResultCollectionIndicesDiffsCommand.Parameters["@FieldName"].Value = subCollectionFieldType.Name;
               CalculationOptionsResultCollectionIndicesDiffsCommand.Parameters["@ParentCollectionFieldIndex"].Value = indexAtParentCollection.Value;

               dataReader = CalculationOptionsResultCollectionIndicesDiffsCommand.ExecuteReader();
            }

            // Only the first matching row is read; any further rows for the same field and parent
            // index are ignored.
            if (dataReader.Read())
            {
               List<byte> buffer = new List<byte>();
               // Unlike the descriptor readers, the IndicesDifferent blob is read in chunks of
               // MaxFieldTypeDescriptorBufferSize bytes and appended to a growing list, so its
               // length is not limited to one buffer.
               byte[] tempBuffer = new byte[MaxFieldTypeDescriptorBufferSize];

               int startIndex = 0;

               while (true)
               {
                  // Each GetBytes call copies up to 1024 bytes, starting at startIndex, into
                  // tempBuffer and reports how many it copied. Example: for a 2500-byte blob the
                  // calls return 1024, 1024 and 452, and the short third read ends the loop.
                  long numBytes = dataReader.GetBytes(0, startIndex, tempBuffer, 0, MaxFieldTypeDescriptorBufferSize);
                  for (long i = 0; i < numBytes; i++)
                  {
                     buffer.Add(tempBuffer[i]);
                  }
                  // A full chunk means more bytes may follow, so the loop reads again. Example:
                  // for a blob of exactly 2048 bytes the third call returns 0, which is below
                  // 1024, so the loop ends with nothing more added.
                  if (numBytes < MaxFieldTypeDescriptorBufferSize)
                  {
                     break;
                  }
                  // startIndex advances only after a full chunk, so each call continues exactly
                  // where the previous copy ended.
                  startIndex += MaxFieldTypeDescriptorBufferSize;
               }

               // The collected bytes are turned back into indices by DeserializeCollectionIndices.
               // The writer methods store this column through SerializeCollectionIndices.
               return FieldTypeDescriptorLibrary.DeserializeCollectionIndices(buffer.ToArray());

            }
            else
            {
               // No matching row yields an empty list instead of null, so callers can iterate the
               // result without a null check. However, a missing row cannot be told apart from a
               // stored empty index list.
               return new List<int>(0);
            }
         }
         finally
         {
            if (dataReader != null)
            {
               dataReader.Dispose();
            }
         }
      }

      /// <summary>
      /// Lists the DomainElementID of each BSIDomainElement row under the headers that match this
      /// comparison and alternative type. The query has no DISTINCT, so an element recorded under
      /// more than one matching header appears once per header.
      /// </summary>
      public HmIDCollection GetDomainElementIDs(int comparisonID, int alternativeTypeID)
      {
         DomainElementIDsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         DomainElementIDsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

         HmIDCollection idCollection = new HmIDCollection();


         using (DbDataReader dataReader = DomainElementIDsCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               idCollection.Add(dataReader.GetInt32(0));
            }
         }


         return idCollection;
      }


      /// <summary>
      /// Same as the overload above, narrowed to one DomainElementTypeID. That type is the value
      /// GetDomainElementRecordDbId bound when it first inserted the element's row in a session.
      /// </summary>
      public HmIDCollection GetDomainElementIDs(int comparisonID, int alternativeTypeID, int domainElementTypeID)
      {
         DomainElementIDsByTypeCommand.Parameters["@ComparisonID"].Value = comparisonID;
         DomainElementIDsByTypeCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         DomainElementIDsByTypeCommand.Parameters["@DomainElementTypeID"].Value = domainElementTypeID;

         HmIDCollection idCollection = new HmIDCollection();


         using (DbDataReader dataReader = DomainElementIDsByTypeCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               idCollection.Add(dataReader.GetInt32(0));
            }
         }


         return idCollection;
      }


      /// <summary>
      /// Returns the non-system top-level fields of an alternative type result. The system overload
      /// below shares the same cached query and differs only in the IsSystemRecordField value it
      /// binds.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultFields(int comparisonID, int alternativeTypeID)
      {
         return GetAlternativeResultFieldsImpl(comparisonID, alternativeTypeID, false);
      }


      /// <summary>
      /// Returns the top-level fields that GetAlternativeFieldDbId stored with IsSystemRecordField
      /// set, meaning fields whose type implements ISystemRecordFieldType.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultSystemFields(int comparisonID, int alternativeTypeID)
      {
         return GetAlternativeResultFieldsImpl(comparisonID, alternativeTypeID, true);
      }


      /// <summary>
      /// Returns the top-level fields that at least one domain element of the given type recorded
      /// as different. The inner query collects AlternativeFieldDbID values linked through
      /// BSIDomainElementField to elements of that type; the outer query keeps those with no parent
      /// collection. Collection fields written by AddAlternativeTypeCollectionResult go to
      /// BSIDomainElementSubCollectionField, not BSIDomainElementField, so they do not appear here.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultFields(int comparisonID, int alternativeTypeID, int domainElementTypeID)
      {

         AlternativeResultFieldsPerTypeCommand.Parameters["@ComparisonID"].Value = comparisonID;
         AlternativeResultFieldsPerTypeCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         AlternativeResultFieldsPerTypeCommand.Parameters["@DomainElementTypeID"].Value = domainElementTypeID;

         IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> alternativeResultFields = new List<KeyValuePair<int, IList<FieldTypeDescriptor>>>();


         using (DbDataReader dataReader = AlternativeResultFieldsPerTypeCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               int fieldDbID = dataReader.GetInt32(0);

               IList<FieldTypeDescriptor> fieldDescriptor;
               if (dataReader.IsDBNull(1))//no field descriptor
               {
                  fieldDescriptor = new List<FieldTypeDescriptor>();
               }
               else
               {
                  byte[] buffer = new byte[MaxFieldTypeDescriptorBufferSize];
                  dataReader.GetBytes(1, 0, buffer, 0, MaxFieldTypeDescriptorBufferSize);

                  fieldDescriptor = FieldTypeDescriptorLibrary.Deserialize(buffer);
               }

               alternativeResultFields.Add(new KeyValuePair<int, IList<FieldTypeDescriptor>>(fieldDbID, fieldDescriptor));
            }
         }


         return alternativeResultFields;
      }


       /// <summary>
       /// Reports whether one field was recorded as different for one domain element. The element's
       /// BSIDomainElement record ID is queried once and kept in an aging cache. A second query
       /// then checks for a BSIDomainElementField row linking that record ID to fieldDbId.
       /// </summary>
       public bool IsAlternativeFieldDifferent(int comparisonID, int alternativeTypeID, int domainElementID, int fieldDbId)
      {
         // The cache is rebuilt when it is null, or when the comparison or alternative type
         // differs from the one it was filled for. The dictionary is shared with the writer
         // session: BeginAlternativeTypeResults replaces it, and EndAlternativeTypeResults and
         // CancelAlternativeTypeResults set it to null. The null case makes the next call here
         // start a fresh cache with a new queue.
         if(alternativeTypeElementIdDbIdMap == null || activeComparisonIDForIsFieldDifferent != comparisonID || activeAlternativeTypeIDForIsFieldDifferent != alternativeTypeID)
         {
            // initialize new cache.
            alternativeTypeElementIdDbIdMap = new Dictionary<int, int>(MaxDomainElementRecordDbIdsToCache);
            // The queue is recreated along with the dictionary here, so both start empty when the
            // cache is rebuilt.
            elementIdQueue = new Queue<int>(MaxDomainElementRecordDbIdsToCache);
            activeComparisonIDForIsFieldDifferent = comparisonID;
            activeAlternativeTypeIDForIsFieldDifferent = alternativeTypeID;

         }

         int domainElementRecordID;

         // A cache miss costs one extra query before the field check; a hit reuses the stored
         // record ID and runs only the field check.
         if (!alternativeTypeElementIdDbIdMap.ContainsKey(domainElementID))
         { 
            GetDomainElementRecordIDCommand.Parameters["@ComparisonID"].Value = comparisonID;
            GetDomainElementRecordIDCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
            GetDomainElementRecordIDCommand.Parameters["@DomainElementID"].Value = domainElementID; 

            // The query has LIMIT 1, and its scalar result is unboxed directly to int, so the
            // element must have a BSIDomainElement row under the matching header.
            domainElementRecordID = (int)GetDomainElementRecordIDCommand.ExecuteScalar();

            // Do an aging cache... Each entry we add to the cache needs to be added onto a queue.
            // For each new entry onto the queue, we check to see if the cache is full. If it 
            // is full, we need to remove the oldest entry from the cache and from the queue.
            // This will keep us from having to clear the entire cache each time we roll over to 
            // a new set of fields to look up, and will increase cache hit rates.

            alternativeTypeElementIdDbIdMap[domainElementID] = domainElementRecordID;
            // Each key this method adds is also queued, so the front of the queue is the oldest
            // element this method cached.
            elementIdQueue.Enqueue(domainElementID);

            // Eviction happens after the add: the dictionary briefly holds 501 entries, then drops
            // the oldest and returns to 500. A hit in the else branch does not move the element in
            // the queue, so eviction follows insertion age, not last use.
            if (elementIdQueue.Count > MaxDomainElementRecordDbIdsToCache)
            {
               int domainElementToRemove = elementIdQueue.Dequeue();
               alternativeTypeElementIdDbIdMap.Remove(domainElementToRemove);
            }
         }
         else
         {
           domainElementRecordID = alternativeTypeElementIdDbIdMap[domainElementID];
         }


         // The two values identify a single BSIDomainElementField row, and the query returns that
         // row's AlternativeFieldDbID or no row at all.
         IsAlternativeFieldDifferentCommand.Parameters["@DomainElementRecordID"].Value = domainElementRecordID;
         IsAlternativeFieldDifferentCommand.Parameters["@AlternativeFieldDbID"].Value = fieldDbId;

         int? fieldDbIDResult = null;

         // ExecuteInt32 receives a nullable slot that starts as null and is not read afterwards.
         // The boolean it returns is used directly as the answer.
         return IsAlternativeFieldDifferentCommand.ExecuteInt32(ref fieldDbIDResult);
      }


      /// <summary>
      /// Returns the AlternativeFieldDbID of each BSIDomainElementField row for one domain element
      /// under the matching header, which are the simple fields AddAlternativeTypeResult linked to
      /// it. These IDs are the same keys that GetAlternativeResultFields returns, so callers can
      /// match the two lists.
      /// </summary>
      public IList<int> GetAlternativeResultFieldDbIDs(int comparisonID, int alternativeTypeID, int domainElementID)
      {
         DomainElementFieldCommand.Parameters["@ComparisonID"].Value = comparisonID;
         DomainElementFieldCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         DomainElementFieldCommand.Parameters["@DomainElementID"].Value = domainElementID;

         IList<int> alternativeResultFieldDbIDs = new List<int>();


         using (DbDataReader dataReader = DomainElementFieldCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               alternativeResultFieldDbIDs.Add(dataReader.GetInt32(0));
            }
         }


         return alternativeResultFieldDbIDs;
      }
                                                               

      /// <summary>
      /// Returns, for one domain element, the sub-collection fields nested directly under the named
      /// collection field that have stored index differences. The subquery resolves the parent
      /// field's AlternativeFieldDbID by name within the header. The outer query joins the
      /// element's sub-collection rows to their field rows. DISTINCT removes the repeats that occur
      /// when one field was stored under several parent indices.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeTypeResultSubCollectionFields(int comparisonID, int alternativeTypeID, IFieldType collectionFieldType, int domainElementID)
      {
         AlternativeTypeResultSubCollectionFieldsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         AlternativeTypeResultSubCollectionFieldsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         AlternativeTypeResultSubCollectionFieldsCommand.Parameters["@ParentCollectionFieldName"].Value = collectionFieldType.Name;
         AlternativeTypeResultSubCollectionFieldsCommand.Parameters["@DomainElementID"].Value = domainElementID;
         

         IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> alternativeTypeResultFields = new List<KeyValuePair<int, IList<FieldTypeDescriptor>>>();


         using (DbDataReader dataReader = AlternativeTypeResultSubCollectionFieldsCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               int fieldDbID = dataReader.GetInt32(0);

               IList<FieldTypeDescriptor> fieldDescriptor;
               if (dataReader.IsDBNull(1))//no field descriptor
               {
                  fieldDescriptor = new List<FieldTypeDescriptor>();
               }
               else
               {
                  byte[] buffer = new byte[MaxFieldTypeDescriptorBufferSize];
                  dataReader.GetBytes(1, 0, buffer, 0, MaxFieldTypeDescriptorBufferSize);

                  fieldDescriptor = FieldTypeDescriptorLibrary.Deserialize(buffer);
               }

               alternativeTypeResultFields.Add(new KeyValuePair<int, IList<FieldTypeDescriptor>>(fieldDbID, fieldDescriptor));
            }
         }


         return alternativeTypeResultFields;
      }

      /// <summary>
      /// System record counterpart of the method above. It has no domain element join, because
      /// AddSystemRecordSubCollectionResult stores these index rows in
      /// BSISystemRecordSubCollectionField keyed only by the field's database ID.
      /// </summary>
      public IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeTypeResultSubCollectionSystemFields(int comparisonID, int alternativeTypeID, IFieldType collectionFieldType)
      {
         AlternativeTypeResultSubCollectionSystemFieldsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         AlternativeTypeResultSubCollectionSystemFieldsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         AlternativeTypeResultSubCollectionSystemFieldsCommand.Parameters["@ParentCollectionFieldName"].Value = collectionFieldType.Name;

         IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> alternativeTypeResultFields = new List<KeyValuePair<int, IList<FieldTypeDescriptor>>>();


         using (DbDataReader dataReader = AlternativeTypeResultSubCollectionSystemFieldsCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               int fieldDbID = dataReader.GetInt32(0);

               IList<FieldTypeDescriptor> fieldDescriptor;
               if (dataReader.IsDBNull(1))//no field descriptor
               {
                  fieldDescriptor = new List<FieldTypeDescriptor>();
               }
               else
               {
                  byte[] buffer = new byte[MaxFieldTypeDescriptorBufferSize];
                  dataReader.GetBytes(1, 0, buffer, 0, MaxFieldTypeDescriptorBufferSize);

                  fieldDescriptor = FieldTypeDescriptorLibrary.Deserialize(buffer);
               }

               alternativeTypeResultFields.Add(new KeyValuePair<int, IList<FieldTypeDescriptor>>(fieldDbID, fieldDescriptor));
            }
         }


         return alternativeTypeResultFields;
      }



      /// <summary>
      /// Per-element version of the calculation options index reader. The choice between the two
      /// queries for a null or non-null parent index and the chunked blob read work the same way,
      /// with DomainElementID added to the filter so each element's indices stay separate.
      /// </summary>
      public IList<int> GetAlternativeResultCollectionIndicesDiffs(int comparisonID, int alternativeTypeID, int domainElementID, IFieldType subCollectionFieldType, int? indexAtParentCollection)
      {
         DbDataReader dataReader = null;

         try
         {
            if (!indexAtParentCollection.HasValue)
            {
               AlternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@ComparisonID"].Value = comparisonID;
               AlternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
               AlternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@DomainElementID"].Value = domainElementID;
               AlternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters["@FieldName"].Value = subCollectionFieldType.Name;

               dataReader = AlternativeResultCollectionIndicesDiffsNullParentIndexCommand.ExecuteReader();
            }
            else
            {
               AlternativeResultCollectionIndicesDiffsCommand.Parameters["@ComparisonID"].Value = comparisonID;
               AlternativeResultCollectionIndicesDiffsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
               AlternativeResultCollectionIndicesDiffsCommand.Parameters["@DomainElementID"].Value = domainElementID;
               AlternativeResultCollectionIndicesDiffsCommand.Parameters["@FieldName"].Value = subCollectionFieldType.Name;
               AlternativeResultCollectionIndicesDiffsCommand.Parameters["@ParentCollectionFieldIndex"].Value = indexAtParentCollection.Value;

               dataReader = AlternativeResultCollectionIndicesDiffsCommand.ExecuteReader();
            }

            if (dataReader.Read())
            {
               List<byte> buffer = new List<byte>();
               byte[] tempBuffer = new byte[MaxFieldTypeDescriptorBufferSize];

               int startIndex = 0;

               while (true)
               {
                  long numBytes = dataReader.GetBytes(0, startIndex, tempBuffer, 0, MaxFieldTypeDescriptorBufferSize);
                  for (long i = 0; i < numBytes; i++)
                  {
                     buffer.Add(tempBuffer[i]);
                  }
                  if (numBytes < MaxFieldTypeDescriptorBufferSize)
                  {
                     break;
                  }
                  startIndex += MaxFieldTypeDescriptorBufferSize;
               }

               return FieldTypeDescriptorLibrary.DeserializeCollectionIndices(buffer.ToArray());
            }
            else
            {
               return new List<int>();
            }
         }
         finally
         {
				if (dataReader != null)
				{
					dataReader.Dispose();
				}
         }
      }

      /// <summary>
      /// Reads index differences of a system record collection field from
      /// BSISystemRecordSubCollectionField. Those rows were written without a domain element, so
      /// they are filtered only by header and field name.
      /// </summary>
      public IList<int> GetAlternativeResultSystemCollectionIndicesDiffs(int comparisonID, int alternativeTypeID, IFieldType subCollectionFieldType, int? indexAtParentCollection)
      {
         DbDataReader dataReader = null;

         try
         {
            if (!indexAtParentCollection.HasValue)
            {
               AlternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Parameters["@ComparisonID"].Value = comparisonID;
               AlternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
               AlternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Parameters["@FieldName"].Value = subCollectionFieldType.Name;

               dataReader = AlternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.ExecuteReader();
            }
            else
            {
               AlternativeResultSystemCollectionIndicesDiffsCommand.Parameters["@ComparisonID"].Value = comparisonID;
               AlternativeResultSystemCollectionIndicesDiffsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
               AlternativeResultSystemCollectionIndicesDiffsCommand.Parameters["@FieldName"].Value = subCollectionFieldType.Name;
               AlternativeResultSystemCollectionIndicesDiffsCommand.Parameters["@ParentCollectionFieldIndex"].Value = indexAtParentCollection.Value;

               dataReader = AlternativeResultSystemCollectionIndicesDiffsCommand.ExecuteReader();
            }

            if (dataReader.Read())
            {
               List<byte> buffer = new List<byte>();
               byte[] tempBuffer = new byte[MaxFieldTypeDescriptorBufferSize];

               int startIndex = 0;

               while (true)
               {
                  long numBytes = dataReader.GetBytes(0, startIndex, tempBuffer, 0, MaxFieldTypeDescriptorBufferSize);
                  for (long i = 0; i < numBytes; i++)
                  {
                     buffer.Add(tempBuffer[i]);
                  }
                  if (numBytes < MaxFieldTypeDescriptorBufferSize)
                  {
                     break;
                  }
                  startIndex += MaxFieldTypeDescriptorBufferSize;
               }

               return FieldTypeDescriptorLibrary.DeserializeCollectionIndices(buffer.ToArray());
            }
            else
            {
               return new List<int>();
            }
         }
         finally
         {
            if (dataReader != null)
            {
               dataReader.Dispose();
            }
         }
      }

      /// <summary>
      /// Lists each DomainElementTypeID that has at least one BSIDomainElement row under the
      /// matching header; the DISTINCT in the query keeps each type once.
      /// </summary>
      public HmIDCollection GetDomainElementTypeIds(int comparisonID, int alternativeTypeID)
      {
         DomainElementTypeIdsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         DomainElementTypeIdsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;


         HmIDCollection domainElementTypeIds = new HmIDCollection();

         using (DbDataReader dataReader = DomainElementTypeIdsCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               domainElementTypeIds.Add(dataReader.GetInt32(0));
            }
         }

         return domainElementTypeIds;
      }

      #endregion

      #region Implementation of IScenarioComparisonResultWriterDataBroker

      /// <summary>
      /// Deletes the BSIAlternativeType header rows for this comparison and alternative type, so
      /// HasResultsForAlternativeType reports false afterwards. The statement names only the header
      /// table, and no transaction is attached to the command.
      /// </summary>
      public void InvalidateAlternativeTypeResultDiffs(int comparisonID, int alternativeTypeID)
      {
         InvalidateAlternativeTypeResultDiffsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         InvalidateAlternativeTypeResultDiffsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

         // The affected-row count is discarded, so deleting nothing and deleting rows look the
         // same to the caller.
         InvalidateAlternativeTypeResultDiffsCommand.ExecuteNonQuery();
      }


      /// <summary>
      /// Calculation options counterpart of the method above: it deletes the BSICalculationOptions
      /// header rows for the comparison and engine type, after which
      /// HasResultsForCalculationOptions reports false.
      /// </summary>
      public void InvalidateCalculationOptionsTypeResultDiffs(int comparisonID, int numericalEngineTypeID)
      {
         InvalidateCalculationOptionsTypeResultDiffsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         InvalidateCalculationOptionsTypeResultDiffsCommand.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;

         InvalidateCalculationOptionsTypeResultDiffsCommand.ExecuteNonQuery();
      }



      /// <summary>
      /// Writes one calculation options result inside its own transaction: the header row first,
      /// then one BSICalculationOptionsField row per simple differing field, then the collection
      /// field rows and their index rows. Each child row needs an ID read through
      /// GetLastInsertRowId, so each such read must follow its insert with no other insert on the
      /// connection in between.
      /// </summary>
      public void AddCalculationOptionsResult(int comparisonID, int numericalEngineTypeID, int calculationOptionsID1, int calculationOptionsID2, FieldTypeCollection fieldsDifferent, CollectionFieldDifferences collectionFieldsDifferentMap)
      {
         // The using block disposes the transaction. If any step throws before Commit, the
         // transaction is disposed uncommitted and its inserts are not kept.
         using (DbTransaction transaction = Connection.BeginTransaction())
         {
            try
            {
               //prepare parent record
               InsertCalculationOptionsResultCommand.Transaction = transaction;
               // Every parameter of the reused header command is assigned here, so no value
               // carries over from a previous result.
               InsertCalculationOptionsResultCommand.Parameters["@ComparisonID"].Value = comparisonID;
               InsertCalculationOptionsResultCommand.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;
               InsertCalculationOptionsResultCommand.Parameters["@CalculationOptionsID1"].Value = calculationOptionsID1;
               InsertCalculationOptionsResultCommand.Parameters["@CalculationOptionsID2"].Value = calculationOptionsID2;
               // DateTime.Now stores local time as the result's time stamp.
               InsertCalculationOptionsResultCommand.Parameters["@TimeStamp"].Value = DateTime.Now;
               // This count covers the simple fields only; the collection differences written
               // below are stored in other rows and are not counted here.
               InsertCalculationOptionsResultCommand.Parameters["@FieldDifferentCount"].Value = fieldsDifferent.Count;
               
               //insert parent
               InsertCalculationOptionsResultCommand.ExecuteNonQuery();

               //get id of parent
               int calculationOptionsResultRecordID = (int) Connection.GetLastInsertRowId();

               //insert simple fields
               InsertCalculationOptionsFieldCommand.Parameters["@RecordID"].Value = calculationOptionsResultRecordID;
               // Simple fields have no parent collection, so DBNull marks them as top level. This
               // is what the top-level reader query matches with IS NULL.
               InsertCalculationOptionsFieldCommand.Parameters["@ParentCollectionFieldDbId"].Value = DBNull.Value;
               InsertCalculationOptionsFieldCommand.Transaction = transaction;

               // Each differing field gets its own row. The descriptor list from
               // GetFieldTypeDescriptor is serialized into the binary FieldDescriptor column,
               // which the readers later read back with a single 1024-byte GetBytes call.
               foreach (IFieldType fieldType in fieldsDifferent)
               {
                  InsertCalculationOptionsFieldCommand.Parameters["@FieldName"].Value = fieldType.Name;
                  IList<FieldTypeDescriptor> fieldDescriptors = FieldTypeDescriptorLibrary.GetFieldTypeDescriptor(fieldType);
                  InsertCalculationOptionsFieldCommand.Parameters["@FieldDescriptor"].Value = FieldTypeDescriptorLibrary.Serialize(fieldDescriptors);

                  // The record ID and the null parent bound above stay in place for each
                  // iteration; only the name and descriptor change per field.
                  InsertCalculationOptionsFieldCommand.ExecuteNonQuery();
               }
               //insert collection fields and collection field diffs
               AddCalculationOptionsSubCollectionResult(calculationOptionsResultRecordID, collectionFieldsDifferentMap);

               //everything ok
               transaction.Commit();
            }
            finally
            {
               // Detaching the transaction in the finally block means these reused commands do not
               // point at a finished transaction when they next run, whether the commit succeeded
               // or an exception left it uncommitted.
               InsertCalculationOptionsResultCommand.Transaction = null;
               InsertCalculationOptionsFieldCommand.Transaction = null;
            }
         }
      }


      /// <summary>
      /// Starts an alternative type write session. It opens a transaction that stays open until
      /// EndAlternativeTypeResults commits it or CancelAlternativeTypeResults rolls it back. It
      /// then inserts the BSIAlternativeType header and keeps its RecordID as the parent for the
      /// rows the Add methods insert. The order must be Begin, then any Add calls, then End or
      /// Cancel, because the Add methods read the caches created here.
      /// </summary>
      public void BeginAlternativeTypeResults(int comparisonID, int alternativeTypeID, int alternativeID1, int alternativeID2)
      {
         // The measured compare time runs from here to EndAlternativeTypeResults, so it includes
         // every Add call made in between.
         activeAlternativeTypeInitialTickCount = Environment.TickCount;

         // Reading each property builds its command if needed, and Prepare is then called on it
         // before the session's inserts begin.
         InsertAlternativeTypeResultCommand.Prepare();
         InsertDomainElementResultCommand.Prepare();
         InsertDomainElementFieldCommand.Prepare();
         InsertAlternativeTypeFieldCommand.Prepare();

         //prepare for inserting alternative result record 
         DbTransaction transaction = Connection.BeginTransaction();

         // The four session commands share one transaction. End and Cancel reach it through
         // InsertDomainElementResultCommand.Transaction, so that command must keep it until the
         // session ends.
         InsertAlternativeTypeFieldCommand.Transaction = InsertDomainElementFieldCommand.Transaction = 
         InsertDomainElementResultCommand.Transaction = InsertAlternativeTypeResultCommand.Transaction = transaction;
         
         //insert alternative result record 
         InsertAlternativeTypeResultCommand.Parameters["@ComparisonID"].Value = comparisonID;
         InsertAlternativeTypeResultCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         InsertAlternativeTypeResultCommand.Parameters["@AlternativeID1"].Value = alternativeID1;
         InsertAlternativeTypeResultCommand.Parameters["@AlternativeID2"].Value = alternativeID2;
         InsertAlternativeTypeResultCommand.Parameters["@TimeStamp"].Value = DateTime.Now;

         // The header is inserted without the stats columns; EndAlternativeTypeResults fills the
         // compare time and both counts later.
         InsertAlternativeTypeResultCommand.ExecuteNonQuery();

         // GetLastInsertRowId is read straight after the header insert, before any other statement
         // could change it. The result becomes the RecordID of each BSIAlternativeField and
         // BSIDomainElement row inserted during the session.
         activeAlternativeTypeRecordID = (int) Connection.GetLastInsertRowId();

         // Both caches start empty in each session, so field and element rows are inserted afresh
         // under the new header instead of reusing IDs from an earlier one.
         alternativeTypeFieldIdToDbIdMap = new Dictionary<int, int>();
         alternativeTypeElementIdDbIdMap = new Dictionary<int, int>();
      }

      /// <summary>
      /// Records the system record fields that differ. For simple fields, calling
      /// GetAlternativeFieldDbId is enough: it inserts a BSIAlternativeField row, flagged when the
      /// type implements ISystemRecordFieldType, and that row is what
      /// GetAlternativeResultSystemFields reads back. No domain element row is created for system
      /// fields.
      /// </summary>
      public void AddAlternativeTypeSystemResult(FieldTypeCollection fieldsDifferent, CollectionFieldDifferences collectionFieldsDifferentMap)
      {
         foreach (IFieldType fieldType in fieldsDifferent)
         {
            // The returned ID is not needed here. The call is made for its effect, which is
            // inserting and caching the field row; a field already cached in this session inserts
            // nothing.
            GetAlternativeFieldDbId(fieldType);
         }

         // Collection differences go under the active header into
         // BSISystemRecordSubCollectionField.
         AddSystemRecordSubCollectionResult(activeAlternativeTypeRecordID, collectionFieldsDifferentMap);
      }

      /// <summary>
      /// Records that one field differs for one domain element. The field row and the element row
      /// are inserted only the first time each appears in the session, and then a
      /// BSIDomainElementField row links them. Example: two fields differing on element 7 insert
      /// one element row, two field rows and two link rows. A later element with one of those
      /// fields adds one element row and one link row.
      /// </summary>
      public void AddAlternativeTypeResult(int domainElementID, int domainElementTypeID, IFieldType fieldDifferent)
      {
         //insert field description
         int fieldDbId = GetAlternativeFieldDbId(fieldDifferent);

         //insert element id
         int elementDbId = GetDomainElementRecordDbId(domainElementID, domainElementTypeID);

         //insert element field description                         
         InsertDomainElementFieldCommand.Parameters["@DomainElementRecordID"].Value = elementDbId;
         // The link row is what IsAlternativeFieldDifferent and GetAlternativeResultFieldDbIDs
         // later look for.
         InsertDomainElementFieldCommand.Parameters["@AlternativeFieldDbID"].Value = fieldDbId;

         InsertDomainElementFieldCommand.ExecuteNonQuery();
      }

      /// <summary>
      /// Records index differences of a collection field for one domain element. The field and
      /// element rows are resolved as in AddAlternativeTypeResult. Instead of a link row in
      /// BSIDomainElementField, the differing indices are stored as a serialized blob, which is why
      /// these fields do not appear in the per-type field query.
      /// </summary>
      public void AddAlternativeTypeCollectionResult(int domainElementID, int domainElementTypeID, IFieldType fieldDifferent, IList<int> indicesDifferent, int? parentCollectionFieldIndex)
      {
         //insert field description
         int fieldDbId = GetAlternativeFieldDbId(fieldDifferent);

         //insert element id
         int elementDbId = GetDomainElementRecordDbId(domainElementID, domainElementTypeID);

         //insert element subcollection field description
         InsertDomainElementSubCollectionFieldCommand.Parameters["@DomainElementRecordID"].Value = elementDbId;
         // The sub-collection field's BSIAlternativeField ID; the index readers find this row
         // again by joining on that ID and matching the field's name.
         InsertDomainElementSubCollectionFieldCommand.Parameters["@SubCollectionFieldDbID"].Value = fieldDbId;
         //use serialized collection index collection structure instead of field descriptions
         InsertDomainElementSubCollectionFieldCommand.Parameters["@IndicesDifferent"].Value = FieldTypeDescriptorLibrary.SerializeCollectionIndices(indicesDifferent);
         // A null parent index is stored as DBNull, so the reader's IS NULL query finds the row;
         // an int value is found by the equality query instead.
         if (parentCollectionFieldIndex.HasValue)
         {
            InsertDomainElementSubCollectionFieldCommand.Parameters["@ParentCollectionFieldIndex"].Value = parentCollectionFieldIndex.Value;
         }
         else
         {
            InsertDomainElementSubCollectionFieldCommand.Parameters["@ParentCollectionFieldIndex"].Value = DBNull.Value;
         }

         InsertDomainElementSubCollectionFieldCommand.ExecuteNonQuery();
      }

      /// <summary>
      /// Finishes the session. It writes the stats into the header, commits the shared transaction,
      /// detaches the transaction from the session commands and clears the session state. The
      /// counts come from the database rather than from this class, so they reflect all field and
      /// element rows inserted under the header.
      /// </summary>
      public void EndAlternativeTypeResults()
      {
         //update AT record with basic stats
         RefreshAlternativeTypeResultStatsCommand.Parameters["@AlternativeTypeRecordID"].Value = activeAlternativeTypeRecordID;

         // Environment.TickCount is in milliseconds, so the difference is the elapsed time.
         // Example: 4,000,000 at Begin and 4,002,500 now give 2500, which is stored as
         // CompareTimeInMilliseconds.
         activeAlternativeTypeInitialTickCount = Environment.TickCount - activeAlternativeTypeInitialTickCount;
         RefreshAlternativeTypeResultStatsCommand.Parameters["@CompareTimeInMilliseconds"].Value = activeAlternativeTypeInitialTickCount;

         // The stats update runs inside the session transaction, before the commit that follows.
         // The commit reaches the transaction through InsertDomainElementResultCommand because
         // Begin gave all four commands the same one.
         RefreshAlternativeTypeResultStatsCommand.ExecuteNonQuery();

         //commit entire alternative type results
         InsertDomainElementResultCommand.Transaction.Commit();
         // After the commit the four commands are detached, so later statements on them do not run
         // against the finished transaction.
         InsertDomainElementFieldCommand.Transaction = InsertDomainElementResultCommand.Transaction = 
         InsertAlternativeTypeFieldCommand.Transaction = InsertAlternativeTypeResultCommand.Transaction = null;

         // With the caches set to null, an Add call made before the next
         // BeginAlternativeTypeResults fails on the null dictionaries. Begin must run first.
         activeAlternativeTypeRecordID = 0;
         activeAlternativeTypeInitialTickCount = 0;
         alternativeTypeFieldIdToDbIdMap = null;
         alternativeTypeElementIdDbIdMap = null;
      }

      /// <summary>
      /// Rolls back everything the session inserted, including the header row, and clears the
      /// session state. The tick count is left as it is; the next BeginAlternativeTypeResults
      /// overwrites it.
      /// </summary>
      public void CancelAlternativeTypeResults()
      {
         // The rollback goes through the same shared transaction that End would commit, reached by
         // way of InsertDomainElementResultCommand.
         InsertDomainElementResultCommand.Transaction.Rollback();
         InsertAlternativeTypeFieldCommand.Transaction = InsertDomainElementFieldCommand.Transaction = 
         InsertDomainElementResultCommand.Transaction = InsertAlternativeTypeResultCommand.Transaction = null;

         activeAlternativeTypeRecordID = 0;
         alternativeTypeFieldIdToDbIdMap = null;
         alternativeTypeElementIdDbIdMap = null;
      }

      #endregion


      #region IDisposable Members

      /// <summary>
      /// Disposes each command that was built, then ReleaseCaches drops the references and the
      /// connection. The connection itself is neither closed nor disposed here.
      /// </summary>
      public void Dispose()
      {
         if (hasResultsCommand != null) 
         {
            hasResultsCommand.Dispose();
         }
         if (hasResultsForCalculationOptionsCommand != null) 
         {
            hasResultsForCalculationOptionsCommand.Dispose();
         }
         if (hasResultsForAlternativeTypeCommand != null) 
         {
            hasResultsForAlternativeTypeCommand.Dispose();
         }

         if (calculationOptionsHeaderCommand != null)
         {
            calculationOptionsHeaderCommand.Dispose();
         }
         if (calculationOptionsResultFieldsCommand != null) 
         {
            calculationOptionsResultFieldsCommand.Dispose();
         }
         if (alternativeTypeHeaderCommand != null)
         {
            alternativeTypeHeaderCommand.Dispose();
         }


         if (invalidateAlternativeTypeResultDiffsCommand != null)
         {
            invalidateAlternativeTypeResultDiffsCommand.Dispose();
         }
         if (invalidateCalculationOptionsTypeResultDiffsCommand != null)
         {
            invalidateCalculationOptionsTypeResultDiffsCommand.Dispose();
         }
         if (insertCalculationOptionsResultCommand != null)
         {
            insertCalculationOptionsResultCommand.Dispose();
         }
         if (insertCalculationOptionsFieldCommand != null)
         {
            insertCalculationOptionsFieldCommand.Dispose();
         }
         if (insertAlternativeTypeResultCommand != null)
         {
            insertAlternativeTypeResultCommand.Dispose();
         }
         if (insertAlternativeTypeFieldCommand != null)
         {
            insertAlternativeTypeFieldCommand.Dispose();
         }
         if (insertDomainElementResultCommand != null)
         {
            insertDomainElementResultCommand.Dispose();
         }
         if (insertDomainElementFieldCommand != null)
         {
            insertDomainElementFieldCommand.Dispose();
         }
         if (insertDomainElementSubCollectionFieldCommand != null)
         {
            insertDomainElementSubCollectionFieldCommand.Dispose();
         }
         if (domainElementIDsCommand != null)
         {
            domainElementIDsCommand.Dispose();
         }

         if (domainElementIDsByTypeCommand != null)
         {
            domainElementIDsByTypeCommand.Dispose();
         }

         if (domainElementFieldCommand != null)
         {
            domainElementFieldCommand.Dispose();
         }
         if (alternativeResultFieldsCommand != null)
         {
            alternativeResultFieldsCommand.Dispose();
         }
         if (domainElementTypeIdsCommand != null)
         {
            domainElementTypeIdsCommand.Dispose();
         }

         if (alternativeResultFieldsPerTypeCommand != null)
         {
            alternativeResultFieldsPerTypeCommand.Dispose();
         }

         if (isAlternativeFieldDifferentCommand != null)
         {
            isAlternativeFieldDifferentCommand.Dispose();
         }

         if (getDomainElementRecordIDCommand != null)
         {
            getDomainElementRecordIDCommand.Dispose();
         }

         if (refreshAlternativeTypeResultStatsCommand != null)
         {
            refreshAlternativeTypeResultStatsCommand.Dispose();
         }

         if (insertCalculationOptionsCollectionFieldCommand != null)
         {
            insertCalculationOptionsCollectionFieldCommand.Dispose();
         }

         if (calculationOptionsResultSubCollectionFieldsCommand != null)
         {
            calculationOptionsResultSubCollectionFieldsCommand.Dispose();
         }

         if (calculationOptionsResultCollectionIndicesDiffsCommand != null)
         {
            calculationOptionsResultCollectionIndicesDiffsCommand.Dispose();
         }

			if (calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand != null)
			{
				calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Dispose();
			}

         if (alternativeTypeResultSubCollectionFieldsCommand != null)
         {
            alternativeTypeResultSubCollectionFieldsCommand.Dispose();
         }

			if (alternativeResultCollectionIndicesDiffsNullParentIndexCommand != null)
			{
				alternativeResultCollectionIndicesDiffsNullParentIndexCommand.Dispose();
			}

         if (alternativeResultCollectionIndicesDiffsCommand != null)
         {
            alternativeResultCollectionIndicesDiffsCommand.Dispose();
         }

         if (insertSystemRecordCollectionFieldCommand != null)
         {
            insertSystemRecordCollectionFieldCommand.Dispose();
         }

         if (alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand != null)
         {
            alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Dispose();
         }

         if (alternativeResultSystemCollectionIndicesDiffsCommand != null)
         {
            alternativeResultSystemCollectionIndicesDiffsCommand.Dispose();
         }

         if (alternativeTypeResultSubCollectionSystemFieldsCommand != null)
         {
            alternativeTypeResultSubCollectionSystemFieldsCommand.Dispose();
         }

         //free up data members
         ReleaseCaches();
      }

      #endregion


      #region protected properties

      /// <summary>
      /// Each command property passes this connection when it builds its command on first access.
      /// </summary>
      protected SQLiteConnection Connection
      {
         get
         {
            return dbConnection;
         }
      }

      /// <summary>
      /// Builds the HasResults query on first use and returns the same command afterwards.
      /// </summary>
      protected SQLiteCommand HasResultsCommand
      {
         get
         {
            if (hasResultsCommand == null)
            {
               // Each subquery returns exactly one row, so their cross join yields a single row
               // whose value is the sum of the two counts, even when both counts are zero.
               hasResultsCommand = new SQLiteCommand("SELECT CalcOptCount.CalcRows + AltTypeCount.AltRows " + 
                                                      "FROM (SELECT COUNT(BSICalculationOptions.RecordID) AS CalcRows " +
                                                      "      FROM BSICalculationOptions WHERE BSICalculationOptions.ComparisonID = @ComparisonID) AS CalcOptCount, " +
                                                      "      (SELECT COUNT(BSIAlternativeType.RecordID) AS AltRows " +
                                                      "      FROM BSIAlternativeType WHERE BSIAlternativeType.ComparisonID = @ComparisonID) AS AltTypeCount;", 
                                                      Connection);
               hasResultsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
            }

            return hasResultsCommand;
         }
      }


      protected SQLiteCommand HasResultsForCalculationOptionsCommand
      {
         get
         {
            if (hasResultsForCalculationOptionsCommand == null)
            {
               hasResultsForCalculationOptionsCommand = new SQLiteCommand("SELECT COUNT(*) FROM BSICalculationOptions " + 
                                                                          "WHERE ComparisonID = @ComparisonID AND NumericalEngineTypeID = @NumericalEngineTypeID",
                                                                          Connection);
               hasResultsForCalculationOptionsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               hasResultsForCalculationOptionsCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
            }

            return hasResultsForCalculationOptionsCommand;
         }
      }


      protected SQLiteCommand HasResultsForAlternativeTypeCommand
      {
         get
         {
            if (hasResultsForAlternativeTypeCommand == null)
            {
               hasResultsForAlternativeTypeCommand = new SQLiteCommand("SELECT COUNT(*) FROM BSIAlternativeType " +
                                                                       "WHERE ComparisonID = @ComparisonID AND AlternativeTypeID = @AlternativeTypeID",
                                                                       Connection);
               hasResultsForAlternativeTypeCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               hasResultsForAlternativeTypeCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
            }

            return hasResultsForAlternativeTypeCommand;
         }
      }


      protected SQLiteCommand CalculationOptionsHeaderCommand
      {
         get
         {
            if (calculationOptionsHeaderCommand == null)
            {
               // LIMIT 1 ensures the header reader gets one row even if several headers exist for
               // the same comparison and engine type.
               calculationOptionsHeaderCommand = new SQLiteCommand("SELECT CalculationOptionsID1, CalculationOptionsID2, TimeStamp, FieldDifferentCount " +
                                                                      "FROM BSICalculationOptions WHERE ComparisonID = @ComparisonID AND NumericalEngineTypeID = @NumericalEngineTypeID " +
                                                                      "LIMIT 1;",
                                                                      Connection);
               calculationOptionsHeaderCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               calculationOptionsHeaderCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
            }

            return calculationOptionsHeaderCommand;
         }
      }


      protected SQLiteCommand CalculationOptionsResultFieldsCommand
      {
         get
         {
            if (calculationOptionsResultFieldsCommand == null)
            {
               // The join on RecordID ties each field to its header, and ParentCollectionFieldDbId
               // IS NULL keeps only top-level fields.
               calculationOptionsResultFieldsCommand = new SQLiteCommand("SELECT CalculationOptionsFieldDbID, FieldDescriptor " +
                                                                         "FROM BSICalculationOptions, BSICalculationOptionsField " +
                                                                         "WHERE BSICalculationOptions.RecordID = BSICalculationOptionsField.RecordID " +
                                                                               "AND BSICalculationOptions.ComparisonID = @ComparisonID " +
                                                                               "AND BSICalculationOptions.NumericalEngineTypeID = @NumericalEngineTypeID " +
                                                                               "AND BSICalculationOptionsField.ParentCollectionFieldDbId IS NULL;",
                                                                         Connection);
               calculationOptionsResultFieldsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               calculationOptionsResultFieldsCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
            }

            return calculationOptionsResultFieldsCommand;
         }
      }

      protected SQLiteCommand CalculationOptionsResultSubCollectionFieldsCommand
      {
         get
         {
            if (calculationOptionsResultSubCollectionFieldsCommand == null)
            {
               // The parent is identified by name through a scalar subquery. If several fields in
               // the result share that name, SQLite uses the first row the subquery returns.
               calculationOptionsResultSubCollectionFieldsCommand = new SQLiteCommand("SELECT CalculationOptionsFieldDbID, FieldDescriptor " +
                                                                         "FROM BSICalculationOptions, BSICalculationOptionsField " +
                                                                         "WHERE BSICalculationOptions.RecordID = BSICalculationOptionsField.RecordID " +
                                                                               "AND BSICalculationOptions.ComparisonID = @ComparisonID " +
                                                                               "AND BSICalculationOptions.NumericalEngineTypeID = @NumericalEngineTypeID " +
                                                                               "AND BSICalculationOptionsField.ParentCollectionFieldDbId = " +
                                                                                  "(SELECT CalculationOptionsFieldDbID "+
                                                                                  "FROM BSICalculationOptions, BSICalculationOptionsField " +
                                                                                  "WHERE BSICalculationOptions.RecordID = BSICalculationOptionsField.RecordID " +
                                                                                        "AND BSICalculationOptions.ComparisonID = @ComparisonID " +
                                                                                        "AND BSICalculationOptions.NumericalEngineTypeID = @NumericalEngineTypeID " +
                                                                                        "AND BSICalculationOptionsField.FieldName = @ParentCollectionFieldName);",
                                                                         Connection);
               calculationOptionsResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               calculationOptionsResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
               calculationOptionsResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldName", DbType.String));
            }

            return calculationOptionsResultSubCollectionFieldsCommand;
         }
      }

      protected SQLiteCommand CalculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand
      {
         get
         {
            if (calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand == null)
            {
               // Joins the header, field and sub-collection tables so the indices can be found by
               // field name. This null-index form exists because ParentCollectionFieldIndex = NULL
               // never matches in SQL.
               calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand = new SQLiteCommand("SELECT BSICalculationOptionsSubCollectionField.IndicesDifferent " +
                                                                         "FROM BSICalculationOptions, BSICalculationOptionsField, BSICalculationOptionsSubCollectionField " +
                                                                         "WHERE BSICalculationOptions.RecordID = BSICalculationOptionsField.RecordID " +
                                                                               "AND BSICalculationOptionsField.CalculationOptionsFieldDbID = BSICalculationOptionsSubCollectionField.SubCollectionFieldDbID " +
                                                                               "AND BSICalculationOptions.ComparisonID = @ComparisonID " +
                                                                               "AND BSICalculationOptions.NumericalEngineTypeID = @NumericalEngineTypeID " +
                                                                               "AND BSICalculationOptionsField.FieldName = @FieldName " +
                                                                               "AND BSICalculationOptionsSubCollectionField.ParentCollectionFieldIndex IS NULL;",
                                                                         Connection);
               calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
               calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
            }

            return calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand;
         }
      }

      protected SQLiteCommand CalculationOptionsResultCollectionIndicesDiffsCommand
      {
         get
         {
            if (calculationOptionsResultCollectionIndicesDiffsCommand == null)
            {
               // Value form of the query above: it matches a specific ParentCollectionFieldIndex
               // instead of NULL.
               calculationOptionsResultCollectionIndicesDiffsCommand = new SQLiteCommand("SELECT BSICalculationOptionsSubCollectionField.IndicesDifferent " +
                                                                         "FROM BSICalculationOptions, BSICalculationOptionsField, BSICalculationOptionsSubCollectionField " +
                                                                         "WHERE BSICalculationOptions.RecordID = BSICalculationOptionsField.RecordID " +
                                                                               "AND BSICalculationOptionsField.CalculationOptionsFieldDbID = BSICalculationOptionsSubCollectionField.SubCollectionFieldDbID " +
                                                                               "AND BSICalculationOptions.ComparisonID = @ComparisonID " +
                                                                               "AND BSICalculationOptions.NumericalEngineTypeID = @NumericalEngineTypeID " +
                                                                               "AND BSICalculationOptionsField.FieldName = @FieldName " +
                                                                               "AND BSICalculationOptionsSubCollectionField.ParentCollectionFieldIndex = @ParentCollectionFieldIndex;",
                                                                         Connection);
               calculationOptionsResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               calculationOptionsResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
               calculationOptionsResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
               calculationOptionsResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldIndex", DbType.Int32));
            }

            return calculationOptionsResultCollectionIndicesDiffsCommand;
         }
      }


      protected SQLiteCommand AlternativeResultFieldsCommand
      {
         get
         {
            if (alternativeResultFieldsCommand == null)
            {
               // One query serves both system and non-system fields through the boolean
               // IsSystemRecordField parameter, which GetAlternativeResultFieldsImpl binds.
               alternativeResultFieldsCommand = new SQLiteCommand("SELECT AlternativeFieldDbID, FieldDescriptor " +
                                                                  "FROM BSIAlternativeType, BSIAlternativeField " +
                                                                  "WHERE BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                        "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                        "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                        "BSIAlternativeField.IsSystemRecordField = @IsSystemRecordField AND " +
                                                                        "BSIAlternativeField.ParentCollectionFieldDbId IS NULL;",
                                                                  Connection);
               alternativeResultFieldsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeResultFieldsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeResultFieldsCommand.Parameters.Add(new SQLiteParameter("@IsSystemRecordField", DbType.Boolean));
            }

            return alternativeResultFieldsCommand;
         }
      }


      protected SQLiteCommand AlternativeResultFieldsPerTypeCommand
      {
         get
         {
            if (alternativeResultFieldsPerTypeCommand == null)
            {
               // This will only show system record fields on the element type that has those fields.
               alternativeResultFieldsPerTypeCommand = new SQLiteCommand("SELECT AlternativeFieldDbID, FieldDescriptor " +
                                                                         "FROM BSIAlternativeField " +
                                                                         "WHERE ParentCollectionFieldDbId IS NULL AND " +
                                                                         " AlternativeFieldDbID IN " +
                                                                         "(SELECT DISTINCT BSIDomainElementField.AlternativeFieldDbID " +
                                                                         "FROM BSIAlternativeType, BSIDomainElement, BSIDomainElementField " +
                                                                         "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                                         "BSIDomainElement.DomainElementRecordID = BSIDomainElementField.DomainElementRecordID AND " +
                                                                         "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                         "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                         "BSIDomainElement.DomainElementTypeID = @DomainElementTypeID);",
                                                                         Connection);
               alternativeResultFieldsPerTypeCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeResultFieldsPerTypeCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeResultFieldsPerTypeCommand.Parameters.Add(new SQLiteParameter("@DomainElementTypeID", DbType.Int32));
            }

            return alternativeResultFieldsPerTypeCommand;
         }
      }



      protected SQLiteCommand AlternativeTypeHeaderCommand
      {
         get
         {
            if (alternativeTypeHeaderCommand == null)
            {
               // The column order fixes the reader's indices: 0 and 1 are the alternative IDs, 2
               // the time stamp, 3 the milliseconds, and 4 and 5 the two counts.
               alternativeTypeHeaderCommand = new SQLiteCommand("SELECT AlternativeID1, AlternativeID2, TimeStamp, CompareTimeInMilliseconds, FieldDifferentCount, DomainElementCount " +
                                                                "FROM BSIAlternativeType WHERE ComparisonID = @ComparisonID AND AlternativeTypeID = @AlternativeTypeID " +
                                                                "LIMIT 1;",
                                                                Connection);
               alternativeTypeHeaderCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeTypeHeaderCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
            }

            return alternativeTypeHeaderCommand;
         }
      }


      protected SQLiteCommand InvalidateAlternativeTypeResultDiffsCommand
      {
         get
         {
            if (invalidateAlternativeTypeResultDiffsCommand == null)
            {
               // Deletes header rows only; the statement names no child table.
               invalidateAlternativeTypeResultDiffsCommand = 
                  new SQLiteCommand("DELETE FROM BSIAlternativeType WHERE ComparisonID = @ComparisonID AND AlternativeTypeID = @AlternativeTypeID;",
                                    Connection);
               invalidateAlternativeTypeResultDiffsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               invalidateAlternativeTypeResultDiffsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
            }

            return invalidateAlternativeTypeResultDiffsCommand;
         }
      }


      protected SQLiteCommand InvalidateCalculationOptionsTypeResultDiffsCommand
      {
         get
         {
            if (invalidateCalculationOptionsTypeResultDiffsCommand == null)
            {
               // Calculation options counterpart of the delete above, keyed by comparison and
               // engine type.
               invalidateCalculationOptionsTypeResultDiffsCommand = 
                  new SQLiteCommand("DELETE FROM BSICalculationOptions WHERE ComparisonID = @ComparisonID AND NumericalEngineTypeID = @NumericalEngineTypeID;",
                                    Connection);
               invalidateCalculationOptionsTypeResultDiffsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               invalidateCalculationOptionsTypeResultDiffsCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
            }

            return invalidateCalculationOptionsTypeResultDiffsCommand;
         }
      }


      protected SQLiteCommand InsertCalculationOptionsResultCommand
      {
         get
         {
            if (insertCalculationOptionsResultCommand == null)
            {
               // TimeStamp and FieldDifferentCount are bound by the caller at insert time. Unlike
               // the alternative type header, this header has no later stats update.
               insertCalculationOptionsResultCommand = new SQLiteCommand("INSERT INTO BSICalculationOptions (ComparisonID, NumericalEngineTypeID, CalculationOptionsID1, CalculationOptionsID2, TimeStamp, FieldDifferentCount) " +
                                                                         "VALUES (@ComparisonID, @NumericalEngineTypeID, @CalculationOptionsID1, @CalculationOptionsID2, @TimeStamp, @FieldDifferentCount);", 
                                                                         Connection);
               insertCalculationOptionsResultCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               insertCalculationOptionsResultCommand.Parameters.Add(new SQLiteParameter("@NumericalEngineTypeID", DbType.Int32));
               insertCalculationOptionsResultCommand.Parameters.Add(new SQLiteParameter("@CalculationOptionsID1", DbType.Int32));
               insertCalculationOptionsResultCommand.Parameters.Add(new SQLiteParameter("@CalculationOptionsID2", DbType.Int32));
               insertCalculationOptionsResultCommand.Parameters.Add(new SQLiteParameter("@TimeStamp", DbType.DateTime));
               insertCalculationOptionsResultCommand.Parameters.Add(new SQLiteParameter("@FieldDifferentCount", DbType.Int32));
            }

            return insertCalculationOptionsResultCommand;
         }
      }


      protected SQLiteCommand InsertCalculationOptionsFieldCommand
      {
         get
         {
            if (insertCalculationOptionsFieldCommand == null)
            {
               // One insert shared by simple fields, collection fields and parent collection
               // fields. The value bound to @ParentCollectionFieldDbId decides the level, with
               // DBNull meaning top level.
               insertCalculationOptionsFieldCommand = new SQLiteCommand("INSERT INTO BSICalculationOptionsField (RecordID, FieldName, FieldDescriptor, ParentCollectionFieldDbId) " +
                                                                        "VALUES (@RecordID, @FieldName, @FieldDescriptor, @ParentCollectionFieldDbId);", Connection);
               insertCalculationOptionsFieldCommand.Parameters.Add(new SQLiteParameter("@RecordID", DbType.Int32));
               insertCalculationOptionsFieldCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
               insertCalculationOptionsFieldCommand.Parameters.Add(new SQLiteParameter("@FieldDescriptor", DbType.Binary));
               insertCalculationOptionsFieldCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldDbId", DbType.Int32));
            }

            return insertCalculationOptionsFieldCommand;
         }
      }


      protected SQLiteCommand InsertCalculationOptionsCollectionFieldCommand
      {
         get
         {
            if (insertCalculationOptionsCollectionFieldCommand == null)
            {
               // Stores one index difference row per CollectionFieldDifference, keyed by the
               // BSICalculationOptionsField row of its collection field.
               insertCalculationOptionsCollectionFieldCommand = 
                  new SQLiteCommand("INSERT INTO BSICalculationOptionsSubCollectionField (SubCollectionFieldDbID, ParentCollectionFieldIndex, IndicesDifferent) " +
                                    "VALUES (@SubCollectionFieldDbID, @ParentCollectionFieldIndex, @IndicesDifferent);", Connection);
               insertCalculationOptionsCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@SubCollectionFieldDbID", DbType.Int32));
               insertCalculationOptionsCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldIndex", DbType.Int32));
               insertCalculationOptionsCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@IndicesDifferent", DbType.Binary));
            }

            return insertCalculationOptionsCollectionFieldCommand;
         }
      }

      /// <summary>
      /// Protected property for accessing the SQL for inserting a collection field type that is part
      /// of a system record (2.0, scenario data, etc). This is used for reporting only - there are
      /// no matching calculation options record types so calculation options engine comparisons
      /// are increfibly simple in architecture.
      /// </summary>
      protected SQLiteCommand InsertSystemRecordCollectionFieldCommand
      {
         get
         {
            if (insertSystemRecordCollectionFieldCommand == null)
            {
               insertSystemRecordCollectionFieldCommand =
                  new SQLiteCommand("INSERT INTO BSISystemRecordSubCollectionField (SubCollectionFieldDbID, ParentCollectionFieldIndex, IndicesDifferent) " +
                                    "VALUES (@SubCollectionFieldDbID, @ParentCollectionFieldIndex, @IndicesDifferent);", Connection);
               insertSystemRecordCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@SubCollectionFieldDbID", DbType.Int32));
               insertSystemRecordCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldIndex", DbType.Int32));
               insertSystemRecordCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@IndicesDifferent", DbType.Binary));
            }

            return insertSystemRecordCollectionFieldCommand;
         }
      }

      protected SQLiteCommand InsertAlternativeTypeResultCommand
      {
         get
         {
            if (insertAlternativeTypeResultCommand == null)
            {
               // Only the identifying columns and TimeStamp are set at insert.
               // CompareTimeInMilliseconds, FieldDifferentCount and DomainElementCount are filled
               // later by the stats update.
               insertAlternativeTypeResultCommand = 
                  new SQLiteCommand("INSERT INTO BSIAlternativeType (ComparisonID, AlternativeTypeID, AlternativeID1, AlternativeID2, TimeStamp) " + 
                                    "VALUES (@ComparisonID, @AlternativeTypeID, @AlternativeID1, @AlternativeID2, @TimeStamp);", Connection);
               insertAlternativeTypeResultCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               insertAlternativeTypeResultCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               insertAlternativeTypeResultCommand.Parameters.Add(new SQLiteParameter("@AlternativeID1", DbType.Int32));
               insertAlternativeTypeResultCommand.Parameters.Add(new SQLiteParameter("@AlternativeID2", DbType.Int32));
               insertAlternativeTypeResultCommand.Parameters.Add(new SQLiteParameter("@TimeStamp", DbType.DateTime));
            }

            return insertAlternativeTypeResultCommand;
         }
      }


      protected SQLiteCommand RefreshAlternativeTypeResultStatsCommand
      {
         get
         {
            if (refreshAlternativeTypeResultStatsCommand == null)
            {
               // The counts are computed by correlated subqueries over the header's RecordID, so
               // they equal the number of field and element rows under the header at the moment of
               // the update.
               refreshAlternativeTypeResultStatsCommand =
                  new SQLiteCommand("UPDATE BSIAlternativeType SET " +
                                            "CompareTimeInMilliseconds = @CompareTimeInMilliseconds, " +
                                            "FieldDifferentCount = (SELECT COUNT(*) FROM BSIAlternativeField WHERE BSIAlternativeField.RecordID = BSIAlternativeType.RecordID), " +
                                            "DomainElementCount = (SELECT COUNT(*) FROM BSIDomainElement WHERE BSIDomainElement.RecordID = BSIAlternativeType.RecordID) " +
                                     "WHERE BSIAlternativeType.RecordID = @AlternativeTypeRecordID;", Connection);
               refreshAlternativeTypeResultStatsCommand.Parameters.Add(new SQLiteParameter("@CompareTimeInMilliseconds", DbType.Int32));
               refreshAlternativeTypeResultStatsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeRecordID", DbType.Int32));
            }

            return refreshAlternativeTypeResultStatsCommand;
         }
      }


      protected SQLiteCommand InsertAlternativeTypeFieldCommand
      {
         get
         {
            if (insertAlternativeTypeFieldCommand == null)
            {
               // IsSystemRecordField separates system record fields from element fields for the
               // field list readers. ParentCollectionFieldDbId links a collection member to its
               // collection's row in the same table.
               insertAlternativeTypeFieldCommand =
                  new SQLiteCommand("INSERT INTO BSIAlternativeField (RecordID, FieldName, FieldDescriptor, IsSystemRecordField, ParentCollectionFieldDbId) " +
                                    "VALUES (@RecordID, @FieldName, @FieldDescriptor, @IsSystemRecordField, @ParentCollectionFieldDbId);", Connection);
               insertAlternativeTypeFieldCommand.Parameters.Add(new SQLiteParameter("@RecordID", DbType.Int32));
               insertAlternativeTypeFieldCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
               insertAlternativeTypeFieldCommand.Parameters.Add(new SQLiteParameter("@FieldDescriptor", DbType.Binary));
               insertAlternativeTypeFieldCommand.Parameters.Add(new SQLiteParameter("@IsSystemRecordField", DbType.Boolean));
               insertAlternativeTypeFieldCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldDbId", DbType.Int32));
            }

            return insertAlternativeTypeFieldCommand;
         }
      }

      protected SQLiteCommand InsertDomainElementResultCommand
      {
         get
         {
            if (insertDomainElementResultCommand == null)
            {
               // DomainElementRecordID is not in the column list. GetDomainElementRecordDbId takes
               // GetLastInsertRowId after this insert as the new row's DomainElementRecordID.
               insertDomainElementResultCommand = 
                  new SQLiteCommand("INSERT INTO BSIDomainElement (RecordID, DomainElementID, DomainElementTypeID) " +
                                    "VALUES (@RecordID, @DomainElementID, @DomainElementTypeID);", Connection);
               insertDomainElementResultCommand.Parameters.Add(new SQLiteParameter("@RecordID", DbType.Int32));
               insertDomainElementResultCommand.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
               insertDomainElementResultCommand.Parameters.Add(new SQLiteParameter("@DomainElementTypeID", DbType.Int32));
            }

            return insertDomainElementResultCommand;
         }
      }


      protected SQLiteCommand InsertDomainElementFieldCommand
      {
         get
         {
            if (insertDomainElementFieldCommand == null)
            {
               // One row per pair of element and simple field; IsAlternativeFieldDifferent and the
               // per-element field readers look for these rows.
               insertDomainElementFieldCommand = new 
                  SQLiteCommand("INSERT INTO BSIDomainElementField (DomainElementRecordID, AlternativeFieldDbID) " +
                                "VALUES (@DomainElementRecordID, @AlternativeFieldDbID);", Connection);
               insertDomainElementFieldCommand.Parameters.Add(new SQLiteParameter("@DomainElementRecordID", DbType.Int32));
               insertDomainElementFieldCommand.Parameters.Add(new SQLiteParameter("@AlternativeFieldDbID", DbType.Int32));
            }

            return insertDomainElementFieldCommand;
         }
      }

      protected SQLiteCommand InsertDomainElementSubCollectionFieldCommand
      {
         get
         {
            if (insertDomainElementSubCollectionFieldCommand == null)
            {
               // Index differences are stored as one serialized blob per element, field and parent
               // index.
               insertDomainElementSubCollectionFieldCommand =
                  new SQLiteCommand("INSERT INTO BSIDomainElementSubCollectionField (DomainElementRecordID, SubCollectionFieldDbID, IndicesDifferent, ParentCollectionFieldIndex) " +
                                    "VALUES (@DomainElementRecordID, @SubCollectionFieldDbID, @IndicesDifferent, @ParentCollectionFieldIndex);", Connection);
               insertDomainElementSubCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@DomainElementRecordID", DbType.Int32));
               insertDomainElementSubCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@SubCollectionFieldDbID", DbType.Int32));
               insertDomainElementSubCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@IndicesDifferent", DbType.Binary));
               insertDomainElementSubCollectionFieldCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldIndex", DbType.Int32));
            }

            return insertDomainElementSubCollectionFieldCommand;
         }
      }


      protected SQLiteCommand DomainElementIDsCommand
      {
         get
         {
            if (domainElementIDsCommand == null)
            {
               // The join on RecordID returns elements from each header that matches the
               // comparison and alternative type.
               domainElementIDsCommand = new SQLiteCommand("SELECT DomainElementID FROM BSIDomainElement, BSIAlternativeType " +
                                                          "WHERE BSIDomainElement.RecordID = BSIAlternativeType.RecordID AND " +
                                                                "ComparisonID = @ComparisonID AND AlternativeTypeID = @AlternativeTypeID;",
                                                          Connection);
               domainElementIDsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               domainElementIDsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
            }

            return domainElementIDsCommand;
         }
      }

      protected SQLiteCommand DomainElementIDsByTypeCommand
      {
         get
         {
            if (domainElementIDsByTypeCommand == null)
            {
               domainElementIDsByTypeCommand = new SQLiteCommand("SELECT DomainElementID FROM BSIDomainElement, BSIAlternativeType " +
                                                                 "WHERE BSIDomainElement.RecordID = BSIAlternativeType.RecordID AND " +
                                                                 "ComparisonID = @ComparisonID AND AlternativeTypeID = @AlternativeTypeID AND DomainElementTypeID = @DomainElementTypeID;",
                                                                 Connection);
               domainElementIDsByTypeCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               domainElementIDsByTypeCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               domainElementIDsByTypeCommand.Parameters.Add(new SQLiteParameter("@DomainElementTypeID", DbType.Int32));
            }

            return domainElementIDsByTypeCommand;
         }
      }


      protected SQLiteCommand DomainElementFieldCommand
      {
         get
         {
            if (domainElementFieldCommand == null)
            {
               // Walks from header to element to link row, so only simple fields linked to the
               // given element are returned.
               domainElementFieldCommand = new SQLiteCommand("SELECT BSIDomainElementField.AlternativeFieldDbID "+
                                                             "FROM BSIAlternativeType, BSIDomainElement, BSIDomainElementField " +
                                                             "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                             "BSIDomainElement.DomainElementRecordID = BSIDomainElementField.DomainElementRecordID AND " +
                                                             "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                             "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                             "BSIDomainElement.DomainElementID = @DomainElementID;",
                                                             Connection);
               domainElementFieldCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               domainElementFieldCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               domainElementFieldCommand.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
            }

            return domainElementFieldCommand;
         }
      }

      protected SQLiteCommand GetDomainElementRecordIDCommand
      {
         get
         {
            if (getDomainElementRecordIDCommand == null)
            {
               // Resolves a domain element ID to its BSIDomainElement record ID, the key
               // IsAlternativeFieldDifferent needs for its link row check.
               getDomainElementRecordIDCommand = new SQLiteCommand("SELECT BSIDomainElement.DomainElementRecordID " +
                                                             "FROM BSIAlternativeType, BSIDomainElement " +
                                                             "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                             "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                             "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                             "BSIDomainElement.DomainElementID = @DomainElementID " +
                                                             "LIMIT 1;",
                                                             Connection);
               getDomainElementRecordIDCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               getDomainElementRecordIDCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               getDomainElementRecordIDCommand.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
            }

            return getDomainElementRecordIDCommand;
         }
      }



      protected SQLiteCommand IsAlternativeFieldDifferentCommand
      {
         get
         {
            if (isAlternativeFieldDifferentCommand == null)
            {
               // An existence check: the selected value only shows whether a link row matched.
               isAlternativeFieldDifferentCommand = new SQLiteCommand("SELECT BSIDomainElementField.AlternativeFieldDbID "+
                                                             "FROM BSIDomainElementField " +
                                                             "WHERE BSIDomainElementField.DomainElementRecordID = @DomainElementRecordID " +
                                                             "AND BSIDomainElementField.AlternativeFieldDbID = @AlternativeFieldDbID " +
                                                             "LIMIT 1;",
                                                             Connection);
               isAlternativeFieldDifferentCommand.Parameters.Add(new SQLiteParameter("@DomainElementRecordID", DbType.Int32));
               isAlternativeFieldDifferentCommand.Parameters.Add(new SQLiteParameter("@AlternativeFieldDbID", DbType.Int32));
            }

            return isAlternativeFieldDifferentCommand;
         }
      }


      protected SQLiteCommand DomainElementTypeIdsCommand
      {
         get
         {
            if (domainElementTypeIdsCommand == null)
            {
               domainElementTypeIdsCommand = new SQLiteCommand("SELECT DISTINCT DomainElementTypeID " +
                                                               "FROM BSIAlternativeType, BSIDomainElement " +
                                                               "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                                     "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                     "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID;",
                                                               Connection);
               domainElementTypeIdsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               domainElementTypeIdsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
            }

            return domainElementTypeIdsCommand;
         }
      }


      protected SQLiteCommand AlternativeTypeResultSubCollectionFieldsCommand
      {
         get
         {
            if (alternativeTypeResultSubCollectionFieldsCommand == null)
            {
               // Four tables are joined so that both the element's index row and the field's
               // parent can be checked; the parent's ID comes from a name lookup within the same
               // header.
               alternativeTypeResultSubCollectionFieldsCommand = new SQLiteCommand("SELECT DISTINCT BSIDomainElementSubCollectionField.SubCollectionFieldDbID, BSIAlternativeField.FieldDescriptor " +
                                                                                  "FROM BSIAlternativeType, BSIDomainElement, BSIDomainElementSubCollectionField, BSIAlternativeField " +
                                                                                  "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                                                            "BSIDomainElement.DomainElementRecordID = BSIDomainElementSubCollectionField.DomainElementRecordID AND " +
                                                                                            "BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                            "BSIDomainElementSubCollectionField.SubCollectionFieldDbID = BSIAlternativeField.AlternativeFieldDbID AND " +
                                                                                            "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                            "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                            "BSIDomainElement.DomainElementID = @DomainElementID AND " +
                                                                                            "BSIAlternativeField.ParentCollectionFieldDbId = " +
                                                                                                 "(SELECT AlternativeFieldDbID " +
                                                                                                  "FROM BSIAlternativeType, BSIAlternativeField "+
                                                                                                  "WHERE BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                                        "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                                        "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                                        "BSIAlternativeField.FieldName = @ParentCollectionFieldName);",
                                                                                   Connection);
               alternativeTypeResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeTypeResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeTypeResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
               alternativeTypeResultSubCollectionFieldsCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldName", DbType.String));
            }

            return alternativeTypeResultSubCollectionFieldsCommand;
         }
      }

      protected SQLiteCommand AlternativeTypeResultSubCollectionSystemFieldsCommand
      {
         get
         {
            if (alternativeTypeResultSubCollectionSystemFieldsCommand == null)
            {
               // Same shape as the element version above, minus the BSIDomainElement join, because
               // system record index rows carry no element.
               alternativeTypeResultSubCollectionSystemFieldsCommand = new SQLiteCommand("SELECT DISTINCT BSISystemRecordSubCollectionField.SubCollectionFieldDbID, BSIAlternativeField.FieldDescriptor " +
                                                                                  "FROM BSIAlternativeType, BSISystemRecordSubCollectionField, BSIAlternativeField " +
                                                                                  "WHERE BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                            "BSISystemRecordSubCollectionField.SubCollectionFieldDbID = BSIAlternativeField.AlternativeFieldDbID AND " +
                                                                                            "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                            "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                            "BSIAlternativeField.ParentCollectionFieldDbId = " +
                                                                                                 "(SELECT AlternativeFieldDbID " +
                                                                                                  "FROM BSIAlternativeType, BSIAlternativeField " +
                                                                                                  "WHERE BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                                        "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                                        "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                                        "BSIAlternativeField.FieldName = @ParentCollectionFieldName);",
                                                                                   Connection);
               alternativeTypeResultSubCollectionSystemFieldsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeTypeResultSubCollectionSystemFieldsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeTypeResultSubCollectionSystemFieldsCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldName", DbType.String));
            }

            return alternativeTypeResultSubCollectionSystemFieldsCommand;
         }
      }


      protected SQLiteCommand AlternativeResultCollectionIndicesDiffsNullParentIndexCommand
      {
         get
         {
            if (alternativeResultCollectionIndicesDiffsNullParentIndexCommand == null)
            {
					// Per-element index query for a null parent index; the field is found by name
					// under the same header as the element.
					alternativeResultCollectionIndicesDiffsNullParentIndexCommand = new SQLiteCommand("SELECT BSIDomainElementSubCollectionField.IndicesDifferent " +
                                                                                  "FROM BSIAlternativeType, BSIDomainElement, BSIDomainElementSubCollectionField, BSIAlternativeField " +
                                                                                  "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                                                            "BSIDomainElement.DomainElementRecordID = BSIDomainElementSubCollectionField.DomainElementRecordID AND " +
                                                                                            "BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                            "BSIDomainElementSubCollectionField.SubCollectionFieldDbID = BSIAlternativeField.AlternativeFieldDbID AND " +
                                                                                            "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                            "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                            "BSIDomainElement.DomainElementID = @DomainElementID AND " +
                                                                                            "BSIAlternativeField.FieldName = @FieldName " +
                                                                                            "AND BSIDomainElementSubCollectionField.ParentCollectionFieldIndex IS NULL;",
                                                                                   Connection);
               alternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
               alternativeResultCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
            }

            return alternativeResultCollectionIndicesDiffsNullParentIndexCommand;
         }
      }


      protected SQLiteCommand AlternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand
      {
         get
         {
            if (alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand == null)
            {
               // System record index query for a null parent index, filtered by header and field
               // name only.
               alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand = new SQLiteCommand("SELECT BSISystemRecordSubCollectionField.IndicesDifferent " +
                                                                                  "FROM BSIAlternativeType, BSISystemRecordSubCollectionField, BSIAlternativeField " +
                                                                                  "WHERE BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                            "BSISystemRecordSubCollectionField.SubCollectionFieldDbID = BSIAlternativeField.AlternativeFieldDbID AND " +
                                                                                            "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                            "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                            "BSIAlternativeField.FieldName = @FieldName " +
                                                                                            "AND BSISystemRecordSubCollectionField.ParentCollectionFieldIndex IS NULL;",
                                                                                   Connection);
               alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
            }

            return alternativeResultSystemCollectionIndicesDiffsNullParentIndexCommand;
         }
      }


      protected SQLiteCommand AlternativeResultCollectionIndicesDiffsCommand
      {
         get
         {
            if (alternativeResultCollectionIndicesDiffsCommand == null)
            {
               // Per-element index query for a specific parent index.
               alternativeResultCollectionIndicesDiffsCommand = new SQLiteCommand("SELECT BSIDomainElementSubCollectionField.IndicesDifferent " +
                                                                                  "FROM BSIAlternativeType, BSIDomainElement, BSIDomainElementSubCollectionField, BSIAlternativeField " +
                                                                                  "WHERE BSIAlternativeType.RecordID = BSIDomainElement.RecordID AND " +
                                                                                            "BSIDomainElement.DomainElementRecordID = BSIDomainElementSubCollectionField.DomainElementRecordID AND " +
                                                                                            "BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                            "BSIDomainElementSubCollectionField.SubCollectionFieldDbID = BSIAlternativeField.AlternativeFieldDbID AND " +
                                                                                            "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                            "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                            "BSIDomainElement.DomainElementID = @DomainElementID AND " +
                                                                                            "BSIAlternativeField.FieldName = @FieldName " +
                                                                                            "AND BSIDomainElementSubCollectionField.ParentCollectionFieldIndex = @ParentCollectionFieldIndex;",
                                                                                   Connection);
               alternativeResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@DomainElementID", DbType.Int32));
               alternativeResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
               alternativeResultCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldIndex", DbType.Int32));
            }

            return alternativeResultCollectionIndicesDiffsCommand;
         }
      }

      /// <summary>
      /// Protected property for accessing the SQL command to retrieve collection diffs for
      /// system record fields.
      /// </summary>
      protected SQLiteCommand AlternativeResultSystemCollectionIndicesDiffsCommand
      {
         get
         {
            if (alternativeResultSystemCollectionIndicesDiffsCommand == null)
            {
               // System record index query for a specific parent index.
               alternativeResultSystemCollectionIndicesDiffsCommand = new SQLiteCommand("SELECT BSISystemRecordSubCollectionField.IndicesDifferent " +
                                                                                  "FROM BSIAlternativeType, BSISystemRecordSubCollectionField, BSIAlternativeField " +
                                                                                  "WHERE BSIAlternativeType.RecordID = BSIAlternativeField.RecordID AND " +
                                                                                            "BSISystemRecordSubCollectionField.SubCollectionFieldDbID = BSIAlternativeField.AlternativeFieldDbID AND " +
                                                                                            "BSIAlternativeType.ComparisonID = @ComparisonID AND " +
                                                                                            "BSIAlternativeType.AlternativeTypeID = @AlternativeTypeID AND " +
                                                                                            "BSIAlternativeField.FieldName = @FieldName " +
                                                                                            "AND BSISystemRecordSubCollectionField.ParentCollectionFieldIndex = @ParentCollectionFieldIndex;",
                                                                                   Connection);
               alternativeResultSystemCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@ComparisonID", DbType.Int32));
               alternativeResultSystemCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@AlternativeTypeID", DbType.Int32));
               alternativeResultSystemCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@FieldName", DbType.String));
               alternativeResultSystemCollectionIndicesDiffsCommand.Parameters.Add(new SQLiteParameter("@ParentCollectionFieldIndex", DbType.Int32));
            }

            return alternativeResultSystemCollectionIndicesDiffsCommand;
         }
      }

      #endregion


      #region private methods

      /// <summary>
      /// Returns the BSIAlternativeField database ID for a field type, inserting the row on first
      /// use in the session and caching it by fieldType.Id. For a collection member, the parent
      /// collection's row is resolved first by recursion, so a parent row exists before its member
      /// references it. Example: field C in collection B inserts B with a null parent, then C
      /// pointing at B's ID; a later call for C returns the cached ID.
      /// </summary>
      private int GetAlternativeFieldDbId(IFieldType fieldType)
      {
         // The cache is keyed by fieldType.Id, so two IFieldType objects with the same Id share
         // one row within a session.
         if (alternativeTypeFieldIdToDbIdMap.ContainsKey(fieldType.Id))
         {
            return alternativeTypeFieldIdToDbIdMap[fieldType.Id];
         }

         // DBNull marks a top-level field, and it remains DBNull unless the field is a collection
         // member.
         object parentCollectionDbID = DBNull.Value;
         if (fieldType.IsCollectionMemberField)
         {
            // The recursive call finishes its own insert and its own GetLastInsertRowId read
            // before this method binds its parameters, so the shared command's values are set only
            // after it returns.
            parentCollectionDbID = GetAlternativeFieldDbId(fieldType.ParentCollectionFieldType);
         }

         //insert new field type
         InsertAlternativeTypeFieldCommand.Parameters["@RecordID"].Value = activeAlternativeTypeRecordID;
         // The flag comes from the runtime type, so a field's system status is fixed by its
         // IFieldType implementation, not by the calling method.
         InsertAlternativeTypeFieldCommand.Parameters["@IsSystemRecordField"].Value = (fieldType is ISystemRecordFieldType);
         InsertAlternativeTypeFieldCommand.Parameters["@ParentCollectionFieldDbId"].Value = parentCollectionDbID;
         InsertAlternativeTypeFieldCommand.Parameters["@FieldName"].Value = fieldType.Name;
         InsertAlternativeTypeFieldCommand.Parameters["@FieldDescriptor"].Value = FieldTypeDescriptorLibrary.Serialize(FieldTypeDescriptorLibrary.GetFieldTypeDescriptor(fieldType));
         
         // GetLastInsertRowId is read right after this insert, with no statement in between, so it
         // returns this field's row ID.
         InsertAlternativeTypeFieldCommand.ExecuteNonQuery();

         //cache newly inserted db id
         int fieldDbId = (int) Connection.GetLastInsertRowId();

         // The early return above handles IDs that are already cached, so Add does not meet an
         // existing key here.
         alternativeTypeFieldIdToDbIdMap.Add(fieldType.Id, fieldDbId);

         return fieldDbId;
      }

      /// <summary>
      /// Returns the BSIDomainElement record ID for an element, inserting the row under the active
      /// header the first time the element appears in the session. The cache is keyed by element ID
      /// only, so a type passed on later calls for the same element is not stored.
      /// </summary>
      private int GetDomainElementRecordDbId(int domainElementID, int domainElementTypeID)
      {
         int domainElementRecordDbID;

         if (!alternativeTypeElementIdDbIdMap.ContainsKey(domainElementID))
         {
            // Each element row is a child of the active header, whose RecordID
            // BeginAlternativeTypeResults set.
            InsertDomainElementResultCommand.Parameters["@RecordID"].Value = activeAlternativeTypeRecordID;
            InsertDomainElementResultCommand.Parameters["@DomainElementID"].Value = domainElementID;
            InsertDomainElementResultCommand.Parameters["@DomainElementTypeID"].Value = domainElementTypeID;
            
            InsertDomainElementResultCommand.ExecuteNonQuery();

            // Read immediately after the insert, so the ID belongs to this element row.
            domainElementRecordDbID = (int) Connection.GetLastInsertRowId();
            alternativeTypeElementIdDbIdMap.Add(domainElementID, domainElementRecordDbID);
         }
         else
         {
            domainElementRecordDbID = alternativeTypeElementIdDbIdMap[domainElementID];
         }

         return domainElementRecordDbID;
      }


      /// <summary>
      /// Shared body of GetAlternativeResultFields and GetAlternativeResultSystemFields. The flag
      /// is bound to the IsSystemRecordField filter, so one cached command serves both.
      /// </summary>
      private IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> GetAlternativeResultFieldsImpl(int comparisonID, int alternativeTypeID, bool isSystemRecordField)
      {
         AlternativeResultFieldsCommand.Parameters["@ComparisonID"].Value = comparisonID;
         AlternativeResultFieldsCommand.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         AlternativeResultFieldsCommand.Parameters["@IsSystemRecordField"].Value = isSystemRecordField;

         IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> alternativeResultFields = new List<KeyValuePair<int, IList<FieldTypeDescriptor>>>();


         using (DbDataReader dataReader = AlternativeResultFieldsCommand.ExecuteReader())
         {
            while (dataReader.Read())
            {
               int fieldDbID = dataReader.GetInt32(0);

               IList<FieldTypeDescriptor> fieldDescriptor;
               if (dataReader.IsDBNull(1))//no field descriptor
               {
                  fieldDescriptor = new List<FieldTypeDescriptor>();
               }
               else
               {
                  byte[] buffer = new byte[MaxFieldTypeDescriptorBufferSize];
                  dataReader.GetBytes(1, 0, buffer, 0, MaxFieldTypeDescriptorBufferSize);

                  fieldDescriptor = FieldTypeDescriptorLibrary.Deserialize(buffer);
               }

               alternativeResultFields.Add(new KeyValuePair<int, IList<FieldTypeDescriptor>>(fieldDbID, fieldDescriptor));
            }
         }


         return alternativeResultFields;
      }

      /// <summary>
      /// Writes calculation options collection differences for one header. Each entry of the map is
      /// a list of differences for one collection field. The first difference inserts the field's
      /// BSICalculationOptionsField row, after any missing parent collection rows, and each
      /// difference then adds one index row pointing at that field row. The name map is local, so a
      /// shared parent collection is inserted once per call.
      /// </summary>
      private void AddCalculationOptionsSubCollectionResult(int recordID, CollectionFieldDifferences collectionFieldsDifferentMap)
      {
         InsertCalculationOptionsFieldCommand.Parameters["@RecordID"].Value = recordID;

         //build collection field caches
         Dictionary<string, int> parentCollectionNameToDbIdMap = new Dictionary<string, int>();

         foreach (IList<CollectionFieldDifference> fieldDiffCollection in collectionFieldsDifferentMap)
         {
            //on first encounter of a given collection field diff we need to check and build collections that aren't caches up the parent hierarchy
            //we also need to serialize collection indices that were different                  
            int commonCollectionFieldDbId = 0;

            foreach (CollectionFieldDifference fieldDiff in fieldDiffCollection)
            {
               // Zero marks that this field's row has not been inserted yet, so the insert block
               // runs only for the first difference in the list.
               if (commonCollectionFieldDbId == 0)
               {
                  // Ensures the chain of parent collection rows exists and returns the direct
                  // parent's ID, or 0 for a top-level collection field. Because the helper
                  // overwrites the shared insert command's parameters, the values for this field's
                  // own row are bound only after it returns.
                  int parentCollectionFieldDbId = AddCalculationOptionsParentCollectionField(recordID, fieldDiff.FieldType, parentCollectionNameToDbIdMap);

                  byte[] collectionFieldDescriptor = FieldTypeDescriptorLibrary.Serialize(FieldTypeDescriptorLibrary.GetFieldTypeDescriptor(fieldDiff.FieldType));

                  IFieldType parentCollectionType = fieldDiff.FieldType.ParentCollectionFieldType;

                  // A result of 0 from the helper means there is no parent, so DBNull is stored
                  // and the top-level reader query finds the row.
                  InsertCalculationOptionsFieldCommand.Parameters["@ParentCollectionFieldDbId"].Value = parentCollectionFieldDbId == 0 ? DBNull.Value : parentCollectionFieldDbId;
                  InsertCalculationOptionsFieldCommand.Parameters["@FieldName"].Value = fieldDiff.FieldType.Name;
                  InsertCalculationOptionsFieldCommand.Parameters["@FieldDescriptor"].Value = collectionFieldDescriptor;

                  InsertCalculationOptionsFieldCommand.ExecuteNonQuery();

                  // Read straight after this field's insert, so the ID belongs to the collection
                  // field row, not to a parent row.
                  commonCollectionFieldDbId = (int) Connection.GetLastInsertRowId();

                  // Bound once per field; the remaining differences in the list reuse this value
                  // and change only the parent index and the indices blob.
                  InsertCalculationOptionsCollectionFieldCommand.Parameters["@SubCollectionFieldDbID"].Value = commonCollectionFieldDbId;
               }

               //insert collection field diff
               InsertCalculationOptionsCollectionFieldCommand.Parameters["@ParentCollectionFieldIndex"].Value = fieldDiff.IndexAtParentField.HasValue ? fieldDiff.IndexAtParentField.Value : DBNull.Value;
               // Example: differences at parent indices 0 and 2 give two index rows sharing one
               // field row, with ParentCollectionFieldIndex 0 and 2. A difference without a parent
               // index is stored with NULL.
               InsertCalculationOptionsCollectionFieldCommand.Parameters["@IndicesDifferent"].Value = FieldTypeDescriptorLibrary.SerializeCollectionIndices(fieldDiff.IndicesDifferent);

               InsertCalculationOptionsCollectionFieldCommand.ExecuteNonQuery();
            }
         }
      }

      /// <summary>
      /// Writes system record collection differences under the active alternative type header.
      /// Field rows come from GetAlternativeFieldDbId, so they land in BSIAlternativeField with the
      /// session's cache and flags, and each difference adds one row to
      /// BSISystemRecordSubCollectionField. A session must be open, because the field cache and
      /// header ID are set by BeginAlternativeTypeResults.
      /// </summary>
      private void AddSystemRecordSubCollectionResult(int recordID, CollectionFieldDifferences collectionFieldsDifferentMap)
      {
         //InsertCalculationOptionsFieldCommand is not typically used for storing descriptions of fields
         //however, we use it here because we are already caching it before starting this function call.
         InsertCalculationOptionsFieldCommand.Parameters["@RecordID"].Value = recordID;

         //build collection field caches
         Dictionary<string, int> parentCollectionNameToDbIdMap = new Dictionary<string, int>();

         foreach (IList<CollectionFieldDifference> fieldDiffCollection in collectionFieldsDifferentMap)
         {
            //on first encounter of a given collection field diff we need to check and build collections that aren't caches up the parent hierarchy
            //we also need to serialize collection indices that were different                  
            int commonCollectionFieldDbId = 0;

            foreach (CollectionFieldDifference fieldDiff in fieldDiffCollection)
            {
               // The parent is resolved before the field itself. When the field is a collection
               // member, GetAlternativeFieldDbId would also reach the parent through recursion,
               // and the cache turns that second resolution into a lookup.
               if (commonCollectionFieldDbId == 0)
               {
                  // Get parent collection Field DbId
                  GetAlternativeFieldDbId(fieldDiff.FieldType.ParentCollectionFieldType);

                  // Get Collection Field DbId
                  commonCollectionFieldDbId = GetAlternativeFieldDbId(fieldDiff.FieldType);
                    
                  // Bound once per field; later differences in the same list reuse it.
                  InsertSystemRecordCollectionFieldCommand.Parameters["@SubCollectionFieldDbID"].Value = commonCollectionFieldDbId;
               }

               //insert collection field diff
               InsertSystemRecordCollectionFieldCommand.Parameters["@ParentCollectionFieldIndex"].Value = fieldDiff.IndexAtParentField.HasValue ? fieldDiff.IndexAtParentField.Value : DBNull.Value;
               InsertSystemRecordCollectionFieldCommand.Parameters["@IndicesDifferent"].Value = FieldTypeDescriptorLibrary.SerializeCollectionIndices(fieldDiff.IndicesDifferent);

               // One row per difference, holding its parent index, or NULL, and its serialized
               // indices.
               InsertSystemRecordCollectionFieldCommand.ExecuteNonQuery();
            }
         }
      }

      /// <summary>
      /// Inserts any missing parent collection rows above fieldType and returns the direct parent's
      /// BSICalculationOptionsField ID, or 0 when fieldType is not a collection member. Example for
      /// C inside B inside A: the call for C recurses to B and then to A. The call for A returns 0,
      /// so B's level inserts A's row with no parent. C's level then inserts B's row pointing at A
      /// and returns B's ID.
      /// </summary>
      private int AddCalculationOptionsParentCollectionField(int recordID, IFieldType fieldType, IDictionary<string, int> parentCollectionNameToDbIdMap)
      {
         if (!fieldType.IsCollectionMemberField)
         {
            return 0;
         }

         IFieldType parentCollectionType = fieldType.ParentCollectionFieldType;

         // Parents are cached by name, so field types whose parents share a name reuse one row
         // within a single call of the sub-collection writer.
         if (parentCollectionNameToDbIdMap.ContainsKey(parentCollectionType.Name))
         {
            return parentCollectionNameToDbIdMap[parentCollectionType.Name];
         }

         // The shared insert command's parameters are set before the recursive call. The recursion
         // overwrites them, so @FieldName and the rest are set again afterwards, and only the values
         // assigned after line 2030 reach this row's insert.
         InsertCalculationOptionsFieldCommand.Parameters["@RecordID"].Value = recordID;
         InsertCalculationOptionsFieldCommand.Parameters["@FieldName"].Value = parentCollectionType.Name;

         int ownParentDbId = AddCalculationOptionsParentCollectionField(recordID, parentCollectionType, parentCollectionNameToDbIdMap);
         InsertCalculationOptionsFieldCommand.Parameters["@FieldName"].Value = parentCollectionType.Name;
         // A 0 from the recursion means the parent is top level, so DBNull is stored, which is how
         // the other writers mark top-level rows.
         InsertCalculationOptionsFieldCommand.Parameters["@ParentCollectionFieldDbId"].Value = ownParentDbId == 0 ? DBNull.Value : ownParentDbId;

         byte[] parentCollectionDescriptor = FieldTypeDescriptorLibrary.Serialize(FieldTypeDescriptorLibrary.GetFieldTypeDescriptor(parentCollectionType));
         InsertCalculationOptionsFieldCommand.Parameters["@FieldDescriptor"].Value = parentCollectionDescriptor;

         InsertCalculationOptionsFieldCommand.ExecuteNonQuery();

         // Read right after this level's insert; the recursive call had already finished its own
         // insert and read.
         int newParentDbId = (int) Connection.GetLastInsertRowId();
         // The ContainsKey check above returned early for known names, and the recursion only adds
         // names further up the chain, so this Add does not collide.
         parentCollectionNameToDbIdMap.Add(parentCollectionType.Name, newParentDbId);

         return newParentDbId;
      }


      /// <summary>
      /// Drops the references to disposed commands and to the connection after Dispose.
      /// </summary>
      private void ReleaseCaches()
      {
         hasResultsCommand = null;
         hasResultsForCalculationOptionsCommand = null;
         hasResultsForAlternativeTypeCommand = null;

         calculationOptionsHeaderCommand = null;
         calculationOptionsResultFieldsCommand = null;
         alternativeTypeHeaderCommand = null;

         invalidateAlternativeTypeResultDiffsCommand = null;
         invalidateCalculationOptionsTypeResultDiffsCommand = null;
         insertCalculationOptionsResultCommand = null;
         insertCalculationOptionsFieldCommand = null;
         insertAlternativeTypeResultCommand = null;
         insertAlternativeTypeFieldCommand = null;
         insertDomainElementResultCommand = null;
         insertDomainElementFieldCommand = null;
         insertDomainElementSubCollectionFieldCommand = null;

         domainElementIDsCommand = null;
         domainElementIDsByTypeCommand = null;
         domainElementFieldCommand = null;
         alternativeResultFieldsCommand = null;
         domainElementTypeIdsCommand = null;
         isAlternativeFieldDifferentCommand = null;
         getDomainElementRecordIDCommand = null;
         refreshAlternativeTypeResultStatsCommand = null;
         insertCalculationOptionsCollectionFieldCommand = null;

         calculationOptionsResultSubCollectionFieldsCommand = null;
         calculationOptionsResultCollectionIndicesDiffsCommand = null;
         calculationOptionsResultCollectionIndicesDiffsNullParentIndexCommand = null;
         alternativeTypeResultSubCollectionFieldsCommand = null;
         alternativeResultCollectionIndicesDiffsNullParentIndexCommand = null;
			
         dbConnection = null;
      }
      #endregion


      #region private constants

      /// <summary>
      /// Buffer and chunk size for the descriptor and index blobs. Descriptor reads copy at most
      /// this many bytes in one call, while index reads repeat in chunks of this size until a short
      /// read.
      /// </summary>
      private const int MaxFieldTypeDescriptorBufferSize = 1024;

      #endregion
   }
}
