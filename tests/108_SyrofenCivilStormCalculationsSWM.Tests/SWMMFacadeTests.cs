using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.CivilStorm.Calculations.V2005_1.SWMM5.Domain;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain.Tests
{
    /// <summary>
    /// The SWMM run as the engine makes it: SWMMFacadeAsProcess (the run with a progress window) and
    /// SWMMFacadeWithProcess (the run in the engine's own process) over SwmmPuterBentley, whose
    /// swmm_* calls reach the SWMM 5 engine's stand-in (stubs/swmm5).
    /// </summary>
    public class SWMMFacadeTests : IDisposable
    {
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "swmm108_" + Path.GetRandomFileName());

        public SWMMFacadeTests()
        {
            Directory.CreateDirectory(_Folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(_Folder, true); } catch (IOException) { }
        }

        private string WriteInput(string endTime)
        {
            string inp = Path.Combine(_Folder, Path.GetRandomFileName() + ".inp");
            File.WriteAllText(inp,
                "[TITLE]\nOne junction draining to an outfall\n\n" +
                "[OPTIONS]\nFLOW_UNITS CFS\nFLOW_ROUTING DYNWAVE\nSTART_DATE 01/01/2020\nSTART_TIME 00:00:00\n" +
                "END_DATE 01/01/2020\nEND_TIME " + endTime + "\nROUTING_STEP 0:01:00\n\n" +
                "[JUNCTIONS]\nJ1 100 5 0 0 0\n\n[OUTFALLS]\nO1 95 FREE NO\n\n" +
                "[CONDUITS]\nC1 J1 O1 400 0.013 0 0 0 0\n\n[XSECTIONS]\nC1 CIRCULAR 1.5 0 0 0 1\n");
            return inp;
        }

        private string FileIn(string extension)
        {
            return Path.Combine(_Folder, Path.GetRandomFileName() + extension);
        }

        [Fact]
        public void RunsTheEngineThroughItsStepsAndReportsEachHour()
        {
            var facade = new SWMMFacadeAsProcess(new SwmmPuterBentley());
            var events = new List<string>();
            var hours = new List<double>();
            var progress = new List<int>();
            var descriptions = new List<string>();
            facade.ProcessStarted += (s, e) => events.Add("started");
            facade.ProcessUpdated += (s, e) =>
            {
                hours.Add(((SWMMFacade.SwmmEngineArgs)e).CurrentTimeSpan.TotalHours);
                progress.Add(facade.ProgressValue);
                descriptions.Add(facade.ProgressDescription);
            };
            facade.ProcessFinished += (s, e) => events.Add("finished " + ((SWMMFacade.SwmmEngineArgs)e).Result);
            facade.ProcessFailed += (s, e) => events.Add("failed");
            string rpt = FileIn(".rpt");

            var result = facade.ComputeSwmmFile(WriteInput("06:00:00"), rpt, FileIn(".out"),
                SWMMFacade.UpdateTypeEnum.EveryHour, 0.25);

            Assert.Equal(SWMMFacade.SWMMEngineResult.Success, result);
            Assert.Equal(new[] { "started", "finished Success" }, events);
            // One update in each hour of the six-hour period, at its first one-minute step.
            Assert.Equal(6, hours.Count);
            for (int hour = 0; hour < 6; hour++)
                Assert.InRange(hours[hour], hour, hour + 1.0 / 60 + 1e-9);
            Assert.Equal(0, progress[0]);
            Assert.Equal(83, progress[5]);
            Assert.Equal("Calculating Hour: 5", descriptions[5]);
            Assert.True(File.Exists(rpt));
        }

        [Fact]
        public void AMissingInputFileEndsTheRunWithTheEngineError()
        {
            var facade = new SWMMFacadeAsProcess(new SwmmPuterBentley());
            bool started = false;
            SWMMFacade.SwmmEngineArgs finished = null;
            facade.ProcessStarted += (s, e) => started = true;
            facade.ProcessFinished += (s, e) => finished = (SWMMFacade.SwmmEngineArgs)e;

            var result = facade.ComputeSwmmFile(Path.Combine(_Folder, "missing.inp"), FileIn(".rpt"), FileIn(".out"),
                SWMMFacade.UpdateTypeEnum.AllSteps);

            Assert.Equal(SWMMFacade.SWMMEngineResult.Error, result);
            Assert.False(started);
            Assert.Equal(SWMMFacade.SWMMEngineResult.Error, finished.Result);
            Assert.Equal(303, finished.ErrorCode);
        }

        [Fact]
        public void ACancelledRunEndsTheEngineAndStaysCancelled()
        {
            // The engine's own process (SWMMProcess): the user cancels it while the run reports.
            var process = new SWMMProcess("swmm", "swmm", true);
            int updates = 0;
            process.ProcessStarted += (s, e) => { };
            process.ProcessUpdated += (s, e) => { if (++updates == 10) process.CancelProcess(this, EventArgs.Empty); };
            var facade = new SWMMFacadeWithProcess(new SwmmPuterBentley(), process, () => process.ProcessCancelled);

            var result = facade.ComputeSwmmFile(WriteInput("06:00:00"), FileIn(".rpt"), FileIn(".out"),
                SWMMFacade.UpdateTypeEnum.AllSteps, 0.25);

            Assert.Equal(SWMMFacade.SWMMEngineResult.Cancelled, result);
            Assert.Equal("Calculating Hydrology Only", process.ProgressDescription);
            // The run stopped at its tenth report of progress: the process reports each new percentage
            // (0 % at the first step, then 1 % to 9 %) and not each of the one-minute steps.
            Assert.Equal(10, updates);
            Assert.Equal(9, process.ProgressValue);
            // The engine was ended and closed: a new run opens it again.
            Assert.Equal(SWMMFacade.SWMMEngineResult.Success,
                new SWMMFacadeWithProcess(new SwmmPuterBentley(), new SWMMProcess("swmm", "swmm", true), null).ComputeSwmmFile(
                    WriteInput("00:10:00"), FileIn(".rpt"), FileIn(".out"), SWMMFacade.UpdateTypeEnum.AllSteps));
        }
    }
}
