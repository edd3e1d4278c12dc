/*
 * Reads a generic unit hydrograph for a catchment from a support element: a time and flow table
 * converted to hours and cubic feet per second, and a convolution time step in seconds.
 * ReadDataImpl returns null with an error when no element is referenced, posts an error if the
 * times are not sorted, and copies every row as a point. ValidateCriticalData then checks for a
 * positive time step and a non-empty table. ReadDataImpl calls it only outside validation, while
 * ValidateImpl calls it itself after reading.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS
{
	public class GenericUnitHydrographDataLoader : HHDomainElementLoaderBase
	{
		public GenericUnitHydrographDataLoader(int ownerId,
			int id,
			IDomainDataSet domainDataSet,
			INumericalEngineInput engineInput,
			IDataLoaderCache dataLoaderCache)
			:base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			// ID 0 means the catchment references no generic hydrograph, so the error is attached
			// to the owning catchment and null is returned.
			if (this.ID == 0)
			{
				AddUserNotification(6, 
				                    NotificationLevel.Error, 
				                    HHLoadingMessages.CATCHMENTGENUHNOTSPECIFIED.ToString(), 
				                    "PreCalculationSource",
				                    this.OwnerID,
				                    this.EngineInput.ActiveScenario,
				                    new object[0],
				                    new Unit[0],
				                    new string[0],
				                    -1);
				return null;
			}

			GenericUnitHydrograph genericUnitHydrograph = new GenericUnitHydrograph(this.OwnerID, 
				this.ID);

			var genericUnitHydrographCurve = (ICollectionFieldListManager)GetSupportElementValue(Constants.GENERICUNITHYDROGRAPH, Constants.GENERICUNITHYDROGRAPHCURVE, this.ID);

			IUnitizedField UnitHydrographTimeField = genericUnitHydrographCurve.Field(Constants.GENERICUNITHYDROGRAPHCURVE_UNITHYDROGRAPHTIME) as IUnitizedField;
			// The working units are set before any value is read, so GetDoubleValue returns times
			// in hours and flows in cubic feet per second.
			UnitHydrographTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			IUnitizedField UnitHydrographFlowField = genericUnitHydrographCurve.Field(Constants.GENERICUNITHYDROGRAPHCURVE_UNITHYDROGRAPHFLOW) as IUnitizedField;
			UnitHydrographFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			// An unsorted table is reported but is still copied row by row in stored order.
			if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(genericUnitHydrographCurve, UnitHydrographTimeField, null))
			{
				AddUserNotification(6,
				                    NotificationLevel.Error,
				                    HHLoadingMessages.CATCHMENTGUHORDERINVALID.ToString(), 
				                    "PreCalculationSource",
				                    this.ID, 
				                    this.EngineInput.ActiveScenario, 
				                    new object[] { TextManager.Current[Constants.GENERICUNITHYDROGRAPHCURVE].ToLower(), UnitHydrographTimeField.Label.ToLower() },
				                    new Unit[] { Unit.None, Unit.None },
				                    new string[2],
				                    -1);
			}

			for (int i = 0; i < genericUnitHydrographCurve.Count; ++i)
			{
				double x = UnitHydrographTimeField.GetDoubleValue(i);
				double y = UnitHydrographFlowField.GetDoubleValue(i);

				genericUnitHydrograph.GenericUnitHydrographTable.Add(new Point(x, y));
			}

			// additional values
			genericUnitHydrograph.ConvolutionTimeStep = GetSupportElementDoubleValue(Constants.GENERICUNITHYDROGRAPH, Constants.GENERICUNITHYDROGRAPH_CONVOLUTIONTIMESTEP, this.ID, UnitConversionManager.UnitIndex.Seconds);


			#region validation ------------------------------

			// The guard leaves the critical checks to ValidateImpl during validation. If
			// IsValidating is set while ValidateImpl reads, this keeps each error from being
			// posted twice.
			if (!IsValidating)
			{
				ValidateCriticalData(genericUnitHydrograph);
			}
			#endregion
				
			return genericUnitHydrograph;
		}

		protected override void ValidateImpl(bool isComputing)
		{
			// A null result, as ReadDataImpl gives for ID 0, makes ValidateCriticalData post
			// nothing.
			IGenericUnitHydrograph genericUnitHydrograph =  base.ReadData() as IGenericUnitHydrograph;
			ValidateCriticalData(genericUnitHydrograph);
		}

		protected void ValidateCriticalData(IGenericUnitHydrograph guh)
		{
			if (guh != null)
			{
				// A zero or negative step is an error: 0.0 or -60 fails, and 60 passes. The
				// message gets the value and the bound 0.0 as its two arguments.
				if (guh.ConvolutionTimeStep <= 0.0)
				{
					AddUserNotification(6,
					                    NotificationLevel.Error,
					                    HHLoadingMessages.CATCHMENTGUHCONVOLUTIONTIMESTEPINVALID.ToString(), 
					                    "PreCalculationSource",
					                    this.ID, 
					                    this.EngineInput.ActiveScenario,
					                    new object[] { guh.ConvolutionTimeStep, 0.0 }, 
					                    new Unit[] { Unit.Hours, Unit.Hours },
					                    new string[] { "time_extended", "time_extended" },
					                    -1);
				}
				// Only an empty table is an error here. The 3 is passed as a message argument, and
				// a table with one or two rows is not reported.
				if (guh.GenericUnitHydrographTable.Count == 0)
				{
					AddUserNotification(6,
					                    NotificationLevel.Error,
					                    HHLoadingMessages.TABLENOITEMS.ToString(), 
					                    "PreCalculationSource",
					                    this.ID, 
					                    this.DomainDataSet.ScenarioManager.ActiveScenarioID, 
					                    new object[] { 3, TextManager.Current[Constants.GENERICUNITHYDROGRAPHCURVE].ToLower() },
					                    new Unit[] {Unit.None, Unit.None},
					                    new string[2],
					                    -1);
				}
			}
		}
	}
}
