namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support.Hydraulics.OutletStructures
{
	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
	using Syrofen.Calculations.Support;
	using Syrofen.Domain;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;

	using Support.Common;

	/// <summary>
	/// Data loader for the hydraulic structure that uses the WeirDepthCoefficientTable support element.
	/// </summary>
	public class WeirDepthCoefficientDataLoader : HHDomainElementLoaderBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WeirDepthCoefficientDataLoader"/> class.
		/// </summary>
		/// <param name="ownerId">Owner Element ID.</param>
		/// <param name="id">Structure Element ID.</param>
		/// <param name="domainDataSet">The HmDomain Dataset.</param>
		/// <param name="engineInput">Engine input object.</param>
		/// <param name="dataLoaderCache">Data loader cache object.</param>
		public WeirDepthCoefficientDataLoader(
			int ownerId,
			int id,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) { }

		#endregion Constructors

		#region IDataLoader Members

		/// <summary>
		/// Gets a structure by querying objects of the <see cref="IWeirDepthCoefficientTable"/>.
		/// </summary>
		/// <param name="args">Additional parameters.Not used.</param>
		/// <returns>An instance of the <see cref="IWeirDepthCoefficientTable"/>.</returns>
		protected override IHHElement ReadDataImpl(params object[] args)
		{
			var weirDepthCoefficientTable = new WeirDepthCoefficientTable(OwnerID, ID);
			weirDepthCoefficientTable.Label = Label;

			// Get the list manager associated with the selected WeirDepthCoefficientTable supportelement.
			var supportElement = GetSupportElementValue("WeirDepthCoefficient", "WeirDepthCoefficientTable", ID);
			var wstListManager = supportElement as ICollectionFieldListManager;

			// Get the field values for the related collection elements.
			var depthField = wstListManager.Field("WeirDepthCoefficientTable_WeirDepth") as IUnitizedField;
			var coefficientField = wstListManager.Field("WeirDepthCoefficientTable_WeirCoefficient") as IUnitizedField;
			// Working units are set before any value is read, so depths come back as lengths and
			// coefficients as weir flow coefficients in internal units.
			depthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			coefficientField.WorkingUnitIndex = UnitConversionManager.UnitIndex.WeirCoefficientUs;

			int totalRecords = wstListManager.Count;

			// Depth and coefficient at the same index form one table point; the order of the
			// stored rows is kept.
			for (int counter = 0; counter < totalRecords; counter++)
			{
				// Add each weirDepth/cofficient record to the hydraulic structure, converting to internal units.
				double depth = depthField.GetDoubleValue(counter);
				double coefficient = coefficientField.GetDoubleValue(counter);

				weirDepthCoefficientTable.Add(depth, coefficient);
			}

			// Validate the structure.
			if(!this.IsValidating)
			{
				this.ValidateStructure(weirDepthCoefficientTable);
			}

			return weirDepthCoefficientTable;
		}

		/// <summary>
		/// Validate.
		/// </summary>
		/// <param name="isComputing">Whether data will be used for computing.</param>
		protected override void ValidateImpl(bool isComputing)
		{
			// Validation rereads the whole table so the row-count check runs against freshly
			// loaded data.
			var wdc = this.ReadData() as IWeirDepthCoefficientTable;
			this.ValidateStructure(wdc);
		}

		#endregion

		/// <summary>
		/// Validate the structure to make sure the number of records
		/// required is met.
		/// </summary>
		/// <param name="wdc">
		/// A Weir Depth Coefficient table
		/// </param>
		private void ValidateStructure(IWeirDepthCoefficientTable wdc)
		{
			// Only an empty table is flagged, even though the message names two rows as required;
			// a table with one row passes without a warning.
			if(wdc.Count == 0)
			{
				this.AddUserNotification(111,
					NotificationLevel.Warning,
					"TableNoItemsTable",
					"PreCalculationSource", this.ID, this.DomainDataSet.ScenarioManager.ActiveScenarioID,
					new object[] { 2, TextManager.Current["WeirDepthCoefficientTable_WeirDepth"].ToLower() },
					new[] { Unit.None, Unit.None }, new string[2], -1);
			}
		}
	}
}
