/*
 * Declares a parameterless callback that returns a NumericPresentationManager, so a caller can
 * fetch the manager when it needs one instead of being given an instance up front.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.Adapting.Collections.SWMM;
using Syrofen.StormSewerProduct.Adapting.Domain.Points;
using Syrofen.StormSewerProduct.Adapting.Domain.Polygons;
using Syrofen.StormSewerProduct.Drawing;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components;
using Syrofen.StormSewerProduct.EditorModel.Collections.SWMM;
using Syrofen.StormSewerProduct.EditorModel.Components;
using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.StormSewerProduct.Support.Network;


namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// The return type is written fully qualified; each call runs the target again, so the caller
    /// gets whatever instance the target returns at that moment.
    /// </summary>
    public delegate Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManagerDelegate();
}
