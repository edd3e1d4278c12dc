/*
 * Exposes a node element type's SymbolSizeMultiplier as a real edit field with a default of 1.0,
 * and reports it as a unitized field. Values pass straight through to the property, which lives in
 * the node's current symbology definition data. No clamping is applied on set. The element at the
 * given position must be an ElementSymbologyNodeElementType.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Summary description for ElementSymbologySymbolSizeMultiplierField.
	/// </summary>
	public class ElementSymbologySymbolSizeMultiplierField
		:
		ElementListManagerEditFieldBase,
		IUnitizedField
	{
		#region Constructor
		public ElementSymbologySymbolSizeMultiplierField(IElementListManager manager)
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
				return "SymbolSizeMultiplier";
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
			return ((ElementSymbologyNodeElementType)Manager.ElementAt(position)).SymbolSizeMultiplier;
		}
		
		/// <summary>
		/// The value must be a boxed double, or the unboxing throws.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyNodeElementType)Manager.ElementAt(position)).SymbolSizeMultiplier = (double)value;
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
				// A fixed storage unit index given as a raw enum value. The working index is
				// whatever the caller last assigned.
				return (UnitConversionManager.UnitIndex)252;
			}
		}

		public double GetDoubleValue(int position)
		{
			// GetValue boxes the double property, so this unboxing matches its type.
			return (double)GetValue(position);
		}
		#endregion Public Properties

		#region Private Member Variable
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;
		#endregion Private Member Variable
	}
}
