using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    // The SCADA inputs that ISCADAResultsReader hands the engine and ISCADAResultsWriter writes, beside
    // PipeShutdownInput and PowerOutageInput.
    public class PipeBreakInput
    {
        private List<int> m_isolationValveIDs = new List<int>(0);

        public List<Int32> IsolationValveIDs
        {
            get { return m_isolationValveIDs; }
            set { m_isolationValveIDs = value; }
        }
    }

    public class FireFlowInput { }

    public class ControlOverrideInput { }

    public class DemandAdjustment { }
}
