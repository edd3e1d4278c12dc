/*
 * Works like SummaryResultFieldDefinition, but a double result is turned into view text by the
 * base class's numeric conversion handler, built on the formatter given to the constructor. Every
 * ID and position reports read-only. A value must pass the same two checks, allowed element type
 * and results present for the active scenario, before it is read. A non-NaN double becomes
 * converted view text, NaN becomes the short no-data text, and anything else, including an int or
 * an exception, becomes the default null text.
 */
using System;
using System.Data;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    public class SummaryResultUnitizedFieldDefinition : UnitizedResultNonTimeVariantFieldDefinitionBase
    {
        /// <summary>
        /// The formatter goes to the base class. Here the scenario ID comes last, after the type ID
        /// array, which is the reverse of the SummaryResultFieldDefinition constructor.
        /// </summary>
        public SummaryResultUnitizedFieldDefinition(IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, NumericFormatter numericFormatter, int[] aintValidElementTypeIds,
                                            int aintActiveScenariOId)
            : base(amodel, resultField, scenarioManager, numericFormatter)
        {
            m_intValidElementTypeIds = aintValidElementTypeIds;
            m_intActiveScenarioId = aintActiveScenariOId;
        }

        // Setting id to readonly from model explicitly does not seem to always stick, so override:
        public override bool GetReadOnly(int aid)
        {
            return true;
        }

        /// <summary>
        /// Position-based access is also reported read-only, whatever the position.
        /// </summary>
        public override bool GetReadOnlyAt(int aposition)
        {
            return true;
        }

        public override string Category
        {
            get
            {
                if (m_stringCategory == null)
                    return base.Category;
                else
                    return m_stringCategory;
            }
        }


        protected override object GetFieldValue(int aid)
        {
            if (IsValidElementTypeId(aid) && this.ResultNonTimeVariantField.HasResults(ActiveScenarioId))
            {
                try
                {
                    Object objectValue = ResultNonTimeVariantField.GetValue(aid, ActiveScenarioId);

                    if ((objectValue is double) && (!double.IsNaN((double)objectValue)))
                    {
                        // The stored double is converted to view text by NumericConversionHandler,
                        // so the units and format shown follow that handler.
                        return NumericConversionHandler.ViewStringFromStorageDouble((double)objectValue);
                    }
                    else if ((objectValue is double) && double.IsNaN((double)objectValue))
                    {
                        // NaN gets its own no-data text, separate from the null text used when
                        // there are no results or the element type is not allowed.
                        return TextManager.Current["NoDataAvailable_ShortText"];
                    }
                    else
                    {
                        return DefaultNullValue();
                    }
                }
                catch (Exception exception)
                {
                    // The trace message is prefixed with this field's Name, so the failing column
                    // can be told apart in the trace.
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, Name + ":GetFieldValue", exception.ToString());
                    return DefaultNullValue();
                }
            }
            else
            {
                return DefaultNullValue();
            }

        }

        protected override object DefaultNullValue()
        {
            return TextManager.Current["hse.FieldDefinitionDefaultNullValue"];
        }

        /// <summary>
        /// Same check as in SummaryResultFieldDefinition: a null array allows every type, and
        /// otherwise the element's type ID must appear in the array.
        /// </summary>
        private bool IsValidElementTypeId(int aintId)
        {
            if (ValidElementTypeIds == null)
            {// If not set, defaults to all element types are valid.
            	return true;
            } else
            {
                IDomainDataSet dataset = ((IModelingElementManager)ScenarioManager).DomainDataSet;

                int lintElementTypeId = dataset.DomainElementTypeID(aintId);

                return (Array.IndexOf(ValidElementTypeIds, lintElementTypeId) > -1);
            }
        }


        private int[] ValidElementTypeIds
        {
            get { return m_intValidElementTypeIds; }
        }

        int ActiveScenarioId
        {
            get { return m_intActiveScenarioId; }
        }

        private int[] m_intValidElementTypeIds;
        private string m_stringCategory;
        private int    m_intActiveScenarioId = -1;

    }
}
