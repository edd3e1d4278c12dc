/*
 * Keeps the data set for customer meters; the constructor calls InitializeFields before any other
 * member is used, and Dispose only suppresses finalization.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class CustomerMeterDataBroker
   {
      private IDomainDataSet dataSet;
      #region Element managers
      private IDomainElementManager customerMeterManager;
      #endregion
      #region Fields
      private IField referencePipeField;
      private System.Collections.IDictionary meterIdReferencePipeIdDic;
      private System.Collections.IDictionary pipeHasCustomerMeterDic;
      #endregion

      public CustomerMeterDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         InitializeFields();
      }


      /// <summary>
      /// Releases nothing itself; it only tells the runtime not to finalize this object.
      /// </summary>
      public void Dispose()
      {
         GC.SuppressFinalize(this);
      }
    }
}
