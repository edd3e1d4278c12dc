/*
 * Edits node demand data: each delete method reads a node's collection field as a list manager,
 * empties it and writes it back, while the collection, count and customer-meter lookup fields are
 * prepared by InitializeFields from the constructor.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class NodeDataBroker
	{
		internal IDomainElementManager nodeManager;
		internal IDomainDataSet dataSet;
		private IField demandCollectionField;
		private IField demandCollectionCountField;
		private IField unitDemandLoadCollectionField;
		private IField unitDemandLoadCollectionCountField;
		private System.Collections.IDictionary customerUnitDemandCounts;
		private System.Collections.IDictionary customerUnitDemandIDs;
		private System.Collections.IDictionary customerBaseFlows;
		private System.Collections.IDictionary junctionToCustomerMeterMap;

		public NodeDataBroker(IDomainDataSet dataSet)
		{
			this.dataSet = dataSet;
			InitializeFields();
		}


		/// <summary>
		/// The cleared list manager is written back through the edit field so the record holds the
		/// emptied collection.
		/// </summary>
		public void DeleteDemand(int id)
		{
			ICollectionFieldListManager ListMan = (ICollectionFieldListManager)this.demandCollectionField.GetValue(id);
			ListMan.Clear();
			((IEditField)this.demandCollectionField).SetValue(id, ListMan);
		}

		/// <summary>
		/// Same read, clear and write-back sequence as DeleteDemand, applied to the unit demand
		/// load collection.
		/// </summary>
		public void DeleteUnitDemand(int id)
		{
			ICollectionFieldListManager ListMan = (ICollectionFieldListManager)this.unitDemandLoadCollectionField.GetValue(id);
			ListMan.Clear();
			((IEditField)this.unitDemandLoadCollectionField).SetValue(id, ListMan);
		}
	}
}
