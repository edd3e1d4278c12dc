using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Helper
{
	/// <summary>
	/// Helper class to add the Y values of two curves at the x values at which those values occured.
	/// This ability to add 2 curves only exists because SWMM uses curve tables.
	/// </summary>
	public class CurveAdder
	{
		private LinearCurveInterpolator _Curve1Interpolator;
		private LinearCurveInterpolator _Curve2Interpolator;
		private ICurve _Curve1;
		private ICurve _Curve2;
		private ICurve _SumCurve;
		private int _Curve1Index;
		private int _Curve2Index;

		#region Singleton

		//use lazy singleton instance definition to save resources when this class is not in use
		private static CurveAdder _Instance;
		public static CurveAdder Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new CurveAdder();
				}
				return _Instance;
			}
		}

		#endregion

		/// <summary>
		/// Returns one point for each distinct X of either curve, in ascending X when each input is
		/// sorted by X. Example: curve1 (0,0),(1,2),(2,4) and curve2 (0,10),(2,20) give
		/// (0,10),(1,17),(2,24), where 15 is curve2 interpolated at X 1.
		/// </summary>
		public ICurve AddCurves(ICurve curve1, ICurve curve2)
		{
			_Curve1 = curve1;
			_Curve1Interpolator = new LinearCurveInterpolator();
			_Curve1Interpolator.SetCurrentCurve(curve1);

			_Curve2 = curve2;
			_Curve2Interpolator = new LinearCurveInterpolator();
			_Curve2Interpolator.SetCurrentCurve(curve2);

			//create a new curve to hold the added up curve.  Must not modify either of the input curves.
			// The sum holds the two curves' values as they are stored (no unit index names the
			// standard units here), so it is made without storage units.
			_SumCurve = new Curve(UnitConversionManager.UnitIndex.None,
			                      UnitConversionManager.UnitIndex.None);
			// Indices must be reset because the single shared instance keeps them between calls.
			_Curve1Index = 0;
			_Curve2Index = 0;

			do
			{
				ICurvePoint nextCurve1Point = GetNextCurvePoint(_Curve1Index, _Curve1);
				ICurvePoint nextCurve2Point = GetNextCurvePoint(_Curve2Index, _Curve2);

				double sumXValue = 0;
				double sumYValue = 0;

				// Both indices advance so a shared X is added only once.
				if (nextCurve1Point.AtSameX(nextCurve2Point))
				{
					sumXValue = nextCurve1Point.X;
					sumYValue = nextCurve1Point.Y + nextCurve2Point.Y;

					_Curve1Index++;
					_Curve2Index++;
				}
					//the next point in curve1 is to the left of curve2.
				else if (nextCurve1Point.PointIsToTheLeftOf(nextCurve2Point))
				{
					sumXValue = nextCurve1Point.X;
					sumYValue = nextCurve1Point.Y + _Curve2Interpolator.GetYValueAtX(sumXValue);
					_Curve1Index++;
				}
				else
				{
					sumXValue = nextCurve2Point.X;
					sumYValue = nextCurve2Point.Y + _Curve1Interpolator.GetYValueAtX(sumXValue);
					_Curve2Index++;
				}
				_SumCurve.AddPoint(sumXValue, sumYValue);
			} while (!ShouldStopLoop());

			return _SumCurve;
		}

		private ICurvePoint GetNextCurvePoint(int currentIndex, ICurve curve)
		{
			if (currentIndex < curve.Count)
			{
				return curve[currentIndex];
			}
			// A finished curve yields a point at positive infinity, so it is never to the left and
			// the rest of the other curve is taken in turn.
			return new CurvePoint(double.PositiveInfinity, double.PositiveInfinity);
		}

		private bool ShouldStopLoop()
		{
			return _Curve1Index >= _Curve1.Count && _Curve2Index >= _Curve2.Count;
		}
	}
}
