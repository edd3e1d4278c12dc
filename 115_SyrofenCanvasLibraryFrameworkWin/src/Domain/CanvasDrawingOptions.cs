/*
 * Holds the line widths, text height multiplier and background color used when drawing a canvas.
 * Each field starts from its DEFAULT_ constant, and Read falls back to the same constant for any
 * attribute that is missing. Clone, CopyFrom, Read and Write each list all six values by hand, so
 * a new setting has to be added to all four methods to be kept.
 */
using Syrofen.Support.Support;  
using Syrofen.Support.User;
using Syrofen.Support.Storage;
using System;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
    public class CanvasDrawingOptions : ICanvasDrawingOptions
    {
        #region Constructors

        public CanvasDrawingOptions()
        {
        }

        /// <summary>
        /// Only the background color is taken from the argument; the other values keep their field
        /// defaults.
        /// </summary>
        public CanvasDrawingOptions(DrawingColor backgroundColor)
        {
            this.BackgroundColor = backgroundColor;

        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            CanvasDrawingOptions co = new CanvasDrawingOptions();
            
            // Fields are copied directly, so the clone gets the same values without running the
            // property setters.
            co.m_doubleTextHeightMultiplier = this.m_doubleTextHeightMultiplier;
            co.m_doubleGroundElevationLineWidth = this.m_doubleGroundElevationLineWidth;
            co.m_doubleStructureLineWidth = this.m_doubleStructureLineWidth;
            co.m_doubleHydraulicGradeLineWidth = this.m_doubleHydraulicGradeLineWidth;
            co.m_doubleEnergyGradeLineWidth = this.m_doubleEnergyGradeLineWidth;
            co.m_DrawingColorBackgroundColor = this.m_DrawingColorBackgroundColor;
	        
            return co;
        }


        public void CopyFrom(object drawingOptions)
        {
            CanvasDrawingOptions drawOptions = drawingOptions as CanvasDrawingOptions;

            // Any argument that is not a CanvasDrawingOptions, including null, leaves every value
            // unchanged.
            if(drawOptions != null)
            {
                m_doubleTextHeightMultiplier = drawOptions.m_doubleTextHeightMultiplier;
                m_doubleGroundElevationLineWidth = drawOptions.m_doubleGroundElevationLineWidth;
                m_doubleStructureLineWidth = drawOptions.m_doubleStructureLineWidth;
                m_doubleHydraulicGradeLineWidth = drawOptions.m_doubleHydraulicGradeLineWidth;
                m_doubleEnergyGradeLineWidth = drawOptions.m_doubleEnergyGradeLineWidth;
                m_DrawingColorBackgroundColor = drawOptions.m_DrawingColorBackgroundColor;
            }
        }

        #endregion

        #region ICanvasDrawingOptions Members

        public double TextHeightMultiplier
        {
            get { return m_doubleTextHeightMultiplier; }
            set { m_doubleTextHeightMultiplier = value; }
        }

        public double GroundElevationLineWidth
        {
            get { return m_doubleGroundElevationLineWidth; }
            set { m_doubleGroundElevationLineWidth = value; }
        }

        public double StructureLineWidth
        {
            get { return m_doubleStructureLineWidth; }
            set { m_doubleStructureLineWidth = value; }
        }

        public double HydraulicGradeLineWidth
        {
            get { return m_doubleHydraulicGradeLineWidth; }
            set { m_doubleHydraulicGradeLineWidth = value; }
        }

        public double EnergyGradeLineWidth
        {
            get { return m_doubleEnergyGradeLineWidth; }
            set { m_doubleEnergyGradeLineWidth = value; }
        }

        public DrawingColor BackgroundColor
        {
            get { return m_DrawingColorBackgroundColor; }
            set { m_DrawingColorBackgroundColor = value; }
        }

        #endregion

        #region IStorageAtom Members

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;

            // The element is named "DrawingOptions" rather than by Name. Read does not check which
            // element it is on.
            xmlStream.WriteStartElement("DrawingOptions");
            xmlStream.WriteAttribute("TextHeightMultiplier", TextHeightMultiplier);
            xmlStream.WriteAttribute("GroundElevationLineWidth", GroundElevationLineWidth);
            xmlStream.WriteAttribute("StructureLineWidth", StructureLineWidth);
            xmlStream.WriteAttribute("HydraulicGradeLineWidth", HydraulicGradeLineWidth);
            xmlStream.WriteAttribute("EnergyGradeLineWidth", EnergyGradeLineWidth);
            xmlStream.WriteAttribute("BackgroundColor", BackgroundColor);
            xmlStream.WriteEndElement();
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            // Read moves one content node forward and then reads attributes from that node, so the
            // stream must sit just before the element that Write produced.
            xmlStream.NextContentNode();
            // Each attribute is read on its own, and a missing one gets its DEFAULT_ value. For
            // example, a file without StructureLineWidth reads that width as 0.05.
            TextHeightMultiplier = xmlStream.ReadDoubleAttribute("TextHeightMultiplier", DEFAULT_TEXT_HEIGHT_MULTIPLIER);
            GroundElevationLineWidth = xmlStream.ReadDoubleAttribute("GroundElevationLineWidth", DEFAULT_GROUND_ELEVATION_LINE_WIDTH);
            StructureLineWidth = xmlStream.ReadDoubleAttribute("StructureLineWidth", DEFAULT_STRUCTURE_LINE_WIDTH);
            HydraulicGradeLineWidth = xmlStream.ReadDoubleAttribute("HydraulicGradeLineWidth", DEFAULT_HYDRAULIC_GRADE_LINE_WIDTH);
            this.EnergyGradeLineWidth = xmlStream.ReadDoubleAttribute("EnergyGradeLineWidth", DEFAULT_ENERGY_GRADE_LINE_WIDTH); 

            this.BackgroundColor = xmlStream.ReadDrawingColorAttribute("BackgroundColor", DEFAULT_BACKGROUND_COLOR);
        }


        #endregion

        #region INamable Members

        public string Name
        {
            get { return "CanvasDrawingOptions"; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Consts are compile-time values, so declaring them below the fields that use them has no
        /// effect on the result.
        /// </summary>
        private double m_doubleTextHeightMultiplier = DEFAULT_TEXT_HEIGHT_MULTIPLIER;
        private const double DEFAULT_TEXT_HEIGHT_MULTIPLIER = 1.0;
        private double m_doubleGroundElevationLineWidth = DEFAULT_GROUND_ELEVATION_LINE_WIDTH;
        private const double DEFAULT_GROUND_ELEVATION_LINE_WIDTH = 0.0;
        private double m_doubleStructureLineWidth = DEFAULT_STRUCTURE_LINE_WIDTH;
        private const double DEFAULT_STRUCTURE_LINE_WIDTH = .05; 
        private double m_doubleHydraulicGradeLineWidth = DEFAULT_HYDRAULIC_GRADE_LINE_WIDTH;
        private const double DEFAULT_HYDRAULIC_GRADE_LINE_WIDTH = .05;
        private double m_doubleEnergyGradeLineWidth = DEFAULT_ENERGY_GRADE_LINE_WIDTH;
        private const double DEFAULT_ENERGY_GRADE_LINE_WIDTH = .05;
        /// <summary>
        /// Static fields are initialized before any instance exists, so this instance initializer
        /// always sees the color declared below.
        /// </summary>
        private DrawingColor m_DrawingColorBackgroundColor = DEFAULT_BACKGROUND_COLOR;
        /// <summary>
        /// A DrawingColor value can't be a const, so the default is static readonly. All four
        /// channels at 255 give opaque white, the same fallback the color attribute models use.
        /// </summary>
        private static readonly DrawingColor DEFAULT_BACKGROUND_COLOR = new DrawingColor(255, 255, 255, 255);

        #endregion
    }
}
