/*
 * Three edit fields show the zoom-dependent visibility settings of each element type. The first is
 * a Boolean switch that defaults to false. The other two are the minimum and maximum zoom
 * thresholds, shown as unitized Real fields with defaults of 0.0 and 10000.0. Both threshold
 * fields declare inches as their storage unit and keep a working unit set by the caller, which
 * they store but never use themselves. Every get or set goes straight to the
 * ElementSymbologyElementType at the given position.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// A Boolean toggle that reports false as its default.
	/// </summary>
	public class ElementSymbologyZoomDependentVisibilityEnabledField : ElementListManagerEditFieldBase
	{

		#region Constructors

			public ElementSymbologyZoomDependentVisibilityEnabledField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Boolean; }
		}

		public override string Name
		{
			get { return "ZoomDependentVisibilityEnabled"; }
		}

		public override object DefaultValue
		{
			get { return false; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).ZoomDependentVisibilityEnabled;
		}

		public override void SetValue(int position, object value)
		{
			((ElementSymbologyElementType)Manager.ElementAt(position)).ZoomDependentVisibilityEnabled = (bool)value;
		}
	}

	public class ElementSymbologyMinimumZoomThresholdField : ElementListManagerEditFieldBase, IUnitizedField
	{

		/// <summary>
		/// Kept only for callers. GetValue and GetDoubleValue return the stored value without
		/// converting it to this unit.
		/// </summary>
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

		#region Constructors

			public ElementSymbologyMinimumZoomThresholdField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public override string Name
		{
			get { return "MinimumZoomThreshold"; }
		}

		public override object DefaultValue
		{
			get { return 0.0; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).MinimumZoomThreshold;
		}

		/// <summary>
		/// The value must be a boxed double, or the unboxing cast throws.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			((ElementSymbologyElementType)Manager.ElementAt(position)).MinimumZoomThreshold = (double)value;
		}

		#region IUnitizedField Members

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return m_WorkingUnitIndex; }
			set{ m_WorkingUnitIndex = value;}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			// Reports inches as the unit of the stored minimum threshold.
			get { return UnitConversionManager.UnitIndex.Inches; }
		}

		public double GetDoubleValue(int position)
		{
			return (double)GetValue(position);

		}

		#endregion


	}

	public class ElementSymbologyMaximumZoomThresholdField : ElementListManagerEditFieldBase, IUnitizedField
	{
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

		#region Constructors

			public ElementSymbologyMaximumZoomThresholdField(IElementListManager manager) 
				: base(manager)
			{}

		#endregion


		public override FieldDataType FieldDataType
		{
			get { return FieldDataType.Real; }
		}

		public override string Name
		{
			get { return "MaximumZoomThreshold"; }
		}

		public override object DefaultValue
		{
			// The default upper threshold is 10000.0 in the storage unit, inches, against a lower
			// default of 0.0.
			get { return 10000.0; }
		}

		public override object GetValue(int position)
		{
			return ((ElementSymbologyElementType)Manager.ElementAt(position)).MaximumZoomThreshold;
		}

		public override void SetValue(int position, object value)
		{
			((ElementSymbologyElementType)Manager.ElementAt(position)).MaximumZoomThreshold = (double)value;
		}

		#region IUnitizedField Members

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return m_WorkingUnitIndex; }
			set{ m_WorkingUnitIndex = value;}
		}

		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get { return UnitConversionManager.UnitIndex.Inches; }
		}

		public double GetDoubleValue(int position)
		{
			// Unboxes the result of GetValue, so it returns the stored threshold in inches with no
			// conversion to the working unit.
			return (double)GetValue(position);
		}

		#endregion

	}
}
