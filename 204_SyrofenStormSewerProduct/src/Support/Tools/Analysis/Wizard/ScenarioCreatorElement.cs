/*
 * Holds one row of scenario settings: a return period, a depth and a duration, each index value, a
 * fixed time curve starting duration, profile library and profile text, a parent identifier, and a
 * climate change value with its on/off flag. Text identifiers start as the empty-GUID string and
 * indices start at -1. The ClimateChange setter keeps AddClimateChange in step when the value
 * moves to or from zero. Clone builds a new row by assigning properties through the same setters.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    public class ScenarioCreatorElement  :   ICloneable
    {
        #region Private Fields
        private string _profileLibrary;
        private string _profile;
        private double m_climateChange;
        #endregion

        /// <summary>
        /// Sets the defaults that every new row starts with, including those made by
        /// ScenarioCreatorElementManager.NewElement. Text identifiers get the empty-GUID string
        /// rather than null, FixedTimeCurveDuration gets NaN rather than zero, and both indices get
        /// -1.
        /// </summary>
        public ScenarioCreatorElement()
        {
            _profileLibrary                 = Guid.Empty.ToString();
            _profile                        = Guid.Empty.ToString();
            Parent                          = Guid.Empty.ToString();

            FixedTimeCurveDuration          = Double.NaN;

            ReturnPeriodIndex               = -1;
            DurationIndex                   = -1;

            ClimateChangeAlternativeIDs = new HmIDCollection();
        }

        #region ICloneable Members

        public object Clone()
        {
            // Object initializers run in the order written, so ClimateChange is applied after
            // AddClimateChange. If the copied value is positive and the copied flag is false, the
            // setter sees a change from 0 on a fresh row and turns the flag on in the clone.
            return new ScenarioCreatorElement()
                       {
                           ReturnPeriod     = this.ReturnPeriod,
                           ReturnPeriodIndex= this.ReturnPeriodIndex,
                           Depth            = this.Depth,
                           Duration         = this.Duration, 
                           FixedTimeCurveDuration   = this.FixedTimeCurveDuration,
                           ProfileLibrary   = this.ProfileLibrary,
                           Profile          = this.Profile,
                           ProfileID        = this.ProfileID,
                           Parent           = this.Parent,
                           AddClimateChange = this.AddClimateChange,
                           ClimateChange    = this.ClimateChange,
                           ManuallyAdded    = this.ManuallyAdded
                       };
        }

        #endregion

        #region Properties
        public double ReturnPeriod { get; set; }
        public int ReturnPeriodIndex { get; set; }

        public double Depth { get; set; }

        public double Duration { get; set; }
        public int DurationIndex{ get; set; }

        public double FixedTimeCurveDuration{ get; set;} //points to the user defined fixed time curve start duration (Index not needed)

        public string ProfileLibrary
        {
            get
            {
                return _profileLibrary;
            }
            // Null becomes the empty-GUID string so the getter never returns null. An empty string
            // is stored as given.
            set
            {
                _profileLibrary = value;

                if ( _profileLibrary == null )
                {
                    _profileLibrary = Guid.Empty.ToString();
                }
            }
        }

        public string Profile
        {
            get
            {
                return _profile;
            }
            // Same null handling as ProfileLibrary: null becomes the empty-GUID string and an
            // empty string is kept.
            set
            {
                _profile = value;

                if ( _profile == null )
                {
                    _profile = Guid.Empty.ToString();
                }
            }
        }

        public int ProfileID { get; set; }

        public string Parent { get; set; }

        public bool                     AddClimateChange     { get; set; }

        public double ClimateChange
        {
            get { return m_climateChange; }
            // The flag changes only on a move between zero and a positive value. For example, 0 to
            // 15 sets AddClimateChange, 15 to 20 leaves it alone, and 20 to 0 clears it. Negative
            // values match neither test and leave the flag as it is.
            set
            {
                //tried to enter a number, which means that the user wants
                //to add the CC so set the rest of the properties accordingly
                if (value > 0 && m_climateChange == 0 && !AddClimateChange)
                {
                    AddClimateChange = true;
                }

                //If the user erases the number, erase the rest of the properties too.
                if ( m_climateChange > 0 && value == 0 && AddClimateChange )
                {
                    AddClimateChange = false;
                }

                m_climateChange = value;
            }
        }

        public HmIDCollection ClimateChangeAlternativeIDs { get; private set; }
        public bool ManuallyAdded { get; set; }
        #endregion
    }
}
