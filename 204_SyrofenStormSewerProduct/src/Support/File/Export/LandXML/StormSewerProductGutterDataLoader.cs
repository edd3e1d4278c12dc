/*
 * Data loader for gutter links that adds nothing beyond the base link loader, to which it passes
 * the gutter element type.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML.Data;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    /// <summary>
    /// Data Loader for StormSewerProduct Links.
    /// </summary>
    public class StormSewerProductGutterDataLoader : StormSewerProductLandXMLLinkDataLoader
    {

        public StormSewerProductGutterDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults, string calcEngine)
            : base(dataSet, units, hasResults, Syrofen.Domain.DomainElementType.GutterLinkElementManager, calcEngine)
        {

        }

        protected override void InitializeFieldsAndReaders()
        {
            // Only the base initialization runs, so gutters expose just the base link entries.
            base.InitializeFieldsAndReaders();
        }
    }
}
