/*
 * Builds the editable fields for one totalizing flow meter element, and exposes them to reports
 * with the element's hash code as its id. The constructor stores the scenario manager and then
 * fills the field definitions. The selected-elements collection comes first, followed by the
 * label, start and stop time choices, and four read-only volume totals. The time choices are built
 * on demand from the active scenario's result time steps, converted from seconds to the display
 * unit. The Add methods swap in a new collection definition, replacing any existing one of the
 * same name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Water.Forms.Support.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class TotalizingFlowMeterSingleElementEditorModel : SingleElementEditorModelBase, IReportEditorModel
	{
		#region Fields (1) 

		/// <summary>
		/// Source of the domain data set for field setup and time-step lookup; while it is null, no
		/// field definitions are created.
		/// </summary>
		private IScenarioManager m_scenarioManager;
		
		#endregion Fields 

		#region Constructors (1) 

      public TotalizingFlowMeterSingleElementEditorModel(object element, NumericPresentationManager npm, IScenarioManager scenarioManager)
			:base("TotalizingFlowMeterSingleElementEditorModel", npm, element)
		{
			// Must be assigned before InitializeFieldDefinitions runs, because that method adds
			// nothing when ScenarioManager is null.
			m_scenarioManager = scenarioManager;
			InitializeFieldDefinitions();
		}
      
		#endregion Constructors 

		#region Properties (7) 

		protected override string[] ElementProperties
		{
			get { return new string[] {"Label", "StartTimeIndex", "StopTimeIndex"}; }
		}

		public TotalizingFlowMeterElement TotalizingFlowMeter
		{
			get { return (TotalizingFlowMeterElement)Element; }
		}

		public override string Label
		{
         // The model's Name is used as the text key, with no arguments; ReportTypeKey returns the
         // same Name.
         get { return TextManager.Current[Name, new string[] {}]; }
		}

		public int ElementTypeID
		{
			get { return 0; }
		}

		public int ElementId
		{
			// Taken from the element object's hash code, so editor models over the same element
			// report the same id.
			get { return Element.GetHashCode(); }
		}

		public string ReportTypeKey
		{
			get { return Name; }
		}

		public string ElementLabel
		{
			get { return TotalizingFlowMeter.Label; }
		}
	
		#endregion Properties 

		#region Methods (14) 

		// Public Methods (5) 

		public ICollectionFieldDefinition AddSelectedElementsCollectionFieldDefinition(ICollectionFieldListManager collection)
		{
         // Uses the scenario manager's data set, whereas AddElementDetailCollectionFieldDefinition
         // takes the data set as a parameter.
         ICollectionField collectionField = new TotalizingFlowMeterSelectedElementCollectionField(collection, ScenarioManager.DomainDataSet);

            // Remove existing fielddefinition of the same name
         if (FieldDefinitionNamed(collectionField.Name) != null)
            FieldDefinitions.Remove(FieldDefinitionNamed(collectionField.Name));

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(collectionField.Name, typeof(TotalizingFlowMeterSelectedElementCollectionTableEditorModel),
				this, NumericPresentationManager, collectionField, collectionField.Name));
			// Returns the entry just appended; the as cast gives null if it is not an
			// ICollectionFieldDefinition.
			return FieldDefinitions[FieldDefinitions.Count - 1] as ICollectionFieldDefinition;
    }
		
		public ICollectionFieldDefinition AddCalculatorTableCollectionFieldDefinition(ICollectionFieldListManager collection)
		{
			ICollectionField collectionField = new TotalizingFlowMeterCalculatorCollectionField(collection);

			// Remove existing fielddefinition of the same name
			IFieldDefinition existingOne = FieldDefinitionNamed(collectionField.Name);
			if( existingOne != null )
				FieldDefinitions.Remove(existingOne);

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(collectionField.Name, typeof(TotalizingFlowMeterCalculatorCollectionTableEditorModel),
				this, NumericPresentationManager, collectionField, collectionField.Name));
			return FieldDefinitions[FieldDefinitions.Count - 1] as ICollectionFieldDefinition;
		}
		
		public ICollectionFieldDefinition AddElementDetailCollectionFieldDefinition(ICollectionFieldListManager collection, IDomainDataSet domainDataSet)
		{
			ICollectionField collectionField = new TotalizingFlowMeterElementDetailsCollectionField(collection, domainDataSet);
			
			// Remove existing fielddefinition of the same name
			IFieldDefinition existingOne = FieldDefinitionNamed(collectionField.Name);
			if( existingOne != null )
				FieldDefinitions.Remove(existingOne);

			FieldDefinitions.Add(new CollectionDomainFieldDefinition(collectionField.Name, typeof(TotalizingFlowMeterElementDetailsCollectionTableEditorModel),
				this, NumericPresentationManager, collectionField, collectionField.Name));
			return FieldDefinitions[FieldDefinitions.Count - 1] as ICollectionFieldDefinition;
		}
		

		/// <summary>
		/// The position is ignored: the model holds one element, so every position gives the same
		/// id.
		/// </summary>
		public int ElementIdAt( int aiPosition )
		{
			return Element.GetHashCode();
		}
		
		public IList ReportFieldDefinitions()
		{
			// Returns the full, unfiltered list; the property grid subclass offers a filtered copy
			// instead.
			return FieldDefinitions;
		}

		// Protected Methods (1) 

		protected override void InitializeFieldDefinitions()
		{
			if( ScenarioManager != null )
			{
				IField field = null;
				
				// SelectedElementStart FieldDefinition
				ICollectionField collectionField = new TotalizingFlowMeterSelectedElementCollectionField(TotalizingFlowMeter.TotalizingFlowMeterSelectedElementsManager, ScenarioManager.DomainDataSet);

				// Added first, so it sits at index 0; the property grid subclass relies on that
				// position when it drops this entry.
				FieldDefinitions.Add(new CollectionDomainFieldDefinition(collectionField.Name, typeof(TotalizingFlowMeterSelectedElementCollectionTableEditorModel),
					this, NumericPresentationManager, collectionField, collectionField.Name));
				
				// Label Field Definition
				field = new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label");
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
				
				// Start Time
				field = new ObjectAttributeModel(NewStartTimeIndexAttributeDefinition(), Element, "StartTimeIndex");
				// The choices come from GetTimesInDisplayUnits when needed. PickOnly, with Key
				// shown and Value stored, means StartTimeIndex holds the picked time-step index,
				// or int.MaxValue for the last-step entry.
				FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTimesInDisplayUnits);
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

				// Stop Time
				field = new ObjectAttributeModel(NewStopTimeIndexAttributeDefinition(), Element, "StopTimeIndex");
				FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetTimesInDisplayUnits);
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
				((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

				// Net Volume
				field = new ObjectAttributeModel(NewNetVolumeAttributeDefintiion(), Element, "TotalNetVolume");
				// The four volume fields are read-only results. Each binds to a Total… element
				// property, although its attribute definition has a shorter name.
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
				((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

				// Positive Volume
				field = new ObjectAttributeModel(NewPositiveVolumeAttributeDefinition(), Element, "TotalPositiveVolume");
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
				((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

				// Negative Volume
				field = new ObjectAttributeModel(NewNegativeVolumeAttributeDefinition(), Element, "TotalNegativeVolume");
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
				((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

				// Total Volume
				field = new ObjectAttributeModel(NewTotalVolumeAttributeDefinition(), Element, "TotalVolume");
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
				((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
			}
		}
		
		// Private Methods (8)

		private IList GetTimesInDisplayUnits(IFieldDefinition fd, int id)
		{
			IDomainDataSet domainDataSet = ScenarioManager.DomainDataSet;
			// The active scenario id picks both the engine type name and the results that are
			// read.
			int scenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario scenario = domainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
			string strTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
			INumericalEngine numEngine = domainDataSet.NumericalEngine(strTypeName);

			// Placeholder list, replaced once results are found to exist.
			IList retList = new ArrayList(1);

			IResultDataConnection rdc = numEngine.ResultDataConnection;
			if (rdc.HasResults(scenarioId))
			{
				// The connection is opened only if it is not already active.
				if (!rdc.IsActive(scenarioId))
					rdc.Open(scenarioId);

				// if it's a composite engine take the parameters from the active engine.
				double[] arrSecond = null;
				bool bOldHydTimeStep = false, bOldReportTimeSteps = false;
				INumericalEngine actualEngine = null;
				// For a composite engine, the active sub-engine's two time-step flags are saved
				// and cleared, so the read below runs with both switched off.
				if (numEngine is ICompositeNumericalEngine)
				{
					actualEngine = ((ICompositeNumericalEngine)numEngine).GetActiveNumericalEngine(scenarioId);

					if (actualEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
					{
						bOldHydTimeStep = ((ITranslatingTimeStepsResultDataConnection)actualEngine.ResultDataConnection).UseHydrologicTimeSteps;
						bOldReportTimeSteps = ((ITranslatingTimeStepsResultDataConnection)actualEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;
						((ITranslatingTimeStepsResultDataConnection)actualEngine.ResultDataConnection).UseHydrologicTimeSteps = false;
						((ITranslatingTimeStepsResultDataConnection)actualEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = false;
					}
				}

				try
				{
					arrSecond = numEngine.ResultDataConnection.TimeStepsInSeconds(domainDataSet.ScenarioManager.ActiveScenarioID);
				}
				finally
				{
					// Restores the saved flags even if TimeStepsInSeconds throws. For a
					// non-composite engine actualEngine stays null, so nothing is restored.
					if (actualEngine != null && actualEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
					{
						((ITranslatingTimeStepsResultDataConnection)actualEngine.ResultDataConnection).UseHydrologicTimeSteps = bOldHydTimeStep;
						((ITranslatingTimeStepsResultDataConnection)actualEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = bOldReportTimeSteps;
					}
				}

				// convert to display unit
				NumericFormatter nf = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitLabelFormatter)];

				// Converts stored seconds into the formatter's display unit for the labels.
				NumericConversionHandler nch = new NumericConversionHandler(Syrofen.Support.Units.Unit.Seconds, nf);

				retList = new ArrayList(arrSecond.Length);
				// Example: time steps of 0, 3600 and 7200 seconds give three entries with values
				// 0, 1 and 2, plus a last-step entry valued int.MaxValue. With no steps, the list
				// stays empty.
				if (arrSecond.Length > 0)
				{
					for (int i = 0; i < arrSecond.Length; i++)
						retList.Add(new DictionaryEntryEx(TextManager.Current["TotalizingFlowMeterTime", new string[] { nch.ViewStringFromStorageDouble(arrSecond[i]), nf.DisplayUnit.Label }], i));
					retList.Add(new DictionaryEntryEx(TextManager.Current["TotalizingFlowMeter_LastTimeStep", new string[] { }], int.MaxValue));
				}
			}
			else
				retList.Add(new DictionaryEntryEx(TextManager.Current["TFMResultsUnavailable", new string[] { }], 0));

			return retList;
		}


      private IAttributeDefinition NewLabelAttributeDefinition()
      {
         // New meters get the localized NewTotalizingFlowMeter text as their default label.
         return new DisconnectedAttributeDefinition("Label", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
             "TotalizingFlowMeterLabel", TextManager.Current["domainStandardFieldsCategory", new string[] { }], null, TextManager.Current["NewTotalizingFlowMeter", new string[] { }]);
      }
		private IAttributeDefinition NewStartTimeIndexAttributeDefinition()
		{
			// Start and stop are plain unitless ints that default to 0, which is the first entry
			// of the time-step choice list.
			return new DisconnectedAttributeDefinition("StartTimeIndex", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
					"TotalizingFlowMeterStartTimeIndex", TextManager.Current["domainStandardFieldsCategory", new string[] { }], null, 0);
		}
		private IAttributeDefinition NewStopTimeIndexAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("StopTimeIndex", typeof(int), String.Empty, Unit.None, ChoiceValidaterFactory.Current.None(),
					"TotalizingFlowMeterStopTimeIndex", TextManager.Current["domainStandardFieldsCategory", new string[] { }], null, 0);
		}
		private IAttributeDefinition NewNetVolumeAttributeDefintiion()
		{
			// Volumes are stored in cubic feet, shown with the 12_2 volume formatter, grouped
			// under the results category, and default to 0.0.
			return new DisconnectedAttributeDefinition("NetVolume", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeFormatter12_2), Unit.CubicFeet,
				ChoiceValidaterFactory.Current.None(), "TotalizingFlowMeterCalculatorNetVolume", TextManager.Current["TotalizingFlowMeterResults", new string[] { }], null, 0.0);
		}
		private IAttributeDefinition NewPositiveVolumeAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("PositiveVolume", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeFormatter12_2), Unit.CubicFeet,
				ChoiceValidaterFactory.Current.None(), "TotalizingFlowMeterCalculatorPositiveVolume", TextManager.Current["TotalizingFlowMeterResults", new string[] { }], null, 0.0);
		}
		private IAttributeDefinition NewNegativeVolumeAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("NegativeVolume", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeFormatter12_2), Unit.CubicFeet,
				ChoiceValidaterFactory.Current.None(), "TotalizingFlowMeterCalculatorNegativeVolume", TextManager.Current["TotalizingFlowMeterResults", new string[] { }], null, 0.0);
		}
		private IAttributeDefinition NewTotalVolumeAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition("TotalVolume", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.VolumeFormatter12_2), Unit.CubicFeet,
				ChoiceValidaterFactory.Current.None(), "TotalizingFlowMeterCalculatorTotalVolume", TextManager.Current["TotalizingFlowMeterResults", new string[] { }], null, 0.0);
		}

		// Private Properties (1) 

		private IScenarioManager ScenarioManager
		{
			get { return m_scenarioManager; }
		}
		 

		#endregion Methods 
  }
}
