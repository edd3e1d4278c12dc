/*
 * Imports the structures of one pipe network. The inherited Import loop creates or selects a row
 * named by each Struct element and reads its rim, sump and desc attributes. It then passes child
 * elements to ImportElement, which sets the structure type, sizes, centre point, features and
 * inverts. SetCurrentNetworkElement must be called before Import, because rows go into that
 * network's Struct element and are tagged with its name. Invert children also write invert
 * elevations onto the network's pipe rows.
 */
using System;
using System.Xml;

using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Description of LandXmlStructImporter.
	/// </summary>
	public class LandXmlStructImporter : LandXmlDomainElementImporter
	{
		#region Constructor
		public LandXmlStructImporter(LandXmlDataSet dataSet, LandXmlImporter importer ): base(dataSet, importer)
		{
		}
		#endregion
		
		#region Overridden Methods

        protected override string ElementName
        {
            get { return "Struct"; }
        }

	    /// <summary>
	    /// Imports element.
	    /// </summary>
	    /// <param name="elementName">The element name.</param>
	    /// <param name="reader">The reader.</param>
	    protected override void ImportElement(string elementName, XmlReader reader)
	    {
            // Child elements not listed here are ignored, and the base loop goes on reading.
            switch (elementName)
            {
                case "CircStruct":
                    ReadCircStruct(reader);
                    break;
                case "RectStruct":
                    ReadRectStruct(reader);
                    break;
                case "InletStruct":
                    ReadInlet(reader);
                    break;
                case "OutletStruct":
                    ReadOutlet(reader);
                    break;
                case "Invert":
                    ReadInvert(reader);
                    break;
                case "Center":
                    ReadCenter(reader);
                    break;
                case "Connection":
                    ReadConnection(reader);
                    break;
                case "Feature":
                    ReadMXData(reader, CurrentDomainElement);
                    break;
            }
	    }

	    /// <summary>
	    /// Sets the current element.
	    /// </summary>
	    protected override void SetCurrentElement()
	    {
	        SetCurrentElement(Network.StructLandXmlElement);
	    }

	    #endregion
		
		#region Methods

	    protected void ReadInvert(XmlReader reader)
	    {
	        string pipeRef = reader.GetAttribute("refPipe");
	        double elevation = Convert.ToDouble(reader.GetAttribute("elev"), USCulture);
	        string direction = reader.GetAttribute("flowDir");

	        // A structure can name a pipe before that pipe's Pipe element is read. The row is
	        // created here under the network's name, so the later Pipe element selects this row
	        // instead of adding another one.
	        if (!Network.PipeLandXmlElement.ElementExists(pipeRef))
	        {
	            Network.PipeLandXmlElement.AddElement(pipeRef, Network.GetValue("name").ToString());
	        }
	        else
	        {
	            Network.PipeLandXmlElement.SetCurrentRow(pipeRef);
	        }

            // The direction is compared without regard to case. "in" is stored as the pipe's
            // stopInvert and "out" as its startInvert. Any other value leaves the pipe unchanged.
            switch (direction.ToLower())
	        {
	            case "in":
	                Network.PipeLandXmlElement.SetValue("stopInvert", elevation);
	                break;
	            case "out":
                    Network.PipeLandXmlElement.SetValue("startInvert", elevation);
	                break;
	            default:
                    break;
	        }

	        // The sump keeps the lowest invert seen. An unset (NaN) or higher value is replaced.
	        // For example, with elevSump 101.2, an invert of 100.5 sets it to 100.5, while an
	        // invert of 102.0 leaves it at 101.2.
	        double elevSump = (double)CurrentElement.GetValue("elevSump");
	        if (double.IsNaN(elevSump) || elevation < elevSump)
	        {
	            CurrentElement.SetValue("elevSump", elevation);
	        }
	    }

	    protected override void ReadBaseElementData(XmlReader reader)
	    {
            SetAttributeValue(reader, "elevRim");
            SetAttributeValue(reader, "elevSump");
            SetAttributeValue(reader, "desc");
	    }

        private void ReadCircStruct(XmlReader reader)
        {
            CurrentElement.SetValue("StructType", (int)StructLandXmlElement.StructType.Circular);
            SetAttributeValue(reader, "diameter");
            SetAttributeValue(reader, "lossCoeff");
        }

        private void ReadRectStruct(XmlReader reader)
        {
            CurrentElement.SetValue("StructType", (int)StructLandXmlElement.StructType.Rectangular);
            SetAttributeValue(reader, "length");
            SetAttributeValue(reader, "width");
            SetAttributeValue(reader, "lossCoeff");
        }

        private void ReadInlet(XmlReader reader)
        {
            CurrentElement.SetValue("isInlet", true);
            // A negative StructType counts as unset. An inlet keeps a Circular or Rectangular type
            // read before it, but a CircStruct or RectStruct read after it overwrites Inlet.
            if ((int)CurrentElement.GetValue("StructType") < 0)
            {
                CurrentElement.SetValue("StructType", (int)StructLandXmlElement.StructType.Inlet);
            }
        }

        private void ReadOutlet(XmlReader reader)
        {
            // Unlike ReadInlet, this overwrites any structure type set earlier. ReadConnection
            // does the same.
            CurrentElement.SetValue("StructType", (int)StructLandXmlElement.StructType.Outlet);
        }

        private void ReadConnection(XmlReader reader)
        {
            CurrentElement.SetValue("StructType", (int)StructLandXmlElement.StructType.Connection);
        }
	    #endregion		
	}

}
