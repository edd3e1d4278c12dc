/*
 * Holds a Ttc curve and up to five Qqp curves, each keyed by a Tc value, and writes them into one
 * slice of a shared three-dimensional table. Curves are added by slot. ToArray puts the row count
 * in row 0, column 1, and the Ttc values down column 1. Each present curve gets its Tc in row 0
 * and its values below, and the per-column minimum and maximum are updated.
 */
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.Rational
{
    public class QqpTemplate : HHElementBase, IQqpTemplate
    {
        public QqpTemplate(int id)
            : base(DataType.FRMHYDQQPT, id, id)
        {
            Ttc = new TtcCurve();
            // There are seven slots, but AddQqpCurveAt accepts only indexes 1 to 5, and ToArray
            // reads slots 2 up to nCols.
            QqpCurves = new IQqpCurve[7];
        }

        public IQqpCurve AddQqpCurveAt(int index, double tc)
        {
            // Out-of-range slots return null. An occupied slot is returned as is, keeping its
            // first Tc and leaving the count unchanged.
            if (index < 1 || index > 5)
                return null;
            if (QqpCurves[index] == null)
            {
                QqpCurves[index] = new QqpCurve(tc);
                QqpCurveCount++;
            }
            return QqpCurves[index];
        }

        public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
        {
            // Row 0, column 1 holds the row count, and rows 1 to nRows take Ttc values in column
            // 1.
            Txy[TblCount, 0, 1] = nRows;
            for (int i = 1; i <= nRows; i++)
            {
                Txy[TblCount, i, 1] = Ttc[i - 1];
                for (int j = 2; j <= nCols; j++)
                {
                    if (QqpCurves[j] != null)
                    {
                        if (i == 1)
                            Txy[TblCount, 0, j] = QqpCurves[j].Tc;
                        Txy[TblCount, i, j] = QqpCurves[j][i - 1];
                        CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, i, j);
                        CheckMinMaxValues(Txy, TblCount, MinVal, MaxVal, i, j);
                    }
                }
            }
        }

        public ITtcCurve Ttc { get; private set; }

        public IQqpCurve[] QqpCurves { get; private set; }

        public int nRows { get { return Ttc.Count; } }

        public int nCols { get { return QqpCurveCount + 1; } }

        #region Privates

        /// <summary>
        /// MinVal and MaxVal are only widened, so their values from earlier tables carry over.
        /// </summary>
        private void CheckMinMaxValues(double[,,] Txy, int TblCount, double[] MinVal, double[] MaxVal, int R, int C)
        {
            if (Txy[TblCount, R, C] < MinVal[C])
                MinVal[C] = Txy[TblCount, R, C];
            if (Txy[TblCount, R, C] > MaxVal[C])
                MaxVal[C] = Txy[TblCount, R, C];
        }

        private int QqpCurveCount { get; set; }

        #endregion
    }
}
