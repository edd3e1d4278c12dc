using System;
using System.IO;
using Bentley.Map.Mobile.NativeApiWrapper;
using Xunit;

namespace Bentley.Map.Mobile.NativeApiWrapper.Tests
{
    /// <summary>
    /// The wrapper over the CAD host and the native publishing, run without the host: its native
    /// half is a stand-in that publishes nothing and has no active model.
    /// </summary>
    public class NativeApiWrapperTests
    {
        [Fact]
        public void PublishingToConnectMakesNothingAndReportsFailure()
        {
            string file = Path.Combine(Path.GetTempPath(), "046-" + Path.GetRandomFileName() + ".imodel");

            Assert.NotEqual(0, ConnectPublishingHelper.PublishFileAsync(file));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void WithoutAnActiveModelThereIsNoCoordinateSystemAndNo3D()
        {
            Assert.Null(CoordsHelper.GetCoordName());
            Assert.False(MdlHelper.ActiveModelIs3D());
            Assert.Throws<ArgumentNullException>(() => MdlHelper.SendKeyIn(null));
        }
    }
}
