/*
 * Sets up rain data for a model and holds the element containers that a data set is built from.
 * BentleyRainDataInitializer fills a rainfall record's storm-event collection from its three UK
 * standard values. If one of the resulting storms matches the record's active return event, it
 * writes that storm's key into the active scenario as the system storm. BentleyData keeps lists of
 * nodes, conduits, catchments, ponds, outlet structures and rainfall records. Each list, and the
 * calculation options, is created on first read. BentleyElement is the shared base that builds
 * each element's field set and reads and writes values by field label.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.StormSewer.Support.StormEvents;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.FenleLix.Domain.Bentley
{
    /// <summary>
    /// Turns one Rainfall element into storm-event rows in the data set held in _DataSet, then
    /// points the active scenario at the matching storm.
    /// </summary>
    class BentleyRainDataInitializer
    {
        IDomainDataSet _DataSet;

        internal BentleyRainDataInitializer(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
        }

        /// <summary>
        /// The three indexer reads are unboxed with casts, so the stored values must be exactly
        /// double, double and int, or an InvalidCastException is thrown before anything is written.
        /// When ActiveReturnEvent has no entry in the returned dictionary, the storms are still
        /// written but the scenario's storm setting is left unchanged.
        /// </summary>
        public void CreateRainData(Rainfall rainfall)
        {
            Dictionary<int, string> rainDictionary = BuildStorms(rainfall.ID, (double)rainfall["UKStandardType_R"], 
                (double)rainfall["UKStandardType_M560"], (int)rainfall["UKStandardLocation"]);

            if (rainDictionary.ContainsKey(rainfall.ActiveReturnEvent))
            {
                SetGlobalStorm(rainDictionary[rainfall.ActiveReturnEvent]);
            }
        }

        /// <summary>
        /// Reads the collection for the given storm-event ID, fills it, and writes it back to the
        /// same ID. The write-back comes after population, so the field stores the filled
        /// collection. The returned dictionary comes straight from the initializer, and
        /// CreateRainData looks it up by return event.
        /// </summary>
        private Dictionary<int, string> BuildStorms(int stormEventID, double r, double m560, int locationID)
        {
            IEditField stormEventsCollectionField = _DataSet.FieldManager.SupportElementField("StormEventsCollection", 
                105) as IEditField;

            ICollectionFieldListManager stormCollection = stormEventsCollectionField.GetValue(stormEventID) as ICollectionFieldListManager;
            Dictionary<int, string> rainDictionary = PopulateStormCollection(stormCollection, r, m560, locationID);
            stormEventsCollectionField.SetValue(stormEventID, stormCollection);

            return rainDictionary;
        }

        /// <summary>
        /// All of the storm building is done by UKStandardStormInitializer; this method only
        /// creates it and passes on its result.
        /// </summary>
        private Dictionary<int, string> PopulateStormCollection(ICollectionFieldListManager stormCollection, 
            double r, double m560, int locationID)
        {
            Dictionary<int, string> stringDictionary = new Dictionary<int, string>();
            UKStandardStormInitializer initializer = new UKStandardStormInitializer();

            stringDictionary = initializer.PopulateCollection(stormCollection, r, m560, locationID);

            return stringDictionary;
        }

        /// <summary>
        /// Stores the given storm key under "SystemStormEventID" in the rainfall-runoff alternative
        /// of whichever scenario is active when this is called, with no unit.
        /// </summary>
        private void SetGlobalStorm(string guid)
        {
            StormSewerHelperLibrary.SetSystemAlternativeValue(_DataSet, _DataSet.ScenarioManager.ActiveScenarioID,
                AlternativeType.RainfallRunoffAlternative, "SystemStormEventID", guid, UnitIndex.None);
        }
    }

    /// <summary>
    /// Top-level holder for a whole model's elements. It defines no fields of its own, so all of
    /// its content lives in the typed lists below.
    /// </summary>
    public class BentleyData: BentleyElement
    {
        #region Fields
        private CalculationOptions _CalcOptions;
        private List<Node> _Nodes;
        private List<Conduit> _Conduits;
        private List<Catchment> _Catchments;
        private List<Pond> _Ponds;
        private List<CompositeOutletStructure> _OutletStructures;
        private List<Rainfall> _RainfallData;
        #endregion

        #region Properties
        /// <summary>
        /// Created on first read, so callers can read this property without null checks. The same
        /// instance is returned after that.
        /// </summary>
        public CalculationOptions CalcOptions
        {
            get
            {
                if(_CalcOptions == null)
                {
                    _CalcOptions = new CalculationOptions();
                }

                return _CalcOptions;
            }
        }
        /// <summary>
        /// Each list getter follows the same pattern: the list is created on first access, and
        /// every later access returns that same list. Callers add elements by mutating the returned
        /// list directly.
        /// </summary>
        public List<Node> Nodes 
        {
            get
            {
                if (_Nodes == null)
                {
                    _Nodes = new List<Node>();
                }

                return _Nodes;
            }
        }
        public List<Conduit> Conduits
        {
            get
            {
                if (_Conduits == null)
                {
                    _Conduits = new List<Conduit>();
                }

                return _Conduits;
            }
        }
        public List<Catchment> Catchments
        {
            get
            {
                if (_Catchments == null)
                {
                    _Catchments = new List<Catchment>();
                }

                return _Catchments;
            }
        }
        public List<Pond> Ponds
        {
            get
            {
                if (_Ponds == null)
                {
                    _Ponds = new List<Pond>();
                }

                return _Ponds;
            }
        }
        public List<CompositeOutletStructure> CompositeOutletStructures
        {
            get
            {
                if (_OutletStructures == null)
                {
                    _OutletStructures = new List<CompositeOutletStructure>();
                }

                return _OutletStructures;
            }
        }
        public List<Rainfall> RainfallData
        {
            get
            {
                if (_RainfallData == null)
                {
                    _RainfallData = new List<Rainfall>();
                }

                return _RainfallData;
            }
        }
        #endregion

        public override string ItemType
        {
            get
            {
                return "IxsalioDataSet";
            }
        }

        /// <summary>
        /// Left empty because this container keeps its data in the lists rather than in Fields.
        /// </summary>
        protected override void InitializeFields()
        {
        }
    }

    /// <summary>
    /// Base for every element. It owns a FieldDefinitionManager that derived classes fill in
    /// InitializeFields, and it exposes label-based access to those fields.
    /// </summary>
    public abstract class BentleyElement : ISchemaElement, Syrofen.Domain.StormSewer.Library.DataLoaders.IElementData
    {
        /// <summary>
        /// Fields is assigned before InitializeFields is called, so overrides can add to it. The
        /// override runs from this base constructor, before any derived constructor body.
        /// </summary>
        public BentleyElement()
        {
            Fields = new FieldDefinitionManager();
            InitializeFields();
        }

        protected abstract void InitializeFields();
        public abstract string ItemType { get; }

        public virtual bool ShouldCreate()
        {
            return true;
        }

        /// <summary>
        /// The indexer setter routes here, so this["x"] = v and SetElementValue("x", v) behave the
        /// same. Writing Value goes through any override, so a ReferenceFieldDefinition stores the
        /// element itself.
        /// </summary>
        public void SetElementValue(string fieldName, object value)
        {
            Fields.GetFieldDefinitionNamed(fieldName).Value = value;
        }

        /// <summary>
        /// Returns the field's Value through its override. A reference field therefore yields the
        /// referenced element's ID, and a function field yields a freshly computed value.
        /// </summary>
        public object GetValue(string fieldName)
        {
            return Fields.GetFieldDefinitionNamed(fieldName).Value;
        }

        /// <summary>
        /// Unlike GetValue, this returns null when no field has the label. When labels repeat, it
        /// returns the first match.
        /// </summary>
        public FieldDefinition FieldDefinitionNamed(string fieldName)
        {
            return Fields.FirstOrDefault(def => def.Label == fieldName);
        }

        public object this[string attribute]
        {
            get
            {
                return GetValue(attribute);
            }
            set
            {
                SetElementValue(attribute, value);
            }
        }

        public string Label { get; set; }
        public int ID { get; set; }

        public FieldDefinitionManager Fields { get; private set; }
    }
}
