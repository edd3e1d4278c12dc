using Syrofen.Drawing;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
	public class StormSewerProductDrawingHelper
	{
        private static StormSewerProductDrawingHelper m_instance;

        public StormSewerProductDrawingHelper()
		{
		}

        /// <summary>
        /// Returns a new array on each call, grouped as junctions, then links, then drawing
        /// objects. Callers that rely on display order depend on this sequence, so new element
        /// types must be inserted in the right group. The links group also holds the area layers,
        /// such as catchments and ponds.
        /// </summary>
        public int[] GetOrderedElementTypeIDs()
        {
          return new int[] 
          { 
              /*Junctions*/
              (int)DomainElementType.MANHOLE,
              (int)DomainElementType.INLET,
              (int)DomainElementType.OUTFALL,
              (int)DomainElementType.POND_OUTLET_STRUCTURE,
              (int)DomainElementType.HEADWALL,
              (int)DomainElementType.CROSS_SECTION_NODE,
              (int)DomainElementType.PUMP,
              (int)DomainElementType.WET_WELL,
              (int)DomainElementType.GENERAL_STRUCTURE,
              (int)DomainElementType.TINE,
              (int)DomainElementType.PUMP_BATTERY,
              (int)DomainElementType.AIR_VALVE,
              (int)DomainElementType.PALETTE_SCADA_ELEMENT,
              (int)DomainElementType.PALETTE_TAP_NODE,
              (int)DomainElementType.PALETTE_PROPERTY_CONNECTION,
              /*Links*/
              (int)DomainElementType.CONDUIT,
              (int)DomainElementType.CHANNEL,
              (int)DomainElementType.GUTTER,
              (int)DomainElementType.TRANSITION,
              (int)DomainElementType.CONDUIT_BRANCH,
              (int)DomainElementType.PUMP_STATION,
              (int)DomainElementType.LID,
              (int)DomainElementType.SHAPE_POND_AREA,
              (int)DomainElementType.SHAPE_SUBCATCHMENT_AREA,
              /*Drawing Objects*/
              (int)DomainElementType.BACKGROUND,
              (int)DomainElementType.INNER_BOX,
              (int)DomainElementType.LINE,
              (int)DomainElementType.SHAPE_CONTOUR,
              (int)DomainElementType.SHAPE_AREA
          };
        }

        /// <summary>
        /// Builds the default layer settings for one element type on the given drawing. Every layer
        /// here is created with CanDelete false, so the user can never delete these default layers.
        /// </summary>
        public ILayerDefinition GetDefaultLayerDefinition(Syrofen.Drawing.Drawing drawing, int elementTypeId)
        {
            switch (elementTypeId)
            {
                case (int)DomainElementType.MANHOLE:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_JUNCTION, TextManager.Current["manhole"], false);
                case (int)DomainElementType.INLET:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_INLET, TextManager.Current["catchbasin"], false);
                case (int)DomainElementType.OUTFALL:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_OUTFALL, TextManager.Current["outfall"], false);
                case (int)DomainElementType.POND_OUTLET_STRUCTURE:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_POND_OUTLET_STRUCTURE, TextManager.Current["pondOutletStructure"], false);
                case (int)DomainElementType.HEADWALL:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.PUMP_BATTERY, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_HEADWALL, TextManager.Current["headwall"], false);
                case (int)DomainElementType.CROSS_SECTION_NODE:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_CROSS_SECTION_NODE, TextManager.Current["crossSectionNode"], false); 
                case (int)DomainElementType.PUMP:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.PUMP_BATTERY, elementTypeId, ShapeType.POINT, DrawingSymbol.LINK_PUMP, TextManager.Current["pump"], false);
                case (int)DomainElementType.WET_WELL:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_WET_WELL, TextManager.Current["wetWellNode"], false);
                case (int) DomainElementType.GENERAL_STRUCTURE:
                  // The label key here is the enum name itself, so renaming the enum member also
                  // changes which text is looked up.
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_GENERAL_STRUCTURE, TextManager.Current[DomainElementType.GENERAL_STRUCTURE.ToString()], false);
                case (int) DomainElementType.TINE:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_TINE, TextManager.Current[DomainElementType.TINE.ToString()], false);
                case (int) DomainElementType.PUMP_BATTERY:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.PUMP_BATTERY, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_PUMP_BATTERY, TextManager.Current["PaletteVariableSpeedPumpBattery"], false);
                case (int) DomainElementType.AIR_VALVE:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_PALETTE_AIR_VALVE, TextManager.Current["PaletteAirValve"], false);
                // These two palette nodes pass the non-connective flag explicitly; the property
                // connection passes false, the same value the shorter overload would use, and the
                // SCADA element passes true.
                case (int) DomainElementType.PALETTE_PROPERTY_CONNECTION:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_PALETTE_PROPERTY_CONNECTION, TextManager.Current["PalettePropertyConnection"], false, false);
                case (int)DomainElementType.PALETTE_SCADA_ELEMENT:
                    return CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_PALETTE_SCADA_ELEMENT, TextManager.Current["PaletteScadaElement"], false, true);
                case (int)DomainElementType.PALETTE_TAP_NODE:
                   // The tap node is the only layer that is changed after creation to have
                   // reference nodes; the flag is set before the definition is returned.
                   ILayerDefinition layerDefinition = CreateLayerDefintion(drawing, LayerDefinitionType.NODE, elementTypeId, ShapeType.POINT, DrawingSymbol.NODE_PALETTE_TAP_NODE, TextManager.Current["PaletteTapNode"], false);
                   layerDefinition.HasReferenceNodes = true;
                   return layerDefinition;
                // Pump stations and LIDs are drawn as catchment-style area shapes, not as nodes,
                // so their symbol cannot be changed but their symbol style can.
                case (int)DomainElementType.PUMP_STATION:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CATCHMENT_POND, elementTypeId, ShapeType.SHAPE_SUBCATCHMENT_AREA, DrawingSymbol.DRAWING_SHAPE_SUBCATCHMENT_AREA, TextManager.Current["PumpStation"], false);
                case (int)DomainElementType.LID:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CATCHMENT_POND, elementTypeId, ShapeType.SHAPE_SUBCATCHMENT_AREA, DrawingSymbol.DRAWING_SHAPE_SUBCATCHMENT_AREA, TextManager.Current["LID"], false);
                case (int)DomainElementType.CONDUIT:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CONDUIT, elementTypeId, ShapeType.LINE, DrawingSymbol.LINK_CONDUIT, TextManager.Current["conduit"], false);
                case (int)DomainElementType.CHANNEL:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CONDUIT, elementTypeId, ShapeType.LINE, DrawingSymbol.LINK_CONDUIT, TextManager.Current["channel"], false);
                case (int)DomainElementType.GUTTER:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CONDUIT, elementTypeId, ShapeType.LINE, DrawingSymbol.LINK_CONDUIT, TextManager.Current["gutter"], false);
                case (int)DomainElementType.TRANSITION:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CONDUIT, elementTypeId, ShapeType.LINE, DrawingSymbol.LINK_CONDUIT, TextManager.Current[DomainElementType.TRANSITION.ToString()], false);
                case (int)DomainElementType.CONDUIT_BRANCH:
                  // Conduit branches use the plain conduit symbol but are marked as not
                  // splittable, unlike the other link layers.
                  ILayerDefinition conduitBranchLayerDefintion = CreateLayerDefintion(drawing, LayerDefinitionType.CONDUIT, elementTypeId, ShapeType.LINE, DrawingSymbol.LINK_CONDUIT, TextManager.Current[DomainElementType.CONDUIT_BRANCH.ToString()], false);
                  conduitBranchLayerDefintion.CanBeSplit = false;
                  return conduitBranchLayerDefintion;
                case (int)DomainElementType.BACKGROUND:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DRAWING_OBJECT, elementTypeId, ShapeType.SHAPE_BOX, DrawingSymbol.LINK_CONDUIT, TextManager.Current["border"], false);
                case (int)DomainElementType.INNER_BOX:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DRAWING_OBJECT, elementTypeId, ShapeType.SHAPE_RECTANGLE, DrawingSymbol.DRAWING_TEXT, TextManager.Current["text"], false);
                case (int)DomainElementType.LINE:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DRAWING_OBJECT, elementTypeId, ShapeType.SHAPE_LINE, DrawingSymbol.LINK_CONDUIT, TextManager.Current["line"], false);
                case (int)DomainElementType.SHAPE_POND_AREA:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CATCHMENT_POND, elementTypeId, ShapeType.SHAPE_SUBCATCHMENT_AREA, DrawingSymbol.DRAWING_SHAPE_SUBCATCHMENT_AREA, TextManager.Current["pond"], false);
                case (int)DomainElementType.SHAPE_SUBCATCHMENT_AREA:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.CATCHMENT_POND, elementTypeId, ShapeType.SHAPE_SUBCATCHMENT_AREA, DrawingSymbol.DRAWING_SHAPE_SUBCATCHMENT_AREA, TextManager.Current["catchment"], false);
                case (int)DomainElementType.SHAPE_CONTOUR:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DRAWING_OBJECT, elementTypeId, ShapeType.SHAPE_SUBCATCHMENT_AREA, DrawingSymbol.DRAWING_SHAPE_SUBCATCHMENT_AREA, TextManager.Current["contour"], false); 
                case (int)DomainElementType.SHAPE_AREA:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DRAWING_OBJECT, elementTypeId, ShapeType.SHAPE_SUBCATCHMENT_AREA, DrawingSymbol.DRAWING_SHAPE_SUBCATCHMENT_AREA, TextManager.Current["Polygon"], false); 
            }

            // Any element type not listed above gets null, so callers must handle a missing
            // default definition.
            return null;
        }

      /// <summary>
      /// Lazily creates one shared helper on first access. The check and assignment are not locked,
      /// so two threads reaching it at once may each create an instance.
      /// </summary>
      public static StormSewerProductDrawingHelper Current
      {
          get {
              if (m_instance == null) {
                  m_instance = new StormSewerProductDrawingHelper();
              }

              return m_instance;
          }
      }

      /// <summary>
      /// Shorter overload that treats the layer as having no non-connective nodes.
      /// </summary>
      private ILayerDefinition CreateLayerDefintion(Syrofen.Drawing.Drawing drawing, LayerDefinitionType layerDefinitionType, int elementTypeID, ShapeType shapeType, DrawingSymbol symbol, string label, bool canDelete)
      {
          return CreateLayerDefintion(drawing, layerDefinitionType, elementTypeID, shapeType, symbol, label, canDelete, false);
      }

      /// <summary>
      /// Builds a layer definition and derives from its layer type which symbol settings the user
      /// may edit. Symbol style always starts as ACTUAL.
      /// </summary>
      private ILayerDefinition CreateLayerDefintion(Syrofen.Drawing.Drawing drawing, LayerDefinitionType layerDefinitionType, int elementTypeID, ShapeType shapeType, DrawingSymbol symbol, string label, bool canDelete, bool hasNonConnectiveNodes)
        {
          // PUMP_BATTERY layers are the only ones passed to LayerDefinition as a pump station;
          // HEADWALL, PUMP and PUMP_BATTERY all take this path.
          bool isPumpStation = layerDefinitionType == LayerDefinitionType.PUMP_BATTERY;
          // PUMP_BATTERY also counts as a node, so those layers still get node symbol editing;
          // dropping it here would lock their symbol.
          bool isNode = (layerDefinitionType == LayerDefinitionType.NODE) || (layerDefinitionType == LayerDefinitionType.PUMP_BATTERY);
          bool isLink = layerDefinitionType == LayerDefinitionType.CONDUIT;
          bool isCatchment = layerDefinitionType == LayerDefinitionType.CATCHMENT_POND;

          ILayerDefinition layerDefinition = new LayerDefinition(drawing, shapeType, elementTypeID, symbol, isPumpStation, hasNonConnectiveNodes);
          layerDefinition.Label = label;
          layerDefinition.CanDelete = canDelete;
          layerDefinition.CanChangeSymbol = isNode;
          layerDefinition.SymbolStyle = SymbolStyle.ACTUAL;
          // Only DRAWING_OBJECT layers (border, text box, line, contour, polygon) keep a fixed
          // symbol style, since they match none of the three flags.
          layerDefinition.CanChangeSymbolStyle = isNode | isLink | isCatchment;  
       
          // Symbol width and height are taken in world units from the symbol, so two layers
          // sharing a symbol, such as the four conduit-type links, get the same default size.
          GeometryPoint geoPoint = DrawingSymbolInfo.GetWorldSymbolSize(symbol);
          layerDefinition.SymbolWidth = geoPoint.X;
          layerDefinition.SymbolHeight = geoPoint.Y;

          return layerDefinition;
      }
   } 
}
