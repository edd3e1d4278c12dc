/*
 * Writes a storm-sewer conduit's cross-section, optional GVF results and barrel count onto the
 * current LandXML element. LoadData runs the base load first, then takes one of two paths by
 * conduit type. User-defined conduits read shape and size by the conduit's own ID. Catalog
 * conduits follow a stored catalog pipe ID and read their shape fields by that ID. Shapes are
 * mapped onto a few pipeShape codes, with open channels folded into the trapezoid code through
 * bottom and top widths, and the barrel count is written last for every conduit.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML;
using Syrofen.Framework.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
  public class LandXmlConduitExporter : LandXmlLinkExporter
  {
    //--------------------------------------------------

    protected ConduitDataLoader m_ConduitLoader;

    //--------------------------------------------------

    private const int USER_DEFINED = 0;
    /// <summary>
    /// USER_DEFINED above and CATALOG are the ConduitType values that choose a branch in LoadData;
    /// any other value matches neither branch, so no shape data is written for that conduit.
    /// </summary>
    private const int CATALOG = 1;

    /// <summary>
    /// pipeShape codes written to the element; the trapezoid code also stands for rectangular,
    /// triangular and catalog horseshoe sections, which are described through widthBottom and
    /// widthTop.
    /// </summary>
    private const int CIRCULAR_PIPE_SHAPE = 0;
    private const int SEMICIRCLE_PIPE_SHAPE = 1;
    private const int TRAPEZOID_PIPE_SHAPE = 2;
    private const int MOON_PIPE_SHAPE = 4;

    //--------------------------------------------------

    public LandXmlConduitExporter(IDomainDataSet dataSet, 
                                  List<IUserNotification> listUserNotification,
                                  bool hasResults,
                                  NodeDataLoader nodeLoader,
                                  LandXmlLinkDataLoader linkDataLoader,
                                  ConduitDataLoader conduitDataLoader,
                                  PipeNetworkManager manager,
                                  string calcEngine)
      : base(DomainElementType.ConduitElementManager,
             dataSet,
             listUserNotification,
             hasResults,
             nodeLoader,
             linkDataLoader,
             manager,
             calcEngine)
    {
      m_ConduitLoader = conduitDataLoader;
    }

    //--------------------------------------------------

    protected override void LoadData()
    {
      // The base load runs first, so every value set below comes after whatever it wrote for the
      // same element.
      base.LoadData();

      // Unboxed straight to int, so this field must hold an int for every conduit, including
      // catalog ones.
      int conduitType = (int)m_ConduitLoader.GetValue("ConduitType", CurrentID);

      if (conduitType == USER_DEFINED)
      {
        ConduitShapeEnum shapeType = (ConduitShapeEnum)m_ConduitLoader.GetValue("ConduitShape", CurrentID); 
        double rise = (double)m_ConduitLoader.GetValue("ConduitRise", CurrentID);
        double span = (double)m_ConduitLoader.GetValue("ConduitSpan", CurrentID);

        // span and rise go out for every user-defined shape, including those the switch leaves
        // alone; the mapped shapes then add their own keys.
        LandXmlDomElement.SetValue("span", span);
        LandXmlDomElement.SetValue("rise", rise);

        switch (shapeType)
        {
          // These shapes (and the open box, open egg and open ellipse, which the storm-sewer shape list
          // does not hold) have no pipeShape mapping and keep only the span and rise written above.
          case ConduitShapeEnum.BoxConduitType:
          case ConduitShapeEnum.EggConduitType:
          case ConduitShapeEnum.HorseshoeConduitType:
          case ConduitShapeEnum.EllipseConduitType:
            break;
          case ConduitShapeEnum.CircularConduitType:
            // The diameter is read only for circular sections, so the other shapes never touch
            // this field.
            double diameter = (double)m_ConduitLoader.GetValue("ConduitDiameter", CurrentID);
            LandXmlDomElement.SetValue("pipeShape", CIRCULAR_PIPE_SHAPE);
            LandXmlDomElement.SetValue("diameter", diameter);
            break;
          case ConduitShapeEnum.Arch:
            // An arch maps to the semicircle code, carrying its span as width and its rise as
            // height.
            LandXmlDomElement.SetValue("pipeShape", SEMICIRCLE_PIPE_SHAPE);
            LandXmlDomElement.SetValue("width", span);
            LandXmlDomElement.SetValue("height", rise);
            break;
          case ConduitShapeEnum.TrapezoidalConduitType:
            double bottomWidth = (double)m_ConduitLoader.GetValue("TrapezoidalChannelType_BaseWidth", CurrentID);
            double rightSlope = (double)m_ConduitLoader.GetValue("TrapezoidalChannelType_RightSideSlope", CurrentID);
            double leftSlope = (double)m_ConduitLoader.GetValue("TrapezoidalChannelType_LeftSideSlope", CurrentID);
            // The top width adds each side's horizontal run, slope times rise: a base of 2, a
            // right slope of 1.5, a left slope of 0.5 and a rise of 1 give 2 + 1.5 + 0.5 = 4.
            double topWidth = bottomWidth + (rightSlope * rise) + (leftSlope * rise);
            LandXmlDomElement.SetValue("pipeShape", TRAPEZOID_PIPE_SHAPE);
            LandXmlDomElement.SetValue("height", rise);
            LandXmlDomElement.SetValue("widthBottom", bottomWidth);
            LandXmlDomElement.SetValue("widthTop", topWidth);
            break;
          case ConduitShapeEnum.TriangularChannelType:
            // A triangle is sent as a trapezoid with a zero bottom width and its span as the top
            // width.
            LandXmlDomElement.SetValue("pipeShape", TRAPEZOID_PIPE_SHAPE);
            LandXmlDomElement.SetValue("height", rise);
            LandXmlDomElement.SetValue("widthBottom", 0);
            LandXmlDomElement.SetValue("widthTop", span);
            break;
          case ConduitShapeEnum.SemiCircularConduitType:
            // Semicircular sections use the moon code and repeat the span written above, with the
            // rise as height.
            LandXmlDomElement.SetValue("pipeShape", MOON_PIPE_SHAPE);
            LandXmlDomElement.SetValue("span", span);
            LandXmlDomElement.SetValue("height", rise);
            break;
          case ConduitShapeEnum.RectangularChannelType:
            // A rectangle becomes a trapezoid whose bottom and top widths both equal the span.
            LandXmlDomElement.SetValue("pipeShape", TRAPEZOID_PIPE_SHAPE);
            LandXmlDomElement.SetValue("height", rise);
            LandXmlDomElement.SetValue("widthBottom", span);
            LandXmlDomElement.SetValue("widthTop", span);
            break;
        }
      }

      if (conduitType == CATALOG)      
      {
        // When this ID is null, the catalog branch writes nothing, so the element gets no shape,
        // span or rise at all.
        object catPipeId = m_ConduitLoader.GetValue("CatalogPipeType_CatalogPipeID", CurrentID);
        if(catPipeId != null)
        {
          int id = (int)catPipeId;

          // These reads pass the catalog pipe ID rather than CurrentID, so shape, rise and span
          // come from the catalog record.
          CatalogConduitShapeEnum shapeType = (CatalogConduitShapeEnum)m_ConduitLoader.GetValue("CatalogConduitShape", id);
          double rise = (double)m_ConduitLoader.GetValue("CatalogConduitRise", id);
          double span = (double)m_ConduitLoader.GetValue("CatalogConduitSpan", id);

          switch (shapeType)
          {
            // Box, box channel and ellipse catalog shapes get no keys here, unlike the
            // user-defined branch, which has already written span and rise.
            case CatalogConduitShapeEnum.Box:
            case CatalogConduitShapeEnum.BoxChannel:
            case CatalogConduitShapeEnum.Ellipse:
              break;
            case CatalogConduitShapeEnum.HorseshoePipe:
              // A catalog horseshoe is sent as a trapezoid with the span as both bottom and top
              // width, and the rise as height.
              LandXmlDomElement.SetValue("pipeShape", TRAPEZOID_PIPE_SHAPE);
              LandXmlDomElement.SetValue("height", rise);
              LandXmlDomElement.SetValue("widthBottom", span);
              LandXmlDomElement.SetValue("widthTop", span);
              break;
            case CatalogConduitShapeEnum.PipeArch:
              LandXmlDomElement.SetValue("pipeShape", SEMICIRCLE_PIPE_SHAPE);
              LandXmlDomElement.SetValue("width", span);
              LandXmlDomElement.SetValue("height", rise);
              break;
            case CatalogConduitShapeEnum.Circular:
              double catalogDiameter = (double)m_ConduitLoader.GetValue("CatalogConduitDiameter", id);
              LandXmlDomElement.SetValue("pipeShape", CIRCULAR_PIPE_SHAPE);
              LandXmlDomElement.SetValue("diameter", catalogDiameter);
              break;
            case CatalogConduitShapeEnum.Egg:
              // A catalog egg uses the moon code, with span and rise as height.
              LandXmlDomElement.SetValue("pipeShape", MOON_PIPE_SHAPE);
              LandXmlDomElement.SetValue("span", span);
              LandXmlDomElement.SetValue("height", rise);
              break;
            case CatalogConduitShapeEnum.Trapezoidal:
              double bottomWidth = (double)m_ConduitLoader.GetValue("TrapezoidalChannelType_BottomWidthCat", id);
              double rightSlope = (double)m_ConduitLoader.GetValue("TrapezoidalChannelType_RightSideSlopeCat", id);
              double leftSlope = (double)m_ConduitLoader.GetValue("TrapezoidalChannelType_LeftSideSlopeCat", id);
              // The same side-run formula as the user-defined trapezoid, with the catalog's own
              // base width and slopes.
              double topWidth = bottomWidth + (rightSlope * rise) + (leftSlope * rise);
              LandXmlDomElement.SetValue("pipeShape", TRAPEZOID_PIPE_SHAPE);
              LandXmlDomElement.SetValue("height", rise);
              LandXmlDomElement.SetValue("widthBottom", bottomWidth);
              LandXmlDomElement.SetValue("widthTop", topWidth);
              break;
            case CatalogConduitShapeEnum.Triangular:
              LandXmlDomElement.SetValue("pipeShape", TRAPEZOID_PIPE_SHAPE);
              LandXmlDomElement.SetValue("height", rise);
              LandXmlDomElement.SetValue("widthBottom", 0);
              LandXmlDomElement.SetValue("widthTop", span);
              break;
          }
        }
      }

      // Results are written only when the exporter was given results and the passed engine name
      // compares equal to GVFEngine.
      if (HasResults && (CalcEngine.CompareTo("GVFEngine") == 0))
      {
        double flowIn = (double)m_ConduitLoader.GetValue("GVFConduitResults_Flow", CurrentID);
        double rendatiaIn = (double)m_ConduitLoader.GetValue("GVFCombinedResults_HydraulicGradeLineIn", CurrentID);
        double rendatiaOut = (double)m_ConduitLoader.GetValue("GVFCombinedResults_HydraulicGradeLineOut", CurrentID);

        // hasResults is set even if all three values below are NaN; each NaN value is skipped
        // rather than written.
        LandXmlDomElement.SetValue("hasResults", true);

        if (!double.IsNaN(rendatiaIn))
        {
          LandXmlDomElement.SetValue("rendatiaUp", rendatiaIn);
        }

        if (!double.IsNaN(rendatiaOut))
        {
          LandXmlDomElement.SetValue("rendatiaDown", rendatiaOut);
        }

        if (!double.IsNaN(flowIn))
        {
          LandXmlDomElement.SetValue("flowIn", flowIn);
        }
      }

      // Runs for every conduit, whatever its type or shape.
      LoadMXData();
    }

    //--------------------------------------------------

    private void LoadMXData()
    {
      // Unboxed to int, so the barrel count field must hold an int.
      int mxNumberBarrels = (int)m_ConduitLoader.GetValue("Physical_NumberOfBarrels", CurrentID);
      LandXmlDomElement.SetValue("numberofbarrels", mxNumberBarrels);
    }

  }
}
