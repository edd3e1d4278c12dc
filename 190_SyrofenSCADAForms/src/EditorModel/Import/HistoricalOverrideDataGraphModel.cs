/*
 * Builds one line series of an element's override values against their times, turned into OLE
 * automation dates, optionally leaving out the questionable ones; it then sets the chart's time
 * span from the element's historical period.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.EditorModel.Import
{
	/// <summary>
	/// The chart of one element's historical overrides: the override values read from its signal
	/// against their times (as OLE automation dates), with questionable values left out when asked.
	/// The time axis spans the element's historical period.
	/// </summary>
	public class HistoricalOverrideDataGraphModel : GraphModelBase
	{
		public HistoricalOverrideDataGraphModel(HistoricalOverrideElementInfo overrideElement, IDomainDataSet domainDataSet,
			GraphElementManager graphElementManager, DataView dataView, bool excludeQuestionable, NumericPresentationManager numericPresentationManager)
			: base(numericPresentationManager)
		{
			List<double> times = new List<double>();
			List<double> values = new List<double>();
			// Without dates the series is empty.
			DateTime[] dateValues = overrideElement.DateValues ?? new DateTime[0];
			for (int i = 0; i < dateValues.Length; i++)
			{
				// DateValues, IsQuestionable and Values are read at the same index; without an
				// IsQuestionable array every value is kept.
				if (excludeQuestionable && overrideElement.IsQuestionable != null && overrideElement.IsQuestionable[i])
				{
					continue;
				}
				// OLE automation dates count days from 30 Dec 1899: 2 Jan 1900 at noon is 3.5.
				times.Add(dateValues[i].ToOADate());
				values.Add(overrideElement.Values[i]);
			}

			IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[]
			{
				new SignalValuesGraphFieldDefinition(AxisType.Time, this, "Time", times.ToArray()),
				new SignalValuesGraphFieldDefinition(AxisType.LeftAxis, this, "Value", values.ToArray())
			};
			SetFieldDefinitions(fieldDefinitions);
			GraphSeriesModels.Add(new GraphSeriesModel(overrideElement.SignalId, overrideElement.ScadaElementLabel, ChartType.Line, fieldDefinitions));

			GraphStartDateTime = overrideElement.HistoricalStartDateTime.ToOADate();
			GraphEndDateTime = overrideElement.HistoricalEndDateTime.ToOADate();
			// The time axis is rescaled only for a period that runs forwards; an equal or reversed
			// start and end leave it as it is.
			NeedsTimeAxisScaleAdjustment = GraphEndDateTime > GraphStartDateTime;
		}

		public bool NeedsTimeAxisScaleAdjustment { get; private set; }

		public double GraphStartDateTime { get; private set; }

		public double GraphEndDateTime { get; private set; }
	}
}
