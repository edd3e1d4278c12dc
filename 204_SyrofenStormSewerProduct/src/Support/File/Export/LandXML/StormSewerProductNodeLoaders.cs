/*
 * Registry that maps each domain element type to the node data loader for it. Its helpers find a
 * node's type from the data set and then ask that type's loader for an active flag or an
 * invert-like elevation. Loaders have to be registered through AddLoader before IsActive or
 * GetInvert is called for their type. A missing type yields a null loader, and the following
 * GetValue call then throws.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    public class StormSewerProductNodeLoaders
    {
        /// <summary>
        /// Used only to find the element type of a node ID.
        /// </summary>
        private IDomainDataSet _DataSet;
        /// <summary>
        /// Keyed by DomainElementType. There is at most one loader per type.
        /// </summary>
        Hashtable m_NodeDictionary = new Hashtable();

        public StormSewerProductNodeLoaders(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
        }

        public bool IsActive(int nodeID)
        {
            // The node's element type is looked up so the matching loader can be chosen.
            var domType = (DomainElementType)_DataSet.DomainElementTypeID(nodeID);
            var loader = Get(domType);
            // The loader must have a boolean "HMIActiveTopologyIsActive" entry for this node, or
            // the cast fails.
            var isActive = (bool)loader.GetValue("HMIActiveTopologyIsActive", nodeID);
            return isActive;
        }

        /// <summary>
        /// Picks the elevation source by element type. Types not listed in the switch return 0.
        /// </summary>
        public double GetInvert(DomainElementType domType, int nodeID)
        {
            double retVal = 0;
            switch (domType)
            {
                // Junctions and manholes share one branch and read their invert through the base
                // loader type.
                case DomainElementType.Junction:
                case DomainElementType.ManholeElementManager:
                    var jLoader = Get(domType);
                    retVal = (double)jLoader.GetValue("Physical_InvertElevation", nodeID);
                    break;

                case DomainElementType.CatchBasinElementManager:
                    var catchLoader = Get(domType) as CatchBasinDataLoader;
                    retVal = (double)catchLoader.GetValue("Physical_InvertElevation", nodeID);
                    break;

                case DomainElementType.OutfallElementManager:
                    var oLoader = Get(domType) as StormSewerProductOutfallDataLoader;
                    retVal = (double)oLoader.GetValue("Physical_InvertElevation", nodeID);
                    break;

                // Pond outlet structures have no invert read here. Their ground elevation is
                // returned in its place.
                case DomainElementType.PondOutletStructureElementManager:
                    var pLoader = Get(domType) as StormSewerProductPondOutletDataLoader;
                    retVal = (double)pLoader.GetValue("Physical_GroundElevation", nodeID);
                    break;

                case DomainElementType.CrossSectionNodeElementManager:
                    var xsLoader = Get(domType) as StormSewerProductCrossSectionDataLoader;
                    // Ground elevation is read first, because it becomes the result for any
                    // non-zero CxDataType.
                    double groundElevation = (double)xsLoader.GetValue("Physical_GroundElevation", nodeID);
                    int cxDataType = (int)xsLoader.GetValue("CxDataType", nodeID);                    
                    // A CxDataType of 0 returns an invert. Any other value returns the ground
                    // elevation.
                    if (cxDataType == 0)
                    {
                        // If the loader has no invert value for this node, the loader's
                        // _InvertField is read directly instead.
                        if (xsLoader.GetValue("Physical_InvertElevation", nodeID) == null)
                        {
                            retVal = (double)xsLoader._InvertField.GetValue(nodeID);
                        }
                        else
                        {
                            retVal = (double)xsLoader.GetValue("Physical_InvertElevation", nodeID);
                        }
                    }
                    else
                    {
                        retVal = groundElevation;
                    }
                    break;

                case DomainElementType.JunctionChamberElementManager:
                    var jocLoader = Get(domType) as StormSewerProductJunctionChamberDataLoader;
                    retVal = (double)jocLoader.GetValue("Physical_InvertElevation", nodeID);
                    break;

                case DomainElementType.TapNodeElementManager:
                    var tapLoader = Get(domType) as TapNodeDataLoader;
                    // Tap elevation is a derived result. On the first call for a loader,
                    // GetTapElevation runs the gravity-derived engine.
                    retVal = tapLoader.GetTapElevation(nodeID);
                    break;
            }

            return retVal;
        }

        public void AddLoader(DomainElementType dtype, NodeDataLoader loader)
        {
            // Hashtable.Add throws ArgumentException if a loader is already registered for this
            // type.
            m_NodeDictionary.Add(dtype, loader);
        }

        public NodeDataLoader Get(DomainElementType dtype)
        {
            // Gives null when no loader is registered for the type, since the Hashtable indexer
            // returns null for a missing key.
            return m_NodeDictionary[dtype] as NodeDataLoader;
        }
    }
}
