using System.Windows.Forms;

namespace Syrofen.Drawing.Resources
{
    /// <summary>
    /// Encapsulates loading Cursor objects from embedded resource files.
    /// </summary>
    public class CursorFactory
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CursorFactory()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ProfileAddCursor
        {
            get
            {
                // Every property follows the same pattern. The cursor is loaded the first time it
                // is read and then cached in this factory instance, so later reads return the same
                // object. A separate CursorFactory loads its own copies.
                if (m_cursorProfileAdd == null)
                {
                    // Cursor(Type, string) reads a manifest resource whose name is scoped to the
                    // namespace of GetType(). That is the runtime type, so a subclass in another
                    // namespace would look in a different place. If the resource cannot be loaded
                    // the constructor throws, the field stays null, and the next read tries again.
                    m_cursorProfileAdd = new Cursor(GetType(), "ProfileAddCursor.cur");
                }
                return m_cursorProfileAdd;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ProfileRemoveCursor
        {
            get
            {
                if (m_cursorProfileRemove == null)
                {
                    m_cursorProfileRemove = new Cursor(GetType(), "ProfileRemoveCursor.cur");
                }
                return m_cursorProfileRemove;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor GrabHand
        {
            get
            {
                if (m_cursorGrabHand == null)
                {
                    m_cursorGrabHand = new Cursor(GetType(), "GrabHand.cur");
                }
                return m_cursorGrabHand;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ZoomIn
        {
            get
            {
                if (m_cursorZoomIn == null)
                {
                    m_cursorZoomIn = new Cursor(GetType(), "ZoomIn.cur");
                }
                return m_cursorZoomIn;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ZoomOut
        {
            get
            {
                if (m_cursorZoomOut == null)
                {
                    m_cursorZoomOut = new Cursor(GetType(), "ZoomOut.cur");
                }
                return m_cursorZoomOut;
            }
        }


        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ZoomRealtime
        {
            get
            {
                if (m_cursorZoomRealtime == null)
                {
                    m_cursorZoomRealtime = new Cursor(GetType(), "ZoomRealtime.cur");
                }
                return m_cursorZoomRealtime;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Manhole
        {
            get
            {
                if (m_cursorManhole == null)
                {
                    m_cursorManhole = new Cursor(GetType(), "Manhole.cur");
                }
                return m_cursorManhole;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor JunctionChamber
        {
            get
            {
                if (m_cursorJunctionChamber == null)
                {
                    m_cursorJunctionChamber = new Cursor(GetType(), "JunctionChamber.cur");
                }
                return m_cursorJunctionChamber;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor PressureJunction
        {
            get
            {
                if (m_cursorPressureJunction == null)
                {
                    m_cursorPressureJunction = new Cursor(GetType(), "PressureJunction.cur");
                }
                return m_cursorPressureJunction;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor CustomerNode
        {
            get
            {
                if (m_cursorCustomerNode == null)
                {
                    // The resource name "Customer.cur" differs from the property name. Keep this
                    // in mind when renaming either one.
                    m_cursorCustomerNode = new Cursor(GetType(), "Customer.cur");
                }
                return m_cursorCustomerNode;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ScadaElement
        {
            get
            {
                if (m_cursorScadaElement == null)
                {
                    m_cursorScadaElement = new Cursor(GetType(), "ScadaElement.cur");
                }
                return m_cursorScadaElement;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Catchbasin
        {
            get
            {
                if (m_cursorCatchbasin == null)
                {
                    m_cursorCatchbasin = new Cursor(GetType(), "Catchbasin.cur");
                }
                return m_cursorCatchbasin;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor CrossSection
        {
            get
            {
                if (m_cursorCrossSection == null)
                {
                    m_cursorCrossSection = new Cursor(GetType(), "CrossSection.cur");
                }
                return m_cursorCrossSection;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Outfall
        {
            get
            {
                if (m_cursorOutfall == null)
                {
                    m_cursorOutfall = new Cursor(GetType(), "Outfall.cur");
                }
                return m_cursorOutfall;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor OutletStructure
        {
            get
            {
                if (m_cursorOutletStructure == null)
                {
                    m_cursorOutletStructure = new Cursor(GetType(), "OutletStructure.cur");
                }
                return m_cursorOutletStructure;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Pump
        {
            get
            {
                if (m_cursorPump == null)
                {
                    m_cursorPump = new Cursor(GetType(), "Pump.cur");
                }
                return m_cursorPump;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor VariableSpeedPumpBattery
        {
            get
            {
                if (m_cursorVariableSpeedPumpBattery == null)
                {
                    m_cursorVariableSpeedPumpBattery = new Cursor(GetType(), "VariableSpeedPumpBattery.cur");
                }
                return m_cursorVariableSpeedPumpBattery;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor WetWell
        {
            get
            {
                if (m_cursorWetWell == null)
                {
                    m_cursorWetWell = new Cursor(GetType(), "WetWell.cur");
                }
                return m_cursorWetWell;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Catchment
        {
            get
            {
                if (m_cursorCatchment == null)
                {
                    m_cursorCatchment = new Cursor(GetType(), "Catchment.cur");
                }
                return m_cursorCatchment;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Pond
        {
            get
            {
                if (m_cursorPond == null)
                {
                    m_cursorPond = new Cursor(GetType(), "Pond.cur");
                }
                return m_cursorPond;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Border
        {
            get
            {
                if (m_cursorBorder == null)
                {
                    m_cursorBorder = new Cursor(GetType(), "Border.cur");
                }
                return m_cursorBorder;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Line
        {
            get
            {
                if (m_cursorLine == null)
                {
                    m_cursorLine = new Cursor(GetType(), "Line.cur");
                }
                return m_cursorLine;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Text
        {
            get
            {
                if (m_cursorText == null)
                {
                    m_cursorText = new Cursor(GetType(), "Text.cur");
                }
                return m_cursorText;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Cross
        {
            get
            {
                if (m_cursorCross == null)
                {
                    m_cursorCross = new Cursor(GetType(), "Cross.cur");
                }
                return m_cursorCross;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Tank
        {
            get
            {
                if (m_cursorTank == null)
                {
                    m_cursorTank = new Cursor(GetType(), "Tank.cur");
                }
                return m_cursorTank;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Reservoir
        {
            get
            {
                if (m_cursorReservoir == null)
                {
                    m_cursorReservoir = new Cursor(GetType(), "Reservoir.cur");
                }
                return m_cursorReservoir;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Headwall
        {
            get
            {
                if (m_cursorHeadwall == null)
                {
                    m_cursorHeadwall = new Cursor(GetType(), "Headwall.cur");
                }
                return m_cursorHeadwall;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Valve
        {
            get
            {
                if (m_cursorValve == null)
                {
                    m_cursorValve = new Cursor(GetType(), "Valve.cur");
                }
                return m_cursorValve;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor SpotElevation
        {
            get
            {
                if (m_cursorSpotElevation == null)
                {
                    m_cursorSpotElevation = new Cursor(GetType(), "SpotElevation.cur");
                }
                return m_cursorSpotElevation;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Hydrant
        {
            get
            {
                if (m_cursorHydrant == null)
                {
                    m_cursorHydrant = new Cursor(GetType(), "Hydrant.cur");
                }
                return m_cursorHydrant;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor IsolationValve
        {
            get
            {
                if (m_cursorIsolationValve == null)
                {
                    m_cursorIsolationValve = new Cursor(GetType(), "IsolationValve.cur");
                }
                return m_cursorIsolationValve;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Turbine
        {
            get
            {
                if (m_cursorTurbine == null)
                {
                    m_cursorTurbine = new Cursor(GetType(), "Turbine.cur");
                }
                return m_cursorTurbine;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Periodic
        {
            get
            {
                if (m_cursorPeriodic == null)
                {
                    m_cursorPeriodic = new Cursor(GetType(), "Periodic.cur");
                }
                return m_cursorPeriodic;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor AirValve
        {
            get
            {
                if (m_cursorAirValve == null)
                {
                    m_cursorAirValve = new Cursor(GetType(), "AirValve.cur");
                }
                return m_cursorAirValve;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor HydropneumaticTank
        {
            get
            {
                if (m_cursorHydropneumaticTank == null)
                {
                    m_cursorHydropneumaticTank = new Cursor(GetType(), "HydropneumaticTank.cur");
                }
                return m_cursorHydropneumaticTank;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor SavSrv
        {
            get
            {
                if (m_cursorSavSrv == null)
                {
                    m_cursorSavSrv = new Cursor(GetType(), "SavSrv.cur");
                }
                return m_cursorSavSrv;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor HammerCheckValve
        {
            get
            {
                if (m_cursorHammerCheckValve == null)
                {
                    m_cursorHammerCheckValve = new Cursor(GetType(), "HammerCheckValve.cur");
                }
                return m_cursorHammerCheckValve;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor RuptureDisk
        {
            get
            {
                if (m_cursorRuptureDisk == null)
                {
                    m_cursorRuptureDisk = new Cursor(GetType(), "RuptureDisk.cur");
                }
                return m_cursorRuptureDisk;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor DischargeToAtmosphere
        {
            get
            {
                if (m_cursorDischargeToAtmosphere == null)
                {
                    m_cursorDischargeToAtmosphere = new Cursor(GetType(), "DischargeToAtmosphere.cur");
                }
                return m_cursorDischargeToAtmosphere;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor OrificeBetweenPipes
        {
            get
            {
                if (m_cursorOrificeBetweenPipes == null)
                {
                    m_cursorOrificeBetweenPipes = new Cursor(GetType(), "OrificeBetweenPipes.cur");
                }
                return m_cursorOrificeBetweenPipes;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor ValveWithLinearAreaChange
        {
            get
            {
                if (m_cursorValveWithLinearAreaChange == null)
                {
                    m_cursorValveWithLinearAreaChange = new Cursor(GetType(), "ValveWithLinearAreaChange.cur");
                }
                return m_cursorValveWithLinearAreaChange;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor SurgeTank
        {
            get
            {
                if (m_cursorSurgeTank == null)
                {
                    m_cursorSurgeTank = new Cursor(GetType(), "SurgeTank.cur");
                }
                return m_cursorSurgeTank;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor PBV
        {
            get
            {
                if (m_cursorPBV == null)
                {
                    m_cursorPBV = new Cursor(GetType(), "PBV.cur");
                }
                return m_cursorPBV;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor PRV
        {
            get
            {
                if (m_cursorPRV == null)
                {
                    m_cursorPRV = new Cursor(GetType(), "PRV.cur");
                }
                return m_cursorPRV;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor PSV
        {
            get
            {
                if (m_cursorPSV == null)
                {
                    m_cursorPSV = new Cursor(GetType(), "PSV.cur");
                }
                return m_cursorPSV;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor TCV
        {
            get
            {
                if (m_cursorTCV == null)
                {
                    m_cursorTCV = new Cursor(GetType(), "TCV.cur");
                }
                return m_cursorTCV;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor FCV
        {
            get
            {
                if (m_cursorFCV == null)
                {
                    m_cursorFCV = new Cursor(GetType(), "FCV.cur");
                }
                return m_cursorFCV;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor GPV
        {
            get
            {
                if (m_cursorGPV == null)
                {
                    m_cursorGPV = new Cursor(GetType(), "GPV.cur");
                }
                return m_cursorGPV;
            }
        }

        /// <summary>
        /// Same lazy, cached loading as the other cursor properties.
        /// </summary>
        public Cursor PumpStation
        {
            get
            {
                if (m_cursorPumpStation == null)
                {
                    m_cursorPumpStation = new Cursor(GetType(), "PumpStation.cur");
                }
                return m_cursorPumpStation;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor LID
        {
            get
            {
                if (m_cursorLID == null)
                {
                    m_cursorLID = new Cursor(GetType(), "LID.cur");
                }
                return m_cursorLID;
            }
        }

        /// <summary>
        /// Returns an embedded CUR Cursor object.
        /// </summary>
        public Cursor Tap
        {
            get
            {
                if (m_cursorTap == null)
                {
                    m_cursorTap = new Cursor(GetType(), "Tap.cur");
                }
                return m_cursorTap;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Each field stays null until its property is first read. The factory never disposes the
        /// cursors it creates.
        /// </summary>
        private Cursor m_cursorProfileAdd;
        private Cursor m_cursorProfileRemove;
        private Cursor m_cursorGrabHand;
        private Cursor m_cursorZoomIn;
        private Cursor m_cursorZoomOut;
        private Cursor m_cursorZoomRealtime;
        private Cursor m_cursorManhole;
        private Cursor m_cursorJunctionChamber;
        private Cursor m_cursorPressureJunction;
        private Cursor m_cursorCustomerNode;
        private Cursor m_cursorScadaElement;
        private Cursor m_cursorCatchbasin;
        private Cursor m_cursorCrossSection;
        private Cursor m_cursorOutfall;
        private Cursor m_cursorOutletStructure;
        private Cursor m_cursorWetWell;
        private Cursor m_cursorCatchment;
        private Cursor m_cursorPump;
        private Cursor m_cursorVariableSpeedPumpBattery;
        private Cursor m_cursorPond;
        private Cursor m_cursorBorder;
        private Cursor m_cursorLine;
        private Cursor m_cursorText;
        private Cursor m_cursorCross;
        private Cursor m_cursorTank;
        private Cursor m_cursorReservoir;
        private Cursor m_cursorHeadwall;
        private Cursor m_cursorValve;
        private Cursor m_cursorSpotElevation;
        private Cursor m_cursorHydrant;
        private Cursor m_cursorIsolationValve;
        private Cursor m_cursorTurbine;
        private Cursor m_cursorPeriodic;
        private Cursor m_cursorAirValve;
        private Cursor m_cursorHydropneumaticTank;
        private Cursor m_cursorSavSrv;
        private Cursor m_cursorHammerCheckValve;
        private Cursor m_cursorRuptureDisk;
        private Cursor m_cursorDischargeToAtmosphere;
        private Cursor m_cursorOrificeBetweenPipes;
        private Cursor m_cursorValveWithLinearAreaChange;
        private Cursor m_cursorSurgeTank;
        private Cursor m_cursorPBV;
        private Cursor m_cursorPRV;
        private Cursor m_cursorPSV;
        private Cursor m_cursorTCV;
        private Cursor m_cursorFCV;
        private Cursor m_cursorGPV;
        private Cursor m_cursorPumpStation;
        private Cursor m_cursorLID;
        private Cursor m_cursorTap;

        #endregion
    }
}
