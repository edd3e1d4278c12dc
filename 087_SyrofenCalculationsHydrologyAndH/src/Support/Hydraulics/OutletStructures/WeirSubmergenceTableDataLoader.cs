/*
 * Builds a WeirSubmergenceTable element for the solver from the rows of the WeirSubmergence
 * support element. Each row's HwTwRatio and QMultiplier are copied in list order, and a warning is
 * raised when fewer than three rows exist.
 */
namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures
{
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
	using Syrofen.Calculations.Support;
	using Syrofen.Domain;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;

	internal class WeirSubmergenceTableDataLoader : HHDomainElementLoaderBase
	{
		public WeirSubmergenceTableDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		/// <summary>
		/// args is not read; the ID and Label come from the base loader.
		/// </summary>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			var weirSubmergenceTable = new WeirSubmergenceTable(OwnerID, ID);
			weirSubmergenceTable.Label = Label;

			// Get the list manager associated with the selected WeirSubmergenceTable supportelement.
			var supportElement = GetSupportElementValue("WeirSubmergence", "WeirSubmergenceTable", ID);
			var wstListManager = supportElement as ICollectionFieldListManager;

			// Get the field values for the related collection elements.
			var hwtwField = wstListManager.Field("WeirSubmergenceTable_HwTwRatio") as IUnitizedField;
			var flowMultField = wstListManager.Field("WeirSubmergenceTable_QMultiplier") as IUnitizedField;

			int totalRecords = wstListManager.Count;

			// Rows keep their list order, and an empty list produces an empty table.
			for (int counter = 0; counter < totalRecords; counter++)
			{
				//add each hwtw/flowmult record to the hydraulic structure

				double hwtw = hwtwField.GetDoubleValue(counter);
				double weirFlowMult = flowMultField.GetDoubleValue(counter);

				weirSubmergenceTable.Add(hwtw, weirFlowMult);
			}

			// A short table is still returned and only flagged; with 2 rows, warning 112 is added
			// with 3 and the lower-case table name as its message arguments.
			if(totalRecords < 3)
			{
				//need to add a notification since at least 3 records are required
				this.AddUserNotification(112,
										 NotificationLevel.Warning,
										 "TableNoItemsTable",
										 "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID,
										 new object[] { 3, TextManager.Current["WeirSubmergenceTable"].ToLower() },
										 new[] { Unit.None, Unit.None }, new string[2], -1);
			}

			return weirSubmergenceTable;
		}

		/// <summary>
		/// Nothing is checked here, so the row-count warning raised while reading is the only
		/// validation.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
		}
	}
}
