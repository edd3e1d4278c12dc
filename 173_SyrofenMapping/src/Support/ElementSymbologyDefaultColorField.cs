/*
 * Shows each element's DefaultColor as an integer edit field. GetValue returns the color as a
 * packed ARGB integer. SetValue takes only the red, green and blue channels from the incoming
 * integer and keeps the element's existing alpha, so editing never changes transparency.
 */
namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyDefaultColorField : 
		Syrofen.Framework.Manager.ElementListManagerEditFieldBase
	{

		#region Constructors

			public ElementSymbologyDefaultColorField(Syrofen.Framework.Manager.IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override Syrofen.Support.Support.FieldDataType FieldDataType
		{
			get { return Syrofen.Support.Support.FieldDataType.Integer;}
		}

		public override string Name
		{
			get { return "DefaultColor"; }
		}

		public override object DefaultValue
		{
			get { return -1; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).DefaultColor.ToArgb();
		}

		public override void SetValue(int position, object value)
		{
			// Keep the same alpha value.
			byte alpha = ((ElementSymbologyElementType)Manager.ElementAt(position)).DefaultColor.A;
			// Example: with an existing alpha of 128 and an incoming value of 0xFFFF0000, the
			// stored color becomes alpha 128, red 255, green 0, blue 0. The incoming alpha byte is
			// discarded.
			System.Drawing.Color newColor = System.Drawing.Color.FromArgb((int)value);
			((ElementSymbologyElementType)Manager.ElementAt(position)).DefaultColor = 
				System.Drawing.Color.FromArgb(alpha, newColor.R, newColor.G, newColor.B);
		}
	}
}
