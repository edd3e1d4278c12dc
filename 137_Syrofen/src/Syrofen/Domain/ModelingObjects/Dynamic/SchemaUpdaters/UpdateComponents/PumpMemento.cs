/*
 * Holds one pump while a pump station is split into individual pumps. PumpMemento carries the
 * pump's label, geometry, links and domain ID, and keys its values by alternative ID.
 * PumpAlternativeData is the value stored for each physical alternative. A builder fills both
 * maps, and a setter later reads the supported alternative IDs and the value for each. ID stays
 * zero until it is assigned from outside.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpMemento
    {
        #region Const

        /// <summary>
        /// Marker for no link; it is the initial value of both the incoming link ID and the
        /// downstream ID.
        /// </summary>
        public const Int32 NONLINK = -1;

        #endregion

        #region Private Properties

        private int _IncomingLinkID = NONLINK;
        /// <summary>
        /// Typed as object, so it starts as a boxed NONLINK and can hold an ID of any type assigned
        /// later.
        /// </summary>
        private Object _DownstreamID = NONLINK;
        private String _Label;
        private Int32 _ID;
        private GeometryPoint _Geometry;
        /// <summary>
        /// One entry per physical alternative the pump has data for; a pump missing from an
        /// alternative has no key here.
        /// </summary>
        private Dictionary<int, PumpAlternativeData> _AltIDToPumpData = new Dictionary<int, PumpAlternativeData>();
        /// <summary>
        /// Active flag per active topology alternative ID.
        /// </summary>
        private Dictionary<int, bool> _ActiveTopologyIDToIsActiveMap = new Dictionary<int, bool>();
        private List<int> _AdditionalIncomingLinks = new List<int>();
        #endregion

        #region Public Properties

        public String Label
        {
            get 
            { 
                return _Label; 
            }
            set
            { 
                _Label = value; 
            }
        }

        /// <summary>
        /// The domain element ID. PumpDataSetter sets it when it adds the element, and every later
        /// field write is keyed by it.
        /// </summary>
        public int ID
        {
            get
            {
                return _ID;
            }
            set 
            { 
                _ID = value;
            }
        }

        public GeometryPoint Geometry
        {
            get 
            { 
                return _Geometry; 
            }
            set 
            { 
                _Geometry = value; 
            }
        }

        public object DownstreamID
        {
            get 
            { 
                return _DownstreamID; 
            }
            set 
            { 
                _DownstreamID = value; 
            }
        }

        public int InomingLinkID
        {
            get 
            { 
                return _IncomingLinkID; 
            }
            set 
            { 
                _IncomingLinkID = value; 
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Uses Dictionary.Add, so a second entry for the same altID throws ArgumentException.
        /// </summary>
        public void AddAlternativeData(int altID, PumpAlternativeData pump)
        {
            _AltIDToPumpData.Add(altID, pump);
        }

        public void AddActiveAlternativeData(int altID, bool isActive)
        {
            _ActiveTopologyIDToIsActiveMap.Add(altID, isActive);
        }

        /// <summary>
        /// Returns a new list built from the keys, so callers can change it without affecting the
        /// memento.
        /// </summary>
        public List<int> GetSupportedPhysicalAlternativeIds()
        {
            List<int> ret = new List<int>(_AltIDToPumpData.Keys);
            return ret;
        }

        public List<int> GetSupportedActiveAlternativeIds()
        {
            List<int> ret = new List<int>(_ActiveTopologyIDToIsActiveMap.Keys);
            return ret;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an alternative with no data; the supported IDs list
        /// gives the valid keys.
        /// </summary>
        public PumpAlternativeData GetPumpAltData(int altID)
        {
            return _AltIDToPumpData[altID];
        }

        public bool GetIsActive(int altID)
        {
            return _ActiveTopologyIDToIsActiveMap[altID];
        }

        /// <summary>
        /// Returns the live list, so callers add to it directly.
        /// </summary>
        public List<int> AdditionalIncomingLinks
        {
            get
            {
                return _AdditionalIncomingLinks;
            }
        }
        #endregion
    }

    /// <summary>
    /// Values for one pump in one physical alternative. The builder repeats station-wide values
    /// such as elevation, ground elevation and suction ID in each pump's copy.
    /// </summary>
    public class PumpAlternativeData
    {
        #region Private Properties

        /// <summary>
        /// Typed as object and written to the definition field as is.
        /// </summary>
        private Object _PumpDefinitionID;
        private Double _GroundElevation;
        private Double _Elevation;
        private Double _OnElevation;
        private Double _OffElevation;
        private global::PumpInitialSettingEnum _InitialStatus;
        private Object _SuctionElementID;
        private Int32 _AltID;

        #endregion

        #region Public Properties

        public int AltID
        {
            get 
            { 
                return _AltID; 
            }
            set 
            { 
                _AltID = value; 
            }
        }

        public object PumpDefinitionID
        {
            get 
            { 
                return _PumpDefinitionID; 
            }
            set 
            { 
                _PumpDefinitionID = value; 
            }
        }

        public double OnElevation
        {
            get 
            { 
                return _OnElevation; 
            }
            set 
            { 
                _OnElevation = value; 
            }
        }

        public double OffElevation
        {
            get 
            { 
                return _OffElevation; 
            }
            set 
            { 
                _OffElevation = value; 
            }
        }

        public double Elevation
        {
            get 
            { 
                return _Elevation; 
            }
            set 
            { 
                _Elevation = value; 
            }
        }

        public double GroundElevation
        {
            get
            {
                return _GroundElevation;
            }
            set
            {
                _GroundElevation = value;
            }
        }

        public global::PumpInitialSettingEnum InitialStatus
        {
            get 
            { 
                return _InitialStatus; 
            }
            set 
            { 
                _InitialStatus = value; 
            }
        }

        public object SuctionElementID
        {
            get 
            { 
                return _SuctionElementID; 
            }
            set 
            {
                _SuctionElementID = value; 
            }
        }
        #endregion
    }
}
