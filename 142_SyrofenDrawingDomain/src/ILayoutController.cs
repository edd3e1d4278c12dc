using System;
using Syrofen.Mapping.Support;
using Syrofen.Drawing.Tools;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Gives access to drawing tools and features; disposable, so owners must dispose it.
	/// </summary>
	public interface ILayoutController : IDisposable
	{   
        DrawingToolManager DrawingToolManager { get; }
        /// <summary>
        /// Gets the feature manager of the ILayoutController.
        /// </summary>
        IFeatureManager FeatureManager { get; }
        /// <summary>
        /// Gets the domain manager that lays out the elements of the ILayoutController.
        /// </summary>
        IDomainManager DomainManager { get; }

        /// <summary>
        /// The drawing file the host keeps the layout in (its version and how it was opened).
        /// </summary>
        AutoCADDrawingFile AutoCADDrawing { get; }

	}
}
