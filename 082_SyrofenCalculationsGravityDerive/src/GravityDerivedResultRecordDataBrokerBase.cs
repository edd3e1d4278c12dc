/*
 * Base for result brokers that read domain field values by name. The private FieldManager property
 * builds a name-to-field Hashtable on first access and then calls the virtual InitializeFieldMap,
 * where subclasses register fields with the Add methods. The getters look fields up by name. On
 * alternative fields they first set the active alternative ID, which is state held on the shared
 * field object. GetAlternativeID turns a scenario ID and alternative type into the alternative ID
 * that those getters expect.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived
{
    public abstract class GravityDerivedResultRecordDataBrokerBase : ResultRecordDataBrokerBase
    {
        /// <summary>
        /// Holds field name to field object; stays null until FieldManager is first read, while the
        /// Add methods write to it directly.
        /// </summary>
        protected Hashtable m_FieldManager = null;       
        //--------------------------------------------------------------
        //Constructor(s)
        //--------------------------------------------------------------
        public GravityDerivedResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
        }

        //--------------------------------------------------------------
        //Public Methods
        //--------------------------------------------------------------
        public object GetValue(int elementID, int scenarioID, string fieldTypeName)
        {
            // Forwards to the four-argument overload with time step 0.
            return this.GetValue(elementID, scenarioID, fieldTypeName, 0);
        }
        //--------------------------------------------------------------
        //Public Methods (Overrides)
        //--------------------------------------------------------------
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // No time series is offered here; callers get null, not an empty array.
            return null;
        }
        #region Helper Functions
        protected int GetAlternativeID(int scenarioID, AlternativeType altType)
        {
            // The cast assumes the scenario manager returns an IScenario for this ID.
            IScenario scenario = (IScenario)this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            return scenario.AlternativeID((int)altType);
        }

        protected void InitializeAlternativeField(out IField field, string fieldName, DomainElementType domtype, AlternativeType alttype)
        {
            field = this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)alttype, (int)domtype, 0);
        }

        protected GravityDerivedResultDataConnection DerivedResultsDataConnection
        {
            get
            {
                return (GravityDerivedResultDataConnection)this.ResultDataConnection;
            }
        }

        protected IDomainDataSet DataSet
        {
            get
            {
                return this.ResultDataConnection.DomainDataSet;
            }
        }

        /// <summary>
        /// Precondition: the table must already exist, so call this from InitializeFieldMap; before
        /// that, m_FieldManager is null. Hashtable.Add throws on a duplicate field name.
        /// </summary>
        protected void AddAlternativeField(string fieldName, DomainElementType domType, AlternativeType altType)
        {
            IAlternativeField field = (IAlternativeField)this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);

            m_FieldManager.Add(fieldName, field);
        }

        protected void AddAlternativeField(string fieldName, DomainElementType domType, AlternativeType altType,UnitConversionManager.UnitIndex unit)
        {
            IAlternativeField field = (IAlternativeField)this.ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldName, (int)altType, (int)domType, 0);
            ((IUnitizedField)field).WorkingUnitIndex = unit;
            m_FieldManager.Add(fieldName, field);

        }

        protected void AddSupportElementField(string fieldName, SupportElementType supportType)
        {
            IField field = this.ResultDataConnection.DomainDataSet.FieldManager.SupportElementField(fieldName, (int)supportType);
            m_FieldManager.Add(fieldName, field);

        }

        protected object GetFieldValue(string fieldName, int elementID)
        {
            // A name that was never registered yields null from the Hashtable, so the GetValue
            // call fails.
            return ((IField)FieldManager[fieldName]).GetValue(elementID);
        }

        protected object GetFieldValue(string fieldName, int elementID, int altID)
        {
            IAlternativeField field = (IAlternativeField)FieldManager[fieldName];
            // The active alternative is set on the shared field object and stays set after this
            // call, so the value read next depends on this assignment.
            field.ActiveAlternativeID = altID;
            return field.GetValue(elementID);
        }

        protected object GetFieldValues(string fieldName, int altID)
        {
            IAlternativeField field = (IAlternativeField)FieldManager[fieldName];
            field.ActiveAlternativeID = altID;
            return field.GetValues();
        }

        protected IHmIDDelayedCollection GetElementIDsForFieldValue(IField field, Object val, IDomainElementManager manager)
        {
            FilterContextCollection filter = new FilterContextCollection();
            // Matches elements whose field equals val; no sort criteria are added before the
            // selection.
            filter.Add(field, ComparisonOperator.EqualTo, val);
            SortContextCollection sort = new SortContextCollection();

            IHmIDDelayedCollection col = manager.SelectElementIDs(sort, filter);

            return col;
        }

        protected IField GetField(string fieldName)
        {
            return (IField)FieldManager[fieldName];
        }

        #endregion

        #region Helper Properties

        private Hashtable FieldManager
        {
            get
            {
                // The table is created before InitializeFieldMap runs, so Add calls made inside an
                // override find it non-null.
                if (m_FieldManager == null)
                {
                    m_FieldManager = new Hashtable();
                    InitializeFieldMap();
                }

                return m_FieldManager;
            }
        }

        #endregion

        /// <summary>
        /// Subclass hook for registering fields; the base registers nothing, so every lookup finds
        /// no entry.
        /// </summary>
        protected virtual void InitializeFieldMap()
        {
        }
    }
}
