/*
 * Exposes a polygon element type's default-colour alpha as an editable real transparency field in
 * the range 0 to 1. Transparency 0 maps to alpha 255 and transparency 1 maps to alpha 0. SetValue
 * clamps its input, writes the alpha byte and records the exact value in the element's
 * TransparencyCached. GetValue works the value out again from the alpha and returns the cached
 * value when the two are within 0.05, so a set value survives the byte rounding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Summary description for ElementSymbologyDefaultTransparencyField.
	/// </summary>
	public class ElementSymbologyDefaultTransparencyField
		:
		ElementListManagerEditFieldBase,
		IUnitizedField
	{
		#region Constructor
		public ElementSymbologyDefaultTransparencyField(IElementListManager manager)
			:
			base(manager)
		{
		}
		#endregion Constructor

		#region Public Methods
		#endregion Public Methods

		#region Public Properties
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
				return "Transparency";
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
			ElementSymbologyPolygonElementType element =
				(ElementSymbologyPolygonElementType)Manager.ElementAt(position);

			// Converts alpha back to the 0..1 range: alpha 255 gives 0.0 and alpha 0 gives 1.0.
			double transparency = 1.0 - (element.DefaultColor.A/255.0);

            // Setting 0.5 stores alpha 127 (127.5 truncated), which reads back as 0.50196. That is
            // within 0.05 of the cached 0.5, so 0.5 is returned.
            if (Math.Abs(element.TransparencyCached - transparency) < .05)
                return element.TransparencyCached;
            else
                return transparency;
		}
		
		public override void SetValue(int position, object value)
		{
            // Clamps to 0..1 so the alpha byte stays in 0..255. The value must be a boxed double,
            // or the unboxing throws.
            value = (double)value > 1 ? 1d : value;
            value = (double)value < 0 ? 0d : value;

			ElementSymbologyPolygonElementType element =
				(ElementSymbologyPolygonElementType)Manager.ElementAt(position);

			element.DefaultColor = 
				Color.FromArgb(
					(byte)((1d - (double)value) * 255), 
					element.DefaultColor.R, 
					element.DefaultColor.G,
					element.DefaultColor.B);

			element.TransparencyCached = (double)value;
		}
		
		public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return m_WorkingUnitIndex;
			}
			set
			{
				m_WorkingUnitIndex = value;
			}
		}
		
		public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
                // A fixed storage unit index given as a raw enum value. It does not depend on
                // WorkingUnitIndex.
                return (UnitConversionManager.UnitIndex)251;
			}
		}

		public double GetDoubleValue(int position)
		{
			return (double)GetValue(position);
		}
		#endregion Public Properties

		#region Private Member Variable
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;
		#endregion Private Member Variable
	}
}
