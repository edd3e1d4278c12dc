/*
 * Exposes each mapping's packed ARGB colour as an Integer column named "Color". It reads and
 * writes ColorMapping.Color at a list position through the manager.
 */
using System.ComponentModel;
using System.Drawing.Design;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingColorField : ElementListManagerEditFieldBase
	{
        public ColorMappingColorField(IElementListManager manager)
            : base(manager)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }

        public override string Name
        {
            get
            {
                return "Color";
            }
        }

        public override object DefaultValue
        {
            get
            {
                return true;
            }
        }

        public override object GetValue(int position)
        {
            // ElementAt(position) is cast to ColorMapping, so the manager's elements must be
            // ColorMapping instances.
            object element = this.Manager.ElementAt(position);

            return ((ColorMapping)element).Color;
        }

        /// <summary>
        /// Stores the int unchanged, alpha channel included. The value must be a boxed int,
        /// otherwise the unboxing cast throws.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            object element = this.Manager.ElementAt(position);

            ((ColorMapping)element).Color = (int)value;
        }
    }
}
