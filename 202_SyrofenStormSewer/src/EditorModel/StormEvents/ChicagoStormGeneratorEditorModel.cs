/*
 * Edits one Chicago storm element of a storm-events collection, identified by its row Position, as
 * a list of field definitions. The fields are label, return event, data format, intensity unit,
 * the A, B, C and R parameters, duration, time interval, the nested intensity table and a
 * constructed flag. Each definition reads its domain field through GetField, and most check edits
 * through one of the Validate* delegates below. Validate runs all the checks and reports the first
 * message. The scalar checks are skipped while AllowValidation is false or when the format is
 * IDFCurve_AltBlocks; in that format only the intensity table is checked, through the storm
 * calculator. Setting any value raises an items-changed event for this row.
 */
namespace Syrofen.StormSewer.EditorModel.StormEvents
{
	#region Using Directives

	using Syrofen.Domain.StormSewer;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.StormSewer.EditorModel.Collections.StormEvents;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;

	using Syrofen.Framework.Support;
	using Syrofen.Support.Units;
	using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;


	#endregion

	public class ChicagoStormGeneratorEditorModel : CollectionElementTableEditorModelBase
	{
		#region Constructors

		public ChicagoStormGeneratorEditorModel(int index, Syrofen.Domain.ICollectionFieldListManager aicflm, string stringName, Syrofen.Framework.Manager.NumericPresentationManager anpm, Syrofen.Framework.Adapting.CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
			// Position must be set before the calls below, which read and write this element's row
			// through it.
			Position = index;
			((IPositioningFieldDefinition)FieldDefinitionNamed("ChicagoStormType_WasConstructed")).SetValueAt(Position, true);

			NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainfallIntensity)];

			// The unit index of the rainfall-intensity display unit is the default intensity unit.
			UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.Current.UnitIndexFor(formatter.DisplayUnit);

			//Initialize the intensity unit when none has been set.
			if ((int)((IPositioningFieldDefinition)FieldDefinitionNamed("IdfDataInputMethod_IntensityUnit")).GetValueAt(Position) == 0)
				((IPositioningFieldDefinition)FieldDefinitionNamed("IdfDataInputMethod_IntensityUnit")).SetValueAt(Position, (int)unitIndex);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Calls Validate(Position) on every DomainFieldDefinition and returns the first non-empty
		/// message in list order. Checks after the first failure still run, but their messages are
		/// dropped. The result is null when no definition reports a message; the delegates in this
		/// class all return null while AllowValidation is false.
		/// </summary>
		public override string Validate()
		{
			bool bhasBeenValidated = false;
			string sreturn = null;

			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				if (FieldDefinitions[i] is Syrofen.Framework.Adapting.DomainFieldDefinition)
				{
					string sResult = ((Syrofen.Framework.Adapting.DomainFieldDefinition)FieldDefinitions[i]).Validate(Position);
					
					if (!bhasBeenValidated && !string.IsNullOrEmpty(sResult))
					{
						sreturn = sResult;
						bhasBeenValidated = true;
					}
				}

			}

			return sreturn;
		}

		/// <summary>
		/// Gates every validation delegate in this class. As an auto-property it starts false, so
		/// these checks do nothing until a caller sets it to true.
		/// </summary>
		public bool AllowValidation { get; set; }


		#endregion
		#region Overrides

		/// <summary>
		/// Definitions are appended in a fixed order. Each follow-up line configures
		/// FieldDefinitions[Count - 1], the definition just added, so moving an Add away from its
		/// configuration lines would attach a validator or choice setup to the wrong field.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field;

			//Label
			field = CollectionFieldListManager.Field("StormEventsCollection_Label");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.DomainFieldDefinition(this, new Syrofen.Framework.Adapting.FieldDelegate(GetField), field.Name));

			//Return Event
			field = CollectionFieldListManager.Field("StormEventsCollection_ReturnEvent");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, new Syrofen.Framework.Adapting.FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateReturnEvent);


			//StormData Format Choice Field
			field = CollectionFieldListManager.Field("ChicagoStormDataFormatType");
			// Every validator below reads this format choice through BindingFieldDefinitionNamed
			// to decide whether to run.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(field.Name, this, (Syrofen.Domain.IEnumeratedField)field));

			//Intensity Unit
			field = CollectionFieldListManager.Field("IdfDataInputMethod_IntensityUnit");
			// The intensity unit is stored as an int unit index. Its choices come from
			// HandleIntensityUnitList, which shows each entry's Key (the unit label) and stores
			// its Value (the unit index); PickOnly is set on it.
			FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, new FieldDelegate(GetField), field.Name));
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(HandleIntensityUnitList);
			((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;

			//Coefficient A
			field = CollectionFieldListManager.Field("ChicagoStormType_CoeffA");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, new FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateCoefficientA);


			//Constat B
			field = CollectionFieldListManager.Field("ChicagoStormType_ConstB");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, new FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateConstantB);

			//Exponent C
			field = CollectionFieldListManager.Field("ChicagoStormType_ExpoC");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, new FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateExponentC);

			//Fractional Constant R
			field = CollectionFieldListManager.Field("ChicagoStormType_FractionR");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, new FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateFractionR);
			
			//Storm-Event Duration
			field = CollectionFieldListManager.Field("StormEvent_StormEventDuration");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, new Syrofen.Framework.Adapting.FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateDuration);

			//TimeInterval
			field = CollectionFieldListManager.Field("RainDataFileType_TimeInterval");
			FieldDefinitions.Add(new Syrofen.Framework.Adapting.UnitizedDomainFieldDefinition(this, new Syrofen.Framework.Adapting.FieldDelegate(GetField), field.Name, ((Syrofen.Domain.IUnitizedField)field).StorageUnitIndex, NumericPresentationManager[((Syrofen.Domain.IDomainField)field).FieldType.NumericFormatterName]));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateTimeInterval);

			//Intensities
			field = CollectionFieldListManager.Field("ChicagoStormIntensities");
			// The intensities are edited through a nested ChicagoStormIDFTableEditorModel.
			// ValidateIntensities acts only when the value it receives is such a table editor
			// model.
			FieldDefinitions.Add(new CollectionDomainFieldDefinition(field.Name, typeof(ChicagoStormIDFTableEditorModel), this, NumericPresentationManager, new Syrofen.Framework.Adapting.FieldDelegate(GetField), field.Name));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValidateDelegate = new ValidateDelegate(ValidateIntensities);
			
			//WasConstructed
			field = CollectionFieldListManager.Field("ChicagoStormType_WasConstructed");
			FieldDefinitions.Add(new DomainFieldDefinition(this, new FieldDelegate(GetField), field.Name));
		}

		protected override void InitializeColumnDefinitions()
		{
		}

		/// <summary>
		/// Follows the collection arguments' application model to the current project. Each step
		/// uses an as-cast, so a model or project of another type gives null at that step.
		/// </summary>
		IDomainApplicationModel DomainApplicationModel
		{
			get
			{
				return CollectionArguments.ApplicationModel as IDomainApplicationModel;
			}
		}

		IDomainProject DomainProject
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
			}
		}

		/// <summary>
		/// The data set is read through the project on every access; no reference is cached.
		/// </summary>
		Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}
		/// <summary>
		/// Turns every unit of the dimension, in its sorted order, into an entry holding the unit's
		/// label and its unit index as an int. This is the same int form the intensity unit field
		/// stores and the constructor compares with 0.
		/// </summary>
		System.Collections.IList GetUnitListFor(Dimension dimension)
		{
			System.Collections.IList units = dimension.AvailableUnitsSorted;

			System.Collections.IList intensityUnits = new System.Collections.ArrayList(units.Count);

			for (int i = 0; i < units.Count; i++)
				intensityUnits.Add(new DictionaryEntryEx(((Unit)units[i]).Label, (int)UnitConversionManager.Current.UnitIndexFor((Unit)units[i]), DictionaryEntryExStringType.DisplayString));

			return intensityUnits;
		}

		/// <summary>
		/// Resolves every definition's field by name from this element's collection field list.
		/// </summary>
		Syrofen.Support.Support.IField GetField(string afieldName)
		{
			return CollectionFieldListManager.Field(afieldName);
		}

		/// <summary>
		/// Choices callback for the intensity unit. Both arguments are ignored, so every row gets
		/// the same full list of rainfall-intensity units.
		/// </summary>
		System.Collections.IList HandleIntensityUnitList(Syrofen.Framework.Adapting.IFieldDefinition fd, int id)
		{
			return GetUnitListFor(Dimension.RainfallIntensity);
		}

		/// <summary>
		/// After the base handling, an items-changed event of type Value is raised for this
		/// element's Position only, so listeners refresh that one row.
		/// </summary>
		protected override void HandleValueSet(Syrofen.Framework.Adapting.FieldDefinitionBase afielddefinitionbase)
		{
			base.HandleValueSet(afielddefinitionbase);

			OnItemsChanged(new Syrofen.Framework.Adapting.ItemsChangedEventArgs(Syrofen.Framework.Adapting.ItemChangeType.Value, new System.Collections.ArrayList(new int[] { Position })));
		}

		#endregion
		#region Validation


		/// <summary>
		/// The scalar validators share one pattern. They return null while validation is off or the
		/// format is IDFCurve_AltBlocks. Otherwise they parse the value's text with NaN as the
		/// fallback, so blank or non-numeric text fails the same test as an out-of-range number.
		/// Here "0" or "abc" gives the message and "2" passes.
		/// </summary>
		string ValidateReturnEvent(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			double returnEvent = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			if (double.IsNaN(returnEvent) || returnEvent <= 0)
			{
				return Syrofen.Support.Support.TextManager.Current["ReturnEventMustBeGreaterThanZero"];
			}


			return null;
		}

		string ValidateCoefficientA(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			// Any value at or below zero is rejected; 0.5 passes, 0 fails.
			double coefficient = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			if (double.IsNaN(coefficient) || coefficient <= 0)
			{
				return Syrofen.Support.Support.TextManager.Current["ChicagoValidation_CoeffAInvalid"];
			}

			return null;
		}

		string ValidateConstantB(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			double constant = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			if (double.IsNaN(constant) || constant <= 0)
			{
				// The message carries the B field's current display unit label, so the limit reads
				// in the unit shown.
				IUnitizedFieldDefinition constbdefinition =(IUnitizedFieldDefinition)FieldDefinitionNamed("ChicagoStormType_ConstB");

				return Syrofen.Support.Support.TextManager.Current["ChicagoValidation_ConstBInvalid", constbdefinition.DisplayUnit.Label];
			}

			return null;
		}

		string ValidateExponentC(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			// The same positive-only rule applies to C; negative exponents are rejected along with
			// 0.
			double constant = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			if (double.IsNaN(constant) || constant <= 0)
			{
				return Syrofen.Support.Support.TextManager.Current["ChicagoValidation_ExpoCInvalid"];
			}

			return null;
		}

		string ValidateFractionR(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			double constant = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			// R must lie in (0, 1]: 0.4 and 1 pass, 0 and 1.2 fail.
			if (double.IsNaN(constant) || constant <= 0 || constant > 1)
			{
				return Syrofen.Support.Support.TextManager.Current["ChicagoPeakingFactorInvalid"];
			}

			return null;
		}

		string ValidateDuration(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			double duration = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			if (double.IsNaN(duration) || duration <= 0)
			{
				// As with B, the duration message names the duration field's display unit.
				IUnitizedFieldDefinition durationFieldDefinition = (IUnitizedFieldDefinition)FieldDefinitionNamed("StormEvent_StormEventDuration");
				return Syrofen.Support.Support.TextManager.Current["BuildRNFValidation_DurationInvalid", durationFieldDefinition.DisplayUnit.Label];
			}

			return null;
		}

		/// <summary>
		/// Beyond being positive, the interval must be shorter than the storm duration and divide
		/// it evenly within 0.001. The duration comes from this row's duration field, and a NaN
		/// duration skips the evenness test.
		/// </summary>
		string ValidateTimeInterval(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks)
			{
				return null;
			}

			IUnitizedFieldDefinition fieldDefinition = (IUnitizedFieldDefinition)FieldDefinitionNamed("RainDataFileType_TimeInterval");

			double timeInterval = StringLibrary.ParseDouble(aobject.ToString(), double.NaN, System.Globalization.NumberStyles.Any);

			NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)];

			Unit displayUnit = formatter.DisplayUnit;
			// The interval is also converted to seconds, from the duration formatter's display
			// unit; that seconds value feeds only the messages built below.
			double intervalInSeconds = Unit.Seconds.ConvertFrom(timeInterval, displayUnit);

			if (double.IsNaN(timeInterval) || timeInterval <= 0)
			{
				return Syrofen.Support.Support.TextManager.Current["ChicagoTimeIntervalInvalid", fieldDefinition.DisplayUnit.Label];
			}
			else
			{
				IUnitizedFieldDefinition durationFieldDefinition = (IUnitizedFieldDefinition)FieldDefinitionNamed("StormEvent_StormEventDuration");

				double duration = StringLibrary.ParseDouble(((IPositioningFieldDefinition)durationFieldDefinition).GetValueAt(position).ToString(), double.NaN, System.Globalization.NumberStyles.Any);

				if (!double.IsNaN(duration))
				{
					// Example: duration 60 and interval 5 give 60 % 5 = 0 and pass. Interval 7
					// leaves 4 and fails. Interval 60 fails because it is not shorter than the
					// duration.
					if (timeInterval >= duration	|| !MathLibrary.EqualsWithinAbsoluteTolerance(duration % timeInterval, 0, .001))
					{
						// Interval and duration are shown through the duration field's own
						// formatter, with zero as the start. The message lists interval, end,
						// start and end again.
						NumericConversionHandler kontroller = new NumericConversionHandler(Unit.Seconds, durationFieldDefinition.NumericFormatterEditorModel().NumericFormatter);

						string sintervalInView = kontroller.ViewStringFromStorageDouble(intervalInSeconds);
						string sdurationInView = kontroller.ViewStringFromStorageDouble(Unit.Seconds.ConvertFrom(duration, displayUnit));
						string szeroInView = kontroller.ViewStringFromStorageDouble(0);

						string returnString = Syrofen.Support.Support.TextManager.Current["NonEvenIncrementEndMinusStart", sintervalInView, sdurationInView, szeroInView, sdurationInView];

						// When the interval in seconds is not a whole number, a second line is
						// appended. It gives the interval in the display unit and again in
						// seconds, shown through a separately built seconds formatter.
						if (!StringLibrary.IsWholeNumber(intervalInSeconds.ToString(), System.Globalization.NumberFormatInfo.InvariantInfo))
						{
							int preciseSecondsFormatterId =  42;
							NumericFormatter preciseSecondsFormatter = new NumericFormatter(preciseSecondsFormatterId, ((StandardNumericFormatters)preciseSecondsFormatterId).ToString().ToLowerInvariant(), Unit.Seconds, "G", 15);
							NumericConversionHandler preciseSecondsKontroller = new NumericConversionHandler(Unit.Seconds, preciseSecondsFormatter);
							returnString += "\n";
							returnString += Syrofen.Support.Support.TextManager.Current["StormEventIncrementNotWholeSecond", kontroller.ViewStringFromStorageDouble(intervalInSeconds), displayUnit.Label, preciseSecondsKontroller.ViewStringFromStorageDouble(intervalInSeconds), preciseSecondsFormatter.DisplayUnit.Label];
						}

						return returnString;

					}
				}
			}

			return null;
		}

		/// <summary>
		/// Runs only in IDFCurve_AltBlocks mode, and only when the value is a table editor model;
		/// every other case returns null.
		/// </summary>
		string ValidateIntensities(int position, object aobject)
		{
			if (!AllowValidation)
			{
				return null;
			}

			IBindingFieldDefinition binding = this.BindingFieldDefinitionNamed("ChicagoStormDataFormatType");

			if (((ChicagoStormDataFormatType)binding.Value) == ChicagoStormDataFormatType.IDFCurve_AltBlocks && aobject is CollectionElementTableEditorModelBase)
			{
				CollectionElementTableEditorModelBase editorModel = aobject as CollectionElementTableEditorModelBase;
				Syrofen.Domain.ICollectionFieldListManager cflm = editorModel.CollectionFieldListManager;

				Syrofen.Domain.IUnitizedField timeField = cflm.Field("ChicagoStormIntensities_IDFTime") as Syrofen.Domain.IUnitizedField;
				Syrofen.Domain.IUnitizedField intensityField = cflm.Field("ChicagoStormIntensities_IDFIntensity") as Syrofen.Domain.IUnitizedField;
				// Time and intensity columns are copied row by row into parallel arrays sized to
				// the table's row count.
				double[] times = new double[cflm.Count];
				double[] intensities = new double[cflm.Count];

				for (int i = 0; i < cflm.Count; i++)
				{
					times[i] = timeField.GetDoubleValue(i);
					intensities[i] = intensityField.GetDoubleValue(i);
				}

				Syrofen.Calculations.StormDerivedEngine.Support.StormEvents.ChicagoStormDataInput input = new Syrofen.Calculations.StormDerivedEngine.Support.StormEvents.ChicagoStormDataInput();
				input.DataFormat  = ChicagoStormDataFormatType.IDFCurve_AltBlocks;
				input.IDFTimes = times;
				input.IDFIntensities = intensities;

				Syrofen.Calculations.StormDerivedEngine.ChicagoStormCalculator calc = new Syrofen.Calculations.StormDerivedEngine.ChicagoStormCalculator();
				
				// The calculator's message, or null, is returned unchanged; the duration formatter
				// is passed so any times it reports use that formatter.
				return calc.Validate(input, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Duration)]);
			}

			return null;
		}

		#endregion
	}
}
