/*
 * Holds one pattern's identifier, label, start values, daily and monthly multiplier arrays, a
 * curve list and a pattern type as plain settable fields, with no checks and no derived values.
 * Nothing in this class reads these values, so whoever fills it decides what they mean and keeps
 * them consistent.
 */
using System.Collections;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Summary description for GVFPattern.
    /// </summary>
    public class GVFPattern 
    {
        #region Private Members...

        private int    m_HmiID;
        private string m_Label;
        private double m_StartTime;
        private double m_StartMultiplier;
        private int    m_StartDate;
        private double[] m_DailyPatternMultiplier;
        private double[] m_MonthlyPatternMultiplier;
        private ArrayList m_PatternCurve;
        private PatternType m_PatternType;
        
        #endregion

        /// <summary>
        /// Leaves every field at its default: numbers are 0, and the label, both multiplier arrays
        /// and the curve are null until their setters are called.
        /// </summary>
        public GVFPattern(){}

        #region Public Members...

        public int HmiID
        {
            get{ return m_HmiID;}

            set{ m_HmiID = value; }
        }

        public string Label
        {
            get{ return m_Label;}

            set{ m_Label = value;}
        }

        public double StartMultiplier
        {
            get { return m_StartMultiplier; }
            
            set { m_StartMultiplier = value; }
        }

        public double StartTime
        {
            get {return m_StartTime; }
            
            set {m_StartTime = value; }
        }

        public int StartDate
        {
            get { return m_StartDate; }
            
            set { m_StartDate = value; }
        }
        
        /// <summary>
        /// The getter returns the stored array itself, so changing its elements changes this
        /// pattern; the setter keeps the caller's array without checking its length.
        /// </summary>
        public double[] DailyPatternMultiplier
        {
            get { return m_DailyPatternMultiplier; }
            
            set { m_DailyPatternMultiplier = value; }
        }

        public double[] MonthlyPatternMultiplier
        {
            get { return m_MonthlyPatternMultiplier; }
            
            set { m_MonthlyPatternMultiplier = value; }
        }

        public PatternType PatternType
        {
            get { return m_PatternType; }
            
            set { m_PatternType = value; }
        }

        /// <summary>
        /// Untyped list whose elements are not checked here, so readers must cast them to whatever
        /// type the filler put in.
        /// </summary>
        public ArrayList PatternCurve
        {
            get{ return m_PatternCurve;}
            
            set{m_PatternCurve = value;}
        }
        
        #endregion
    }
}
