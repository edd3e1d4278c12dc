using System;
using Bentley.Ogc;

namespace Bentley.Geospatial
{
	/// <summary>
	/// Concrete implementation of IOgcUnit. A unit's ratio is how many of it make one of its target
	/// unit (degree to radian: 57.2957...); the master base is the unit that values of its kind are
	/// converted to, and a unit without a target is measured against the master base directly.
	/// </summary>
	public class CUnit : CDescribedObject, IOgcUnit
	{
		public CUnit()
		{
			m_unitType = IOgcUnit.OgcUnitType.OGC_UNIT_Invalid;
			m_ratio = 1.0;
			m_targetUnit = null;
			m_masterBase = true;
		}

		public CUnit(CUnit unit)
			: base(unit)
		{
			m_unitType = unit.m_unitType;
			m_ratio = unit.m_ratio;
			m_targetUnit = unit.m_targetUnit;
			m_masterBase = unit.m_masterBase;
		}

		public virtual IOgcUnit.OgcUnitType GetUnitType()
		{
			return m_unitType;
		}

		public virtual bool SetUnitType(IOgcUnit.OgcUnitType unitType)
		{
			m_unitType = unitType;
			AdviseContentModified();
			return true;
		}

		public virtual bool SetRatio(double ratio)
		{
			m_ratio = ratio;
			AdviseContentModified();
			return true;
		}

		public virtual bool SetTargetUnit(IOgcUnit targetUnit)
		{
			m_targetUnit = targetUnit;
			AdviseContentModified();
			return true;
		}

		public virtual bool SetMasterBase(bool masterBase)
		{
			m_masterBase = masterBase;
			AdviseContentModified();
			return true;
		}

		/// <summary>
		/// How many master base units one of this unit makes (degree: 0.0174532...; foot in a metre
		/// base: 0.3048), following the chain of target units.
		/// </summary>
		public virtual double GetRatioToMasterBase()
		{
			if (m_masterBase)
				return 1.0;
			return (m_targetUnit == null ? 1.0 : m_targetUnit.GetRatioToMasterBase()) / m_ratio;
		}

		/// <summary>
		/// Units are equivalent when they are of the same kind and make the same number of master
		/// base units (to a relative 1e-12).
		/// </summary>
		public virtual bool IsEquivalentTo(IOgcUnit unit)
		{
			double ratio = GetRatioToMasterBase();
			return unit != null && unit.GetUnitType() == m_unitType
				&& NumericUtilities.AreEqualWithinTolerance(ratio, unit.GetRatioToMasterBase(), Math.Abs(ratio) * 1e-12);
		}

		public override object Clone()
		{
			return new CUnit(this);
		}

		private IOgcUnit.OgcUnitType m_unitType;
		private double m_ratio;
		private IOgcUnit m_targetUnit;
		private bool m_masterBase;
	}
}
