/*
 * Holds the values of one storm event as plain settable properties, each a direct pass-through to
 * its private backing field, with no validation, events or derived values. Times and Vals are two
 * separate lists, and nothing here ties their lengths together or keeps them ordered.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain.StormSewer;


namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    /// <summary>
    /// This class essentially mirrors the HMIStormSewerInterface.StormEventData COM object
    /// We are using this instead of that object because we can not instantiate, or otherwise manipulate,
    /// COM objects from the updaters at the DAO level.
    /// </summary>
    public class StormEventData
    {
        // constructor
        public StormEventData()
        {
        }

        // Fields
        private string _Label = string.Empty;
        private string _Notes = string.Empty;
        private bool _WasConstructed;
        private double _StormEventDuration;
        private double _StormEventDepth;
        /// <summary>
        /// _Source has no initializer, so Source returns null until a caller sets it, unlike Label
        /// and Notes.
        /// </summary>
        private string _Source;
        private double _Increment;
        private double _EndTime;
        private double _StartTime;
        private double _ReturnEvent;
        private StormEventDataTypeEnum _stormType;
        /// <summary>
        /// Both lists start empty, never null, so a caller can Add to Times or Vals straight away
        /// without assigning a list first.
        /// </summary>
        private List<double> _Times = new List<double>();
        private List<double> _Vals = new List<double>();
        private StormEventDepthTypeEnum _depthType;
        /// <summary>
        /// Like _ID, this stays 0 until it is set; nothing here reserves 0 or rejects it.
        /// </summary>
        private int _StormEventGroupID;
        private int _ID;

        #region Public Browsable Properties

        public bool WasConstructed
        {
            get { return _WasConstructed; }
            set { _WasConstructed = value; }
        }

        public double StormEventDuration
        {
            get { return _StormEventDuration; }
            set { _StormEventDuration = value; }
        }


        public double StormEventDepth
        {
            get { return _StormEventDepth; }
            set { _StormEventDepth = value; }
        }


        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }


        public double Increment
        {
            get { return _Increment; }
            set { _Increment = value; }
        }


        public double EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }


        public double StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }


        public double ReturnEvent
        {
            get { return _ReturnEvent; }
            set { _ReturnEvent = value; }
        }


        public StormEventDataTypeEnum StormDataType
        {
            get { return _stormType; }
            set { _stormType = value; }
        }


        public StormEventDepthTypeEnum StormDepthType
        {
            get { return _depthType; }
            set { _depthType = value; }
        }

        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }


        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }


        /// <summary>
        /// The getter returns the live list, so adding to it changes this object. The setter swaps
        /// in the caller's list reference as is, including null.
        /// </summary>
        public List<double> Times
        {
            get { return _Times; }
            set { _Times = value; }
        }

        public List<double> Vals
        {
            get { return _Vals; }
            set { _Vals = value; }
        }

        public int StormEventGroupID
        {
            get { return _StormEventGroupID; }
            set { _StormEventGroupID = value; }
        }

        #endregion
    }

}
