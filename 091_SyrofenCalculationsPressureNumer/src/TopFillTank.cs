/*
 * Describes one tank fed through an inlet pipe: flags for top filling and throttling, an invert
 * level, throttling valve settings, and the pipes found connected to it. The inlet pipe is fixed
 * at construction. The flags and invert level are set one at a time, while the throttling values
 * are set together through SetThrottlingData. The last two properties read ConnectedPipes, so that
 * list must be filled before their answers mean anything.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public class TopFillTank
    {
		private int m_inletPipe;

        private bool m_isTopFill;
        private bool m_isThrottling;
        private double m_invertLevel;

        private double m_fullyOpenDischargeCoefficient;
        private double m_startsToCloseLevel;
        private double m_fullyClosedLevel;
        private double m_initialLevel;
        private int m_valveType;
        private object m_valveCharacteristicsCurveID;
        /// <summary>
        /// Created on first access through ConnectedPipes; callers add pipe IDs to the returned
        /// list directly.
        /// </summary>
        private List<int> m_connectedPipes;

        public TopFillTank(int inletPipe)
        {
            m_inletPipe = inletPipe;
        }

        public int InletPipe
        {
            get { return m_inletPipe; }
        }

        public bool IsTopFill
        {
            get { return m_isTopFill; }
            set { m_isTopFill = value; }
        }

        public bool IsThrottling
        {
            get { return m_isThrottling; }
            set { m_isThrottling = value; }
        }

        public double InvertLevel
        {
            get { return m_invertLevel; }
            set { m_invertLevel = value; }
        }

        /// <summary>
        /// Sets every throttling value in one call. Until it runs, they read as zero or null.
        /// </summary>
        public void SetThrottlingData(double fullyOpenDischargeCoefficient,
            double startsToCloseLevel, double fullyClosedLevel, double initialLevel,
            int valveType, object valveCharacteristicsCurveID)
        {
            m_fullyOpenDischargeCoefficient = fullyOpenDischargeCoefficient;
            m_startsToCloseLevel = startsToCloseLevel;
            m_fullyClosedLevel = fullyClosedLevel;
            m_initialLevel = initialLevel;
            m_valveType = valveType;
            m_valveCharacteristicsCurveID = valveCharacteristicsCurveID;
        }

        public double FullyOpenDischargeCoefficient
        {
            get { return m_fullyOpenDischargeCoefficient; }
        }

        public double StartsToCloseLevel
        {
            get { return m_startsToCloseLevel; }
        }

        public double FullyClosedLevel
        {
            get { return m_fullyClosedLevel; }
        }

        public double InitialLevel
        {
            get { return m_initialLevel; }
        }

        public int ValveType
        {
            get { return m_valveType; }
        }

        public object ValveCharacteristicsCurveID
        {
            get { return m_valveCharacteristicsCurveID; }
        }

        public List<int> ConnectedPipes
        {
            get
            {
                // Because the list is created lazily, this property never returns null and each
                // call returns the same list.
                if (m_connectedPipes == null)
                    m_connectedPipes = new List<int>();
                return m_connectedPipes;
            }
        }

        public bool SufficientNumberOfPipesConnected
        {
            // Needs at least two connected pipes, so an empty or one-pipe list gives false.
            get { return (ConnectedPipes.Count >= 2); }
        }

        public bool IsInletPipeConnectedToTank
        {
            // False while ConnectedPipes is still empty.
            get { return ConnectedPipes.Contains(InletPipe); }
        }
    }
}
