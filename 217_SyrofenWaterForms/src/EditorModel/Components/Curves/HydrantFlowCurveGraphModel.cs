/*
 * Builds a flow-versus-pressure graph for one hydrant node from the numerical engine. ValidateImpl
 * and IsActive reject a missing, unknown or inactive node by throwing. ComputeImpl runs the
 * engine's hydrant curve calculation and copies its X and Y values for each requested time step
 * into parallel flow and pressure field arrays. InitializeGraph reads those arrays, so it expects
 * ComputeImpl to have filled them, and turns each index into one line series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.Curves;
using HC = Syrofen.Calculations.Pressure.Domain;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	/// <summary>
	/// Graph model of a hydrant flow curve (its callers are the hydrant flow curve form model and
	/// the general curve bases, as for the system head curve's): the water engine (its hydrant
	/// curve generator) computes, for each selected time step, the pressure at the hydrant for flows
	/// up to the nominal hydrant flow; each time step becomes one flow-versus-pressure series.
	/// </summary>
	public class HydrantFlowCurveGraphModel : GeneralCurveGraphModelBase
	{
		public HydrantFlowCurveGraphModel(IDomainDataSet domainDataSet, NumericPresentationManager npm, GeneralCurveElementBase curveElement, INumericalEngine numericalEngine, License license)
			: base(domainDataSet, npm, curveElement, numericalEngine, license)
		{
		}

		/// <summary>
		/// Never returns false: an id of 0, meaning nothing selected, or an id absent from the data
		/// set throws with a localized message.
		/// </summary>
		protected override bool ValidateImpl(int id)
		{
			if (id == 0)
			{
				throw new ApplicationException(TextManager.Current["HydrantFlowCurve_IDNotSelected"]);
			}

			if (!DomainDataSet.Exists(id))
			{
				throw new ApplicationException(TextManager.Current["HydrantFlowCurve_IDNotExist"]);
			}
			return true;
		}

		protected override bool ComputeImpl(int id, double flow, int numberOfIntervals, int[] timeSteps)
		{
			// One flow and one pressure field per time step, indexed like timeSteps and named by
			// index ("0", "1", ...), not by time value. They are allocated before the engine runs,
			// so a failed run leaves them present but without values.
			FlowFields = new GeneralCurveFlowUnitizedField[timeSteps.Length];
			PressureFields = new GeneralCurvePressureUnitizedField[timeSteps.Length];
			for (int t = 0; t < timeSteps.Length; t++)
			{
				FlowFields[t] = new GeneralCurveFlowUnitizedField(t.ToString());
				PressureFields[t] = new GeneralCurvePressureUnitizedField(t.ToString());
			}

			try
			{
				// Only engines that implement the water engine interface receive the license
				// before calculating; others are called without it.
				if (HydrantCurveGenerator is HC.IWaterNumericalEngine)
				{
					((HC.IWaterNumericalEngine)HydrantCurveGenerator).SetLicensingInfo(XMLicense);
				}

				HydrantCurveGenerator.CalculateHydrantCurve(id, flow, numberOfIntervals, timeSteps);
			}
			catch (Syrofen.Calculations.Support.EngineFatalErrorException)
			{
				// A fatal engine error becomes a false result instead of an exception; other
				// exceptions propagate.
				return false;
			}

			for (int t = 0; t < timeSteps.Length; t++)
			{
				// Values are fetched by the time step value, not its index: for timeSteps {0,
				// 3600}, field 1 gets the engine's values for time 3600.
				FlowFields[t].SetValues(HydrantCurveGenerator.GetXValuesForTime(timeSteps[t]));
				PressureFields[t].SetValues(HydrantCurveGenerator.GetYValuesForTime(timeSteps[t]));
			}
			return true;
		}

		protected override void InitializeGraph(int id, int[] timeSteps, bool invert)
		{
			ArrayList fieldDefinitions = new ArrayList(2);
			GraphSeriesModels.Clear();
			GraphSeriesMap.Clear();
			// Index-aligned with timeSteps; a skipped null pair leaves a gap in the series ids,
			// which are the indices.
			for (int timeIndex = 0; timeIndex < FlowFields.Length; timeIndex++)
			{
				if (FlowFields[timeIndex] == null || PressureFields == null || PressureFields[timeIndex] == null)
				{
					continue;
				}

				IGraphFieldDefinition xFieldDefinition = new GeneralCurveUnitizedGraphFieldDefinition(AxisType.BottomAxis, this, FlowFields[timeIndex], NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
				IGraphFieldDefinition yFieldDefinition = new GeneralCurveUnitizedGraphFieldDefinition(AxisType.LeftAxis, this, PressureFields[timeIndex], NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Pressure)]);
				// Only the first drawn pair becomes the graph-wide field definitions; each series
				// keeps its own pair.
				if (fieldDefinitions.Count == 0)
				{
					fieldDefinitions.Add(xFieldDefinition);
					fieldDefinitions.Add(yFieldDefinition);
				}

				double time = Convert.ToDouble(timeSteps[timeIndex]);
				IGraphSeriesModel series = new GraphSeriesModel(timeIndex, TextManager.Current["HydrantFlowCurveSeriesLabel", TimeInDisplayUnits(time)], ChartType.Line, new IGraphFieldDefinition[] { xFieldDefinition, yFieldDefinition });
				IList<IGraphSeriesModel> seriesModelList;
				// Series are grouped by time value, so a time step listed twice yields two series
				// under one map key.
				if (!GraphSeriesMap.TryGetValue(time, out seriesModelList))
				{
					seriesModelList = new List<IGraphSeriesModel>();
					GraphSeriesMap.Add(time, seriesModelList);
				}
				seriesModelList.Add(series);
				GraphSeriesModels.Add(series);
			}

			SetFieldDefinitions((IGraphFieldDefinition[])fieldDefinitions.ToArray(typeof(IGraphFieldDefinition)));
		}

		/// <summary>
		/// Throws with a message naming the element type when the node is not in the active topology.
		/// </summary>
		protected override bool IsActive(int id)
		{
			int domainElementTypeID = DomainDataSet.DomainElementTypeID(id);
			IDomainElementManager manager = DomainDataSet.DomainElementManager(domainElementTypeID);
			IField activeField = manager.DomainElementField("HMIActiveTopologyIsActive", StandardAlternativeName.HmiActiveTopology);
			if ((bool)activeField.GetValue(id))
			{
				return true;
			}

			throw new ApplicationException(TextManager.Current["HydrantNotActive", TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeID)].ToLowerInvariant()]);
		}

		private HC.IHydrantCurveGenerator HydrantCurveGenerator
		{
			// The explicit cast throws InvalidCastException if the engine does not implement the
			// hydrant curve generator interface.
			get { return (HC.IHydrantCurveGenerator)NumericalEngine; }
		}
	}
}
