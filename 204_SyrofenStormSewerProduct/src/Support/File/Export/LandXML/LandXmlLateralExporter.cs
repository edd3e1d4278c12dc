/*
 * Exports lateral links as circular LandXML pipes flagged to be treated as laterals. After the
 * base link load, LoadData writes the start and stop inverts and derives the slope from them and
 * the link length. It then writes the diameter, Manning's n and material. Each invert comes from
 * the adjacent node when the link is set to follow it, and otherwise from the link's own invert
 * field.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Units;
using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
  public class LandXMLLateralExporter : StormSewerProductLandXMLLinkExporter
  {
    //--------------------------------------------------

    private const int CIRCULAR_PIPE_SHAPE = 0;

    //--------------------------------------------------

    public LandXMLLateralExporter(IDomainDataSet dataSet,
                                  List<IUserNotification> listUserNotification,
                                  bool hasResults,
                                  StormSewerProductNodeLoaders nodeLoader,
                                  StormSewerProductLandXMLLinkDataLoader linkDataLoader,
                                  PipeNetworkManager manager,
                                  UnitConversionManager.UnitSystemIndex systemIndex,
                                  string calcEngine)
      : base(DomainElementType.LateralLinkElementManager,
             dataSet,
             listUserNotification,
             hasResults,
             nodeLoader,
             linkDataLoader,
             manager,
             calcEngine)
    {
    }

    //--------------------------------------------------

    protected override void LoadData()
    {
        base.LoadData();

        // Set for every lateral, before any geometry.
        LandXmlDomElement.SetValue("treatlinkaslateral", true);

        // The inverts are computed first because the slope is built from the values they return.
        double startInvert = SetStartInvert();
        double stopInvert = SetStopInvert();
        double length = GetCurrentLength();
        SetSlope(startInvert, stopInvert, length);

        SetShapeData();

        SetRoughness();
    }

    //--------------------------------------------------

    private double SetStartInvert()
    {        
        double startInvert = GetLinkInvert("Physical_SetInvertToUpstream", "HMITopologyStartNodeID", "Physical_UpstreamInvert");

        LandXmlDomElement.SetValue("startInvert", startInvert);

        return startInvert;
    }

    //--------------------------------------------------

    private double SetStopInvert()
    {      
        double stopInvert = GetLinkInvert("Physical_SetInvertToDownstream", "HMITopologyStopNodeID", "Physical_DownstreamInvert");

        LandXmlDomElement.SetValue("stopInvert", stopInvert);

        return stopInvert;
    }

    //--------------------------------------------------

    private double GetLinkInvert(string setInvertToAdjacentFieldName, 
                                 string adjacentNodeField, 
                                 string linkInvertField)
    {
      // When this flag is set, the invert comes from the start or stop node given by
      // adjacentNodeField; otherwise it is read from linkInvertField on the link itself.
      bool setInvertToAdjacent = (bool)LinkDataLoader.GetValue(setInvertToAdjacentFieldName, CurrentID);
      
      if (setInvertToAdjacent)
      {
        int adjacentID = (int)LinkDataLoader.GetValue(adjacentNodeField, CurrentID);

        // The node's element type is looked up from its ID, so NodeLoaders reads the invert for
        // the matching kind of node.
        DomainElementType stopNodeType = (DomainElementType)DomainDataSet.DomainElementTypeID(adjacentID);

        return NodeLoaders.GetInvert(stopNodeType, adjacentID);
      }
      else
      {
        return (double)LinkDataLoader.GetValue(linkInvertField, CurrentID);
      }
    }

    //--------------------------------------------------

    private void SetSlope(double startInvert, double stopInvert, double length)
    {
        double slope;
        // Drop over length, positive when the start sits higher: inverts of 100 and 99 over a
        // length of 50 give 0.02.
        slope = (startInvert - stopInvert) / length;

        LandXmlDomElement.SetValue("slope", slope);
    }

    //--------------------------------------------------

    private void SetShapeData()
    {
      // Laterals always use the circular code, sized by the lateral diameter field.
      LandXmlDomElement.SetValue("pipeShape", CIRCULAR_PIPE_SHAPE);
      object diameterObj = LinkDataLoader.GetValue("Physical_LateralDiameter", CurrentID);
      double diameter = (double)diameterObj;
      LandXmlDomElement.SetValue("diameter", diameter);
    }

    //--------------------------------------------------

    private void SetRoughness()
    {
      // Manning's n and the material string are written as read, with no conversion.
      double manningsN = (double)LinkDataLoader.GetValue("Physical_LateralManningsN", CurrentID);
      LandXmlDomElement.SetValue("mannings", manningsN);

      string material = (string)LinkDataLoader.GetValue("Physical_LateralMaterial", CurrentID);
      LandXmlDomElement.SetValue("material", material);
    }

    //--------------------------------------------------


  }
}
