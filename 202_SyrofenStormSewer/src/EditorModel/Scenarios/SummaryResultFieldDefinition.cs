/*
 * Reads a non-time-variant result for one element in the active scenario and returns it as text
 * for a summary grid. GetFieldValue first checks the element's type against an optional list of
 * allowed type IDs, then whether the scenario has results at all; failing either check gives the
 * localized null text. Int and double values become plain ToString text with no unit conversion.
 * NaN, other types and exceptions all give the null text.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.StormSewer.EditorModel.Scenarios
{
    public class SummaryResultFieldDefinition : ResultNonTimeVariantFieldDefinitionBase
    {
        public SummaryResultFieldDefinition(IEditorModel amodel, IResultNonTimeVariantField resultField, IScenarioManager scenarioManager, int aintActiveScenariOId, int[] aintValidElementTypeIds)
            : base(amodel, resultField, scenarioManager)
        {
            // The scenario ID replaces the -1 field default. The type ID array is kept as passed
            // and may be null.
            m_intActiveScenarioId = aintActiveScenariOId;
            m_intValidElementTypeIds = aintValidElementTypeIds;
        }

        public override string Category
        {
            get
            {
                // While m_stringCategory is null, the base class category is returned.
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

                    if (objectValue is int)
                    {
                        return(((int)objectValue).ToString());
                    }    
                    else if(objectValue is double)
                    {
                        // NaN counts as no result and is shown as the null text, not as the string
                        // NaN.
                        if (!double.IsNaN((double)objectValue))
                        {
                            return ((double)objectValue).ToString();
                        }
                        else
                        {
                            return DefaultNullValue();
                        }
                    }
                    else
                    {
                        return DefaultNullValue();
                    }
                } catch (Exception exception)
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

        protected override object DefaultNullValue()
        {
            return TextManager.Current["hse.FieldDefinitionDefaultNullValue"];
        }

        protected int ActiveScenarioId
        {
            get { return m_intActiveScenarioId; }
        }

        /// <summary>
        /// A null list allows every element. Otherwise the element's type is read from the data set
        /// of the scenario manager, cast to IModelingElementManager. For example, the list {5}
        /// accepts an element of type 5 (IndexOf gives 0) and rejects type 6 (IndexOf gives -1).
        /// </summary>
        private bool IsValidElementTypeId(int aintId)
        {
            if (ValidElementTypeIds == null)
            {// If not set, defaults to all element types are valid.
                return true;
            }
            else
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

        private int[] m_intValidElementTypeIds;
        private string m_stringCategory;
        private int    m_intActiveScenarioId = -1;
    }
}
