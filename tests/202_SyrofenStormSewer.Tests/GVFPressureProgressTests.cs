using Moq;
using Syrofen.Calculations.StormSewer;
using Syrofen.StormSewer.Application.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewer.Tests
{
    /// <summary>
    /// The progress of a GVF pressure run, as the product's compute command (204) shows it: the
    /// adapter follows the engine's load steps, and once the user cancels it asks the engine to
    /// stop at the next step.
    /// </summary>
    public class GVFPressureProgressTests
    {
        [Fact]
        public void ALoadStepAfterTheUserCancelsAsksTheEngineToStop()
        {
            Mock<IGVFPressureNumericalEngine> engine = new Mock<IGVFPressureNumericalEngine>();
            GVFPressureNumericalEngineProgressAdapter progress = new GVFPressureNumericalEngineProgressAdapter(engine.Object, false, null);
            int updates = 0;
            progress.ProcessUpdated += (sender, e) => updates++;

            EngineLoadStepStartedEventArgs first = new EngineLoadStepStartedEventArgs { Description = "Loading conduits" };
            engine.Raise(m => m.EngineLoadStepStarted += null, engine.Object, first);
            Assert.False(first.Cancel);
            Assert.Equal("Loading conduits", progress.ProgressDescription);

            progress.CancelProcess(this, System.EventArgs.Empty);
            EngineLoadStepStartedEventArgs second = new EngineLoadStepStartedEventArgs { Description = "Loading manholes" };
            engine.Raise(m => m.EngineLoadStepStarted += null, engine.Object, second);

            Assert.True(second.Cancel);
            Assert.Equal(TextManager.Current["zendadex.info.CancelingEngineLoading"], progress.ProgressDescription);
            Assert.Equal(2, updates);
        }
    }
}
