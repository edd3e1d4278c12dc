/*
 * Shared base for cross-section drawings. It holds the editor model, the pane margins and window
 * size, an aspect ratio, and the bounding box that a subclass fills in RefreshBoundingBox. The
 * scale and translate properties call RefreshBoundingBox on every read, so each result reflects
 * the line geometry at that moment. Draw, InitializeValues and the refresh methods do nothing here
 * and are meant to be overridden.
 */
using System;
using System.Drawing;
using Steema.TeeChart;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public abstract class CrossSectionBase : IDrawing 
	{	private DomainElementEditorModelBase m_ElementEditorModel;
		private string m_Name;

		public event EventHandler ValueSetFieldAdded;
		public event EventHandler ValueSetFieldsSet;

		/// <summary>
		/// These defaults hold until SetDrawingPane is called; the cross-sections shown replace
		/// them on every Draw.
		/// </summary>
		protected int m_TopMargin = 10;
		protected int m_BottomMargin = 10;
		protected int m_LeftMargin = 10;
		protected int m_RightMargin = 10;
		protected int m_WinHeight = 400;
		protected int m_WinWidth = 400;

		/// <summary>
		/// Drawing-space bounds written by a subclass's RefreshBoundingBox, and zero until then.
		/// </summary>
		protected float m_TopBound = 0;
		protected float m_BottomBound = 0;
		protected float m_LeftBound = 0;
		protected float m_RightBound = 0;

		protected float m_AspectRatio = 1;

		public CrossSectionBase(DomainElementEditorModelBase aElementEditorModel)
		{
			m_ElementEditorModel = aElementEditorModel;
		}

		public virtual string GenerateProjectDescription()
		{
			return "";
		}

		public virtual void Draw(Graphics aGraphics)
		{
		}

		public virtual void Draw(Steema.TeeChart.TChart aTChart)
		{

		}

		public virtual void InitializeValues()
		{

		}

		public virtual void RefreshBaseDiagram() {}

		public virtual void RefreshBoundingBox() {}

		public virtual void SetDrawingPane(int aTopMargin, int aBottomMargin, int aLeftMargin, int aRightMargin, int aWinWidth, int aWinHeight)
		{
			m_TopMargin = aTopMargin;
			m_BottomMargin = aBottomMargin;
			m_LeftMargin = aLeftMargin;
			m_RightMargin = aRightMargin;
			m_WinWidth = aWinWidth;
			m_WinHeight = aWinHeight;
		}

		public string Name
		{
			get {return m_Name;}
			set {m_Name = value;}
		}

		public virtual float DrawingScaleHorizontal
		{
			get
			{
				RefreshBoundingBox();
				float windowWidth = m_WinWidth - m_LeftMargin - m_RightMargin;
				float windowHeight = m_WinHeight - m_TopMargin - m_BottomMargin;
				// Fits the bounding box into the window minus margins, taking the smaller ratio so
				// both directions fit. Only this horizontal value is multiplied by AspectRatio.
				// Example: a 400 by 300 pane with margins 20, 100, 20, 100 leaves 280 by 180.
				// Bounds 0.55 high and 9 wide then give min(327.3, 31.1) = 31.1.
				return (Math.Min(windowHeight/(m_BottomBound - m_TopBound), windowWidth /(m_RightBound - m_LeftBound))) * AspectRatio;
			}
		}

		public virtual float DrawingScaleVertical
		{
			get
			{
				RefreshBoundingBox();
				float windowWidth = m_WinWidth - m_LeftMargin - m_RightMargin;
				float windowHeight = m_WinHeight - m_TopMargin - m_BottomMargin;
				// If either bound span is zero, float division yields infinity, and Min returns
				// the other ratio.
				return (Math.Min(windowHeight/(m_BottomBound - m_TopBound), windowWidth /(m_RightBound - m_LeftBound)));
			}
		}

		public virtual float HorizontalTranslate
		{
			get
			{
				RefreshBoundingBox();
				// This offset moves the left bound onto the left margin; a left bound of 0 with a
				// 20-pixel margin gives 20.
				return m_LeftMargin - m_LeftBound;
			}
		}

		public virtual float VerticalTranslate
		{
			get
			{
				RefreshBoundingBox();
				// This offset moves the top bound onto the top margin; a top bound of -1.5 with a
				// 20-pixel margin gives 21.5.
				return m_TopMargin - m_TopBound;
			}
		}

		public virtual float AspectRatio
		{
			get {return m_AspectRatio;}
			set {m_AspectRatio = value;}
		}

		public DomainElementEditorModelBase ElementEditorModel
		{
			get { return(m_ElementEditorModel); }
		}

		public int ElementID
		{
			get { return(ElementEditorModel.ElementId); }
		}

		public int ElementTypeID
		{
			get { return(ElementEditorModel.ElementTypeID); }
		}

		public virtual bool IsChartDrawing
		{
			get { return(false);}
		}

		public virtual bool IsProfileDrawing
		{
			get { return(false);}
		}

		protected void OnValueSetFieldAdded(EventArgs e)
		{
			// The event is raised only when a handler is attached.
			if(ValueSetFieldAdded != null)
				ValueSetFieldAdded(this, e);
		}

		protected void OnValueSetFieldsSet(EventArgs e)
		{
			if(ValueSetFieldsSet != null)
				ValueSetFieldsSet(this, e);
		}
	}
}
