/*
 * Writes a LandXmlDataSet to a LandXML 1.2 file. Export opens an indented XmlTextWriter with
 * Encoding.Unicode and writes the LandXML root with its namespace and timestamp attributes. It
 * then writes Project and Units, then watersheds, then pipe networks. Watersheds, structures and
 * pipes are handed to helper exporters. Export stores the dataset and unit system in fields that
 * every Write method reads, so those methods depend on Export having set them first.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

using Syrofen.Support.LandXML.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Support.LandXML.Export
{
	/// <summary>
	/// Summary description for LandXmlExporter.
	/// </summary>
	public class LandXmlExporter : LandXmlExporterBase
	{
		/// <summary>
		/// Replaced on each Export call and never cleared afterwards.
		/// </summary>
		private LandXmlDataSet m_DataSet;
		private LandXmlNodeExporter m_NodeExporter = new LandXmlNodeExporter();
		private LandXmlPipeExporter m_PipeExporter = new LandXmlPipeExporter();
		private LandXmlWatershedExporter m_WatershedExporter = new LandXmlWatershedExporter(); 
		/// <summary>
		/// Decides only whether the units wrapper is Metric or Imperial.
		/// </summary>
		private UnitSystemIndex m_UnitSystemIndex;

		public LandXmlExporter()
		{
		}

		public void Export(LandXmlDataSet dataSet, string fileName, UnitSystemIndex unitSystem)
		{
			// The writer is created before the try block, so if the file can't be opened, no flush
			// or close is attempted.
			XmlTextWriter writer = new XmlTextWriter(fileName,Encoding.Unicode);

			// These are assigned before any writing because the private Write methods read them
			// rather than taking parameters.
			m_UnitSystemIndex = unitSystem;
			m_DataSet = dataSet;

			try
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();

				writer.WriteStartElement("LandXML");					
				WriteLandXmlAttributes(writer);
					
				// The call order fixes the child order: Project, Units, watersheds, then pipe
				// networks.
				WriteBasicElements(writer);
				WriteWatersheds(writer);
				WritePipeNetworks(writer);

				writer.WriteEndElement();

				writer.WriteEndDocument();
			}
			finally
			{
				// This runs even when a write step throws, so a failed export leaves a partly
				// written file on disk.
				writer.Flush();
				writer.Close();
			}
		}


		private void WriteLandXmlAttributes(XmlTextWriter writer)
		{
			// The time is read once so the date and time attributes describe the same moment.
			DateTime currentDateTime = System.DateTime.Now;

            writer.WriteAttributeString("xmlns", "http://www.landxml.org/schema/LandXML-1.2");
            writer.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xsi:schemaLocation", "http://www.landxml.org/schema/LandXML-1.2 http://www.landxml.org/schema/LandXML-1.2/LandXML-1.2.xsd");

            writer.WriteAttributeString("version", "1.2");
			writer.WriteAttributeString("date", currentDateTime.ToString("yyyy-MM-dd"));
			writer.WriteAttributeString("time", currentDateTime.ToString("HH:mm:ss"));
			// bool.FalseString is "False", and lowering it gives "false", the lexical form XML
			// booleans use.
			writer.WriteAttributeString("readOnly", bool.FalseString.ToLower());
			writer.WriteAttributeString("language", "English");			
		}


		private void WriteBasicElements(XmlTextWriter writer)
		{
			string projectName;
			string projectDesc;

			projectName = (string)m_DataSet.GetElement("Project").GetValue("name");
			projectDesc = (string)m_DataSet.GetElement("Project").GetValue("desc");

			writer.WriteStartElement("Project");
			writer.WriteAttributeString("name",projectName);
			writer.WriteAttributeString("desc",projectDesc);
			writer.WriteEndElement();

			WriteUnits(writer);
		}

	
		private void WriteUnits(XmlTextWriter writer)
		{
			UnitsLandXmlElement el2 = (UnitsLandXmlElement)m_DataSet.GetElement("Units");

			writer.WriteStartElement("Units");

			// Any value other than Si falls through to Imperial, and both branches request the
			// same attributes.
			if (m_UnitSystemIndex == UnitSystemIndex.Si)
			{
				writer.WriteStartElement("Metric");
			}
			else // Imperial
			{
				writer.WriteStartElement("Imperial");
			}
			// The same fourteen unit attribute names are requested for both systems, and
			// BuildAttributeString decides what is written for each.
			BuildAttributeString(writer,el2,"areaUnit");
			BuildAttributeString(writer,el2,"linearUnit");
			BuildAttributeString(writer,el2,"volumeUnit");
			BuildAttributeString(writer,el2,"temperatureUnit");
			BuildAttributeString(writer,el2,"pressureUnit");
			BuildAttributeString(writer,el2,"diameterUnit");
			BuildAttributeString(writer,el2,"widthUnit");
			BuildAttributeString(writer,el2,"heightUnit");
			BuildAttributeString(writer,el2,"velocityUnit");			
			BuildAttributeString(writer,el2,"flowUnit");		
			BuildAttributeString(writer,el2,"angularUnit");			
			BuildAttributeString(writer,el2,"directionUnit");			
			BuildAttributeString(writer,el2,"latLongAngularUnit");	
			BuildAttributeString(writer,el2,"elevationUnit");	
			// The first call closes Metric or Imperial, and the second closes Units.
			writer.WriteEndElement();
			writer.WriteEndElement();

		}

		private void WritePipeNetworks(XmlTextWriter writer)
		{			
			// The PipeNetworks wrapper is written only when there is at least one network, so an
			// empty dataset produces no empty element.
			if (m_DataSet.PipeNetworkCount > 0)
			{
				writer.WriteStartElement("PipeNetworks");			
				for(int i=0; i< m_DataSet.PipeNetworkCount;i++)
				{
					PipeNetworkElement pipeNetwork = m_DataSet.GetPipeNetwork(i);
					writer.WriteStartElement("PipeNetwork");
					
					this.BuildAttributeString(writer,pipeNetwork,"name");
					this.BuildAttributeString(writer,pipeNetwork,"pipeNetType");
					
					// The node exporter is given the pipe element as well as the struct element,
					// and pipes are written after nodes within each PipeNetwork.
					m_NodeExporter.Export(writer,pipeNetwork.StructLandXmlElement,pipeNetwork.PipeLandXmlElement);
					m_PipeExporter.Export(writer,pipeNetwork.PipeLandXmlElement);
					
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}


		private void WriteWatersheds(XmlTextWriter writer)
		{

			// Unlike pipe networks, this step runs with no count check, so the watershed exporter
			// receives whatever GetElement returns.
			WatershedLandXmlElement el = (WatershedLandXmlElement)m_DataSet.GetElement("Watershed");
			m_WatershedExporter.Export(writer,el);
		}


	}
}
