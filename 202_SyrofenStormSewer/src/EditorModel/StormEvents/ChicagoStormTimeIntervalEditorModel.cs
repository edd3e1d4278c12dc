/*
 * Asks for one time interval for a Chicago storm series, where the bound Element holds the series
 * times as a double array handled in seconds. The constructor proposes the gap between the first
 * two times, rounded. Validate checks that this interval fits the span from first to last time
 * evenly. When more than 1500 rows would result, it asks the user whether to go on. The interval
 * is exposed as a single disconnected double attribute so the framework can edit it like a domain
 * field.
 */
namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	#region Using Directives

	using System;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Units;


	#endregion

	public class ChicagoStormTimeIntervalEditorModel : SingleElementEditorModelBase
	{
		#region Constructors

		public ChicagoStormTimeIntervalEditorModel(Syrofen.Framework.Manager.NumericPresentationManager anpm, Object aoElement)
			: base("ChicagoStormTimeIntervalEditorModel", anpm, aoElement)
		{
			// Element must be a double array with at least two times. The first gap is rounded
			// half away from zero, so a gap of 299.5 becomes 300.
			double[] times = (double[])this.Element;

			//Round the initial value
			RainDataFileType_TimeInterval = Math.Round(times[1] - times[0], 0, MidpointRounding.AwayFromZero);
		}
		#endregion

		#region Properties
		public override string Validate()
		{
			double[] times = (double[])this.Element;
			// The last time is used as the duration, and the evenness test below measures it from
			// times[0].
			double duration = times[times.Length - 1];

			Syrofen.Support.Units.NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)];
			NumericConversionHandler kontroller = new NumericConversionHandler(Unit.Seconds, formatter);

			// The exact-multiple test uses the rounded interval; the size test below uses the raw
			// one.
			double intervalRounded = Math.Round(RainDataFileType_TimeInterval, 0, MidpointRounding.AwayFromZero);

			string sintervalInView = kontroller.ViewStringFromStorageDouble(intervalRounded);
			string sdurationInView = kontroller.ViewStringFromStorageDouble(duration);
			string szeroInView = kontroller.ViewStringFromStorageDouble(times[0]);
			string stimeinview = kontroller.ViewStringFromStorageDouble(duration - times[0]);

			// The span is the last time minus the first. The interval must not exceed it, and the
			// span must be an exact multiple (tolerance 0). For example, times 0 to 3600 pass with
			// 300, but 700 fails because 3600 % 700 = 100.
			if (RainDataFileType_TimeInterval > (duration - times[0])
				|| !MathLibrary.EqualsWithinAbsoluteTolerance(((duration - times[0]) % intervalRounded), 0, 0))
			{
				return Syrofen.Support.Support.TextManager.Current["NonEvenIncrementEndMinusStart", sintervalInView, sdurationInView, szeroInView, stimeinview];
			}

			int count = MathLibrary.GetRowCount(times[0], RainDataFileType_TimeInterval, times[times.Length - 1], 6);

			// Above 1500 rows the user is asked. The answer No returns a single space instead of
			// null.
			if (count > 1500)
			{
				if (System.Windows.Forms.DialogResult.No == MessageBoxLibrary.ShowQuestion(null, Syrofen.Support.Support.TextManager.Current["ChicagoStormCountGreaterThan1500", kontroller.ViewStringFromStorageDouble(RainDataFileType_TimeInterval), formatter.DisplayUnit.Label, count.ToString()], Syrofen.Support.Support.TextManager.Current["ChicagoStormIDFNormalization"]))
				{
					return " ";
				}
			}

			return null;
		}

		public double RainDataFileType_TimeInterval
		{ 
			get; set;
		}

		#endregion

		#region Overrides

		protected override void InitializeFieldDefinitions()
		{
			// The attribute is not tied to domain data. It is stored in seconds and displayed with
			// the duration formatter, and its name matches the property and the single entry of
			// ElementProperties.
			IAttributeDefinition aDefinition = new Syrofen.Framework.Manager.DisconnectedAttributeDefinition("RainDataFileType_TimeInterval", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration), Unit.Seconds, ChoiceValidaterFactory.Current.None(), "RainDataFileType_TimeInterval", string.Empty, string.Empty, 0.0);

			Syrofen.Support.Support.IField field = new ObjectAttributeModel(aDefinition, this, "RainDataFileType_TimeInterval");

			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
		}

		protected override string[] ElementProperties
		{
			get
			{
				return new string[] { "RainDataFileType_TimeInterval" };
			}
		}

		#endregion
	}
}
