using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The product's application description (the open-file dialog's filters the product offers): the storm
    // product's project extensions and, for a file database, the database extension, then the drawing choice,
    // on the storm product's own description as ProductizationLibrary builds it.
    [Collection("Application descriptions")]
    public class ApplicationDescriptionFileFilterTests
    {
        [Fact]
        public void OpenFilterListsTheProjectExtensionsThenTheFileDatabaseThenDrawings()
        {
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerProductApplicationDescriptionBase description = (StormSewerProductApplicationDescriptionBase)
                ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, "");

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
