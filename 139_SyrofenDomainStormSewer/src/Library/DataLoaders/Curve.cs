/*
 * Stores points in storage units and returns them in working units. The indexer and the generic
 * enumerator convert each point on read, while SourcePoints, the non-generic enumerator,
 * WriteOutCurve, FindBoundingIndex and AppendCurve work with stored values. Both unit pairs start
 * out equal, so nothing is converted until SetUnits or the working-unit setters change them.
 * CurvePointEnumerator wraps the list enumerator to perform the conversion. CurvePoint holds one
 * X, Y pair with a 0.0001 tolerance for equality and for X matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class Curve : ICurve
    {
        /// <summary>
        /// Units of the stored X and Y values; conversions read from these into the working units.
        /// </summary>
        private Unit _XStorageUnit;
        private Unit _YStorageUnit;
        private Unit _XWorkingUnit;
        private Unit _YWorkingUnit;
        /// <summary>
        /// Points in stored units, kept in insertion order unless Sort is called.
        /// </summary>
        private List<ICurvePoint> _Points = new List<ICurvePoint>();
        /// <summary>
        /// X tolerance that FindBoundingIndex uses for an Equals match.
        /// </summary>
        private double _EPS = .0001;

        /// <summary>
        /// Working units start equal to the storage units, so reads return the stored values
        /// unchanged.
        /// </summary>
        public Curve(UnitConversionManager.UnitIndex xStorageUnit = UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex yStorageUnit = UnitConversionManager.UnitIndex.None)
        {
            InitializeUnits(xStorageUnit, yStorageUnit);
        }

        /// <summary>
        /// Sets all four units independently; afterwards the indexer and the generic enumerator
        /// convert from storage to working units.
        /// </summary>
        public void SetUnits(UnitConversionManager.UnitIndex xStorageUnit, UnitConversionManager.UnitIndex xWorkingUnit, UnitConversionManager.UnitIndex yStorageUnit, UnitConversionManager.UnitIndex yWorkingUnit)
        {
            _XStorageUnit = UnitFromIndex(xStorageUnit);
            _YStorageUnit = UnitFromIndex(yStorageUnit);
            _XWorkingUnit = UnitFromIndex(xWorkingUnit);
            _YWorkingUnit = UnitFromIndex(yWorkingUnit);
        }

        /// <summary>
        /// Compares point by point in list order using CurvePoint's tolerance; curves with
        /// different counts are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Curve otherCurve = (Curve)obj;
            if (otherCurve.Count == this.Count)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (!this.SourcePoints[i].Equals(otherCurve.SourcePoints[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private void InitializeUnits(UnitConversionManager.UnitIndex xStorageUnit, UnitConversionManager.UnitIndex yStorageUnit)
        {
            _XWorkingUnit = _XStorageUnit = UnitFromIndex(xStorageUnit);
            _YWorkingUnit = _YStorageUnit = UnitFromIndex(yStorageUnit);
        }
        
        /// <summary>
        /// Pairs xVals[i] with yVals[i] and takes them as storage-unit values; arrays of unequal
        /// length throw ArgumentException before any point is added.
        /// </summary>
        public Curve(double[] xVals, double[] yVals, UnitConversionManager.UnitIndex xStorageUnit = UnitConversionManager.UnitIndex.None, 
                                                     UnitConversionManager.UnitIndex yStorateUnit = UnitConversionManager.UnitIndex.None) 
                                                     : this(xStorageUnit, yStorateUnit)
        {
            if (xVals.Length != yVals.Length)
            {
                throw new ArgumentException("Curve arrays have different lengths");
            }
            int stopIndex = xVals.Length;
            for (int i = 0; i < stopIndex; i++)
            {
                AddPoint(xVals[i], yVals[i]);
            }
        }

        private Unit UnitFromIndex(UnitConversionManager.UnitIndex unitIndex)
        {
            return UnitConversionManager.Current.UnitAt(unitIndex);
        }

        /// <summary>
        /// Writes the stored values, not working-unit values, as one "x, y" line per point.
        /// </summary>
        public string WriteOutCurve()
        {
            StringBuilder builder = new StringBuilder();
            foreach (var pnt in _Points)
            {
                builder.AppendLine(pnt.ToString());
            }
            return builder.ToString();
        }

        #region ICurve members

        public ICurvePoint this[int index]
        {
            // Returns a new converted point, so setting X or Y on it leaves the stored point
            // unchanged.
            get { return ConvertPointToWorkingUnit(_Points[index]); }
        }

        private CurvePoint ConvertPointToWorkingUnit(ICurvePoint point)
        {
            double convertedX = XWorkingUnit.ConvertFrom(point.X, XStorageUnit);
            double convertedY = YWorkingUnit.ConvertFrom(point.Y, YStorageUnit);
            return new CurvePoint(convertedX, convertedY);
        }

        /// <summary>
        /// Finds the segment holding xVal by comparing against stored X values, and assumes the
        /// points are sorted ascending by X. Outside the range it returns Pre or Post, with both
        /// indexes on the end point. It returns Equals, with both indexes on the matching point,
        /// when xVal lies within 0.0001 of a point. Otherwise it returns Bounded with the
        /// surrounding pair. Example: for X values 0, 10 and 20, xVal 5 gives Bounded (0,1), 10
        /// gives Equals (1,1) and 20 gives Equals (2,2). An empty curve throws on the first index
        /// access.
        /// </summary>
        public FindStatus FindBoundingIndex(double xVal, out int startIndex, out int stopIndex)
        {
            if (xVal < _Points[0].X)
            {
                startIndex = 0;
                stopIndex = 0;
                return FindStatus.Pre;
            }

            int lastIar = Count - 1;
            if (xVal > _Points[lastIar].X)
            {
                startIndex = lastIar;
                stopIndex = lastIar;
                return FindStatus.Post;
            }
                       
            // Each pass tests the left point for a match before testing whether xVal lies below
            // the right point, so a match on the right point is caught on the next pass.
            for (int i = 1; i < Count; i++)
            {
                startIndex = i - 1;
                stopIndex = i;

                if (Math.Abs(_Points[startIndex].X - xVal) <= _EPS)
                {
                    stopIndex = startIndex;
                    return FindStatus.Equals;
                }
                
                if (xVal < _Points[stopIndex].X)
                {
                    return FindStatus.Bounded;
                }
            }

            // The loop never tests the last point for a match, so that check happens here.
            if (Math.Abs(_Points[lastIar].X - xVal) <= _EPS)
            {
                startIndex = lastIar;
                stopIndex = lastIar;
                return FindStatus.Equals;
            }
            
            // Reached only when no step bounds xVal, which the checks above rule out for points
            // sorted by X.
            startIndex = -1;
            stopIndex = -1;
            return FindStatus.NotFound;
            
        }

        /// <summary>
        /// If the other curve's first point has the same X as this curve's last point, within
        /// tolerance, that first point is dropped so the joint appears only once. The other curve's
        /// stored points are then appended. The removal changes the passed curve itself, and this
        /// curve must hold at least one point.
        /// </summary>
        public void AppendCurve(ICurve curve)
        {
            ICurvePoint lastStartPnt = _Points[Count - 1];
            ICurvePoint firstCurvePnt = curve[0];

            if (lastStartPnt.AtSameX(firstCurvePnt))
            {
                curve.SourcePoints.RemoveAt(0);
            }

            _Points.AddRange(curve.SourcePoints);
        }

        public void AddPoint(double x, double y)
        {
            CurvePoint pnt = new CurvePoint(x, y);
            _Points.Add(pnt);
        }

        /// <summary>
        /// Adds the points as given, without any unit conversion.
        /// </summary>
        public void AddRange(IEnumerable<ICurvePoint> points)
        {
            _Points.AddRange(points);
        }

        /// <summary>
        /// Orders the points by their comparison; CurvePoint compares by X only.
        /// </summary>
        public void Sort()
        {
            _Points.Sort();
        }

        /// <summary>
        /// The live stored list, so any change made through it changes the curve.
        /// </summary>
        public IList<ICurvePoint> SourcePoints
        {
            get { return _Points; }
        }

        public int Count
        {
            get { return _Points.Count; }
        }
                
        #endregion

        /// <summary>
        /// Generic enumeration yields converted copies, while the non-generic enumeration below
        /// yields the stored points.
        /// </summary>
        public IEnumerator<ICurvePoint> GetEnumerator()
        {
            return new CurvePointEnumerator(this, _Points.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Points.GetEnumerator();
        }

        public Unit XWorkingUnit
        {
            get { return _XWorkingUnit; }
            set { _XWorkingUnit = value; }
        }

        public Unit XStorageUnit
        {
            get { return _XStorageUnit; }
        }

        public Unit YWorkingUnit
        {
            get { return _YWorkingUnit; }
            set { _YWorkingUnit = value; }
        }

        public Unit YStorageUnit
        {
            get { return _YStorageUnit; }
        }
    }
    
    /// <summary>
    /// Forwards movement to the wrapped list enumerator and converts each Current from the source
    /// curve's storage units to its working units, reading the units again on every access.
    /// </summary>
    public class CurvePointEnumerator : IEnumerator<ICurvePoint>
    {
        private IEnumerator<ICurvePoint> _SourceEnumerator;
        private Curve _SourceCurve;
                
        public CurvePointEnumerator(Curve sourceCurve, IEnumerator<ICurvePoint> sourcePointEnumerator)
        {
            _SourceCurve = sourceCurve;
            _SourceEnumerator = sourcePointEnumerator;
        }

        public ICurvePoint Current
        {
            get { return GetConvertedPoint(_SourceEnumerator.Current); }
        }

        private ICurvePoint GetConvertedPoint(ICurvePoint point)
        {
            double convertedX = _SourceCurve.XWorkingUnit.ConvertFrom(point.X, _SourceCurve.XStorageUnit);
            double convertedY = _SourceCurve.YWorkingUnit.ConvertFrom(point.Y, _SourceCurve.YStorageUnit);
            return new CurvePoint(convertedX, convertedY);
        }

        public void Dispose()
        {
            _SourceEnumerator.Dispose();
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return _SourceEnumerator.MoveNext();
        }

        public void Reset()
        {
            _SourceEnumerator.Reset();
        }
    }

    public class CurvePoint : ICurvePoint
    {
        private double _X, _Y;
        private readonly double EPS = .0001;

        public CurvePoint(double x, double y)
        {
            _X = x;
            _Y = y;
        }

        /// <summary>
        /// Equal only when both coordinates differ by less than 0.0001.
        /// </summary>
        public override bool Equals(object obj)
        {
            ICurvePoint otherPoint = (ICurvePoint)obj;
            return ValsAreEqual(this.X, otherPoint.X) && ValsAreEqual(this.Y, otherPoint.Y);
        }

        private bool ValsAreEqual(double val1, double val2)
        {
            return Math.Abs(val1 - val2) < EPS;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool PointIsToTheLeftOf(ICurvePoint pnt2)
        {
            return X < pnt2.X;
        }

        #region ICurvePoint Members

        public double X
        {
            get
            {
                return _X;
            }
            set
            {
                _X = value;
            }
        }

        public double Y
        {
            get
            {
                return _Y;
            }
            set
            {
                _Y = value;
            }
        }

        /// <summary>
        /// This tolerance is inclusive while Equals uses a strict one, so a difference exactly at
        /// the tolerance counts as the same X but does not make the points equal.
        /// </summary>
        public bool AtSameX(double x)
        {
            return Math.Abs(X - x) <= EPS;
        }

        public bool AtSameX(ICurvePoint pnt2)
        {
            return AtSameX(pnt2.X);
        }
        #endregion

        #region IComparable<ICurvePoint> Members

        /// <summary>
        /// Compares X only, so points with equal X sort as equal whatever their Y.
        /// </summary>
        public int CompareTo(ICurvePoint other)
        {
            return X.CompareTo(other.X);
        }

        #endregion

        #region Base Level overrides
        public override string ToString()
        {
            return string.Format("{0}, {1}",_X,_Y);
        }
        
        #endregion

    }
}
