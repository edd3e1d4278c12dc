/*
 * Exposes a CanvasDrawingOptions background color as an editable attribute value. GetValue turns
 * the stored DrawingColor into the text form of System.Drawing.Color's type converter. SetValue
 * accepts that text or a DrawingColor, and falls back to white when conversion fails.
 */
using System;
using Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using HC=Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasDrawingOptionsBackgroundColorAttributeModel : ObjectAttributeModel
    {
        public CanvasDrawingOptionsBackgroundColorAttributeModel
            (IAttributeDefinition aiad,
            object aobject,
            string astringField
            )
            : base(aiad, aobject, astringField)
        {
        }

        public override object GetValue(int aiIndex)
        {
            HC.CanvasDrawingOptions ca = (HC.CanvasDrawingOptions)ObjectAt(aiIndex);

            DrawingColor backgroundColor = ca.BackgroundColor;

            // FromArgb takes alpha first, while DrawingColor's constructor below takes red, green,
            // blue, then alpha, so the two argument orders must not be mixed.
            System.Drawing.Color tempColor = System.Drawing.Color.FromArgb(backgroundColor.Alpha, backgroundColor.Red, backgroundColor.Green, backgroundColor.Blue);
            return System.ComponentModel.TypeDescriptor.GetConverter(tempColor).ConvertToString(tempColor);
        }

        public override void SetValue(int aiIndex, object aoValue)
        {
            object lObject = ObjectAt(aiIndex);

            DrawingColor tempColor = new DrawingColor(System.Drawing.Color.White.R, System.Drawing.Color.White.G, System.Drawing.Color.White.B, System.Drawing.Color.White.A);
            // Any exception from parsing or casting leaves this white value, which is still
            // assigned to the options at the end.
            try
            {
                if (aoValue is string)
                {
                    // For example, "Red" converts to a Color with R 255, G 0, B 0 and A 255, which
                    // is stored as DrawingColor(255, 0, 0, 255).
                    System.Drawing.Color iColor = (System.Drawing.Color) System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Color)).ConvertFromString((string)aoValue);
                    tempColor = new DrawingColor(iColor.R, iColor.G, iColor.B, iColor.A);
                }
                else
                    tempColor = (DrawingColor)aoValue;
            }
            catch (Exception)
            {
                // something went wrong.  Ignore error and revert to default White.
            }

            ((CanvasDrawingOptions)lObject).BackgroundColor = tempColor;
        }
    }
}
