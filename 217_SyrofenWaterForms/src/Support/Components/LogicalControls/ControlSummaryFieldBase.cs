/*
 * Shared engine for logical control summary fields: GetValue gives each positive id a cached raw
 * description, initially the default value, then asks the subclass to expand it. It passes the
 * result to SaveExpandedDescription or SaveSummary, depending on the prefixed mode. Subclasses
 * supply the expansion, the mask hooks, the save steps and the mask lists. The base class adds a
 * mask dispatcher, per-instance caching of resource texts, and numeric formatting through the
 * presentation units manager taken from the field dictionary. The reporting flag is static, so it
 * is shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    /// <summary>
    /// Acts as an edit field only for raw descriptions: Id is 0, SetValues does nothing and
    /// GetValues without ids throws.
    /// </summary>
    public abstract class ControlSummaryFieldBase : IEditField, IDisposable
    {
        #region Member Variables
        /// <summary>
        /// Raw descriptions by id, created on first use by the Descriptions property and filled by
        /// SetValue or by GetValue with the default value.
        /// </summary>
        private IHmIDToObjectDictionary m_dictionaryDescriptions;
        /// <summary>
        /// Numeric formatting information per field type; emptied by ResetCache for ids below 1.
        /// </summary>
        private Dictionary<IFieldType, NumericValueInformation> m_numericValueInformation;
        private IDictionary m_dictionaryFields;
        private IDomainDataSet m_dataSet;
        private bool m_boolIsPrefixed;
        private bool m_boolIsComposite;
        private IPresentationUnitsManager m_managerNumericPresentation;
        /// <summary>
        /// Static: setting IsReporting through any instance changes the template choice of every
        /// summary field.
        /// </summary>
        private static bool m_boolIsReporting;
        private string[] m_validMasks;
        private string[] m_defaultMasks;
        private StringDictionary m_localTextCache;
        #endregion

        #region Constructors
        public ControlSummaryFieldBase(IDictionary adictionaryFields, IDomainDataSet adataSet, bool aboolIsPrefixed)
        {
            m_dictionaryFields = adictionaryFields;
            m_dataSet = adataSet;
            m_boolIsPrefixed = aboolIsPrefixed;
            // The dictionary must hold a presentation units manager, or null, under this key; any
            // other type makes the cast throw.
            NumericPresentationManager = (IPresentationUnitsManager)adictionaryFields["NumericPresentationManager"];
        }
        #endregion
        #region IDisposable Members
        /// <summary>
        /// Drops the references to the data set, fields and numeric info, so Fields and
        /// DomainDataSet return null afterwards; the descriptions and text cache are kept.
        /// </summary>
        public void Dispose()
        {
            m_dataSet = null;
            m_dictionaryFields = null;
            m_numericValueInformation = null;
        }
        #endregion
        #region IField Members

        public abstract string Name { get; }

        public abstract object DefaultValue { get; }

        public object GetValue(int id)
        {
            // Ids below 1 get an empty string, and nothing is cached or saved for them.
            if (id < 1) { return string.Empty; }
            // When no description is held for the id, DefaultValue is stored first; the string
            // cast below then needs DefaultValue to be a string.
            if (this.Descriptions[id] == null)
            {
                m_intTempId = id;
                this.Descriptions[id] = this.DefaultValue;
            }
            // SetValue stores any object, so a non-string value stored there makes this cast
            // throw.
            string stringSummary = this.ExpandDescription((string)Descriptions[id], id);
            // A null expansion is retried once with the same arguments; if it is null again, null
            // is saved and returned.
            if (stringSummary == null)
            {
                stringSummary = this.ExpandDescription((string)Descriptions[id], id);
            }
            // The save step runs on every read, not only when the text changes.
            if (!IsPrefixed)
            {
                this.SaveExpandedDescription(id, stringSummary);
            }
            else
            {
                this.SaveSummary(id, stringSummary);
            }
            return stringSummary;
        }
        public IDictionary GetValues(HmIDCollection ids)
        {
            // Each id goes through GetValue, so reading many ids also saves many summaries; ids
            // below 1 map to empty strings.
            IHmIDToObjectDictionary result = new HmIDToObjectHashtable(ids.Count);
            for (int i = 0; i < ids.Count; ++i)
            {
                result[ids[i]] = this.GetValue(ids[i]);
            }
            return result;
        }
        public IDictionary GetValues()
        {
            throw new NotSupportedException("GetValues not supported.");
        }
        public void SetValue(int aintId, object value)
        {
            // Ids below 1 are ignored; the value replaces the cached raw description used by the
            // next GetValue.
            if (aintId > 0)
            {
                this.Descriptions[aintId] = value;
            }
        }
        public void SetValues(SetValuesOperation operation, object value)
        { }
        public void ResetCache()
        { 
            ResetCache(-1);
        }
        /// <summary>
        /// Only an id below 1 clears the numeric info, and a positive id does nothing; the
        /// parameterless overload passes -1, so it always clears.
        /// </summary>
        public void ResetCache(int aintId)
        { 
            if(aintId < 1)
            {
                NumericValueInfo.Clear();   
            }
        }


        #region Properties
        public static bool IsReporting
        {
            get
            {
                return m_boolIsReporting;
            }
            set
            {
                m_boolIsReporting = value;
            }
        }
        public bool IsPrefixed
        {
            get
            {
                return m_boolIsPrefixed;
            }
        }

        /// <summary>
        /// Subclasses may override this; ControlSummaryField fixes it at false.
        /// </summary>
        public virtual bool IsComposite
        {
            get
            {
                return m_boolIsComposite;
            }
            set
            {
                m_boolIsComposite = value;
            }            
        }
        public int Id
        {
            get
            {
                return 0;
            }
        }

        public string Notes
        {
            get
            {
                return null;
            }
            set
            { }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Text;
            }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[this.Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return "";
            }
            set
            {
            }
        }
        #endregion
        #endregion
        #region Virtual Methods
        protected virtual string ExpandMask(string astringMask, int aintId)
        {
            string returnText = astringMask;

            // Matches the whole mask string exactly; any other text is returned unchanged.
            // Example: "%v" goes to ExpandValueMask, while "%x" comes back as "%x".
            switch (astringMask)
            {
                case "%#"://Control element
                    returnText = ExpandControlElementLabel(astringMask, aintId);
                    break;
                case "%e": //Element
                    returnText = ExpandElementMask(astringMask, aintId);
                    break;
                case "%a": //Action 
                    returnText = ExpandActionMask(astringMask, aintId);
                    break;
                case "%o": //Operator
                    returnText = ExpandOperator(astringMask, aintId);
                    break;
                case "%v": //Value
                    returnText = ExpandValueMask(astringMask, aintId);
                    break;
                case "%u":
                    returnText = ExpandUnitMask(astringMask, aintId);
                    break;
            }

            return returnText;
        }
        #endregion
        #region Protected Methods
        protected string GetNumericValue(IUnitizedField afieldUnit, IFieldType afieldType, int aintId)
        {
            // An unboxing cast: the unitized field must return a double for this id. GetValue gives
            // it in the field's working unit (the control wizard sets feet on the shared field).
            double val = (double)afieldUnit.GetValue(aintId);
            // Formats with the field type's numeric formatter, naming the field's working unit,
            // found by its index in the unit conversion manager, as the unit the value is in.
            return NumericPresentationManager.StringFromDoubleUnit(val, afieldType.NumericFormatterName, UnitConversionManager.Current.UnitAt(afieldUnit.WorkingUnitIndex));
        }
        /// <summary>
        /// Only the field type's formatter name is used; the field and id are ignored. The display
        /// unit label is trimmed of surrounding spaces.
        /// </summary>
        protected string GetNumericValueUnit(IUnitizedField afieldUnit, IFieldType afieldType, int aintId)
        {
            return NumericPresentationManager.GetDisplayUnitFor(afieldType.NumericFormatterName).Label.Trim();
        }
        protected string FastGetResourceStringForKey(string key)
        {
            return FastGetResourceStringForKey(key, false);
        }
        /// <summary>
        /// One cache serves both lookup forms and is keyed only by the key, so whichever form first
        /// returns non-null text for a key decides what all later calls get, whatever flag they
        /// pass.
        /// </summary>
        protected string FastGetResourceStringForKey(string key, bool preventParamterReplacement)
        {
            string val = LocalTextCache[key];
            if (val == null)
            {
                if (preventParamterReplacement)
                {
                    val = TextManager.Current.GetStringWithoutParameterLookup(key); //Sets the value in case it is null.
                }
                else
                {
                    val = TextManager.Current[key]; //Sets the value in case it is null.
                }

                // If the text manager returns null, the entry holds null, so the next call misses the
                // cache and looks the key up again.
                LocalTextCache[key] = val;
            }
            return val;
        }
        #endregion
        #region Abstract Methods
        protected abstract string ExpandDescription(string astringUnExpandedDescription, int aintId);
        protected abstract string ExpandControlElementLabel(string astringMask, int aintId);
        protected abstract string ExpandElementMask(string astringMask, int aintId);
        protected abstract string ExpandActionMask(string astringMask, int aintId);
        protected abstract string ExpandOperator(string astringMask, int aintId);
        protected abstract string ExpandValueMask(string astringMask, int aintId);
        protected abstract string ExpandUnitMask(string astringMask, int aintId);
        protected abstract void SaveSummary(int aintId, string astringSummary);
        protected abstract void SaveExpandedDescription(int aintId, string astringDescription);
        protected abstract bool GetIsComposite(int id);
        protected abstract string[] GetValidMasks();
        protected abstract string[] GetDefaultMasks();
        #endregion
        #region Support Properties
        /// <summary>
        /// Computed once through GetValidMasks; a null result is requested again on the next
        /// access.
        /// </summary>
        protected string[] ValidMasks
        {
            get
            {
                if (m_validMasks == null)
                {
                    m_validMasks = this.GetValidMasks();
                }
                return m_validMasks;
            }
        }
        protected string[] DefaultMasks
        {
            get
            {
                if (m_defaultMasks == null)
                {
                    m_defaultMasks = this.GetDefaultMasks();
                }
                return m_defaultMasks;
            }
        }

        /// <summary>
        /// NumericPresentationManager
        /// </summary>
        protected IPresentationUnitsManager NumericPresentationManager
        {
            get
            {
                return m_managerNumericPresentation;
            }
            private set
            {
                m_managerNumericPresentation = value;
            }
        }
        /// <summary>
        /// Fields
        /// </summary>
        protected IDictionary Fields
        {
            get
            {
                return m_dictionaryFields;
            }
        }
        /// <summary>
        /// DomainDataSet
        /// </summary>
        protected IDomainDataSet DomainDataSet
        {
            get
            {
                return m_dataSet;
            }
        }
        #endregion
        #region Private Properties
        /// <summary>
        /// Created lazily with 16 as its initial size argument.
        /// </summary>
        private IHmIDToObjectDictionary Descriptions
        {
            get
            {
                if (this.m_dictionaryDescriptions == null)
                {
                    this.m_dictionaryDescriptions = new HmIDToObjectHashtable(16);
                }
                return m_dictionaryDescriptions;
            }
        }
        private StringDictionary LocalTextCache
        {
            get
            {
                if (m_localTextCache == null)
                {
                    m_localTextCache = new StringDictionary() ;
                }
                return m_localTextCache;
            }
        }
        private Dictionary<IFieldType, NumericValueInformation> NumericValueInfo
        {
            get
            {
                if (m_numericValueInformation == null)
                {
                    m_numericValueInformation = new Dictionary<IFieldType, NumericValueInformation>(16);
                }
                return m_numericValueInformation;
            }
        }
        #endregion
        #region NumericValueInformation
        /// <summary>
        /// Pairs a numeric conversion handler with a display unit label, stored per field type.
        /// </summary>
        private class NumericValueInformation
        {
            private NumericConversionHandler m_numericConversionHandler;
            private string m_displayUnit;

            public NumericValueInformation(NumericConversionHandler numericConversionHandler, string displayUnit)
            {
                m_numericConversionHandler = numericConversionHandler;
                m_displayUnit = displayUnit;
            }

            public NumericConversionHandler ConversionHandler
            {
                get
                {
                    return m_numericConversionHandler;
                }
            }

            public string DisplayUnit
            {
                get
                {
                    return m_displayUnit;
                }
            }
        }
        #endregion
        /// <summary>
        /// Set by GetValue to the id whose description was just defaulted; protected so subclasses
        /// can read it.
        /// </summary>
        protected int m_intTempId = -1;
    }
}
