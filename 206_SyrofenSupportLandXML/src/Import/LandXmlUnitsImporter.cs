/*
 * Adds one row to the data set's Units element and copies the unit attributes of the reader's
 * current element into it. The reader is never advanced.
 */
using System.Xml;

using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Description of LandXmLUnitsImporter.
	/// </summary>
	public class LandXmlUnitsImporter: LandXmlElementImporter
	{
		#region Constructor

		public LandXmlUnitsImporter(LandXmlDataSet dataSet, LandXmlImporter importer ): base(dataSet, importer)
		{
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Import calls this itself, so no network or other state has to be set before it.
		/// </summary>
		protected override void SetCurrentElement()
		{
			SetCurrentElement(DataSet.GetElement("Units"));
		}
		
		public override void Import(XmlReader reader)
		{
			// Must run before AddElement, so the new row goes into the Units element and the
			// attributes below are written there.
			SetCurrentElement();
			(this.CurrentElement as LandXmlDataTableElement).AddElement();
			SetAttributeValue(reader, "linearUnit");
			SetAttributeValue(reader, "areaUnit");
			SetAttributeValue(reader, "volumeUnit");
			SetAttributeValue(reader, "diameterUnit");
			SetAttributeValue(reader, "widthUnit");
			SetAttributeValue(reader, "heightUnit");
			SetAttributeValue(reader, "elevationUnit");
		}
		#endregion
	}
}
