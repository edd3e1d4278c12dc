/*
 * Stores scenarios as a tree in SQLite. Each scenario row in HMIScenario reuses the ID that the
 * base tree-element broker assigns, and two side tables hold one alternative ID per alternative
 * type and one calculation options ID per numerical engine type. Add and Copy seed those side
 * rows. SetParentID, SetAlternativeID, SetCalculationOptionsID and the Make...Inherited methods
 * push a parent's value down to children whose IsLocal flag is false. Alternative ID reads go
 * through an in-memory cache, which a timer clears 1500 ms after the first miss and which
 * SetAlternativeID clears at once. Active time steps, time increments and the engine chosen per
 * result type live only in per-scenario dictionaries in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Timers;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   //--------------------------------------------------------------------------------------------------------------------
   // SqliteScenarioManagerDataBroker
   //--------------------------------------------------------------------------------------------------------------------

   public class SqliteScenarioManagerDataBroker : SqliteTreeElementManagerDataBrokerBase, IScenarioManagerDataBroker
   {
      #region Public Methods

      /// <summary>
      /// This class provides the data interface for managing a collection of scenarios.
      /// </summary>
      //--------------------------------------------------------------------------------------------------------------------

      public SqliteScenarioManagerDataBroker(ISqliteDataConnection dataConnection) : base(dataConnection) { }

      //--------------------------------------------------------------------------------------------------------------------
      // IManagerDataBroker implementation
      //--------------------------------------------------------------------------------------------------------------------

      public override int Add(string label, int domainDataSetID, int classID)
      {
         // The base class creates the generic tree element first, and its returned ID is reused as
         // ScenarioID so both rows stay keyed together.
         int newID = base.Add(label, domainDataSetID, classID);

         // The IDs are formatted into the SQL text with the invariant culture, so the statement
         // does not depend on the current thread's culture.
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "INSERT INTO HMIScenario (ScenarioID, DomainDataSetID) VALUES ({0}, {1});",
            newID, domainDataSetID)))
         {
            // ExecuteNonQuery reports the number of affected rows, so anything other than exactly
            // one inserted row is raised as an ArgumentException.
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }

         //Set the 0-level alternative and calculation options IDs.
         int domainDataSetTypeID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetTypeID(domainDataSetID);
         // The alternative types come from the data set type of the domain data set passed in,
         // while Copy and SetParentID use the connection's active data set type instead.
         HmIDCollection alternativeTypeIDs = DataConnection.AlternativeTypeDataBroker.AlternativeTypeIDs(domainDataSetTypeID);
         for (int i = 0; i < alternativeTypeIDs.Count; i++)
         {
            int alternativeTypeID = alternativeTypeIDs[i];
            // Each alternative type gets a local row with alternative ID 0, which
            // InsertAlternativeID stores as NULL; three alternative types give three
            // HMIScenarioAlternative rows.
            InsertAlternativeID(newID, alternativeTypeID, 0, true);
         }

         // Calculation options rows are seeded for every numerical engine type, without filtering
         // by data set type.
         HmIDCollection numericalEngineTypeIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
         for (int i = 0; i < numericalEngineTypeIDs.Count; i++)
         {
            int numericalEngineTypeID = numericalEngineTypeIDs[i];
            // A calculation options ID of 0 is written as a SQL NULL, and GetCalculationOptionsID
            // later reads it back as 0.
            InsertCalculationOptionsID(newID, numericalEngineTypeID, 0, true);
         }

         // By this point the scenario row and all its side rows exist under the same ID.
         return newID;
      }

      //----------------------------------------------------------------------------------------------------------------
      public override int Copy(int id, int elementTypeID)
      {
         // The INSERT ... SELECT copies ParentID and DomainDataSetID from the source row, so the
         // copy is placed under the same parent as the source.
         int newID = base.Copy(id, elementTypeID);
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "INSERT INTO HMIScenario (ScenarioID, ParentID, DomainDataSetID) SELECT {0}, ParentID, DomainDataSetID FROM HMIScenario WHERE ScenarioID = {1};",
            newID, id)))
         {
            // If the source ID has no HMIScenario row, the SELECT yields nothing, zero rows are
            // inserted and this throws.
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }

         //  Set the 0-level alternative IDs

         HmIDCollection alternativeTypeIDs = DataConnection.AlternativeTypeDataBroker.AlternativeTypeIDs(DataConnection.ActiveDataSetTypeID);
         for (int i = 0; i < alternativeTypeIDs.Count; i++)
         {
            // The source's alternative is read through the cache, which may create a missing
            // source row as a side effect. Every copied row is marked local, even when the
            // source's value was inherited.
            InsertAlternativeID(newID, alternativeTypeIDs[i], GetAlternativeID(id, alternativeTypeIDs[i]), true);
         }

         HmIDCollection numericalEngineTypeIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
         for (int i = 0; i < numericalEngineTypeIDs.Count; i++)
         {
            // A missing or NULL source value comes back as 0 and is written to the copy as NULL.
            InsertCalculationOptionsID(newID, numericalEngineTypeIDs[i], GetCalculationOptionsID(id, numericalEngineTypeIDs[i]), true);
         }

         return newID;
      }

      //----------------------------------------------------------------------------------------------------------------
      public override bool Delete(int id, int typeID)
      {
         // Only when the base class reports success is the scenario row soft-deleted here; child
         // scenarios are not touched by this method.
         if (base.Delete(id, typeID))
         {
            using (SQLiteCommand command = NewCommand(String.Format(
               CultureInfo.InvariantCulture,
               "UPDATE HMIScenario SET IsDeleted = {0} WHERE ScenarioID = {1};",
               SqliteLibrary.TrueKeyword, id)))
            {
               // Returns false rather than throwing when the HMIScenario row is missing, unlike
               // Add and Copy.
               return 1 == command.ExecuteNonQuery();
            }
         }

         return false;
      }

      //----------------------------------------------------------------------------------------------------------------
      public override bool Restore(int id, int typeID)
      {
         // Mirrors Delete: the base class must succeed before the IsDeleted flag is cleared again.
         if (base.Restore(id, typeID))
         {
            using (SQLiteCommand command = NewCommand(String.Format(
               CultureInfo.InvariantCulture,
               "UPDATE HMIScenario SET IsDeleted = {0} WHERE ScenarioID = {1};",
               SqliteLibrary.FalseKeyword, id)))
            {
               // True only if exactly one scenario row was un-flagged.
               return 1 == command.ExecuteNonQuery();
            }
         }

         return false;
      }

      //----------------------------------------------------------------------------------------------------------------
      public override void SetParentID(int elementID, int parentID)
      {
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenario SET ParentID = @ParentID WHERE ScenarioID = {0};",
            elementID)))
         {
            // A parent of 0 means root and is stored as NULL, which is the form BaseIDs and
            // ChildCount look for with IS NULL.
            AddParameter(command, "@ParentID", DbType.Int32, parentID == 0 ? DBNull.Value : parentID);

            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }

         // Moving a scenario to the root leaves its current alternative and calculation options
         // IDs unchanged.
         if (parentID != 0)
         {
            // Alternatives
            HmIDCollection altTypeIDs = DataConnection.AlternativeTypeDataBroker.AlternativeTypeIDs(DataConnection.ActiveDataSetTypeID);
            for (int i = 0; i < altTypeIDs.Count; i++)
            {
               // GetAlternativeID creates a missing row when the type exists, so the later
               // SetAlternativeID update has a row to change. SetAlternativeID throws if it
               // updates anything but one row.
               int altID = GetAlternativeID(elementID, altTypeIDs[i]);
               if (altID == 0) // don't overwrite an explicitly set alternative
               {
                  // Besides writing the parent's value, SetAlternativeID cascades to this
                  // scenario's non-local descendants and clears the alternative cache.
                  SetAlternativeID(elementID, altTypeIDs[i], GetAlternativeID(parentID, altTypeIDs[i]));
               }
            }

            // Calc options
            HmIDCollection numEngTypeIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
            for (int i = 0; i < numEngTypeIDs.Count; i++)
            {
               // Unlike GetAlternativeID, this read creates no row. If the row is absent it yields
               // 0, and SetCalculationOptionsID then updates no row and throws.
               int optionsID = GetCalculationOptionsID(elementID, numEngTypeIDs[i]);
               if (optionsID == 0) // don't overwrite explicitly set calculation options
               {
                  // SetCalculationOptionsID also cascades the inherited value to this scenario's
                  // non-local descendants.
                  SetCalculationOptionsID(elementID, numEngTypeIDs[i], GetCalculationOptionsID(parentID, numEngTypeIDs[i]));
               }
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public override int GetParentID(int elementID)
      {
         SQLiteCommand command;
         // The command is kept under its key. Parameters are declared only when CachedCommand
         // reports it newly created, and every call then sets their values.
         if (!CachedCommand("SqliteScenarioManagerDataBroker.GetParentID", "SELECT ParentID FROM HMIScenario WHERE ScenarioID = @ScenarioID;", out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
         }
         command.Parameters["@ScenarioID"].Value = elementID;

         // The second argument is the value used when ParentID is NULL, so a root scenario yields
         // 0, which callers treat as having no parent.
         return (int)SqliteLibrary.ExecuteNullableScalar(command, 0);
      }

      //----------------------------------------------------------------------------------------------------------------
      public override HmIDCollection BaseIDs(int domainDataSetID)
      {
         SQLiteCommand command;
         // Returns the non-deleted root scenarios, those with a NULL ParentID, of one domain data
         // set.
         if (!CachedCommand("SqliteScenarioManagerDataBroker.BaseIDs", "SELECT ScenarioID FROM HMIScenario WHERE ParentID IS NULL AND IsDeleted = @IsDeleted AND DomainDataSetID = @DomainDataSetID;", out command))
         {
            AddParameter(command, "@IsDeleted", DbType.Boolean, false);
            AddParameter(command, "@DomainDataSetID", DbType.Int32);
         }
         command.Parameters["@DomainDataSetID"].Value = domainDataSetID;
         // @IsDeleted is set to false on every call, not only when the cached command is first
         // built.
         command.Parameters["@IsDeleted"].Value = false;

         return SqliteLibrary.GetHmIDCollection(command);
      }

      //----------------------------------------------------------------------------------------------------------------
      public override int ChildCount(int elementID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.ChildCount",
            "SELECT Count(*) FROM HMIScenario WHERE (ParentID = @ParentID OR (@ParentID IS NULL AND ParentID IS NULL)) AND IsDeleted = @IsDeleted;",
            out command))
         {
            AddParameter(command, "@ParentID", DbType.Int32);
            AddParameter(command, "@IsDeleted", DbType.Boolean, false);
         }
         // 0 becomes NULL here, which the query matches with IS NULL, so passing 0 counts the root
         // scenarios.
         command.Parameters["@ParentID"].Value = elementID == 0 ? DBNull.Value : elementID;
         int? result = null;
         // A failed read is raised as an ArgumentException rather than returned as a count.
         if (!command.ExecuteInt32(ref result))
         {
            throw new ArgumentException();
         }

         return result.Value;
      }

      //----------------------------------------------------------------------------------------------------------------
      public int ActiveTimeStep(int scenarioID)
      {
         int result;
         // The first read for an unknown scenario stores 0 and returns it. The value is held only
         // in memory and is never written to the database.
         if (!activeTimeSteps.TryGetValue(scenarioID, out result))
         {
            result = 0;
            activeTimeSteps.Add(scenarioID, result);
         }

         return result;
      }

      //----------------------------------------------------------------------------------------------------------------
      public void ActiveTimeStep(int scenarioID, int newTimeStep)
      {
         // The indexer adds or overwrites, so no earlier read is needed.
         activeTimeSteps[scenarioID] = newTimeStep;
      }

      //----------------------------------------------------------------------------------------------------------------
      public int ActiveTimeIncrement(int scenarioID)
      {
         int result;
         // Unlike ActiveTimeStep, an unknown scenario is not added to the dictionary here.
         if (!activeTimeIncrements.TryGetValue(scenarioID, out result))
         {
            return Int32.MinValue; // to prevent an accidental 0-value and to be able to distinguish an error due to invalid key
         }

         return result;
      }

      //----------------------------------------------------------------------------------------------------------------
      public void ActiveTimeIncrement(int scenarioID, int newTimeIncrement)
      {
         // The indexer adds or overwrites the increment for this scenario.
         activeTimeIncrements[scenarioID] = newTimeIncrement;
      }

      //----------------------------------------------------------------------------------------------------------------
      public bool HasAlternativeID(int scenarioID, int alternativeTypeID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.HasAlternativeID", "SELECT 1 FROM HMIScenarioAlternative WHERE ScenarioID = @ScenarioID AND AlternativeTypeID = @AlternativeTypeID;", out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
            AddParameter(command, "@AlternativeTypeID", DbType.Int32);
         }
         command.Parameters["@ScenarioID"].Value = scenarioID;
         command.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

         int? result = null;
         // The boolean from ExecuteInt32 is returned, not the selected 1, so the answer is whether
         // the query produced a value, meaning whether the row exists.
         return command.ExecuteInt32(ref result);
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void InsertAlternativeID(int scenarioID, int alternativeTypeID, int alternativeID, bool isLocal)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.InsertAlternativeID", "INSERT INTO HMIScenarioAlternative (ScenarioID, AlternativeTypeID, AlternativeID, IsLocal) VALUES (@ScenarioID, @AlternativeTypeID, @AlternativeID, @IsLocal);", out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
            AddParameter(command, "@AlternativeTypeID", DbType.Int32);
            AddParameter(command, "@AlternativeID", DbType.Int32);
            AddParameter(command, "@IsLocal", DbType.Boolean);
         }
         command.Parameters["@ScenarioID"].Value = scenarioID;
         command.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;
         // An alternative ID of 0 is stored as NULL, and GetAlternativeID maps NULL back to 0.
         command.Parameters["@AlternativeID"].Value = alternativeID == 0 ? DBNull.Value : alternativeID;
         command.Parameters["@IsLocal"].Value = isLocal;

         // Anything but exactly one inserted row is raised as an ArgumentException.
         if (1 != command.ExecuteNonQuery())
         {
            throw new ArgumentException();
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual bool IsCalculationOptionsIDInitialized(int scenarioID, int numericalEngineTypeID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.IsCalculationOptionsIDInitialized",
            "SELECT 1 FROM HMIScenarioCalculationOptions WHERE ScenarioID = @ScenarioID AND NumericalEngineTypeID = @NumericalEngineTypeID;",
            out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
            AddParameter(command, "@NumericalEngineTypeID", DbType.Int32);
         }
         command.Parameters["@ScenarioID"].Value = scenarioID;
         command.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;

         int? result = null;
         // As in HasAlternativeID, the result reports only whether a row for this scenario and
         // engine type exists.
         return command.ExecuteInt32(ref result);
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void InsertCalculationOptionsID(int scenarioID, int numericalEngineTypeID, int calculationOptionsID, bool isLocal)
      {
         // Here 0 becomes the literal NULL, and isLocal is written with the library's true and
         // false keywords because the values are formatted into the SQL text.
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "INSERT INTO HMIScenarioCalculationOptions (ScenarioID, NumericalEngineTypeID, CalculationOptionsID, IsLocal) VALUES ({0}, {1}, {2}, {3});",
            scenarioID, numericalEngineTypeID, calculationOptionsID == 0 ? "NULL" : calculationOptionsID, isLocal ? SqliteLibrary.TrueKeyword : SqliteLibrary.FalseKeyword)))
         {
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void SetAlternativeID(int scenarioID, int alternativeTypeID, int alternativeID)
      {
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenarioAlternative SET AlternativeID = {0} WHERE ScenarioID = {1} AND AlternativeTypeID = {2};",
            alternativeID == 0 ? "NULL" : alternativeID.ToString(), scenarioID, alternativeTypeID)))
         {
            // The row must already exist, because an update that touches no row throws.
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }

         // UpdateChildAlternativeIDs calls back into SetAlternativeID for each non-local child, so
         // the new value travels down the tree until it reaches local children.
         UpdateChildAlternativeIDs(scenarioID, alternativeTypeID, alternativeID);
         // Called directly with null arguments to stop the timer and clear the whole alternative
         // cache, so later reads see the new values for this scenario and its descendants.
         HandleCacheTimerElapsed(this, null);
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual int GetAlternativeID(int scenarioID, int alternativeTypeID)
      {
         // The lock uses the same dictionary that HandleCacheTimerElapsed locks, since the timer's
         // Elapsed handler can run on another thread.
         lock (ScenarioAlternativeIDCache)
         {
            Dictionary<int, int> altIDs;
            // The cache has two levels: scenario ID maps to a dictionary from alternative type ID
            // to alternative ID.
            if (!ScenarioAlternativeIDCache.TryGetValue(scenarioID, out altIDs))
            {
               altIDs = new Dictionary<int, int>();
               ScenarioAlternativeIDCache.Add(scenarioID, altIDs);
            }
            int result;
            if (altIDs.Count == 0 || !altIDs.TryGetValue(alternativeTypeID, out result))
            {
               // Fetch the result.
               // SIDE EFFECT: make sure this ScenarioAlternative record exists.  No other place should write result records.

               int altID = 0;
               // With no row and a known alternative type, a local NULL row is inserted and the
               // result is 0 without a read. For example, a first call for scenario 5 and type 2
               // inserts that row and caches 0.
               if (!HasAlternativeID(scenarioID, alternativeTypeID) && DataConnection.AlternativeTypeDataBroker.Exists(alternativeTypeID))
               {
                  InsertAlternativeID(scenarioID, alternativeTypeID, 0, true);
               }
               else
               {
                  SQLiteCommand command;
                  if (!CachedCommand("SqliteScenarioManagerDataBroker.GetAlternativeID", "SELECT AlternativeID FROM HMIScenarioAlternative WHERE ScenarioID = @ScenarioID AND AlternativeTypeID = @AlternativeTypeID;", out command))
                  {
                     AddParameter(command, "@ScenarioID", DbType.Int32);
                     AddParameter(command, "@AlternativeTypeID", DbType.Int32);
                  }
                  command.Parameters["@ScenarioID"].Value = scenarioID;
                  command.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

                  int? alt = null;
                  // A failed read throws; a stored NULL comes back without a value and becomes 0
                  // below.
                  if (!command.ExecuteInt32(ref alt))
                  {
                     throw new ArgumentException();
                  }
                  altID = alt.HasValue ? alt.Value : 0;
               }

               result = altID;

               // Cache the result.

               altIDs.Add(alternativeTypeID, result);
               // The timer starts only on a miss while it is stopped, so cached entries last until
               // its next tick, at most 1500 ms after it was enabled.
               if (!ScenarioAlternativeIDCacheTimer.Enabled)
               {
                  ScenarioAlternativeIDCacheTimer.Enabled = true;
               }
            }
            return result;
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual bool GetIsAlternativeLocal(int scenarioID, int alternativeTypeID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.GetIsAlternativeLocal",
            "SELECT IsLocal FROM HMIScenarioAlternative WHERE ScenarioID = @ScenarioID AND AlternativeTypeID = @AlternativeTypeID;",
            out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
            AddParameter(command, "@AlternativeTypeID", DbType.Int32);
         }
         command.Parameters["@ScenarioID"].Value = scenarioID;
         command.Parameters["@AlternativeTypeID"].Value = alternativeTypeID;

         bool? result = null;
         // Unlike GetAlternativeID, this creates no missing row; a failed read throws.
         if (!command.ExecuteBoolean(ref result))
         {
            throw new ArgumentException();
         }

         return result.Value;
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual bool GetIsCalculationOptionsLocal(int scenarioID, int numericalEngineTypeID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.GetIsCalculationOptionsLocal",
            "SELECT IsLocal FROM HMIScenarioCalculationOptions WHERE ScenarioID = @ScenarioID AND NumericalEngineTypeID = @NumericalEngineTypeID;",
            out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
            AddParameter(command, "@NumericalEngineTypeID", DbType.Int32);
         }
         command.Parameters["@ScenarioID"].Value = scenarioID;
         command.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;

         bool? result = null;
         // A failed read for this scenario and engine type throws instead of defaulting to false.
         if (!command.ExecuteBoolean(ref result))
         {
            throw new ArgumentException();
         }

         return result.Value;
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void MakeAlternativeLocal(int scenarioID, int alternativeTypeID)
      {
         // Only the IsLocal flag changes; the stored alternative ID stays, and later parent
         // cascades skip this scenario and its subtree.
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenarioAlternative SET IsLocal = {0} WHERE ScenarioID = {1} AND AlternativeTypeID = {2};",
            SqliteLibrary.TrueKeyword, scenarioID, alternativeTypeID)))
         {
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void MakeCalculationOptionsLocal(int scenarioID, int numericalEngineTypeID)
      {
         // Sets only the flag, so later parent cascades stop at this scenario and do not reach its
         // subtree.
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenarioCalculationOptions SET IsLocal = {0} WHERE ScenarioID = {1} AND NumericalEngineTypeID = {2};",
            SqliteLibrary.TrueKeyword, scenarioID, numericalEngineTypeID)))
         {
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void MakeAlternativeInherited(int scenarioID, int alternativeTypeID)
      {
         // Set this element's ScenarioAlternative.IsLocal bit to false
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenarioAlternative SET IsLocal = {0} WHERE ScenarioID = {1} AND AlternativeTypeID = {2};",
            SqliteLibrary.FalseKeyword, scenarioID, alternativeTypeID)))
         {
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }

         // Set this element's ScenarioAlternative.AlternativeID; a root scenario has no parent to
         // inherit from, so its current value is kept.
         int parentID = GetParentID(scenarioID);
         if (parentID != 0)
         {
            int parentsAlternativeID = GetAlternativeID(parentID, alternativeTypeID);
            // SetAlternativeID also pushes the inherited value on to this scenario's non-local
            // children and clears the cache.
            SetAlternativeID(scenarioID, alternativeTypeID, parentsAlternativeID);
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void MakeCalculationOptionsInherited(int scenarioID, int numericalEngineTypeID)
      {
         // Set this element's ScenarioCalculationOptions.IsLocal bit to false
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenarioCalculationOptions SET IsLocal = {0} WHERE ScenarioID = {1} AND NumericalEngineTypeID = {2};",
            SqliteLibrary.FalseKeyword, scenarioID, numericalEngineTypeID)))
         {
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }

         // Set this element's ScenarioCalculationOptions.CalculationOptionsID; a root scenario has
         // no parent to inherit from, so its current value is kept.
         int parentID = GetParentID(scenarioID);
         if (parentID != 0)
         {
            int parentsOptionsID = GetCalculationOptionsID(parentID, numericalEngineTypeID);
            // SetCalculationOptionsID also cascades the inherited value to this scenario's
            // non-local children.
            SetCalculationOptionsID(scenarioID, numericalEngineTypeID, parentsOptionsID);
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual int GetCalculationOptionsID(int scenarioID, int numericalEngineTypeID)
      {
         SQLiteCommand command;
         if (!CachedCommand("SqliteScenarioManagerDataBroker.GetCalculationOptionsID",
            "SELECT CalculationOptionsID FROM HMIScenarioCalculationOptions WHERE ScenarioID = @ScenarioID AND NumericalEngineTypeID = @NumericalEngineTypeID;", out command))
         {
            AddParameter(command, "@ScenarioID", DbType.Int32);
            AddParameter(command, "@NumericalEngineTypeID", DbType.Int32);
         }
         command.Parameters["@ScenarioID"].Value = scenarioID;
         command.Parameters["@NumericalEngineTypeID"].Value = numericalEngineTypeID;

         // No row and a NULL value both give 0. The read is neither cached nor creates a row.
         return (int)SqliteLibrary.ExecuteNullableScalar(command, 0);
      }

      //----------------------------------------------------------------------------------------------------------------
      public virtual void SetCalculationOptionsID(int scenarioID, int numericalEngineTypeID, int calculationOptionsID)
      {
         // A 0 is written as the library's NULL keyword; the row must exist, or the update affects
         // no row and throws.
         using (SQLiteCommand command = NewCommand(String.Format(
            CultureInfo.InvariantCulture,
            "UPDATE HMIScenarioCalculationOptions SET CalculationOptionsID = {0} WHERE ScenarioID = {1} AND NumericalEngineTypeID = {2};",
            calculationOptionsID == 0 ? SqliteLibrary.NullKeyword : calculationOptionsID, scenarioID, numericalEngineTypeID)))
         {
            if (1 != command.ExecuteNonQuery())
            {
               throw new ArgumentException();
            }
         }
         // Runs after the update, so each non-local child receives the same value as this
         // scenario.
         UpdateChildCalculationOptionsIDs(scenarioID, numericalEngineTypeID, calculationOptionsID);
      }

      //----------------------------------------------------------------------------------------------------------------
      public string GetActiveNumericalEngineTypeName(int scenarioID, string resultRecordTypeName)
      {
         Dictionary<string, string> engineNamesForScenario;
         // The engine chosen per result record type name is cached per scenario in memory without
         // locking, and it is never cleared by the alternative cache timer.
         if (!ActiveNumericalEngineTypeNames.TryGetValue(scenarioID, out engineNamesForScenario))
         {
            engineNamesForScenario = new Dictionary<string, string>();
            ActiveNumericalEngineTypeNames.Add(scenarioID, engineNamesForScenario);
         }

         string result = null;
         // On a miss the choice is resolved and then stored through
         // SetActiveNumericalEngineTypeName.
         if (engineNamesForScenario.Count == 0 || !engineNamesForScenario.TryGetValue(resultRecordTypeName, out result))
         {
            // Translates the result type name to its ID; the same name is looked up again in
            // SetActiveNumericalEngineTypeName.
            int resultRecordTypeID = DataConnection.ResultRecordTypeDataBroker.GetId(resultRecordTypeName);
            // check default mapping
            string defaultEngineName = DataConnection.DomainDataSetTypeDataBroker.GetMainNumericalEngineTypeName(DataConnection.ActiveDataSetTypeID);
            // The main engine of the active data set type is preferred, but only if its supported
            // result types include this one.
            if (!String.IsNullOrEmpty(defaultEngineName))
            {
               int defaultEngineTypeID = DataConnection.NumericalEngineTypeDataBroker.GetId(defaultEngineName);
               // IndexOf above -1 is a membership test on the engine's supported result type IDs.
               bool defaultSupportsResults = DataConnection.NumericalEngineTypeDataBroker.SupportedResultRecordTypeIDs(defaultEngineTypeID).IndexOf(resultRecordTypeID) > -1;
               if (defaultSupportsResults)
               {
                  result = defaultEngineName;
               }
            }
            // check others
            if (String.IsNullOrEmpty(result))
            {
               // Otherwise the first engine that supports the result type is chosen. If none
               // supports it, the first of all engine types is taken, so an empty engine list
               // would make the indexer fail.
               HmIDCollection engineIDs = DataConnection.ResultRecordTypeDataBroker.SupportedNumericalEngineTypeIDs(resultRecordTypeID);
               if (engineIDs.Count == 0)
               {
                  // result couldn't be stored by any type -- just return any engine
                  engineIDs = DataConnection.NumericalEngineTypeDataBroker.NumericalEngineTypeIDs();
               }

               // just return the first one
               result = DataConnection.NumericalEngineTypeDataBroker.GetName(engineIDs[0]);
            }

            // Storing the choice means a later call for the same scenario and result type returns
            // it without any broker lookups.
            SetActiveNumericalEngineTypeName(scenarioID, resultRecordTypeName, result);
         }

         return result;
      }

      //----------------------------------------------------------------------------------------------------------------
      public void SetActiveNumericalEngineTypeName(int scenarioID, string resultRecordTypeName, string numericalEngineTypeName)
      {
         DataConnection.ResultRecordTypeDataBroker.GetId(resultRecordTypeName); // ensure valid result type + potentially throws invalid param

         Dictionary<string, string> engineNamesForScenario;
         if (!ActiveNumericalEngineTypeNames.TryGetValue(scenarioID, out engineNamesForScenario))
         {
            engineNamesForScenario = new Dictionary<string, string>();
            ActiveNumericalEngineTypeNames.Add(scenarioID, engineNamesForScenario);
         }
         // Overwrites any earlier choice for this scenario and result type name.
         engineNamesForScenario[resultRecordTypeName] = numericalEngineTypeName;
      }

      #endregion // Public Methods

      #region Public Properties

      //----------------------------------------------------------------------------------------------------------------
      protected override ModelingElementType ModelingElementTypeImpl
      {
         // Identifies the elements this broker manages as scenarios.
         get { return Syrofen.Domain.ModelingElementType.Scenario; }
      }

      //----------------------------------------------------------------------------------------------------------------
      protected override string MainModelingElementTypeTableName
      {
         // Names HMIScenario as this broker's main table.
         get { return "HMIScenario"; }
      }

      //----------------------------------------------------------------------------------------------------------------
      protected override HmIDCollection ChildIDs(int elementID, bool markedAsDeletedOnly)
      {
         SQLiteCommand command;
         // With markedAsDeletedOnly true only soft-deleted children are returned, otherwise only
         // live ones. Roots store a NULL ParentID, so passing 0 matches no rows.
         if (!CachedCommand("SqliteScenarioManagerDataBroker.ChildIDs",
            "SELECT ScenarioID FROM HMIScenario WHERE ParentID = @ParentID AND IsDeleted = @IsDeleted;",
            out command))
         {
            AddParameter(command, "@ParentID", DbType.Int32);
            AddParameter(command, "@IsDeleted", DbType.Boolean);
         }
         command.Parameters["@ParentID"].Value = elementID;
         command.Parameters["@IsDeleted"].Value = markedAsDeletedOnly;

         return SqliteLibrary.GetHmIDCollection(command);
      }

      //----------------------------------------------------------------------------------------------------------------
      /// <summary>
      /// Updates all children's alternative IDs to the parent's alternative ID unless the child
      /// as a local value. Recurses into child alternatives.  Only updates alternatives for
      /// the given alternative typeID.
      /// </summary>
      //----------------------------------------------------------------------------------------------------------------
      private void UpdateChildAlternativeIDs(int scenarioID, int alternativeTypeID, int alternativeID)
      {
         // Recursion happens through SetAlternativeID, which calls back into this method for each
         // child it updates.
         HmIDCollection childIDs = ChildIDs(scenarioID);
         for (int i = 0; i < childIDs.Count; i++)
         {
            int childID = childIDs[i];
            if (!HasAlternativeID(childID, alternativeTypeID))
            {
               // A missing child row is first created as inherited, carrying the parent's value.
               InsertAlternativeID(childID, alternativeTypeID, alternativeID, false);
            }

            // A row just inserted is non-local, so SetAlternativeID is still called on it; that
            // writes the same value again and carries it on to the grandchildren.
            if (!GetIsAlternativeLocal(childID, alternativeTypeID))
            {
               SetAlternativeID(childID, alternativeTypeID, alternativeID);
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      private void UpdateChildCalculationOptionsIDs(int scenarioID, int numericalEngineTypeID, int calculationOptionsID)
      {
         HmIDCollection childIDs = ChildIDs(scenarioID);

         for (int i = 0; i < childIDs.Count; i++)
         {
            int childID = childIDs[i];

            // There is no row creation here, so a child without a calculation options row makes
            // GetIsCalculationOptionsLocal throw.
            if (!GetIsCalculationOptionsLocal(childID, numericalEngineTypeID))
            {
               // Local children keep their value, and their subtrees are not visited.
               SetCalculationOptionsID(childID, numericalEngineTypeID, calculationOptionsID);

               //recursive call to set this element's children's ids.
               UpdateChildCalculationOptionsIDs(childID, numericalEngineTypeID, calculationOptionsID);
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      private void HandleCacheTimerElapsed(object sender, ElapsedEventArgs e)
      {
         // Disabling first makes the timer fire once per enable, since GetAlternativeID re-enables
         // it only on the next cache miss.
         ScenarioAlternativeIDCacheTimer.Enabled = false; // disable timer
         // The field is checked directly so that clearing does not create an empty cache through
         // the property.
         if (scenarioAlternativeIDCache != null)
         {
            lock (scenarioAlternativeIDCache)
            {
               // Every scenario's entries are dropped, so the next reads go back to the database.
               scenarioAlternativeIDCache.Clear(); // reset cache
            }
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      private Dictionary<int, Dictionary<string, string>> ActiveNumericalEngineTypeNames
      {
         get
         {
            // Created on first use; both GetActiveNumericalEngineTypeName and
            // SetActiveNumericalEngineTypeName go through this property.
            if (activeNumericalEngineTypeNames == null)
            {
               activeNumericalEngineTypeNames = new Dictionary<int, Dictionary<string, string>>();
            }

            return activeNumericalEngineTypeNames;
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      private System.Timers.Timer ScenarioAlternativeIDCacheTimer
      {
         get
         {
            // Created once with the 1500 ms interval, and the handler is attached only at
            // creation, so it is never subscribed twice.
            if (timer == null)
            {
               timer = new System.Timers.Timer(CacheTimerInterval);
               timer.Elapsed += new ElapsedEventHandler(HandleCacheTimerElapsed);
            }

            return timer;
         }
      }

      //----------------------------------------------------------------------------------------------------------------
      private Dictionary<int, Dictionary<int, int>> ScenarioAlternativeIDCache // CacheByKey
      {
         get
         {
            // Created on first use from within GetAlternativeID's lock.
            if (scenarioAlternativeIDCache == null)
            {
               scenarioAlternativeIDCache = new Dictionary<int, Dictionary<int, int>>();
            }

            return scenarioAlternativeIDCache;
         }
      }

      #endregion // Public Properties

      #region Non-public Properties

      /// <summary>
      /// Scenario ID to a map from result record type name to engine type name.
      /// </summary>
      private Dictionary<int, Dictionary<string, string>> activeNumericalEngineTypeNames;
      /// <summary>
      /// Scenario ID to a map from alternative type ID to alternative ID; null until first read.
      /// </summary>
      private Dictionary<int, Dictionary<int, int>> scenarioAlternativeIDCache;
      private System.Timers.Timer timer;
      /// <summary>
      /// Milliseconds before the alternative cache is cleared after the timer starts.
      /// </summary>
      private const double CacheTimerInterval = 1500;
      /// <summary>
      /// Per-scenario state held only in memory; a missing scenario reads as time step 0, or
      /// Int32.MinValue for the time increment.
      /// </summary>
      private Dictionary<int, int> activeTimeSteps = new Dictionary<int, int>();
      private Dictionary<int, int> activeTimeIncrements = new Dictionary<int, int>();

      #endregion
   }
}
