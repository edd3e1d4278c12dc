/*
 * Checks and deletes TCV records using the TCV element manager resolved by InitializeFields in the
 * constructor.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
   public class TCVDataBroker
   {
		IDomainDataSet dataSet;
		IDomainElementManager TCVManager;
		IField valveSettingField;

		public TCVDataBroker(IDomainDataSet dataSet)
		{
			this.dataSet = dataSet;
			InitializeFields();
		}

		/// <summary>
		/// True only when the data set reports the ID's element type as the TCV manager's type, so
		/// IDs of other element types give false.
		/// </summary>
		public bool ContainsTCV(int id)
		{
			return this.dataSet.DomainElementTypeID(id) == this.TCVManager.DomainElementType().Id;
		}

		public void DeleteTCV(int id)
		{
			IListManager listMan = TCVManager;
			listMan.Delete(id);
		}

		private void InitializeFields()
		{
			this.TCVManager = dataSet.DomainElementManager("TCV");
			this.valveSettingField = TCVManager.DomainElementField("ValveSetting", "InitialSettings");
		}
	}
}
