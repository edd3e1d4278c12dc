/*
 * Checks that a shipping version with no dot, such as a plain year, comes back unchanged as the
 * major shipping version used for the settings folders.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class ApplicationDescriptionBaseTests
    {
        private sealed class YearVersionDescription : ApplicationDescriptionBase
        {
            public YearVersionDescription()
                : base(HmiProductBeta.Test, "Test", new Version(1, 0, 0, 0), "1.0", "2024")
            {
            }

            public string SettingsFolderVersion
            {
                // Exposes the protected MajorShippingVersion so the test can read it.
                get { return MajorShippingVersion; }
            }
        }

        /// <summary>
        /// A shipping version given as a plain year names the settings folders by that year.
        /// </summary>
        [Fact]
        public void AShippingVersionWithoutADotNamesTheSettingsFolder()
        {
            YearVersionDescription description = new YearVersionDescription();
            // Set after construction, so the value checked is the one assigned here.
            description.ShippingVersion = "2024";

            Assert.Equal("2024", description.SettingsFolderVersion);
        }
    }
}
