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
using Syrofen.Framework.Windows.Forms.Manager;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Utilities;
using Syrofen.StormSewerProduct.Adapting.Collections.SWMM;
using Syrofen.StormSewerProduct.Adapting.Collections.StormSewer;
using Syrofen.StormSewerProduct.Adapting.Domain.LibraryObjects;
using Syrofen.StormSewerProduct.Adapting.Domain.Network.Gutters;
using Syrofen.StormSewerProduct.Adapting.Domain.Network.Inlet;
using Syrofen.StormSewerProduct.Adapting.Domain.Points;
using Syrofen.StormSewerProduct.Adapting.Domain.Polygons;
using Syrofen.StormSewerProduct.Adapting.Domain.Polylines;
using Syrofen.StormSewerProduct.Adapting.Domain.StormSewer;
using Syrofen.StormSewerProduct.Adapting.Forms;
using Syrofen.StormSewerProduct.Adapting.Forms.HydrologyAndHydraulics.RainfallRunoff;
using Syrofen.StormSewerProduct.Application.Alternatives;
using Syrofen.StormSewerProduct.Application.Alternatives.SWMMHydrology;
using Syrofen.StormSewerProduct.Application.Analysis;
using Syrofen.StormSewerProduct.Controls;
using Syrofen.StormSewerProduct.Drawing;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.EditorModel.Collections.Components;
using Syrofen.StormSewerProduct.EditorModel.Collections.Domain.StormSewer;
using Syrofen.StormSewerProduct.EditorModel.Collections.Domain.StormSewer.FlowAndControl;
using Syrofen.StormSewerProduct.EditorModel.Collections.Domain.StormSewer.RainfallRunoff;
using Syrofen.StormSewerProduct.EditorModel.Collections.Results;
using Syrofen.StormSewerProduct.EditorModel.Collections.SWMM;
using Syrofen.StormSewerProduct.EditorModel.Collections.SWMM.Dialogs;
using Syrofen.StormSewerProduct.EditorModel.Collections.Wizard;
using Syrofen.StormSewerProduct.EditorModel.Components;
using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.EditorModel.Components.Global;
using Syrofen.StormSewerProduct.EditorModel.Components.Project;
using Syrofen.StormSewerProduct.EditorModel.Components.Scenarios;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.Actions.GVF;
using Syrofen.StormSewerProduct.Support.Adapting.Collections.RainfallRunoff;
using Syrofen.StormSewerProduct.Support.Adapting.Domain.LibraryObjects;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections.Domain.StormSewer;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections.Domain.StormSewer.RainfallRunoff;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections.RainfallRunoff;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections.SWMM;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections.Tables.Results;
using Syrofen.StormSewerProduct.Support.EditorModel.Collections.Wizard;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Scenarios;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.Support.OptionalModeling;
using Syrofen.StormSewerProduct.Support.Tools.GlobalElement;
using Syrofen.StormSewerProduct.Support.Tools.GVF;
using Syrofen.StormSewerProduct.Support.Tools.InletSizing;
using Syrofen.StormSewerProduct.Support.Tools.StormSewer;
using Syrofen.StormSewerProduct.Support.Tools.SurchargeRating;

using Syrofen.Framework.Adapting.Query;

namespace Syrofen.StormSewerProduct.Application
{
    /// <summary>
    /// Supplies the numeric presentation manager on demand rather than holding a reference to it.
    /// </summary>
    public delegate Syrofen.Framework.Manager.NumericPresentationManager NumericPresentationManagerDelegate();
}
