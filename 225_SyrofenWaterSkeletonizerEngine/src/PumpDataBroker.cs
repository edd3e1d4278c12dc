/*
 * Binds the data set's standard pump and variable speed pump battery managers and, for each, the
 * topology field holding the downstream link ID; both fields use the same field and source names
 * on different managers.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public class PumpDataBroker
   {
      IDomainDataSet dataSet;
      IDomainElementManager pumpManager;
      IDomainElementManager pumpBatteryManager;
      IField pumpDownstreamLinkField;
      IField pumpBatteryDownstreamLinkField;
      System.Collections.IDictionary pumpDownstreamPipeIdDic;
      System.Collections.IDictionary pumpBatteryDownstreamPipeIdDic;

      public PumpDataBroker(IDomainDataSet dataSet)
      {
         this.dataSet = dataSet;
         InitializeFields();
      }

      /// <summary>
      /// Runs from the constructor, so the managers and fields are set before any other member
      /// reads them.
      /// </summary>
      private void InitializeFields()
      {
         pumpManager = dataSet.DomainElementManager("StandardPump");
		   pumpBatteryManager = dataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager);
         this.pumpDownstreamLinkField = pumpManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
         this.pumpBatteryDownstreamLinkField = pumpBatteryManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology");
      }
   }
}
