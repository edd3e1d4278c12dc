/*
 * Writes the SWMM input rows for a pond outlet structure element, the one identified by the base
 * adapter's CurrentID. BuildSwmmInputSections reads the upstream pond ID from a data chunk built
 * on first use. With a valid pond, it reads the outlet data type and composite outlet ID, then
 * finds the single active link attached to the element to build topology data. If a composite
 * outlet exists, it adds an OUTLETS row from the pond to either the culvert's far node or a new
 * control junction, and fills that row as an EQT file reference or a tabular depth curve depending
 * on the file type. Without a valid pond, only a control junction and a network node are added.
 * The EQT path recorded while building sections is looked up later by
 * BuildEqtCurveDataForPondOutletStructure, so for a given element that call must come after the
 * sections are built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.IO;

using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;
using DataChunk = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk;

using Syrofen.Garvivik.Tools.SwmmInputBuilder;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class PondOutletStructureSwmmInputAdapter : GarvivikElementSwmmInputAdapter
    {
        #region Fields

        /// <summary>
        /// Holds the start and stop node IDs of hydrologic connections plus the culvert flag; it is
        /// created on first read of LinkDataChunk.
        /// </summary>
        DataChunk _LinkDataChunk;
        /// <summary>
        /// Holds the outlet data type, the composite outlet ID, the upstream pond ID and the bulk
        /// geometry; it is created on first read of PondOutletDataChunk.
        /// </summary>
        DataChunk _PondOutletDataChunk;

        /// <summary>
        /// Maps an element ID to the full EQT path written into its outlet row, so the curve data
        /// is later written to the same file. Dictionary.Add throws on a duplicate ID, so a path
        /// can be recorded only once per element.
        /// </summary>
        Dictionary<int, string> _IDToEqtwFileName = new Dictionary<int, string>();

        /// <summary>
        /// Topology of the one active link attached to the current element, or null when the
        /// element has no such single link.
        /// </summary>
        IOutletStructureTopologyData _CurrentOutletStructureTopologyData;

        /// <summary>
        /// True only when that link has the Culvert domain type and its isCulvert value is true.
        /// </summary>
        bool _HasDownstreamCulvert;

        /// <summary>
        /// The composite outlet structure ID, kept only when the data type is Attenuation and the
        /// ID validates; null otherwise, which makes CurrentElementHasOutletStructure false.
        /// </summary>
        int? _CurrentCompositeID;

        /// <summary>
        /// Writes the rating curve data for the outlet, either an EQT section or a curve section;
        /// it is built from the same constructor arguments as this adapter.
        /// </summary>
        OutletRatingCurveSwmmInputAdapter _RatingCurveSwmmInputAdapter;

        #endregion

        public PondOutletStructureSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file,
                                                   IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
            _RatingCurveSwmmInputAdapter = new OutletRatingCurveSwmmInputAdapter(domainDataSet, file, hhRunner, builder);
        }

        protected override int ElementType
        {
            get { return 8; }
        }

        #region DataChunk initialization

        /// <summary>
        /// Builds the chunk in two stages: the individual physical-alternative entries create the
        /// reader chunk, then the manager is reset and the bulk geometry entry is applied to that
        /// same chunk.
        /// </summary>
        void InitializePOSDataChunk()
        {
            DataManager manager = new DataManager();
            manager.AddEntry("PondOutletDataType", DomainElementType.PondOutletStructureElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            manager.AddEntry("PondCompositeOutletType_CompositeOutletStrucuteID", DomainElementType.PondOutletStructureElementManager, AlternativeType.PhysicalAlternative,
                             false, DataChunkletType.Individual, MessageKeys.DataRetrieval_RecoverableNull_OKWarning_1);

            manager.AddEntry("Physical_UpstreamPondID", DomainElementType.PondOutletStructureElementManager, AlternativeType.PhysicalAlternative,
                             false, DataChunkletType.Individual, MessageKeys.DataRetrieval_RecoverableNull_OKWarning_1);

            _PondOutletDataChunk = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(manager, DomainElementType.PondOutletStructureElementManager, AlternativeType.PhysicalAlternative);

            // The manager is cleared before reuse so that ApplyToDataChunk receives only the
            // geometry entry.
            manager.Reset();

        manager.AddEntry("HMIGeometry", DomainElementType.CatchmentElementManager, AlternativeType.HmiDataSetGeometryAlternative, true, DataChunkletType.Bulk);

 

            SwmmDataHelper.Instance.ApplyToDataChunk(manager, _PondOutletDataChunk);
        }

        /// <summary>
        /// Follows the same two stages: the bulk topology node IDs create the chunk, then the
        /// individual culvert flag is applied to it.
        /// </summary>
        void InitializeLinkDataChunk()
        {
            DataManager manager = new DataManager();
            manager.AddEntry("HMITopologyStartNodeID", DomainElementType.HydrologicConnection, AlternativeType.HMIDataSetTopologyAlternative, true, DataChunkletType.Bulk);
            manager.AddEntry("HMITopologyStopNodeID", DomainElementType.HydrologicConnection, AlternativeType.HMIDataSetTopologyAlternative, true, DataChunkletType.Bulk);

            _LinkDataChunk = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(manager, DomainElementType.HydrologicConnection, AlternativeType.HMIDataSetTopologyAlternative);

            manager.Reset();
            manager.AddEntry("isCulvert", DomainElementType.Culvert, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

            SwmmDataHelper.Instance.ApplyToDataChunk(manager, _LinkDataChunk);
        }

        #region DataChunk properties

        /// <summary>
        /// Built once and then reused for every element this adapter instance handles.
        /// </summary>
        DataChunk PondOutletDataChunk
        {
            get
            {
                if (_PondOutletDataChunk == null)
                {
                    InitializePOSDataChunk();
                }

                return _PondOutletDataChunk;
            }
        }

        DataChunk LinkDataChunk
        {
            get
            {
                if (_LinkDataChunk == null)
                {
                    InitializeLinkDataChunk();
                }

                return _LinkDataChunk;
            }
        }

        #endregion


        #endregion

        /// <summary>
        /// Points the rating-curve adapter at the element first. For Bentley compute files, the
        /// path must already be in _IDToEqtwFileName; otherwise the indexer throws
        /// KeyNotFoundException. Other non-validation files get a curve section, and validation
        /// files get neither.
        /// </summary>
        public void BuildEqtCurveDataForPondOutletStructure(IDomainElement pondOutlet)
        {
            _RatingCurveSwmmInputAdapter.IDomainElement = pondOutlet;

            if (InputFile.SwmmFileType == SwmmInputFile.SwmmFileTypeEnum.ComputeFile_Bentley)
            {
                string eqtPath = _IDToEqtwFileName[pondOutlet.Id];

                _RatingCurveSwmmInputAdapter.BuildSwmmInputSectionEQT(pondOutlet, eqtPath);
            }
            else if (!InputFile.IsValidateFile)
            {
                _RatingCurveSwmmInputAdapter.BuildSwmmInputSectionCurve(pondOutlet);
            }
        }

        public override void BuildSwmmInputSections()
        {
            bool pondIsValid;

            // pondID.Value is read only when validation succeeds, so a null pond ID never reaches
            // BuildIfPondIsValid.
            int? pondID = (int?)PondOutletDataChunk.GetValueAndValidate("Physical_UpstreamPondID", CurrentID, ElementType, out pondIsValid);

            if (pondIsValid)
            {
                BuildIfPondIsValid(pondID.Value);
                return;
            }

            BuildIfPondIsNotValid();
        }

        void BuildIfPondIsValid(int pondID)
        {
            // Records the pond that this outlet element belongs to, keyed by the element's ID.
            Builder.ElementCodes.Add(CurrentID, pondID);

            // The composite ID must be read first, because the topology data copies it.
            InitializeOutletStructureData();
            InitializeOutletStructureTopologyData(pondID);

            // Only an element with a composite outlet gets an OUTLETS row.
            if (CurrentElementHasOutletStructure)
            {
                string downstreamJunctionId = string.Empty;

                SwmmInputRow outletRow;

                if (_HasDownstreamCulvert)
                {
                    // Picks whichever end of the culvert link is not this element. For example,
                    // start 12 (this element) and stop 40 gives 40.
                    int culvertDownNodeID = _CurrentOutletStructureTopologyData.StartNodeID == CurrentID
                                                ? _CurrentOutletStructureTopologyData.StopNodeID
                                                : _CurrentOutletStructureTopologyData.StartNodeID;

                    downstreamJunctionId = GetElementLabel(culvertDownNodeID);

                    if (_CurrentOutletStructureTopologyData != null)
                    {
                        // The culvert link becomes the outlet, and the element's negated ID is
                        // mapped to that link.
                        Builder.ElementCreated(_CurrentOutletStructureTopologyData.LinkId);
                        Builder.Outlets.Add(_CurrentOutletStructureTopologyData.LinkId);
                        Builder.ElementCodes.Add(-CurrentID, _CurrentOutletStructureTopologyData.LinkId);
                    }
                }
                else
                {
                    //need to add the junction
                    downstreamJunctionId = CreateIntermediateJunctionReturningLabel(pondID);

                    // With no culvert, the element itself is the outlet, and its negated ID is
                    // mapped to itself.
                    Builder.Outlets.Add(CurrentID);
                    Builder.ElementCodes.Add(-CurrentID, CurrentID);
                }

                outletRow = CreateOutletLink(pondID, downstreamJunctionId);

                // Bentley compute files reference an external EQT file, other non-validation files
                // use a tabular curve, and validation files leave the outlet type unset.
                if (Builder.SwmmInputFile.SwmmFileType == SwmmInputFile.SwmmFileTypeEnum.ComputeFile_Bentley)
                {
                    BuildOutletStructureAsEqtReference(outletRow);
                }
                else if (!InputFile.IsValidateFile)
                {
                    BuildOutletStructureAsFreeOutfallTailwaterCurve(pondID, downstreamJunctionId, outletRow);
                }
            }
            else
            {
                // Without a composite outlet, no row is written; the element is only registered in
                // the network map under its own label, tied to its pond.
                SwmmDataHelper.Instance.NetworkMap.AddNode(
                    new NetworkNode(CurrentID, GetSwmmElementLabel(),
                                    DomainElementType.PondOutletStructureElementManager, pondID));

                if (_CurrentOutletStructureTopologyData != null)
                {
                    //this id is used to stash any flow that leaves through this culvert into
                    //the head node bucket since This POS and the link will not be in the inp file.
                    Builder.ElementCodes.Add(-CurrentID, _CurrentOutletStructureTopologyData.LinkId);
                }
            }
        }

        void BuildIfPondIsNotValid()
        {
            // With no pond, the junction keeps the node's own elevations and no outlet link is
            // created.
            string downstreamJuncID = CreateIntermediateJunctionReturningLabel(null);

            SwmmDataHelper.Instance.NetworkMap.AddNode(
                     new NetworkNode(CurrentID, downstreamJuncID,
                                     DomainElementType.PondOutletStructureElementManager, null));
        }

        string CreateIntermediateJunctionReturningLabel(int? pondID)
        {
            // For example, a label X gives the junction label X_ControlJunction.
            string juncLabel = GetSwmmElementLabel() + "_ControlJunction";

            //Create a junction
            SwmmJunctionInputSection junctionSection = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");

            SwmmInputRow row = junctionSection.NewInputRow();
            // This only raises a user notification; the junction row is still written.
            if (!InputFile.SupportsExtendedData)
            {
                //Rule: The JUNCTIONS data section is the only section in a Type 2 input file without extended data.  
                // This limits the series of juctions to only those identified as 'actual' junctions
                // in the detention basin design dialog
                SwmmValidatorLibrary.Instance[MessageKeys.JunctionNodeMustBeActualJunction].ApplyUserNotificationWithoutValidating(new ValidatorArgs(string.Empty, -1, 7));
            }

            // The junction is tracked as a manhole under the outlet element's ID.
            Builder.Manholes.Add(CurrentID);

            var networkNode = new NetworkNode(CurrentID, juncLabel, DomainElementType.PondOutletStructureElementManager, null);

            SwmmDataHelper.Instance.NetworkMap.AddNode(networkNode);

            if (pondID != null)
            {
                // The pond node is expected to be in the network map already, because its
                // elevations are read without a null check.
                NetworkNode pondNode = SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(pondID.Value);
                networkNode.BottomElevation = pondNode.BottomElevation;
                networkNode.TopElevation = pondNode.TopElevation;
            }

            row.SetValue("Name", juncLabel);
            // Invariant culture keeps a period as the decimal separator whatever the machine's
            // locale.
            row.SetValue("Invert", networkNode.BottomElevation.ToString(CultureInfo.InvariantCulture));
            row.SetValue("MaxDepth", networkNode.MaxDepth.ToString(CultureInfo.InvariantCulture));
            row.SetValue("InitialDepth", "0");
            row.SetValue("SurchargeDepth", "1000");
            row.SetValue("PondedArea", "0");

            // The geometry is read as a point in feet and converted to the input file's unit
            // system for the coordinate row.
            GeometryPoint geomPt = (GeometryPoint)PondOutletDataChunk.GetValue("HMIGeometry", CurrentID);

            SwmmCoordinateInputSection coordinateSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
            SwmmInputRow coordinateRow = coordinateSection.NewInputRow();
            coordinateRow.SetValue("Node", juncLabel);
            coordinateRow.SetValue("X-Coord", geomPt.X, Unit.Feet, InputFile.UnitSystem);
            coordinateRow.SetValue("Y-Coord", geomPt.Y, Unit.Feet, InputFile.UnitSystem);

            return juncLabel;
        }


        /// <summary>
        /// In EQT mode, the QCoeffQTable field holds the quoted file path instead of a curve name.
        /// </summary>
        void BuildOutletStructureAsEqtReference(SwmmInputRow outletRow)
        {
            outletRow.SetValue("OutletType", "EQT");
            outletRow.SetValue("QCoeffQTable", GetEqtFileNameInQuotes());
        }

        string GetEqtFileNameInQuotes()
        {
            // For example, element 15, data set 3 and active scenario 2 give
            // PondOutlet_SWMM_15_3_2.eqt under CompositeEqtPath.
            string eqtFileName = string.Format("PondOutlet_SWMM_{0}_{1}_{2}.eqt", IDomainElement.Id, DynamicDomainDataSet.Id, DynamicDomainDataSet.ScenarioManager.ActiveScenarioID);
            string eqtPath = Path.Combine(Builder.CompositeEqtPath, eqtFileName);

            _IDToEqtwFileName.Add(IDomainElement.Id, eqtPath);

            // The quotes keep a path that contains spaces together as one field in the row.
            return string.Format("\"{0}\"", eqtPath);
        }

        /// <summary>
        /// The returned row still has no outlet type; the caller fills it in afterwards.
        /// </summary>
        SwmmInputRow CreateOutletLink(int pondID, string outflowNode)
        {
            //Create the Outlet. These are links, so that nodes don't stack.
            SwmmOutletInputSection outletSection = (SwmmOutletInputSection)InputFile.GetSection("OUTLETS");
            SwmmInputRow outletRow = outletSection.NewInputRow();

            // The outlet is named by the element's numeric ID, and its inlet is the pond's label.
            outletRow.SetValue("Name", CurrentID.ToString(CultureInfo.InvariantCulture));
            outletRow.SetValue("InletNode", GetElementLabel(pondID));
            outletRow.SetValue("OutletNode", outflowNode);
            outletRow.SetValue("Invert", "0");
            outletRow.SetValue("FlapGate", "NO");

            return outletRow;
        }

        /// <summary>
        /// With a composite outlet, flow comes from the tabular depth curve named after the
        /// element's label plus _Curve, and the exponent is left blank. Otherwise it uses the
        /// functional form 10 times depth to the 0.5 power, so a depth of 4 gives 20.
        /// </summary>
        void BuildOutletStructureAsFreeOutfallTailwaterCurve(int pondID, string juncLabel, SwmmInputRow outletRow)
        {
            if (CurrentElementHasOutletStructure)
            {
                outletRow.SetValue("OutletType", "TABULAR/DEPTH");
                //Link outlet to tailwater curve
                outletRow.SetValue("QCoeffQTable", SwmmDataHelper.Instance.NameManager[CurrentID] + "_Curve");

                outletRow.SetValue("QExpon", "        ");
            }
            else
            {
                outletRow.SetValue("OutletType", "FUNCTIONAL/DEPTH");
                outletRow.SetValue("QCoeffQTable", "10");
                outletRow.SetValue("QExpon", "0.5");
            }
        }

        void InitializeOutletStructureData()
        {
            // Reads the field directly, so PondOutletDataChunk must already have been created, as
            // BuildSwmmInputSections does.
            PondOutletDataTypeEnum com = (PondOutletDataTypeEnum)_PondOutletDataChunk.GetValue("PondOutletDataType", CurrentID);
            // Reset on every call, so a composite ID from the previous element cannot carry over.
            _CurrentCompositeID = null;

            if (com == PondOutletDataTypeEnum.Attenuation)
            {
                bool bCompositeOutletIDIsValid;

                _CurrentCompositeID = (int?)PondOutletDataChunk.GetValueAndValidate("PondCompositeOutletType_CompositeOutletStrucuteID", CurrentID, ElementType, out bCompositeOutletIDIsValid);

                if (!bCompositeOutletIDIsValid)
                {
                    _CurrentCompositeID = null;
                }
            }
        }

        void InitializeOutletStructureTopologyData(int pondID)
        {
            int linkID;
            bool isOutgoing;
            GetDownstreamLinkData(out linkID, out isOutgoing);

            // Reset here so that a culvert flag from the previous element cannot carry over.
            _HasDownstreamCulvert = false;
            // A link ID of 0 means there was no single active link, and the topology data is
            // cleared.
            if (linkID > 0)
            {
                DomainElementType domainElementType = SwmmDataHelper.Instance.GetDomainElementTypeForID(linkID);

                // The culvert flag is read only for links of Culvert type; for any other type it
                // stays false.
                if (domainElementType == DomainElementType.Culvert)
                {
                    _HasDownstreamCulvert = (bool)LinkDataChunk.GetValue("isCulvert", linkID);
                }

                // The end at this element stays CurrentID, and only the far end is read from the
                // chunk; for an outgoing link, that far end is the stop node.
                int nodeStartID = CurrentID;
                int nodeStopID = CurrentID;

                if (isOutgoing)
                {
                    nodeStopID = (int)LinkDataChunk.GetValue("HMITopologyStopNodeID", linkID);
                }
                else
                {
                    nodeStartID = (int)LinkDataChunk.GetValue("HMITopologyStartNodeID", linkID);
                }

                // -1 is passed as the composite ID when the element has none.
                _CurrentOutletStructureTopologyData = new OutletStructureTopologyData(true, false, CurrentID, _CurrentCompositeID.HasValue ? _CurrentCompositeID.Value : -1, linkID, domainElementType, pondID, nodeStartID, nodeStopID);
            }
            else
            {
                _CurrentOutletStructureTopologyData = null;
            }
        }

        void GetDownstreamLinkData(out int linkID, out bool isOutgoing)
        {
            // Only active links are counted. For example, one active outgoing link and no active
            // incoming link selects outgoing. Two active outgoing links, or none at all, raise the
            // notification and return 0. The selected link is the first ID in its collection.
            HmIDCollection outgoingLinkIDs = ((IDomainDataSetSearch)DynamicDomainDataSet).GetOutcomingLinkIDsFromNode(CurrentID);
            HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)DynamicDomainDataSet).GetIncomingLinkIDsToNode(CurrentID);

            int outgoingCount = ActiveElementCount(outgoingLinkIDs);
            int incomingCount = ActiveElementCount(incomingLinkIDs);

            if (outgoingCount == 1 && incomingCount == 0)
            {
                linkID = outgoingLinkIDs[0];
                isOutgoing = true;
            }
            else if (incomingCount == 1 && outgoingCount == 0)
            {
                linkID = incomingLinkIDs[0];
                isOutgoing = false;
            }
            else
            {
                //Rule: A pond outlet either has one and only one downstream link, or one and only one upstream link connected to it.
                SwmmValidatorLibrary.Instance[MessageKeys.ImproperInputToAddExtraJunction].ApplyUserNotificationWithoutValidating(new ValidatorArgs(string.Empty, IDomainElement.Id, (int)DomainElementType.PondOutletStructureElementManager));
                linkID = 0;
                isOutgoing = true;
            }
        }

        /// <summary>
        /// Counts the IDs the helper reports as active; an empty collection gives 0.
        /// </summary>
        int ActiveElementCount(HmIDCollection domElIDs)
        {
            int count = 0;
            foreach (int i in domElIDs)
            {
                if (SwmmDataHelper.Instance.IsDomainElementActive(i))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Exposes the topology of the last element built, which may be null.
        /// </summary>
        public IOutletStructureTopologyData CurrentOutletStructureTopoData
        {
            get
            {
                return _CurrentOutletStructureTopologyData;
            }
        }

        /// <summary>
        /// True only when InitializeOutletStructureData kept a composite outlet ID.
        /// </summary>
        public bool CurrentElementHasOutletStructure
        {
            get
            {
                return _CurrentCompositeID != null;
            }
        }
    }
}
