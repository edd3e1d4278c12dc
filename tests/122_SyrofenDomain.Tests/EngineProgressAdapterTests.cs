/*
 * Checks that EngineProgressAdapterBase turns an engine's calculation events into process started,
 * updated and finished events. EngineStub raises the whole event sequence of a run with a given
 * number of progress steps. The test raises two runs back to back and requires exactly one
 * started, two updated and one finished event, in that order, across both.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Syrofen.Domain.Tests
{
    public class EngineProgressAdapterTests
    {
        [Fact]
        public void EngineEventsBecomeProcessEventsForOneRun()
        {
            var engine = new EngineStub();
            var adapter = new AdapterStub(engine);
            var seen = new List<string>();
            adapter.ProcessStarted += (s, e) => seen.Add("started");
            adapter.ProcessUpdated += (s, e) => seen.Add("updated");
            adapter.ProcessFinished += (s, e) => seen.Add("finished");

            // The first run reports progress 50 then 100, and the second reports 100 once.
            engine.RaiseRun(2);
            engine.RaiseRun(1);

            Assert.Equal(new[] { "started", "updated", "updated", "finished" }, seen);
        }

        private sealed class AdapterStub : EngineProgressAdapterBase
        {
            public AdapterStub(INumericalEngine engine) : base(engine)
            {
            }

            public override string Name => "Stub";
            public override string Label => "Stub";
        }

        /// <summary>
        /// Only the events matter here; the other members give fixed values so the adapter can be
        /// built.
        /// </summary>
        private sealed class EngineStub : INumericalEngine
        {
            public string NumericalEngineTypeName => "Stub";
            public string NumericalEnginePath { get; set; }
            public IResultDataConnection ResultDataConnection => null;
            public void Run(ModelingElementCollection scenarios) { }
            public bool IsRunning(int scenarioID) => false;
            public void Dispose() { }

            public event EventHandler ScenarioCalculationStarted;
            public event EventHandler ScenarioCalculationFinished;
            public event EventHandler CalculationStepStarted;
            public event CalculationStepProgressEventHandler CalculationStepProgress;
            public event EventHandler CalculationStepFinished;
            public event EventHandler CalculationStarted;
            public event EventHandler CalculationFinished;

            public void RaiseRun(int steps)
            {
                CalculationStarted?.Invoke(this, EventArgs.Empty);
                ScenarioCalculationStarted?.Invoke(this, EventArgs.Empty);
                CalculationStepStarted?.Invoke(this, EventArgs.Empty);
                for (int i = 1; i <= steps; i++)
                {
                    // Integer arithmetic multiplies before dividing, so three steps give 33, 66
                    // and 100 rather than zeros.
                    CalculationStepProgress?.Invoke(this, new CalculationStepProgressEventArgs(100 * i / steps, "step", false));
                }
                CalculationStepFinished?.Invoke(this, EventArgs.Empty);
                ScenarioCalculationFinished?.Invoke(this, EventArgs.Empty);
                CalculationFinished?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
