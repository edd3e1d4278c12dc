/*
 * Converts a whole MDX site file into a BentleyData document. ConvertFile loads the Site element,
 * runs each network through the factory, then gathers every converted element from the factory by
 * item type into the document's lists. LoadNetwork converts the network's rainfall, if any, and
 * every pipe, which in turn pulls in nodes and catchments. It then stamps the network's Cv on the
 * catchments it created.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.FenleLix.Domain.Bentley;
using Syrofen.FenleLix.Domain.MDX;
using Syrofen.FenleLix.Domain.Xml;
using System.Xml;
using System.Xml.Linq;
using Syrofen.FenleLix.Support;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    /// <summary>
    /// Convert an entire MDX document into a Bentley Document
    /// </summary>
    public class MDXToBentleyFileMapper
    {
        /// <summary>
        /// There is one factory per file mapper; it keeps the converted elements that ConvertFile
        /// reads back, so they accumulate across networks.
        /// </summary>
        private MDXToBentleyMappersFactory _Factory = new MDXToBentleyMappersFactory();

        public BentleyData ConvertFile(string filePath)
        {
            var site = LoadSiteData(filePath);

            foreach (Domain.MDX.Network network in site.GetChild("Networks").GetChildren())
            {
                LoadNetwork(network);
            }

            BentleyData iDocument = new BentleyData();
            iDocument.Conduits.AddRange(_Factory.GetElementsOfItemType<Conduit>("Conduit"));
            // Manholes, pond outlet structures and outfalls all go into the single Nodes list.
            iDocument.Nodes.AddRange(_Factory.GetElementsOfItemType<Node>("Manhole", "PondOutletStructure", "Outfall"));
            iDocument.Ponds.AddRange(_Factory.GetElementsOfItemType<Pond>("Pond"));
            iDocument.Catchments.AddRange(_Factory.GetElementsOfItemType<Catchment>("Catchment"));
            iDocument.CompositeOutletStructures.AddRange(_Factory.GetElementsOfItemType<CompositeOutletStructure>("CompositeOutletStructure"));
            iDocument.RainfallData.AddRange(_Factory.GetElementsOfItemType<Rainfall>("StormEventGroup"));

            return iDocument;
        }

        public IList<NotificationGenerator> GetNotificationGenerators()
        {
            // Call this after ConvertFile, so the mappers have had a chance to add their
            // notifications.
            return _Factory.GetAllNotificationGenerators();
        }

        private void LoadNetwork(Domain.MDX.Network net)
        {
            // Cv stays 0 unless the network has DesignCriteria containing FSRRainfall, so
            // catchments of a network without them get a Cv of 0.
            double cv = 0;

            if (net.ContainsChildOfType("DesignCriteria")
                && net.GetChild("DesignCriteria").ContainsChildOfType("FSRRainfall"))
            {
                Element designCriteria = net.GetChild("DesignCriteria");
                this.LoadRainData(designCriteria.GetChild("FSRRainfall") as FSRRainfall);
                cv = (double)designCriteria["Cv"];
            }

            // This is a snapshot of catchments from earlier networks, which must keep the Cv
            // already written for them.
            var earlierCatchments = new HashSet<Catchment>(_Factory.GetElementsOfItemType<Catchment>("Catchment"));

            foreach (Pipe pipe in net.GetChild("Pipes").GetChildren())
            {
                // Converting a pipe also converts its end nodes and catchments through
                // MDXPipeToConduitMapper.
                _Factory.ConvertElement("Conduit", pipe);
            }

            // This runs after the pipe loop and writes Cv only on the catchments created for this
            // network.
            foreach (Catchment catchment in _Factory.GetElementsOfItemType<Catchment>("Catchment"))
            {
                if (earlierCatchments.Contains(catchment))
                {
                    continue;
                }
                catchment["Hydrologic_Cv"] = cv;
            }
        }

        private void LoadRainData(Syrofen.FenleLix.Domain.MDX.FSRRainfall rainfall)
        {
            _Factory.ConvertElement("StormEventGroup", rainfall);
        }

        private Site LoadSiteData(string filePath)
        {
            // DTDs are parsed, but with no XmlResolver external references are not fetched;
            // whitespace nodes are dropped.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Parse,
                XmlResolver = null,
                IgnoreWhitespace = true
            };
            XDocument sourceFile;
            using (XmlReader reader = XmlReader.Create(filePath, settings))
            {
                sourceFile = XDocument.Load(reader);
            }
            Site siteData = new Site();
            // Fields are read from the Site child of the root element.
            PersistenceHelpers.PopulateSchemaDefFromXml(siteData, (sourceFile.Root.Element("Site")));
            return siteData;
        }
    }
}
