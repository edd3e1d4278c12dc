/*
 * Reads a dimensionless unit hydrograph support element into a table of (t/tp, q/qp) points.
 * ReadDataImpl returns null with an error when no element is referenced. Otherwise it reads the
 * curve's two columns and checks that the table is not empty and that t/tp is sorted. Those checks
 * post errors but do not stop the load, so the points are still copied in row order. ValidateImpl
 * is just a read, so its notifications come from ReadDataImpl.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS
{
	public class DimensionlessUnitHydrographDataLoader : HHDomainElementLoaderBase
	{

		#region Private Members

		/// <summary>
		/// Only passed as an argument of the empty-table message and never compared with the row
		/// count, so a table of one or two rows raises no notice here.
		/// </summary>
		private const int MINIMUMCOUNT = 3;

		#endregion // Private Members

		#region Constructors

		public DimensionlessUnitHydrographDataLoader(int ownerId, 
			int id, 
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			:base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		#endregion // Constructors

		#region Main data read method

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			// An ID of 0 means the catchment references no curve, so the error is attached to the
			// owning catchment and no element is built.
			if (this.ID == 0)
			{
				AddUserNotification(6, 
				                    NotificationLevel.Error, 
				                    HHLoadingMessages.CATCHMENTDIMUHNOTSPECIFIED.ToString(), 
				                    PreCalculationSource,
				                    this.OwnerID,
				                    this.EngineInput.ActiveScenario,
				                    new object[0],
				                    new Unit[0],
				                    new string[0],
				                    -1);
				return null;
			}

			IDimensionlessUnitHydrograph dimensionlessUnitHydrograph = new DimensionlessUnitHydrograph(this.OwnerID, this.ID);

			ICollectionFieldListManager dimensionlessUnitHydrographCurve = GetSupportElementValue(Constants.DIMENSIONLESSUNITHYDROGRAPH, Constants.DIMENSIONLESSUNITHYDROGRAPHCURVE, this.ID) as ICollectionFieldListManager;

			// Both columns are read without setting a working unit, unlike the generic unit
			// hydrograph loader, which sets hours and cubic feet per second.
			IUnitizedField tField = dimensionlessUnitHydrographCurve.Field(Constants.DIMENSIONLESSUNITHYDROGRAPHCURVE_TOVERTP) as IUnitizedField;
			IUnitizedField qField = dimensionlessUnitHydrographCurve.Field(Constants.DIMENSIONLESSUNITHYDROGRAPHCURVE_QOVERQP) as IUnitizedField;

			// An empty table is reported, but the load continues and returns an element with no
			// points.
			if (dimensionlessUnitHydrographCurve.Count == 0)
			{
				AddUserNotification(16,
				                    NotificationLevel.Error,
				                    HHLoadingMessages.TABLENOITEMS.ToString(), 
				                    PreCalculationSource,
				                    this.ID, 
				                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
				                    new object[] { MINIMUMCOUNT, TextManager.Current[Constants.DIMENSIONLESSUNITHYDROGRAPHCURVE].ToString().ToLower()},
				                    new Unit[] { Unit.None, Unit.None },
				                    new string[2],
				                    -1);
			}
			
			if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(dimensionlessUnitHydrographCurve, tField, null))
			{
				AddUserNotification(16,
				                    NotificationLevel.Error,
				                    HHLoadingMessages.DIMENSIONLESSUHSORTORDERINVALID.ToString(), 
				                    PreCalculationSource,
				                    this.ID, 
				                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
				                    new object[] { TextManager.Current[Constants.DIMENSIONLESSUNITHYDROGRAPHCURVE].ToLower(), tField.Label.ToLower() },
				                    new Unit[] { Unit.None, Unit.None },
				                    new string[2],
				                    -1);
			}
			
			// Rows are copied as stored, without sorting; rows (0, 0), (1, 1), (2, 0.3) become
			// three points in that order.
			for (int i = 0; i < dimensionlessUnitHydrographCurve.Count; ++i)
			{
				double t = tField.GetDoubleValue(i);
				double q = qField.GetDoubleValue(i);

				dimensionlessUnitHydrograph.DimensionlessUnitHydrographTable.Add(new Point(t, q));
			}

			return dimensionlessUnitHydrograph;
		}

		#endregion // Main data read method

		#region Validation

		protected override void ValidateImpl(bool isComputing)
		{
			base.ReadData();
		}

		#endregion // Validation

	} // end DimensionlessUnitHydrographDataLoader Class
}
