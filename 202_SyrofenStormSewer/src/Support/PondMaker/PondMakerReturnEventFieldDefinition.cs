/*
 * Defines an editor field that shows a return event value taken from another scenario. For each
 * row, the scenario id field names a scenario, and the wrapped attribute's value for that scenario
 * is shown. A missing scenario id or a NaN double both show as a short not-available text. The
 * label depends on whether the field stands for the design or the target scenario.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using StormCalculations = Syrofen.Calculations.StormSewer;

namespace Syrofen.StormSewer.Support.PondMaker
{
    public class PondMakerReturnEventFieldDefinition : DomainFieldDefinition
    {
        IField m_ScenarioIDField;
        bool m_IsDesignScenario;

        public PondMakerReturnEventFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, 
            string aname, object adefaultValue, IField scenarioIdField, bool isDesignScenario) 
            : base(aeditormodel, anattribute, aname, adefaultValue)
        {
            m_ScenarioIDField = scenarioIdField;
            m_IsDesignScenario = isDesignScenario;
        }

        protected override object GetAttributeValue(int aid)
        {
            object value = m_ScenarioIDField.GetValue(aid);
            if (value != null)
            {
                // The cast assumes the scenario id field holds a boxed int.
                int scenarioid = (int)value;
                object val = Attribute.GetValue(scenarioid);
                // Non-double values pass through unchanged, and doubles pass only when they are
                // not NaN. For example, 25.0 is shown, while NaN falls through to the
                // not-available text.
                if ((!(val is Double)) || (!Double.IsNaN((Double)val)))
                {
                    return val;
                }
            }
            return TextManager.Current["notAvailable_short"];
        }

        protected override string DefaultLabel
        {
            get 
            {
                return m_IsDesignScenario ? 
                    TextManager.Current["DesignScenarioReturnEventLabelKey"] :
                    TextManager.Current["TargetScenarioReturnEventLabelKey"];
            }
        }
    }

}
