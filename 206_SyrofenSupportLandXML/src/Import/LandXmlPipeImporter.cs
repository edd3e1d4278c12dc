using System.Xml;

using Syrofen.Support.LandXML.Data;

namespace Syrofen.Support.LandXML.Import
{
	/// <summary>
	/// Description of LandXmlPipeImporter.
	/// </summary>
	public class LandXmlPipeImporter : LandXmlDomainElementImporter
	{		
		#region Constructor
		public LandXmlPipeImporter(LandXmlDataSet dataSet, LandXmlImporter importer ): base(dataSet, importer)
		{
		}
		#endregion
		
		#region Properties
        protected override string ElementName
        {
            // Pipe elements start a new pipe row; the elements in ImportElement fill that row.
            get { return "Pipe"; }
        }

	    #endregion

		#region Overridden Methods
		
	    /// <summary>
	    /// Imports element.
	    /// </summary>
	    /// <param name="elementName">The element name.</param>
	    /// <param name="reader">The reader.</param>
	    protected override void ImportElement(string elementName, XmlReader reader)
	    {
	        // Each shape element overwrites pipeShape, so if a pipe holds more than one shape, the
	        // last one read wins. Names not listed here are ignored.
	        switch (elementName)
	        {
	            case "CircPipe":
	                ReadCircPipe(reader);
	                break;
	            case "EggPipe":
	                ReadEggPipe(reader);
	                break;
	            case "ElliPipe":
	                ReadEllipsePipe(reader);
	                break;
	            // PipeFlow is recognised but its data is not stored.
	            case "PipeFlow":
	                break;
	            case "RectPipe":
	                ReadRectanglePipe(reader);
	                break;
	            case "Channel":
	                ReadTrapezoidalPipe(reader);
	                break;
	            case "Center":
	                ReadCenter(reader);
	                break;
	            case "Feature":
	                ReadMXData(reader, CurrentDomainElement);
	                break;
	        }
	    }

	    protected override void ReadCenter(XmlReader reader)
	    {
	        // The flag records that X and Y came from the file, so pipes without a Center element,
	        // or with one whose point could not be read, can be told apart.
	        this.CurrentElement.SetValue("X", double.NaN);
            base.ReadCenter(reader);
	        this.CurrentElement.SetValue("hasCenter", !double.IsNaN((double)this.CurrentElement.GetValue("X")));
	    }


        /// <summary>
        /// Reads the circ pipe.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected void ReadCircPipe(XmlReader reader)
        {
            // The shape is stored as the integer value of PipeLandXmlElement.PipeShape, not as the
            // enum itself.
            CurrentElement.SetValue("pipeShape", (int)PipeLandXmlElement.PipeShape.Circle);
            SetAttributeValue(reader, "diameter");
            SetAttributeValue(reader, "mannings");
            SetAttributeValue(reader, "material");
            SetAttributeValue(reader, "hazenwilliams");
        }

        /// <summary>
        /// Reads the egg pipe.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected void ReadEggPipe(XmlReader reader)
        {
            CurrentElement.SetValue("pipeShape", (int)PipeLandXmlElement.PipeShape.Egg);
            SetAttributeValue(reader, "height");
            SetAttributeValue(reader, "span");
            SetAttributeValue(reader, "mannings");
            SetAttributeValue(reader, "material");
            SetAttributeValue(reader, "hazenwilliams");
        }

        /// <summary>
        /// Reads the ellipse pipe.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected void ReadEllipsePipe(XmlReader reader)
        {
            CurrentElement.SetValue("pipeShape", (int)PipeLandXmlElement.PipeShape.Ellipse);
            SetAttributeValue(reader, "height");
            SetAttributeValue(reader, "span");
            SetAttributeValue(reader, "mannings");
            SetAttributeValue(reader, "material");
            SetAttributeValue(reader, "hazenwilliams");
        }

        /// <summary>
        /// Reads the rectangle pipe.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected void ReadRectanglePipe(XmlReader reader)
        {
            CurrentElement.SetValue("pipeShape", (int)PipeLandXmlElement.PipeShape.Box);
            SetAttributeValue(reader, "height");
            SetAttributeValue(reader, "width");
            SetAttributeValue(reader, "mannings");
            SetAttributeValue(reader, "material");
            SetAttributeValue(reader, "hazenwilliams");
        }

        /// <summary>
        /// Reads the trapezoidal pipe.
        /// </summary>
        protected void ReadTrapezoidalPipe(XmlReader reader)
        {
            CurrentElement.SetValue("pipeShape", (int)PipeLandXmlElement.PipeShape.Trapezoid);
            SetAttributeValue(reader, "height");
            // Channels are stored as a trapezoidal shape described by a top width and a bottom
            // width.
            SetAttributeValue(reader, "widthTop");
            SetAttributeValue(reader, "widthBottom");
            SetAttributeValue(reader, "mannings");
            SetAttributeValue(reader, "material");
            SetAttributeValue(reader, "hazenwilliams");

        }

        /// <summary>
        /// Reads the base element data.
        /// </summary>
        /// <param name="reader">The reader.</param>
	    protected override void ReadBaseElementData(XmlReader reader)
	    {
            // These values come from the Pipe element's own attributes and are read every time the
            // name appears, including when the row was created earlier by an Invert.
            SetAttributeValue(reader, "refStart");
            SetAttributeValue(reader, "refEnd");
            SetAttributeValue(reader, "length");
            SetAttributeValue(reader, "slope");
            SetAttributeValue(reader, "desc");
	    }

        /// <summary>
        /// Sets the current element.
        /// </summary>
	    protected override void SetCurrentElement()
	    {
	        // Pipes go into the current network's pipe table, so SetCurrentNetworkElement must be
	        // called before Import.
	        SetCurrentElement(Network.PipeLandXmlElement);
	    }

	    #endregion
	}
}
