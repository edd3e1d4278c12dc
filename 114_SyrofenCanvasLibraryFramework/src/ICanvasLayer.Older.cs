/*
 * Declares the contract for a drawing layer. A layer is a named, comparable container of canvas
 * objects, tied to a parent framework and database. It carries drawing settings: anti-aliasing,
 * font, line width, and line and fill colors. Three of these settings have change events.
 */
#region Using Directives

using System;
using Syrofen.Support.Support;
using System.Collections.ObjectModel;
using System.Drawing;

#endregion

namespace Syrofen.CanvasLibrary.Framework
{
	public interface ICanvasLayer : IComparable
	{
        #region Events

        event LayerLineWidthChangedEventHandler LayerLineWidthChanged;
		
        event LayerFontChangedEventHandler LayerFontChanged;
		
        event LayerAntiAliasingEnabledChangedEventHandler LayerAntiAliasingEnabledChanged;

        #endregion

        #region Method Signatures

        void AddCanvasObject(ICanvasObject value);

        void RemoveCanvasObjec(ICanvasObject value);

        #endregion


		#region Properties

		ICanvasFramework ParentCanvasFramework { get; }

		IDatabase ParentDatabase { get; }

		string Name { get; }
		
        bool AntiAliasingEnabled { get; set; }
		
        Font Font { get; set; }
		
        double LineWidth { get; set; }

		/// <summary>
		/// Exposed read-only, so through this interface callers change membership only with
		/// AddCanvasObject and RemoveCanvasObjec.
		/// </summary>
		ReadOnlyCollection<ICanvasObject> CanvasObjects { get; }
		
		TrueColor LineColor { get; set; }

		ReadOnlyCollection<TrueColor> LineColors { get; }

		TrueColor FillColor { get; set; }
		
        ReadOnlyCollection<TrueColor> FillColors { get; }

        #endregion


    }
}
