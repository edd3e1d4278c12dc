/*
 * Adds an integer storm event depth type to the curve time settings. Its Clone override returns an
 * instance of this class, copying the label, return event, depth type, start time, increment, end
 * time and snow catch factor.
 */
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventDepthCurveTimeSettingsElement : StormEventCurveTimeSettingsElement 
    {
        /// <summary>
        /// Starts at 0 until set.
        /// </summary>
        int m_intStormEventDepthType;
        #region Constructor(s)

        public StormEventDepthCurveTimeSettingsElement()
        { }
         					
        #endregion

        #region Public Property(s)


        /// <summary>
        /// StormEvent Depth type setting.
        /// </summary>
        public int StormEventDepthType
        {
            get { return m_intStormEventDepthType; }
            set { m_intStormEventDepthType = value; }
        }


        public override object Clone()
        {
            StormEventDepthCurveTimeSettingsElement clone = new StormEventDepthCurveTimeSettingsElement();

            clone.Label = Label;
            clone.ReturnEvent = ReturnEvent;
            clone.StormEventDepthType = StormEventDepthType;
            clone.StartTime = StartTime;
            clone.Increment = Increment;
            clone.EndTime = EndTime;
            clone.SnowCatchFactor = SnowCatchFactor;

            return clone;
        }


        #endregion
    }
}
