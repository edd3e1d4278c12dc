/*
 * Fills a LandXML pipe element for a channel link with inverts, slope, trapezoid dimensions,
 * material and, optionally, flow and hydraulic grade results. The values come from the channel
 * link loader, from the node loaders for invert values of bounding nodes, and from the
 * cross-section loader that the node loaders hold. LoadData runs the base link export first and
 * then sets each value. Shape data comes from whichever end node is a cross section, with the
 * start node checked first. When neither end is a cross section, the dimensions stay 0 and the
 * material is the localized "none" text.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Link Exporter for StormSewerProduct Channels
    /// </summary>
    public class StormSewerProductLandXMLChannelExporter : StormSewerProductLandXMLLinkExporter
    {
        private const int USER_DEFINED = 0;
        private const int CATALOG = 1;

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public StormSewerProductLandXMLChannelExporter(IDomainDataSet dataSet, bool hasResults,
            StormSewerProductNodeLoaders nodeLoader, StormSewerProductLandXMLLinkDataLoader linkDataLoader,
            List<IUserNotification> listUserNotification, PipeNetworkManager manager,
            UnitConversionManager.UnitSystemIndex systemIndex, string calcEngine)
            : base(DomainElementType.ChannelElementManager, dataSet, listUserNotification, hasResults, nodeLoader, linkDataLoader, manager, calcEngine)
        {
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// Loads the XML nodes with value, the manager loaded the data, now just populate
        /// The XML.
        /// </summary>
        protected override void LoadData()
        {
            base.LoadData();
            double startInvert = 0;
            double stopInvert = 0;
            double slope = 0;

            // IDs of the link's start and stop nodes from the topology entries.
            int upstreamElement = (int)LinkDataLoader.GetValue("HMITopologyStartNodeID", CurrentID);
            int downstreamElement = (int)LinkDataLoader.GetValue("HMITopologyStopNodeID", CurrentID);

            // When a flag is set and the bounding node is valid, the invert comes from that node's
            // loader instead of the channel's stored invert.
            bool isInvertSetByUpStreamElement = (bool)ChannelLoader.GetValue("Physical_SetInvertToUpstream", CurrentID);
            bool isInvertSetByDownStreamElement = (bool)ChannelLoader.GetValue("Physical_SetInvertToDownstream", CurrentID);

            startInvert = (double)ChannelLoader.GetValue("Physical_UpstreamInvert", CurrentID);
            stopInvert = (double)ChannelLoader.GetValue("Physical_DownstreamInvert", CurrentID);

            if (isInvertSetByUpStreamElement && IsValidBoundingNode(upstreamElement))
            {
                // The node's element type decides which node loader supplies its invert.
                DomainElementType type = (DomainElementType)DomainDataSet.DomainElementTypeID(upstreamElement);
                startInvert = (double)NodeLoaders.GetInvert(type, upstreamElement);
            }

            LandXmlDomElement.SetValue("startInvert", startInvert);


            if (isInvertSetByDownStreamElement && IsValidBoundingNode(downstreamElement))
            {
                DomainElementType type = (DomainElementType)DomainDataSet.DomainElementTypeID(downstreamElement);
                stopInvert = (double)NodeLoaders.GetInvert(type, downstreamElement);
            }

            LandXmlDomElement.SetValue("stopInvert", stopInvert);

            // Slope is drop over length, positive when the start is higher; for example, inverts
            // of 101.0 and 100.0 over a length of 200 give 0.005, while a zero length gives an
            // infinite or NaN result under double division.
            slope = (startInvert - stopInvert) / GetCurrentLength();
            LandXmlDomElement.SetValue("slope", slope);

            //Default values for a trapezoidal channel
            double height = 0;
            double bottomWidth = 0;
            double topWidth = 0;
            string material = string.Empty;

            GetChannelXCData(out height, out bottomWidth, out topWidth, out material);

            // The pipe shape is always written as trapezoid, even when no trapezoid data was
            // found.
            LandXmlDomElement.SetValue("pipeShape", (int)PipeLandXmlElement.PipeShape.Trapezoid);
            LandXmlDomElement.SetValue("height", height);
            LandXmlDomElement.SetValue("widthBottom", bottomWidth);
            LandXmlDomElement.SetValue("widthTop", topWidth);

            LandXmlDomElement.SetValue("material", material);

            // Reads the three result entries that the channel loader adds only for these same four
            // engine names.
            if (HasResults)
            {
                string type = NumericalEngineTypeName;
                if (type == "CivilStormDynamicEngine" ||
                    type == "GVFPressureEngine" ||
                    type == "GVFEngine" ||
                    type == "SwmmEngine")
                {
                    double clnetInstFlowIn = (double)ChannelLoader.GetValue("BasicFlowResults_Flow", CurrentID);
                    double clnetInstHgUp = (double)ChannelLoader.GetValue("BoundingHydraulicGradeResults_HydraulicGradeLineIn", CurrentID);
                    double clnetInstHgDown = (double)ChannelLoader.GetValue("BoundingHydraulicGradeResults_HydraulicGradeLineOut", CurrentID);

                    // hasResults is set even if every result below is NaN, because each value is
                    // written only when it is a number.
                    LandXmlDomElement.SetValue("hasResults", true);

                    if (!double.IsNaN(clnetInstHgUp))
                    {
                        LandXmlDomElement.SetValue("rendatiaUp", clnetInstHgUp);
                    }
                    if (!double.IsNaN(clnetInstHgDown))
                    {
                        LandXmlDomElement.SetValue("rendatiaDown", clnetInstHgDown);
                    }
                    if (!double.IsNaN(clnetInstFlowIn))
                    {
                        LandXmlDomElement.SetValue("flowIn", clnetInstFlowIn);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a cross-section node at either end of the channel and, for a trapezoid type,
        /// derives the rise, the bottom and top widths and the material from it.
        /// </summary>
        protected void GetChannelXCData(out double rise, out double bottomwidth, out double topwidth, out string material)
        {
            // Default material text, kept when no trapezoid cross section is found.
            material = TextManager.Current["none"];

            //Default values for a trapezoidal channel
            rise = 0;
            bottomwidth = 0;
            topwidth = 0;

            int startNodeId = (int)LinkDataLoader.GetValue("HMITopologyStartNodeID", CurrentID);
            int stopNodeId = (int)LinkDataLoader.GetValue("HMITopologyStopNodeID", CurrentID);
            //convert the element key to an tableid for the XC
            int cxID;
            // The start node is checked first, so a channel with cross sections at both ends uses
            // the start one.
            if (DomainDataSet.DomainElementTypeID(startNodeId) == (int)DomainElementType.CrossSectionNodeElementManager)
            {
                cxID = startNodeId;
            }
            else if (DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.CrossSectionNodeElementManager)
            {
                cxID = stopNodeId;
            }
            else
            {
                // No cross section at either end: the outputs keep their zero and "none" defaults.
                return;
            }

            // Only the trapezoid type produces dimensions; any other type keeps the defaults.
            CxDataTypeEnum dataType = (CxDataTypeEnum)CrossSectionLoader.GetValue("CxDataType", cxID);

            if (dataType == CxDataTypeEnum.TrapizoidalCxType)
            {
                double chan_depth = ReadCrossSectionValue("TrapizoidalCxType_CxChannelDepth", cxID);
                double right_side_Slope = ReadCrossSectionValue("TrapizoidalCxType_CxRightSideSlope", cxID);
                double left_side_Slope = ReadCrossSectionValue("TrapizoidalCxType_CxLeftSideSlope", cxID);
                double cxInvert = (double)CrossSectionLoader.GetValue("Physical_InvertElevation", cxID);
                double cxbottomWidth = ReadCrossSectionValue("TrapizoidalCxType_CxBottomWidth", cxID);
                material = (string)CrossSectionLoader.GetValue("Physical_Material", cxID);

                // A blank value or either localized "none" text is exported as an empty material.
                if (!IsMaterialSet(material))
                {
                    material = string.Empty;
                }

                bottomwidth = cxbottomWidth;
                rise = chan_depth;
                //top width ((chanelBottomWidth+rightsideslope*channelbowemtheight+leftsideslope*channelbottomwidth)
                topwidth = bottomwidth + right_side_Slope * rise + left_side_Slope * rise;
            }
        }

        /// <summary>
        /// A null value reads as 0, so a missing trapezoid dimension becomes 0 rather than failing.
        /// </summary>
        private double ReadCrossSectionValue(string fieldName, int cxID)
        {
            double? val = (double?)(CrossSectionLoader.GetValue(fieldName, cxID));
            return !val.HasValue ? 0 : val.Value;
        }

        /// <summary>
        /// The "as" cast returns null when the registered cross-section loader is of another type.
        /// </summary>
        protected StormSewerProductCrossSectionDataLoader CrossSectionLoader
        {
            get
            {
                return NodeLoaders.Get(DomainElementType.CrossSectionNodeElementManager) as StormSewerProductCrossSectionDataLoader;
            }
        }

        /// <summary>
        /// The "as" cast returns null when the link loader is not a channel loader.
        /// </summary>
        protected StormSewerProductChannelDataLoader ChannelLoader
        {
            get
            {
                return LinkDataLoader as StormSewerProductChannelDataLoader;
            }
        }

        /// <summary>
        /// Returns false for null, empty, or either of the two localized "none" texts, and true
        /// otherwise.
        /// </summary>
        private bool IsMaterialSet(string materialValue)
        {
            if (string.IsNullOrEmpty(materialValue) ||
                materialValue.Equals(TextManager.Current["noneWithBrackets"]) ||
                materialValue.Equals(TextManager.Current["none"]))
            {
                return false;
            }
            return true;
        }

        #endregion
    }
}
