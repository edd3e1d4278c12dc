namespace Syrofen.Support.Units
{
	using System;
	using System.Collections;
	using Syrofen.Support.Support;

	/// <summary>
	/// A dimension of measurement (length, flow, ...). The instances live in the
	/// UnitConversionManager table; EnumValue is the dimension's DimensionType value and is what
	/// storage files keep.
	/// </summary>
	public class Dimension
	{
		public Dimension(string astringName, int aintEnumValue) : this(astringName, aintEnumValue, string.Empty)
		{
		}

		public Dimension(string astringName, int aintEnumValue, string bentleyName)
		{
			m_name = astringName;
			m_enumValue = aintEnumValue;
			m_bentleyName = bentleyName;
		}

		#region Static Members

		/// <summary>
		/// The dimension whose EnumValue is the given value; null when no dimension has it.
		/// </summary>
		public static Dimension FromEnum(int aintEnumValue)
		{
			foreach (Dimension dimension in UnitConversionManager.Current.AvailableDimensions())
			{
				if (dimension.EnumValue == aintEnumValue)
				{
					return dimension;
				}
			}
			return null;
		}

		public static Dimension FromEnum(DimensionType adimensiontype)
		{
			return FromEnum((int)adimensiontype);
		}

		public static Dimension None { get { return At(UnitConversionManager.DimensionIndex.None); } }
		public static Dimension Area { get { return At(UnitConversionManager.DimensionIndex.Area); } }
		public static Dimension Concentration { get { return At(UnitConversionManager.DimensionIndex.Concentration); } }
		public static Dimension DiameterLength { get { return At(UnitConversionManager.DimensionIndex.DiameterLength); } }
		public static Dimension Diffusivity { get { return At(UnitConversionManager.DimensionIndex.Diffusivity); } }
		public static Dimension EmitterCoefficient { get { return At(UnitConversionManager.DimensionIndex.EmitterCoefficient); } }
		public static Dimension Flow { get { return At(UnitConversionManager.DimensionIndex.Flow); } }
		public static Dimension Length { get { return At(UnitConversionManager.DimensionIndex.Length); } }
		public static Dimension MassRate { get { return At(UnitConversionManager.DimensionIndex.MassRate); } }
		public static Dimension NthOrderBulkReactionRate { get { return At(UnitConversionManager.DimensionIndex.NthOrderBulkReactionRate); } }
		public static Dimension Percent { get { return At(UnitConversionManager.DimensionIndex.Percent); } }
		public static Dimension Population { get { return At(UnitConversionManager.DimensionIndex.Population); } }
		public static Dimension PopulationDensityPerArea { get { return At(UnitConversionManager.DimensionIndex.PopulationDensityPerArea); } }
		public static Dimension Power { get { return At(UnitConversionManager.DimensionIndex.Power); } }
		public static Dimension Pressure { get { return At(UnitConversionManager.DimensionIndex.Pressure); } }
		public static Dimension RainfallIntensity { get { return At(UnitConversionManager.DimensionIndex.RainfallIntensity); } }
		public static Dimension SurfaceReactionRate { get { return At(UnitConversionManager.DimensionIndex.SurfaceReactionRate); } }
		public static Dimension Time { get { return At(UnitConversionManager.DimensionIndex.Time); } }
		public static Dimension Unitless { get { return At(UnitConversionManager.DimensionIndex.Unitless); } }
		public static Dimension Velocity { get { return At(UnitConversionManager.DimensionIndex.Velocity); } }
		public static Dimension Volume { get { return At(UnitConversionManager.DimensionIndex.Volume); } }
		public static Dimension ZeroOrderSurfaceReactionRate { get { return At(UnitConversionManager.DimensionIndex.ZeroOrderSurfaceReactionRate); } }

		private static Dimension At(UnitConversionManager.DimensionIndex adimensionindex)
		{
			return UnitConversionManager.Current.DimensionAt(adimensionindex);
		}

		#endregion

		#region Public Properties

		public string Name
		{
			get { return m_name; }
		}

		public string LabelKey
		{
			get { return m_name; }
		}

		public string Label
		{
			get { return TextManager.Current[LabelKey]; }
		}

		public int EnumValue
		{
			get { return m_enumValue; }
		}

		public string BentleyName
		{
			get { return m_bentleyName; }
		}

		/// <summary>
		/// The units of this dimension in table order.
		/// </summary>
		public IList Units
		{
			get
			{
				ArrayList units = new ArrayList();
				foreach (Unit unit in Unit.AllUnits)
				{
					if (unit.Dimension == this)
					{
						units.Add(unit);
					}
				}
				return units;
			}
		}

		/// <summary>
		/// The units of this dimension in their list order (their EnumValue).
		/// </summary>
		public IList AvailableUnitsSorted
		{
			get
			{
				ArrayList units = new ArrayList(Units);
				units.Sort(new EnumValueComparer());
				return units;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The units of this dimension in list order, for a choice whose current unit has the
		/// given EnumValue (that unit is always among them).
		/// </summary>
		public IList AvailableUnitsSortedEx(int aintEnumValue)
		{
			return AvailableUnitsSorted;
		}

		/// <summary>
		/// The unit of this dimension with the given EnumValue; null when there is none.
		/// </summary>
		public Unit UnitFromEnum(int aintEnumValue)
		{
			foreach (Unit unit in Unit.AllUnits)
			{
				if (unit.Dimension == this && unit.EnumValue == aintEnumValue)
				{
					return unit;
				}
			}
			return null;
		}

		public override string ToString()
		{
			return Label;
		}

		#endregion

		private class EnumValueComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Unit)x).EnumValue.CompareTo(((Unit)y).EnumValue);
			}
		}

		private string m_name;
		private int m_enumValue;
		private string m_bentleyName;
	}
}
