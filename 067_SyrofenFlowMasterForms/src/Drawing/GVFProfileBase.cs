/*
 * Draws a gradually varied flow profile with System.Drawing: the channel's top and bottom lines,
 * the water-surface flow lines, dashed conjugate, normal and critical depth lines with value
 * labels, a start marker, a length ruler and a scale bar. Draw rebuilds the geometry through
 * RefreshBaseDiagram and sizes it to the pane set by SetDrawingPane through the scale getters,
 * each of which recomputes the bounding box. It then shifts the geometry into the margins and
 * draws everything tilted by PROFILE_SLOPE, so the bed appears to fall to the right. Draw needs
 * m_FlowLines and the line fields filled with coordinates. Line, Circle, Parabola and Ruler are
 * small shapes with public coordinates that drawings set and move directly.
 */
using System;
using System.Collections;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public abstract partial class GVFProfileBase : IDrawing
    {
        /// <summary>
        /// Endpoints are in drawing coordinates, with y growing downward. RefreshBaseDiagram
        /// replaces these with fresh lines on every Draw, and TranslateDrawing moves them in place.
        /// </summary>
        protected Line m_TopLine = null;
        protected Line m_BottomLine = null;
        protected DashedLine m_NormalDepthConjugateLine = null;
        protected DashedLine m_NormalDepthLine = null;
        protected DashedLine m_CriticalDepthLine = null;
        /// <summary>
        /// Water-surface segments, each read as a Line. Draw and TranslateDrawing need the list to
        /// be non-null, and the start marker needs at least one entry; otherwise the exception
        /// silently ends Draw.
        /// </summary>
        protected ArrayList m_FlowLines;
        /// <summary>
        /// Together with m_StartsFromEnd and m_Direction, this picks which end of the flow lines
        /// gets the start marker in Draw.
        /// </summary>
        protected bool m_IsReversed = false;
        protected bool m_StartsFromEnd = false;
        protected GVFBackwater m_Direction = GVFBackwater.Backwater;
        /// <summary>
        /// RefreshBoundingBox copies this into m_TopBound, so it decides which drawing y lands on
        /// the top margin.
        /// </summary>
        protected float m_TopMost = 0;

        protected ArrayList m_ProfilePoints = null;
        protected double m_Height;
        protected double m_UpstreamDepth;
        protected double m_DownstreamDepth;
        protected double m_Length;
        protected double m_ChannelSlope;
        protected double m_NormalDepth;
        protected double m_NormalDepthConjugate;
        protected double m_CriticalDepth;

        /// <summary>
        /// Pixels per drawing unit. The DrawingScale getters store these as a side effect, and Draw
        /// reads them back for the scale bar's aspect ratio.
        /// </summary>
        protected float m_ScaleVertical;
        protected float m_ScaleHorizontal;

        protected Ruler m_RulerLength = new Ruler();
        protected SurfaceLine m_StartIndicator = new SurfaceLine();
        protected Scale m_Scale = new Scale();
        protected TextLabel m_LabelCriticalDepth = new TextLabel();
        protected TextLabel m_LabelNormalDepth = new TextLabel();
        protected TextLabel m_LabelNormalDepthConjugate = new TextLabel();

        private string m_Name;
        private FlowMasterElementEditorModel m_ElementEditorModel = null;
        
        /// <summary>
        /// Pane margins and size in pixels. The defaults hold until SetDrawingPane replaces them.
        /// The drawable width is the window width minus the left and right margins, by default 400
        /// - 20 - 150 = 230.
        /// </summary>
        protected int m_TopMargin = 20;
        protected int m_BottomMargin = 150;
        protected int m_LeftMargin = 20;
        protected int m_RightMargin = 150;
        protected int m_WinHeight = 400;
        protected int m_WinWidth = 400;
        /// <summary>
        /// Bounding box of the current geometry, recomputed by RefreshBoundingBox each time a scale
        /// or translate getter is read.
        /// </summary>
        protected float m_TopBound = 0;
        protected float m_BottomBound = 0;
        protected float m_LeftBound = 0;
        protected float m_RightBound = 0;
        
        /// <summary>
        /// Tilt applied only at draw time. A point's y is pushed down by 5 % of its horizontal
        /// distance from the left end of the bottom line, so a point 200 pixels to the right drops
        /// 10 pixels.
        /// </summary>
        const float PROFILE_SLOPE = 0.05f;

        /// <summary>
        /// The cast throws InvalidCastException for any other model type. The default name is the
        /// localized prefix followed by the current element's label.
        /// </summary>
        public GVFProfileBase( DomainElementEditorModelBase aElementEditorModel )
        {
            m_ElementEditorModel = (FlowMasterElementEditorModel)aElementEditorModel;
            m_Name = TextManager.Current[ "fmGVFProfileFor" ] + ( ( FlowMasterElementEditorModel )( aElementEditorModel ) ).CurrentElement.Label;
        }

        /// <summary>
        /// The order of steps matters. RefreshBaseDiagram builds geometry at unit scale, and both
        /// scale arguments are read from that geometry before ScaleDrawing applies them. The
        /// translate getters run only after scaling, so they see the scaled bounding box. Any
        /// exception, such as an empty m_FlowLines, stops drawing at that point and leaves the
        /// earlier strokes on the surface.
        /// </summary>
        public virtual void Draw( Graphics aGraphics )
        {
            try
            {
                this.RefreshBaseDiagram();
                // Fresh labels each pass, so the overlap checks below only see text set during
                // this call.
                m_LabelNormalDepthConjugate = new TextLabel();
                m_LabelNormalDepth = new TextLabel();
                Pen dPen = new Pen( Color.Black, 3 );
                this.ScaleDrawing( this.DrawingScaleHorizontal, this.DrawingScaleVertical );
                this.TranslateDrawing( this.HorizontalTranslate, this.VerticalTranslate );
                
                // Only the right end is lowered, by PROFILE_SLOPE times the line's width. The
                // stored line keeps its untilted coordinates.
                Line newLine = new Line( m_TopLine.x1, m_TopLine.y1, m_TopLine.x2, m_TopLine.y2 + PROFILE_SLOPE * ( m_TopLine.x2 - m_TopLine.x1 ) );
                newLine.Draw( aGraphics, dPen );

                newLine = new Line( m_BottomLine.x1, m_BottomLine.y1, m_BottomLine.x2, m_BottomLine.y2 + PROFILE_SLOPE * ( m_BottomLine.x2 - m_BottomLine.x1 ) );
                newLine.Draw( aGraphics, dPen );

                dPen.Color = Color.Blue;
                dPen.Width = 2;
                foreach ( Line l in m_FlowLines )
                {
                    // Each end is lowered by its own distance from the bottom line's left end, so
                    // the flow lines keep the same tilt as the bed. For example, an end 100 pixels
                    // to the right of it drops 5 pixels.
                    newLine = new Line( l.x1, l.y1 + PROFILE_SLOPE * ( l.x1 - m_BottomLine.x1 ), l.x2, l.y2 + PROFILE_SLOPE * ( l.x2 - m_BottomLine.x1 ) );
                    newLine.Draw( aGraphics, dPen );
                }

                // Backwater-not-reversed and frontwater-reversed share one rule: m_StartsFromEnd
                // puts the marker at the last segment's end, otherwise at the first segment's
                // start. The other two combinations flip that choice. The marker is a single
                // point, with both ends equal, tilted like the flow lines.
                if ( ( ( m_Direction == GVFBackwater.Backwater ) && ( !m_IsReversed ) ) || ( ( m_Direction == GVFBackwater.Frontwater ) && ( m_IsReversed ) ) )
                {
                    if ( m_StartsFromEnd )
                    {
                        m_StartIndicator.x1 = m_StartIndicator.x2 = ( ( Line )( m_FlowLines[ m_FlowLines.Count - 1 ] ) ).x2;
                        m_StartIndicator.y1 = m_StartIndicator.y2 = ( ( Line )( m_FlowLines[ m_FlowLines.Count - 1 ] ) ).y2 + PROFILE_SLOPE * ( m_StartIndicator.x2 - m_BottomLine.x1 );
                    }
                    else
                    {
                        m_StartIndicator.x1 = m_StartIndicator.x2 = ( ( Line )( m_FlowLines[ 0 ] ) ).x1;
                        m_StartIndicator.y1 = m_StartIndicator.y2 = ( ( Line )( m_FlowLines[ 0 ] ) ).y1 + PROFILE_SLOPE * ( m_StartIndicator.x1 - m_BottomLine.x1 );
                    }
                }
                else
                {
                    if ( m_StartsFromEnd )
                    {
                        m_StartIndicator.x1 = m_StartIndicator.x2 = ( ( Line )( m_FlowLines[ 0 ] ) ).x1;
                        m_StartIndicator.y1 = m_StartIndicator.y2 = ( ( Line )( m_FlowLines[ 0 ] ) ).y1 + PROFILE_SLOPE * ( m_StartIndicator.x1 - m_BottomLine.x1 );
                    }
                    else
                    {
                        m_StartIndicator.x1 = m_StartIndicator.x2 = ( ( Line )( m_FlowLines[ m_FlowLines.Count - 1 ] ) ).x2;
                        m_StartIndicator.y1 = m_StartIndicator.y2 = ( ( Line )( m_FlowLines[ m_FlowLines.Count - 1 ] ) ).y2 + PROFILE_SLOPE * ( m_StartIndicator.x2 - m_BottomLine.x1 );
                    }

                }
                // The pen is still blue with width 2 from the flow lines.
                m_StartIndicator.Draw( aGraphics, dPen );
                

                m_RulerLength.Text = m_ElementEditorModel.FieldDefinitionNamed( "Length" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "Length" ).DisplayUnit.Label.ToString();
                m_RulerLength.x = ( int )( ( m_BottomLine.x1 + m_BottomLine.x2 ) / 2 );
                // Placed 20 pixels below the bottom line's left end plus the full drop at its
                // right end, so the ruler sits below the whole tilted bed.
                m_RulerLength.y = ( int )( m_BottomLine.y1 + 20 + PROFILE_SLOPE * ( m_BottomLine.x2 - m_BottomLine.x1 ) );
                m_RulerLength.m_Length = ( float )( Math.Sqrt( Math.Pow( m_BottomLine.x2 - m_BottomLine.x1, 2 ) + Math.Atan( PROFILE_SLOPE ) ) );
                // atan(0.05) is about 2.86 degrees, the angle of the tilt, so the ruler runs
                // parallel to the bed. Ruler.Draw converts the degrees back to radians.
                m_RulerLength.m_Angle = ( float )( 180 * Math.Atan( PROFILE_SLOPE ) / Math.PI );
                m_RulerLength.Draw( aGraphics );
                
                // The conjugate depth line is drawn only when it neither lies on the bed nor
                // coincides with the normal depth line.
                if ( ( m_NormalDepthConjugateLine.y1 != m_BottomLine.y1 ) && ( m_NormalDepthConjugateLine.y1 != m_NormalDepthLine.y1 ))
                {
                    dPen.Color = Color.Black;
                    dPen.Width = 1;
                    DashedLine dashedLine = new DashedLine( m_NormalDepthConjugateLine.x1, m_NormalDepthConjugateLine.y1, m_NormalDepthConjugateLine.x2, m_NormalDepthConjugateLine.y2 + PROFILE_SLOPE * ( m_NormalDepthConjugateLine.x2 - m_NormalDepthConjugateLine.x1 ) );
                    dashedLine.Draw( aGraphics, dPen );
                    m_LabelNormalDepthConjugate = new TextLabel();
                    m_LabelNormalDepthConjugate.m_Text = TextManager.Current[ "fmYnOne" ] + " = " + m_ElementEditorModel.FieldDefinitionNamed( "NormalDepthConjugate" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "NormalDepthConjugate" ).DisplayUnit.Label.ToString();
                    m_LabelNormalDepthConjugate.TextAlign = TextAlign.Right;
                    // The label sits 5 pixels to the right of the dashed line's tilted right end.
                    m_LabelNormalDepthConjugate.x = ( int )dashedLine.x2 + 5;
                    m_LabelNormalDepthConjugate.y = ( int )dashedLine.y2;
                    m_LabelNormalDepthConjugate.Draw( aGraphics );
                }

                // The normal depth line and its label are skipped when the line lies on the bed or
                // when the channel slope is zero or negative.
                if ( ( m_NormalDepthLine.y1 != m_BottomLine.y1 ) && ( m_ChannelSlope > 0 ) )
                {
                    dPen.Color = Color.Black;
                    dPen.Width = 1;
                    DashedLine dashedLine = new DashedLine( m_NormalDepthLine.x1, m_NormalDepthLine.y1, m_NormalDepthLine.x2, m_NormalDepthLine.y2 + PROFILE_SLOPE * ( m_NormalDepthLine.x2 - m_NormalDepthLine.x1 ) );
                    dashedLine.Draw( aGraphics, dPen );
                    m_LabelNormalDepth = new TextLabel();
                    // If the conjugate label was drawn in this pass and lies within 20 pixels
                    // vertically, the normal depth text becomes a second line of that label.
                    // m_LabelNormalDepth then points at the merged label, so the critical depth
                    // check below compares against its position.
                    if ( ( m_LabelNormalDepthConjugate.m_Text != null ) && ( Math.Max( m_LabelNormalDepthConjugate.y, dashedLine.y2 ) - Math.Min( m_LabelNormalDepthConjugate.y, dashedLine.y2 ) < 20 ) )
                    {
                        m_LabelNormalDepthConjugate.m_Text += "\n" + TextManager.Current[ "fmYn" ] + " = " + m_ElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" ).DisplayUnit.Label.ToString();
                        m_LabelNormalDepthConjugate.m_Lines ++;
                        m_LabelNormalDepthConjugate.Draw( aGraphics );
                        m_LabelNormalDepth = m_LabelNormalDepthConjugate;
                    }
                    else
                    {
                        m_LabelNormalDepth.m_Text = TextManager.Current[ "fmYn" ] + " = " + m_ElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "GVFNormalDepth" ).DisplayUnit.Label.ToString();
                        m_LabelNormalDepth.TextAlign = TextAlign.Right;
                        m_LabelNormalDepth.x = ( int )dashedLine.x2 + 5;
                        m_LabelNormalDepth.y = ( int )dashedLine.y2;
                        m_LabelNormalDepth.Draw( aGraphics );
                    }
                }

                // The critical depth line is skipped when it lies on the bed or on the normal
                // depth line.
                if ( ( m_CriticalDepthLine.y1 != m_BottomLine.y1 ) && ( m_CriticalDepthLine.y1 != m_NormalDepthLine.y1 ) )
                {
                    dPen.Color = Color.Black;
                    dPen.Width = 1;
                    DashedLine dashedLine = new DashedLine( m_CriticalDepthLine.x1, m_CriticalDepthLine.y1, m_CriticalDepthLine.x2, m_CriticalDepthLine.y2 + PROFILE_SLOPE * ( m_CriticalDepthLine.x2 - m_CriticalDepthLine.x1 ) );
                    dashedLine.Draw( aGraphics, dPen );
                    m_LabelCriticalDepth = new TextLabel();
                    // Within 12 pixels of the normal depth label, the critical text joins that
                    // label, which may already hold the conjugate line too. A larger critical
                    // depth goes first and a smaller one last, so the lines follow the order of
                    // the depths. For example, critical 1.2 and normal 0.9 puts the critical text
                    // on top.
                    if ( ( m_LabelNormalDepth.m_Text != null ) && ( Math.Abs( m_LabelNormalDepth.y - dashedLine.y2 ) < 12 ) )
                    {
                        if ( m_CriticalDepth > m_NormalDepth )
                        {
                            m_LabelNormalDepth.m_Text = TextManager.Current[ "fmYc" ] + " = " + m_ElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" ).DisplayUnit.Label.ToString() + "\n" + m_LabelNormalDepth.m_Text;
                        }
                        else
                        {
                            m_LabelNormalDepth.m_Text += "\n" + TextManager.Current[ "fmYc" ] + " = " + m_ElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" ).DisplayUnit.Label.ToString();
                        }
                        m_LabelNormalDepth.m_Lines ++;
                        m_LabelNormalDepth.Draw( aGraphics );
                    }
                    else
                    {
                        m_LabelCriticalDepth.m_Text = TextManager.Current[ "fmYc" ] + " = " + m_ElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" ).Value.ToString() + " " + m_ElementEditorModel.FieldDefinitionNamed( "GVFCriticalDepth" ).DisplayUnit.Label.ToString();
                        m_LabelCriticalDepth.TextAlign = TextAlign.Right;
                        m_LabelCriticalDepth.x = ( int )dashedLine.x2 + 5;
                        m_LabelCriticalDepth.y = ( int )dashedLine.y2;
                        m_LabelCriticalDepth.Draw( aGraphics );
                    }
                }


                // The scale bar sits 50 pixels from the right and 70 from the bottom of the
                // visible clip. Its aspect ratio is horizontal over vertical pixels per unit, for
                // example 4.6 / 2.3 = 2.
                m_Scale.x = ( int )aGraphics.VisibleClipBounds.Width - 50;
                m_Scale.y = ( int )aGraphics.VisibleClipBounds.Height - 70;
                m_Scale.m_AspectRatio = m_ScaleHorizontal / m_ScaleVertical;
                m_Scale.Draw( aGraphics );

            }
            catch ( Exception )
            {
                return;
            }
        }

        /// <summary>
        /// Profiles have no chart output, matching IsChartDrawing returning false.
        /// </summary>
        public virtual void Draw( Steema.TeeChart.TChart aTChart )
        {
        }

        /// <summary>
        /// Only stores the values; they take effect the next time a scale or translate getter is
        /// read.
        /// </summary>
        public virtual void SetDrawingPane( int aTopMargin, int aBottomMargin, int aLeftMargin, int aRightMargin, int aWinWidth, int aWinHeight )
        {
            m_TopMargin = aTopMargin;
            m_BottomMargin = aBottomMargin;
            m_LeftMargin = aLeftMargin;
            m_RightMargin = aRightMargin;
            m_WinWidth = aWinWidth;
            m_WinHeight = aWinHeight;
        }

        public virtual void InitializeValues()
        {
        }

        /// <summary>
        /// Replaces all five lines, then calls ScaleDrawing at unit scale to give the unscaled
        /// geometry that the scale getters measure.
        /// </summary>
        public virtual void RefreshBaseDiagram()
        {
            m_TopLine = new Line();
            m_BottomLine = new Line();
            m_NormalDepthConjugateLine = new DashedLine();
            m_NormalDepthLine = new DashedLine();
            m_CriticalDepthLine = new DashedLine();
            this.ScaleDrawing( 1, 1 );
        }

        public virtual void RefreshBoundingBox()
        {
            // The bottom bound adds PROFILE_SLOPE times the drawable width over 100, for example
            // 0.05 * 230 / 100 = 0.115 with the default pane. The right bound takes the smaller of
            // the two right ends.
            m_TopBound = m_TopMost;
            m_BottomBound = Math.Max( m_BottomLine.y1, m_BottomLine.y2 ) + PROFILE_SLOPE * ( m_WinWidth - m_LeftMargin - m_RightMargin ) / 100;
            m_LeftBound = Math.Min( m_TopLine.x1, m_BottomLine.x1 );
            m_RightBound = Math.Min( m_TopLine.x2, m_BottomLine.x2 );
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public virtual float DrawingScaleHorizontal
        {
            get
            {
                // Drawable width divided by the bounding-box width, for example 230 / 50 = 4.6.
                // Equal left and right bounds give an infinite or NaN float rather than an
                // exception.
                RefreshBoundingBox();
                float horizontalSize = m_WinWidth - m_LeftMargin - m_RightMargin;
                m_ScaleHorizontal = horizontalSize / ( m_RightBound - m_LeftBound );
                return m_ScaleHorizontal;
            }
        }

        public virtual float DrawingScaleVertical
        {
            get
            {
                RefreshBoundingBox();
                // Drawable height divided by the bounding-box height, by default 400 - 20 - 150 =
                // 230 pixels over that height.
                float verticalSize = m_WinHeight - m_TopMargin - m_BottomMargin;
                m_ScaleVertical = verticalSize / ( m_BottomBound - m_TopBound );
                return m_ScaleVertical;
            }
        }

        public virtual float HorizontalTranslate
        {
            get
            {
                this.RefreshBoundingBox();
                // The offset that moves the left bound onto the left margin, for example margin 20
                // minus bound 5 gives 15.
                return ( m_LeftMargin - m_LeftBound );
            }
        }

        public virtual float VerticalTranslate
        {
            get
            {
                this.RefreshBoundingBox();
                // The offset that moves the top bound onto the top margin.
                return ( m_TopMargin - m_TopBound );
            }
        }

        public DomainElementEditorModelBase ElementEditorModel
        {
            get { return m_ElementEditorModel; }
        }
        
        public int ElementID
        {
            get { return ElementEditorModel.ElementId; }
        }

        public int ElementTypeID
        {
            get { return ElementEditorModel.ElementTypeID; }
        }

        public virtual bool IsChartDrawing
        {
            get
            {
                return false;
            }
        }

        public virtual bool IsProfileDrawing
        {
            get
            {
                return true;
            }
        }

        public virtual float AspectRatio
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Raised through OnValueSetFieldAdded and OnValueSetFieldsSet below.
        /// </summary>
        public event EventHandler ValueSetFieldAdded;
        public event EventHandler ValueSetFieldsSet;

        /// <summary>
        /// Moves every line in place, so each call adds another shift. The marker, ruler and labels
        /// are positioned afterwards from the moved lines, so they need no shift here.
        /// </summary>
        protected virtual void TranslateDrawing( float x, float y )
        {
            m_TopLine.Translate( x, y );
            m_BottomLine.Translate( x, y );
            m_CriticalDepthLine.Translate( x, y );            
            m_NormalDepthLine.Translate( x, y );            
            m_NormalDepthConjugateLine.Translate( x, y );
            foreach ( Line l in m_FlowLines )
            {
                l.Translate( x, y );
            }
        }

        protected void OnValueSetFieldAdded( EventArgs e )
        {
            // The null check means that with no subscribers nothing happens.
            if ( ValueSetFieldAdded != null )
            {
                ValueSetFieldAdded( this, e );
            }
        }

        protected void OnValueSetFieldsSet( EventArgs e )
        {
            if ( ValueSetFieldsSet != null )
            {
                ValueSetFieldsSet( this, e );
            }
        }
    }

    /// <summary>
    /// A straight segment with public float endpoints. Draw passes them to Graphics.DrawLine, and
    /// Translate moves both ends by the same offset.
    /// </summary>
    public class Line
    {
        public float x1, y1, x2, y2;

        public Line()
        {
            x1 = y1 = x2 = y2 = 0;
        }

        public Line( float ax1, float ay1, float ax2, float ay2 )
        {
            x1 = ax1;
            y1 = ay1;
            x2 = ax2;
            y2 = ay2;
        }

        public void Draw( Graphics aGraphics, Pen aPen )
        {
            aGraphics.DrawLine( aPen, x1, y1, x2, y2 );
        }

        public void Translate( float x, float y )
        {
            x1 += x;
            x2 += x;
            y1 += y;
            y2 += y;
        }
    }

    /// <summary>
    /// x and y are the top-left corner of the rectangle given to DrawEllipse, so unequal diameters
    /// give an ellipse.
    /// </summary>
    public class Circle
    {
        public float m_DiameterHorizontal, m_DiameterVertical;
        public float x, y;

        public Circle()
        {
            m_DiameterHorizontal = m_DiameterVertical = 0;
        }

        public Circle( float aDiameterHorizontal, float aDiameterVertical )
        {
            m_DiameterHorizontal = aDiameterHorizontal;
            m_DiameterVertical = aDiameterVertical;
        }

        public void Draw( Graphics aGraphics, Pen aPen )
        {
            aGraphics.DrawEllipse( aPen, x, y, m_DiameterHorizontal, m_DiameterVertical );
        }

        public void Translate( float ax, float ay )
        {
            x += ax;
            y += ay;
        }
    }

    /// <summary>
    /// An upward-opening curve drawn as a chain of 1-pixel segments within a box of m_Width by
    /// m_Height whose top-left corner is (x, y).
    /// </summary>
    public class Parabola
    {
        public float m_Height;
        public float m_Width;
        public float m_Coefficient;
        public float x, y;

        public Parabola()
        {
            m_Height = m_Width = 0;
        }

        public Parabola( float aHeight, float aWidth )
        {
            m_Height = aHeight;
            m_Width = aWidth;
        }

        public void Draw( Graphics aGraphics, Pen aPen )
        {
            // The coefficient makes the curve rise by m_Height over half the width. For example,
            // height 10 and width 20 gives 10 / 100 = 0.1.
            m_Coefficient = m_Height / ( float )( Math.Pow( m_Width / 2, 2 ) );
            // The sign flip puts the centre at y + m_Height, the lowest screen point, and both
            // ends at y. With the example, d = 0 gives -0.1 * 100 + 10 = 0, and d = 10 gives 10. A
            // width of zero or less draws nothing.
            for ( int i = 0; i < m_Width; i ++ )
            {
                float d = i;
                aGraphics.DrawLine( aPen, d + x, - CalculateY( d - m_Width / 2 ) + m_Height + y, d + 1 + x, - CalculateY( d + 1 - m_Width / 2 ) + m_Height + y );
            }
        }

        public void Translate( float ax, float ay )
        {
            x += ax;
            y += ay;
        }

        float CalculateY( float aVariable )
        {
            return ( float )(m_Coefficient * Math.Pow( aVariable, 2 ));
        }
    }

    /// <summary>
    /// A measuring line centred on (x, y), with perpendicular end stops and its text label drawn at
    /// the centre.
    /// </summary>
    public class Ruler
    {
        TextLabel m_TextLabel = new TextLabel();
        public int x, y;
        public float m_Angle, m_Length;

        public Ruler()
        {
        }

        public void Draw( Graphics aGraphics )
        {
            // m_Angle is in degrees: 0 gives a horizontal line and 90 a vertical one.
            float angle = ( float )( 2 * Math.PI * m_Angle / 360 );
            Pen dPen = new Pen( Color.Black, 1 );
            Line line = new Line( ( float )( x - Math.Cos( angle ) * m_Length / 2 ), ( float )( y - Math.Sin( angle ) * m_Length / 2 ), ( float )( x + Math.Cos( angle ) * m_Length / 2 ), ( float )( y + Math.Sin( angle ) * m_Length / 2 ) );
            // Each stop is 20 pixels long, 10 on each side, perpendicular to the line at its end.
            Line lineFrontStopper = new Line( ( float )( line.x1 - Math.Cos( angle + Math.PI / 2 ) * 10 ), ( float )( line.y1 - Math.Sin( angle + Math.PI / 2 ) * 10 ), ( float )( line.x1 + Math.Cos( angle + Math.PI / 2 ) * 10 ), ( float )( line.y1 + Math.Sin( angle + Math.PI / 2 ) * 10 ) );
            Line lineEndStopper = new Line( ( float )( line.x2 - Math.Cos( angle + Math.PI / 2 ) * 10 ), ( float )( line.y2 - Math.Sin( angle + Math.PI / 2 ) * 10 ), ( float )( line.x2 + Math.Cos( angle + Math.PI / 2 ) * 10 ), ( float )( line.y2 + Math.Sin( angle + Math.PI / 2 ) * 10 ) );
            line.Draw( aGraphics, dPen );
            lineFrontStopper.Draw( aGraphics, dPen );
            lineEndStopper.Draw( aGraphics, dPen );
            m_TextLabel.x = x;
            m_TextLabel.y = y;
            m_TextLabel.Draw( aGraphics );
        }

        public string Text
        {
            get { return m_TextLabel.m_Text; }
            set { m_TextLabel.m_Text = value; }
        }
    }
}
