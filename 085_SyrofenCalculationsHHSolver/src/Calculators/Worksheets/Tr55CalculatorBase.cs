/*
 * Gives TR-55 worksheet calculators a shared helper that maps an SCS rainfall type to a
 * distribution key and display name and gathers the storms marked for use into parallel frequency
 * and depth arrays.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;

namespace Syrofen.Calculations.HHSolver.Calculators.Worksheets
{
    public abstract class Tr55CalculatorBase : HHCalculatorBase
    {
        public Tr55CalculatorBase()
        { }

        /// <summary>
        /// Unknown rainfall types give an empty key and an empty name. A storm is kept only when
        /// Use is set, its frequency text is non-empty and its depth is above 1e-7. The arrays are
        /// filled from index 1, so slot 0 stays null or 0 and each array is one longer than
        /// TR55nStorms; if no storm is kept, both arrays are empty. Three storms with the second
        /// unused give a count of 2, arrays of length 3, and entries at indices 1 and 2.
        /// </summary>
        protected void GetTR55storms(SCSRainfallType TR55distrType,
                                     ITr55StormCollection TR55Storms,
                                     out int TR55nStorms,
                                     out string[] TR55freq,
                                     out double[] TR55depth,
                                     out string TR55distrFile,
                                     out string TR55distrName)
        {
            string ctStorm = null;
            double dblTemp = 0;
            double TR55tol = 0;

            TR55distrFile = string.Empty;

            switch (TR55distrType)
            {
                case SCSRainfallType.TypeI:
                    TR55distrFile = "TYPEI";
                    TR55distrName = "TYPE I";
                    break;
                case SCSRainfallType.TypeIA:
                    TR55distrFile = "TYPEIA";
                    TR55distrName = "TYPE IA";
                    break;
                case SCSRainfallType.TypeII:
                    TR55distrFile = "TYPEII";
                    TR55distrName = "TYPE II";
                    break;
                case SCSRainfallType.TypeIII:
                    TR55distrFile = "TYPEIII";
                    TR55distrName = "TYPE III";
                    break;
                case SCSRainfallType.DMTypeII:
                    TR55distrFile = "TYPEDM2";
                    TR55distrName = "DM2";
                    break;
                case SCSRainfallType.DMTypeIII:
                    TR55distrFile = "TYPEDM3";
                    TR55distrName = "DM3";
                    break;
                default:
                    TR55distrName = string.Empty;
                    break;
            }

            TR55distrFile = TR55distrFile.TrimX();

            TR55tol = 0.0000001;
            TR55nStorms = 0;

            TR55freq = new string[TR55nStorms];
            TR55depth = new double[TR55nStorms];

            for (int j = 0; j < TR55Storms.Count; j++)
            {
                bool bTemp = TR55Storms[j].Use;
                ctStorm = TR55Storms[j].Frequency.ToString();
                dblTemp = TR55Storms[j].Depth;
                if (bTemp && !string.IsNullOrEmpty(ctStorm) && dblTemp > TR55tol)
                {
                    TR55nStorms = TR55nStorms + 1;

                    Array.Resize<string>(ref TR55freq, TR55nStorms + 1);
                    Array.Resize<double>(ref TR55depth, TR55nStorms + 1);
                    TR55freq[TR55nStorms] = ctStorm;
                    TR55depth[TR55nStorms] = dblTemp;
                }
            }
        }

    }
}
