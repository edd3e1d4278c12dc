/*
 * Two unitized Real edit fields show the symbol size and line width multipliers of link element
 * types. Each reads and writes the element's property, which keeps the value in the current
 * symbology definition. Both report a unitless storage unit and a default of 1.0. GetDoubleValue
 * unboxes the result of GetValue to a double.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Support
{
	public class ElementSymbologyLinkSymbolSizeMultiplierField : ElementListManagerEditFieldBase, IUnitizedField
	{

		/// <summary>
		/// Set by callers through WorkingUnitIndex. This class only stores and returns it, and
		/// never converts with it.
		/// </summary>
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

		#region Constructors

			public ElementSymbologyLinkSymbolSizeMultiplierField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public override string Name
		{
			get { return "SymbolSizeMultiplier"; }
		}

		public override object DefaultValue
		{
			get { return 1.0; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyLinkElementType)this.Manager.ElementAt(position)).SymbolSizeMultiplier;
		}

		/// <summary>
		/// The value must be a boxed double. A boxed int or float fails the unboxing cast.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyLinkElementType)this.Manager.ElementAt(position)).SymbolSizeMultiplier = (double)value;
		}

		#region IUnitizedField Members

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return m_WorkingUnitIndex; }
			set{ m_WorkingUnitIndex = value;}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			// The multiplier is a plain ratio, so its storage unit is unitless.
			get { return UnitConversionManager.UnitIndex.UnitlessUnit; }
		}

		public double GetDoubleValue(int position)
		{
			return (double)GetValue(position);

		}

		#endregion

	}

	/// <summary>
	/// Follows the same pattern as the symbol size field, but is bound to LineWidthMultiplier.
	/// </summary>
	public class ElementSymbologyLinkLineWidthMultiplierField : ElementListManagerEditFieldBase, IUnitizedField
	{
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

		#region Constructors

			public ElementSymbologyLinkLineWidthMultiplierField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion

		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public override string Name
		{
			get { return "LineWidthMultiplier"; }
		}

		public override object DefaultValue
		{
			get { return 1.0; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyLinkElementType)this.Manager.ElementAt(position)).LineWidthMultiplier;
		}

		public override void SetValue(int position, object value)
		{
			((ElementSymbologyLinkElementType)this.Manager.ElementAt(position)).LineWidthMultiplier = (double)value;
		}

		#region IUnitizedField Members

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return m_WorkingUnitIndex; }
			set{ m_WorkingUnitIndex = value;}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get { return UnitConversionManager.UnitIndex.UnitlessUnit; }
		}

		public double GetDoubleValue(int position)
		{
			return (double)GetValue(position);
		}

		#endregion

	}

}
