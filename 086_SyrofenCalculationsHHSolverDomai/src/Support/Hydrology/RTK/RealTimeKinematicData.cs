/*
 * Holds three groups of R, T and K parameters, named RapidInflow, ModInfiltration and
 * SlowInfiltration, all set once in the constructor. Each letter is exposed as a new three-element
 * array in that group order. Validate clears earlier notifications, requires at least one T value
 * that is nonzero within 1e-08, and records an error notification otherwise. It returns true only
 * when no notification was recorded.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.RTK
{
    public class RealTimeKinematicData : HHElementBase, IRealTimeKinematicData
    {
        /// <summary>
        /// Absolute tolerance below which a T value counts as zero.
        /// </summary>
        private const double ZERO_TOLERANCE = 1e-08;

        #region Constructors

        public RealTimeKinematicData(int id,
                                     double rapidInflowR, double rapidInflowT, double rapidInflowK,
                                     double modInfiltrationR, double modInfiltrationT, double modInfiltrationK,
                                     double slowInfiltrationR, double slowInfiltrationT, double slowInfiltrationK)
            : base(id)
        {
            UserNotifications = new List<IUserNotification>();

            RapidInflowR = rapidInflowR;
            RapidInflowT = rapidInflowT;
            RapidInflowK = rapidInflowK;
            ModInfiltrationR = modInfiltrationR;
            ModInfiltrationT = modInfiltrationT;
            ModInfiltrationK = modInfiltrationK;
            SlowInfiltrationR = slowInfiltrationR;
            SlowInfiltrationT = slowInfiltrationT;
            SlowInfiltrationK = slowInfiltrationK;
        }

        #endregion

        /// <summary>
        /// Returns the first T value that is beyond the tolerance from zero, scanning in group
        /// order. If all three are zero, it returns the last one checked, which is also zero, so
        /// callers must test the result again. For example, T = {0, 0.5, 2} gives 0.5.
        /// </summary>
        public double GetFirstNonZeroT()
        {
            double[] T = GetParamT();
            double firstNonZeroValueOfT = T[0];
            if (MathLibrary.EqualsWithinAbsoluteTolerance(firstNonZeroValueOfT, 0.0, ZERO_TOLERANCE))
            {
                for (int j = 1; j < T.Length; j++)
                {
                    firstNonZeroValueOfT = T[j];
                    if (!MathLibrary.EqualsWithinAbsoluteTolerance(firstNonZeroValueOfT, 0.0, ZERO_TOLERANCE))
                    {
                        break;
                    }
                }
            }
            return firstNonZeroValueOfT;
        }

        public double[] GetR()
        {
            return GetParamR();
        }

        public double[] GetT()
        {
            return GetParamT();
        }

        public double[] GetK()
        {
            return GetParamK();
        }

        public bool Validate(int scenarioID)
        {
            // Clearing first stops notifications from an earlier call from making this result
            // false.
            UserNotifications.Clear();

            double[] R = GetR();
            double[] T = GetT();
            double[] K = GetK();
            double firstNonZeroT = GetFirstNonZeroT();
            // An all-zero T set is the only condition checked. The notification carries this
            // element's ID and the given scenario ID.
            if (MathLibrary.EqualsWithinAbsoluteTolerance(firstNonZeroT, 0.0, ZERO_TOLERANCE))
            {
                IUserNotification notif = new CalculationUserNotification((int)CalcAlertID.InsufficientRTKData, NotificationLevel.Error, "InsufficientRTKData", "HydrologyValidationSource", ID, string.Empty, scenarioID);
                UserNotifications.Add(notif);
            }
            return UserNotifications.Count == 0;
        }


        /// <summary>
        /// Created in the constructor and refilled by each Validate call, so it is meaningful only
        /// after validating.
        /// </summary>
        public IList<IUserNotification> UserNotifications { get; private set; }

        /// <summary>
        /// Each call builds a new array, so callers may change the result without affecting the
        /// stored parameters.
        /// </summary>
        private double[] GetParamR()
        {
            double[] R = new double[3];
            R[0] = RapidInflowR;
            R[1] = ModInfiltrationR;
            R[2] = SlowInfiltrationR;
            return R;
        }

        private double[] GetParamT()
        {
            double[] T = new double[3];
            T[0] = RapidInflowT;
            T[1] = ModInfiltrationT;
            T[2] = SlowInfiltrationT;
            return T;
        }

        private double[] GetParamK()
        {
            double[] K = new double[3];
            K[0] = RapidInflowK;
            K[1] = ModInfiltrationK;
            K[2] = SlowInfiltrationK;
            return K;
        }

        private double RapidInflowR { get; set; }
        private double ModInfiltrationR { get; set; }
        private double SlowInfiltrationR { get; set; }            
        private double RapidInflowT { get; set; }
        private double ModInfiltrationT { get; set; }
        private double SlowInfiltrationT { get; set; }        
        private double RapidInflowK { get; set; }
        private double ModInfiltrationK { get; set; }
        private double SlowInfiltrationK { get; set; }
    }
}
