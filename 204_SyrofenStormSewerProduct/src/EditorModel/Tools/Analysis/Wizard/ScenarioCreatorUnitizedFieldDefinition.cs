using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard
{
	[Serializable]
	public class ScenarioCreatorUnitizedFieldDefinition : UnitizedFieldDefinition
	{
		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="ScenarioCreatorUnitizedFieldDefinition"/> class.
		/// </summary>
		/// <param name="aam">a element editor model</param>
        /// <param name="aad">an attribute definition</param>
        /// <param name="asName">field name</param>
        /// <param name="aformatter">numeric formatter for the attribute</param>
        public ScenarioCreatorUnitizedFieldDefinition(IElementEditorModel aam, IField aad, string asName, NumericFormatter aformatter)
            : base(aam, aad, asName, aformatter)
		{
			// New definitions start with set values enabled; callers turn it off through
			// SetSupportsSetValues.
			m_supportsSetValues = true;
		}
		#endregion Constructors 
        #region Fields (1) 

        private bool m_supportsSetValues;
        #endregion Fields 

        #region Properties (5) 

        /// <summary>
        /// Gets or sets the delegate used to fetch a field value.
        /// </summary>
        public GetValueDelegate GetValueDelegate { get; set; }

        public int AttributeId
        {
            get { return AttributeModel.Id; }
        }

        /// <summary>
        /// Gets the storage unit of the attribute.
        /// </summary>
        public Unit StatisticsStorageUnit
        {
            // The unit is looked up each time from the current conversion manager by the field's
            // storage unit index.
            get { return UnitConversionManager.Current.UnitAt(((IUnitizedField)AttributeModel).StorageUnitIndex); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports set values.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance supports set values; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsSetValues
        {
            get { return m_supportsSetValues; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports statistics.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance supports statistics; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsStatistics
        {
            // Statistics are never offered for scenario creator fields.
            get { return false; }
        }

        #endregion Properties 

        #region Methods (9) 

        /// <summary>
        /// Gets the readonly at.
        /// </summary>
        /// <param name="aiId">The Id.</param>
        /// <returns></returns>
        public bool GetReadOnly(int aiId)
        {
            // Looked up by element Id, not by row position.
            return GetReadOnlyAt(aiId);
        }

		/// <summary>
		/// Gets the value at.
		/// </summary>
		/// <param name="aposition">The position.</param>
		/// <returns></returns>
        public override object GetValueAt(int aposition)
        {
            return base.GetValueAt(aposition);
        }

        /// <summary>
        /// Gets the value at.
        /// </summary>
        /// <param name="aiId">The Id.</param>
        /// <returns></returns>
        public object GetValue(int aiId)
        {
            return AttributeModel.GetValue(aiId);
        }

		/// <summary>
		/// Gets the IDictionary of the values.
		/// </summary>
		/// <returns>the values</returns>
        public IDictionary GetValues()
		{
			return AttributeModel.GetValues(); 
		}

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="aiId">The aiid.</param>
        /// <param name="aobject">The aobject.</param>
        public void SetValue(int aiId, object aobject)
        {
            (AttributeModel as IEditField).SetValue(aiId, aobject);
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="newValue">The new value in display units.</param>
        public void SetValues(SetValuesOperation operation, object newValue)
        {
            //Set values for all elements of the table
            HmIDCollection checkedElementIds = new HmIDCollection(EditorModel.Count);
            // Every row currently in the scenario table is collected, so the operation reaches all
            // listed elements, not only the selected ones.
            for (int i = 0; i < EditorModel.Count; i++)
            {
                // This cast assumes the owning editor model is a ScenarioCreatorTableModel; any
                // other model throws here.
                checkedElementIds.Add(((ScenarioCreatorTableModel)EditorModel).ElementIdAt(i));
            }
            FilterContextCollection localFilterContext = new FilterContextCollection();
            localFilterContext.IdsToFilter = checkedElementIds;
            // The incoming value is in display units and is converted to storage units before it
            // is applied. Casting to double throws if newValue is not a boxed double.
            var toSet = StorageUnit.ConvertFrom((double)newValue, NumericFormatter.DisplayUnit);
            (AttributeModel as ISelectableField).SetValues(operation, toSet, localFilterContext);
        }

        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="aiId">The Id.</param>
        /// <param name="aobject">The aobject.</param>
        /// <returns></returns>
        public string Validate(int aiId, object aobject)
        {
            // Every value is accepted; an empty string means no error.
            return string.Empty;
        }

        /// <summary>
        /// Map delegate to fetch a field value
        /// </summary>
        /// <param name="aposition">The position.</param>
        protected override object GetAttributeValue(int aposition)
        {
            // A delegate, when assigned, fully replaces the base lookup for every position.
            if (GetValueDelegate != null)
            {
                return GetValueDelegate(this, aposition);
            }

            return base.GetAttributeValue(aposition);
        }

        public void SetSupportsSetValues(bool supportsSetValues)
        {
            m_supportsSetValues = supportsSetValues;
        }

        #endregion Methods 
    }
}
