#region

using System;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Class represents a hydraulic summary result QueryableFieldBase.
    /// </summary>
    public class SummaryResultUnitizedFieldDefinition : 
        UnitizedResultNonTimeVariantFieldDefinitionBase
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
        /// Initializes a SummaryResultUnitizedFieldDefinition object with an instance of the resultField.
        /// </summary>
        public SummaryResultUnitizedFieldDefinition(
            IEditorModel amodel,
            IResultNonTimeVariantField resultField,
            IScenarioManager scenarioManager, NumericFormatter numericFormatter,
            int[] aintValidElementTypeIds,
            int  aintActiveScenariOId) :
            base(amodel, resultField, scenarioManager, numericFormatter)
        {
            m_intValidElementTypeIds = aintValidElementTypeIds;
            m_intActiveScenarioId = aintActiveScenariOId;
        }

        #endregion
        #region properties

        public override bool GetReadOnly(int aid)
        {
            return true;
        }


        public override bool GetReadOnlyAt(int aposition)
        {
            return true;
        }
        /// <summary>
        /// Gets and sets the category.
        /// </summary>
        public override string Category
        {
            get
            {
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
            if (IsValidElementTypeId(aid) && ResultNonTimeVariantField.HasResults(ActiveScenarioId))
            {
                try
                {
                    object objRetVal;
                    objRetVal = ResultNonTimeVariantField.GetValue(aid, ActiveScenarioId);

                    // Check whether the value returned was a 'double'.
                    if (objRetVal is double && !double.IsNaN((double)objRetVal))
                    {
                        return NumericConversionHandler.ViewStringFromStorageDouble((double)objRetVal);
                    }
                    else if (objRetVal is double && double.IsNaN((double)objRetVal))
                    {
                        return TextManager.Current["NoDataAvailable_ShortText"];
                    }
                    else
                        return DefaultNullValue();
                }
                catch (Exception ex)
                {
                    TraceLibrary.WriteLine(HmTraceLevel.Release, this, Name + ":GetFieldValue", ex.ToString());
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

        #region private methods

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
            int intTypeId = idds.DomainElementTypeID(aintId);

            return Array.IndexOf<int>(ValidElementTypeIds,intTypeId) > -1;
        }


        private int[] ValidElementTypeIds
        {
            get { return m_intValidElementTypeIds; }
        }

        private int ActiveScenarioId
        {
            get { return m_intActiveScenarioId; }
        }
        #endregion

        #endregion
    }
}
