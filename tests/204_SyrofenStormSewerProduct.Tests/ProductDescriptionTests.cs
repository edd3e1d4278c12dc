using System;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The product descriptions as ProductizationLibrary builds them for the program's start: each names its
    // product, passes the library's list of project extensions and adds its own seed file extensions; the SUDA
    // description takes another product id only from its own list. The descriptions set shared static state
    // (the extension map, the compacting prompt), so these tests run one at a time with the file filter test.
    [Collection("Application descriptions")]
    public class ProductDescriptionTests
    {
        private static readonly Version Version = new Version(10, 0);

        [Fact]
        public void SudaTakesOnlyAListedEffectiveProductId()
        {
            SUDAApplicationDescription suda = (SUDAApplicationDescription)ProductizationLibrary.NewSUDAApplicationDescription(
                Version, LicensePlatformType.Standalone, "");

            Assert.Equal((int)HmiProductBeta.Washington, suda.HmiProduct);
            Assert.Equal(ProductId.Suda, suda.ProductId);
            Assert.Equal("userPromptBeforeCompactingDatabaseSuda", DomainDatabaseFile.Compact_Message_Key);

            Assert.Throws<ArgumentException>(() => suda.SetEffectiveProductId(ProductId.Bentley_WaterGEMS));
            Assert.Equal(ProductId.Suda, suda.ProductId);

            suda.SetEffectiveProductId(ProductId.Bentley_SewerCAD);
            Assert.Equal(ProductId.Bentley_SewerCAD, suda.ProductId);
        }

        [Fact]
        public void EachNewDescriptionPassesItsProductsExtensionsAndReplacesTheSharedMap()
        {
            StormSewerProductApplicationDescriptionBase sewerGems = (StormSewerProductApplicationDescriptionBase)
                ProductizationLibrary.NewSewerGEMSApplicationDescription(Version, LicensePlatformType.Standalone, "");

            Assert.Equal((int)HmiProductBeta.Ixsalio, sewerGems.HmiProduct);
            Assert.Equal(ProductId.Bentley_SewerGEMS, sewerGems.ProductId);
            Assert.Equal(ProductizationLibrary.GetSewerGEMSSupportedExtensions(), sewerGems.ProductExtensions);
            Assert.True(StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(".swg"));

            StormSewerProductApplicationDescriptionBase sewerCad = (StormSewerProductApplicationDescriptionBase)
                ProductizationLibrary.NewSewerCADApplicationDescription(Version, LicensePlatformType.Standalone, "");

            Assert.Equal((int)HmiProductBeta.Zendadex, sewerCad.HmiProduct);
            Assert.Equal(new[] { ".stsw", ".swc", ".swr" }, sewerCad.ProductExtensions);
            // The map is shared: the description built last decides it for the earlier one too.
            Assert.Equal(3, StormSewerProductApplicationDescriptionBase.SupportedExtensions.Count);
            Assert.False(StormSewerProductApplicationDescriptionBase.SupportedExtensions.ContainsKey(".swg"));
        }

        [Fact]
        public void CivilStormNewFromSeedFilterAddsItsTwoSeedExtensionsToTheBaseSeed()
        {
            IApplicationDescription civilStorm = ProductizationLibrary.NewCivilStormApplicationDescription(
                Version, LicensePlatformType.Standalone, "");

            Assert.Equal((int)HmiProductBeta.Garvivik, civilStorm.HmiProduct);
            Assert.Equal(ProductId.Bentley_CivilStorm, ((ApplicationDescriptionBase)civilStorm).ProductId);
            Assert.EndsWith(" (*.sews, *.cds, *.sts)|*.sews;*.cds;*.sts", civilStorm.MultiExtensionNewFromSeedFilter);
        }
    }
}
