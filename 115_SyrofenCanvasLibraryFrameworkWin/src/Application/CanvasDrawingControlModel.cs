/*
 * Holds the canvas and tool manager for a drawing control and decides whether the tool palette
 * stays sticky, preferring options given at construction over the user options of the application
 * model.
 */
namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Application
{
	public class CanvasDrawingControlModel : Syrofen.Framework.Application.SyrofenUserControlModel
	{
		private ICanvas m_canvas;
		private ICanvasToolManager m_canvasToolManager;
		private Syrofen.Framework.Application.IGraphicalGlobalUserOptions m_graphicalGlobalUserOptions;

		/// <summary>
		/// Leaves the graphical options null, so StickyToolPalette falls back to the application
		/// model's user options.
		/// </summary>
		public CanvasDrawingControlModel(Syrofen.Framework.Application.IApplicationModel applicationModel, ICanvas canvas, ICanvasToolManager canvasToolManager) : this(applicationModel, canvas, canvasToolManager, null)
		{
		}

		/// <summary>
		/// No argument is checked for null here.
		/// </summary>
		public CanvasDrawingControlModel(Syrofen.Framework.Application.IApplicationModel applicationModel, ICanvas canvas, ICanvasToolManager canvasToolManager, Syrofen.Framework.Application.IGraphicalGlobalUserOptions graphicalGlobalUserOptions) : base("CanvasDrawingControlModel", applicationModel)
		{
			this.m_canvas = canvas;
			this.m_canvasToolManager = canvasToolManager;
			this.m_graphicalGlobalUserOptions = graphicalGlobalUserOptions;
		}

		public ICanvas Canvas
		{
			get
			{
				return this.m_canvas;
			}
		}

		public ICanvasToolManager CanvasToolManager
		{
			get
			{
				return this.m_canvasToolManager;
			}
		}

		public bool StickyToolPalette
		{
			get
			{
				// Options given at construction win over the application model's, even when that
				// model is a domain model.
				if (this.GraphicalGlobalUserOptions != null)
				{
					return this.GraphicalGlobalUserOptions.StickyToolPalette;
				}
				// An application model that is not a domain model offers no user options here, so
				// the palette is not sticky.
				if (!(base.ApplicationModel is Syrofen.Framework.Application.IDomainApplicationModel))
				{
					return false;
				}
				return ((base.ApplicationModel as Syrofen.Framework.Application.IDomainApplicationModel).UserOptions as Syrofen.Framework.Application.IGraphicalGlobalUserOptions).StickyToolPalette;
			}
		}

		/// <summary>
		/// Returns null when the three-argument constructor was used.
		/// </summary>
		protected Syrofen.Framework.Application.IGraphicalGlobalUserOptions GraphicalGlobalUserOptions
		{
			get
			{
				return this.m_graphicalGlobalUserOptions;
			}
		}

	}

}
