/*
 * Holds the settings for a combined pump curve. Four flags choose which curves are shown: head,
 * efficiency, WtW efficiency and system head. The other settings are a maximum flow, a
 * representative pump ID, and arrays of checked combinations and selected time steps. Each
 * property is a plain get/set over its own field, with no validation and no change notification,
 * so any code that reads these values must check them itself.
 */
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
    public class CombinationPumpCurveElement : GeneralCurveElementBase
    {
        private bool m_showHeadCurve;
        private bool m_showEfficiencyCurve;
        private bool m_showWtWEfficiencyCurve;
        private bool m_showSystemHeadCurve;
        private double m_maximumFlow;
        private int m_representativePumpID;
        /// <summary>
        /// Both arrays are stored and returned as the same instance the caller passed, so changing
        /// that array later also changes this element's state.
        /// </summary>
        private int[] m_checkedCombinations;
        private int[] m_selectedTimeSteps;

        /// <summary>
        /// Every flag starts false, MaximumFlow starts at 0, the pump ID starts at 0, and both
        /// arrays start null, because these are the language defaults.
        /// </summary>
        public CombinationPumpCurveElement()
            : base()
        {
        }

        #region Properties

        public bool ShowHeadCurve
        {
            get { return m_showHeadCurve; }
            set { m_showHeadCurve = value; }
        }

        public bool ShowEfficiencyCurve
        {
            get { return m_showEfficiencyCurve; }
            set { m_showEfficiencyCurve = value; }
        }

        public bool ShowWtWEfficiencyCurve
        {
            get { return m_showWtWEfficiencyCurve; }
            set { m_showWtWEfficiencyCurve = value; }
        }

        public bool ShowSystemHeadCurve
        {
            get { return m_showSystemHeadCurve; }
            set { m_showSystemHeadCurve = value; }
        }

        public double MaximumFlow
        {
            get { return m_maximumFlow; }
            set { m_maximumFlow = value; }
        }

        public int RepresentativePumpID
        {
            get { return m_representativePumpID; }
            set { m_representativePumpID = value; }
        }

        public int[] CheckedCombinations
        {
            get { return m_checkedCombinations; }
            set { m_checkedCombinations = value; }
        }

        public int[] SelectedTimeSteps
        {
            get { return m_selectedTimeSteps; }
            set { m_selectedTimeSteps = value; }
        }

        #endregion

    }
}
