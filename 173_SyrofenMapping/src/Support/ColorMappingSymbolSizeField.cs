/*
 * Exposes each mapping's SymbolSize as a Real column named "SymbolSize", with a default of 1.0
 * matching ColorMapping's initial size.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingSymbolSizeField : ElementListManagerEditFieldBase
	{
        public ColorMappingSymbolSizeField(IElementListManager manager)
            : base(manager)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        public override string Name
        {
            get
            {
                return "SymbolSize";
            }
        }

        public override object DefaultValue
        {
            get
            {
                return 1.0;
            }
        }

        public override object GetValue(int position)
        {
            object element = this.Manager.ElementAt(position);

            return ((ColorMapping)element).SymbolSize;
        }

        /// <summary>
        /// Unboxes to double, so an int or string value throws InvalidCastException instead of
        /// being converted.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            object element = this.Manager.ElementAt(position);
            
            ((ColorMapping)element).SymbolSize = (double)value;
        }
    }
}
