/*
 * Manages isolation valve records: it writes edits through edit fields and mirrors reference-pipe
 * changes in two in-memory dictionaries, one from valve to its pipe and one marking pipes that
 * carry a valve. The constructor calls InitializeFields before any other member is used.
 * CreateNode and AttachIsolationValveToNewPipe both update the valve-to-pipe dictionary, keeping
 * it aligned with the stored records.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
   public partial class IsolationValveDataBroker
   {
      private IDomainDataSet dataSet;
      #region Element managers
      private IDomainElementManager isolationValveManager;
      #endregion
      #region Fields
      private IField referencePipeField;
      private IGeometryReferenceNodeField referenceGeometryField;
      private System.Collections.IDictionary valveIdReferencePipeIdDic;
      private System.Collections.IDictionary pipeHasIsolationValveDic;
      private IGeometryPointField geometryField;
      private IHmIDToObjectDictionary pointMap;
      private IField noteField;
      private IField labelField;
      private IField isActiveField;
      private IField minorLossField;
      private IField initialSettingsField;
      #endregion

      public IsolationValveDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         InitializeFields();
      }

      /// <summary>
      /// Reads the cached point map rather than the geometry field.
      /// </summary>
      internal object GetIsolationValveGeometryPoints(int id)
      {
         return this.pointMap[id];
      }

      /// <summary>
      /// Writes the stored reference first, then updates both caches so later lookups see the new
      /// pipe; skipping either cache update would leave it disagreeing with the record.
      /// </summary>
      internal void AttachIsolationValveToNewPipe(int newPipeId, int isolationValveID)
      {
         ((IEditField)this.referencePipeField).SetValue(isolationValveID, newPipeId);
         this.pipeHasIsolationValveDic[newPipeId] = true;
         this.valveIdReferencePipeIdDic[isolationValveID] = newPipeId;
      }

      internal void SetNotes(int id, string notes)
      {
         ((IEditField)this.noteField).SetValue(id, notes);
      }

      internal void SetLabel(int id, string label)
      {
         ((IEditField)this.labelField).SetValue(id, label);
      }

      internal void SetMinorLoss(int isolationValveID, double minorLossCoefficient)
      {
         ((IEditField)this.minorLossField).SetValue(isolationValveID, minorLossCoefficient);
      }

      internal void SetInitialSettings(int isolationValveID, int initialSettings)
      {
         ((IEditField)this.initialSettingsField).SetValue(isolationValveID, initialSettings);
      }

      internal void SetIsActive(int isolationValveID, bool isActive)
      {
         ((IEditField)this.isActiveField).SetValue(isolationValveID, isActive);
      }

      /// <summary>
      /// Adds the record and registers it in the valve-to-pipe cache with a null pipe, so the key
      /// exists before any pipe is attached.
      /// </summary>
      internal int CreateNode()
      {
         int newID = isolationValveManager.Add();
       

         this.valveIdReferencePipeIdDic[newID] = null; // when a record is created, initialize the reference value
         return newID;
      }

      public void Dispose()
      {
         GC.SuppressFinalize(this);
      }
   }
}
