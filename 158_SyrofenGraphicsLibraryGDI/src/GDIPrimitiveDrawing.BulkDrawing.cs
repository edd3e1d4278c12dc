/*
 * Draws the bulk primitives with GDI+: points, selection handles, symbol recordings, polylines,
 * polygons and strings, read entry by entry from parallel native arrays through small reader
 * helpers whose zero-pointer defaults stand for an absent array. Variable-size entries are packed
 * back to back, and a running start index advanced by each entry's length finds the next one.
 * Every colour goes through GetColorToUseFromInput. Recordings and strings push a transform on
 * TargetGraphics and pop it in a finally block, so the shared transform is unchanged after each
 * call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.GDI.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
    /// <summary>
    /// The rest of GDIPrimitiveDrawing: the bulk drawing calls over the parallel native arrays
    /// that the drawing layers hand in, and the colour rules they share. Array layouts:
    /// coordinates, scales and offsets as GeometryPoint, colours as DrawingColor, lengths and
    /// symbols as int, visible, selection and index-group flags as one byte, rotations as double
    /// degrees (counter-clockwise), characters as UTF-16 units. A zero pointer means the default
    /// for every entry: the current colour, visible, not selected, a scale of 1, no rotation.
    /// Selected entries are first drawn in the selection colour, moved by the selection offset
    /// and with lines widened by the selection line width multiplier, then drawn as usual on top.
    /// </summary>
    partial class GDIPrimitiveDrawing
    {
        /// <summary>
        /// The side of a selection handle, in device pixels.
        /// </summary>
        private const float SelectionHandleSizeInPixels = 6.0f;

        #region Points and elements

        /// <summary>
        /// Each point is a filled square whose side is the point size in device pixels turned into
        /// world units: with one pixel 0.5 world units wide, a point size of 4 and a scale X of 2,
        /// the square is 4 world units wide. Points that are not visible are still drawn, in
        /// whatever colour the colour rules give them.
        /// </summary>
        public override void DrawPoints(IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles, IntPtr scales, IntPtr isSelecteds)
        {
            if (coords == IntPtr.Zero || numPoints <= 0)
            {
                return;
            }

            SizeF pixel = GetWorldSizeOfPixel();
            for (int i = 0; i < numPoints; ++i)
            {
                GeometryPoint point = PointAt(coords, i);
                GeometryPoint scale = ScaleAt(scales, i);
                float width = (float)(pixel.Width * TargetPointDetails.PointSize * scale.X);
                float height = (float)(pixel.Height * TargetPointDetails.PointSize * scale.Y);

                // The selection square, enlarged by the selection line width multiplier and
                // shifted by the selection offset, is drawn first so the ordinary square is
                // painted over it.
                if (IsSelectedAt(isSelecteds, i))
                {
                    FillSquare(GetColorToUseFromInput(SelectionColor, true, true, false), point.X + SelectionOffset.X,
                        point.Y + SelectionOffset.Y, width * SelectionLineWidthMultiplier, height * SelectionLineWidthMultiplier);
                }

                Color color = GetColorToUseFromInput(ColorAt(colors, i), FlagAt(isVisibles, i, true), false, true);
                FillSquare(color, point.X, point.Y, width, height);
            }
        }

        /// <summary>
        /// Draws the handles of the selected objects: lengths gives each object's vertex count
        /// (one vertex each without it), indexGroups which of its vertices get a handle (first,
        /// last, the ones between; all without it). ignoreEndPoints leaves out the first and last
        /// vertex; convertTwoPointsToMidpoint gives a two-vertex object one handle in its middle.
        /// offsets and localSelectionOffsets move each object's handles.
        /// </summary>
        public override void DrawSelectedPoints(IntPtr coords, IntPtr lengths, int numPoints, IntPtr isVisibles,
            IntPtr isSelecteds, IntPtr indexGroups, bool ignoreEndPoints, bool convertTwoPointsToMidpoint,
            GeometryPoint[] offsets, IntPtr localSelectionOffsets)
        {
            // Without selection flags nothing is selected, so there are no handles to draw.
            if (coords == IntPtr.Zero || isSelecteds == IntPtr.Zero || numPoints <= 0)
            {
                return;
            }

            SizeF pixel = GetWorldSizeOfPixel();
            Color selectionColor = GetColorToUseFromInput(SelectionColor, true, true, false);
            // Multiplying by the pixel's world size keeps handles at a fixed size on screen
            // whatever the zoom.
            float width = pixel.Width * SelectionHandleSizeInPixels;
            float height = pixel.Height * SelectionHandleSizeInPixels;

            int start = 0;
            for (int i = 0; i < numPoints; ++i)
            {
                // start is advanced before the selection test so skipped objects still move it
                // past their vertices: with lengths 3 and 2, object 0 owns vertices 0 to 2 and
                // object 1 owns vertices 3 and 4.
                int length = LengthAt(lengths, i);
                int first = start;
                start += length;
                if (!IsSelectedAt(isSelecteds, i) || length <= 0)
                {
                    continue;
                }

                // A zero localSelectionOffsets pointer gives GeometryPoint.Empty here; offsets[i]
                // is added only when the managed array reaches this object.
                GeometryPoint shift = PointAt(localSelectionOffsets, i);
                if (offsets != null && i < offsets.Length)
                {
                    shift = new GeometryPoint(shift.X + offsets[i].X, shift.Y + offsets[i].Y);
                }

                // A two-vertex object gets a single handle at the average of its two vertices, and
                // indexGroups and ignoreEndPoints are not consulted for it.
                if (convertTwoPointsToMidpoint && length == 2)
                {
                    GeometryPoint a = PointAt(coords, first);
                    GeometryPoint b = PointAt(coords, first + 1);
                    FillSquare(selectionColor, (a.X + b.X) * 0.5 + shift.X, (a.Y + b.Y) * 0.5 + shift.Y, width, height);
                    continue;
                }

                // indexGroups holds one IndexGroup flag byte per object; without it every vertex
                // qualifies.
                IndexGroup group = indexGroups == IntPtr.Zero ? IndexGroup.All : (IndexGroup)ByteAt(indexGroups, i);
                for (int j = 0; j < length; ++j)
                {
                    bool isEnd = (j == 0) || (j == length - 1);
                    if (isEnd && ignoreEndPoints)
                    {
                        continue;
                    }
                    // The first vertex counts as Start even when it is also the last, so a
                    // one-vertex object needs Start in its group and is dropped by
                    // ignoreEndPoints.
                    IndexGroup vertexGroup = (j == 0) ? IndexGroup.Start : ((j == length - 1) ? IndexGroup.Stop : IndexGroup.Intermediates);
                    if ((group & vertexGroup) == IndexGroup.None)
                    {
                        continue;
                    }
                    GeometryPoint point = PointAt(coords, first + j);
                    FillSquare(selectionColor, point.X + shift.X, point.Y + shift.Y, width, height);
                }
            }
        }

        /// <summary>
        /// Plays the recorded symbol at each point, moved by offset, turned by its rotation and
        /// scaled by scaleX and scaleY times its own scale.
        /// </summary>
        public override void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, IntPtr isVisibles,
            IntPtr rotations, IntPtr scales, double scaleX, double scaleY, IntPtr isSelecteds, GeometryPoint offset)
        {
            // The recording is looked up once for all points, so an unknown symbol draws nothing;
            // each entry's selection flag is handed to PlaceAndPlay.
            IPlayableRecording recording = TargetSymbologyManager.GetPlayableRecordingFromSymbolId(symbolId);
            if (recording == null || coords == IntPtr.Zero || numPoints <= 0)
            {
                return;
            }

            for (int i = 0; i < numPoints; ++i)
            {
                GeometryPoint point = PointAt(coords, i);
                GeometryPoint scale = ScaleAt(scales, i);
                Color color = GetColorToUseFromInput(ColorAt(colors, i), FlagAt(isVisibles, i, true), false, true);
                PlaceAndPlay(recording, point.X + offset.X, point.Y + offset.Y, DoubleAt(rotations, i),
                    scaleX * scale.X, scaleY * scale.Y, color, IsSelectedAt(isSelecteds, i));
            }
        }

        /// <summary>
        /// Background CAD points: each takes its own colour, or aci7Color where its ACI 7 flag is
        /// set, at the given opacity.
        /// </summary>
        public void DrawElements(uint symbolId, IntPtr coords, IntPtr colors, int numPoints, double scaleX, double scaleY,
            byte opacity, IntPtr isACI7s, DrawingColor aci7Color)
        {
            IPlayableRecording recording = TargetSymbologyManager.GetPlayableRecordingFromSymbolId(symbolId);
            if (recording == null || coords == IntPtr.Zero || numPoints <= 0)
            {
                return;
            }

            for (int i = 0; i < numPoints; ++i)
            {
                // Each point takes aci7Color where its ACI 7 byte is set (a zero flags pointer
                // means none are), and the given opacity then replaces the alpha of either colour
                // before the colour rules run, with visibility forced on.
                DrawingColor drawingColor = FlagAt(isACI7s, i, false) ? aci7Color : ColorAt(colors, i);
                drawingColor.Alpha = opacity;
                Color color = GetColorToUseFromInput(drawingColor, true, false, true);
                GeometryPoint point = PointAt(coords, i);
                // These points have no rotation, per-point scale or selection.
                PlaceAndPlay(recording, point.X, point.Y, 0.0, scaleX, scaleY, color, false);
            }
        }

        /// <summary>
        /// Elements drawn with several symbols each: lengths gives how many entries of symbols
        /// (element types of symbologyManager), colors and rotations belong to each element; the
        /// element's coordinate, scale, visibility and selection apply to all of them.
        /// numElements is the number of entries.
        /// </summary>
        public override void DrawElementsFromSymbolGroup(IntPtr symbols, ISymbologyManager symbologyManager, IntPtr lengths,
            IntPtr coordinates, IntPtr colors, IntPtr isVisibles, IntPtr scales, IntPtr rotations, double scaleX, double scaleY,
            int numElements, IntPtr isSelecteds)
        {
            // Any other symbology manager, or null, draws nothing.
            GDISymbologyManager groupManager = symbologyManager as GDISymbologyManager;
            if (groupManager == null || symbols == IntPtr.Zero || coordinates == IntPtr.Zero || numElements <= 0)
            {
                return;
            }

            // Two indices run side by side: element steps through the per-element arrays (lengths,
            // coordinates, scales, visibility, selection) and entry through the per-entry arrays
            // (symbols, colors, rotations). With lengths 2 and 1 and numElements 3, element 0 uses
            // entries 0 and 1 and element 1 uses entry 2.
            int entry = 0;
            for (int element = 0; entry < numElements; ++element)
            {
                int length = LengthAt(lengths, element);
                // A non-positive length ends the whole call, not just this element, since entry
                // would otherwise stop advancing and the outer loop would never finish.
                if (length <= 0)
                {
                    break;
                }
                GeometryPoint point = PointAt(coordinates, element);
                GeometryPoint scale = ScaleAt(scales, element);
                bool isVisible = FlagAt(isVisibles, element, true);
                bool isSelected = IsSelectedAt(isSelecteds, element);
                // Skipped entries still advance entry through the loop header, so later symbols
                // stay aligned with their colours and rotations.
                for (int k = 0; k < length && entry < numElements; ++k, ++entry)
                {
                    // symbols holds element type ids, which the group manager maps to symbol ids
                    // before the recording is fetched.
                    int elementTypeId = IntAt(symbols, entry);
                    if (!groupManager.ElementSymbolExists(elementTypeId))
                    {
                        continue;
                    }
                    IPlayableRecording recording = groupManager.GetPlayableRecordingFromSymbolId(groupManager.GetElementSymbolID(elementTypeId));
                    if (recording == null)
                    {
                        continue;
                    }
                    Color color = GetColorToUseFromInput(ColorAt(colors, entry), isVisible, false, true);
                    PlaceAndPlay(recording, point.X, point.Y, DoubleAt(rotations, entry), scaleX * scale.X, scaleY * scale.Y,
                        color, isSelected);
                }
            }
        }

        #endregion

        #region Polylines and polygons

        /// <summary>
        /// lengths gives each polyline's vertex count; scales' X widens each one's line.
        /// </summary>
        public override void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles,
            IntPtr scales, IntPtr isSelecteds, IntPtr indexGroups, double lineWidthMultiplier)
        {
            // Polylines are drawn open, with the caller's line width multiplier and colour keying
            // applied.
            DrawPolylines(coords, colors, lengths, numPolylines, isVisibles, scales, isSelecteds, lineWidthMultiplier, false, false);
        }

        public override void DrawPolylineLoops(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles,
            IntPtr isSelecteds, IntPtr indexGroups)
        {
            // Loops are closed back to their first vertex, with no per-entry scale and a
            // multiplier of 1.
            DrawPolylines(coords, colors, lengths, numPolylines, isVisibles, IntPtr.Zero, isSelecteds, 1.0, true, false);
        }

        /// <summary>
        /// Background polylines: one colour per polyline (the current colour without colours);
        /// loops closes each one, ignoreColorKeying draws the colours as they are.
        /// </summary>
        public void DrawPolylinesBasic(IntPtr coords, IntPtr lengths, IntPtr colors, int numPolylines, bool loops, bool ignoreColorKeying)
        {
            // Every entry is visible, unscaled and unselected here.
            DrawPolylines(coords, colors, lengths, numPolylines, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 1.0, loops, ignoreColorKeying);
        }

        public override void DrawPolylinesBasic(GeometryPoint[] coordinates, int[] lengths, DrawingColor[] colors)
        {
            if (coordinates == null || lengths == null)
            {
                return;
            }

            int start = 0;
            for (int i = 0; i < lengths.Length; ++i)
            {
                int length = lengths[i];
                // The walk stops at the first polyline whose vertices would run past the
                // coordinates array, so no later polyline is drawn either.
                if (start + length > coordinates.Length)
                {
                    break;
                }
                PointF[] points = new PointF[length];
                for (int j = 0; j < length; ++j)
                {
                    points[j] = new PointF((float)coordinates[start + j].X, (float)coordinates[start + j].Y);
                }
                start += length;

                // A missing or short colors array falls back to the current colour for the entries
                // it does not cover.
                DrawingColor drawingColor = (colors != null && i < colors.Length) ? colors[i] : TargetColorStateManager.TargetColor;
                Color color = GetColorToUseFromInput(drawingColor, true, false, true);
                // These polylines are drawn open at the plain line width, with no clip test.
                StrokePolyline(points, color, TargetLineDetails.LineWidth, false);
            }
        }

        /// <summary>
        /// Each polygon is one ring of lengths[i] vertices, filled by the winding rule, or only
        /// outlined with boundaryOnly (scales' X then widens the outline). ignoreAlpha draws the
        /// colours opaque. tolerance is not needed by GDI+.
        /// </summary>
        public override void DrawTessellatedPolygons(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolygons,
            IntPtr isVisibles, IntPtr scales, bool boundaryOnly, double tolerance, WindingRule windingRule, bool ignoreAlpha,
            IntPtr isSelecteds)
        {
            if (coords == IntPtr.Zero || numPolygons <= 0)
            {
                return;
            }

            // WindingRule.Odd maps to GDI+'s even-odd Alternate mode; every other rule fills by
            // Winding.
            FillMode fillMode = (windingRule == WindingRule.Odd) ? FillMode.Alternate : FillMode.Winding;
            int start = 0;
            for (int i = 0; i < numPolygons; ++i)
            {
                int length = LengthAt(lengths, i);
                PointF[] points = ReadPoints(coords, start, length);
                start += length;
                // start has already moved past this polygon, so skipping one with fewer than 3
                // vertices or outside the clip does not shift the ones after it.
                if (points.Length < 3 || !IsInClip(points))
                {
                    continue;
                }

                DrawingColor drawingColor = ColorAt(colors, i);
                // ignoreAlpha forces alpha 255 before the colour rules, so an own or colour-keyed
                // colour is opaque while the selection and inactive colours keep their own alpha.
                if (ignoreAlpha)
                {
                    drawingColor.Alpha = 255;
                }
                // The same width serves the selection outline and a boundary-only outline; filled
                // polygons get no outline of their own.
                float lineWidth = (float)(TargetLineDetails.LineWidth * ScaleAt(scales, i).X);
                if (IsSelectedAt(isSelecteds, i))
                {
                    DrawSelectionOutline(points, lineWidth, true);
                }

                Color color = GetColorToUseFromInput(drawingColor, FlagAt(isVisibles, i, true), false, true);
                if (boundaryOnly)
                {
                    StrokePolyline(points, color, lineWidth, true);
                }
                else
                {
                    // The brush comes from the resource manager and is handed back in finally even
                    // when filling throws.
                    Brush brush = TargetDrawingResourceManager.CreateBrush(color);
                    try
                    {
                        FillPolygonWithLimitCheck(brush, points, fillMode);
                    }
                    finally
                    {
                        TargetDrawingResourceManager.ReleaseBrush(brush);
                    }
                }
            }
        }

        #endregion

        #region Strings

        /// <summary>
        /// Draws numStrings strings packed in text (lengths[i] characters each). String i stands
        /// with its lower-left corner at its coordinate plus its translation plus offsets[i],
        /// turned by its rotation and scaled by scaleX and scaleY times its own scale. A selected
        /// string is first drawn in the selection colour, moved by the selection offset (unless
        /// ignoreGlobalSelectionOffset) and by its local selection offset.
        /// </summary>
        public override void DrawStrings(IFontInfo fontInfo, IntPtr text, IntPtr coords, IntPtr rotations, IntPtr scales,
            IntPtr colors, IntPtr lengths, int numStrings, IntPtr isVisibles, double scaleX, double scaleY, IntPtr translations,
            GeometryPoint[] offsets, IntPtr isSelecteds, bool ignoreGlobalSelectionOffset, IntPtr localSelectionOffsets)
        {
            if (fontInfo == null || text == IntPtr.Zero || coords == IntPtr.Zero || numStrings <= 0)
            {
                return;
            }

            int start = 0;
            for (int i = 0; i < numStrings; ++i)
            {
                // Characters are packed back to back: with lengths 3 and 4, string 0 is characters
                // 0 to 2 and string 1 is characters 3 to 6.
                int length = LengthAt(lengths, i);
                string value = ReadString(text, start, length);
                start += length;
                if (value.Length == 0)
                {
                    continue;
                }

                GeometryPoint point = PointAt(coords, i);
                GeometryPoint translation = PointAt(translations, i);
                // The anchor is the coordinate plus the translation (GeometryPoint.Empty without
                // that array) plus offsets[i] when the managed array reaches i.
                double x = point.X + translation.X;
                double y = point.Y + translation.Y;
                if (offsets != null && i < offsets.Length)
                {
                    x += offsets[i].X;
                    y += offsets[i].Y;
                }
                GeometryPoint scale = ScaleAt(scales, i);
                double rotation = DoubleAt(rotations, i);

                // The selection copy is not enlarged; only its position moves, by the local
                // selection offset and, unless ignoreGlobalSelectionOffset, by the global one, and
                // it is drawn before the ordinary string.
                if (IsSelectedAt(isSelecteds, i))
                {
                    GeometryPoint shift = PointAt(localSelectionOffsets, i);
                    if (!ignoreGlobalSelectionOffset)
                    {
                        shift = new GeometryPoint(shift.X + SelectionOffset.X, shift.Y + SelectionOffset.Y);
                    }
                    Color selectionColor = GetColorToUseFromInput(SelectionColor, true, true, false);
                    DrawOneString(fontInfo.Font, value, x + shift.X, y + shift.Y, rotation, scaleX * scale.X, scaleY * scale.Y, selectionColor);
                }

                Color color = GetColorToUseFromInput(ColorAt(colors, i), FlagAt(isVisibles, i, true), false, true);
                DrawOneString(fontInfo.Font, value, x, y, rotation, scaleX * scale.X, scaleY * scale.Y, color);
            }
        }

        public override void DrawStringsBasic(IFontInfo fontInfo, char[] text, int[] lengths, GeometryPoint[] coords,
            double[] rotations, GeometryPoint[] scales, DrawingColor[] colors, int numStrings, double scaleX, double scaleY)
        {
            if (fontInfo == null || text == null || lengths == null || coords == null)
            {
                return;
            }

            int start = 0;
            // The loop stops at whichever of numStrings, lengths and coords runs out first, and at
            // the first string that would run past text.
            for (int i = 0; i < numStrings && i < lengths.Length && i < coords.Length; ++i)
            {
                int length = lengths[i];
                if (start + length > text.Length)
                {
                    break;
                }
                string value = new string(text, start, length);
                start += length;

                double rotation = (rotations != null && i < rotations.Length) ? rotations[i] : 0.0;
                GeometryPoint scale = (scales != null && i < scales.Length) ? scales[i] : new GeometryPoint(1.0, 1.0);
                DrawingColor drawingColor = (colors != null && i < colors.Length) ? colors[i] : TargetColorStateManager.TargetColor;
                // No visibility, selection or translation applies here; colour keying still does.
                Color color = GetColorToUseFromInput(drawingColor, true, false, true);
                DrawOneString(fontInfo.Font, value, coords[i].X, coords[i].Y, rotation, scaleX * scale.X, scaleY * scale.Y, color);
            }
        }

        #endregion

        #region Colour rules

        /// <summary>
        /// The colour an entry is drawn in: the selection colour when it is selected; the inactive
        /// colour when it is not visible (active) and inactive colouring is on; the colour value
        /// when colour keying applies and its colour matches the key (red, green and blue; its own
        /// alpha is kept); else its own colour.
        /// </summary>
        private Color GetColorToUseFromInput(DrawingColor drawingColor, bool isVisible, bool isSelected, bool considerColorKeying,
            out ColorSource colorSource)
        {
            DrawingColor result = drawingColor;
            colorSource = ColorSource.DrawingColorSource;

            // The rules are tried in order and the first match wins: a selected entry takes
            // SelectionColor even when not visible, and an entry that is not visible is never
            // colour keyed while inactive colouring is on.
            if (isSelected)
            {
                result = SelectionColor;
                colorSource = ColorSource.SelectionColorSource;
            }
            else if (!isVisible && InactiveColoringEnabled)
            {
                result = InactiveColor;
                colorSource = ColorSource.InactiveColorSource;
            }
            else if (considerColorKeying && ColorKeyingEnabled && drawingColor.Red == ColorKey.Red &&
                drawingColor.Green == ColorKey.Green && drawingColor.Blue == ColorKey.Blue)
            {
                // Only red, green and blue come from ColorValue: with key white, value black and
                // an input of white at alpha 128, the result is black at alpha 128.
                result = new DrawingColor(ColorValue.Red, ColorValue.Green, ColorValue.Blue, drawingColor.Alpha);
                colorSource = ColorSource.ColorKeyingSource;
            }

            // An entry that is not visible, with inactive colouring off, falls through to keying
            // or its own colour; colorSource tells the caller which rule was used.
            return Color.FromArgb(result.Alpha, result.Red, result.Green, result.Blue);
        }

        #endregion

        #region Drawing helpers

        /// <summary>
        /// Shared by the polyline calls: each entry's lengths value picks its vertices from coords,
        /// and entries with fewer than 2 vertices or outside the clip are skipped after start has
        /// moved past them.
        /// </summary>
        private void DrawPolylines(IntPtr coords, IntPtr colors, IntPtr lengths, int numPolylines, IntPtr isVisibles,
            IntPtr scales, IntPtr isSelecteds, double lineWidthMultiplier, bool loops, bool ignoreColorKeying)
        {
            if (coords == IntPtr.Zero || numPolylines <= 0)
            {
                return;
            }

            int start = 0;
            for (int i = 0; i < numPolylines; ++i)
            {
                int length = LengthAt(lengths, i);
                PointF[] points = ReadPoints(coords, start, length);
                start += length;
                if (points.Length < 2 || !IsInClip(points))
                {
                    continue;
                }

                // Line width is the target width times the call's multiplier times the entry's
                // scale X: 2 × 1.5 × 2 gives 6.
                float lineWidth = (float)(TargetLineDetails.LineWidth * lineWidthMultiplier * ScaleAt(scales, i).X);
                if (IsSelectedAt(isSelecteds, i))
                {
                    DrawSelectionOutline(points, lineWidth, loops);
                }

                // ignoreColorKeying turns the key test off, so the colours are drawn as stored.
                Color color = GetColorToUseFromInput(ColorAt(colors, i), FlagAt(isVisibles, i, true), false, !ignoreColorKeying);
                StrokePolyline(points, color, lineWidth, loops);
            }
        }

        private void StrokePolyline(PointF[] points, Color color, float lineWidth, bool closed)
        {
            // The pen carries the current dash style, offset and pattern; a closed outline is
            // drawn as a polygon so the last vertex joins the first, and the pen goes back to the
            // resource manager in finally.
            Pen pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, color, lineWidth, TargetLineDetails.TargetDashStyle,
                TargetLineDetails.TargetDashOffset, TargetLineDetails.TargetDashPattern);
            try
            {
                if (closed)
                {
                    DrawPolygonWithLimitCheck(pen, points);
                }
                else
                {
                    DrawLinesWithLimitCheck(pen, points);
                }
            }
            finally
            {
                TargetDrawingResourceManager.ReleasePen(pen);
            }
        }

        private void DrawSelectionOutline(PointF[] points, float lineWidth, bool closed)
        {
            // A shifted copy is made so the caller's points stay in place for the ordinary stroke
            // drawn afterwards.
            PointF[] moved = new PointF[points.Length];
            for (int j = 0; j < points.Length; ++j)
            {
                moved[j] = new PointF((float)(points[j].X + SelectionOffset.X), (float)(points[j].Y + SelectionOffset.Y));
            }
            Color selectionColor = GetColorToUseFromInput(SelectionColor, true, true, false);
            StrokePolyline(moved, selectionColor, lineWidth * SelectionLineWidthMultiplier, closed);
        }

        /// <summary>
        /// Plays a recording at (x, y) turned by rotation degrees and scaled; a selected one is
        /// played first in the selection colour at the selection offset with wider lines.
        /// </summary>
        private void PlaceAndPlay(IPlayableRecording recording, double x, double y, double rotation, double scaleX, double scaleY,
            Color color, bool isSelected)
        {
            // The selection pass comes first so the ordinary recording is played over it; only the
            // selection pass gets the widened line.
            if (isSelected)
            {
                Color selectionColor = GetColorToUseFromInput(SelectionColor, true, true, false);
                PlayAt(recording, x + SelectionOffset.X, y + SelectionOffset.Y, rotation, scaleX, scaleY, selectionColor,
                    TargetLineDetails.LineWidth * SelectionLineWidthMultiplier);
            }
            PlayAt(recording, x, y, rotation, scaleX, scaleY, color, TargetLineDetails.LineWidth);
        }

        private void PlayAt(IPlayableRecording recording, double x, double y, double rotation, double scaleX, double scaleY,
            Color color, float lineWidth)
        {
            TargetGraphics.PushMatrix();
            try
            {
                // With Prepend each new transform applies before the earlier ones, so the
                // recording is scaled about its own origin, then rotated, then moved to (x, y),
                // all inside the outer transform.
                TargetGraphics.TranslateTransform((float)x, (float)y, MatrixOrder.Prepend);
                if (rotation != 0.0)
                {
                    TargetGraphics.RotateTransform((float)rotation, MatrixOrder.Prepend);
                }
                TargetGraphics.ScaleTransform((float)scaleX, (float)scaleY, MatrixOrder.Prepend);
                // The view test runs after the transform so it checks where the recording will
                // land; returning here still runs PopMatrix in finally.
                if (ClippingEnabled && !TargetGraphics.IsVisibleClipEmpty && !recording.IsInView(TargetGraphics))
                {
                    return;
                }

                // Brush and pen each have their own finally, so both are handed back even if
                // playing the recording throws.
                Brush brush = TargetDrawingResourceManager.CreateBrush(color);
                try
                {
                    Pen pen = TargetDrawingResourceManager.CreatePen(TargetGraphics, color, lineWidth);
                    try
                    {
                        recording.PlayRecording(TargetGraphics, pen, brush);
                    }
                    finally
                    {
                        TargetDrawingResourceManager.ReleasePen(pen);
                    }
                }
                finally
                {
                    TargetDrawingResourceManager.ReleaseBrush(brush);
                }
            }
            finally
            {
                TargetGraphics.PopMatrix();
            }
        }

        /// <summary>
        /// The string's lower-left corner goes to (x, y); the Y axis is flipped back so the text
        /// stands upright in the Y-up world.
        /// </summary>
        private void DrawOneString(Font font, string text, double x, double y, double rotation, double scaleX, double scaleY, Color color)
        {
            TargetGraphics.PushMatrix();
            try
            {
                TargetGraphics.TranslateTransform((float)x, (float)y, MatrixOrder.Prepend);
                if (rotation != 0.0)
                {
                    TargetGraphics.RotateTransform((float)rotation, MatrixOrder.Prepend);
                }
                TargetGraphics.ScaleTransform((float)scaleX, (float)scaleY, MatrixOrder.Prepend);
                // The flip comes after translate, rotate and scale so it acts on the text alone,
                // turning GDI+'s downward text layout upright in the Y-up world.
                TargetGraphics.FlipYAxis();

                using (StringFormat stringFormat = new StringFormat())
                {
                    stringFormat.Alignment = StringAlignment.Near;
                    // Near alignment puts the text's left edge and Far line alignment its bottom
                    // at the origin, which after the flip is its lower-left corner.
                    stringFormat.LineAlignment = StringAlignment.Far;
                    Brush brush = TargetDrawingResourceManager.CreateBrush(color);
                    try
                    {
                        TargetGraphics.DrawString(text, font, brush, PointF.Empty, stringFormat);
                    }
                    finally
                    {
                        TargetDrawingResourceManager.ReleaseBrush(brush);
                    }
                }
            }
            finally
            {
                TargetGraphics.PopMatrix();
            }
        }

        private void FillSquare(Color color, double centerX, double centerY, float width, float height)
        {
            // The square is centred on the point: centre (10, 10) and width 4 give a left edge at
            // 8.
            float left = (float)(centerX - 0.5 * width);
            float bottom = (float)(centerY - 0.5 * height);
            // With clipping on and a non-empty visible clip, a square wholly outside it is
            // skipped.
            if (ClippingEnabled && !TargetGraphics.IsVisibleClipEmpty && !TargetGraphics.IsVisible(left, bottom, width, height))
            {
                return;
            }
            Brush brush = TargetDrawingResourceManager.CreateBrush(color);
            try
            {
                TargetGraphics.FillRectangle(brush, left, bottom, width, height);
            }
            finally
            {
                TargetDrawingResourceManager.ReleaseBrush(brush);
            }
        }

        /// <summary>
        /// The world width and height of one device pixel under the current transform.
        /// </summary>
        private SizeF GetWorldSizeOfPixel()
        {
            PointF[] points = new PointF[] { new PointF(0.0f, 0.0f), new PointF(1.0f, 1.0f) };
            // Device points (0, 0) and (1, 1) are mapped back into world space; if one world unit
            // spans 4 pixels, each difference is 0.25. The absolute value keeps the size positive
            // under a flipped axis.
            TargetGraphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);
            return new SizeF(Math.Abs(points[1].X - points[0].X), Math.Abs(points[1].Y - points[0].Y));
        }

        /// <summary>
        /// True when clipping is off or the points' bounding box meets the visible clip.
        /// </summary>
        private bool IsInClip(PointF[] points)
        {
            // Clipping off or an empty visible clip means everything is drawn.
            if (!ClippingEnabled || TargetGraphics.IsVisibleClipEmpty)
            {
                return true;
            }
            float l = float.MaxValue, r = float.MinValue, b = float.MaxValue, t = float.MinValue;
            foreach (PointF point in points)
            {
                l = Math.Min(l, point.X);
                r = Math.Max(r, point.X);
                b = Math.Min(b, point.Y);
                t = Math.Max(t, point.Y);
            }
            // Width and height are at least 1 so a flat box can still intersect: a horizontal line
            // at y = 5 from x 0 to 10 gets a 10 by 1 box.
            RectangleF box = new RectangleF(l, b, Math.Max(r - l, 1.0f), Math.Max(t - b, 1.0f));
            return box.IntersectsWith(TargetGraphics.VisibleClipBounds);
        }

        #endregion

        #region Native array readers

        /// <summary>
        /// Each reader takes entry index of its array; a zero pointer gives one default for every
        /// entry: PointAt GeometryPoint.Empty, ScaleAt (1, 1), ColorAt the current colour, LengthAt
        /// 1, DoubleAt 0, FlagAt the caller's default and IsSelectedAt false.
        /// </summary>
        private static unsafe GeometryPoint PointAt(IntPtr points, int index)
        {
            return points == IntPtr.Zero ? GeometryPoint.Empty : ((GeometryPoint*)points.ToPointer())[index];
        }

        private static unsafe GeometryPoint ScaleAt(IntPtr scales, int index)
        {
            return scales == IntPtr.Zero ? new GeometryPoint(1.0, 1.0) : ((GeometryPoint*)scales.ToPointer())[index];
        }

        private unsafe DrawingColor ColorAt(IntPtr colors, int index)
        {
            return colors == IntPtr.Zero ? TargetColorStateManager.TargetColor : ((DrawingColor*)colors.ToPointer())[index];
        }

        private static unsafe int LengthAt(IntPtr lengths, int index)
        {
            return lengths == IntPtr.Zero ? 1 : ((int*)lengths.ToPointer())[index];
        }

        /// <summary>
        /// IntAt and ByteAt have no zero check, so callers test the pointer first.
        /// </summary>
        private static unsafe int IntAt(IntPtr values, int index)
        {
            return ((int*)values.ToPointer())[index];
        }

        private static unsafe double DoubleAt(IntPtr values, int index)
        {
            return values == IntPtr.Zero ? 0.0 : ((double*)values.ToPointer())[index];
        }

        private static unsafe byte ByteAt(IntPtr values, int index)
        {
            return ((byte*)values.ToPointer())[index];
        }

        private static bool FlagAt(IntPtr flags, int index, bool defaultValue)
        {
            return flags == IntPtr.Zero ? defaultValue : ByteAt(flags, index) != 0;
        }

        private static bool IsSelectedAt(IntPtr isSelecteds, int index)
        {
            // An entry counts as selected when its byte differs from DrawingSelectionType.None,
            // whatever other selection type it holds.
            return isSelecteds != IntPtr.Zero && ByteAt(isSelecteds, index) != (byte)DrawingSelectionType.None;
        }

        private static unsafe PointF[] ReadPoints(IntPtr coords, int start, int length)
        {
            // A negative length gives an empty array; the copy starts at vertex start and converts
            // each coordinate to float.
            PointF[] points = new PointF[Math.Max(length, 0)];
            GeometryPoint* source = (GeometryPoint*)coords.ToPointer() + start;
            for (int j = 0; j < points.Length; ++j)
            {
                points[j] = new PointF((float)source[j].X, (float)source[j].Y);
            }
            return points;
        }

        private static unsafe string ReadString(IntPtr text, int start, int length)
        {
            // The characters are read as UTF-16 units from offset start; a non-positive length
            // gives an empty string without touching the pointer.
            return length <= 0 ? string.Empty : new string((char*)text.ToPointer(), start, length);
        }

        #endregion
    }
}
