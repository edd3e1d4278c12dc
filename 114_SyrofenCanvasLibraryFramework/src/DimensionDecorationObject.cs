/*
 * Models a dimension annotation: a line between two end points, a perpendicular end cap at each
 * end and a text label. It can draw these on a canvas or export them as DXF polylines and text.
 * All settings arrive through the Update methods, and every one of them except UpdateColor calls
 * InvalidateBoundingBox. Draw, GetDXFElements and CalculateBoundingBox all call
 * CalculateBreakPointsAndTextLocation, so the label position and any gap in the line agree between
 * drawing, export and bounds. The label size is TextScaleFactor clamped by
 * CalculateMaxTextScaleFactor, which for AboveLine limits the label to a share of the dimension
 * length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.CanvasLibrary.Framework;

namespace Syrofen.CanvasLibrary.Framework
{
   public class DimensionDecorationObject : DecorationObjectBase, IDimensionDecorationObject
   {
      string m_text;
      /// <summary>
      /// Default label font is the generic sans serif family at 12 points, until UpdateFont
      /// replaces it.
      /// </summary>
      Font m_font = new Font(FontFamily.GenericSansSerif, 12.0f);
      DimensionOrientation m_dimensionOrientation;
      /// <summary>
      /// Both end points start as GeometryPoint.Empty, and Draw and GetDXFElements produce nothing
      /// while the two end points are equal.
      /// </summary>
      GeometryPoint m_endPoint1 = GeometryPoint.Empty;
      GeometryPoint m_endPoint2 = GeometryPoint.Empty;
      /// <summary>
      /// This is the full length of each end cap, and half of it extends to either side of its end
      /// point. LeftOrBottom and RightOrTop labels are also offset by this full length. When it is
      /// zero or negative, Draw and GetDXFElements skip the caps.
      /// </summary>
      double m_endCapLength;
      DrawingColor m_color = new DrawingColor(0, 0, 0, 255);
      double m_lineWidth;
      /// <summary>
      /// This is the requested label scale. The scale actually used is this value or the AboveLine
      /// limit from CalculateMaxTextScaleFactor, whichever is smaller.
      /// </summary>
      double m_textScaleFactor = 1.0;
      DimensionTextLocation m_dimensionTextLocation;

      /// <summary>
      /// Share of the dimension length that the label may fill when it sits in a gap of the line
      /// (AboveLine).
      /// </summary>
      private const double MAX_TEXT_PERCENT = 0.8;
      private const double TEXT_PERCENT_OFFSET_FROM_END_CAP = 0.5;

      public DimensionDecorationObject()
      {
      }

      public string Text
      {
         get { return m_text; }
      }

      public Font Font
      {
         get { return m_font; }
      }

      public DimensionOrientation DimensionOrientation
      {
         get { return m_dimensionOrientation; }
      }

      public GeometryPoint EndPoint1
      {
         get { return m_endPoint1; }
      }

      public GeometryPoint EndPoint2
      {
         get { return m_endPoint2; }
      }

      public double EndCapLength
      {
         get { return m_endCapLength; }
      }

      public DrawingColor Color
      {
         get { return m_color; }
      }

      public double LineWidth
      {
         get { return m_lineWidth; }
      }

      public double TextScaleFactor
      {
         get { return m_textScaleFactor; }
      }

      public DimensionTextLocation DimensionTextLocation
      {
         get { return m_dimensionTextLocation; }
      }

      public override void Draw(ICanvasDriver canvasDriver)
      {
         // Nothing at all is drawn when the two end points are equal, not even the caps or the
         // text.
         if (EndPoint1 == EndPoint2)
         {
            return;
         }

         //draw main line
         double lineWidthInWorldUnits = ConvertLineWidthToWorldUnits(LineWidth, canvasDriver, true);

         // For AboveLine the line is split at the two break points so the label sits in the gap.
         // For other locations both break points are null and one unbroken line is drawn.
         GeometryPoint? breakPoint1;
         GeometryPoint? breakPoint2;
         GeometryPoint textLocation;
         CalculateBreakPointsAndTextLocation(canvasDriver, out breakPoint1, out breakPoint2, out textLocation);

         if (breakPoint1.HasValue && breakPoint2.HasValue)
         {
            // breakPoint1 is always the break on EndPoint1's side of the label, so each segment
            // runs from an end point to the gap edge nearest it.
            canvasDriver.DrawDriver.DrawLine(EndPoint1, breakPoint1.Value, Color, lineWidthInWorldUnits);
            canvasDriver.DrawDriver.DrawLine(breakPoint2.Value, EndPoint2, Color, lineWidthInWorldUnits);
         }
         else
         {
            canvasDriver.DrawDriver.DrawLine(EndPoint1, EndPoint2, Color, lineWidthInWorldUnits);
         }

         //draw end caps
         double endCapHalfLengthTemp = 0.5 * EndCapLength;
         // Caps are perpendicular to the orientation setting, not to the actual line direction. A
         // Horizontal dimension gets vertical caps centered on each end point, and a Vertical one
         // gets horizontal caps. With EndCapLength 10 and EndPoint1 (0, 0), a Horizontal cap runs
         // from (0, -5) to (0, 5).
         if (endCapHalfLengthTemp > 0)
         {
            GeometryPoint p1, p2;
            if (this.DimensionOrientation == DimensionOrientation.Horizontal)
            {
               p1 = new GeometryPoint(EndPoint1.X, EndPoint1.Y - endCapHalfLengthTemp);
               p2 = new GeometryPoint(EndPoint1.X, EndPoint1.Y + endCapHalfLengthTemp);
            }
            else
            {
               p1 = new GeometryPoint(EndPoint1.X - endCapHalfLengthTemp, EndPoint1.Y);
               p2 = new GeometryPoint(EndPoint1.X + endCapHalfLengthTemp, EndPoint1.Y);
            }
            canvasDriver.DrawDriver.DrawLine(p1, p2, Color, lineWidthInWorldUnits);

            if (this.DimensionOrientation == DimensionOrientation.Horizontal)
            {
               p1 = new GeometryPoint(EndPoint2.X, EndPoint2.Y - endCapHalfLengthTemp);
               p2 = new GeometryPoint(EndPoint2.X, EndPoint2.Y + endCapHalfLengthTemp);
            }
            else
            {
               p1 = new GeometryPoint(EndPoint2.X - endCapHalfLengthTemp, EndPoint2.Y);
               p2 = new GeometryPoint(EndPoint2.X + endCapHalfLengthTemp, EndPoint2.Y);
            }
            canvasDriver.DrawDriver.DrawLine(p1, p2, Color, lineWidthInWorldUnits);
         }

         //draw text
         double textScaleFactorTemp = Math.Min(TextScaleFactor, CalculateMaxTextScaleFactor(canvasDriver));
         // The label is centered on textLocation in both directions, which matches the centered
         // label box built in CalculateBoundingBox.
         TextFormat textFormat = new TextFormat(HorizontalJustification.Center, VerticalJustification.Middle);
         double textRotation = 0.0;
         // Vertical dimensions turn the label 90 degrees, except with AboveLine. There the label
         // stays upright, and the break points size the gap by its height.
         if (this.DimensionOrientation == DimensionOrientation.Vertical &&
             this.DimensionTextLocation != DimensionTextLocation.AboveLine)
         {
            textRotation = 90.0;
         }
         // A null or empty label is skipped here, while the line and caps are still drawn.
         if (Text != null && Text.Length > 0)
         {
            canvasDriver.DrawDriver.DrawString(Text, this.Font, textLocation, this.Color,
                                               new GeometryPoint(textScaleFactorTemp, textScaleFactorTemp), textRotation, textFormat);
         }
      }

      /// <summary>
      /// Builds the same pieces as Draw, but as DXF elements. Every point goes through the same
      /// steps: shift by -origin, convert with the horizontal and vertical units, then multiply Y
      /// by HorizontalDrawingScale / VerticalDrawingScale. When the end points are equal the result
      /// is an empty array.
      /// </summary>
      public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
      {
         List<IDXFElement> dxfElements = new List<IDXFElement>();
         if (EndPoint1 != EndPoint2)
         {
            GeometryPoint dimEndPoint1 = MoveGeometryPoint(this.EndPoint1, -origin);
            GeometryPoint dimEndPoint2 = MoveGeometryPoint(this.EndPoint2, -origin);
            double yRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
            GeometryPoint unitizedDimEndPoint1 = UnitizeGeometryPoint(dimEndPoint1, horizontalLengthUnit, verticalLengthUnit);
            GeometryPoint unitizedDimEndPoint2 = UnitizeGeometryPoint(dimEndPoint2, horizontalLengthUnit, verticalLengthUnit);

            GeometryPoint unitizedDimEndPoint3, unitizedDimEndPoint4;

            GeometryPoint? breakPoint1;
            GeometryPoint? breakPoint2;
            GeometryPoint textLocation;
            // The break points and text location come back in canvas world coordinates, so they
            // are shifted and unitized below in the same way as the end points.
            CalculateBreakPointsAndTextLocation(canvasDriver, out breakPoint1, out breakPoint2, out textLocation);

            if (breakPoint1.HasValue && breakPoint2.HasValue)
            {
               breakPoint1 = MoveGeometryPoint(breakPoint1.Value, -origin);
               breakPoint2 = MoveGeometryPoint(breakPoint2.Value, -origin);

               GeometryPoint unitizedBreakPoint1 = UnitizeGeometryPoint(breakPoint1.Value, horizontalLengthUnit, verticalLengthUnit);
               GeometryPoint unitizedBreakPoint2 = UnitizeGeometryPoint(breakPoint2.Value, horizontalLengthUnit, verticalLengthUnit);
               unitizedDimEndPoint3 = unitizedBreakPoint1;
               unitizedDimEndPoint4 = unitizedBreakPoint2;

               DXFPolyLine polyLine = new DXFPolyLine(unitizedDimEndPoint1.X, unitizedDimEndPoint1.Y * yRatio);
               polyLine.AddVertex(unitizedDimEndPoint1.X, unitizedDimEndPoint1.Y * yRatio);
               polyLine.AddVertex(unitizedDimEndPoint3.X, unitizedDimEndPoint3.Y * yRatio);
               polyLine.Closed = false;
               polyLine.Color = ConvertDrawingColorToDXFColor(this.Color);
               // The line weight is converted to DXF world units and then scaled with the
               // horizontal unit only, for both segments of a broken line.
               polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(this.LineWidth), horizontalLengthUnit);
               dxfElements.Add(polyLine);

               polyLine = new DXFPolyLine(unitizedDimEndPoint4.X, unitizedDimEndPoint4.Y * yRatio);
               polyLine.AddVertex(unitizedDimEndPoint4.X, unitizedDimEndPoint4.Y * yRatio);
               polyLine.AddVertex(unitizedDimEndPoint2.X, unitizedDimEndPoint2.Y * yRatio);
               polyLine.Closed = false;
               polyLine.Color = ConvertDrawingColorToDXFColor(this.Color);
               polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(this.LineWidth), horizontalLengthUnit);
               dxfElements.Add(polyLine);
            }
            else
            {
               DXFPolyLine polyLine = new DXFPolyLine(unitizedDimEndPoint1.X, unitizedDimEndPoint1.Y * yRatio);
               polyLine.AddVertex(unitizedDimEndPoint1.X, unitizedDimEndPoint1.Y * yRatio);
               polyLine.AddVertex(unitizedDimEndPoint2.X, unitizedDimEndPoint2.Y * yRatio);
               polyLine.Closed = false;
               polyLine.Color = ConvertDrawingColorToDXFColor(this.Color);
               polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(this.LineWidth), horizontalLengthUnit);
               dxfElements.Add(polyLine);
            }

            // Holds half of EndCapLength, as in Draw. Cap ends are built in world coordinates
            // first and only then shifted and unitized.
            double endCapLengthTemp = 0.5 * EndCapLength;

            if (endCapLengthTemp > 0)
            {
               GeometryPoint p1, p2, unitized1, unitized2;
               if (this.DimensionOrientation == DimensionOrientation.Horizontal)
               {
                  p1 = new GeometryPoint(EndPoint1.X, EndPoint1.Y - endCapLengthTemp);
                  p2 = new GeometryPoint(EndPoint1.X, EndPoint1.Y + endCapLengthTemp);
               }
               else
               {
                  p1 = new GeometryPoint(EndPoint1.X - endCapLengthTemp, EndPoint1.Y);
                  p2 = new GeometryPoint(EndPoint1.X + endCapLengthTemp, EndPoint1.Y);
               }

               p1 = MoveGeometryPoint(p1, -origin);
               p2 = MoveGeometryPoint(p2, -origin);

               unitized1 = UnitizeGeometryPoint(p1, horizontalLengthUnit, verticalLengthUnit);
               unitized2 = UnitizeGeometryPoint(p2, horizontalLengthUnit, verticalLengthUnit);

               DXFPolyLine polyLine = new DXFPolyLine(unitized1.X, unitized1.Y * yRatio);
               polyLine.AddVertex(unitized1.X, unitized1.Y * yRatio);
               polyLine.AddVertex(unitized2.X, unitized2.Y * yRatio);
               polyLine.Closed = false;
               polyLine.Color = ConvertDrawingColorToDXFColor(this.Color);
               polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(this.LineWidth), horizontalLengthUnit);
               dxfElements.Add(polyLine);

               if (this.DimensionOrientation == DimensionOrientation.Horizontal)
               {
                  p1 = new GeometryPoint(EndPoint2.X, EndPoint2.Y - endCapLengthTemp);
                  p2 = new GeometryPoint(EndPoint2.X, EndPoint2.Y + endCapLengthTemp);
               }
               else
               {
                  p1 = new GeometryPoint(EndPoint2.X - endCapLengthTemp, EndPoint2.Y);
                  p2 = new GeometryPoint(EndPoint2.X + endCapLengthTemp, EndPoint2.Y);
               }

               p1 = MoveGeometryPoint(p1, -origin);
               p2 = MoveGeometryPoint(p2, -origin);

               unitized1 = UnitizeGeometryPoint(p1, horizontalLengthUnit, verticalLengthUnit);
               unitized2 = UnitizeGeometryPoint(p2, horizontalLengthUnit, verticalLengthUnit);

               polyLine = new DXFPolyLine(unitized1.X, unitized1.Y * yRatio);
               polyLine.AddVertex(unitized1.X, unitized1.Y * yRatio);
               polyLine.AddVertex(unitized2.X, unitized2.Y * yRatio);
               polyLine.Closed = false;
               polyLine.Color = ConvertDrawingColorToDXFColor(this.Color);
               polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(this.LineWidth), horizontalLengthUnit);
               dxfElements.Add(polyLine);
            }

            // Same rotation rule as Draw, so the exported label turns exactly when the drawn one
            // does.
            double textRotation = 0.0;
            if (this.DimensionOrientation == DimensionOrientation.Vertical &&
                this.DimensionTextLocation != DimensionTextLocation.AboveLine)
            {
               textRotation = 90.0;
            }

            textLocation = MoveGeometryPoint(textLocation, -origin);
            GeometryPoint unitizedTextLocation = UnitizeGeometryPoint(textLocation, horizontalLengthUnit, verticalLengthUnit);
            // The label is exported centered in both directions at the transformed text location.
            // Its scale is clamped the same way as in Draw.
            DXFText text = new DXFText(this.Text, unitizedTextLocation.X, unitizedTextLocation.Y * yRatio, textRotation);
            text.Justification = ConvertHorizontalJustificationToDXFJustification(HorizontalJustification.Center);
            text.VerticalJustification = ConvertVerticalJustificationToDXFVerticalJustification(VerticalJustification.Middle);
            text.Color = ConvertDrawingColorToDXFColor(this.Color);
            text.Scale = Math.Min(this.TextScaleFactor, CalculateMaxTextScaleFactor(canvasDriver));
            dxfElements.Add(text);
         }
         return dxfElements.ToArray();
      }

      /// <summary>
      /// Returns the scale at which the label spans percentOfLength of the dimension along its
      /// axis. It compares the width with the X span for Horizontal, and the height with the Y span
      /// otherwise. The text is measured at scale 1 first. For example, an X span of 100,
      /// percentOfLength 0.8 and a width of 20 at scale 1 give 80 / 20 = 4.
      /// </summary>
      public double CalculateTextScaleFactor(ICanvasDriver canvasDriver, double percentOfLength, double? textMaxWidth, double? textMaxHeight)
      {
         double textWidth, textHeight;
         CalculateTextWidthAndHeight(canvasDriver, 1.0, out textWidth, out textHeight);

         double percentTextScaleFactor;
         if (this.DimensionOrientation == DimensionOrientation.Horizontal)
         {
            double dim = Math.Abs(EndPoint1.X - EndPoint2.X);
            double percentDimInWorldUnits = percentOfLength * dim;
            percentTextScaleFactor = percentDimInWorldUnits / textWidth;
         }
         else
         {
            double dim = Math.Abs(EndPoint1.Y - EndPoint2.Y);
            double percentDimInWorldUnits = percentOfLength * dim;
            percentTextScaleFactor = percentDimInWorldUnits / textHeight;
         }

         // A limit that is not given stays at Double.MaxValue, so it can never be the smaller
         // value in the Math.Min below.
         double textMaxWidthScaleFactor = Double.MaxValue;
         if (textMaxWidth != null)
         {
            textMaxWidthScaleFactor = textMaxWidth.Value / textWidth;
         }

         double textMaxHeightScaleFactor = Double.MaxValue;
         if (textMaxHeight != null)
         {
            textMaxHeightScaleFactor = textMaxHeight.Value / textHeight;
         }

         double textMinSizeScaleFactor = Math.Min(textMaxWidthScaleFactor, textMaxHeightScaleFactor);

         // The limits can only lower the percentage result. Continuing the example, textMaxWidth
         // 40 gives 40 / 20 = 2, so 2 is returned instead of 4.
         if (textMaxWidth != null || textMaxHeight != null)
         {
            percentTextScaleFactor = Math.Min(percentTextScaleFactor, textMinSizeScaleFactor);
         }

         return percentTextScaleFactor;
      }

      /// <summary>
      /// Each setter stores its value and calls InvalidateBoundingBox, because text, font,
      /// orientation, end points, cap length, line width, scale and text location all feed
      /// CalculateBoundingBox.
      /// </summary>
      public void UpdateText(string text)
      {
         this.m_text = text;
         InvalidateBoundingBox();
      }

      public void UpdateFont(Font font)
      {
         this.m_font = font;
         InvalidateBoundingBox();
      }

      public void UpdateDimensionOrientation(DimensionOrientation dimensionOrientation)
      {
         this.m_dimensionOrientation = dimensionOrientation;
         InvalidateBoundingBox();
      }

      public void UpdateEndPoints(GeometryPoint endPoint1, GeometryPoint endPoint2)
      {
         this.m_endPoint1 = endPoint1;
         this.m_endPoint2 = endPoint2;
         InvalidateBoundingBox();
      }

      public void UpdateEndCapLength(double endCapLength)
      {
         this.m_endCapLength = endCapLength;
         InvalidateBoundingBox();
      }

      /// <summary>
      /// Color is not used by CalculateBoundingBox, so this setter does not invalidate the bounding
      /// box.
      /// </summary>
      public void UpdateColor(DrawingColor color)
      {
         this.m_color = color;
      }

      public void UpdateLineWidth(double lineWidth)
      {
         this.m_lineWidth = lineWidth;
         InvalidateBoundingBox();
      }

      public void UpdateTextScaleFactor(double textScaleFactor)
      {
         this.m_textScaleFactor = textScaleFactor;
         InvalidateBoundingBox();
      }

      public void UpdateDimensionTextLocation(DimensionTextLocation dimensionTextLocation)
      {
         this.m_dimensionTextLocation = dimensionTextLocation;
         InvalidateBoundingBox();
      }

      /// <summary>
      /// Returns the union of the line-and-cap extent and the label box in world coordinates. Each
      /// rectangle is built with its top edge at the larger Y.
      /// </summary>
      protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
      {
         double lineWidthInWorldUnits = ConvertLineWidthToWorldUnits(LineWidth, canvasDriver, true);

         //get bbox of end caps

         double endCapHalfLengthTemp = 0.5 * EndCapLength;
         // Cap ends are computed even when EndCapLength is zero. They then coincide with the end
         // points and do not widen the box.
         GeometryPoint endPoint1a, endPoint1b;
         if (this.DimensionOrientation == DimensionOrientation.Horizontal)
         {
            endPoint1a = new GeometryPoint(EndPoint1.X, EndPoint1.Y - endCapHalfLengthTemp);
            endPoint1b = new GeometryPoint(EndPoint1.X, EndPoint1.Y + endCapHalfLengthTemp);
         }
         else
         {
            endPoint1a = new GeometryPoint(EndPoint1.X - endCapHalfLengthTemp, EndPoint1.Y);
            endPoint1b = new GeometryPoint(EndPoint1.X + endCapHalfLengthTemp, EndPoint1.Y);
         }

         GeometryPoint endPoint2a, endPoint2b;
         if (this.DimensionOrientation == DimensionOrientation.Horizontal)
         {
            endPoint2a = new GeometryPoint(EndPoint2.X, EndPoint2.Y - endCapHalfLengthTemp);
            endPoint2b = new GeometryPoint(EndPoint2.X, EndPoint2.Y + endCapHalfLengthTemp);
         }
         else
         {
            endPoint2a = new GeometryPoint(EndPoint2.X - endCapHalfLengthTemp, EndPoint2.Y);
            endPoint2b = new GeometryPoint(EndPoint2.X + endCapHalfLengthTemp, EndPoint2.Y);
         }

         //get bbox of text

         GeometryPoint textLocation;
         GeometryPoint? breakPoint1;
         GeometryPoint? breakPoint2;
         CalculateBreakPointsAndTextLocation(canvasDriver, out breakPoint1, out breakPoint2, out textLocation);

         // The label is measured at the same clamped scale that Draw and GetDXFElements use.
         double textScaleFactorTemp = Math.Min(TextScaleFactor, CalculateMaxTextScaleFactor(canvasDriver));
         double textWidth, textHeight;
         CalculateTextWidthAndHeight(canvasDriver, textScaleFactorTemp, out textWidth, out textHeight);
         double textWidthHalf = 0.5 * textWidth;
         double textHeightHalf = 0.5 * textHeight;

         GeometryRectangle textWorldBoundingBox;
         // Upright text spans its width along X. For a Vertical dimension that is not AboveLine
         // the label is turned 90 degrees, so width and height swap axes.
         if (this.DimensionOrientation == DimensionOrientation.Horizontal)
         {
            textWorldBoundingBox = GeometryRectangle.FromLTRB(textLocation.X - textWidthHalf,
                                                              textLocation.Y + textHeightHalf,
                                                              textLocation.X + textWidthHalf,
                                                              textLocation.Y - textHeightHalf);
         }
         else
         {
            if (this.DimensionTextLocation == DimensionTextLocation.AboveLine)
            {
               textWorldBoundingBox = GeometryRectangle.FromLTRB(textLocation.X - textWidthHalf,
                                                                 textLocation.Y + textHeightHalf,
                                                                 textLocation.X + textWidthHalf,
                                                                 textLocation.Y - textHeightHalf);
            }
            else
            {
               textWorldBoundingBox = GeometryRectangle.FromLTRB(textLocation.X - textHeightHalf,
                                                                 textLocation.Y + textWidthHalf,
                                                                 textLocation.X + textHeightHalf,
                                                                 textLocation.Y - textWidthHalf);
            }
         }

         //calc bbox - include text as well
         double minXWorld = MathLibrary.Min(this.EndPoint1.X, this.EndPoint2.X, endPoint1a.X, endPoint1b.X, endPoint2a.X, endPoint2b.X);
         // The line-and-cap extent is padded by the full line width on every side.
         double maxXWorld = MathLibrary.Max(this.EndPoint1.X, this.EndPoint2.X, endPoint1a.X, endPoint1b.X, endPoint2a.X, endPoint2b.X);
         double minYWorld = MathLibrary.Min(this.EndPoint1.Y, this.EndPoint2.Y, endPoint1a.Y, endPoint1b.Y, endPoint2a.Y, endPoint2b.Y);
         double maxYWorld = MathLibrary.Max(this.EndPoint1.Y, this.EndPoint2.Y, endPoint1a.Y, endPoint1b.Y, endPoint2a.Y, endPoint2b.Y);
         GeometryRectangle bboxWorld = GeometryRectangle.FromLTRB(minXWorld - lineWidthInWorldUnits, maxYWorld + lineWidthInWorldUnits,
                                                                  maxXWorld + lineWidthInWorldUnits, minYWorld - lineWidthInWorldUnits);
         bboxWorld = GeometryRectangle.Union(bboxWorld, textWorldBoundingBox);

         return bboxWorld;
      }

      /// <summary>
      /// Measures the label at the origin, left-bottom justified and unrotated, so only its size is
      /// used. Abs keeps width and height non-negative whatever sign the rectangle's Width and
      /// Height carry.
      /// </summary>
      private void CalculateTextWidthAndHeight(ICanvasDriver canvasDriver, double textScaleFactor, out double textWidth, out double textHeight)
      {
         GeometryRectangle textWorldBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, this.Text, this.Font, GeometryPoint.Empty, new GeometryPoint(textScaleFactor, textScaleFactor), 0.0, HorizontalJustification.Left, VerticalJustification.Bottom, canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);
         textWidth = Math.Abs(textWorldBoundingBox.Width);
         textHeight = Math.Abs(textWorldBoundingBox.Height);
      }

      /// <summary>
      /// Places the label at the center of the two end points, as computed by MathLibrary, and
      /// moves it sideways for LeftOrBottom or RightOrTop. Only for AboveLine does it return break
      /// points, half a label size either side of the label along the line.
      /// </summary>
      private void CalculateBreakPointsAndTextLocation(ICanvasDriver canvasDriver, out GeometryPoint? breakPoint1, out GeometryPoint? breakPoint2, out GeometryPoint textLocation)
      {
         //text and breaks are centered between two end points first

         textLocation = MathLibrary.CalculatePolylineCenterPoint(new GeometryPoint[] { this.EndPoint1, this.EndPoint2 });

         //move text up/down/left/right of center if needed - text and breaks both move

         double halfEndCapLength1 = 0.5 * EndCapLength;
         // The two halves add up to the full EndCapLength, which is the sideways offset. For a
         // Horizontal line centered at (50, 0) with EndCapLength 10, LeftOrBottom puts the text at
         // (50, -10) and RightOrTop at (50, 10).
         double halfEndCapLength2 = 0.5 * EndCapLength;
         double totalHalfEndCapLength = halfEndCapLength1 + halfEndCapLength2;

         if (this.DimensionTextLocation == DimensionTextLocation.LeftOrBottom)
         {
            if (this.DimensionOrientation == DimensionOrientation.Horizontal)
            {
               textLocation.Y -= totalHalfEndCapLength;
            }
            else
            {
               textLocation.X -= totalHalfEndCapLength;
            }
         }
         else if (this.DimensionTextLocation == DimensionTextLocation.RightOrTop)
         {
            if (this.DimensionOrientation == DimensionOrientation.Horizontal)
            {
               textLocation.Y += totalHalfEndCapLength;
            }
            else
            {
               textLocation.X += totalHalfEndCapLength;
            }
         }

         //calc break points

         if (this.DimensionTextLocation == DimensionTextLocation.AboveLine)
         {
            // The gap is sized with the same clamped scale as the drawn label, so the gap matches
            // the text.
            double textScaleFactorTemp = Math.Min(TextScaleFactor, CalculateMaxTextScaleFactor(canvasDriver));

            double textWidth, textHeight;
            CalculateTextWidthAndHeight(canvasDriver, textScaleFactorTemp, out textWidth, out textHeight);

            if (this.DimensionOrientation == DimensionOrientation.Horizontal)
            {
               double textWidthHalf = 0.5 * textWidth;
               // Breaks are ordered so that breakPoint1 lies toward EndPoint1. With EndPoint1
               // (100, 0), EndPoint2 (0, 0), center (50, 0) and text width 20, breakPoint1 is (60,
               // 0) and breakPoint2 is (40, 0). Draw then draws from 100 to 60 and from 40 to 0.
               if (this.EndPoint1.X <= this.EndPoint2.X)
               {
                  breakPoint1 = new GeometryPoint(textLocation.X - textWidthHalf, this.EndPoint1.Y);
                  breakPoint2 = new GeometryPoint(textLocation.X + textWidthHalf, this.EndPoint1.Y);
               }
               else
               {
                  breakPoint1 = new GeometryPoint(textLocation.X + textWidthHalf, this.EndPoint1.Y);
                  breakPoint2 = new GeometryPoint(textLocation.X - textWidthHalf, this.EndPoint1.Y);
               }
            }
            else
            {
               double textHeightHalf = 0.5 * textHeight;
               if (this.EndPoint1.Y <= this.EndPoint2.Y)
               {
                  // Vertical breaks use the text height because AboveLine text on a vertical line
                  // stays upright. They take X from EndPoint1.
                  breakPoint1 = new GeometryPoint(this.EndPoint1.X, textLocation.Y - textHeightHalf);
                  breakPoint2 = new GeometryPoint(this.EndPoint1.X, textLocation.Y + textHeightHalf);
               }
               else
               {
                  breakPoint1 = new GeometryPoint(this.EndPoint1.X, textLocation.Y + textHeightHalf);
                  breakPoint2 = new GeometryPoint(this.EndPoint1.X, textLocation.Y - textHeightHalf);
               }
            }
         }
         else
         {
            // Without AboveLine the line is not broken, and callers test HasValue on both points
            // to choose a single line.
            breakPoint1 = null;
            breakPoint2 = null;
         }
      }

      /// <summary>
      /// For AboveLine the label may take at most MAX_TEXT_PERCENT of the dimension length.
      /// Otherwise Double.MaxValue is returned, so the callers' Math.Min leaves TextScaleFactor
      /// unchanged.
      /// </summary>
      private double CalculateMaxTextScaleFactor(ICanvasDriver canvasDriver)
      {
         if (this.DimensionTextLocation == DimensionTextLocation.AboveLine)
         {
            return CalculateTextScaleFactor(canvasDriver, MAX_TEXT_PERCENT, null, null);
         }
         else
         {
            return Double.MaxValue;
         }
      }
   }
}
