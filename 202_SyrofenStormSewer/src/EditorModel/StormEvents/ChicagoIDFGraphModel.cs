/*
 * Builds the chart layout for an IDF table: one shared time axis along the bottom and one line
 * series for each intensity column of the supplied collection. The base class supplies
 * IDFCollection, the formatter manager and GraphSeriesModels. InitializeGraphModel fills the field
 * definitions and series from the collection's columns. When no fields are supported, it sets an
 * empty definition list instead.
 */
namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	#region Using Directives

	using Syrofen.Framework.Support;


	#endregion

	public class ChicagoIDFGraphModel : IDFGraphModel
	{
		#region Constructors

		public ChicagoIDFGraphModel(Syrofen.StormSewer.Support.StormEvents.IIDFCollectionFieldListManager idfCollection, Syrofen.Framework.Manager.NumericPresentationManager npm, Syrofen.Support.Units.UnitConversionManager.UnitIndex durationUnitIndex, Syrofen.Support.Units.UnitConversionManager.UnitIndex intensityUnitIndex)
			: base(idfCollection, npm, durationUnitIndex, intensityUnitIndex)
		{}
		
		#endregion

		protected override void InitializeGraphModel()
		{
			// With no supported fields the else branch still calls SetFieldDefinitions, passing an
			// empty array, so the graph is defined but has nothing to plot.
			if (IDFCollection.SupportedFields().Count > 0)
			{
				Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Verbose, this, "InitializeGraphModel");

				Syrofen.Support.Support.FieldCollection idfFields = IDFCollection.Columns();
				// The time field is looked up by name, apart from the columns loop. It becomes the
				// shared x definition, placed first in the list and in every series.
				Syrofen.Support.Support.IField timeField = IDFCollection.Field("IDFCurve_IDFTime");
				System.Collections.ArrayList fieldDefinitions = new System.Collections.ArrayList(idfFields.Count + 1);

				Syrofen.Support.Units.NumericFormatter durationFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)];
				Syrofen.Support.Units.NumericFormatter intensityFormatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity)];

				//Add Time Field Defintion
				Syrofen.Framework.Adapting.IGraphFieldDefinition timefd = NewBottomGraphFieldDefinition((Syrofen.Domain.IUnitizedField)timeField, durationFormatter);
				fieldDefinitions.Add(timefd);

				//Add Series Fields
				Syrofen.Framework.Adapting.AxisType xType = Syrofen.Framework.Adapting.AxisType.Cartesian;
				for (int i = 0; i < idfFields.Count; i++)
				{
					Syrofen.Domain.IUnitizedField intensityField = (Syrofen.Domain.IUnitizedField)idfFields[i];

					Syrofen.Framework.Adapting.IGraphFieldDefinition id = new Syrofen.Framework.Adapting.UnitizedGraphFieldDefinition(xType, this, intensityField, intensityFormatter);
					((Syrofen.Framework.Adapting.FieldDefinitionBase)id).Label = Syrofen.Support.Support.TextManager.Current["IDFCurve_IDFIntensity"];

					// Only the first intensity definition joins the graph's own field list, giving
					// one intensity axis for all columns. For example, three columns give a list
					// of two entries (time, first intensity) but three series.
					if (i == 0)
						fieldDefinitions.Add(id);

					// Each series pairs the shared time definition with this column's definition.
					// The series is named with the column's own field label, while its axis label
					// is the common intensity text set above.
					GraphSeriesModels.Add(new Syrofen.Framework.Adapting.GraphSeriesModel(i, intensityField.Label, Syrofen.Framework.Adapting.ChartType.Line, new Syrofen.Framework.Adapting.IGraphFieldDefinition[] { timefd, id }));
				}

				SetFieldDefinitions((Syrofen.Framework.Adapting.IGraphFieldDefinition[])fieldDefinitions.ToArray(typeof(Syrofen.Framework.Adapting.IGraphFieldDefinition)));
			}
			else
				SetFieldDefinitions(new Syrofen.Framework.Adapting.IGraphFieldDefinition[0]);
		}


	}
}
