/*
 * Extends the storm sewer LandXML import with catchments. After the base creates its element
 * importers, a catchment importer is added. After the base imports the domain data, the Watershed
 * element is imported using the file's Units element and the base's node importer.
 * InitializeElementImporters must run before ImportDomainData, which uses the importer it creates.
 */
using Syrofen.Domain;
using Syrofen.Support.LandXML;
using Syrofen.Support.LandXML.Data;
using Syrofen.StormSewerProduct.Support.File.Import.LandXML;
using Syrofen.StormSewer.Support.LandXml.Import;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.File.Import.LandXML
{
    public class StormSewerProductLandXMLImport : StormSewerLandXmlImport
    {

        #region members
        protected StormSewerProductLandXMLCatchmentImporter m_catchmentImporter;
        #endregion

        #region constructors

        public StormSewerProductLandXMLImport()
            : base()
        {
        }

        #endregion

        #region protected methods

        protected override void ImportDomainData()
        {
            base.ImportDomainData();
            // Runs after the base import. Passing the node importer lets each catchment's outflow
            // node name be turned into an element ID.
            m_catchmentImporter.ImportWatershed(
                (WatershedLandXmlElement)LandXmlDataSet.GetElement("Watershed"),
                (UnitsLandXmlElement)LandXmlDataSet.GetElement("Units"),
                NodeImporter);
        }

        protected override void InitializeElementImporters()
        {
            base.InitializeElementImporters();

            m_catchmentImporter = new StormSewerProductLandXMLCatchmentImporter(
                DomainDataSet, Notifications);
        }

        #endregion

        #region Protected Properties

        protected override HmiProductBeta ProductBeta
        {
            get { return HmiProductBeta.StormSewer; }
        }

        #endregion
    }
}
