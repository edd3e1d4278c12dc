#region

using System;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Class represents a summary result QueryableFieldBase.
    /// </summary>
    public class SummaryResultFieldDefinition : 
        ResultNonTimeVariantFieldDefinitionBase
    {
        #region data members
        
        /// <summary>
        /// The domain element type ids which the field definition is
        /// valid for, if its null, the field definition is valid for
        /// all domain element type ids.
        /// </summary>
        private int[] m_intValidElementTypeIds;

        /// <summary>
        /// This sapecifies the category of this field definition.
        /// </summary>
        private string m_stringCategory;

        /// <summary>
        /// Active Scenario ID to get the value.
        /// </summary>
        private int m_intActiveScenarioId = -1;
        #endregion
        #region constructors

        /// <summary>
        /// A null element type array makes the field valid for every element type; the scenario ID
        /// fixes which results every lookup reads.
        /// </summary>
        public SummaryResultFieldDefinition(
            IEditorModel amodel, 
            IResultNonTimeVariantField resultField,
            IScenarioManager scenarioManager,
            int aintActiveScenariOId, 
            int[] aintValidElementTypeIds) : 
            base(amodel, resultField,
            scenarioManager)
        {
            m_intActiveScenarioId = aintActiveScenariOId;
            m_intValidElementTypeIds = aintValidElementTypeIds;
        }
        #endregion
        #region properties

        /// <summary>
        /// Gets and sets the category.
        /// </summary>
        public override string Category
        {
            get
            {
                // The category field is never assigned here, so the base category is returned
                // unless a subclass sets it.
                if (m_stringCategory == null)
                {
                    return base.Category;
                }
                else
                {
                    return m_stringCategory;
                }
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Gets the field value for a domain element which has the 
        /// specified ID.
        /// </summary>
        protected override object GetFieldValue(int aid)
        {
            // Wrong element types and scenarios without results both show the default null text
            // instead of throwing.
            if (IsValidElementTypeId(aid) && 
                this.ResultNonTimeVariantField.HasResults(ActiveScenarioId))
            {
                try
                {
                    object oRetVal;
                    oRetVal = this.ResultNonTimeVariantField.GetValue(aid, ActiveScenarioId);
                    // Check whether the value returned was an 'integer'.
                    if (oRetVal is int)
                        return oRetVal.ToString();

                    // Check whether the value returned was a 'double'.
                    if (oRetVal is double)
                    {
                        // NaN marks a missing result, so it shows the null text rather than the
                        // string "NaN".
                        if (!double.IsNaN((double)oRetVal))
                            return oRetVal.ToString();
                        else
                            return DefaultNullValue();
                    }

                    // For all other conditions, return the default null value.
                    return DefaultNullValue();
                    
                }
                catch (Exception ex)
                {
                    // Any failure while reading a result is logged and shown as the null text, so
                    // one bad cell never stops the table from drawing.
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", ex.ToString()); 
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
            // The null value is localized display text, not a null reference, so callers cannot
            // test for null to find missing results.
            return TextManager.Current["hse.FieldDefinitionDefaultNullValue"];
        }

        #region private methods

        /// <summary>
        /// Returns active scenario id.
        /// </summary>
        protected int ActiveScenarioId
        {
            get { return m_intActiveScenarioId; }
        }

        /// <summary>
        /// Checks whether a domain element with a specified ID is
        /// of one of the valid domain element types.
        /// </summary>
        private bool IsValidElementTypeId(int aintId)
        {
            if (ValidElementTypeIds == null)
            {
                return true;
            }

            IDomainDataSet idds = ScenarioManager.DomainDataSet;
            // Each check asks the data set for the element's type, one lookup per cell.
            int intTypeId = idds.DomainElementTypeID(aintId);

            return Array.IndexOf<int>(ValidElementTypeIds,intTypeId) > -1;
        }


        private int[] ValidElementTypeIds
        {
            get { return m_intValidElementTypeIds; }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Shows a DateTime result for any element type, since null is passed for the valid type list.
    /// </summary>
    public class SummaryDateTimeFieldDefinition : SummaryResultFieldDefinition
    {
        #region constructors

        public SummaryDateTimeFieldDefinition(
            IEditorModel amodel,
            IResultNonTimeVariantField resultField,
            IScenarioManager scenarioManager,
            int aintActiveScenariOId)
            : base(amodel, resultField,
            scenarioManager, aintActiveScenariOId, null)
        {
        }
        #endregion

        #region methods
        
        public override object GetValue(int aid)
        {
            return GetFieldValue(aid);
        }


        public override object GetValueAt(int aposition)
        {
            // The position is turned into an element ID first, so the same value path serves
            // lookups by ID and by row.
            return GetFieldValue(((IDomainElementEditorModel)EditorModel).ElementIdAt(aposition));
        }


        /// <summary>
        /// Overrides ISelectableField interface's FieldDataType.
        /// </summary>
        public override FieldDataType FieldDataType
        {
            get { return Syrofen.Support.Support.FieldDataType.DateTime; }
        }

        public override object DefaultValue
        {
            get { return DefaultNullValue(); }
        }
        #endregion

        protected override object GetFieldValue(int aid)
        {
            // Unlike the base class, no element type check is made here.
            if (this.ResultNonTimeVariantField.HasResults(ActiveScenarioId))
            {
                try
                {
                    object oRetVal;
                    oRetVal = this.ResultNonTimeVariantField.GetValue(aid, ActiveScenarioId);
                    // Check whether the value returned was a DateTime
                    if (oRetVal is DateTime)
                        return (DateTime)oRetVal;

                    // For all other conditions, return the default null value.
                    return DefaultNullValue();
                }
                catch (Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetFieldValue", ex.ToString());
                    return DefaultNullValue();
                }
            }
            else
            {
                return DefaultNullValue();
            }
        }

        /// <summary>
        /// The default null text is returned when there is no value, so a missing date is not
        /// shown as a real one.
        /// </summary>
        protected override object DefaultNullValue()
        {
            return base.DefaultNullValue();
        }
    }
}
