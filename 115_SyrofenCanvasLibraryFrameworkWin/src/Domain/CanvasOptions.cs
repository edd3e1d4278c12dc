/*
 * Groups the canvas settings for axis, drawing, layers and annotation tables. Each group is
 * created lazily, and all four are serialized in a fixed order. It also listens to a
 * grid-attributes source: whenever the source is set or raises RefreshGridAttributes, the axis
 * minimum and maximum are copied from the grid into any axis that uses automatic scaling.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	/// <summary>
	/// This class represents the user defined settings associated with the CanvasControl
	/// </summary>
	public class CanvasOptions : ICanvasOptions
	{
		private ICanvasAxisOptions m_axisOptions;
		private ICanvasDrawingOptions m_drawingOptions;
		private ICanvasLayerOptions m_layerOptions;
		private ICanvasAnnotationTableOptions m_annotationTableOptions;
		private IGridAttributes m_gridAttributes;
		/// <summary>
		/// An identifier given at construction and returned unchanged by Id. CanvasProfileSettings
		/// passes its own Id here.
		/// </summary>
		private int m_intID;

		public CanvasOptions(int id)
			: base()
		{
			m_intID = id;
		}

		#region IStorageAtom Members

		/// <summary>
		/// Reads the groups in the same order Write emits them, so the order must match on both
		/// sides.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			AxisOptions.Read(astream, aiVersion);
			DrawingOptions.Read(astream, aiVersion);
			LayerOptions.Read(astream, aiVersion);
			// Data written at a version below 4 has no annotation-table section, so that group
			// keeps its defaults. Write always emits it, and Version reports 4.
			if (aiVersion >= 4)
			{
				AnnotationTableOptions.Read(astream, aiVersion);
			}
		}

		/// <summary>
		/// The groups are written back to back on the same stream, with no wrapper elements added
		/// here.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
			AxisOptions.Write(astream);
			DrawingOptions.Write(astream);
			LayerOptions.Write(astream); 
			AnnotationTableOptions.Write(astream);
		}

		#endregion

		#region IStorageElement Members

		public void PostRead()
		{
		}

		#endregion

		#region ICanvasOptions Members

		public ICanvasAxisOptions AxisOptions
		{
			get
			{
				if (m_axisOptions == null)
				{
					m_axisOptions = new CanvasAxisOptions();
				}
				return m_axisOptions;
			}
		}

		public ICanvasDrawingOptions DrawingOptions
		{
			get
			{
				if (m_drawingOptions == null)
				{
					m_drawingOptions = new CanvasDrawingOptions();
				}
				return m_drawingOptions;
			}
		}

		public ICanvasAnnotationTableOptions AnnotationTableOptions
		{
			get
			{
				if (m_annotationTableOptions == null)
				{
					m_annotationTableOptions = new CanvasAnnotationTableOptions();
				}
				return m_annotationTableOptions;
			}
		}

		public ICanvasLayerOptions LayerOptions
		{
			get
			{
				if (m_layerOptions == null)
				{
					m_layerOptions = new CanvasLayerOptions();
				}
				return m_layerOptions;
			}
		}

		/// <summary>
		/// Attaches a grid source, moving the RefreshGridAttributes handler from any previous
		/// source to the new one so only one source drives the axes. It then refreshes axis ranges
		/// once, without increments.
		/// </summary>
		public void SetGridAttributes(IGridAttributes gridAttributes)
		{
			if (m_gridAttributes == null)
			{
				m_gridAttributes = gridAttributes;
				GridAttributes.RefreshGridAttributes += new EventHandler(GridAttributes_RefreshGridAttributes);
			}
			else
			{
				// Unsubscribing with a new delegate instance works because delegates for the same
				// method and target compare equal, so the handler added earlier is removed.
				GridAttributes.RefreshGridAttributes -= new EventHandler(GridAttributes_RefreshGridAttributes);
				m_gridAttributes = gridAttributes;
				GridAttributes.RefreshGridAttributes += new EventHandler(GridAttributes_RefreshGridAttributes);
			}
			// This call and the refresh handler both pass false, so only the axis minimum and
			// maximum follow the grid. Increments change only when a caller passes true.
			UpdateAxisOptions(false);
		}

		/// <summary>
		/// Requires a grid source from SetGridAttributes, since GridAttributes is used without a
		/// null check. Axes with automatic scaling off are left unchanged. For example, with
		/// horizontal automatic scaling on, grid distances of 0 to 500, an increment of 50 and us
		/// true, a call with true sets Minimum to 0, Maximum to 500 and USIncrement to 50, and
		/// leaves MetricIncrement unchanged.
		/// </summary>
		public void UpdateAxisOptions(bool includeIncrements)
		{
			double minDistX;
			double maxDistX;
			double distInc;
			double minElev;
			double maxElev;
			double elevInc;
			bool us;

			// A single call fetches the distance and elevation ranges, their increments and the
			// unit flag that picks which increment property receives the value.
			GridAttributes.GetAttributes(out minDistX, out maxDistX, out distInc, out minElev, out maxElev, out elevInc, out us);

            if (AxisOptions.HorizontalAxisOptions.AutomaticScaling)
            {
                AxisOptions.HorizontalAxisOptions.Minimum = minDistX;
                AxisOptions.HorizontalAxisOptions.Maximum = maxDistX;
                if (includeIncrements)
                {
                    if (us)
                    {
                        AxisOptions.HorizontalAxisOptions.USIncrement = distInc;
                    }
                    else
                    {
                        AxisOptions.HorizontalAxisOptions.MetricIncrement = distInc;
                    }
                }
            }
            if (AxisOptions.VerticalAxisOptions.AutomaticScaling)
            {
                AxisOptions.VerticalAxisOptions.Minimum = minElev;
                AxisOptions.VerticalAxisOptions.Maximum = maxElev;
                if (includeIncrements)
                {
                    if (us)
                    {
                        AxisOptions.VerticalAxisOptions.USIncrement = elevInc;
                    }
                    else
                    {
                        AxisOptions.VerticalAxisOptions.MetricIncrement = elevInc;
                    }
                }
            }
        }

        #endregion ICanvasOptions Members

        #region ICloneable Members

        /// <summary>
        /// Each group that exists is cloned, and groups never created stay null so the copy creates
        /// defaults on demand.
        /// </summary>
        public object Clone()
        {
            CanvasOptions copiedCanvasOptions = new CanvasOptions(m_intID);

            copiedCanvasOptions.m_axisOptions = m_axisOptions == null ? null : (ICanvasAxisOptions)m_axisOptions.Clone();
            copiedCanvasOptions.m_drawingOptions = m_drawingOptions == null ? null : (ICanvasDrawingOptions)m_drawingOptions.Clone();
            copiedCanvasOptions.m_layerOptions = m_layerOptions == null ? null : (ICanvasLayerOptions)m_layerOptions.Clone();
            copiedCanvasOptions.m_annotationTableOptions = m_annotationTableOptions == null ? null : (ICanvasAnnotationTableOptions)m_annotationTableOptions.Clone();
            // The grid source is shared by reference. The copy does not subscribe to its
            // RefreshGridAttributes event, because only SetGridAttributes adds that subscription.
            copiedCanvasOptions.m_gridAttributes = m_gridAttributes;

            return copiedCanvasOptions;
        }

        #endregion

        #region ICopyFrom Members

        /// <summary>
        /// Copies each group into this object's own groups, creating defaults if needed. It takes
        /// the grid source reference without changing any event subscription. Any argument that is
        /// not a CanvasOptions is ignored.
        /// </summary>
        public void CopyFrom(object canvasOptions)
        {
            CanvasOptions options = canvasOptions as CanvasOptions;
            if (options != null)
            {
                AxisOptions.CopyFrom(options.m_axisOptions);
                DrawingOptions.CopyFrom(options.m_drawingOptions);
                LayerOptions.CopyFrom(options.m_layerOptions);
                AnnotationTableOptions.CopyFrom(options.m_annotationTableOptions);
                m_gridAttributes = options.m_gridAttributes;
            }
        }

        #endregion

        #region Properties

		private IGridAttributes GridAttributes
		{
			get { return m_gridAttributes; }
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Runs whenever the current grid source raises RefreshGridAttributes, keeping auto-scaled
		/// axis ranges in step with the grid.
		/// </summary>
		private void GridAttributes_RefreshGridAttributes(object sender, EventArgs e)
		{
			UpdateAxisOptions(false);
		}
		#endregion

		#region IElement Members

		public string Name
		{
			get { return "CanvasOptions"; }
		}

		public int Id
		{
			get { return m_intID; }
		}

		public bool LazyRead
        {
            get { return false; }
        }

        /// <summary>
        /// The stored format version; the version passed to Read is compared against 4 to decide
        /// whether annotation-table options are present.
        /// </summary>
        public int Version
        {
            get { return 4; }
        }

        #endregion IElement Members
    }
}
