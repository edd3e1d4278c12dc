using System;
using System.Xml;

using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Description of LandXmlWatershedImporter.
	/// </summary>
	public class LandXmlWatershedImporter: LandXmlElementImporter
	{
		public LandXmlWatershedImporter(LandXmlDataSet dataSet, LandXmlImporter importer): base(dataSet, importer)
		{

		}

		#region Overridden Methods
		
		/// <summary>
		/// Imports.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void Import(XmlReader reader)
		{
			SetCurrentElement();

		    while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Only a shallower element ends the loop, unlike the base importer. End tags
                    // and text at lower depths are passed over.
                    if (reader.Depth < 4) // trigger to exit element - Note: Element should be at depth 3.  If missed, need to exit, expecting our caller (the main importer) to end the containing element.
                    {
                        break;
                    }
                    
                    switch (reader.Name)
                    {
                        case "Watershed":
                            {
                                // Each Watershed adds a new row, even for a name already seen. The
                                // points and features that follow apply to the row added last.
                                CreateWatershed(reader);
                                break;
                            }
                        case "Outlet":
                            {
                                ReadOutlet(reader);
                                break;
                            }
                        case "PntList2D":
                            {
                                Read2DPoints(reader);
                                break;
                            }
                        case "PntList3D":
                            {
                                Read3DPoints(reader);
                                break;
                            }
                        case "Feature":
                            {
                                ReadMXData(reader, WatershedElement);
                                break;
                            }
            		}
            }
            }
		}

		private void CreateWatershed(XmlReader reader)
		{
			string name = reader.GetAttribute("name");
			WatershedElement.AddElement(name);
			// read base attributes for the watershed
			ReadBaseElementData(reader);
		}
		
		/// <summary>
		/// Reads the base element data.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected void ReadBaseElementData(XmlReader reader)
		{
            SetAttributeValue(reader, "area");
		}
		
		protected override void SetCurrentElement()
		{
			SetCurrentElement(DataSet.GetElement("Watershed"));
		}
		#endregion
		
		#region Watershed Reading Methods

		/// <summary>
		/// The Outlet element is accepted and deliberately ignored.
		/// </summary>
		private void ReadOutlet(XmlReader reader)
		{
			// depricated - no element in our schema
		}
		
		private void Read2DPoints(XmlReader reader)
		{
			string val = reader.ReadString().Trim();
			// Values must be separated by single spaces and come as northing–easting pairs. For
			// example, "100 200 110 210" gives (x=200, y=100) and (x=210, y=110). An odd count
			// fails on the last pair.
			string[] arr = val.Split(new char[]{' '});
			
			int len = arr.Length;
			
			double x=0;
			double y=0;
			
			string watershedName = (string)WatershedElement.GetValue("name");
			
			for (int i=0; i < len; i+=2)
			{
				y = Convert.ToDouble(arr[i], USCulture);
				x = Convert.ToDouble(arr[i+1], USCulture);
				
				// Z is always stored as 0 for 2D outlines.
				this.WatershedElement.AddCoordinate(watershedName, x, y, 0);
			}
		}

		private WatershedLandXmlElement WatershedElement
		{
			get
			{
				return (WatershedLandXmlElement)CurrentElement;
			}
		}
		
		private void Read3DPoints(XmlReader reader)
		{
			string val = reader.ReadString().Trim();
			string[] arr = val.Split(new char[]{' '});
			
			int len = arr.Length;
			
			double x=0;
			double y=0;
			
			string watershedName = (string)WatershedElement.GetValue("name");
			
			// Like 2D lists, triples are read in northing easting z order, and the z value is dropped. For
			// example, "1 2 3 4 5 6" gives (x=2, y=1) and (x=5, y=4).
			for (int i=0; i < len; i+=3)
			{
				y = Convert.ToDouble(arr[i], USCulture);
				x = Convert.ToDouble(arr[i+1], USCulture);

				this.WatershedElement.AddCoordinate(watershedName, x, y, 0);
			}
		}		
		#endregion
	}
}
