/*
 * Builds sewer-loading nodes for pressure junctions and returns them to the engine loader. Load
 * calls LoadPressureJunctionData, which creates one GVFSewerNode per pressure junction ID and
 * keeps only those with at least one inflow or sanitary load. It then hands them to the library
 * routines that fill in dry- and wet-weather loading. The nodes come back through the second ref
 * argument, and Load checks for user cancellation before packing the lists into a keyed
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex
{
    public class PressureJunctionDataReader : NodeDataReaderBase
	{
        //instance fields for calc option values we need to read in
        private string _CalcOptionEngineName;

		public PressureJunctionDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput,
            string calcOptionEngineName)
            : base(engineDataReader, engineInput, 13)
		{
            _CalcOptionEngineName = calcOptionEngineName;
		}

        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            IList nodeList = new ArrayList();
            IList sewerLoadingNodes = new ArrayList();
            IList patterns = new ArrayList();
            // Both lists are passed by ref because LoadPressureJunctionData replaces the second
            // one with a new ArrayList; after this call `patterns` refers to the list of junctions
            // that carry loads.
            this.LoadPressureJunctionData(ref nodeList,ref patterns, isValidating);
            
            //check that user has not cancelled engine
            this.EngineDataReader.CheckEngineLoadingStep();
            // The cancellation check runs only after all junction data has been loaded, so a
            // cancel request takes effect at this point and not part-way through loading.
            if (this.EngineDataReader.CancelledByUser)
            {
                throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
            }

            IHmIDToObjectDictionary sewerLoadingMapping = new HmIDToObjectHashtable(2);            
            sewerLoadingMapping[ElementTypeId] = nodeList;            
            // Key 100 receives the list filled through the second ref parameter, which holds the
            // loaded junction nodes.
            sewerLoadingMapping[100] = patterns;
            return  sewerLoadingMapping;
        }

        protected override void ReadRimElevationsAndSetRimToGroundData()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Load sewer loading data. 
        /// 
        /// Sewer loading data is kept in a separated data table
        /// (PressureJunction.InfiltrationAndInflow and PressureJunction.SanitaryLoading) instead 
        /// of the PressureJunction
        /// table, consider adding sewer loading data into the PressureJunction table as what SWRC engine does.
        /// 
        /// </summary>
        protected void LoadPressureJunctionData(ref IList nodeList, ref IList sewerLoadingNodes, bool isValidating)
        {
            IHmIDToObjectDictionary LabelHT = (IHmIDToObjectDictionary)this.ModelingElementManager.ModelingElementField("Label").GetValues();
            HmIDCollection pressureJunctionIDs = this.EngineInput.GetElementIDs(ModelingElementType.DomainElement, ElementTypeId);
            IField inflowListCountField = this.EngineInput.DomainDataSet.FieldManager.DomainElementField("InflowListCount", "InfiltrationAndInflow", "PressureJunction");
            IField sanitaryLoadsCountField = this.EngineInput.DomainDataSet.FieldManager.DomainElementField("SanitaryLoadsCount", "SanitaryLoading", "PressureJunction");
            
            IHmIDToObjectDictionary inflowCount = (IHmIDToObjectDictionary)inflowListCountField.GetValues();
            IHmIDToObjectDictionary sanitaryCount = (IHmIDToObjectDictionary)sanitaryLoadsCountField.GetValues();
            //loading time of day sanitary flow pattern
            try
            {
                // The loading algorithm type decides whether the default search settings below are
                // kept or replaced by the library's values.
                int loadingAlgorithmType = (int)this.EngineInput.GetCalculationOptionsValue(_CalcOptionEngineName,
                    "TimeAnalysisType");

                double startingTime = 24; //start time to search for applicable pattern
                double monthsToSearchAfterStart = 24;
                double dayInterval = 0.05; //search day interval
                // Only type 1 overwrites the defaults; any other value keeps 24, 24 and 0.05 as
                // the values passed to both loading routines.
                if (loadingAlgorithmType == 1)
                {
                    Calculations.Zendadex.Library.InflowSanitaryLoadsLibrary.GetStartingTimeAndIncrement(
                        this.EngineInput, ref startingTime, ref monthsToSearchAfterStart, ref dayInterval);
                }


                EngineLoadStepStartedEventArgs args = new EngineLoadStepStartedEventArgs();
                args.Description = TextManager.Current["SWRLoadingPressureJunctions"];
                ((SewerEngineDataLoader)this.EngineDataReader).UpdateLoadStatus(args);

                // The dictionary is sized for every junction but receives only loaded ones, keyed
                // by HmiID, so the library routines can find a node by element ID; it and the list
                // share the same node objects.
                IDictionary<int, GVFSewerNode> sewerLoadingNodesDic = new Dictionary<int, GVFSewerNode>(pressureJunctionIDs.Count);
                sewerLoadingNodes = new ArrayList(pressureJunctionIDs.Count);
                for (int i = 0; i < pressureJunctionIDs.Count; i++)
                {
                    int key = pressureJunctionIDs[i];
                    GVFSewerNode node = new GVFSewerNode();
                    node.HmiID = key;
                    node.Label = (string)LabelHT[key];
                    // The five lists start empty so the dry- and wet-weather routines can append
                    // unit and pattern loads to them.
                    node.UnitLoadCount = new ArrayList();
                    node.UnitLoadID = new ArrayList();
                    node.UnitLoadPatternID = new ArrayList();
                    node.PatternLoadPatternID = new ArrayList();
                    node.PatternLoadBaseFlow = new ArrayList();

                    // A junction is kept if either count is above zero. For example, inflow count
                    // 0 and sanitary count 2 keeps the node, while 0 and 0 drops it and the
                    // library never sees it.
                    if ((int)inflowCount[key] > 0 || (int)sanitaryCount[key] > 0)
                    {
                        sewerLoadingNodes.Add(node);
                        sewerLoadingNodesDic.Add(key, node);
                    }
                }
                // Dry-weather data is loaded before wet-weather data, and both receive the same
                // node list, dictionary and search settings.
                Calculations.Zendadex.Library.InflowSanitaryLoadsLibrary.LoadDryWeatherData(
                        sewerLoadingNodes, sewerLoadingNodesDic,
                        this.DomainElementManager, dayInterval, monthsToSearchAfterStart, 
                        startingTime, isValidating, this.EngineInput, this.EngineDataReader                        
                );
                Calculations.Zendadex.Library.InflowSanitaryLoadsLibrary.LoadWetWeatherData(
                        sewerLoadingNodes, sewerLoadingNodesDic,
                        this.DomainElementManager, dayInterval, monthsToSearchAfterStart,
                        startingTime, isValidating, this.EngineInput, this.EngineDataReader
                  );

                IHmIDToObjectDictionary sewerLoadingMapping = new HmIDToObjectHashtable(1);                
                sewerLoadingMapping.Add(13, sewerLoadingNodes);
                
                
                // pressure junctions that represent flows are not considered boundary nodes,
                // the flow is determined by which nodes the pressure junction
                // connects
            }
            finally
            {
                // The finally block disposes the ID collection whenever it supports IDisposable,
                // including when loading throws part-way.
                if (pressureJunctionIDs is IDisposable)
                {
                    ((IDisposable)pressureJunctionIDs).Dispose();
                }
            }
        }

        /// <summary>
        /// Fetches IDomainElementManager that is required to load the interested data.
        /// </summary>
        private IDomainElementManager DomainElementManager
        {
            get
            {
                // The `as` cast returns null when the modeling element manager does not implement
                // IDomainElementManager.
                return (this.ModelingElementManager as IDomainElementManager);
            }
        }
        
	}
}
