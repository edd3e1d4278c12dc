/*
 * Imports SCADA history as control overrides into the EpaNetEngine calculation options of the
 * active scenario, and can preview the result first. The constructor stores the project,
 * description and tolerance, then derives a default window: it starts at the default historical
 * time and ends one calculation duration later. Dates and times are kept in separate properties
 * and recombined by the private HistoricalStartDateTime and HistoricalEndDateTime. The preview
 * methods and DoImport each fetch the scenario's current override collection, wrap it with the
 * window in a ControlOverridesTarget and pass it to the importer. DoImport also records an
 * undoable calculation-options change. All three act only when GetIsWaterProduct is true.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.Application.Import;
using Syrofen.SCADA.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.SCADA.Forms.Manager.Import
{
	public class HistoricalOverridesImportElement
	{
		/// <summary>
		/// Filled lazily by the ScadaAdapter getter on first use, then reused.
		/// </summary>
		private IScadaAdapter m_scadaAdapter;

		/// <summary>
		/// Initializes a new instance of the <see cref="HistoricalOverridesImportElement"/> class.
		/// </summary>
		public HistoricalOverridesImportElement(IDomainProject domainProject, IApplicationDescription applicationDescription, double relativeChangeTolerance)
		{
			DomainProject = domainProject;
			ApplicationDescription = applicationDescription;
			RelativeChangeTolerance = relativeChangeTolerance;

			// Runs last because it reads DomainDataSet through DomainProject and needs
			// ApplicationDescription.
			InitializeDefaults();
		}


		public HistoricalOverridesSCADAImporter NewInitializedSCADAImporter()
		{
			// Reading ScadaAdapter here may trigger InitializeScadaAdapter, so the numerical
			// engine must already be available.
			return new HistoricalOverridesSCADAImporter(DomainDataSet, ScadaAdapter, RelativeChangeTolerance);
		}

		public ImportStatistics DoImport(SCADAImporter scadaImporter, IApplicationModel applicationModel, HmIDCollection scadaElementsToImport)
		{
			ImportStatistics importStats = new ImportStatistics();

			int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = DomainDataSet.ScenarioManager.Element(activeScenarioId) as IScenario;

			// Do the import/update of overrides in SCADA
			if (SCADAFormsLibrary.GetIsWaterProduct(ApplicationDescription))
			{
				ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
				IEditField field = (IEditField)calcOptionsManager.CalculationOptionsField("ControlOverridesCollection");
				int calcOptionId = activeScenario.CalculationOptionsID("EpaNetEngine");
				// These are the existing overrides held in the calculation options row that the
				// active scenario uses for EpaNetEngine.
				ICollectionFieldListManager oldOverrides = (ICollectionFieldListManager)field.GetValue(calcOptionId);

				ControlOverridesTarget target = new ControlOverridesTarget(oldOverrides, this.HistoricalStartDateTime, this.HistoricalEndDateTime);
				List<HistoricalOverrideElementInfo> overrideElements = ((HistoricalOverridesSCADAImporter)scadaImporter).DoSCADAImport(this.HistoricalStartDateTime, this.HistoricalEndDateTime,
					scadaElementsToImport, UseQuestionableValues, false, target, activeScenarioId);


				IDomainProject domainProject = (IDomainProject)((IDomainApplicationModel)applicationModel).ProjectManager.CurrentProject;
				ModelingElementEventChannel eventChannel = ((DomainApplicationModel)applicationModel).ModelingElementEventChannel;
				// The action is built with the field, the row id and the earlier collection.
				// Running it through the project's UndoManager lets the override change be undone
				// as one step.
				UndoableCalculationOptionsFieldModifiedAction uAction = new UndoableCalculationOptionsFieldModifiedAction(5, "EpaNetEngine", calcOptionId, field, oldOverrides, eventChannel, domainProject);

				uAction.DoAction(domainProject.UndoManager);
			}

			return importStats;
		}


		/// <summary>
		/// Previews the overrides for a single SCADA element id and returns the first element.
		/// Unlike the list overload, it does not update OverrideElements, and it returns null for
		/// non-water products.
		/// </summary>
		public HistoricalOverrideElementInfo PreviewImport(HistoricalOverridesSCADAImporter overriderPreviewer, int scadaElementId)
		{
			HistoricalOverrideElementInfo firstOverrideElement = null;

			int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = DomainDataSet.ScenarioManager.Element(activeScenarioId) as IScenario;

			if (SCADAFormsLibrary.GetIsWaterProduct(ApplicationDescription))
			{
				ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
				IEditField field = (IEditField)calcOptionsManager.CalculationOptionsField("ControlOverridesCollection");
				int calcOptionId = activeScenario.CalculationOptionsID("EpaNetEngine");
				ICollectionFieldListManager oldOverrides = (ICollectionFieldListManager)field.GetValue(calcOptionId);

				ControlOverridesTarget target = new ControlOverridesTarget(oldOverrides, this.HistoricalStartDateTime, this.HistoricalEndDateTime);
				firstOverrideElement = overriderPreviewer.CreateOverridesPreview(this.HistoricalStartDateTime, this.HistoricalEndDateTime,
																		scadaElementId, UseQuestionableValues, false, target, activeScenarioId);
			}
			
			return firstOverrideElement;
		}


		/// <summary>
		/// Passes null as the element id to preview every element, then stores the result in
		/// OverrideElements. For non-water products the stored and returned list is empty.
		/// </summary>
		public List<HistoricalOverrideElementInfo> PreviewImport(HistoricalOverridesSCADAImporter overriderPreviewer)
		{
			List<HistoricalOverrideElementInfo> outOverrideElements = new List<HistoricalOverrideElementInfo>(0);
		
			int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = DomainDataSet.ScenarioManager.Element(activeScenarioId) as IScenario;

			// Get prospective import data
			if (SCADAFormsLibrary.GetIsWaterProduct(ApplicationDescription))
			{
				ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
				IEditField field = (IEditField)calcOptionsManager.CalculationOptionsField("ControlOverridesCollection");
				int calcOptionId = activeScenario.CalculationOptionsID("EpaNetEngine");
				ICollectionFieldListManager oldOverrides = (ICollectionFieldListManager)field.GetValue(calcOptionId);

				ControlOverridesTarget target = new ControlOverridesTarget(oldOverrides, this.HistoricalStartDateTime, this.HistoricalEndDateTime);
				outOverrideElements = overriderPreviewer.CreateOverridesPreview(this.HistoricalStartDateTime, this.HistoricalEndDateTime,
																		null, UseQuestionableValues, false, target, activeScenarioId);
			}
			
			OverrideElements = outOverrideElements;

			return outOverrideElements;
		}


		protected void InitializeDefaults()
		{
			// The default start is taken for the active scenario, and the window length is the
			// calculation duration. For example, a start of 06:00:00 with 86400 s gives an end of
			// 06:00:00 on the next day.
			DateTime defaultDateTime = SCADAFormsLibrary.GetDefaultHistoricalDateTime(DomainDataSet, ApplicationDescription, DomainDataSet.ScenarioManager.ActiveScenarioID);

			double calcDurationInSeconds = SCADAFormsLibrary.GetCalculationDurationInSeconds(DomainDataSet, ApplicationDescription);

			DateTime defaultEndDateTime = defaultDateTime.AddSeconds(calcDurationInSeconds);

			HistoricalStartTime = defaultDateTime;
			// Only the date part of the Date properties and only the hour, minute and second of
			// the Time properties are used when the two are recombined.
			HistoricalStartDate = new DateTime(defaultDateTime.Year, defaultDateTime.Month, defaultDateTime.Day, 0, 0, 0);

			HistoricalEndTime = defaultEndDateTime;
			HistoricalEndDate = new DateTime(defaultEndDateTime.Year, defaultEndDateTime.Month, defaultEndDateTime.Day, 0, 0, 0);
		}


		private void InitializeScadaAdapter()
		{
			// Prefers the main engine's result connection. If that is not a SCADA connection and
			// the engine is composite, it takes the connection of the engine active for the active
			// scenario.
			string mainEngineTypeName = DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();
			INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(mainEngineTypeName);
			Calculations.Scada.Domain.IScadaDataConnection scadaDataConnection = numericalEngine.ResultDataConnection as Calculations.Scada.Domain.IScadaDataConnection;
			if (scadaDataConnection == null && numericalEngine is ICompositeNumericalEngine)
			{
				IResultDataConnection activeResultDataConnection = ((ICompositeNumericalEngine)numericalEngine).GetActiveNumericalEngine(DomainDataSet.ScenarioManager.ActiveScenarioID).ResultDataConnection;
				scadaDataConnection = activeResultDataConnection as Calculations.Scada.Domain.IScadaDataConnection;
			}
			m_scadaAdapter = scadaDataConnection.GetScadaDataReader().ScadaAdapter;
		}


		public IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}


		public IDomainProject DomainProject
		{
			get;
			private set;
		}


		public DateTime HistoricalStartTime
		{
			get;
			set;
		}


		public DateTime HistoricalStartDate
		{
			get;
			set;
		}


		public DateTime HistoricalEndTime
		{
			get;
			set;
		}


		public DateTime HistoricalEndDate
		{
			get;
			set;
		}


		public double RelativeChangeTolerance
		{
			get;
			set;
		}


		public bool UseQuestionableValues
		{
			get;
			set;
		}


		public List<HistoricalOverrideElementInfo> OverrideElements
		{
			get;
			private set;
		}


		protected IApplicationDescription ApplicationDescription
		{
			get;
			set;
		}


		protected IScadaAdapter ScadaAdapter
		{
			get
			{
				if (null == m_scadaAdapter)
				{
					InitializeScadaAdapter();
				}

				return m_scadaAdapter;
			}
		}


		private DateTime HistoricalStartDateTime
		{
			get
			{
				// Merges date and time into one value. Milliseconds are dropped, so a time of
				// 14:30:15.750 becomes 14:30:15 on the chosen date.
				return new DateTime(
				HistoricalStartDate.Year, HistoricalStartDate.Month, HistoricalStartDate.Day,
				 HistoricalStartTime.Hour, HistoricalStartTime.Minute, HistoricalStartTime.Second);
			}
		}


		private DateTime HistoricalEndDateTime
		{
			get
			{
				return new DateTime(
				HistoricalEndDate.Year, HistoricalEndDate.Month, HistoricalEndDate.Day,
				 HistoricalEndTime.Hour, HistoricalEndTime.Minute, HistoricalEndTime.Second);
			}
		}
	}
}
