/*
 * Adds pump results, three 4-byte fields per pump, as a block after the gutter block in each step.
 * The constructor fixes the pump block start from the inherited gutter block start and the gutter
 * record size. DetermineTimeSize grows each step by the pump block, so later step starts shift
 * with it. Pump values use the same field-major indexing as the other blocks.
 */
using System;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;


namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWTimeStepBrokerV106 : DWTimeStepBrokerV104
    {   
        private const int NUM_PUMP_FIELDS_v106 = 3;

        private int m_PumpResultsSizeBytes;
        private long m_DynamicPumpOffset;

        public DWTimeStepBrokerV106(System.IO.FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader)
        {               
            int sizeOfFloat = Marshal.SizeOf(typeof(float));
            m_PumpResultsSizeBytes = NUM_PUMP_FIELDS_v106 * sizeOfFloat;
            // With the gutter block at 256 and 3 gutters of 16 bytes, pumps start 304 bytes into
            // the step.
            m_DynamicPumpOffset = DynamicGutterOffset + OutputReader.Header.NumberOfGutters * GutterResultsSize;
        }

        public override double PumpDoubleResultAt(int timeStepIndex, int pumpIndex, int resultIndex)
        {
            FileStream.Seek(PumpOffset(timeStepIndex, pumpIndex, resultIndex), SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
        }

        protected override long DetermineTimeSize()
        {
            long timeStepSize = base.DetermineTimeSize() +  OutputReader.Header.NumberOfPumps * m_PumpResultsSizeBytes;
            return timeStepSize;
        }

        private long PumpOffset(int timestep, int pumpIndex, int resultIndex)
        {
            long offsetToPumpResult = ((OutputReader.Header.NumberOfPumps * resultIndex + pumpIndex) *
                                       Marshal.SizeOf(typeof(float)));
            
            long Address = DynamicResultsAtTimestep(timestep) + m_DynamicPumpOffset + offsetToPumpResult;

            return Address;
        }               
    }
}
