/*
 * Holds one pump's settings for one physical alternative of a pump station. These are its position
 * in the station's pump collection, its on and off elevations, its initial status and its pump
 * definition ID. PumpStationDataGetter fills each instance and adds it to a
 * PumpStationPhysicalAlternativeData.
 */
using System;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpData
    {
        private int _Index;
        private double _OnElevation;
        private double _OffElevation;
        private PumpInitialSettingEnum _InitialStatus;
        private object _PumpDefinitionID;

        #region properties
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        public double OnElevation
        {
            get { return _OnElevation; }
            set { _OnElevation = value; }
        }

        public double OffElevation
        {
            get { return _OffElevation; }
            set { _OffElevation = value; }
        }

        public object PumpDefinitionID
        {
            get { return _PumpDefinitionID; }
            set { _PumpDefinitionID = value; }
        }

        public PumpInitialSettingEnum InitialStatus
        {
            get { return _InitialStatus; }
            set { _InitialStatus = value; }
        }

        /// <summary>
        /// True only when a definition ID was read; the placeholder pump built for a zero-count
        /// station never sets one, so it keeps null and returns false.
        /// </summary>
        public bool HasValidPumpDefinitionID()
        {
            return _PumpDefinitionID != null;
        }
        #endregion
    }
}
