#region Namespaces
using System;
using System.Drawing;
using Syrofen.Framework;
using Syrofen.Support.Support;

using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
#endregion

namespace Syrofen.FlowMaster.Forms.Drawing
{
    /// <summary>
    /// Cross Section Ditch Inlet on Grade component of the FlowMaster. Supplies the necessary information to
    /// draw and annotate the Ditch Inlet on Grade cross section.
    /// </summary>
    public class DitchInletOnGradeCrossSection : CrossSectionBase
    {
        #region LOCAL DATA ATTRIBUTES

        //
        // private members of class DitchInletOnGradeCrossSection
        //
        private SurfaceLine m_TopLine; 	// top line of the cross section
        private Line m_BottomLine; 		// bottom line of the cross section
        private Line m_LeftLine; 		// left side slope line of the cross section
        private Line m_RightLine; 		// right side slope line of the cross section

        /// <summary>
        /// Model-unit values are copied here by InitializeValues and are not refreshed from the
        /// worksheet element when Draw is called.
        /// </summary>
        private double m_BottomWidth; 	// bottom width of the cross section in model units
        private double m_Depth; 		// depth of flow in the cross section in model units
        private double m_LeftSideSlope; 	// left side slope of the cross section in model units
        private double m_RightSideSlope; 	// right side slope of the cross section in model units
        private double m_TopWidth; 		// top width of flow in the cross section in model units

        // horizontal ruler on the top line of the cross section
        private Ruler m_RulerBottomWidth = new Ruler();
        // vertical ruler from the top to the bottom line of the cross section
        private Ruler m_RulerDepth = new Ruler();

        // scale showing the scale of the cross section drawing
        private Scale m_Scale = new Scale();

        #endregion

        #region EXTERNAL INTERFACES

        /// <summary>
        /// Default Constructor; also calls <see cref=" CrossSectionBase"/> constructor.
        /// </summary>
        /// <param name="aElementEditorModel">the DitchInletOnGradeElementEditorModel (of type 
        /// DomainElementEditorModelBase) tied with the DitchInletOnGradeCrossSection.</param>
        public DitchInletOnGradeCrossSection(DomainElementEditorModelBase aElementEditorModel)
            : base(aElementEditorModel)
        {
            // Reads the worksheet values now. A failed read leaves the fields at zero because the
            // exception is swallowed.
            InitializeValues();
        }

        #region CrossSectionBase Interface

        /// <summary>
        /// Retrieves the DitchInletOnGradeWorksheetElement and converts it to a string containing its
        /// relevant properties.
        /// </summary>
        /// <returns>the DitchInletOnGradeWorksheetElement converted to a string containing its relevant
        /// properties.</returns>
        public override string GenerateProjectDescription()
        {
            // create the beginning of description printout
            string description = TextManager.Current["fmWorksheet"] + ":      \t" + DitchInletOnGradeWorksheetElement.Label;

            // include the flow element specific information
            description += "\n" + TextManager.Current["fmFlowElement"] + ":   \t" + TextManager.Current["fmDitchInletOnGrade"];

            // include the solve for variable
            description += "\n" + TextManager.Current["fmSolveFor"] + ":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(DitchInletOnGradeWorksheetElement.WorksheetSolveFor)];

            return description;
        }

        /// <summary>
        /// Gets information from DitchInletOnGradeElementEditorModel, which in turn gets it from the 
        /// current DitchInletOnGradeElement.
        /// </summary>
        public override void InitializeValues()
        {
            // Any exception while reading the worksheet element is swallowed. Fields read before
            // the failure keep their new values, and the rest keep their previous values.
            try
            {
                m_BottomWidth = DitchInletOnGradeWorksheetElement.BottomWidth;
                m_Depth = DitchInletOnGradeWorksheetElement.Depth;
                m_LeftSideSlope = DitchInletOnGradeWorksheetElement.LeftSideSlope;
                m_RightSideSlope = DitchInletOnGradeWorksheetElement.RightSideSlope;
                m_TopWidth = DitchInletOnGradeWorksheetElement.TopWidth;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the Ditch Inlet on Grade cross section.
        /// </summary>
        /// <param name="aGraphics">the graphics object on which to draw the cross section.</param>
        public override void Draw(Graphics aGraphics)
        {
            // Any exception during drawing is swallowed, so a failure leaves a partly drawn or
            // empty diagram rather than stopping the paint.
            try
            {
                // Set the drawing pane of this CrossSection
                SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);

                // Set aspect ratio and bounding box of since cross section
                RefreshBaseDiagram();

                // Scale to screen appropriate dimensions, and then translate to center of the drawing pane; relate DrawingScaleHorizontal and DrawingScaleVertical
                // to Aspectratio such that the Drawingscales differ so to partition the space by which the drawing differs from the panes dimensions.
                Pen pen = new Pen(Color.Black, 2F);
                // This second ScaleDrawing overwrites every coordinate set by RefreshBaseDiagram,
                // so it must come after it and before TranslateDrawing. ScaleDrawing assigns
                // absolute values, which would undo an earlier translation.
                ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
                TranslateDrawing(HorizontalTranslate, VerticalTranslate);

                // Draw the cross section lines.
                m_BottomLine.Draw(aGraphics, pen);
                // The outline is drawn in black before the pen turns blue, so only the water
                // surface line is blue.
                m_LeftLine.Draw(aGraphics, pen);
                m_RightLine.Draw(aGraphics, pen);

                pen.Color = Color.Blue;

                m_TopLine.Draw(aGraphics, pen);

                // Horizontal Ruler
                m_RulerBottomWidth.Text = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("BottomWidth").Value.ToString() + " " +
                                          DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("BottomWidth").DisplayUnit.Label.ToString();
                // Centres the bottom-width ruler on the bottom line and places it 20 units below
                // it, since screen y grows downward.
                m_RulerBottomWidth.x = (int)((m_BottomLine.x2 + m_BottomLine.x1) / 2);
                m_RulerBottomWidth.y = (int)(m_BottomLine.y1 + 20);
                // Length is in drawing units after scaling. The label text comes from the field
                // definition in display units.
                m_RulerBottomWidth.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
                m_RulerBottomWidth.Draw(aGraphics);

                // Vertical Ruler
                m_RulerDepth.Text = DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth").Value.ToString() + " " +
                                    DitchInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth").DisplayUnit.Label.ToString();
                // Places the depth ruler 30 units to the right of the right end of the water
                // surface line.
                m_RulerDepth.x = (int)(m_TopLine.x2 + 30);
                m_RulerDepth.y = (int)((m_TopLine.y2 + m_BottomLine.y2) / 2);
                // Takes top y minus bottom y. With the water line above the bottom, this
                // difference is the negative of the scaled depth.
                m_RulerDepth.m_Length = m_TopLine.y2 - m_BottomLine.y1;
                m_RulerDepth.m_Angle = 90;
                m_RulerDepth.Draw(aGraphics);

                // Scale
                m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
                // Anchors the drawing-scale marker 50 units from the right edge and 70 units from
                // the bottom edge of the visible clip.
                m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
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
            m_TopLine = new SurfaceLine();
            // New line objects are created on every refresh, so the coordinates from a previous
            // Draw never carry over.
            m_LeftLine = new Line();
            m_BottomLine = new Line();
            m_RightLine = new Line();

            // Scale drawing 
            ScaleDrawing(AspectRatio, 1);
        }

        /// <summary>
        /// Sets the dimensions of the bounding box with edges along the following borders of the cross section: topbound = 
        /// edge along top line of the cross section, leftbound = edge along the side of the greater of the side slope lines, 
        /// rightbound = edge along side of the greater of the side slope lines, bottomeound = edge along bottom line of the 
        /// cross section.
        /// </summary>
        public override void RefreshBoundingBox()
        {
            //
            // RefreshBoundingBox() determines the max and min values of the points in each of the cross section components
            // and creates a bounding box by assigning those values to the cross sections edges
            //

            // Initialize the bounds
            m_TopBound = m_LeftLine.y1;
            // The top bound uses the left line's upper end, which lies above the water surface, so
            // the bounding box includes the slope extension.
            m_BottomBound = m_LeftLine.y2;
            // The top line starts at x = 0. The bottom line starts at depth times left slope,
            // which is never below 0 for non-negative inputs.
            m_LeftBound = Math.Min(m_TopLine.x1, m_BottomLine.x1);  // left bound is the minimum of the left ends of the top and bottom lines
            m_RightBound = Math.Max(m_TopLine.x2, m_BottomLine.x2);
        }

        /// <summary>
        /// Sets scaling parameters (the various y and x coordinates individually as well as the surface- and regular-, side-slope-lines), so as to properly
        /// scale the drawing to display properly upon screen.
        /// </summary>
        /// <param name="aScaleHorizontal">horizontal scaling factor</param>
        /// <param name="aScaleVertical">vertical scaling factor</param>
        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            //
            // ScaleDrawing sets the x, and y parameters, individually for the cross sections surface and regular lines, as well as
            // for each of the surface- and regular-, horizontal- and side-, slope-lines.
            //

            // Cross Section Top Line
            // top left
            m_TopLine.x1 = 0;
            // The water surface is the y origin of the layout; depths are measured downward from
            // it.
            m_TopLine.y1 = 0;
            // top right
            m_TopLine.x2 = (float)(m_TopWidth) * aScaleHorizontal;
            m_TopLine.y2 = 0;

            // Left Side Slope Line
            // bottom left
            m_LeftLine.x1 = (float)(-0.1) * (float)(m_Depth * m_LeftSideSlope * aScaleHorizontal);
            // bottom right
            m_LeftLine.y1 = (float)(-0.1) * (float)m_Depth * aScaleVertical;
            // top
            m_LeftLine.x2 = (float)(m_Depth * m_LeftSideSlope * aScaleHorizontal);
            // The lower end of the left slope is at depth times slope across and depth down.
            // Example: depth 2, slope 3 gives (6, 2).
            m_LeftLine.y2 = (float)m_Depth * aScaleVertical;

            // Bottom Line
            // beginning of bottom line
            m_BottomLine.x1 = m_LeftLine.x2;
            // The bottom line starts exactly where the left slope ends, so these assignments must
            // follow the left line's.
            m_BottomLine.y1 = m_LeftLine.y2;
            // end of bottom line
            m_BottomLine.x2 = (float)(m_BottomLine.x1 + m_BottomWidth * aScaleHorizontal);
            // Example: bottom width 4 with the left slope ending at x = 6 gives a bottom line from
            // (6, 2) to (10, 2).
            m_BottomLine.y2 = m_LeftLine.y2;

            // Right Side Slope Line
            // bottom right
            m_RightLine.x1 = (float)((m_TopWidth * aScaleHorizontal) - (m_LeftLine.y1 * m_RightSideSlope));
            // The right line's upper end reuses the left line's already vertically scaled y1,
            // times the right slope. Example: top width 16, y1 = -0.2, right slope 3 gives x =
            // 16.6.
            m_RightLine.y1 = m_LeftLine.y1;
            // top
            m_RightLine.x2 = m_BottomLine.x2;
            // The right line's lower end is the end of the bottom line, so these must be assigned
            // after the bottom line.
            m_RightLine.y2 = m_BottomLine.y2;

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
            // Every drawn element must be translated by the same amount, or the outline and water
            // line would separate.
            m_BottomLine.Translate(x, y);
            m_LeftLine.Translate(x, y);
            m_RightLine.Translate(x, y);
        }
        #endregion

        #region Properties
        private DitchInletOnGradeElementEditorModel DitchInletOnGradeElementEditorModel
        {
            get
            {
                // Throws InvalidCastException if the editor model passed to the constructor is not
                // of this type.
                return (DitchInletOnGradeElementEditorModel)ElementEditorModel;
            }
        }

        private DitchInletOnGradeWorksheetElement DitchInletOnGradeWorksheetElement
        {
            get
            {
                // The element is read from the editor model on every access, so it reflects
                // whatever element is current at that moment.
                return (DitchInletOnGradeWorksheetElement)((FlowMasterElementEditorModel)DitchInletOnGradeElementEditorModel).CurrentElement;
            }
        }
        #endregion
    }
}
