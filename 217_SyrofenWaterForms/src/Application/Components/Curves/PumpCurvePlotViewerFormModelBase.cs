/*
 * Supplies a pump-curve plot viewer with its window title, graph title, icon and graph model, on
 * top of the general curve plot viewer base. The constructor keeps the curve type, time mode and
 * selected times in fields. NewCurvePlotGraphModel hands them, with the current project, element
 * id and progress indicator, to each PumpCurveGraphModel it creates. The element label is read
 * from the current project on every access. Deciding whether a pump has results for a scenario is
 * left to subclasses.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public abstract class PumpCurvePlotViewerFormModelBase : CurvePlotViewerFormModelBase
	{
		private PumpCurve m_pumpCurveType;
		private PlotTimeMode m_timeMode;
		private IDictionary m_selectedTimes;

		public abstract bool PumpHasResults(int elementId, int scenarioId);

		public PumpCurvePlotViewerFormModelBase(int elementId, IApplicationModel aapplicationModel, PumpCurve curveType, PlotTimeMode timeMode, IDictionary selectedTimes, IProgressIndicator aprogressIndicator) : base(elementId, aapplicationModel, aprogressIndicator)
		{
			this.m_pumpCurveType = curveType;
			this.m_timeMode = timeMode;
			this.m_selectedTimes = selectedTimes;
		}

		public string GetElementLabel()
		{
			return this.ElementLabel;
		}

		protected override ICurvePlotGraphModel NewCurvePlotGraphModel()
		{
			return new PumpCurveGraphModel((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject, base.ElementId, this.PumpCurveType, this.TimeMode, this.SelectedTimes, base.ProgressIndicator);
		}

		protected override string ElementLabel
		{
			get
			{
				// Looks up the Label field of the domain element and reads it for ElementId; the
				// cast assumes that field holds a string.
				return (string)((IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 50).GetValue(base.ElementId);
			}
		}

		public override string FormTitle
		{
			get
			{
				return TextManager.Current["PumpPlotViewer", new string[0]];
			}
		}

		public override string GraphTitle
		{
			get
			{
				return TextManager.Current["PumpHeadCurve", new string[]
								{
										this.ElementLabel
								}];
			}
		}

		public override string IconName
		{
			get
			{
				return "pumpcurve";
			}
		}

		/// <summary>
		/// The setter lets the curve type change after construction; only graph models created
		/// afterwards by NewCurvePlotGraphModel see the new value.
		/// </summary>
		protected PumpCurve PumpCurveType
		{
			get
			{
				return this.m_pumpCurveType;
			}
			set
			{
				this.m_pumpCurveType = value;
			}
		}

		protected PlotTimeMode TimeMode
		{
			get
			{
				return this.m_timeMode;
			}
		}

		protected IDictionary SelectedTimes
		{
			get
			{
				return this.m_selectedTimes;
			}
		}
	}
}
