using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The product's application description (the open-file dialog's filters the product offers): the storm
    // product's project extensions and, for a file database, the database extension, then the drawing choice.
    // The storm product's own description waits for ProductizationLibrary (still out), so the test's edition
    // passes the storm product's extensions to the base the way that description does.
    public class ApplicationDescriptionFileFilterTests
    {
        private sealed class StormEdition : StormSewerProductApplicationDescriptionBase
        {
            public StormEdition()
                : base(HmiProductBeta.Melrevik, "Melrevik", new Version(10, 0), LicensePlatformType.Standalone, "",
                       new string[] { ".stsw", ".stc", ".stm" })
            {
            }

            public override bool SupportsPresentationFileImport { get { return false; } }
            public override bool AppCanHaveComplexDownstreamPaths { get { return false; } }
            public override bool SupportExtendedPeriodSimulation { get { return false; } }
            public override bool SupportsWaterDockingWindows { get { return false; } }
        }

        [Fact]
        public void OpenFilterListsTheProjectExtensionsThenTheFileDatabaseThenDrawings()
        {
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormEdition description = new StormEdition();

            Assert.EndsWith(" (*.stsw, *.stc,  *.stm)|*.stsw;*.stc;*.stm", description.ProjectFileFilter);
            Assert.True(StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(".stc"));

            string filter = description.MultiExtensionOpenFileFilter;
            string[] parts = filter.Split('|');
            // label|project pattern|database label|database pattern|drawing label|drawing pattern
            Assert.Equal(6, parts.Length);
            Assert.Equal("*.stsw;*.stc;*.stm", parts[1]);
            Assert.EndsWith("(*.sqlite)", parts[2]);
            Assert.Equal("*.sqlite;", parts[3]);
            Assert.Equal("*.dgn", parts[5]);
        }
    }
}
