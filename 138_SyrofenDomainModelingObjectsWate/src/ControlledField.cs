/*
 * Reports, for each element, whether it is named in the THEN or the ELSE actions of the control
 * set chosen by the scenario's control-set alternative. The control set ID is read from a
 * system-record field keyed by that alternative. Two query definitions are then run to load the
 * element IDs from the THEN and ELSE actions into dictionaries, which are kept on the instance.
 * The batch path reloads the dictionaries on every call with a non-empty id list, while the
 * single-element path loads them only when either one is still null. Subclasses can change which
 * element types are queried and how many type parameters the queries accept.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using System.Collections;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ControlledField : ResultNonTimeVariantFieldBase
    {
        /// <summary>
        /// Both values are type IDs: one selects the alternative holding the control set reference,
        /// and the other selects the domain element manager that runs the control queries.
        /// </summary>
        private const int ControlSetAlternativeTypeID = 22;
        private const int ControlSetElementTypeID = 55;

        #region Private Instance Fields
        IField m_controlSetField;
        /// <summary>
        /// These dictionaries hold the results of the THEN-action and ELSE-action queries. An
        /// element is treated as controlled when either dictionary contains its ID.
        /// </summary>
        IDictionary m_thenDictionary;
        IDictionary m_elseDictionary;
        #endregion

        #region Constructors
        public ControlledField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager,
                                    INumericalEngineType numericalEngineType,
                                    IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
            :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType,
                                resultRecordType, resultRecordDataBroker)
        {
            InitializeFields();
        }
        #endregion

        #region Overrides of ResultFieldBase

        /// <summary>
        /// The flag is derived from control data rather than engine output, so the field is always
        /// active and always reports results.
        /// </summary>
        public override bool IsActive(int scenarioId)
        {
            return true;
        }

        public override bool HasResults(int scenarioId)
        {
            return true;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
        {
            return GetValuesForElementIDsImpl(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID, 0);
        }

        public override IDictionary GetValues(HmIDCollection ids)
        {
            return GetValuesForElementIDsImpl(ids, DomainDataSet.ScenarioManager.ActiveScenarioID, 0);
        }
        #endregion

        #region Overrides of ResultNonTimeVariantFieldBase

        protected override void CheckAndOpenResults(int scenarioID)
        {
            // nothing to open just math...
        }

        protected override object GetValueImpl(int elementID, int scenarioID)
        {
            IScenario scenario = (IScenario)ScenarioManager.Element(scenarioID);

            int alternativeID = scenario.AlternativeID(ControlSetAlternativeTypeID);
            // The system-record field is read with the alternative ID as the key, which gives the
            // control set selected by that scenario.
            object controlSetID = m_controlSetField.GetValue(alternativeID);

            // A missing, non-integer or zero ID is replaced with DBNull, so the queries receive a
            // database null rather than 0 as the control set parameter.
            if (!(controlSetID is int) || (int)controlSetID == 0)
                controlSetID = DBNull.Value;

            // The dictionaries are loaded only when either one is still null. Otherwise this call
            // reuses whatever the most recent load produced, even if that load was for a different
            // scenario.
            if(ThenDictionary == null || ElseDictionary == null)
                InitializeControlledIDDictionaries(controlSetID);

            // The boxed result is a bool, which is true when the element appears in the THEN or
            // the ELSE actions.
            return ThenDictionary.Contains(elementID) || ElseDictionary.Contains(elementID);
        }

        protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
        {
            IHmIDToObjectDictionary statusCollection = new HmIDToObjectHashtable(ids.Count);
            IScenario scenario = (IScenario)ScenarioManager.Element(scenarioID);

            int alternativeID = scenario.AlternativeID(ControlSetAlternativeTypeID);
            object controlSetID = m_controlSetField.GetValue(alternativeID);
            if (!(controlSetID is int) || (int)controlSetID == 0)
                controlSetID = DBNull.Value;

            // An empty id list returns an empty Hashtable without running the queries.
            if (ids.Count > 0)
            {
                // Every non-empty batch reloads both dictionaries for this scenario's control set,
                // replacing whatever a previous call left in them.
                InitializeControlledIDDictionaries(controlSetID);
                
                int id = 0;
                for (int i = 0; i < ids.Count; i++)
                {
                    id = ids[i];
                    statusCollection[id] = (ThenDictionary.Contains(id) || ElseDictionary.Contains(id));
                }

                return statusCollection;
            }
            return new Hashtable();
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// These are the element types passed to the queries as type parameters. Subclasses can
        /// override the list, and only the first NumberOfTypeIDParamsInControlledQuery entries are
        /// used.
        /// </summary>
        protected virtual int[] GetControlledElementTypeIDs()
        {
            return new int[] { 69, 68, 61, 62, 60, 64, 65, 66 };
        }
        #endregion
        #region InitializeFields
        private void InitializeFields()
        {
            m_controlSetField = DomainDataSet.FieldManager.SystemRecordField("Operational_IdahoControlSetID", ControlSetAlternativeTypeID);
        }
        #endregion

        #region Virtual Methods
        protected virtual void InitializeControlledIDDictionaries(object id)
        {
            IFieldCollectionDataReader dataReaderThen = null;
            IFieldCollectionDataReader dataReaderElse = null;
            try
            {
                IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(ControlSetElementTypeID);
                FieldTypeCollection fieldTypeArray = new FieldTypeCollection();
                // Both queries return a single column, the domain element's ElementID field, and
                // its values fill the two dictionaries.
                fieldTypeArray.Add(DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.DomainElement).ModelingElementFieldType("ElementID"));

                int[] controlledTypeIDArray = GetControlledElementTypeIDs();

                IDictionary parameters = new Hashtable();
                parameters.Add("[@ControlSetID]", id);

                // The type IDs are bound to the parameters numbered from 1, up to the parameter
                // limit, and the remaining parameters are set to DBNull. With the default 8 types
                // and a limit of 10, parameters 1 to 8 get the type IDs and 9 to 10 get DBNull. A
                // list of 12 types would bind only the first 10.
                for (int i = 0; i < Math.Min(controlledTypeIDArray.Length, NumberOfTypeIDParamsInControlledQuery); i++)
                {
                    // Type IDs are passed as strings, while the control set ID is passed as the
                    // object it was read as.
                    parameters.Add("[@DomainElementTypeID" + (i + 1).ToString() + "]", controlledTypeIDArray[i].ToString());
                }

                for (int i = controlledTypeIDArray.Length; i < NumberOfTypeIDParamsInControlledQuery; i++)
                {
                    parameters.Add("[@DomainElementTypeID" + (i + 1).ToString() + "]", DBNull.Value);
                }

                dataReaderThen = domainElementManager.GetDataReader("HMIIdahoControl_ThenActionElementIDsQueryDef", fieldTypeArray, parameters);
                ThenDictionary = dataReaderThen.GetValues("ElementID");
                dataReaderElse = domainElementManager.GetDataReader("HMIIdahoControl_ElseActionElementIDsQueryDef", fieldTypeArray, parameters);
                ElseDictionary = dataReaderElse.GetValues("ElementID");
            }
            catch (Exception ex)
            {
                // The exception is rethrown with the same message, and the original is kept as the
                // inner exception.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Both readers are closed and disposed even when a query throws. A reader is
                // skipped if it was never created.
                if(dataReaderThen != null)
                {
                    dataReaderThen.Close();
                    dataReaderThen.Dispose();
                }
                if (dataReaderElse != null)
                {
                    dataReaderElse.Close();
                    dataReaderElse.Dispose();
                }
            }
        }
        #endregion

        #region Private Instance Members

        protected IDictionary ThenDictionary
        {
            get { return m_thenDictionary; }
            set { m_thenDictionary = value; }
        }

        protected IDictionary ElseDictionary
        {
            get { return m_elseDictionary; }
            set { m_elseDictionary = value; }
        }

        /// <summary>
        /// Subclasses can override this value if their query definitions declare a different number
        /// of type-ID parameters.
        /// </summary>
        protected virtual int NumberOfTypeIDParamsInControlledQuery
        {
            get
            {
                return 10;
            }
        }
        #endregion
    }
}
