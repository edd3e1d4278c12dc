/*
 * Extends the depth curve time settings with five values for importing a storm event from a
 * dictionary: the depth and duration, a new depth and a new duration, and a new start time. All
 * five are plain doubles that start at 0 and are read and written only through their properties.
 * The depth type, times, label and snow catch factor come from the base classes.
 */
using Syrofen.Support.Support;


namespace Syrofen.StormSewer.Support.StormEvents
{
    public class StormEventDictionaryImportSettingsElement : StormEventDepthCurveTimeSettingsElement
    {
        #region private member(s)

        private double  m_doubleDepth;
        private double  m_doubleNewDepth;
        private double  m_doubleDuration;
        private double  m_doubleNewDuration;
        private double  m_doubleNewStartTime;

        #endregion

        #region Constructor(s)

        public StormEventDictionaryImportSettingsElement()
        { }
         					
        #endregion

        #region Public Property(s)

        public double Depth
        {
            get { return m_doubleDepth; }
            set { m_doubleDepth = value; }
        }

        public double NewDepth
        {
            get { return m_doubleNewDepth; }
            set { m_doubleNewDepth = value; }
        }

        public double Duration
        {
            get { return m_doubleDuration; }
            set { m_doubleDuration = value; }
        }

        public double NewDuration
        {
            get { return m_doubleNewDuration; }
            set { m_doubleNewDuration = value; }
        }

        public double NewStartTime
        {
            get { return m_doubleNewStartTime; }
            set { m_doubleNewStartTime = value; }
        }
        #endregion
    }
}
