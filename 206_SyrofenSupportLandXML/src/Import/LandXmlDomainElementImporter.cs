using System;
using System.Globalization;
using System.Xml;

using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Description of LandXmlDomainElementImporter.
	/// </summary>
	public abstract class LandXmlDomainElementImporter: LandXmlElementImporter
	{
		#region Fields
        /// <summary>
        /// Import stops at the first node shallower than this depth. Only children at depth 4 or
        /// deeper belong to the section being read.
        /// </summary>
        protected const int TRIGGER_DEPTH = 4;

		private PipeNetworkElement m_CurrentNetwork;
		#endregion
		
		#region Constructor
		public LandXmlDomainElementImporter(LandXmlDataSet dataSet, LandXmlImporter importer): base(dataSet, importer)
		{
		}
		#endregion
		
		#region Properties
		protected PipeNetworkElement Network
		{
			get
			{
				return m_CurrentNetwork;
			}
		}
		
		protected DomainElementLandXmlElement CurrentDomainElement
		{
			get
			{
				return (DomainElementLandXmlElement)CurrentElement;
			}
		}
		
		protected abstract string ElementName { get; }

		#endregion
		
		#region Overridden Methods
		/// <summary>
		/// Imports.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public override void Import(XmlReader reader)
		{
			// The node that ends the loop has already been consumed, so the caller resumes with
			// the reader on that shallower node.
			while (reader.Read() && reader.Depth >= TRIGGER_DEPTH)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					// Only an element named ElementName starts a new row. Every other element goes
					// to ImportElement and applies to the row created or selected most recently.
					if (reader.Name == ElementName)
					{
						CreateElement(reader);
					}
					else
					{
						ImportElement(reader.Name, reader);	
					}
				}
			}
		}

	    /// <summary>
	    /// Imports element.
	    /// </summary>
	    /// <param name="elementName">The element name.</param>
	    /// <param name="reader">The reader.</param>
	    protected abstract void ImportElement(string elementName, XmlReader reader);

	    #endregion
		
		#region Methods
		
		/// <summary>
		/// Reads the base element data.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected abstract void ReadBaseElementData(XmlReader reader);

	    /// <summary>
		/// Sets the parent network element which since domain elements will be children of networks.
	    /// </summary>
	    /// <param name="network">The network.</param>
		public void SetCurrentNetworkElement(PipeNetworkElement network)
		{
			// The network has to be stored before SetCurrentElement runs, because subclasses
			// choose their table from Network.
			m_CurrentNetwork = network;
			SetCurrentElement();
		}
		
		/// <summary>
		/// Creates the element.
		/// </summary>
		/// <param name="reader">The reader.</param>
		private void CreateElement(XmlReader reader)
		{
			// Read in the base element data
			string name = reader.GetAttribute("name");
			
			// A repeated name updates the existing row instead of adding a second one. A pipe row
			// may already exist because a structure's Invert created it first.
			if (CurrentDomainElement.ElementExists(name))
			{
				CurrentDomainElement.SetCurrentRow(name);
			}
			else
			{
				// New rows are tagged with the owning network's name.
				CurrentDomainElement.AddElement(name, Network.GetValue("name").ToString());
			}
			ReadBaseElementData( reader);
		}

        /// <summary>
        /// Reads the center data.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected virtual void ReadCenter(XmlReader reader)
        {
            // If the element has a pntRef attribute, it supplies the point; otherwise the element
            // text does. A point that is not two numbers (such as a point name) is skipped.
            string coords = reader.GetAttribute("pntRef");
            if (coords == null)
            {
                coords = reader.ReadString();
            }

            // Values must be separated by single spaces. The first value is the northing and the
            // second the easting, so "5000.0 2000.0" gives Y=5000 and X=2000.
            string[] vals = coords.Split(new char[] {' '});
            double y;
            double x;
            if (vals.Length < 2
                || !double.TryParse(vals[0], NumberStyles.Float | NumberStyles.AllowThousands, USCulture, out y)
                || !double.TryParse(vals[1], NumberStyles.Float | NumberStyles.AllowThousands, USCulture, out x))
            {
                return;
            }

            CurrentElement.SetValue("X", x);
            CurrentElement.SetValue("Y", y);
        }

        #endregion
    }
}
