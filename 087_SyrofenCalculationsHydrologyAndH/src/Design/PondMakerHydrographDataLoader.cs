/*
 * Turns time-varying flow results from a numerical engine into a hydrograph for one element of an
 * owner. ReadDataImpl derives the time grid from the engine's stored time steps. LoadFlows then
 * picks the outflow, outfall or inflow result series by element type and places each value on that
 * grid. ValidateCriticalData adds any time errors to the fatal messages. The result field getters
 * are virtual, so derived loaders can point them at another engine.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Design
{
	public class PondMakerHydrographDataLoader : HHDomainElementLoaderBase
	{
		#region Constants

		private const int COLUMN1 = 1;
		private const int COLUMN2 = 2;

		#endregion

		#region Properties


		private string Tag 
		{ 
			get; 
			set; 
		}

		#endregion

		#region Constructors

		public PondMakerHydrographDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, string tag, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
			this.Tag = tag;

			// A null tag becomes empty, so the hydrograph never receives null.
			if (string.IsNullOrEmpty(this.Tag))
			{
				this.Tag = string.Empty;
			}
		}

		#endregion 

		#region Publics

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Other;
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			configuration.IncrementCountFor(this.GetCalculationType());
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			// The time steps of the engine whose results LoadFlows reads (a storm-sewer loader reads the product engine's flows).
			var intervalTimes = DomainDataSet.NumericalEngine(GetInflowResultField().NumericalEngineType.Name).ResultDataConnection.TimeStepsInSeconds(this.OwnerID);
			// The step is the gap between the first two stored times, rounded to whole seconds
			// away from zero; for times 0 and 299.6 it is 300. At least two time steps must exist.
			var increment = Math.Round((intervalTimes[1] - intervalTimes[0]), 0, MidpointRounding.AwayFromZero);
			var end = Math.Round((intervalTimes[intervalTimes.Length - 1]), 0, MidpointRounding.AwayFromZero);

			// The start is fixed at 0 whatever the first stored time is.
			var hydrograph = new Hydrograph(this.OwnerID, this.ID, 0.0, increment, end, Tag);

			LoadFlows(hydrograph);

			if (!this.IsValidating)
			{
				ValidateCriticalData(hydrograph);
			}

			return hydrograph;
		}

		/// <summary>
		/// When IsValidating is set, ReadDataImpl skips its own check, so this call covers that
		/// case.
		/// </summary>
		protected override void ValidateImpl(bool isComputing)
		{
			var hydrograph = this.ReadData() as IHydrograph;

			ValidateCriticalData(hydrograph);
		}

		#endregion

		#region Protected Methods

		protected virtual IResultTimeVariantField GetOutfallResultField()
		{
			return DomainDataSet.FieldManager.ResultField("OutfallResults_Flow",
																									"PondPackNumericalEngine",
																									"OutfallResults") as IResultTimeVariantField;
		}

		protected virtual IResultTimeVariantField GetOutflowResultField()
		{
			return DomainDataSet.FieldManager.ResultField("StandardInflowNodeResults_TotalOutflowResult",
																									"PondPackNumericalEngine",
																									"StandardInflowNodeResults") as IResultTimeVariantField;
		}

		protected virtual IResultTimeVariantField GetInflowResultField()
		{
			return DomainDataSet.FieldManager.ResultField("StandardInflowNodeResults_TotalInflowResult",
																									"PondPackNumericalEngine",
																									"StandardInflowNodeResults") as IResultTimeVariantField;
		}

		protected virtual void LoadFlows(IHydrograph hyg)
		{
			var inFlowResultField = GetInflowResultField();
			var outFlowResultField = GetOutflowResultField();
			var outfallFlowResultField = GetOutfallResultField();
			double[] flows = null;

			// Outfalls take outfall flow, catchments take total outflow, and every other element
			// type takes total inflow.
			if (DomainDataSet.DomainElementTypeID(this.ID) == (int)DomainElementType.OutfallElementManager) //Outfall
				flows = (double[])outfallFlowResultField.GetValuesOverTime(this.ID, this.OwnerID);
			else if (DomainDataSet.DomainElementTypeID(this.ID) == (int)DomainElementType.CatchmentElementManager) //Pond
				flows = (double[])outFlowResultField.GetValuesOverTime(this.ID, this.OwnerID);
			else
				flows = (double[])inFlowResultField.GetValuesOverTime(this.ID, this.OwnerID);

			// Times are rebuilt from the rounded increment rather than taken from the stored ones:
			// with an increment of 300, values go to 0, 300, 600 and so on, one per flow value.
			double time = hyg.StartTime;
			double inc = hyg.Increment;

			for (int i = 0; i < flows.Length; ++i)
			{
				double flow = flows[i];
				hyg.Series.Add(time, flow);
				time += inc;
			}
		}

		private void ValidateCriticalData(IHydrograph hydrograph)
		{
			// The errors are appended by casting FatalErrorMessages to List, so it must hold a
			// List of IUserNotification.
			var r = ValidationLibrary.ValidateTimes(113, ID, EngineInput.ActiveScenario, //PondMaker_Input
																   hydrograph.StartTime, hydrograph.Increment, hydrograph.EndTime);
			((List<IUserNotification>)FatalErrorMessages).AddRange(r);
		}

		#endregion
	}
}
