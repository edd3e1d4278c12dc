/*
 * Reads the name and desc attributes of the element the reader is on into a new row of the data
 * set's Project element. The reader is never advanced.
 */
using System.Xml;

using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Description of LandXmlProjectImporter.
	/// </summary>	
	public class LandXmlProjectImporter: LandXmlElementImporter
	{
		#region Constructor
		public LandXmlProjectImporter(LandXmlDataSet dataSet, LandXmlImporter importer): base(dataSet, importer)
		{
		}
		#endregion
		
		#region Overrides Methods
		/// <summary>
		/// Imports.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void Import(System.Xml.XmlReader reader)
		{
			// Runs first so that the Project element is current when AddElement adds the row and
			// the attributes are written into it.
			SetCurrentElement();
			(this.CurrentElement as LandXmlDataTableElement).AddElement();
			SetAttributeValue(reader, "name");
			SetAttributeValue(reader, "desc");
		}

	    /// <summary>
	    /// Sets the current element.
	    /// </summary>
		protected override void SetCurrentElement()
		{
			SetCurrentElement(DataSet.GetElement("Project"));
		}

	    #endregion
	}
}
