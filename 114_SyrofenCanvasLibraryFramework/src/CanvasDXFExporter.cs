/*
 * Writes a canvas to a DXF file. Every layer described by the export info becomes a DXF layer,
 * with its color converted to a color index. Then each object on every visible canvas layer is
 * turned into DXF elements, each element is given a DXF layer name, and it is added as an entity.
 * The export info decides which layer id each element belongs to; ids it did not declare fall back
 * to layer "0". The result is whatever DXFWriter.Write returns.
 */
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.CanvasLibrary.Framework
{
    public class CanvasDXFExporter
    {
        #region Private Members

        /// <summary>
        /// Used when an element's layer id has no entry among the export info's layers.
        /// </summary>
        private const string DEFAULT_DXF_LAYER_NAME = "0";

        /// <summary>
        /// One color lookup map per exporter, used for every layer color.
        /// </summary>
        private ColorIndexLookupMap m_colorIndexLookupMap = new ColorIndexLookupMap();

        #endregion

        #region Constructors

        public CanvasDXFExporter()
        {
        }

        #endregion

        #region Public Members

        public bool WriteDXFFile(ICanvas canvas, string fileName, ICanvasDXFExportInfo exportInfo, ICanvasDriver canvasDriver, Unit horizontalLengthUnit, Unit verticalLengthUnit, GeometryPoint origin)
        {
            DXFWriter dxfWriter = new DXFWriter(fileName);

            ICanvasDXFLayerInfo[] layerInfos = exportInfo.GetAllLayerInfo();
            // Maps export-info layer ids to DXF layer names; if two infos share an id, the later
            // name wins here, though AddLayer is still called for both.
            Dictionary<int, string> layerIDToDXFLayerName = new Dictionary<int, string>(layerInfos.Length);
            for (int iLayerInfoIndex = 0; iLayerInfoIndex < layerInfos.Length; iLayerInfoIndex++)
            {
                dxfWriter.AddLayer(layerInfos[iLayerInfoIndex].LayerName, ConvertDrawingColorToDXFColor(layerInfos[iLayerInfoIndex].LayerColor));
                layerIDToDXFLayerName[layerInfos[iLayerInfoIndex].ID] = layerInfos[iLayerInfoIndex].LayerName;
            }

            ICanvasLayer[] canvasLayers = canvas.GetAllLayers();
            foreach (ICanvasLayer canvasLayer in canvasLayers)
            {
                // Hidden canvas layers are skipped entirely, along with all of their objects.
                if (canvasLayer.IsVisible)
                {
                    ICanvasObject[] canvasObjects = canvasLayer.GetAllCanvasObjects();
                    foreach (ICanvasObject canvasObject in canvasObjects)
                    {
                        // Each object builds its own elements from the driver, origin and the two
                        // length units.
                        IDXFElement[] dxfElements = canvasObject.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit);
                        CanvasObjectDXFLayerInfo[] canvasObjectAndDXFLayerInfos = exportInfo.GetCanvasObjectDXFLayerInfoForCanvasObjectDXFElements(canvasObject, dxfElements);
                        // The export info may return null to leave this object out of the file.
                        if (canvasObjectAndDXFLayerInfos != null)
                        {
                            for (int iCanvasObjectAndDXFLayerInfoIndex = 0; iCanvasObjectAndDXFLayerInfoIndex < canvasObjectAndDXFLayerInfos.Length; iCanvasObjectAndDXFLayerInfoIndex++)
                            {
                                string dxfLayerName;
                                if (layerIDToDXFLayerName.ContainsKey(canvasObjectAndDXFLayerInfos[iCanvasObjectAndDXFLayerInfoIndex].LayerID))
                                {
                                    dxfLayerName = layerIDToDXFLayerName[canvasObjectAndDXFLayerInfos[iCanvasObjectAndDXFLayerInfoIndex].LayerID];
                                }
                                else
                                {
                                    dxfLayerName = DEFAULT_DXF_LAYER_NAME;
                                }
                                // The layer name is set on the element object itself before it is
                                // added as an entity.
                                canvasObjectAndDXFLayerInfos[iCanvasObjectAndDXFLayerInfoIndex].DXFElement.LayerName = dxfLayerName;
                                dxfWriter.AddEntity(canvasObjectAndDXFLayerInfos[iCanvasObjectAndDXFLayerInfoIndex].DXFElement);
                            }
                        }
                    }
                }
            }

            return dxfWriter.Write();
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Converts a color to a DXF color index through the exporter's lookup map.
        /// </summary>
        protected int ConvertDrawingColorToDXFColor(DrawingColor color)
        {
            return ColorIndexLookupMap.ConvertDrawingColorToColorIndex(color);
        }

        #endregion

        #region Properties

        private ColorIndexLookupMap ColorIndexLookupMap
        {
            get { return m_colorIndexLookupMap; }
        }

        #endregion
    }
}
