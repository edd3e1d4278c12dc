/*
 * Connects the Garvivik product to a stored model. It builds the data connection and the dataset
 * manager, finds and checks the product's dataset on first read once the source is open, and sets
 * the schema version rules for updating older files. The manager creates GarvivikDomainDataSet
 * instances, which is the type the DynamicDomainDataSet getter casts to. The dataset id field
 * records whether the lookup has happened, and Dispose clears it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Support.Support;
using Syrofen.DataObjects.Dynamic.Dao;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   public class GarvivikDataSource : DynamicDataSource
   {
      /// <summary>
      /// Minus one means no dataset has been looked up yet. Once it holds the found dataset's Id,
      /// later reads of DynamicDomainDataSet skip the lookup.
      /// </summary>
      private int m_datasetid = -1;

      public GarvivikDataSource()
      {
      }

      // IDataSource Methods
      public override void UpdateAllCachedMinorlosses()
      { }

      // Properties

      public override string ExpectedDomainDataSetTypeName
      {
         get { return "GarvivikDataSet"; }
      }

      public override DynamicDomainDataSet DynamicDomainDataSet
      {
         get
         {
            // The lookup runs only on a read while the source is open and the id is still unset.
            // When the source is closed, the getter returns null and leaves the cached id alone.
            if (m_datasetid == -1 && DatasourceOpen)
            {
               CurrentDataSet = (DynamicDomainDataSet)GetDataSetByName(ExpectedDomainDataSetTypeName);
               // When no dataset has the expected type name, an exception naming the product label
               // is thrown instead of returning null.
               if (CurrentDataSet == null)
                  throw new InvalidDataSetException(TextManager.Current["InvalidDataSet", ProductLabel]);
               // Recording the id here marks the lookup as done for every later read.
               m_datasetid = ((IDomainDataSet)CurrentDataSet).Id;
               VerifyInitializedDataSet(CurrentDataSet, "CivilStormDynamicEngine");
            } 
            else if (!DatasourceOpen)
            {
               return null;
            }

            // The cast expects a GarvivikDomainDataSet, which is the type
            // GarvivikDomainDataSetManager creates.
            return (GarvivikDomainDataSet)CurrentDataSet;
         }
      }

      //
      // Methods
      //

      protected override void Dispose (bool disposing)
      {
         // Resetting the id makes the first read after reopening look up and verify the dataset
         // again.
         m_datasetid = -1;
         base.Dispose (disposing);
      }

      protected override IDataConnection NewDataConnection()
      {
         ConnectionType connectionType = (ConnectionType)GetConnectionProperty(ConnectionProperty.ConnectionType);

         // Only Jet4pt0 connections get the DAO connection filled with file name, database
         // password and workspace credentials. Every other connection type falls back to the base
         // implementation.
         if (connectionType == ConnectionType.Jet4pt0)
         {
            DaoGarvivikDataConnection newDataConnection = new DaoGarvivikDataConnection();
            newDataConnection.FileName = (string)GetConnectionProperty(ConnectionProperty.FileName);
            newDataConnection.DatabasePassword = (string)GetConnectionProperty(ConnectionProperty.DatabasePassword);
            newDataConnection.DaoWorkspaceUserName = (string)GetConnectionProperty(ConnectionProperty.JetWorkspaceUserName);
            newDataConnection.DaoWorkspacePassword = (string)GetConnectionProperty(ConnectionProperty.JetWorkspacePassword);

            return newDataConnection;
         }

         return base.NewDataConnection();
      }

      protected override IDomainDataSetManager NewDomainDataSetManager()
      {
         return new GarvivikDomainDataSetManager(DataConnection.DomainDataSetDataBroker, this);
      }

      protected override bool IsVersionTooOldToUpdateFrom(Version schemaVersion)
      {
         return schemaVersion <= new Version(1, 1, 31, 0);
      }

      protected override bool WillPerformNanjingSchemaUpdate(string expectedDataSetTypeName, Version preUpdatedSchemaVersion)
      {
         return preUpdatedSchemaVersion < new Version(2, 4, 0, 90);
      }

      protected override string ProductSchemaResourceName
      {
         get { return "Syrofen.Domain.ModelingObjects.Dynamic.GarvivikSchema.txt"; }
      }

      /// <summary>
      /// The version from which a model of this product takes no Nanjing update.
      /// </summary>
      protected override Version NewModelSchemaVersion
      {
         get { return new Version(2, 4, 0, 90); }
      }

      protected override string ProductLabel
      {
         get { return TextManager.Current["garvivik"]; }
      }

      /// <summary>
      /// The build of 501 was prior to the introduction of this method
      /// so this method will only be called when opening at 502 and earlier.
      /// </summary>
      void UpdateRenameSupplyNodeToSuctionElementBuild502(IDomainDataSetType domainDataSetType)
      {
         // When FieldType yields null, nothing is renamed. Otherwise the field is renamed to
         // Physical_SuctionElementID through its updatable interface.
         IFieldType stationField = domainDataSetType.AlternativeType("Physical").FieldType("Physical_SupplyNode");
         if (stationField != null)
         {
            ((IElementTypeUpdatable)stationField).SetName("Physical_SuctionElementID");
         }
      }
   }
}
