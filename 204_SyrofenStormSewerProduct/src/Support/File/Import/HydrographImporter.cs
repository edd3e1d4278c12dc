/*
 * Reads a hydrograph XML file and adds each hydrograph it describes as a new load on a network
 * element in the domain data set. ImportHygFile loads the document and passes each child of the
 * root to ExportHydrograph. ExportHydrograph picks the junction or pressure-node load fields from
 * the element's type, then sends the time steps down the sanitary or the inflow path. Both paths
 * switch the chosen collection field to the hydrograph's alternative and append a hydrograph-type
 * record to the element's load list. They then fill that hydrograph's curve table with one row per
 * time step and write the load list back. The current-field members are shared state set for each
 * hydrograph, so ExportHydrograph must run before either load path.
 */
using System;
using System.IO;
using System.Xml;
using Syrofen.Support.User;   
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects; 
using Syrofen.Domain.StormSewer; 

namespace Syrofen.StormSewerProduct.Support.File.Import
{
    public class HydrographImporter
    {
        /// <summary>
        /// Holds the document loaded by the latest ImportHygFile call and is replaced on each call.
        /// </summary>
        private XmlDocument m_doc;
        private IDomainDataSet m_dataSet;
        /// <summary>
        /// The four collection fields are looked up once, in the constructor. Junctions use the
        /// first pair, and manholes and pressure junctions use the second.
        /// </summary>
        private IField m_junctionSanitaryCollectionField, m_junctionInflowCollectionField,
                       m_pressureSanitaryCollectionField, m_pressureInflowCollectionField;
        /// <summary>
        /// Set by ExportHydrograph for the hydrograph being read, then used by the load methods it
        /// calls.
        /// </summary>
        private IAlternativeField m_currentSanField, m_currentInflowField;

        public HydrographImporter(IDomainDataSet dataset)
        {
            m_dataSet = dataset;
            InitializeFields();
        }

        public void ImportHygFile(string fileName)
        {
            m_doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            m_doc.XmlResolver = null;
            m_doc.Load(fileName);
            // The root must be a HydFile element; if it is absent, root is null and the loop below
            // throws.
            XmlElement root = m_doc[HYD_FILE];

            XmlElement hydElement;

            // Children are taken by position, not by name, so each child of HydFile must be an
            // element; a comment node would make the cast throw.
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                hydElement = ( XmlElement )root.ChildNodes[i];
                ExportHydrograph( hydElement );
            }
        }

        private void ExportHydrograph( XmlElement xhyd )
        {
            // The elementID and alternativeID attributes must be present and hold integers, or
            // this line throws and ends the whole import here. Hydrographs earlier in the file
            // have already been written by then.
            int elementID = int.Parse(xhyd.Attributes[ELEMENT_ID].Value);                                  
            int alternativeID = int.Parse(xhyd.Attributes[ALTERNATIVE_ID].Value);
            string type = xhyd.Attributes[HYD_TYPE].Value;


            // For any other element type, the fields chosen for the previous hydrograph stay
            // selected; before the first hydrograph they are null.
            switch ((DomainElementType)m_dataSet.DomainElementTypeID(elementID))
            {
                case DomainElementType.Junction:
                    m_currentSanField = (IAlternativeField)m_junctionSanitaryCollectionField; 
                    m_currentInflowField = (IAlternativeField)m_junctionInflowCollectionField;
                    break;

                case DomainElementType.ManholeElementManager:
                case DomainElementType.PressureJunctionElementManager:
                    m_currentSanField = (IAlternativeField)m_pressureSanitaryCollectionField; 
                    m_currentInflowField = (IAlternativeField)m_pressureInflowCollectionField;
                    break;
            }


        
            XmlElement timeSteps = xhyd[ TIME_STEPS ];
        

            // A hydType other than Sanitary or Inflow is compared case-sensitively and passed over
            // without any change.
            switch(type)
            {
                case HYD_TYPE_INFLOW:
                    ExportInflowLoads(timeSteps, elementID, alternativeID);
                    break;
                case HYD_TYPE_SANITARY:
                    ExportSanitaryLoads(timeSteps, elementID, alternativeID);
                    break;
            }
        }

        private void ExportSanitaryLoads(XmlElement xtimesteps, int elementID, int alternativeID)
        {
            // The alternative is set before GetValue and SetValue, so both the read and the
            // write-back of the load list happen in that alternative.
            m_currentSanField.ActiveAlternativeID = alternativeID;
            ICollectionFieldListManager manager = (ICollectionFieldListManager)m_currentSanField.GetValue(elementID);
            // The call adds a record to the manager in place, and the next line stores the manager
            // back for the element.
            AddSanitaryHydrograph(xtimesteps, (ISanitaryLoadsCollectionField)m_currentSanField, elementID, manager);
            ((IEditField)m_currentSanField).SetValue(elementID, manager);
        }

        /// <summary>
        /// Adds one record to the element's sanitary load list, marks it as a hydrograph load and
        /// reads the hydrograph index the new record carries. That index selects the curve field
        /// whose rows are then filled from the time steps. The curve list is stored here, while the
        /// load list is stored by the caller.
        /// </summary>
        private void AddSanitaryHydrograph(XmlElement xtimesteps, ISanitaryLoadsCollectionField sanListField, 
                                        int elementID, ICollectionFieldListManager sanManager )
        {
            // set definition to hydrograph
            int recordID = sanManager.Add();
            IEditField loadDefinitionField = (IEditField)sanManager.Field("LoadDefinition");
            loadDefinitionField.SetValue(recordID, LoadDefinitionEnum.SanitaryHydrographType);

            IField hydrographID = sanManager.Field("SanitaryHydrographType_HydrographIndex");
            // The cast requires the index field to hold an int for the new record.
            int hydID = (int)hydrographID.GetValue(recordID);

            // get field for the hydrograph
            IField hydrographListField = sanListField.GetHydrographFieldFor(elementID, hydID);
            ICollectionFieldListManager manager =
                (ICollectionFieldListManager)hydrographListField.GetValue(elementID);

            // The working units are set to seconds and cubic feet per second, the same units the
            // row values are converted into below.
            IEditField timeSecField = (IEditField)manager.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
            ((IUnitizedField)timeSecField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            IEditField flowCFsField = (IEditField)manager.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");
            ((IUnitizedField)flowCFsField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            // Rows are written straight into the manager's DataTable, so the manager must be an
            // in-memory list manager; any other kind makes this cast throw.
            InMemoryCollectionFieldListManagerBase inManager = (InMemoryCollectionFieldListManagerBase)manager;
            System.Data.DataTable tbl = inManager.DataTable;
            // Flows in the file are read as gallons per minute.
            Unit units = Unit.GPM;
   
            // add time step data
            for (int i = 0; i < xtimesteps.ChildNodes.Count; i++)
            {
                XmlElement xtimeStep = ( XmlElement )xtimesteps.ChildNodes[i];
                double time  = Convert.ToDouble(xtimeStep.Attributes[TIME].Value);
                double flow  = Convert.ToDouble(xtimeStep.Attributes[FLOW].Value);

                System.Data.DataRow newRow = tbl.NewRow();
                // Every row carries the same hydrograph index, which ties all the time steps to
                // the record added above.
                newRow["SanitaryInflowHydrographCurve_SanitaryHydIndex"] = hydID;
                newRow["RecordID"] = hydID;

                // For example, a flow of 448.83 gpm becomes about 1.0 cfs, and a time of 0.5 hours
                // on the next line becomes 1800 seconds.
                newRow["SanitaryInflowHydrographCurve_SanitaryHydFlow"] = Unit.CFS.ConvertFrom(flow, units);
                newRow["SanitaryInflowHydrographCurve_SanitaryHydTime"] = Unit.Seconds.ConvertFrom( time, Unit.Hours );

                tbl.Rows.Add(newRow);                
            }

            ((IEditField)hydrographListField).SetValue(elementID, manager);
        }


        /// <summary>
        /// Runs the same sequence as ExportSanitaryLoads on the inflow collection field chosen for
        /// the element.
        /// </summary>
        private void ExportInflowLoads(XmlElement xtimesteps, int id, int alternativeID)
        {
            m_currentInflowField.ActiveAlternativeID = alternativeID;
            ICollectionFieldListManager manager = (ICollectionFieldListManager)m_currentInflowField.GetValue(id);
            AddInflowHydrograph(xtimesteps, (IInflowListCollectionField)m_currentInflowField, id, manager);
            ((IEditField)m_currentInflowField).SetValue(id, manager);
        }

        /// <summary>
        /// Mirrors AddSanitaryHydrograph for inflow loads. The new record's InflowType is set to a
        /// hydrograph load, and its hydrograph index picks the curve field. The curve rows are then
        /// written with the same hour-to-second and gpm-to-cfs conversions.
        /// </summary>
        private void AddInflowHydrograph(XmlElement xtimesteps, IInflowListCollectionField inflowListField, 
            int elementID, ICollectionFieldListManager inflowManager)
        {
            // set definition to hydrograph
            int recordID = inflowManager.Add();
            IEditField loadDefinitionField = (IEditField)inflowManager.Field("InflowType");
            loadDefinitionField.SetValue(recordID, InflowTypeEnum.HydrographLoadType);

            IField hydrographID = inflowManager.Field("HydrographLoadType_HydrographIndex");
            int hydID = (int)hydrographID.GetValue(recordID);

            // get field for the hydrograph
            IField hydrographListField = inflowListField.GetHydrographFieldFor(elementID, hydID);
            ICollectionFieldListManager manager = 
                (ICollectionFieldListManager)hydrographListField.GetValue(elementID);
 
        
            IEditField timeSecField = (IEditField)manager.Field("InflowHydrographList_HydrographTime");
            ((IUnitizedField)timeSecField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;

            IEditField flowCFsField = (IEditField)manager.Field("InflowHydrographList_HydrographFlow");
            ((IUnitizedField)flowCFsField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            
            InMemoryCollectionFieldListManagerBase inManager = (InMemoryCollectionFieldListManagerBase)manager;
            System.Data.DataTable tbl = inManager.DataTable;
            Unit units = Unit.GPM;
            
            // add time step data
            for( int i = 0; i < xtimesteps.ChildNodes.Count; i++ )
            {
                XmlElement xtimeStep = ( XmlElement )xtimesteps.ChildNodes[i];
                double time  = Convert.ToDouble(xtimeStep.Attributes[TIME].Value);
                double flow  = Convert.ToDouble(xtimeStep.Attributes[FLOW].Value);

                System.Data.DataRow newRow = tbl.NewRow();
                // All rows share the index read from the new inflow record.
                newRow["InflowHydrographList_HydrographIndex"] = hydID;
                newRow["RecordID"] = hydID;

                newRow["InflowHydrographList_HydrographFlow"] = Unit.CFS.ConvertFrom(flow, units);

                newRow["InflowHydrographList_HydrographTime"] = Unit.Seconds.ConvertFrom( time, Unit.Hours );

                tbl.Rows.Add( newRow );
            }

            ((IEditField)hydrographListField).SetValue(elementID, manager );
        }









        /// <summary>
        /// Runs once, from the constructor. The junction and pressure-element lookups for each load
        /// kind differ only in their third argument.
        /// </summary>
        private void InitializeFields()
        {
                m_junctionSanitaryCollectionField = m_dataSet.FieldManager.AlternativeField( 
                    "SanitaryLoads", 
                    12, 1,
                    0 );
        
                m_junctionInflowCollectionField = m_dataSet.FieldManager.AlternativeField( 
                      "InflowList",
                      13, 1,
                      0 );

                m_pressureSanitaryCollectionField = m_dataSet.FieldManager.AlternativeField( 
                        "SanitaryLoads",
                        12, 400,
                        0 ); 

                m_pressureInflowCollectionField = m_dataSet.FieldManager.AlternativeField(
                "InflowList", 
                13, 400,
                0 );
        }


        /// <summary>
        /// Names of the elements and attributes expected in the file, matched case-sensitively.
        /// HydFile holds Hydrograph elements that carry elementID, alternativeID and hydType
        /// attributes. Each has a TimeSteps child whose TimeStep children carry time and flow.
        /// </summary>
        const string HYD_FILE    = "HydFile";
        const string HYDROGRAPH  = "Hydrograph"; 
        const string TIME_STEPS  = "TimeSteps"; 
        const string TIME_STEP   = "TimeStep";
        const string ELEMENT_ID  = "elementID";
        const string ALTERNATIVE_ID = "alternativeID";
        const string HYD_TYPE    = "hydType";
        const string HYD_TYPE_SANITARY = "Sanitary";
        const string HYD_TYPE_INFLOW = "Inflow";
        const string FLOW        = "flow";
        const string TIME        = "time";	
    }



}
