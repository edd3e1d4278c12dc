/*
 * Holds the playback settings of a scenario animation and keeps the display labels in step with
 * them: setting TimePosition, IncrementPosition or DelayPosition recomputes TimeLabel,
 * IncrementLabel or DelayLabel. Assigning TimeSteps pauses playback and derives Duration and
 * TimeMaximumPosition from the array, which CreateTimeLabel then indexes. Only the increment,
 * delay position, play type and time increment go through Write and Read as XML attributes; time
 * steps, position and play state stay in memory.
 */
using System;
using System.Globalization;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Application
{
    public class ScenarioAnimationOptions : IStorageElement
    {
        #region Fields (15) 

        private int m_TimePosition;
        private int m_TimeMaximumPosition;
        /// <summary>
        /// Read falls back to these same starting values, 1 and 8, when the attributes are absent.
        /// </summary>
        private int m_IncrementPosition = 1;
        private int m_DelayPosition = 8;
        private int m_intTimeIncrement = -1;
        private double m_Duration;
        private bool m_Enabled;
        private string m_TimeLabel;
        private string m_IncrementLabel;
        private string m_DelayLabel;
        /// <summary>
        /// Values picked by DelayPosition; they shrink as the position grows, so position 0 gives
        /// 1000, the default position 8 gives 250 and position 12 (DelayMaximumPosition) gives 50.
        /// </summary>
        private int[] m_ListOfDelays = new Int32[] { 1000, 900, 800, 700, 600, 500, 400, 300, 250, 200, 150, 100, 50 };
        private double[] m_TimeSteps;
        private PlayState m_PlayingStatus = PlayState.Pause;
        private PlayType m_PlayingType;
        private ScenarioAnimationTimeStepElementManager m_managerScenarioAnimationTimes; 
        #endregion

        #region Constructor (1) 

        public ScenarioAnimationOptions()
        {
        }
        #endregion

        #region IStorageElement Members (4) 

        public int Id
        {
            get { return 1; }
        }

        public string Name
        {
            get { return "ScenarioAnimationOptions"; }
        }
        
        public int Version
        {
            // Read ignores aiVersion, so every stored version is read the same way.
            get { return 2; }
        }

        public bool LazyRead
        {
            get { return false; }
        }
        #endregion

        #region Public Methods (5) 

        public void PostRead()
        {
        }

        public void Write(IStorageWriteStream astream)
        {
            // Any stream that is not an XML stream makes this cast throw InvalidCastException.
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;

            xmlWriteStream.WriteAttribute("Increment", m_IncrementPosition);
            xmlWriteStream.WriteAttribute("Delay", m_DelayPosition);
            xmlWriteStream.WriteAttribute("PlayType", Enum.GetName(typeof(PlayType), m_PlayingType));
            xmlWriteStream.WriteAttribute("TimeIncrement", TimeIncrement);
        }
        
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;
            
            // IncrementPosition goes through its setter so IncrementLabel is rebuilt, while the
            // delay is written straight to the field and DelayLabel keeps its previous value until
            // DelayPosition is next set.
            IncrementPosition = xmlReadStream.ReadIntAttribute("Increment", 1);
            m_DelayPosition = xmlReadStream.ReadIntAttribute("Delay", 8);
            // A missing PlayType attribute falls back to Loop; a stored name that is not a
            // PlayType member makes Enum.Parse throw.
            m_PlayingType = (PlayType)Enum.Parse(typeof(PlayType), xmlReadStream.ReadStringAttribute("PlayType", Enum.GetName(typeof(PlayType), PlayType.Loop)));
            TimeIncrement = xmlReadStream.ReadIntAttribute("TimeIncrement", -1);
        }

        public void CreateTimeLabel(int timeStepIndex)
        {
            // With no steps, or an index outside 0..TimeSteps.Length-1, the label shows zero
            // seconds. For steps {0, 60.5, 120}, index 1 casts 60.5 down to 60 and formats those
            // 60 seconds.
            if (TimeSteps != null && (timeStepIndex > -1 && timeStepIndex < TimeSteps.Length))
                TimeLabel = StringLibrary.ConvertSecondsToHourMinuteSecondString((Int32)TimeSteps[timeStepIndex]);
            else
                TimeLabel = StringLibrary.ConvertSecondsToHourMinuteSecondString(0);
        }

        public ScenarioAnimationTimeStepElementManager ScenarioAnimationTimeStepManager
        {
            get
            {
                // Created on first access, so the getter never returns null; assigning null makes
                // the next read create a new manager.
                if (m_managerScenarioAnimationTimes == null)
                    m_managerScenarioAnimationTimes = new ScenarioAnimationTimeStepElementManager();
                return m_managerScenarioAnimationTimes;
            }
            set
            {
                m_managerScenarioAnimationTimes = value;
            }
        } 
        #endregion

        #region Public Properties (16) 

        public int TimePosition
        {
            get { return m_TimePosition; }
            set
            {
                m_TimePosition = value;
                // The label is refreshed on every assignment, even for an unchanged value or one
                // outside the step range.
                CreateTimeLabel(m_TimePosition);
            }
        }

        public string TimeLabel
        {
            get { return m_TimeLabel; }
            set
            {
                m_TimeLabel = value;                
            }
        }

        public int TimeMaximumPosition
        {
            get { return m_TimeMaximumPosition; }
            set { m_TimeMaximumPosition = value; }
        }

        public int IncrementPosition
        {
            get { return m_IncrementPosition; }
            set
            {
                m_IncrementPosition = value;                
                // The text entry receives the count and a suffix argument: "s" for counts above 1,
                // empty for 1 or less.
                if (IncrementPosition > 1)
                    IncrementLabel = Syrofen.Support.Support.TextManager.Current["hfa.ScenarioAnimationOptionsIncrementPositionScenarioFrame", IncrementPosition.ToString(CultureInfo.InvariantCulture), "s"];
                else
                    IncrementLabel = Syrofen.Support.Support.TextManager.Current["hfa.ScenarioAnimationOptionsIncrementPositionScenarioFrame", IncrementPosition.ToString(CultureInfo.InvariantCulture), ""];
            }
        }

        public string IncrementLabel
        {
            get { return m_IncrementLabel; }
            set { m_IncrementLabel = value; }
        }
        
        public int DelayPosition
        {
            get { return m_DelayPosition; }
            set
            {
                m_DelayPosition = value;
                // Valid positions are 0..DelayMaximumPosition; any other value throws
                // IndexOutOfRangeException after the field has already changed.
                DelayLabel = ListOfDelays[DelayPosition].ToString(CultureInfo.InvariantCulture);
            }
        }
        
        public string DelayLabel
        {
            get { return m_DelayLabel; }
            set { m_DelayLabel = value; }
        }

        public int DelayMaximumPosition
        {
            get { return ListOfDelays.Length - 1; }
        }

        public Double[] TimeSteps
        {
            get { return m_TimeSteps; }
            set
            {
                // Every assignment, null included, pauses playback.
                PlayingStatus = PlayState.Pause;
                m_TimeSteps = value;
                if (m_TimeSteps != null)
                {
                    // The last step becomes both the duration and the maximum position: {0, 60,
                    // 120} gives Duration 120 and TimeMaximumPosition 2. Assigning null leaves
                    // both at their earlier values.
                    Duration = TimeSteps[TimeSteps.Length - 1];
                    TimeMaximumPosition = TimeSteps.Length - 1;
                }
            }
        }
        
        public int Delay
        {
            get { return ListOfDelays[DelayPosition]; }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public PlayState PlayingStatus
        {
            get { return m_PlayingStatus; }
            set { m_PlayingStatus = value; }
        }
        
        public PlayType PlayingType
        {
            get { return m_PlayingType; }
            set { m_PlayingType = value; }
        }

        public int TimeIncrement
        {
            get { return m_intTimeIncrement; }
            set { m_intTimeIncrement = value; }
        }

        private Double Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        private int[] ListOfDelays
        {
            get { return m_ListOfDelays; }
        }
        
        #endregion
    }
}
