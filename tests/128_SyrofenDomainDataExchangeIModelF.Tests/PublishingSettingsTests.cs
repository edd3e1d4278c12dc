/*
 * Round-trips publishing settings through a temporary XML file: one manager's values are written
 * by IModelPublishingSerializer, and a second serializer wrapped around a fresh manager reads them
 * back.
 */
using System;
using System.IO;
using Syrofen.Domain.DataExchange.IModel.Forms.Support;
using Xunit;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Tests
{
    /// <summary>
    /// Publishing settings are saved to a file and restored into a fresh element type manager
    /// through the publishing dialog's serializer.
    /// </summary>
    public class PublishingSettingsTests
    {
        [Fact]
        public void SavedSettingsAreRestored()
        {
            // GetRandomFileName makes the name unique for each run.
            string fileName = Path.Combine(Path.GetTempPath(), "publish128-" + Path.GetRandomFileName() + ".xml");
            try
            {
                IModelPublishingElementTypeManager saved = new IModelPublishingElementTypeManager();
                saved.Selections = 2;
                saved.ThreeD = true;
                saved.ExcludeInactiveElements = true;
                saved.SelectionSetName = "Trunk sewers";
                new IModelPublishingSerializer(saved).SerializeData(fileName);
                Assert.True(File.Exists(fileName));

                IModelPublishingElementTypeManager restored = new IModelPublishingSerializer(new IModelPublishingElementTypeManager()).DeserializeData(fileName);

                Assert.Equal(2, restored.Selections);
                Assert.True(restored.ThreeD);
                Assert.True(restored.ExcludeInactiveElements);
                // This setting was never set before saving, so it has to come back false.
                Assert.False(restored.PublishBasedOnActiveFlexTableFilter);
                Assert.Equal("Trunk sewers", restored.SelectionSetName);
            }
            finally
            {
                // File.Delete does not throw for a missing file, so the cleanup also works when
                // serialization failed.
                File.Delete(fileName);
            }
        }
    }
}
