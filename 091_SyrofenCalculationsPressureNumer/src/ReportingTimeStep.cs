/*
 * Pairs a hydraulic step with a report step and a report type, and supplies a non-generic comparer
 * that orders such pairs by hydraulic step alone. All three values are fixed at construction and
 * have no setters.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class ReportingTimeStep
    {
        private int m_reportType;
        private int m_hydraulicStep;
        private int m_reportStep;

        public ReportingTimeStep(int reportType, int hydraulicStep, int reportStep)
        {
            m_reportType = reportType;
            m_hydraulicStep = hydraulicStep;
            m_reportStep = reportStep;
        }

        public int HydraulicStep 
        {
            get { return m_hydraulicStep; }
        } 

        public int ReportStep 
        {
            get { return m_reportStep; }
        }

        public int ReportType 
        {
            get { return m_reportType; }
        }
    }

    public class ReportingTimeStepComparer : System.Collections.IComparer
    {
        public ReportingTimeStepComparer()
        {
        }

        /// <summary>
        /// Orders ascending by HydraulicStep: 5 against 3 gives 1, and 3 against 5 gives -1. Equal
        /// hydraulic steps give 0 whatever the report step or type, so an unstable sort such as
        /// Array.Sort leaves their relative order unspecified. Arguments of any other type fail the
        /// cast with InvalidCastException.
        /// </summary>
        public virtual int Compare(object x, object y)
        {
            ReportingTimeStep reportHydraulicStep1 = null;
            ReportingTimeStep reportHydraulicStep2 = null;
            reportHydraulicStep1 = null;
            reportHydraulicStep2 = null;
            reportHydraulicStep1 = (ReportingTimeStep) x;
            reportHydraulicStep2 = (ReportingTimeStep) y;
            if (reportHydraulicStep1.HydraulicStep > reportHydraulicStep2.HydraulicStep)
            {
                return 1;
            }
            else if (reportHydraulicStep2.HydraulicStep > reportHydraulicStep1.HydraulicStep)
            {
                return -1;
            }
            else
            {
                return 0;
            }

        }
    }
}
