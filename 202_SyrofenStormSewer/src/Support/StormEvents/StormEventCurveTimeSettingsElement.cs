using System;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormDerivedEngine.Support.StormEvents;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Settings for importing a storm curve: time range, return event, snow catch factor and
    /// optional Chicago equation values.
    /// </summary>
    public class StormEventCurveTimeSettingsElement : ICloneable 
    {
        private double    m_doubleReturnEvent;
        private double     m_doubleStartTime;
        private double     m_doubleIncrement;
        private double      m_doubleEndTime;
        private string          m_stringLabel = string.Empty;
        /// <summary>
        /// Defaults to 1, so imported depths are left unchanged unless a factor is set.
        /// </summary>
        private double         m_doubleSnowCatchFactor = 1d;

        #region Constructor(s)

        public StormEventCurveTimeSettingsElement()
        { }
         					
        #endregion

        #region Public Property(s)

        /// <summary>
        /// Stormevent name parameter.
        /// </summary>
        public string Label
        {
            get { return m_stringLabel; }
            set { m_stringLabel = value; }
        }

        /// <summary>
        /// Stormevent returnevent parameter.
        /// </summary>
        public double ReturnEvent
        {
            get { return m_doubleReturnEvent; }
            set { m_doubleReturnEvent = value; }
        }

        /// <summary>
        /// Stormevent starttime parameter.
        /// </summary>
        public double StartTime
        {
            get { return m_doubleStartTime; }
            set { m_doubleStartTime = value; }
        }

        /// <summary>
        /// Stormevent increment parameter.
        /// </summary>
        public double Increment
        {
            get { return m_doubleIncrement; }
            set { m_doubleIncrement = value; }
        }

        /// <summary>
        /// Stormevent endtime parameter.
        /// </summary>
        public double EndTime
        {
            get { return m_doubleEndTime; }
            set { m_doubleEndTime = value; }
        }

        /// <summary>
        /// Stormevent snowcatchfactor parameter.
        /// </summary>
        public double SnowCatchFactor
        {
            get { return m_doubleSnowCatchFactor; }
            set { m_doubleSnowCatchFactor = value; }
        }

        /// <summary>
        /// Determines whether or not the import stom event is chicago data
        /// </summary>
        public bool IsChicagoData
        { get; set; }

        /// <summary>
        /// Holds Chicago Coefficent A used in creating the equation
        /// </summary>
        public double CoefficientA
        { get; set; }

        /// <summary>
        /// Holds Chicago Constant B used in creating the equation
        /// </summary>
        public double ConstantB
        { get; set; }

        /// <summary>
        /// Holds Chicago Exponent C used in creating the equation
        /// </summary>
        public double ExponentC
        { get; set; }

        /// <summary>
        /// Holds Chicago Peaking Factor used in creating the equation
        /// </summary>
        public double PeakingFactor
        { get; set; }

        /// <summary>
        /// Converted data for chicago storm event.
        /// </summary>
        public ChicagoStormEventCurve ChicagoStormEvent
        { get; set; }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// IsChicagoData is copied with the other values. ChicagoStormEvent is copied
        /// by reference, so the clone and the source share one curve object.
        /// </summary>
        public virtual object Clone()
        {
            StormEventCurveTimeSettingsElement clone = new StormEventCurveTimeSettingsElement();

            clone.Label = Label;
            clone.ReturnEvent = ReturnEvent;
            clone.StartTime = StartTime;
            clone.Increment = Increment;
            clone.EndTime       = EndTime;
            clone.SnowCatchFactor = SnowCatchFactor;
            clone.IsChicagoData = IsChicagoData;
            clone.CoefficientA = CoefficientA;
            clone.ConstantB = ConstantB;
            clone.ExponentC = ExponentC;
            clone.PeakingFactor = PeakingFactor;
            clone.ChicagoStormEvent = ChicagoStormEvent;

            return clone;
        }

        #endregion
    }

}
