/*
 * Exposes each element's ID as a read-only Integer column named "ID". The ID is assigned when the
 * manager creates the element with GetNextID.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingIDField : ElementListManagerFieldBase
	{
		public ColorMappingIDField(IElementListManager manager)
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
                return "ID";
            }
        }

        /// <summary>
        /// No SetValue override here; this derives from the non-edit field base.
        /// </summary>
        public override object  GetValue(int position)
        {
            return this.Manager.ElementAt(position).ID;
        }
    }
}
