/*
 * Exposes the color of each CanvasLayerElement in a managed list as an editable attribute value,
 * addressed by index. GetValue returns the stored DrawingColor object itself rather than text,
 * while SetValue accepts either color text or a DrawingColor.
 */
using System;
using Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using HC = Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasLayerColorAttributeModel : ObjectListAttributeModel
    {
        public CanvasLayerColorAttributeModel
            (IAttributeDefinition aiad,
            IObjectListManager amanager,
            string astringField
            )
            : base(aiad, amanager, astringField)
        {
        }

        public override object GetValue(int aiIndex)
        {
            // The object at the index must be a CanvasLayerElement; any other object makes this
            // cast throw.
            CanvasLayerElement lThisElement = (CanvasLayerElement)ObjectAt(aiIndex);
            DrawingColor defaultColor = lThisElement.Color;

            return defaultColor;
        }

        public override void SetValue(int aiIndex, object aoValue)
        {
            object lObject = ObjectAt(aiIndex);

            DrawingColor tempColor = new DrawingColor(System.Drawing.Color.White.R, System.Drawing.Color.White.G, System.Drawing.Color.White.B, System.Drawing.Color.White.A);
            try
            {
                if (aoValue is string)
                {
                    // Text goes through the System.Drawing.Color type converter. If parsing or the
                    // cast below throws, the element still receives opaque white.
                    System.Drawing.Color iColor = (System.Drawing.Color)System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color)).ConvertFromString((string)aoValue);
                    tempColor = new DrawingColor(iColor.R, iColor.G, iColor.B, iColor.A);
                }
                else
                    tempColor = (DrawingColor)aoValue;
            }
            catch (Exception)
            {
                // something went wrong.  Ignore error and revert to default White.
            }

            ((CanvasLayerElement)lObject).Color = tempColor;
        }
    }
}
