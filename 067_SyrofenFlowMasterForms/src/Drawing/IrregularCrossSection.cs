/*
 * Builds the cross-section diagram of an irregular channel from the worksheet's station and
 * elevation lists. Draw(TChart) rebuilds the TeeChart series only when SectionsDiffer reports a
 * change: a ground line, green dots at points named by segment start and end stations, and for
 * each water-surface span a blue line with a triangle marker. Those spans come from
 * PopulateTopSections, while RefreshBaseDiagram finds spans in negated y coordinates, shifts
 * everything to the bounding-box origin and sets the bounds. Both rebuild the shared m_Sections
 * and m_TopSections lists after sorting the station and elevation collections in place.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

using Syrofen.Framework;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Drawing;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Units;
using Steema.TeeChart.Styles;
using Steema.TeeChart;
using Syrofen.Framework.Support;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class IrregularCrossSection : CrossSectionBase
	{
		#region Private Members
		
		/// <summary>
		/// Bounding box of the drawing, set by RefreshBoundingBox and kept in step by ScaleDrawing
		/// and TranslateDrawing.
		/// </summary>
		private float m_BoxTop;
		private float m_BoxBottom;
		private float m_BoxLeft;
		private float m_BoxRight;
		/// <summary>
		/// Ground segments between consecutive points, as Line objects.
		/// </summary>
		private ArrayList m_Sections = new ArrayList();
		/// <summary>
		/// Water-surface spans as SurfaceLine objects; the first one's y1 is what SectionsDiffer
		/// compares with the water surface elevation.
		/// </summary>
		private ArrayList m_TopSections = new ArrayList();

		Ruler m_RulerWidth = new Ruler();
		Ruler m_RulerDepth = new Ruler();
		Scale m_Scale = new Scale();

		#endregion

		#region Constructors
		public IrregularCrossSection(DomainElementEditorModelBase aElementEditorModel) : base(aElementEditorModel)
		{
			InitializeValues();
		}

		#endregion

        #region Properties

        /// <summary>
        /// Casts the base editor model, so this class works only with an
        /// IrregularElementEditorModel; any other model type makes every member that reads it throw
        /// InvalidCastException.
        /// </summary>
        private IrregularElementEditorModel IrregularElementEditorModel
        {
            get { return (IrregularElementEditorModel)base.ElementEditorModel; }
        }

        private IrregularWorksheetElement IrregularWorksheetElement
        {
            get { return IrregularElementEditorModel.CurrentElement; }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Builds a four-line summary of localized labels and values; the tabs line the values up
        /// in one column, and the friction method and solve-for enums are turned into text keys by
        /// EnumStringReference before lookup.
        /// </summary>
        public override string GenerateProjectDescription()
        {
            string desc = Syrofen.Support.Support.TextManager.Current["fmWorksheet"] + ":\t\t\t\t" + IrregularWorksheetElement.Label;
            desc += "\n" + Syrofen.Support.Support.TextManager.Current["fmFlowElement"] + ":   \t" + Syrofen.Support.Support.TextManager.Current["fmIrregularSection"];
            desc += "\n" + Syrofen.Support.Support.TextManager.Current["fmFrictionMethod"] + ":\t" + Syrofen.Support.Support.TextManager.Current[EnumStringReference.Instance.GetReference(IrregularWorksheetElement.SelectedFrictionMethod)];
            desc += "\n" + Syrofen.Support.Support.TextManager.Current["fmSolveFor"] + ":      \t" + Syrofen.Support.Support.TextManager.Current[EnumStringReference.Instance.GetReference(IrregularWorksheetElement.WorksheetSolveFor)];
            return desc;
           
        }

        public override void InitializeValues()
		{
			// Any exception stops the loop and is discarded, keeping the segments added so far.
			try
			{
                DoubleCollection x = IrregularWorksheetElement.Stations;
                DoubleCollection y = IrregularWorksheetElement.Elevations;

				int nPoints = x.Count;

				for (int ic = 0; ic < nPoints - 1; ic++)
				{
					// Each pair of consecutive points becomes one segment, with elevations negated
					// so higher ground gets a smaller y as on screen; n points give n - 1 segments
					// and fewer than two give none.
					m_Sections.Add(new Line((float) x[ic], -(float) y[ic], (float) x[ic+1], -(float) y[ic+1]));
				}
			}
			catch (System.Exception)
			{
			}
		}


		public override void Draw(Graphics aGraphics)
		{
		}

		public override void Draw(TChart irrSecTChart)
		{
            IrregularElementEditorModel.InitializeEditor(IrregularElementEditorModel);


            // The chart is rebuilt only when SectionsDiffer returns true, that is when the chart
            // is empty or its data or water surface has changed; otherwise the existing series
            // stay as they are.
            bool isSameAsPrevious = SectionsDiffer(irrSecTChart.Series);
            if (isSameAsPrevious)
            {
                IrregularChannelEditorSectionDefinitionModel editorDefinitionElement = IrregularElementEditorModel.IrregularEditorSectionDefinitionModel ;
                IrregularChannelEditorSegmentDefinitionModel editorSegmentDefinition = IrregularElementEditorModel.IrregularEditorSegmentDefinitionModel;

                StationFormatter stationFormatter = (StationFormatter)editorDefinitionElement.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)];

                String str = "0+";
                // One '#' per decimal place of the station formatter after a literal "0+", giving
                // station notation: with 2 places the format is "0+##" and 1234 shows as 12+34.
                for (int ic = 0; ic < stationFormatter.Places; ic++) str += "#";
                irrSecTChart.Axes.Bottom.Labels.ValueFormat = str;
                FieldDefinition fdXValue = (FieldDefinition)editorDefinitionElement.FieldDefinitionNamed("IrregularSectionDefinitionElement.Station");
                FieldDefinition fdYValue = (FieldDefinition)editorDefinitionElement.FieldDefinitionNamed("IrregularSectionDefinitionElement.Elevation");
                FieldDefinition fdStartingStationList = (FieldDefinition)editorSegmentDefinition.FieldDefinitionNamed("StartingStation");
                FieldDefinition fdEndingStationList = (FieldDefinition)editorSegmentDefinition.FieldDefinitionNamed("EndingStation");
                ArrayList segmentList = (ArrayList)editorSegmentDefinition.IrregularSegmentDefinitionManager.Elements();
                ArrayList sectionList = (ArrayList)editorDefinitionElement.IrregularSectionDefinitionManager.Elements();
                // Both point arrays take their size from the station field's row count, and both
                // segment arrays from the starting-station count.
                double[] oXValues = new double[fdXValue.EditorModel.Count];
                double[] oYValues = new double[fdXValue.EditorModel.Count];
                int[] oStartingStations = new int[fdStartingStationList.EditorModel.Count];
                int[] oEndingStations = new int[fdStartingStationList.EditorModel.Count];
                Unit drawingUnit = Unit.Feet;

                for (int i = 0; i < fdXValue.EditorModel.Count; i++)
                {
                    // Stations go through the formatter's display unit with feet as the drawing
                    // unit; elevations are read from the field as they are.
                    oXValues[i] = stationFormatter.DisplayUnit.ConvertFrom(((IrregularSectionDefinitionElement)sectionList[i]).Station, drawingUnit);
                    oYValues[i] = Convert.ToDouble(fdYValue.GetValueAt(i));
                }
                for (int i = 0; i < fdStartingStationList.EditorModel.Count; i++)
                {
                    oStartingStations[i] = ((IrregularSegmentDefinitionElement)segmentList[i]).StartingStation;
                    oEndingStations[i] = ((IrregularSegmentDefinitionElement)segmentList[i]).EndingStation;
                }


                // Earlier series are cleared so the ground line becomes series 0, which
                // SectionsDiffer reads on the next call.
                irrSecTChart.Series.RemoveAllSeries();

                Steema.TeeChart.Styles.Line channelLine = new Steema.TeeChart.Styles.Line(irrSecTChart.Chart);
                channelLine.LinePen.Width = 2;
                // Green when at least one segment is defined, red when there are none.
                channelLine.Color = (oStartingStations.Length > 0) ? Color.Green : Color.Red;
                channelLine.Add(oXValues, oYValues);
                irrSecTChart.Series.Add(channelLine);

                Points points = new Points();
                irrSecTChart.Series.Add(points);
                points.Pointer.Style = PointerStyles.Circle;
                points.Pointer.Color = Color.Green;
                points.Pointer.HorizSize = 3;
                points.Pointer.VertSize = 3;

                for (int i = 0; i < oXValues.Length; i++)
                {
                    // A point is marked when its index equals any segment's starting or ending
                    // station value.
                    if (IsStationMatchExactly(i, oStartingStations, oEndingStations))
                    {
                        points.Add(oXValues[i], oYValues[i]);
                    }

                }
                // Both axes are padded by 0.25 on each side so the end points do not sit on the
                // chart frame.
                irrSecTChart.Axes.Left.SetMinMax(channelLine.MinYValue() - 0.25, channelLine.MaxYValue() + 0.25);
                irrSecTChart.Axes.Bottom.SetMinMax(channelLine.MinXValue() - 0.25, channelLine.MaxXValue() + 0.25);
                // Recomputes the water-surface spans in chart units; this also replaces m_Sections
                // with unnegated segments.
                PopulateTopSections();

                for (int i = 0; i < m_TopSections.Count; i++)
                {
                    double dXMin = ((SurfaceLine)m_TopSections[i]).x1;
                    double dYMin = ((SurfaceLine)m_TopSections[i]).y1;

                    double dXMax = ((SurfaceLine)m_TopSections[i]).x2;
                    double dYMax = ((SurfaceLine)m_TopSections[i]).y2;

                    // Marker size follows the axis ranges just set, so it keeps the same
                    // proportion for any data range: an x range of 100 gives a half-width of 100 /
                    // 75, about 1.33, and a y range of 20 gives a height of 0.5.
                    double dXWidth = irrSecTChart.Chart.Axes.Bottom.Maximum - irrSecTChart.Chart.Axes.Bottom.Minimum;
                    double dYHeight = irrSecTChart.Chart.Axes.Left.Maximum - irrSecTChart.Chart.Axes.Left.Minimum;

                    double XCenter = (dXMin + dXMax) / 2.0;

                    Steema.TeeChart.Styles.Line topOfChannelLine = new Steema.TeeChart.Styles.Line(irrSecTChart.Chart);
					topOfChannelLine.LinePen.Width = 2;
					topOfChannelLine.Color = Color.Blue;
                    topOfChannelLine.Add(dXMin, dYMin);
                    topOfChannelLine.Add(dXMax, dYMax);

                    irrSecTChart.Series.Add(topOfChannelLine);

                    Steema.TeeChart.Styles.Line upperTriangle = new Steema.TeeChart.Styles.Line(irrSecTChart.Chart);
					 upperTriangle.LinePen.Width = 1;
					 upperTriangle.Color = Color.Blue;
                    // This series runs across the marker's top from left to right and then down to
                    // its apex on the water surface.
                    upperTriangle.Add(XCenter - dXWidth / 75.0, dYMin + dYHeight / 40.0);
                    upperTriangle.Add(XCenter + dXWidth / 75.0, dYMin + dYHeight / 40.0);
                    upperTriangle.Add(XCenter, dYMin);

                    irrSecTChart.Series.Add(upperTriangle);

                    Steema.TeeChart.Styles.Line lowerTriangle = new Steema.TeeChart.Styles.Line(irrSecTChart.Chart);
					 lowerTriangle.LinePen.Width = 1;
					 lowerTriangle.Color = Color.Blue;
                    lowerTriangle.Add(XCenter - dXWidth / 75.0, dYMin + dYHeight / 40.0);
                    lowerTriangle.Add(XCenter + dXWidth / 75.0, dYMin + dYHeight / 40.0);

                    irrSecTChart.Series.Add(lowerTriangle);

                }
            }

		}

		/// <summary>
		/// Compares the point index with the station values directly, so segment stations are read
		/// as point positions here; an empty segment list marks nothing.
		/// </summary>
		private bool IsStationMatchExactly(int index, int[] aStartStations, int[] aEndStations)
        {
            for (int i = 0; i < aStartStations.Length; i++)
            {
                if(index == aStartStations[i] || index == aEndStations[i])
                    return true;
            }
            return false;
        }
	    
        /// <summary>
        /// Returns true when the chart must be redrawn: no series yet, no cached surface spans, a
        /// first-span height different from the worksheet's water surface elevation, a different
        /// point count, or any x or y value in series 0 that is not exactly equal to the worksheet
        /// data.
        /// </summary>
        private bool SectionsDiffer(SeriesCollection seriesCollection)
		{
            if (seriesCollection.Count == 0)
                return true;
            Series s = seriesCollection[0];
            //Check for water surface changes
            if (m_TopSections.Count > 0)
            {
                if (!(((SurfaceLine)m_TopSections[0]).y1 == IrregularWorksheetElement.WaterSurfaceElevation))
                    return true;
            }
            else
                return true;

            //Check for cross-section changes
            DoubleCollection irregularDataStations = IrregularWorksheetElement.Stations;
            DoubleCollection irregularDataElevations = IrregularWorksheetElement.Elevations;

            if (irregularDataStations.Count != s.Count)
                return true;
            for (int i = 0; i < irregularDataStations.Count; i++)
            {
                if ((s.XValues[i] != irregularDataStations[i]))
                    return true;
                if (s.YValues[i] != irregularDataElevations[i])
                    return true;
            }
		    return false;
        }
	    

        public override void RefreshBaseDiagram()
        {
            m_Sections = new ArrayList();
            m_TopSections = new ArrayList();

            DoubleCollection astations = IrregularWorksheetElement.Stations;
            DoubleCollection aelevations = IrregularWorksheetElement.Elevations;

            SortStations(astations, aelevations);

            int nPoints = astations.Count;

            for (int ic = 0; ic < nPoints - 1; ic++)
            {
                m_Sections.Add(new Line((float)astations[ic], -(float)aelevations[ic], (float)astations[ic + 1], -(float)aelevations[ic + 1]));
            }

            double xIntercept = 0;
            double xIntercept2 = 0;
            // Fewer than two points give no segments, so nothing is drawn.
            if (m_Sections.Count == 0)
                return;
            // Adds a vertical segment before the first point, reaching up to the water surface
            // when that is higher (the smaller of the two negated values), so a surface above the
            // bank still finds an intercept; it is removed again after the scan.
            Line aline = (Line)m_Sections[0];
            //Set the starting section of the wetted area
            m_Sections.Insert(0, new Line(aline.x1, Math.Min(-(float)IrregularWorksheetElement.WaterSurfaceElevation, aline.y1), aline.x1, aline.y1));

            //Set the ending section of the wetted area
            aline = (Line)m_Sections[m_Sections.Count - 1];
            m_Sections.Insert(m_Sections.Count, new Line(aline.x2, aline.y1, aline.x2, Math.Min(-(float)IrregularWorksheetElement.WaterSurfaceElevation, aline.y2)));


            for (int i = 0; i < m_Sections.Count; i++)
            {
                aline = (Line)m_Sections[i];
                //	Determine if this is the section where the water surface starts
                //	This uses an IF, instead of just an ELSE if the block assumes
                //		there are no negative up-slopes

                if (VerifyStartingSection(aline))
                {
                    // Linear interpolation for the station where the surface level crosses this
                    // segment: x = (level - y1) * (x2 - x1) / (y2 - y1) + x1. For a segment from
                    // (0, -10) to (10, 0) and level -5 this gives 5.
                    xIntercept = (-IrregularWorksheetElement.WaterSurfaceElevation - aline.y1) *
                        (aline.x2 - aline.x1) / (aline.y2 - aline.y1) + aline.x1;

                    // The crossing counts only if it lies between the segment's end stations, in
                    // either direction.
                    if ((xIntercept >= aline.x1 && xIntercept <= aline.x2) || (xIntercept <= aline.x1 && xIntercept >= aline.x2))
                    {
                        //Since we have determined the beginning station for the water surface in this section, let's
                        //determine the ending station (look at the next sections until the water surface ends)

                        i++;	//	first, skip to the next section
                        // Scans onward for the segment where the surface ends; the outer loop then
                        // resumes after the segment where this scan stopped. If nothing matches,
                        // the span ends at the last intercept computed.
                        for (; i < m_Sections.Count; i++)
                        {
                            aline = (Line)m_Sections[i];
                            //	Here, we solve for x where the water surface intercepts the section
                            xIntercept2 = (-IrregularWorksheetElement.WaterSurfaceElevation - aline.y1) *
                                ((aline.x2 - aline.x1) / (aline.y2 - aline.y1)) + aline.x1;

                            //	Check to see if the x is valid for this section and that the section is a positive (down) slope
                            //	NOTE: if water surface is above the channel, this solves correctly
                            if (((xIntercept2 >= aline.x1 && xIntercept2 <= aline.x2)
                                || (xIntercept2 <= aline.x1 && xIntercept2 >= aline.x2))
                                && ((aline.y2 - aline.y1) * (float)Math.Abs(aline.x2) - aline.x1 < 0) &&
                                (aline.y1 < -IrregularWorksheetElement.WaterSurfaceElevation || aline.y2 < -IrregularWorksheetElement.WaterSurfaceElevation))
                                break;	//exit the FOR loop
                        }
                        // One span per starting segment found, drawn at the negated water surface
                        // height.
                        m_TopSections.Add(new SurfaceLine((float)xIntercept, -(float)IrregularWorksheetElement.WaterSurfaceElevation, (float)xIntercept2, -(float)IrregularWorksheetElement.WaterSurfaceElevation));
                    }
                }
            }
            //Remove the dummy sections
            m_Sections.RemoveAt(0);
            // Drops the end segment added before the scan; the start one is dropped just before,
            // so only ground segments remain.
            m_Sections.RemoveAt(m_Sections.Count - 1);

            // The box is taken before shifting, so subtracting the left and top bounds below moves
            // the top-left of the drawing to (0, 0).
            RefreshBoundingBox();

            for (int i = 0; i < m_Sections.Count; i++)
            {
                ((Line)m_Sections[i]).x1 -= m_LeftBound;
                ((Line)m_Sections[i]).x2 -= m_LeftBound;
                ((Line)m_Sections[i]).y1 -= m_TopBound;
                ((Line)m_Sections[i]).y2 -= m_TopBound;
            }

            for (int i = 0; i < m_TopSections.Count; i++)
            {
                ((SurfaceLine)m_TopSections[i]).x1 -= m_LeftBound;
                ((SurfaceLine)m_TopSections[i]).x2 -= m_LeftBound;
                ((SurfaceLine)m_TopSections[i]).y1 -= m_TopBound;
                ((SurfaceLine)m_TopSections[i]).y2 -= m_TopBound;
            }

            ScaleDrawing(1, 1);
        }

		/// <summary>
		/// MinY and MaxX also take the first surface span into account, so a surface above the
		/// ground or past the last station widens the box; they read m_TopSections[0] and need at
		/// least one span. The right bound is stretched by AspectRatio, so 100 with a ratio of 2
		/// becomes 200.
		/// </summary>
		public override void RefreshBoundingBox()
		{
            m_TopBound = m_BoxTop = MinY();
            m_BottomBound = m_BoxBottom = MaxY();
            m_LeftBound = m_BoxLeft = MinX();
            m_BoxRight = MaxX();
            m_RightBound = m_BoxRight * AspectRatio;
           
		}

		public override bool IsChartDrawing
		{
			get
			{
				return true;
			}
		}

        #region Calling methods to populate members

        private void PopulateTopSections()
        {
            m_Sections = new ArrayList();
            m_TopSections = new ArrayList();

            DoubleCollection astations = IrregularWorksheetElement.Stations;
            DoubleCollection aelevations = IrregularWorksheetElement.Elevations;

            SortStations(astations, aelevations);
            // The surface height drawn is the editor's Elevation field at the current position,
            // while the spans are located using WaterSurfaceElevation.
            double elevation = Convert.ToDouble(((UnitizedDomainFieldDefinition)IrregularElementEditorModel.FieldDefinitionNamed("Elevation")).GetValueAt(IrregularElementEditorModel.Position));
            StationFormatter stationFormatter = (StationFormatter)IrregularElementEditorModel.IrregularEditorSectionDefinitionModel.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.StationFormatter)];
            Unit drawingUnit = Unit.Feet;
            int nPoints = astations.Count;

            for (int ic = 0; ic < nPoints - 1; ic++)
            {
                // Unlike RefreshBaseDiagram, elevations keep their sign here, so the Max calls
                // below pick the higher of the water surface and the bank.
                m_Sections.Add(new Line((float)astations[ic], (float)aelevations[ic], (float)astations[ic + 1], (float)aelevations[ic + 1]));
            }

            double xIntercept = 0;
            double xIntercept2 = 0;
            if (m_Sections.Count > 0)
            {
                Line aline = (Line)m_Sections[0];
                //Set the starting section of the wetted area
                m_Sections.Insert(0, new Line(aline.x1, Math.Max((float)IrregularWorksheetElement.WaterSurfaceElevation, aline.y1), aline.x1, aline.y1));

                //Set the ending section of the wetted area
                aline = (Line)m_Sections[m_Sections.Count - 1];
                m_Sections.Insert(m_Sections.Count, new Line(aline.x2, aline.y1, aline.x2, Math.Max((float)IrregularWorksheetElement.WaterSurfaceElevation, aline.y2)));


                for (int i = 0; i < m_Sections.Count; i++)
                {
                    aline = (Line)m_Sections[i];
                    //	Determine if this is the section where the water surface starts
                    //	This uses an IF, instead of just an ELSE if the block assumes
                    //		there are no negative up-slopes

                    if (VerifyStartingSection(aline))
                    {
                        xIntercept = (IrregularWorksheetElement.WaterSurfaceElevation - aline.y1) *
                            (aline.x2 - aline.x1) / (aline.y2 - aline.y1) + aline.x1;

                        if ((xIntercept >= aline.x1 && xIntercept <= aline.x2) || (xIntercept <= aline.x1 && xIntercept >= aline.x2))
                        {
                            //Since we have determined the beginning station for the water surface in this section, let's
                            //determine the ending station (look at the next sections until the water surface ends)

                            i++;	//	first, skip to the next section
                            // Scans onward for the first segment that rises, holds the crossing
                            // between its stations and has an end above the surface; that segment
                            // ends the span, and the outer loop resumes after it.
                            for (; i < m_Sections.Count; i++)
                            {
                                aline = (Line)m_Sections[i];
                                // A zero-length segment gives 0/0, which is NaN; using 0 instead
                                // makes the intercept that segment's first station.
                                double dXY = (aline.x2 - aline.x1) / (aline.y2 - aline.y1);
                                if (double.IsNaN(dXY)) dXY = 0;
                                //	Here, we solve for x where the water surface intercepts the section
                                xIntercept2 = (IrregularWorksheetElement.WaterSurfaceElevation - aline.y1) *
                                    dXY + aline.x1;

                                //	Check to see if the x is valid for this section and that the section is a positive (down) slope
                                //	NOTE: if water surface is above the channel, this solves correctly
                                if (((xIntercept2 >= aline.x1 && xIntercept2 <= aline.x2)
                                    || (xIntercept2 <= aline.x1 && xIntercept2 >= aline.x2))
                                    && ((aline.y2 - aline.y1) / (aline.x2 - aline.x1) > 0) &&
                                    (aline.y1 > IrregularWorksheetElement.WaterSurfaceElevation || aline.y2 > IrregularWorksheetElement.WaterSurfaceElevation))
                                    break;	//exit the FOR loop
                            }
                            // Both intercepts go through the same feet-to-display-unit conversion
                            // used for the chart's x values in Draw, so spans line up with the
                            // ground line.
                            m_TopSections.Add(new SurfaceLine((float)stationFormatter.DisplayUnit.ConvertFrom(xIntercept, drawingUnit), (float)elevation,
                                (float)stationFormatter.DisplayUnit.ConvertFrom(xIntercept2, drawingUnit), (float)elevation));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exchange sort in O(n²) that swaps each elevation along with its station, so pairs stay
        /// together; it changes the collections passed in. Example: stations [5, 0, 3] with
        /// elevations [a, b, c] become [0, 3, 5] with [b, c, a].
        /// </summary>
        private void SortStations(DoubleCollection astations, DoubleCollection aelevations)
        {
            for (int i = 0; i < astations.Count - 1; i++)
			{
				for (int j = i + 1; j < astations.Count; j++)
				{
					if( astations[j] < astations[i])
					{
						double mem = astations[i];
						astations[i] = astations[j];
						astations[j] = mem;

						mem = aelevations[i];
						aelevations[i] = aelevations[j];
						aelevations[j] = mem;
					}
				}
			}
        }

        #endregion

        #region Methods migrated from iedit (template methods)
        /// <summary>
        /// True when the water surface is not below both ends, so at least one end is at or under
        /// it, and y falls from the first point to the second. With unnegated elevations that is a
        /// bank sloping down into the water, such as (0, 10) to (10, 0) with surface 5.
        /// </summary>
        private bool VerifyStartingSection(Line aSection)
        {
            bool case1 = !((IrregularWorksheetElement.WaterSurfaceElevation < aSection.y1) &&
                (IrregularWorksheetElement.WaterSurfaceElevation < aSection.y2));
            bool case2 =  (aSection.y1 > aSection.y2);
            return(case1 && case2);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Multiplies x and y of every segment, surface span and box edge by separate horizontal
        /// and vertical factors.
        /// </summary>
        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            Line line = null;
            for (int i = 0; i < m_Sections.Count; i++)
            {
                line = (Line)m_Sections[i];
                line.x1 *= aScaleHorizontal;
                line.y1 *= aScaleVertical;
                line.x2 *= aScaleHorizontal;
                line.y2 *= aScaleVertical;
            }

            SurfaceLine aSurfaceLine = null;
            for (int i = 0; i < m_TopSections.Count; i++)
            {
                aSurfaceLine = (SurfaceLine)m_TopSections[i];
                aSurfaceLine.x1 *= aScaleHorizontal;
                aSurfaceLine.y1 *= aScaleVertical;
                aSurfaceLine.x2 *= aScaleHorizontal;
                aSurfaceLine.y2 *= aScaleVertical;
            }

            m_BoxTop *= aScaleVertical;
            m_BoxBottom *= aScaleVertical;
            m_BoxLeft *= aScaleHorizontal;
            m_BoxRight *= aScaleHorizontal;
        }

        /// <summary>
        /// Shifts every segment, span and box edge by the same offset, keeping the box in step with
        /// the drawing.
        /// </summary>
        private void TranslateDrawing(float x, float y)
        {
            Line line = null;
            for (int i = 0; i < m_Sections.Count; i++)
            {
                line = (Line)m_Sections[i];
                line.Translate(x, y);
            }

            SurfaceLine aSurfaceLine = null;
            for (int i = 0; i < m_TopSections.Count; i++)
            {
                aSurfaceLine = (SurfaceLine)m_TopSections[i];
                aSurfaceLine.Translate(x, y);
            }

            m_BoxTop += y;
            m_BoxBottom += y;
            m_BoxLeft += x;
            m_BoxRight += x;
        }

        /// <summary>
        /// Each extreme starts from the first segment and so needs at least one; an empty ArrayList
        /// makes the indexer throw ArgumentOutOfRangeException.
        /// </summary>
        private float MinX()
        {
            float m = Math.Min(((Line)m_Sections[0]).x1, ((Line)m_Sections[0]).x2);

            for (int i = 1; i < m_Sections.Count; i++)
                m = Math.Min(m, Math.Min(((Line)m_Sections[i]).x1, ((Line)m_Sections[i]).x2));

            return m;
        }

        /// <summary>
        /// Also includes the first surface span's height; in the negated coordinates of
        /// RefreshBaseDiagram the smallest y is the highest point, so a surface above the ground
        /// sets the top.
        /// </summary>
        private float MinY()
        {
            float m = Math.Min(Math.Min(((Line)m_Sections[0]).y1, ((Line)m_Sections[0]).y2), ((SurfaceLine)m_TopSections[0]).y1);

            for (int i = 1; i < m_Sections.Count; i++)
                m = Math.Min(m, Math.Min(((Line)m_Sections[i]).y1, ((Line)m_Sections[i]).y2));

            return m;
        }

        /// <summary>
        /// Also includes the right end of the first surface span.
        /// </summary>
        private float MaxX()
        {
            float m = Math.Max(Math.Max(((Line)m_Sections[0]).x1, ((Line)m_Sections[0]).x2), ((SurfaceLine)m_TopSections[0]).x2);

            for (int i = 1; i < m_Sections.Count; i++)
                m = Math.Max(m, Math.Max(((Line)m_Sections[i]).x1, ((Line)m_Sections[i]).x2));

            return m;
        }

        private float MaxY()
        {
            float m = Math.Max(((Line)m_Sections[0]).y1, ((Line)m_Sections[0]).y2);

            for (int i = 1; i < m_Sections.Count; i++)
                m = Math.Max(m, Math.Max(((Line)m_Sections[i]).y1, ((Line)m_Sections[i]).y2));

            return m;
        }
        #endregion
		#endregion
	}
}
