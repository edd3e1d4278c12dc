/*
 * Base for elements read from and written back to InRoads tables, holding the shared identity,
 * geometry, status and user-defined data. Reading depends on order: SetCurrentRecordset must
 * supply the recordset and its field set before BasicInitialize or any GetRecordsetValue call,
 * since those look fields up in that set. Each field read is logged in a used-field set that is
 * created on first use and that subclasses reach through UsedFieldSet. BuildUDXData finds or makes
 * the alternative type for the source table, stores its Id in UDXAlternativeID and adds a
 * table-name entry to the UDX list, while SetValuesToRecordSet writes values back with text
 * clipped to fixed widths.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Support.InRoads.Data;

namespace Syrofen.StormSewer.Support.InRoads.Data 
{
    public abstract partial class InRoadsElement
    {
        protected GeometryPoint[] m_pPoints; //first point is upstream, last point is downstream
        private string m_pTableName;
        private ValueType m_pUUID;
        private string m_pName;
        private string m_pDescription;
        private string m_Status;
        /// <summary>
        /// The recordset and its set of field names for the row being read; SetCurrentRecordset
        /// sets both together, and they stay null until then.
        /// </summary>
        private DaoRecordset m_CurrentRecordset;
        private Hashset m_FieldSet;
        /// <summary>
        /// Names of the fields asked for through GetRecordsetValue, except those read through the
        /// overload with ignore set to true; created on first use.
        /// </summary>
        private Hashset m_UsedFieldSet;
        /// <summary>
        /// Both constructors start this at -1.
        /// </summary>
        private int m_HMId;
        /// <summary>
        /// Created on first use by the UDX getter or by AddTableNameUDX, which share it.
        /// </summary>
        private InRoadsElementUDXCollection _udx;
        private int m_udxAlternativeID;

        public abstract int DomainElementType();

        public virtual void OrientElement(InRoadsElement downstreamElement) { }

        public virtual void Reverse() { }

        public abstract string GetElementType();

        public abstract double GetElementLength();

        #region Initialization

        protected InRoadsElement(System.ValueType pUuid, string pName) {
            m_pUUID = pUuid;
            m_pName = pName;
            m_HMId = -1;
        }

        protected InRoadsElement() {
            m_pUUID = null;
            m_pName = null;
            m_HMId = -1;
        }

        /// <summary>
        /// The project's UDXFieldReference records the tables whose schema work is done. The first
        /// element from a table passes create = true and then marks that table true, so later
        /// elements from the same table only look up the existing alternative type and field. For
        /// example, the first "Culverts" element may create the field and the second gets create =
        /// false.
        /// </summary>
        public virtual void BuildUDXData(InRoadsProjectBase pProject, string tableName, int domainElementType) {
            if (pProject.UDXFieldReference.Contains(tableName) && (bool)pProject.UDXFieldReference[tableName] == true) {
                BuildUDXData(pProject.DomainDataSet, tableName, domainElementType, false);
            }
            else {
                BuildUDXData(pProject.DomainDataSet, tableName, domainElementType, true);
                pProject.UDXFieldReference.Add(tableName, true);
            }
        }

        /// <summary>
        /// Gives the element its user-defined data for the table it was read from: the InRoads
        /// alternative type for the table (made when missing) and the table-name field, made in
        /// the schema only when create is true.
        /// </summary>
        public virtual void BuildUDXData(IDomainDataSet domainDataSet, string tableName, int domainElementType, bool create) {
            // The alternative type is found or made whatever create is; only the creation of the
            // table-name field depends on create.
            IAlternativeType alternativeType = BuildAlternatives(domainDataSet, tableName);
            // The importers' ImportUDXFields write the element's user-defined data in this alternative type.
            UDXAlternativeID = alternativeType.Id;
            AddTableNameUDX(domainDataSet, alternativeType, tableName, domainElementType, "InRoads", create);
        }

        public virtual void BasicInitialize() {
            // A missing field or a DBNull value gives the null default, so Status stays null for
            // tables without a Status column.
            Status = GetRecordsetValue("Status", null) as string;
        }

        public virtual void SetValuesToRecordSet(DaoRecordset pRecord)
        {
            // A null or empty name writes nothing, and a longer name is cut to 29 characters; a
            // 35-character name is stored as its first 29.
            if (!String.IsNullOrEmpty(m_pName))
            {
                if (m_pName.Length <= 29)
                {
                    pRecord.SetFieldValue("ID", m_pName);

                }
                else
                {
                    pRecord.SetFieldValue("ID", m_pName.Substring(0, 29));
                }
            }
        }

        #endregion
        #region Exporting

        public virtual void SetDesignValuesToRecordSet(DaoRecordset pRecord) { }

        #endregion

        public virtual void ValidateExport(InRoadsProjectBase projectBase){}

        /// <summary>
        /// Call this before any GetRecordsetValue call, because the field set decides which names
        /// are looked up in the recordset at all.
        /// </summary>
        public void SetCurrentRecordset(DaoRecordset recordset, Hashset fieldset) {
            m_CurrentRecordset = recordset;
            m_FieldSet = fieldset;
        }
        
        /// <summary>
        /// Logs the field as used, then returns the recordset value only when the field is in the
        /// field set and the value is neither null nor DBNull; every other case gives defaultVal.
        /// For example, a row whose Slope is DBNull returns the 0.0 passed in, so callers that cast
        /// to double get 0 rather than an exception.
        /// </summary>
        public object GetRecordsetValue(string field, object defaultVal) {
            if (null == m_UsedFieldSet) {
                m_UsedFieldSet = new Hashset();
            }
            m_UsedFieldSet.Add(field);

            if (m_FieldSet.Contains(field)) {
                object obj = m_CurrentRecordset.GetFieldValue(field);
                if (obj != null) {
                    if(!Object.ReferenceEquals(obj,System.DBNull.Value)){
                        return obj;
                    }
                    return defaultVal;
                }
            }
            return defaultVal;
        }

        /// <summary>
        /// Does the same lookup as the two-argument form, but ignore = true reads the value without
        /// adding the field to the used-field set.
        /// </summary>
        public object GetRecordsetValue(string field, object defaultVal, bool ignore ) {
            if (!ignore) {
                if (null == m_UsedFieldSet) {
                    m_UsedFieldSet = new Hashset();
                }
                m_UsedFieldSet.Add(field);
            }

            if (m_FieldSet.Contains(field)) {
                object obj = m_CurrentRecordset.GetFieldValue(field);
                if (obj != null) {
                    if (!Object.ReferenceEquals(obj, System.DBNull.Value)) {
                        return obj;
                    }
                    return defaultVal;
                }
            }
            return defaultVal;
        }

        #region Simple Get/Set

        public string TableName {
            get {
                return m_pTableName;
            }
            set {
                m_pTableName = value;
            }
        }
        public ValueType UUID {
            get { return m_pUUID; }
            set { m_pUUID = value; }

        }
        public string Name {
            get { return m_pName; }
            set { m_pName = value; }
        }
        public string Description {
            get { return m_pDescription; }
            set { m_pDescription = value; }
        }

        public GeometryPoint[] Points {
            get { return m_pPoints; }
            set { m_pPoints = value; }
        }

        public int HMId {
            get { return m_HMId; }
            set { m_HMId = value; }
            }

        public string Status {
            get { return m_Status; }
            set { m_Status = value; }
        }

        public int UDXAlternativeID {
            get { return m_udxAlternativeID; }
            set { m_udxAlternativeID = value; }
        }

        /// <summary>
        /// Never returns null: the collection is created on first access and is the same one that
        /// AddTableNameUDX appends to.
        /// </summary>
        public InRoadsElementUDXCollection UDX {
            get {
                if (_udx == null) {
                    _udx = new InRoadsElementUDXCollection();
                }
                return _udx;
            }
        }
        #endregion

        /// <summary>
        /// A null or empty value leaves the field untouched; a value longer than length is cut to
        /// its first length characters.
        /// </summary>
        public void SetTextFieldValue(DaoRecordset pRecord, string fieldName, string value, int length) {
            if (!string.IsNullOrEmpty(value)) {
                if (value.Length <= length) {
                    pRecord.SetFieldValue(fieldName, value);
                }
                else {
                    pRecord.SetFieldValue(fieldName, value.Substring(0,length));
                }
            }
        }


        #region Private Functions

        /// <summary>
        /// Picks the alternative type name and label by table: Channels and Culverts each get their
        /// own, and every other table shares one. When that type is missing, it is added inside a
        /// schema edit together with a new alternative, which is then set on the active scenario
        /// and given the label. When the type exists, it is returned and the scenario is not
        /// changed.
        /// </summary>
        private IAlternativeType BuildAlternatives(IDomainDataSet domainDataSet, string tableName) {
            IAlternativeType udxAlternativeType = null;

            string udxName = string.Empty;
            string udxLabel = string.Empty;

            switch (tableName) {
                case "Channels": {
                        udxName = "InRoads_Channel_UserDefinedFields";
                        udxLabel = TextManager.Current["UDEChannels"];
                        break;
                    }
                case "Culverts": {
                        udxName = "InRoads_Culvert_UserDefinedFields";
                        udxLabel = TextManager.Current["UDXCulverts"];
                        break;
                    }
                default: {
                        udxName = "InRoads_UserDefinedFields";
                        udxLabel = TextManager.Current["UDEInRoads"];
                        break;
                    }
            }

            //now check if the user defined attributes already exist for this one
            bool udxAltTypeExists = domainDataSet.DomainDataSetType().AlternativeTypeExists(udxName);

            // The active scenario is looked up before the branch, but only the creation path uses
            // it.
            int scenarioId = domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario domainScenario = domainDataSet.ScenarioManager.Element(scenarioId) as IScenario;

           if (!udxAltTypeExists) {

               IDataSourceConnection pGDB = domainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
               int udxAlternativeId;
               try {
                   pGDB.BeginSchemaEdit();
                   udxAlternativeType = domainDataSet.DomainDataSetType().AddAlternativeType(udxName);
                   udxAlternativeType.Label = udxLabel;

                   //set the alternateType
                   udxAlternativeId = domainDataSet.AlternativeManager(udxAlternativeType.Id).Add();
               }
               finally {
                   // The finally block ends the schema edit even when adding the type or the
                   // alternative throws, and checks IsSchemaEditing before calling EndSchemaEdit.
                   if (pGDB.IsSchemaEditing) {
                       pGDB.EndSchemaEdit();
                   }
               }

               // The scenario assignment and the label are set after the schema edit has closed.
               domainScenario.AlternativeID(udxAlternativeType.Id, udxAlternativeId);
               (domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, 0) as IEditField).SetValue(udxAlternativeId, udxLabel);
            }
            else {
                
                udxAlternativeType = domainDataSet.DomainDataSetType().AlternativeType(udxName);
            }

            return udxAlternativeType;
        }

        /// <summary>
        /// Builds the field name from the table, so "Culverts" gives "TableName_InRoads_Culverts".
        /// The text field is added only when create is true and the type lacks it; it is labelled
        /// "Table", filed under category, placed first and attached to the domain element type when
        /// that type exists. Every call appends an entry with that name and the table name as its
        /// value to the UDX list, so repeated calls add repeated entries.
        /// </summary>
        protected void AddTableNameUDX(IDomainDataSet pDataset, IAlternativeType alternativeType,
            string tableName, int domainElementType, string category, bool create) {

            IDataSourceConnection pGDB = pDataset.DomainDataSetManager.DataSource as IDataSourceConnection;

            string fieldname = "TableName_InRoads_" + tableName;
            InRoadsDomainElementUDX udx = new InRoadsDomainElementUDX();

            if (create && !alternativeType.FieldTypeExists(fieldname)) {
                try {
                    pGDB.BeginSchemaEdit();

                    //Add the TableName Field

                    udx.FieldType = FieldDataType.Text;
                    int tableNameId = alternativeType.AddFieldType(fieldname, udx.FieldType).Id;
                    IFieldType tableNameFType = alternativeType.FieldType(tableNameId);
                    tableNameFType.Category = category;
                    tableNameFType.Label = "Table";
                    tableNameFType.OrderIndex = 0;

                    IDomainElementType domainEType = pDataset.DomainDataSetType().DomainElementType(domainElementType);
                    if (domainEType != null) {
                        domainEType.AddFieldType(tableNameId);
                    }
                }
                finally {
                    if (create && pGDB.IsSchemaEditing) {
                        pGDB.EndSchemaEdit();
                    }
                }
            }

            //Save off the userdata to a special UDX list
            udx.FieldName = fieldname;
            udx.FieldValue = tableName;
            if (_udx == null) {
                _udx = new InRoadsElementUDXCollection();
            }
            _udx.UDXData.Add(udx);
        }


        #endregion

        #region Private Members

        /// <summary>
        /// Gives subclasses the fields read so far, creating the set on first access.
        /// </summary>
        protected Hashset UsedFieldSet {
            get {
                if (null == m_UsedFieldSet) {
                    m_UsedFieldSet = new Hashset();
                }
                return m_UsedFieldSet;
            }
        }
        #endregion
    }
}
