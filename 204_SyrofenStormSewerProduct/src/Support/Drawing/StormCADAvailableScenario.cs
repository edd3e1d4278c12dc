/*
 * Builds the tooltip text for one scenario in a scenario list. It reads the scenario's label and
 * the flow profile method from its calculation options for one engine, turns that method into
 * localized text, and fills a localized tooltip template with both.
 */
using System;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
    public class StormCADAvailableScenario : AvailableScenarioBase
    {
        public StormCADAvailableScenario(IScenario scenario, NumericPresentationManager npm, IsProjectOpenDelegate projectOpenDelegate)
            : base(scenario, npm, projectOpenDelegate)
        {
        }

        protected override string GenerateScenarioTooltip()
        {
            // An id below 1 gets an empty tooltip, and nothing is looked up.
            if (Id < 1)
            {
                return string.Empty;
            }

            IField labelField = ScenarioManager.ModelingElementField("Label");
            string label = (string)labelField.GetValue(Id);

            IScenario scenario = (IScenario)ScenarioManager.Element(Id);

            // This calculation options record id is the row that the flow profile field is read
            // from next.
            int calcOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");

            IField flowProfileMethod = ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("FlowProfileMethod");
            int flowProfileValue = (int)flowProfileMethod.GetValue(calcOptionsId);

            string flowProfileMethodDesc = String.Empty;
            string key = String.Empty;
            // A value of 0 gives the capacity text and 1 gives the backwater text. Any other value
            // leaves the description empty, so the tooltip still shows the label.
            switch (flowProfileValue)
            {
                case 0:
                    flowProfileMethodDesc = Syrofen.Support.Support.TextManager.Current["flowprofilemethod_capacityanalysistype"];
                    break;
                case 1:
                    flowProfileMethodDesc = Syrofen.Support.Support.TextManager.Current["flowprofilemethod_backwateranalysistype"];
                    break;
                default:
                    break;
            }
            // The label and the method description are passed to the template in that order.
            return Syrofen.Support.Support.TextManager.Current["MelrevikScenarioToolTip", label, flowProfileMethodDesc];
        }
    }
}
