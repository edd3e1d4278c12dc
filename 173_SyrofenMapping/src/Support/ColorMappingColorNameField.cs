/*
 * Presents each mapping's colour as a text column "ColorName", converting through the standard
 * Color TypeConverter. Reading ignores the stored alpha. Writing parses the text and then takes
 * the alpha from the manager's Transparency setting, so transparency is kept per manager rather
 * than per name.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingColorNameField : ElementListManagerEditFieldBase
	{
        public ColorMappingColorNameField(IElementListManager manager)
            : base(manager)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Text;
            }
        }

        public override string Name
        {
            get
            {
                return "ColorName";
            }
        }

        public override object DefaultValue
        {
            get
            {
                return null;
            }
        }

        public override object GetValue(int position)
        {
            object element = this.Manager.ElementAt(position);
            int color = ((ColorMapping)element).Color;
            Color convertColor = Color.FromArgb(color);
            // Alpha is forced to 255 so the converter names the colour from RGB alone, regardless
            // of the transparency stored in the int.
            convertColor = Color.FromArgb(255, convertColor.R, convertColor.G, convertColor.B);
            
            return TypeDescriptor.GetConverter(convertColor).ConvertToString(convertColor);
        }

        public override void SetValue(int position, object value)
        {
            object element = this.Manager.ElementAt(position);
            // Fallback: if the text cannot be parsed, the catch below swallows the error and the
            // mapping becomes white. The transparency is still applied.
            Color newColor = Color.White;

            try
            {
                newColor = (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString((string)value);
            }
            catch
            { }

            // Alpha is 255 × (1 − Transparency), truncated. Transparency 0.25 gives (int)191.25 =
            // 191, and 0 gives 255. A Transparency outside 0..1 gives an alpha outside 0..255,
            // which Color.FromArgb rejects with an ArgumentException.
            newColor = Color.FromArgb((int)(255 * (1.0 - ((ColorMappingManager)this.Manager).Transparency)),
                                      newColor.R, newColor.G, newColor.B);

            ((ColorMapping)element).Color = newColor.ToArgb();
        }
    }
}
