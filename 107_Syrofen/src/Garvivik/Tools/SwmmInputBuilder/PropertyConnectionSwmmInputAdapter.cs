/*
 * Turns each active property connection into a SWMM junction row. BuildAllElements walks the
 * domain IDs and stores each active one as the current ID before calling BuildSwmmInputSections.
 * That method records the ID among the builder's manholes, fills the name, invert and maximum
 * depth, sets coordinates and then defers to the base adapter. Loads go through a loads adapter
 * created on first use, which is shared by every element built by this instance. Every node method
 * reads CurrentID, so it must be set before a build starts.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    using System;

    using Syrofen.Calculations.StormSewer;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.SwmmInputBuilder;
    using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    using ElementDataType = Syrofen.Domain.DomainElementType;

    using System.Linq;

    public class PropertyConnectionSwmmInputAdapter : NodeSwmmInputAdapter2
    {
        public PropertyConnectionSwmmInputAdapter(
            DynamicDomainDataSet domainDataSet, 
            SwmmInputFile file, 
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
        }

        protected override int ElementType
        {
            get { return (int)ElementDataType.PropertyConnectionElementManager; }
        }

        protected override Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode GetNewNetworkNode()
        {
            return new NetworkPropertyConnection(CurrentID, GetSwmmElementLabel());
        }

        protected override void ApplyNodeSpecificData(SwmmDataHelper.DataChunk dataChunk)
        {
            SwmmDataHelper.DataManager data = new SwmmDataHelper.DataManager();
            // Asks for the invert elevation of property connections from the design alternative as
            // bulk data.
            data.AddEntry("Physical_InvertElevation",
                ElementDataType.PropertyConnectionElementManager, AlternativeType.DesignAlternative,
                true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyToDataChunk(data, dataChunk);
        }


        public void BuildAllElements(SWMMStatusHelper statusHelper)
        {
            HmIDCollection pconnIDs = SwmmDataHelper.Instance.GetDomainElementIDs(DomainElementType.PropertyConnectionElementManager);

            if (pconnIDs.Count > 0)
            {
                statusHelper.AddTask("PropertyConnection_Plural", pconnIDs.Count);
                foreach (int id in pconnIDs)
                {
                    // The cast expects a non-null bool. Inactive IDs are skipped but still advance
                    // the progress step, so the task count matches pconnIDs.Count.
                    bool isActive = (bool)NodeDataChunk.GetValue("HMIActiveTopologyIsActive", id);
                    if (isActive)
                    {
                        // Set before BuildElement because the label, data lookups and loads all
                        // key off CurrentID.
                        _CurrentID = id;
                        BuildElement();
                    }
                    statusHelper.IncrementTaskStep();
                }
                statusHelper.EndTask();
            }
        }

        private void BuildElement()
        {
            BuildSwmmInputSections();
        }

        protected override string GetSwmmElementLabel()
        {
            return GetElementLabel(CurrentID,null);
        }

        protected override void ApplyLoads()
        {
            LoadsAdapter.ApplyLoads(CurrentID, GetSwmmElementLabel());
        }

        public override void BuildSwmmInputSections()
        {
            ResetState();

            SwmmInputRow newJunctionRow = JunctionSection.NewInputRow();
            Builder.Manholes.Add(CurrentID);

            newJunctionRow.SetValue("Name", GetSwmmElementLabel());

            //bottom elevation
            CurrentNodeCache.BottomElevation = MapUnitizedValueToSection(NodeDataChunk, newJunctionRow, "Physical_InvertElevation",
                "Invert", Unit.Feet);
            //top elevation
            CurrentNodeCache.TopElevation = (double)NodeDataChunk.GetValue("Physical_GroundElevation", CurrentID);

            //max depth
            double depth = CurrentNodeCache.TopElevation - CurrentNodeCache.BottomElevation;
            // Maximum depth is ground minus invert: with a ground elevation of 105.0 and an invert
            // of 98.5, the depth is 6.5.
            MapUnitizedValueToSection(depth, newJunctionRow, "MaxDepth", Unit.Feet);

            SetCoordinatesForNode();

            // The base call runs last, after the cache elevations and coordinates for this node
            // have been filled.
            base.BuildSwmmInputSections();
        }

        private LoadsNodeSwmmInputAdapter LoadsAdapter
        {
            get
            {
                if(_LoadAdapter == null)
                {
                    // Validation files get no runoff builder, so the catchment map and active
                    // scenario are only consulted for real runs.
                    RunoffLoadBuilder2 loadBuilder = (InputFile.IsValidateFile ? null :
                        new RunoffLoadBuilder2(CatchmentCalculator, Builder.NodeIDCatchmentMap,
                                DynamicDomainDataSet.ScenarioManager.ActiveScenarioID));
                    _LoadAdapter = new LoadsNodeSwmmInputAdapter(InputFile,loadBuilder);
                }
                return _LoadAdapter;
            }
        }
        private LoadsNodeSwmmInputAdapter _LoadAdapter;
        public override int CurrentID
        {
            get { return _CurrentID; }
        }
        /// <summary>
        /// Stays 0 until BuildAllElements assigns an active ID.
        /// </summary>
        private int _CurrentID;
    }
}
