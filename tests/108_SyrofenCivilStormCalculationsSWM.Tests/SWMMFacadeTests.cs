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

        /// <summary>
        /// An engine clock for the facade's progress and cancel rules: no engine runs here (the
        /// stand-in makes no run), so these tests step the elapsed time themselves, one step of
        /// stepDays at a time up to durationDays, then 0 as the engine does when the period is over.
        /// </summary>
        private class SteppingPuter : ISwmmPuter
        {
            private readonly double _StepDays, _DurationDays;
            private double _Elapsed;
            public int Ends, Closes;

            public SteppingPuter(double stepDays, double durationDays)
            {
                _StepDays = stepDays;
                _DurationDays = durationDays;
            }

            public int Open(string inpFile, string rptFile, string outputFile) { return 0; }
            public int Close() { Closes++; return 0; }
            public int Start(bool flag) { _Elapsed = 0; return 0; }
            public int End() { Ends++; return 0; }
            public int Report() { return 0; }
            public int Run(string inpFile, string rptFile, string outputFile) { return 0; }

            public int Step(ref double time)
            {
                _Elapsed += _StepDays;
                time = _Elapsed < _DurationDays - 1e-12 ? _Elapsed : 0.0;
                return 0;
            }
        }

        [Fact]
        public void TheRunReachesTheEngineAndReportsItsError()
        {
            // The SWMM 5 engine is not present here: its stand-in opens the files and answers the
            // start with SWMM's 401 (general system error), which the run reports.
            var facade = new SWMMFacadeAsProcess(new SwmmPuterBentley());
            var events = new List<string>();
            SWMMFacade.SwmmEngineArgs finished = null;
            facade.ProcessStarted += (s, e) => events.Add("started");
            facade.ProcessUpdated += (s, e) => events.Add("updated");
            facade.ProcessFinished += (s, e) => { events.Add("finished"); finished = (SWMMFacade.SwmmEngineArgs)e; };
            string rpt = FileIn(".rpt");

            var result = facade.ComputeSwmmFile(WriteInput("06:00:00"), rpt, FileIn(".out"),
                SWMMFacade.UpdateTypeEnum.EveryHour, 0.25);

            Assert.Equal(SWMMFacade.SWMMEngineResult.Error, result);
            Assert.Equal(new[] { "started", "finished" }, events);
            Assert.Equal(SWMMFacade.SWMMEngineResult.Error, finished.Result);
            Assert.Equal(401, finished.ErrorCode);
            Assert.Contains("ERROR 401", File.ReadAllText(rpt));
        }

        [Fact]
        public void AnHourlyRunReportsOnceInEachHour()
        {
            var facade = new SWMMFacadeAsProcess(new SteppingPuter(1.0 / 1440, 0.25));
            var hours = new List<double>();
            var progress = new List<int>();
            var descriptions = new List<string>();
            facade.ProcessUpdated += (s, e) =>
            {
                hours.Add(((SWMMFacade.SwmmEngineArgs)e).CurrentTimeSpan.TotalHours);
                progress.Add(facade.ProgressValue);
                descriptions.Add(facade.ProgressDescription);
            };

            var result = facade.ComputeSwmmFile("in.inp", "out.rpt", "out.out", SWMMFacade.UpdateTypeEnum.EveryHour, 0.25);

            Assert.Equal(SWMMFacade.SWMMEngineResult.Success, result);
            // One update in each hour of the six-hour period, at its first one-minute step.
            Assert.Equal(6, hours.Count);
            for (int hour = 0; hour < 6; hour++)
                Assert.InRange(hours[hour], hour, hour + 1.0 / 60 + 1e-9);
            Assert.Equal(0, progress[0]);
            Assert.Equal(83, progress[5]);
            Assert.Equal("Calculating Hour: 5", descriptions[5]);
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
            var puter = new SteppingPuter(1.0 / 1440, 0.25);
            var facade = new SWMMFacadeWithProcess(puter, process, () => process.ProcessCancelled);

            var result = facade.ComputeSwmmFile("in.inp", "out.rpt", "out.out", SWMMFacade.UpdateTypeEnum.AllSteps, 0.25);

            Assert.Equal(SWMMFacade.SWMMEngineResult.Cancelled, result);
            Assert.Equal("Calculating Hydrology Only", process.ProgressDescription);
            // The run stopped at its tenth report of progress: the process reports each new percentage
            // (0 % at the first step, then 1 % to 9 %) and not each of the one-minute steps.
            Assert.Equal(10, updates);
            Assert.Equal(9, process.ProgressValue);
            // The engine was ended and closed.
            Assert.Equal(1, puter.Ends);
            Assert.Equal(1, puter.Closes);
        }
    }
}
