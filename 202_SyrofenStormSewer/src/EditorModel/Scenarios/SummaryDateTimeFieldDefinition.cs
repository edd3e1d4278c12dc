/*
 * Shows a date-and-time scenario result in a summary grid. GetValue and GetValueAt both end in
 * GetFieldValue. That method returns the stored DateTime when the active scenario has results, and
 * the default null text in every other case.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    // This field is similar to SummaryResultFieldDefinition, but handles date/time data rather than
    // double or int
    public class SummaryDateTimeFieldDefinition : SummaryResultFieldDefinition
    {
        /// <summary>
        /// Passes null as the valid element type IDs; this class's GetFieldValue does not check
        /// element types.
        /// </summary>
        public SummaryDateTimeFieldDefinition(IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, int aintActiveScenariOId)
            : base(amodel, resultField, scenarioManager, aintActiveScenariOId, null)
        {
        }

        public override Object GetValue(int aid)
        {
            return GetFieldValue(aid);
        }

        public override Object GetValueAt(int aposition)
        {
            // Turns the grid position into an element ID through the editor model, then reads by
            // ID.
            return GetFieldValue(((IDomainElementEditorModel)EditorModel).ElementIdAt(aposition));
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.DateTime; }
        }

        public override object DefaultValue
        {
            get
            {
                return DefaultNullValue();
            }
        }

        protected override object GetFieldValue(int aid)
        {
            // With no results for the active scenario, nothing is read and the null text is
            // returned.
            if (this.ResultNonTimeVariantField.HasResults(ActiveScenarioId))
            {
                try
                {
                    // A value that is not a DateTime, or any exception (traced at release level),
                    // gives the null text instead.
                    object objectValue = ResultNonTimeVariantField.GetValue(aid, ActiveScenarioId);

                    if (objectValue is DateTime)
                    {
                        return (DateTime)objectValue;
                    }
                    else
                    {
                        return DefaultNullValue();
                    }
                }
                catch (Exception exception)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", exception.ToString());
                    return DefaultNullValue();
                }
            }
            else
            {
                return DefaultNullValue();
            }
        }

        /// <summary>
        /// Missing values show the default null text, so a missing date is not shown as a real
        /// one.
        /// </summary>
        protected override object DefaultNullValue()
        {
            return base.DefaultNullValue();
        }
    }
}
