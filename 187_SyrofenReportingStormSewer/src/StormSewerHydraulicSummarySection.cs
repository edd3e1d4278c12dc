/*
 * Builds a report's hydraulic summary section for one scenario. The calculation-option fields it
 * lists depend on the name of the scenario's active numerical engine. InitializeSectionItemsImpl
 * looks up the scenario and the engine name, then hands off to one of four private helpers. Each
 * helper replaces the section title with an engine-specific text and adds its option rows through
 * the inherited AddHydraulicSummaryOption. So SectionTitle returns the generic title set in the
 * constructor until InitializeSectionItemsImpl has run, and the engine-specific one after that.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Reporting.StormSewer
{
	public class StormSewerHydraulicSummarySection : HydraulicSummarySectionBase
	{
		/// <summary>
		/// Localized title text. It starts as the generic hydraulic summary title and is
		/// overwritten by whichever engine helper runs.
		/// </summary>
		private string m_sectionTitle;

		public  StormSewerHydraulicSummarySection(IDomainProject domainProject, int scenarioID) : base(domainProject, scenarioID) 
		{
			m_sectionTitle = TextManager.Current["hr_Section_HydraulicSummary"];
		}


		/// <summary>
		/// Engine names are matched by exact, case-sensitive string comparison. Any name other than
		/// the four listed ends in an InvalidOperationException before any row is added or the
		/// title changes.
		/// </summary>
		override protected void InitializeSectionItemsImpl()
		{
			IScenario scenario = DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;

			string enginName = Syrofen.Domain.ModelingObjects.ActiveEngineLibrary.GetActiveNumericalEngineName(DomainProject.DomainDataSet, ScenarioID);

			if (enginName == "CivilStormDynamicEngine")
			{
				// Add for Civil Storm Dynamic
				AddImplicitFields(scenario);
			}
			else if (enginName == "GVFPressureEngine")
			{
				// Add for GVF Pressure
				AddGVFConvexFields(scenario);
			}
			else if (enginName == "GVFEngine")
			{
				// Add for GVF rational
				AddGVFRationalFields(scenario);
			}
			else if (enginName == "SwmmEngine")
			{
				// Add for SWMM
				AddExplicitFields(scenario);
			}
			else
			{
				// A newly supported engine needs its own branch and helper here, otherwise
				// building the report fails at this point.
				throw( new InvalidOperationException("Unknown engine name:  " + enginName ));
			}
		}

		public override string SectionTitle
		{
			get { return m_sectionTitle; }
		}

		/// <summary>
		/// Rows appear in the section in the order of these calls. Date and time options use the
		/// overload that also takes a DateTimeType; the rest use the one without it.
		/// </summary>
		private void AddImplicitFields(IScenario scenario)
		{
			m_sectionTitle = TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"];
			// Add for Civil Storm Dynamic
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
                "HmiActiveSubNumericalEngine");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "BaseDate", DateTimeType.DateOnly);
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "AnalysisStartTime", DateTimeType.TimeOnly);
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "EpsType_Duration");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "CivilStormDynamicEngine_OutputIncrement");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "CivilStormDynamicEngine_CalcTimeStep");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "CivilStormDynamicEngine_ReceedingLimbMultiplier");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "PondPackNumericalEngine_MiniumumTc");
            
		}

		/// <summary>
		/// The rows depend on the stored TimeAnalysisType. When it is 0, only the calculation type
		/// follows the two common rows and the method returns. Any other value adds the six
		/// time-related rows instead. For example, value 0 gives three rows in total and value 1
		/// gives eight.
		/// </summary>
		private void AddGVFConvexFields(IScenario scenario)
		{
			m_sectionTitle = TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"];
			// GVF convex analysis only
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
                "HmiActiveSubNumericalEngine");

            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "TimeAnalysisType");

			// The int cast unboxes the object returned by GetCalculationOptionsFieldValue, so it
			// throws if the stored value is null or a boxed type other than int.
			if ((int)GetCalculationOptionsFieldValue(scenario, "TimeAnalysisType") == 0)
			{
				AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
				  "GvfCalculationType");
				 return;
			}
			
			// GVF Dynamic only
			AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "BaseDate", DateTimeType.DateOnly);
			AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "AnalysisStartTime", DateTimeType.TimeOnly);
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "EpsType_Duration");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "EpsType_HydraulicTimeStep");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "PondPackNumericalEngine_MiniumumTc");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "EpsType_HydrologicTimeStep");
			
		}

		/// <summary>
		/// Adds only three rows, none of them a date or time option.
		/// </summary>
		private void AddGVFRationalFields(IScenario scenario)
		{
			m_sectionTitle = TextManager.Current["hmiactivesubnumericalengine_gvfengine"];
			// GVF rational analysis only
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
                "HmiActiveSubNumericalEngine");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "GvfCalculationType");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "GVFEngine_MinimumTimeOfConcentration");


		}

		/// <summary>
		/// Adds ten rows. It is the only helper that lists the report start time and report start
		/// date, each with its own DateTimeType.
		/// </summary>
		private void AddExplicitFields(IScenario scenario)
		{
			m_sectionTitle = TextManager.Current["hmiactivesubnumericalengine_swmmengine"];
			// Add for SWMM
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
                "HmiActiveSubNumericalEngine");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "BaseDate", DateTimeType.DateOnly);
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "AnalysisStartTime", DateTimeType.TimeOnly);
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "DurationType");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "EpsType_Duration");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "SwmmCalcOptionsType_RoutingTimeStep");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "SwmmCalcOptionsType_SwmmOutputIncrement");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "PondPackNumericalEngine_MiniumumTc");
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "SwmmCalcOptionsType_ReportStartTime", DateTimeType.TimeOnly);
            AddHydraulicSummaryOption(scenario, "IxsalioProductEngine",
              "SwmmCalcOptionsType_ReportStartDate", DateTimeType.DateOnly);
			
		}

		/// <summary>
		/// Resolves the scenario's calculation options ID for the engine's options manager, then
		/// reads the named field at that ID from the same manager. It returns the raw boxed value.
		/// </summary>
		private object GetCalculationOptionsFieldValue(IScenario scenario, string name)
		{
			int ID = scenario.CalculationOptionsID( "IxsalioProductEngine" );
			return DomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager( 
				"IxsalioProductEngine" ).CalculationOptionsField(name).GetValue(ID) ;
		}
	}
}
