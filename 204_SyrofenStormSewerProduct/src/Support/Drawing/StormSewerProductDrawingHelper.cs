/*
 * Supplies the storm sewer product's drawing defaults: a fixed display order of element type IDs
 * and a default layer definition for each of those IDs. GetDefaultLayerDefinition picks the layer
 * kind, shape, symbol and localized label for an ID. It passes them through the seven-argument
 * CreateLayerDefintion overload to the eight-argument one, which builds the LayerDefinition, sets
 * its edit permissions and sizes its symbol. A lazily created static instance, reached through
 * Current, is shared by callers; the helper keeps no per-instance state.
 */
using Syrofen.Drawing;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;

using TextManager = Syrofen.Support.Support.TextManager;

namespace Syrofen.StormSewerProduct.Support.Drawing
{
	/// <summary>
	/// Has no instance fields, so any instance gives the same results as the shared one from
	/// Current.
	/// </summary>
	public class StormSewerProductDrawingHelper
	{
        /// <summary>
        /// Stays null until Current is first read; after that the same object is returned on every
        /// read.
        /// </summary>
        private static StormSewerProductDrawingHelper m_instance;

        /// <summary>
        /// Being public, this constructor lets callers make their own instances beside the one
        /// Current holds; that is harmless because the class keeps no instance state.
        /// </summary>
        public StormSewerProductDrawingHelper()
		{
		}

        /// <summary>
        /// Builds a new array on each call, so a caller may reorder or change it without affecting
        /// later callers. Junction types come first, then link and area types, then non-domain
        /// drawing objects. Every ID listed here has a matching case in GetDefaultLayerDefinition.
        /// The group marked as links also holds pump station, LID, pond and catchment, which that
        /// method builds as polygon layers.
        /// </summary>
        public int[] GetOrderedElementTypeIDs()
        {
          return new int[] 
          { 
              /*Junctions*/
              (int)DomainElementType.ManholeElementManager,
              (int)DomainElementType.CatchBasinElementManager,
              (int)DomainElementType.OutfallElementManager,
              (int)DomainElementType.PondOutletStructureElementManager,
              (int)DomainElementType.Headwall,
              (int)DomainElementType.CrossSectionNodeElementManager,
              (int)DomainElementType.PumpElementManager,
              (int)DomainElementType.WetWellElementManager,
              (int)DomainElementType.JunctionChamberElementManager,
              (int)DomainElementType.PressureJunctionElementManager,
              (int)DomainElementType.VariableSpeedPumpBatteryElementManager,
              (int)DomainElementType.AirValveElementManager,
              (int)DomainElementType.ScadaElementManager,
              (int)DomainElementType.TapNodeElementManager,
              (int)DomainElementType.PropertyConnectionElementManager,
              /*Links*/
              (int)DomainElementType.ConduitElementManager,
              (int)DomainElementType.ChannelElementManager,
              (int)DomainElementType.GutterLinkElementManager,
              (int)DomainElementType.PressurePipeElementManager,
              (int)DomainElementType.LateralLinkElementManager,
              (int)DomainElementType.PumpStationElementManager,
              (int)DomainElementType.LIDElementManager,
              (int)DomainElementType.PondElementManager,
              (int)DomainElementType.CatchmentElementManager,
              /*Drawing Objects*/
              (int)NonDomainElementTypes.Border,
              (int)NonDomainElementTypes.Text,
              (int)NonDomainElementTypes.Line,
              (int)NonDomainElementTypes.Contour,
              (int)NonDomainElementTypes.ResultPolygon
          };
        }

        /// <summary>
        /// Returns a new layer definition on each call. Every case passes canDelete as false, so
        /// none of these default layers can be deleted.
        /// </summary>
        public ILayerDefinition GetDefaultLayerDefinition(Syrofen.Drawing.Drawing drawing, int elementTypeId)
        {
            // The cases fall into a few patterns. Point nodes use LayerDefinitionType.Node, except
            // headwall, pump and pump battery, which use DirectedNode. Links are polylines drawn
            // with LineSymbol. Areas use LayerDefinitionType.Polygon, and drawing objects use
            // NonDomain.
            switch (elementTypeId)
            {
                case (int)DomainElementType.ManholeElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.Circle, TextManager.Current["manhole"], false);
                case (int)DomainElementType.CatchBasinElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.Square, TextManager.Current["catchbasin"], false);
                case (int)DomainElementType.OutfallElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.Triangle, TextManager.Current["outfall"], false);
                case (int)DomainElementType.PondOutletStructureElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.FilledTriangle, TextManager.Current["pondOutletStructure"], false);
                case (int)DomainElementType.Headwall:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DirectedNode, elementTypeId, ShapeType.Point, DrawingSymbol.Headwall, TextManager.Current["headwall"], false);
                case (int)DomainElementType.CrossSectionNodeElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.Diamond, TextManager.Current["crossSectionNode"], false); 
                case (int)DomainElementType.PumpElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DirectedNode, elementTypeId, ShapeType.Point, DrawingSymbol.Pump, TextManager.Current["pump"], false);
                case (int)DomainElementType.WetWellElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.WetWell, TextManager.Current["wetWellNode"], false);
                case (int) DomainElementType.JunctionChamberElementManager:
                  // This label key is the enum member's name from ToString, so renaming that
                  // member changes which text is looked up.
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.CircleInSquare, TextManager.Current[DomainElementType.JunctionChamberElementManager.ToString()], false);
                case (int) DomainElementType.PressureJunctionElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.FilledCircle, TextManager.Current[DomainElementType.PressureJunctionElementManager.ToString()], false);
                case (int) DomainElementType.VariableSpeedPumpBatteryElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.DirectedNode, elementTypeId, ShapeType.Point, DrawingSymbol.VariableSpeedPumpBattery, TextManager.Current["PaletteVariableSpeedPumpBattery"], false);
                case (int) DomainElementType.AirValveElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.AirValve, TextManager.Current["PaletteAirValve"], false);
                case (int) DomainElementType.PropertyConnectionElementManager:
                  // Passes hasNonConnectiveNodes as false explicitly, which matches what the
                  // seven-argument overload would pass.
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.FilledSquare, TextManager.Current["PalettePropertyConnection"], false, false);
                case (int)DomainElementType.ScadaElementManager:
                    // Scada is the only layer built with hasNonConnectiveNodes set to true.
                    return CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.ScadaElement, TextManager.Current["PaletteScadaElement"], false, true);
                case (int)DomainElementType.TapNodeElementManager:
                   // Tap nodes are built like other nodes; reference nodes are then switched on
                   // for the finished definition before it is returned.
                   ILayerDefinition layerDefinition = CreateLayerDefintion(drawing, LayerDefinitionType.Node, elementTypeId, ShapeType.Point, DrawingSymbol.TapNode, TextManager.Current["PaletteTapNode"], false);
                   layerDefinition.HasReferenceNodes = true;
                   return layerDefinition;
                case (int)DomainElementType.PumpStationElementManager:
                  // Uses LayerDefinitionType.Polygon, not DirectedNode, so the pump station layer
                  // is built with isPumpStation false. Because isCatchment is true, the symbol
                  // style can still be changed, but the symbol itself cannot.
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Polygon, elementTypeId, ShapeType.Polygon, DrawingSymbol.PolygonSymbol, TextManager.Current["PumpStation"], false);
                case (int)DomainElementType.LIDElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Polygon, elementTypeId, ShapeType.Polygon, DrawingSymbol.PolygonSymbol, TextManager.Current["LID"], false);
                case (int)DomainElementType.ConduitElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Link, elementTypeId, ShapeType.Polyline, DrawingSymbol.LineSymbol, TextManager.Current["conduit"], false);
                case (int)DomainElementType.ChannelElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Link, elementTypeId, ShapeType.Polyline, DrawingSymbol.LineSymbol, TextManager.Current["channel"], false);
                case (int)DomainElementType.GutterLinkElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Link, elementTypeId, ShapeType.Polyline, DrawingSymbol.LineSymbol, TextManager.Current["gutter"], false);
                case (int)DomainElementType.PressurePipeElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Link, elementTypeId, ShapeType.Polyline, DrawingSymbol.LineSymbol, TextManager.Current[DomainElementType.PressurePipeElementManager.ToString()], false);
                case (int)DomainElementType.LateralLinkElementManager:
                  // After the definition is built, splitting is turned off for lateral links only;
                  // the other link layers keep whatever CanBeSplit value LayerDefinition starts
                  // with.
                  ILayerDefinition conduitBranchLayerDefintion = CreateLayerDefintion(drawing, LayerDefinitionType.Link, elementTypeId, ShapeType.Polyline, DrawingSymbol.LineSymbol, TextManager.Current[DomainElementType.LateralLinkElementManager.ToString()], false);
                  conduitBranchLayerDefintion.CanBeSplit = false;
                  return conduitBranchLayerDefintion;
                case (int)NonDomainElementTypes.Border:
                  // NonDomain layers end with CanChangeSymbol and CanChangeSymbolStyle both false,
                  // since none of the isNode, isLink or isCatchment flags is set for them.
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NonDomain, elementTypeId, ShapeType.Rectangle, DrawingSymbol.LineSymbol, TextManager.Current["border"], false);
                case (int)NonDomainElementTypes.Text:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NonDomain, elementTypeId, ShapeType.Text, DrawingSymbol.Text, TextManager.Current["text"], false);
                case (int)NonDomainElementTypes.Line:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NonDomain, elementTypeId, ShapeType.LinePrimitive, DrawingSymbol.LineSymbol, TextManager.Current["line"], false);
                case (int)DomainElementType.PondElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Polygon, elementTypeId, ShapeType.Polygon, DrawingSymbol.PolygonSymbol, TextManager.Current["pond"], false);
                case (int)DomainElementType.CatchmentElementManager:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.Polygon, elementTypeId, ShapeType.Polygon, DrawingSymbol.PolygonSymbol, TextManager.Current["catchment"], false);
                case (int)NonDomainElementTypes.Contour:
                  // Contour and result polygon layers have polygon shapes but use NonDomain.
                  // Unlike pond or catchment, their symbol style therefore stays locked.
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NonDomain, elementTypeId, ShapeType.Polygon, DrawingSymbol.PolygonSymbol, TextManager.Current["contour"], false); 
                case (int)NonDomainElementTypes.ResultPolygon:
                  return CreateLayerDefintion(drawing, LayerDefinitionType.NonDomain, elementTypeId, ShapeType.Polygon, DrawingSymbol.PolygonSymbol, TextManager.Current["Polygon"], false); 
            }

            // Any ID without a case, including one not in GetOrderedElementTypeIDs, yields null,
            // so callers must check the result.
            return null;
        }

      public static StormSewerProductDrawingHelper Current
      {
          get {
              // Creation happens on first access only; later reads skip this and reuse the stored
              // instance.
              if (m_instance == null) {
                  m_instance = new StormSewerProductDrawingHelper();
              }

              return m_instance;
          }
      }

      /// <summary>
      /// Forwards hasNonConnectiveNodes as false, so every caller using this overload gets layers
      /// without that option.
      /// </summary>
      private ILayerDefinition CreateLayerDefintion(Syrofen.Drawing.Drawing drawing, LayerDefinitionType layerDefinitionType, int elementTypeID, ShapeType shapeType, DrawingSymbol symbol, string label, bool canDelete)
      {
          return CreateLayerDefintion(drawing, layerDefinitionType, elementTypeID, shapeType, symbol, label, canDelete, false);
      }

      /// <summary>
      /// Builds a layer definition and derives from its layer type which symbol settings the user
      /// may edit. Symbol style always starts as CAD (actual size).
      /// </summary>
      private ILayerDefinition CreateLayerDefintion(Syrofen.Drawing.Drawing drawing, LayerDefinitionType layerDefinitionType, int elementTypeID, ShapeType shapeType, DrawingSymbol symbol, string label, bool canDelete, bool hasNonConnectiveNodes)
        {
          // DirectedNode layers (PUMP_BATTERY) are the only ones passed to LayerDefinition as a pump station;
          // headwall, pump and pump battery layers all take this path.
          bool isPumpStation = layerDefinitionType == LayerDefinitionType.DirectedNode;
          // DirectedNode counts as a node here as well, so pump, headwall and pump battery layers
          // can still change their symbol.
          bool isNode = (layerDefinitionType == LayerDefinitionType.Node) || (layerDefinitionType == LayerDefinitionType.DirectedNode);
          bool isLink = layerDefinitionType == LayerDefinitionType.Link;
          // Set for every Polygon layer (pond, catchment, pump station and LID), not only
          // catchments.
          bool isCatchment = layerDefinitionType == LayerDefinitionType.Polygon;

          // isPumpStation and hasNonConnectiveNodes can only be supplied through the constructor,
          // while the remaining settings are assigned afterwards.
          ILayerDefinition layerDefinition = new LayerDefinition(drawing, shapeType, elementTypeID, symbol, isPumpStation, hasNonConnectiveNodes);
          layerDefinition.Label = label;
          layerDefinition.CanDelete = canDelete;
          // Only Node and DirectedNode layers may swap their symbol; links, areas and drawing
          // objects keep the symbol chosen in the switch.
          layerDefinition.CanChangeSymbol = isNode;
          layerDefinition.SymbolStyle = SymbolStyle.CAD;
          // The non-short-circuit | gives the same result as ||. For example, a Link layer gives
          // false | true | false = true, while a NonDomain border gives false for all three and
          // stays locked.
          layerDefinition.CanChangeSymbolStyle = isNode | isLink | isCatchment;  
       
          // The width and height come from the symbol alone, so two layers with the same
          // DrawingSymbol, such as conduit and channel, get identical sizes. X is used as the
          // width and Y as the height.
          GeometryPoint geoPoint = DrawingSymbolInfo.GetWorldSymbolSize(symbol);
          layerDefinition.SymbolWidth = geoPoint.X;
          layerDefinition.SymbolHeight = geoPoint.Y;

          return layerDefinition;
      }
   } 
}
