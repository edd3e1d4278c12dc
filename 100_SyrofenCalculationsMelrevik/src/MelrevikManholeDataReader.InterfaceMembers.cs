/*
 * Supplies the manhole reader's explicit implementations of the gravity-structure, gravity-node
 * and node reader interfaces. The structure size maps, headloss maps, rim elevation map, modeling
 * element manager and Load all return null, and Dispose does nothing. The gravity-node and invert
 * maps are forwarded by casting same-named members of the class to the interface dictionary types.
 * Three private properties fetch gutter-length and scaled-length fields from the domain data set
 * through EngineInput on first use and cache them. A nested holder groups one dictionary per
 * gutter property.
 */
using System;
using System.Collections;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik
{
    public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase, IGravitySurfaceStructureDataReader, IGravityStructureDataReader, IGravityNodeDataReader, INodeDataReader, IElementDataReader, IDisposable, ICrossSectionDataReader, IHeadwallCrossSectionDataReader
    {   

        #region Properties

        /// <summary>
        /// This explicit implementation is reachable only through the interface and returns null,
        /// so callers must handle a null map rather than an empty one.
        /// </summary>
        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravitySurfaceStructureDataReader.StructureDiameterMap
        {
            get
            {
                return null;
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravitySurfaceStructureDataReader.StructureLengthMap
        {
            get
            {
                return null;
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravitySurfaceStructureDataReader.StructureWidthMap
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The four headloss maps likewise return null when read through
        /// IGravityStructureDataReader.
        /// </summary>
        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityStructureDataReader.AbsoluteHeadlossMap
        {
            get
            {
                return null;
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityStructureDataReader.DownstreamHeadlossCoeffMap
        {
            get
            {
                return null;
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityStructureDataReader.StandardHeadlossCoeffMap
        {
            get
            {
                return null;
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityStructureDataReader.UpstreamHeadlossCoeffMap
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Forwards to the class's own DesiredSumpDepthMap member. The explicit cast throws
        /// InvalidCastException if that object does not implement IHmIDToDoubleDictionary, while a
        /// null value passes through as null.
        /// </summary>
        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityNodeDataReader.DesiredSumpDepthMap
        {
            get
            {
                return (IHmIDToDoubleDictionary)(DesiredSumpDepthMap);
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityNodeDataReader.LocalMatchingOffsetMap
        {
            get
            {
                return (IHmIDToDoubleDictionary)(LocalMatchingOffsetMap);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this map is exposed as the object-valued dictionary interface
        /// rather than the double one, with the same cast rules.
        /// </summary>
        Syrofen.Support.Support.IHmIDToObjectDictionary Syrofen.Calculations.StormSewer.IGravityNodeDataReader.DesignStructureElevationMap
        {
            get
            {
                return (IHmIDToObjectDictionary)(DesignStructureElevationMap);
            }
        }

        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.IGravityNodeDataReader.GravityNodeGroundElevationMap
        {
            get
            {
                return (IHmIDToDoubleDictionary)(GravityNodeGroundElevationMap);
            }
        }
        /// <summary>
        /// Uses the same cast-forwarding pattern for the INodeDataReader invert elevation map.
        /// </summary>
        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.INodeDataReader.PhysicalNodeInvertElevationMap
        {
            get
            {
                return (IHmIDToDoubleDictionary)(PhysicalNodeInvertElevationMap);
            }
        }

        /// <summary>
        /// Returns null, unlike the invert map just above, which forwards to a class member.
        /// </summary>
        Syrofen.Support.Support.IHmIDToDoubleDictionary Syrofen.Calculations.StormSewer.INodeDataReader.ElementIdRimElevationMap
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// This is public rather than explicit, so it is visible on the class itself, and it
        /// returns null.
        /// </summary>
        public IModelingElementManager ModelingElementManager
        {
            get { return null; }
        }

        #endregion

        #region Fields

        IField IsUserDefinedGutterLength
        {
            get
            {
                // The field is looked up on first use and cached, so later reads skip the domain
                // lookup. The lookup reads the gutter link element manager (the ids read are
                // gutter links'), not the manhole manager.
                if (m_fieldIsUserDefinedGutterLength == null)
                    m_fieldIsUserDefinedGutterLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).DomainElementField("Physical_IsUserDefinedLength", "Physical");
                return m_fieldIsUserDefinedGutterLength;
            }
        }

        /// <summary>
        /// Cached the same way as IsUserDefinedGutterLength, using the same gutter link manager and
        /// "Physical" category.
        /// </summary>
        IField UserDefinedGutterLength
        {
            get
            {
                if (m_fieldUserDefinedGutterLength == null)
                    m_fieldUserDefinedGutterLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).DomainElementField("Physical_UserDefinedLength", "Physical");
                return m_fieldUserDefinedGutterLength;
            }
        }

        /// <summary>
        /// This field is looked up on the channel element manager under the "HmiDataSetGeometry"
        /// category, not on the gutter link manager. It is cached in
        /// m_fieldIsHMIGeometryScaledGutterLength.
        /// </summary>
        IField HMIGeometryScaledGutterLength
        {
            get
            {
                if (m_fieldIsHMIGeometryScaledGutterLength == null)
                    m_fieldIsHMIGeometryScaledGutterLength = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");

                return m_fieldIsHMIGeometryScaledGutterLength;
            }
        }

        #endregion

        /// <summary>
        /// Returns null regardless of isValidating, since nothing is loaded here.
        /// </summary>
        public IHmIDToObjectDictionary Load(bool isValidating)
        {
            return null;
        }

        /// <summary>
        /// Empty, so disposing the reader releases nothing through this member.
        /// </summary>
        public void Dispose()
        {
        }
        
        /// <summary>
        /// Holds one non-generic dictionary per gutter cross-section property. Every property
        /// starts as null until it is assigned, so code reading them must check for null first.
        /// </summary>
        private class GutterData
        {
            public IDictionary DitchBottomWidthDic{get; set;}
            public IDictionary RoadCrossSlopeDic { get; set; }
            public IDictionary DepressdGutterDic { get; set; }
            public IDictionary GutterCrossSlopeDic { get; set; }
            public IDictionary GutterWidthDic { get; set; }
            public IDictionary MaxGutterDepthDic { get; set; }
            public IDictionary GutterCatalogIDDic { get; set; }
            public IDictionary GutterDefinitionTypeDic { get; set; }
            public IDictionary GutterShapeTypeDic { get; set; }
            public IDictionary RightSideSlopeDic { get; set; }
            public IDictionary CurbCrossSlopeDic { get; set; }
            public IDictionary LeftSideSlopeDic { get; set; }
            public IDictionary ParabolicHeightDic { get; set; }
            public IDictionary ParabolicWidthDic { get; set; }
        }
    }
}
