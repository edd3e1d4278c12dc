/*
 * Holds one pump station's values for a single physical alternative: the alternative ID, pump
 * elevation, ground elevation (left at 0 when the data set does not support that field), suction
 * element ID and the pumps read for it.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpStationPhysicalAlternativeData
    {
        private int _AltID;
        private double _Elevation;
        private double _GroundElevation;
        private object _SuctionElementID;

        // list of pumps
        private List<PumpData> _Pumps = new List<PumpData>();

        #region properties

        public int AltID
        {
            get { return _AltID; }
            set { _AltID = value; }
        }

        public double Elevation
        {
            get { return _Elevation; }
            set { _Elevation = value; }
        }

        public double GroundElevation
        {
            get { return _GroundElevation; }
            set { _GroundElevation = value; }
        }

        public object SuctionID
        {
            get { return _SuctionElementID; }
            set { _SuctionElementID = value; }
        }

        public void AddPump(PumpData data)
        {
            // The getter adds either one placeholder pump or one pump per collection row, in row
            // order.
            _Pumps.Add(data);
        }

        public List<PumpData> Pumps
        {
            // Returns the stored list itself, not a copy.
            get { return _Pumps; }
        }
        #endregion  
    }
}
