/*
 * Exposes the element Label as a Text column named "Label". For ColorMapping elements the label
 * always reads null and writes are discarded, so this column stays empty.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingLabelField : ElementListManagerEditFieldBase
	{
        public ColorMappingLabelField(IElementListManager manager)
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
                return "Label";
            }
        }

        public override object GetValue(int position)
        {
            return this.Manager.ElementAt(position).Label;
        }

        /// <summary>
        /// Calls value.ToString(), so a null value throws NullReferenceException before the element
        /// is reached.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            this.Manager.ElementAt(position).Label = value.ToString();
        }

        public override object DefaultValue
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
