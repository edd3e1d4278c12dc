using Syrofen.StormSewerProduct.Support.Network;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // Branch labeling (label conduits by branch and pipe number): the settings the labeling run reads,
    // their preview label and the check that the settings editor runs before it accepts them.
    public class BranchLabelingSettingTests
    {
        [Fact]
        public void PreviewJoinsTheFirstBranchAndPaddedPipeNumbersAndBadIncrementsAreRefused()
        {
            BranchLabelingSetting setting = new BranchLabelingSetting();
            setting.BranchStartNumber = 10;
            setting.BranchNumberIncrement = 5;
            setting.PipeStartNumber = 0;
            setting.PipeNumberIncrement = 2;
            setting.SeparatorString = "-";
            setting.NumberOfDecimalPlaces = 3;

            string message;
            Assert.True(setting.ValidateBranchLabelingSettingData(out message));
            Assert.Equal(string.Empty, message);
            Assert.Equal("15-002", setting.Preview);

            // A negative start and two increments below one: one message line per failed rule.
            setting.BranchStartNumber = -1;
            setting.BranchNumberIncrement = 0;
            setting.PipeNumberIncrement = 0;
            Assert.False(setting.ValidateBranchLabelingSettingData(out message));
            Assert.Equal(3, message.Split('\r').Length - 1);
        }
    }
}
