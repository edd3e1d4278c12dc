/*
 * Integer attribute definition for the friction method that also acts as an edit field. Values set
 * for an element ID are kept in an in-memory dictionary inside this object and returned as stored;
 * any other ID gets a value computed on each read from the active scenario's calculation options,
 * chosen by which numerical engine is active. Bulk access is not provided: SetValues throws and
 * both GetValues overloads return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.Support
{
    public class FrictionMethodTypeFieldDefinition : IEditField, IAttributeDefinition
    {
        #region Members
        private string m_strNotes;
        private string m_strName;
        private string m_strLabel;
        private string m_strCategory;
        private object m_oDefaultValue;
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Per-element overrides written by SetValue; created on first use by
        /// ElementIDToValueMapping and not written to the data set.
        /// </summary>
        private IDictionary<int, object> m_dicElementIDToValueMapping;
        #endregion

        #region Constructors
        public FrictionMethodTypeFieldDefinition(string astrName, string astrLabel, string astrCategory, object aoDefaultValue, IDomainDataSet adomainDataSet)
        {
            m_strName = astrName;
            m_strLabel = astrLabel;
            m_strCategory = astrCategory;
            m_oDefaultValue = aoDefaultValue;
            m_domainDataSet = adomainDataSet;
        }
        #endregion

        #region INamable Members
        public string Name
        {
            get { return m_strName; }
        }
        #endregion

        #region INotable Members
        public string Notes
        {
            get
            {
                return m_strNotes;
            }
            set
            {
                m_strNotes = value;
            }
        }
        #endregion

        #region IEditField Members

        public void SetValue(int id, object value)
        {
            // Overwrites any earlier value for the same ID; no type check is made, so GetValue
            // later returns whatever object was stored.
            ElementIDToValueMapping[id] = value;			
        }

        public void SetValues(SetValuesOperation operation, object value)
        {            
            throw new NotSupportedException();
        }

        #endregion

        #region IField Members

        public object GetValue(int id)
        {
            // An ID with a stored override returns it; every other ID gets the live solver value,
            // so it follows changes of active scenario or engine between calls.
            if (ElementIDToValueMapping.ContainsKey(id))
            {
                return ElementIDToValueMapping[id];
            }
            else
            {
                return GetFrictionMethodValueForSelectedSolver();
            }
        }

        /// <summary>
        /// Fixed at 0 for every instance.
        /// </summary>
        public int Id
        {
            get
            {
                return 0;
            }
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }

        #endregion

        #region ILabeled Members

        public string Label
        {
            get
            {
                return m_strLabel;
            }
            set
            {
                m_strLabel = value;
            }
        }

        #endregion

        #region IAttributeDefinition Members

        public string Category
        {
            get
            {
                return m_strCategory;
            }
            set
            {
                m_strCategory = value;
            }
        }

        public object DefaultValue
        {
            get
            {
                return m_oDefaultValue;
            }
        }

        public Unit StorageUnit
        {
            get
            {
                return Unit.None;
            }
        }

        public Type Type
        {
            get
            {
                return typeof(int); ;
            }
        }

        public string TypeCategory
        {
            get
            {
                return string.Empty;
            }
        }

        public IChoiceValidater Validater
        {
            get
            {
                return ChoiceValidaterFactory.Current.None();
            }
        }

        #endregion


        #region Values
        /// <summary>
        /// Looks up the active scenario, asks the composite engine named "IxsalioProductEngine"
        /// which engine is active in it, and reads that scenario's calculation options record.
        /// GVFEngine and GVFPressureEngine read the HmFrictionMethod option, and
        /// CivilStormDynamicEngine reads PressureFrictionMethod.
        /// </summary>
        private int GetFrictionMethodValueForSelectedSolver()
        {
            int activeScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            string activeCalcType = ((ICompositeNumericalEngine)DomainDataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(activeScenarioID).NumericalEngineTypeName;
            IScenario scenarioElement = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioID);

            IField staggerTopWidthField = null;
 
            int calcOptionsID = scenarioElement.CalculationOptionsID("IxsalioProductEngine");
            // Stays 0 when the active engine type matches none of the cases below.
            int returnFlag = 0;
            switch (activeCalcType)
            {
                case "GVFEngine":
                case "GVFPressureEngine":
                    staggerTopWidthField = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("HmFrictionMethod");
                    returnFlag = (int)staggerTopWidthField.GetValue(calcOptionsID);
                    break;
                case "CivilStormDynamicEngine":
                    staggerTopWidthField = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("PressureFrictionMethod");
                    returnFlag = (int)staggerTopWidthField.GetValue(calcOptionsID);
                    break;
            }
            return returnFlag;
        }
        #endregion

        #region Private Properties
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        private IDictionary<int, object> ElementIDToValueMapping
        {
            get
            {
                // Lazy creation means an instance that never receives SetValue never allocates the
                // dictionary.
                if (m_dicElementIDToValueMapping == null)
                {
                    m_dicElementIDToValueMapping = new Dictionary<int, object>();
                }
                return m_dicElementIDToValueMapping;
            }
        }
        #endregion
    }
}
