/*
 * Validates the calculation options page. When a minimum time interval is specified, every
 * duration must be a whole multiple of it; otherwise the page passes without checks.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	public class ScenarioWizardCalculationOptionsPageControlModel : ScenarioWizardControlModelBase
	{
		#region Constructors

        public ScenarioWizardCalculationOptionsPageControlModel(IApplicationModel applicationModel, ScenarioWizardEditorModel scenarioWizardEditorModel) : base(applicationModel, scenarioWizardEditorModel) { }

		public override void Dispose() { }

		public string Validate()
		{
			if (ScenarioWizard.SpecifyMinimumTimeInterval)
			{
				// The interval is held in seconds and durations are compared in minutes, so 30
				// seconds becomes 0.5. A 15 minute duration then passes, while 10.25 leaves a
				// remainder of 0.25 and fails.
				double minimumTimeIntervalMinute = Unit.Minutes.ConvertFrom(ScenarioWizard.MinimumTimeInterval, Unit.Seconds);
				bool valid = true;
				// Every element in the duration manager is checked, whether or not it is marked
				// for use, and the first failure stops the loop.
				foreach (DurationElement duration in ScenarioWizard.DurationManager.Elements())
				{
					if (!MathLibrary.EqualsWithinAbsoluteTolerance(duration.Duration % minimumTimeIntervalMinute, 0.0, 0.00000001))
					{
						valid = false;
						break;
					}
				}

				if (!valid)
				{
					return TextManager.Current["ScenarioWizard_MinimumTimeIntervalInvalid"];
				}
			}
			// Null means valid; a non-null return is the localized message to show.
			return null;
		}

		#endregion

		#region Properties

		public override string Description
		{
			get { return TextManager.Current["ScenarioWizard_CalculationOptionsPageDescription"]; }
		}

		public override string Title
		{
			get { return TextManager.Current["ScenarioWizard_CalculationOptionsPageTitle"]; }
		}

		#endregion
	}
}
