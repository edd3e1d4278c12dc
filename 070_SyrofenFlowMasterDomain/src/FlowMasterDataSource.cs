/*
 * Provides the FlowMaster data source on a SQLite connection. It builds data set types for known
 * ids and reaches the project's FlowMaster data set by a fixed name. That data set is looked up
 * the first time FlowMasterDomainDataSet is read, and is then cached together with its id. When a
 * schema version is verified, the data set type id is probed in the SQLite table named for that
 * type, and a row may be inserted depending on how the probe ends.
 */
using System;
using System.Data;
using System.Data.Common;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;

namespace Syrofen.FlowMaster.Domain
{
   public class FlowMasterDataSource : GenericDataSource 
   {
      //--------------------------------------------------------------------------------------

      public FlowMasterDataSource() 
      {
         // The connection type is set to SQLite at construction, before any data set is opened.
         SetConnectionProperty(ConnectionProperty.ConnectionType,ConnectionType.Sqlite);
      }

      //---------------------------------------------------------------------------

      public override IDomainDataSetType DomainDataSetType(int id)
      {
         return GetDataSetType(id);
      }


      //---------------------------------------------------------------------------------------
      #region Overrides

      public FlowMasterDomainDataSet FlowMasterDomainDataSet
      {
         get
         {
            // A value of -1 means no lookup has succeeded yet; after the first success, the cached
            // data set is returned without searching by name again. If "VegasDataSet" is absent, a
            // localized InvalidOperationException is thrown, the id stays at -1, and the next read
            // tries again.
            if(m_datasetid == -1)
            {
               m_currentdataset = GetDataSetByName("VegasDataSet");

               if (m_currentdataset == null)
                  throw new InvalidOperationException(TextManager.Current["fmDataSetNotFound"]);

               m_datasetid = m_currentdataset.Id;
            }
            // The cast throws InvalidCastException if the stored data set is of another type.
            return (FlowMasterDomainDataSet)m_currentdataset;
         }
      }

      protected override IDomainDataSetManager NewDomainDataSetManager()
      {
         // Data sets are managed by FlowMasterDomainDataSetManager, which works through the
         // connection's data set broker and this data source.
         return new FlowMasterDomainDataSetManager(DataConnection.DomainDataSetDataBroker, this);
      }

      /// <summary>
      /// A new data set type (the "VegasDataSet" of a new project store) gets the folder and
      /// worksheet types that FlowMasterDomainDataSet manages.
      /// </summary>
      protected override void AddStandardTypesImpl(IDomainDataSetType domainDataSetType)
      {
         // The base standard types are added first, and then FlowMasterSchema adds the FlowMaster
         // support element types to the same data set type.
         base.AddStandardTypesImpl(domainDataSetType);
         FlowMasterSchema.AddSupportElementTypes(domainDataSetType);
      }

      //-----------------------------------------------------------------------

      protected override  void  OnSchemaVersionVerified(IDomainDataSetType domainDataSetType)
      {
         base.OnSchemaVersionVerified(domainDataSetType);
         // Only SQLite connections take part; with any other connection, only the base
         // verification runs.
         if (GetDataConnection() is ISqliteDataConnection)
         {
            SQLiteConnection libConn = ((ISqliteDataConnection)this.GetDataConnection()).Connection;
            if (libConn != null) //Can be null during an update project where no sqlite connection is defined.
            {
               string tableName = this.DataConnection.DomainDataSetTypeDataBroker.GetName(domainDataSetType.Id);
               if (SqliteLibrary.TableExists(libConn, tableName))
               {
                  bool found = false;
                  // The table name is wrapped in backticks with each inner backtick doubled,
                  // following SQLite identifier quoting: a name a`b becomes `a``b`. The id itself
                  // is always passed as a parameter.
                  string quotedTableName = "`" + tableName.Replace("`", "``") + "`";

                  using (SQLiteCommand cmd = new SQLiteCommand(string.Format("SELECT DomainDataSetID FROM {0} WHERE DomainDataSetID = @DomainDataSetID", quotedTableName), libConn))
                  {
                     cmd.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32, domainDataSetType.Id));

                     // found is set only when ExecuteNullableScalar throws ArgumentException. Any
                     // other outcome of the probe leaves it false, and then no row is inserted.
                     try
                     {
                        SqliteLibrary.ExecuteNullableScalar(cmd);
                     }
                     catch (ArgumentException)
                     {
                        found = true;
                     }
                  }

                  if (found)
                  {
                     using (SQLiteCommand cmd = new SQLiteCommand(String.Format("INSERT INTO {0} (DomainDataSetID) VALUES (@DomainDataSetID);", quotedTableName), libConn))
                     {
                        cmd.Parameters.Add(new SQLiteParameter("@DomainDataSetID", DbType.Int32, domainDataSetType.Id));

                        // Only a constraint violation from the insert is caught, which ends the
                        // method quietly; any other SQLite error from the insert propagates to the
                        // caller.
                        try
                        {
                           cmd.ExecuteNonQuery();
                        }
                        catch (SQLiteConstraintViolationException)
                        {
                           // Ignore Constraint Violation.
                           return;
                        }

                     }
                  }

               }
            }
         }
      }


      #endregion

      //---------------------------------------------------------------------------
      #region Private
      private IDomainDataSetType GetDataSetType(int aintID)
      {
         // Builds a data set type only for an id the type broker reports as existing; an unknown
         // id gives null, which DomainDataSetType returns unchanged.
         if (DataConnection.DomainDataSetTypeDataBroker.Exists(aintID)) 
         {
            return NewDomainDataSetType(aintID);
         }
         return null;
      }

      /// <summary>
      /// This is the cache behind FlowMasterDomainDataSet. It is set together with m_datasetid on
      /// the first successful lookup and is not cleared anywhere in this class.
      /// </summary>
      private IDomainDataSet  m_currentdataset;
      private int m_datasetid = -1;
      #endregion
   }
}
