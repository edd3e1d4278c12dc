/*
 * Decides which LandXML pipe network each exported model element belongs to, and creates those
 * networks in the LandXML data set. The constructor first picks a user-defined network field,
 * preferring NetworkName over LandXML_PipeNetwork. If one exists, it caches label and topology
 * maps for links, nodes, taps, pumps and catchments; with no such field it builds a single
 * PipeNetwork-1 network at once. Exporters then call GetLandXmlDomainElement or
 * GetPipeNetworkForElement for each element, which resolve a label and create each named network
 * lazily on first use. Blank labels met along the way are remembered for HasBlankNetworkValues.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class PipeNetworkManager
    {
        #region Private Fields
        
        /// <summary>
        /// Link ID to network label, read from the active network field for base links; the tap and
        /// pump lookups also end in this map.
        /// </summary>
        private IDictionary _NodePipeElements;
        private IDictionary _LinkPipeElements;
        /// <summary>
        /// Keyed by a link's start node ID, with the link ID as value; filled only when a network
        /// field exists.
        /// </summary>
        private IDictionary _PumpIdToDownstreamLinkId;
        /// <summary>
        /// Tap node ID to its topology reference link ID, cast to int? so that a missing reference
        /// gives an empty label.
        /// </summary>
        private IDictionary _TapToReferencePipeId;
        /// <summary>
        /// Catchment ID to its hydrologic outflow node ID.
        /// </summary>
        private IDictionary _CatchmentToOutflowNodeID;

        private IDomainDataSet _dataSet;
        private LandXmlDataSet _landXmlDataSet;
        /// <summary>
        /// The only network in single-network mode; it stays null when a network field exists.
        /// </summary>
        private PipeNetworkElement _baseLineNetwork;
        /// <summary>
        /// Label to network, filled lazily in multi-network mode; it stays null otherwise, and only
        /// the multi-network path reads it.
        /// </summary>
        private Dictionary<String, PipeNetworkElement> _PipeNetworkMap;
        /// <summary>
        /// Empty when neither network field exists; that emptiness is what HasMultipleNetworks
        /// tests.
        /// </summary>
        private String _ActiveNetworkFieldLabel = String.Empty;
        /// <summary>
        /// Set once any label lookup comes back blank, and never cleared.
        /// </summary>
        private Boolean _HasBlankNetworkFields = false;
        private const String DEFAULT_NETWORK_LABEL = "PipeNetwork-1";
        public const String LANDXML_PIPE_NETWORK_FIELD = "LandXML_PipeNetwork";
        public const String MX_PIPE_NETWORK_FIELD = "NetworkName";

        #endregion
      
        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="PipeNetworkManager"/> and initializes it with the parameters passed in.
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="landXmlDataSet"></param>
        public PipeNetworkManager(IDomainDataSet dataSet, LandXmlDataSet landXmlDataSet)
        {
            _landXmlDataSet = landXmlDataSet;
            _dataSet = dataSet;
            
            // Must run before InitializeNetworks, which branches on the label chosen here.
            InitializeNetworkFieldLabel();
            
            InitializeNetworks();
          
        }
        #endregion

        #region Callbacks
        public PipeNetworkElement GetPipeNetworkForElement(int elementID, DomainElementType domType)
        {
            if (HasMultipleNetworks)
            {
                String label = GetNetworkLabel(elementID, domType);
                return GetPipeNetworkElement(label);
            }
            else
            {
                return _baseLineNetwork;
            }
        }

        public DomainElementLandXmlElement GetLandXmlDomainElement(int elementID, DomainElementType domType)
        {
            // Catchments all go to the shared Watershed element, so no label is looked up and the
            // blank flag is not touched for them.
            if (domType == DomainElementType.CatchmentElementManager)
            {
                return (DomainElementLandXmlElement)_landXmlDataSet.GetElement("Watershed");
            }
            else
            {
                PipeNetworkElement element = GetPipeNetworkForElement(elementID, domType);

                // Conduits and pressure pipes go to the network's pipe element; every other type,
                // including channels and pumps, goes to its structure element.
                if (domType == DomainElementType.ConduitElementManager || domType == DomainElementType.PressurePipeElementManager)
                {
                    return element.PipeLandXmlElement;
                }
                else
                {
                    return element.StructLandXmlElement;
                }
            }
        }

        /// <summary>
        /// In multi-network mode, maps an element to a label by its type. Links and nodes read
        /// their own value, taps take the label of their reference link, catchments that of their
        /// outflow node, and pumps that of the link they start. For example, a tap whose reference
        /// link 12 is labelled North yields North.
        /// </summary>
        public String GetNetworkLabel(int elementID, DomainElementType domType)
        {
            if (HasMultipleNetworks == true)
            {
                String label = String.Empty;
                switch (domType)
                {
                    case DomainElementType.ConduitElementManager:
                    case DomainElementType.ChannelElementManager:
                    case DomainElementType.PressurePipeElementManager:
                    case DomainElementType.BaseLinkElementManager:
                    case DomainElementType.LateralLinkElementManager:
                        label = (String)_LinkPipeElements[elementID];
                        break;

                    case DomainElementType.ManholeElementManager:
                    case DomainElementType.Transition:
                    case DomainElementType.OutfallElementManager:
                    case DomainElementType.JunctionChamberElementManager:
                    case DomainElementType.Inlet:
                    case DomainElementType.PressureJunctionElementManager:
                    case DomainElementType.CatchBasinElementManager:
                    case DomainElementType.BaseNodeElementManager:
                    case DomainElementType.GravityStructureElementManager:
                    case DomainElementType.PropertyConnectionElementManager:
                        label = (String)_NodePipeElements[elementID];
                        break;

                    case DomainElementType.TapNodeElementManager:
                        {
                            int? linkID = (int?)_TapToReferencePipeId[elementID];
                            label = (linkID.HasValue == true) ? (String)_LinkPipeElements[linkID.Value] : String.Empty;
                            break;
                        }
                    case DomainElementType.CatchmentElementManager:
                        {
                            int? outflowNodeID = (int?)_CatchmentToOutflowNodeID[elementID];
                            if (outflowNodeID.HasValue == true)
                            {
                                // A catchment draining to a node whose type is exactly
                                // BaseNodeElementManager gets an empty label, and so sets the
                                // blank flag.
                                DomainElementType nodeType = (DomainElementType)_dataSet.DomainElementTypeID(outflowNodeID.Value);
                                label = (nodeType != DomainElementType.BaseNodeElementManager) ? (String)_NodePipeElements[outflowNodeID.Value] : String.Empty;
                            }
                            break;
                        }

                    case DomainElementType.PumpElementManager:
                        {
                            // The unboxing cast expects the pump to start at least one link; the
                            // pump takes that link's label.
                            int outflowLinkID = (int)_PumpIdToDownstreamLinkId[elementID];
                            label = (String)_LinkPipeElements[outflowLinkID];
                            break;
                        }
                    default:
                        // Unlisted types throw only here; in single-network mode every type gets
                        // the default label.
                        throw new ArgumentOutOfRangeException(domType.ToString());
                }

                //Protection around the possibility that the field id is
                //assigned, but blank
                if (label == null)
                {
                    label = String.Empty;
                }

                // An empty label counts as blank whether it came from the field, a missing tap
                // reference or the catchment outflow rule.
                if (label == String.Empty)
                {
                    _HasBlankNetworkFields = true;
                }
                return label;
            }
            else
            {
                return DEFAULT_NETWORK_LABEL;
            }
        }

        #endregion
    
        #region Methods
        /// <summary>
        /// Reflects only the lookups made so far, so it is meaningful only after all elements are
        /// exported.
        /// </summary>
        public Boolean HasBlankNetworkValues()
        {
            return _HasBlankNetworkFields;
        }
        #region Network Field Methods
        
        public LandXmlDataSet LandXmlDataSet
        {
            get { return _landXmlDataSet; }
        }

        
        private void InitializeNetworkFieldLabel()
        {
            // NetworkName is checked first, so when both fields exist LandXML_PipeNetwork is
            // ignored.
            if (NetworkFieldExists(MX_PIPE_NETWORK_FIELD))
            {
                _ActiveNetworkFieldLabel = MX_PIPE_NETWORK_FIELD;
                return;
            }

            if (NetworkFieldExists(LANDXML_PIPE_NETWORK_FIELD))
            {
                _ActiveNetworkFieldLabel = LANDXML_PIPE_NETWORK_FIELD;
                return;
            }

            _ActiveNetworkFieldLabel = String.Empty;
        }

        private Boolean NetworkFieldExists(String fieldLabel)
        {
            // Both candidate fields are looked for among the field types of the user-defined
            // extensions alternative.
            return _dataSet.DomainDataSetType().AlternativeType((Int32)AlternativeType.HMIUserDefinedExtensionsAlternative).FieldTypeExists(fieldLabel);
        }

        private void InitializeNetworks()
        {
            // The lookup maps are loaded only in multi-network mode and stay null otherwise.
            if (HasMultipleNetworks == true)
            {
                _PipeNetworkMap = new Dictionary<string, PipeNetworkElement>();
                _LinkPipeElements = _dataSet.FieldManager.DomainElementField(_ActiveNetworkFieldLabel,
                                                                            (Int32)AlternativeType.HMIUserDefinedExtensionsAlternative, 
                                                                            (Int32)DomainElementType.BaseLinkElementManager).GetValues();
                _NodePipeElements = _dataSet.FieldManager.DomainElementField(_ActiveNetworkFieldLabel, 
                                                                            (Int32)AlternativeType.HMIUserDefinedExtensionsAlternative, 
                                                                            (Int32)DomainElementType.BaseNodeElementManager).GetValues();
                _TapToReferencePipeId = _dataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID",
                                                                                (Int32)AlternativeType.HMIDataSetTopologyAlternative,
                                                                                (Int32)DomainElementType.TapNodeElementManager).GetValues();
                // A storm-sewer model's pump is a point node (139), which holds no HMITopologyDownstreamLinkID:
                // its downstream link is the link it starts (the model builder's implicit downstream link),
                // read from the links' start nodes. GetNetworkLabel uses this map for the pumps.
                _PumpIdToDownstreamLinkId = new Hashtable();
                // When a node starts several links, the link enumerated last overwrites the
                // earlier ones; links with no start node are skipped.
                foreach (DictionaryEntry link in _dataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (Int32)AlternativeType.HMIDataSetTopologyAlternative, (Int32)DomainElementType.BaseLinkElementManager).GetValues())
                    if (link.Value != null) _PumpIdToDownstreamLinkId[link.Value] = link.Key;
                _CatchmentToOutflowNodeID = _dataSet.DomainElementManager((Int32)DomainElementType.CatchmentElementManager).DomainElementField("Hydrologic_OutflowNode", "Hydrologic").GetValues();
            }
            else
            {
                // The default network is added to the data set here, even if no element is ever
                // exported into it.
                _baseLineNetwork = BuildPipeNetwork(DEFAULT_NETWORK_LABEL);
            }
        }

        /// <summary>
        /// Networks are created on first request, so they enter the data set in the order their
        /// labels are first seen. A blank label gets its own network with an empty name.
        /// </summary>
        private PipeNetworkElement GetPipeNetworkElement(String label)
        {
            if (_PipeNetworkMap.ContainsKey(label) == true)
            {
                return _PipeNetworkMap[label];
            }
            else
            {
                PipeNetworkElement element = BuildPipeNetwork(label);
                _PipeNetworkMap.Add(label, element);
                return element;
            }
        }

        private PipeNetworkElement BuildPipeNetwork(String label)
        {
            PipeNetworkElement pipeNetworkElement = new PipeNetworkElement();

            // Every network built here is typed storm.
            pipeNetworkElement.SetValue(LandXmlStrings.ATT_NAME, label);
            pipeNetworkElement.SetValue(LandXmlStrings.ATT_PIPE_NET_TYPE, PipeNetworkElement.PipeNetworkType.storm);

            _landXmlDataSet.AddPipeNetwork(pipeNetworkElement);
            return pipeNetworkElement;
        }

        /// <summary>
        /// True whenever a network field exists, even if every element carries the same label.
        /// </summary>
        private Boolean HasMultipleNetworks
        {
            get { return String.IsNullOrEmpty(_ActiveNetworkFieldLabel) == false; }
        }
        #endregion

     
      
       
        #endregion
    }
}
