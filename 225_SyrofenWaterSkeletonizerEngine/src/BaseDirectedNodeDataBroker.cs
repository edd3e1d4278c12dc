/*
 * Holds the data set and writes a directed node's downstream link through an edit field that the
 * constructor prepares by calling InitializeFields.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
   public partial class BaseDirectedNodeDataBroker
   {
      private IDomainDataSet dataSet;
      // Element managers
      private IDomainElementManager directedNodeManager;
      // Fields
      private IField downstreamLinkField;

      public BaseDirectedNodeDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         InitializeFields();
      }

      /// <summary>
      /// Stores pipeId as the downstream link value of the record nodeId.
      /// </summary>
      public void SetDirectedNodeDownStreamLinkId(int nodeId, int pipeId)
      {
         ((IEditField)this.downstreamLinkField).SetValue(nodeId, pipeId);
      }

      public void Dispose()
      {
         GC.SuppressFinalize(this);
      }
   }
}
