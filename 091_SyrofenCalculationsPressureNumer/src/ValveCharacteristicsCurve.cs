/*
 * Holds a valve curve of discharge coefficient (x) against relative closure (y) on top of
 * GenericCurve. The curve can be built from given arrays or from unitized fields, or generated for
 * a predefined valve type from its fully open coefficient. GetRelativeClosureFor turns a diameter
 * and headloss coefficient into a coefficient and reads the closure off the curve, and
 * GetHeadlossCoefficientFor goes the other way. The Validate methods check value ranges, duplicate
 * closures and whether the curve spans zero to fully open.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public class ValveCharacteristicsCurve : GenericCurve
	{
		#region Constructors

		public ValveCharacteristicsCurve(double[] dischargeCoefficients, double[] relativeClosures) : base	(dischargeCoefficients, relativeClosures)
		{
			m_isPredefinedCurve = false;
		}

		public ValveCharacteristicsCurve(HammerValveType hammerValveType, double fullyOpenDischargeCoefficient)
		{
			m_isPredefinedCurve = true;
			m_hammerValveType = hammerValveType;
			m_fullyOpenDischargeCoefficient = fullyOpenDischargeCoefficient;
			GeneratePreDefinedCurve();
			InitializeValuesMirror();
		}
		
		public ValveCharacteristicsCurve(int count,
			IUnitizedField relativeDischargeCoefficientField,
			IUnitizedField relativeClosureField,
			double fullyOpenDischargeCoefficient)
			: base(count, 
				relativeDischargeCoefficientField,
				relativeClosureField,
				fullyOpenDischargeCoefficient, // AKA fullyOpenValue. (Initial) x mid-point.
				1.0) // AKA fullyClosedValue. Initial y mid-point.
		{
			m_isPredefinedCurve = false;
			m_fullyOpenDischargeCoefficient = fullyOpenDischargeCoefficient;
		}
		#endregion

		#region Public methods

		public double GetRelativeClosureFor(double diameter, double headlossCoefficient)
		{
			double	relativeClosure;

			// cv = sqrt((d/12)^4 · 39.69314 / K), computed partly in single precision. For d = 12
			// and K = 39.69314, cv = 1.
			float	cv = (float) Math.Pow(Math.Pow((float) diameter/12.0f, 4) * CV_CONVERSION_FACTOR / (float) headlossCoefficient, 0.5);

			relativeClosure = InterpolateForKnownX(cv);

			// A closure read below zero off the curve is clamped to 0; no upper clamp is applied.
			if(relativeClosure < 0)
			{
				relativeClosure = 0;
			}

			return relativeClosure;
		}
		
		public double GetHeadlossCoefficientFor(double diameter, double relativeClosure)
		{
			double zeta;

			double		conductivity = 0;
			const double ALMOST_ZERO = 0.000000000000001;

			conductivity = InterpolateForKnownY(relativeClosure);

			//Don't allow divide by zero.
			if(conductivity == 0)
			{
				// A zero coefficient becomes 1e-15 instead, so zeta comes out very large rather
				// than infinite.
				conductivity = ALMOST_ZERO;
			}

			// This uses (d/12)^4 as in GetRelativeClosureFor, so the two methods invert each
			// other.
			zeta = CV_CONVERSION_FACTOR * Math.Pow((float) diameter/12.0f, 4) / Math.Pow((float) conductivity, 2);

			return	zeta;
		}


		[return:MarshalAs(UnmanagedType.U1)]
		public bool ValidateValidValues()
		{
			// Every point needs a non-negative discharge coefficient and a closure within 0..1,
			// and an empty curve passes. The loop indexes m_yValues with the x index, so both
			// arrays must be the same length.
			for ( int index = 0; index < m_xValues.Length; index++ )
			{
				double currentDC = m_xValues[ index ];
				double currentRC = m_yValues[ index ];

				if ( (currentDC < 0) || (currentRC < 0) || (currentRC > 1) )
					return	false;
			}

			return true;
		}

		[return:MarshalAs(UnmanagedType.U1)]
		public bool ValidateDuplicateRelativeClosures()
		{
			return base.ValidateDuplicatePointsY();
		}
	
		[return:MarshalAs(UnmanagedType.U1)]
		public bool ValidateFullRange()
		{
			const double TOLERANCE = 0.0001;

			// 1. Verify that the first Discharge Coefficient is equal to zero.
			if (MathLibrary.EqualsWithinAbsoluteTolerance(m_xValues[0], 0,  TOLERANCE) == false)
			{
				return false;
			}

			// 2. Verify that the first Relative Closure is equal to zero.
			if (MathLibrary.EqualsWithinAbsoluteTolerance(m_yValuesMirror[0], 0, TOLERANCE) == false)
			{
				return false;
			}

			// 3. Verify that the last Discharge Coefficient is equal to Fully Open Discharge Coefficient.
			if (MathLibrary.EqualsWithinAbsoluteTolerance(m_xValues[m_xValues.GetUpperBound(0)],
				1 * m_fullyOpenDischargeCoefficient, TOLERANCE) == false)
			{
				return false;
			}

			// 4. Verify that the last Relative Closure is equal to 1.0.
			if (MathLibrary.EqualsWithinAbsoluteTolerance(m_yValuesMirror[m_yValuesMirror.GetUpperBound(0)], 1, TOLERANCE) == false)
			{
				return false;
			}

			// Everything is OK
			return true;
		}
		#endregion

		#region Private methods

		private void GeneratePreDefinedCurve()
		{
			double power 	= 1;
			const int num	= 21;

			m_xValues		= new double[num];
			m_yValues		= new double[num];

			switch(m_hammerValveType)
			{
				case HammerValveType.HammerValveType_Gate:
					power = 1.85;
					break;
				case HammerValveType.HammerValveType_Ball:
					power = 1.35;
					break;
				case HammerValveType.HammerValveType_Needle:
					power = 2.0;
					break;
				case HammerValveType.HammerValveType_CircularGate:
					power = 1.35;
					break;
				case HammerValveType.HammerValveType_Globe:
					power = 1.0;
					break;
				default:
					break;
			}
			// Needle, circular gate and globe valves use x = (1 − y^p)·Cd, while gate, ball and
			// any other type use x = (1 − y)^p·Cd. With p = 2 at y = 0.5 the first form gives
			// 0.75·Cd, and a gate valve with p = 1.85 gives about 0.277·Cd. Unknown types keep p =
			// 1.
			if(m_hammerValveType == HammerValveType.HammerValveType_Needle ||
				m_hammerValveType == HammerValveType.HammerValveType_CircularGate ||
				m_hammerValveType == HammerValveType.HammerValveType_Globe)
			{
				for(int i = 0; i < num; i ++)
				{
					// y steps through 0, 0.05, …, 1 over the 21 points.
					m_yValues[i]	= Convert.ToDouble(i)/Convert.ToDouble(num - 1);
					m_xValues[i]	= (1 - Math.Pow(m_yValues[i], power)) * m_fullyOpenDischargeCoefficient;
				}
			}
			else
			{
				for(int i = 0; i < num; i ++)
				{
					m_yValues[i]	= Convert.ToDouble(i)/Convert.ToDouble(num - 1);
					m_xValues[i]	= (Math.Pow(1 - m_yValues[i],power)) * m_fullyOpenDischargeCoefficient;
				}
			}
			// x falls as y rises, so sorting by x reverses both arrays together. Afterwards x
			// ascends from 0 (y = 1) to the fully open coefficient (y = 0).
			Array.Sort(m_xValues, m_yValues); 
		}
		#endregion

		#region Relative Closure

		#region Vars
		private HammerValveType		m_hammerValveType;
		private bool				m_isPredefinedCurve;

		private double				m_fullyOpenDischargeCoefficient;
		private static	float		CV_CONVERSION_FACTOR = 39.69314f;
		#endregion

		#endregion
	}
}
