using System;
using System.IO;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Domain.StormSewer;
using Xunit;

namespace Syrofen.Calculations.HHSolver.Domain.Tests
{
    public class TimeOfConcentrationTests
    {
        /// <summary>
        /// The solver computes a catchment's Tc from its segments and writes the collection to the
        /// results file, where the reader takes each segment back by its method kind.
        /// </summary>
        [Fact]
        public void TcSegmentsAddUpAndComeBackFromTheResultsFile()
        {
            var tcs = new TimeOfConcentrationCollection();
            var shallow = (TR55ShallowConcTcMethod)tcs.AddTcMethod(TcMethodTypeEnum.TR55ShallowConc);
            shallow.HydraulicLength = 1000;
            shallow.Slope = 0.01;
            shallow.FlowType = ShallowConcFlowType.Unpaved;
            var lag = (SCSLagTcMethod)tcs.AddTcMethod(TcMethodTypeEnum.SCSLag);
            lag.HydraulicLength = 2000;
            lag.CN = 80;
            lag.Slope = 4;

            tcs.Compute(0.0);

            double shallowHours = 1000 / (16.1345 * Math.Sqrt(0.01)) / 3600;
            double lagHours = 8.77E-5 * Math.Pow(2000, 0.8) * Math.Pow(1000.0 / 80 - 9, 0.7) / Math.Sqrt(4);
            Assert.Equal(shallowHours + lagHours, tcs.CompositeTc, 9);

            var stream = new MemoryStream();
            tcs.Write(new BinaryWriter(stream), 0);
            stream.Position = 0;
            var read = new TimeOfConcentrationCollection();
            read.Read(new BinaryReader(stream), 0);

            Assert.Equal(new[] { TcMethodTypeEnum.TR55ShallowConc, TcMethodTypeEnum.SCSLag }, read.Select(m => m.TcMethod).ToArray());
            Assert.Equal(lagHours, read[1].TcSegment, 9);
            Assert.Equal(tcs.CompositeTc, read.CompositeTc);
            Assert.Equal(stream.Length, stream.Position);
        }

        /// <summary>
        /// A copied HEC-22 channel segment stays a HEC-22 channel segment (the copy said TR-55 channel flow).
        /// </summary>
        [Fact]
        public void ACopiedHec22ChannelSegmentKeepsItsMethod()
        {
            var tcs = new TimeOfConcentrationCollection();
            ITcMethod channel = tcs.AddTcMethod(TcMethodTypeEnum.Hec22ChannelFlow);

            Assert.Equal(TcMethodTypeEnum.Hec22ChannelFlow, channel.Clone().TcMethod);
        }
    }
}
