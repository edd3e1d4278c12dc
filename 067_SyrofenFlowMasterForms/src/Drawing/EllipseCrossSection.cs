#region Namespaces
using System;
using System.Drawing;
using Syrofen.Framework;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
#endregion

namespace Syrofen.FlowMaster.Forms.Drawing
{
    /// <summary>
    /// Cross Section Ellipse component of the FlowMaster. Supplies the necessary information to
    /// draw and annotate the Ellipse cross section.
    /// </summary>
    public class EllipseCrossSection : CrossSectionBase
    {
        #region LOCAL DATA ATTRIBUTES

        //
        // private members of class EllipseCrossSection
        //
        private SurfaceLine m_TopLine; 				// top line of the cross section
        /// <summary>
        /// Despite the type name, separate horizontal and vertical diameters let this draw an
        /// ellipse of span by rise.
        /// </summary>
        private Circle m_Ellipse; 				    // ellipse part of ellipse cross section

        private double m_Rise; 						// rise of the ellipse in model units
        private double m_Span; 						// span of the ellipse in model units
        private double m_TopWidth; 					// top width of flow in the cross section in model units
        /// <summary>
        /// Depth is measured upward from the invert, the bottom of the ellipse.
        /// </summary>
        private double m_Depth; 				    // depth of flow in the cross section in model units

        // diameter ruler
        private Ruler m_RulerDiameter = new Ruler();

        // depth ruler
        private Ruler m_RulerDepth = new Ruler();

        // span ruler
        private Ruler m_RulerSpan = new Ruler();

        // scale showing the scale of the cross section drawing
        private Scale m_Scale = new Scale();

        #endregion

        #region EXTERNAL INTERFACES

        /// <summary>
        /// Default Constructor; also calls <see cref=" CrossSectionBase"/> constructor.
        /// </summary>
        /// <param name="aElementEditorModel">the EllipseElementEditorModel (of type 
        /// DomainElementEditorModelBase) tied with the EllipseCrossSection.</param>
        public EllipseCrossSection(DomainElementEditorModelBase aElementEditorModel)
            : base(aElementEditorModel)
        {
            // Reads the worksheet values now. A failed read leaves the fields at zero because the
            // exception is swallowed.
            InitializeValues();
        }

        #region CrossSectionBase Interface

        /// <summary>
        /// Retrieves the EllipseWorksheetElement and converts it to a string containing its
        /// relevant properties.
        /// </summary>
        /// <returns>the EllipseWorksheetElement converted to a string containing its relevant
        /// properties.</returns>
        public override string GenerateProjectDescription()
        {
            // create the beginning of description printout
            string description = TextManager.Current["fmWorksheet"] + ":\t" + EllipseWorksheetElement.Label;

            // include the flow element specific information
            description += "\n" + TextManager.Current["fmFlowElement"] + ":\t" + TextManager.Current["fmEllipticalPipe"];

            // include the friction method
            description += "\n" + TextManager.Current["fmFrictionMethod"] + ":\t" +
                           TextManager.Current[EnumStringReference.Instance.GetReference(EllipseWorksheetElement.SelectedFrictionMethod)];

            // include the solve for variable
            description += "\n" + TextManager.Current["fmSolveFor"] + ":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(EllipseWorksheetElement.WorksheetSolveFor)];

            return description;
        }

        /// <summary>
        /// Gets information from EllipseElementEditorModel, which in turn gets it from the 
        /// current EllipseElement.
        /// </summary>
        public override void InitializeValues()
        {
            // Any exception while reading the worksheet element is swallowed. Fields read before
            // the failure keep their new values.
            try
            {
                m_Rise = EllipseWorksheetElement.Rise;
                m_Span = EllipseWorksheetElement.Span;
                m_TopWidth = EllipseWorksheetElement.TopWidth;
                m_Depth = EllipseWorksheetElement.Depth;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the Ellipse cross section.
        /// </summary>
        /// <param name="aGraphics">the graphics object on which to draw the cross section.</param>
        public override void Draw(Graphics aGraphics)
        {
            // Any exception during drawing is swallowed, so a failure leaves a partly drawn or
            // empty diagram.
            try
            {
                // Set the drawing pane of this CrossSection
                SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);

                // Set aspect ratio and bounding box of since cross section
                RefreshBaseDiagram();

                // Scale to screen appropriate dimensions, and then translate to center of the drawing pane; relate DrawingScaleHorizontal and DrawingScaleVertical
                // to Aspectratio such that the Drawingscales differ so to partition the space by which the drawing differs from the panes dimensions.
                Pen pen = new Pen(Color.Black, 2F);
                // This must follow RefreshBaseDiagram, which recreates the ellipse and top line,
                // and precede TranslateDrawing, since ScaleDrawing assigns absolute sizes and
                // positions.
                ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
                TranslateDrawing(HorizontalTranslate, VerticalTranslate);

                // Draw the cross section outline.
                m_Ellipse.Draw(aGraphics, pen);

                pen.Color = Color.Blue;

                m_TopLine.Draw(aGraphics, pen);

                // Diameter Ruler
                m_RulerDiameter.Text = EllipseElementEditorModel.FieldDefinitionNamed("Rise").Value.ToString() + " " +
                                       EllipseElementEditorModel.FieldDefinitionNamed("Rise").DisplayUnit.Label.ToString();
                // The rise ruler sits 60 units right of the ellipse and the depth ruler 20 units
                // right, so the two vertical rulers do not overlap.
                m_RulerDiameter.x = (int)(m_Ellipse.x + m_Ellipse.m_DiameterHorizontal + 60);
                // Centres the rise ruler vertically on the ellipse.
                m_RulerDiameter.y = (int)(m_Ellipse.y + m_Ellipse.m_DiameterVertical / 2d);
                m_RulerDiameter.m_Length = m_Ellipse.m_DiameterVertical;
                m_RulerDiameter.m_Angle = 90;
                m_RulerDiameter.Draw(aGraphics);

                // Depth Ruler
                m_RulerDepth.Text = EllipseElementEditorModel.FieldDefinitionNamed("NormalDepth").Value.ToString() + " " +
                                    EllipseElementEditorModel.FieldDefinitionNamed("NormalDepth").DisplayUnit.Label.ToString();
                m_RulerDepth.x = (int)(m_Ellipse.x + m_Ellipse.m_DiameterHorizontal + 20);
                // Centres the depth ruler between the water line and the bottom of the ellipse.
                m_RulerDepth.y = (int)((m_TopLine.y2 + m_Ellipse.y + m_Ellipse.m_DiameterVertical) / 2);
                // Length is from the water line down to the ellipse bottom, which is the scaled
                // depth.
                m_RulerDepth.m_Length = m_Ellipse.y + m_Ellipse.m_DiameterVertical - m_TopLine.y2;
                m_RulerDepth.m_Angle = 90;
                m_RulerDepth.Draw(aGraphics);

                // Horizontal Ruler
                m_RulerSpan.Text = EllipseElementEditorModel.FieldDefinitionNamed("Span").Value.ToString() + " " +
                                   EllipseElementEditorModel.FieldDefinitionNamed("Span").DisplayUnit.Label.ToString();
                // The top line is centred on the span, so its midpoint is also the horizontal
                // centre of the ellipse.
                m_RulerSpan.x = (int)((m_TopLine.x2 + m_TopLine.x1) / 2);
                // Places the span ruler 20 units below the bottom of the ellipse.
                m_RulerSpan.y = (int)(m_Ellipse.y + m_Ellipse.m_DiameterVertical + 20);
                m_RulerSpan.m_Length = m_Ellipse.m_DiameterHorizontal;
                m_RulerSpan.Draw(aGraphics);

                // Scale
                m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
                m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
                // The scale marker reads the aspect ratio of this cross section, so it must be set
                // after the diagram is refreshed.
                m_Scale.m_AspectRatio = m_AspectRatio;
                m_Scale.Draw(aGraphics);
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #endregion

        #region INTERNAL IMPLEMENTATION
        /// <summary>
        /// re-initializes the necessary cross section drawing elements and scales them appropriately,
        /// should it not be desirable to scale the drawing to the current m_AspectRatio.
        /// </summary>
        public override void RefreshBaseDiagram()
        {
            //
            // RefreshBaseDiagram re-initializes the necessary cross section drawing elements and scales them appropriately,
            // should it not be desirable to scale the drawing to the current m_AspectRatio.
            //

            // Initialize
            m_Ellipse = new Circle();
            // New objects are created on every refresh, so the previous Draw's geometry never
            // carries over.
            m_TopLine = new SurfaceLine();

            // Scale drawing 
            ScaleDrawing(AspectRatio, 1);
        }

        /// <summary>
        /// Sets the dimensions of the bounding box with edges along the following borders of the cross section: topbound = top border of the ellipse, 
        /// leftbound = left border of the ellipse, rightbound = right border of the ellipse, bottomeound = bottom border of the ellipse.
        /// </summary>
        public override void RefreshBoundingBox()
        {
            //
            // RefreshBoundingBox() determines the max and min values of the points in each of the cross section components
            // and creates a bounding box by assigning those values to the cross sections edges
            //

            // Initialize the bounds
            m_TopBound = m_Ellipse.y;
            // The bounds are the ellipse's own box. The water line always lies within it when
            // depth is between 0 and the rise.
            m_BottomBound = m_Ellipse.y + m_Ellipse.m_DiameterVertical;
            m_LeftBound = m_Ellipse.x;
            m_RightBound = m_Ellipse.x + m_Ellipse.m_DiameterHorizontal;
        }

        /// <summary>
        /// Sets scaling parameters (the various y and x coordinates individually as well as the surface line and ellipse dimensions), so as to properly
        /// scale the drawing to display properly upon screen.
        /// </summary>
        /// <param name="aScaleHorizontal">horizontal scaling factor</param>
        /// <param name="aScaleVertical">vertical scaling factor</param>
        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            //
            // ScaleDrawing sets the x, and y parameters, individually for the cross sections surface and regular lines, as well as
            // for the overall ellipse.
            //

            m_Ellipse.m_DiameterHorizontal = (float)m_Span * aScaleHorizontal;
            // The ellipse position is not set here; only TranslateDrawing moves it.
            m_Ellipse.m_DiameterVertical = (float)m_Rise * aScaleVertical;

            // The water line is placed rise minus depth below the ellipse top. Example: rise 4,
            // depth 1, scale 1 gives y = 3.
            m_TopLine.y1 = (float)(m_Rise - m_Depth) * aScaleVertical;
            m_TopLine.y2 = m_TopLine.y1;

            // Centres the water line on the span. Example: span 6, top width 4.5 gives x1 = 0.75
            // and x2 = 5.25.
            m_TopLine.x1 = (float)((m_Span - m_TopWidth) / 2) * aScaleHorizontal;
            m_TopLine.x2 = (float)(m_TopLine.x1 + m_TopWidth * aScaleHorizontal);

        }

        /// <summary>
        /// translates the possition of all the points of the cross section horizontaly and verticaly.
        /// </summary>
        /// <param name="x">distance by which to translate the cross sections points horizontaly.</param>
        /// <param name="y">distance by which to translate the cross sections points verticaly.</param>
        private void TranslateDrawing(float x, float y)
        {
            //
            // TranslateDrawing translates the possition of all the points of the cross section horizontaly, x, and verticaly, y
            // by calling the appropriate function for the drawing memebers.
            //
            m_TopLine.Translate(x, y);
            // The ellipse and top line must be shifted together to stay aligned.
            m_Ellipse.Translate(x, y);
        }
        #endregion

        #region Properties

        private EllipseElementEditorModel EllipseElementEditorModel
        {
            get
            {
                // Throws InvalidCastException if the editor model passed to the constructor is not
                // of this type.
                return (EllipseElementEditorModel)ElementEditorModel;
            }
        }

        private EllipseWorksheetElement EllipseWorksheetElement
        {
            get
            {
                // The element is read from the editor model on every access, so it reflects
                // whatever element is current at that moment.
                return (EllipseWorksheetElement)((FlowMasterElementEditorModel)EllipseElementEditorModel).CurrentElement;
            }
        }
        #endregion
    }
}
