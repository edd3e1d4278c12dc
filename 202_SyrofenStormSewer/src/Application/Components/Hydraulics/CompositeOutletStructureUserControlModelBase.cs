/*
 * Abstract base for the model of a dialog page that edits composite outlet structures in a tree
 * and plots their rating curves. The tree control model is built by the subclass factory
 * NewCompositeOutletStructureTreeControlModel the first time CompositeOutletStructuresControlModel
 * is read. Ok and Dispose forward to it only if it already exists, while ExpandAll, CollapseAll,
 * Commit and NewReportGenerator go through the property and so create it when needed.
 * AddTargetRatingCurve adds an elevation-versus-flow line to a graph model, and AddMaxWSElevations
 * builds dashed lines at fixed elevations spanning the flow range of that graph's series.
 * EnableParent and DisableParent signal the composite structure window through the application
 * event channel.
 */
#region Using directives.
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Domain.ModelingObjects;
using Syrofen.StormSewer.Support.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
#endregion

namespace Syrofen.StormSewer.Application.Components.Hydraulics
{
    /// <summary>
    /// Model for a dialog page where composite outlet structures
    /// are edited and their rating curves displayed.
    /// </summary>
    public abstract class CompositeOutletStructureUserControlModelBase : SyrofenUserControlModel, IPondMakerUserControlModel
    {
		#region Fields

		/// <summary>
		/// Created on demand by the CompositeOutletStructuresControlModel getter; null until then
		/// and again after Dispose.
		/// </summary>
		private CompositeOutletStructureTreeControlModelBase m_controlModelCompositeOutletStructures;
		private bool m_boolIsPondMaker;
		private IPondMakerHandler m_pondMakerHandler;
		/// <summary>
		/// The owner window is exposed as OwnerWindow, while the composite structure window is the
		/// one EnableParent and DisableParent name in their notifications.
		/// </summary>
		private object m_ownerWindow;
        private object m_cosWindow;

		#endregion

		#region Constructors

        public CompositeOutletStructureUserControlModelBase( IApplicationModel aapplicationModel, bool isPondMaker, object ownerWindow, object cosWindow, IPondMakerHandler pondMakerHandler)
            : base("CompositeOutletStructureUserControlModelBase", aapplicationModel)
		{
			m_boolIsPondMaker = isPondMaker;
            m_pondMakerHandler = pondMakerHandler;
            m_ownerWindow = ownerWindow;
            m_cosWindow = cosWindow;
		}

		#endregion

		#region Methods
		
		public override void Ok()
		{
			// Skipped when the tree model was never created, so Ok does not build one just to
			// confirm it; base.Ok runs after the tree has handled its own Ok.
			if (m_controlModelCompositeOutletStructures != null)
			{
				m_controlModelCompositeOutletStructures.Ok();
			}

			base.Ok();
		}

        public void OpenDetailedReport(IReportEditorModelEx reportEditorModel, MeasureStringDelegate measureStringDelegate, object ownerWindow)
        {
            // One generator, for the node currently selected in the tree, goes into the collection
            // that XtraGenericReportModel reports over; the using block disposes the model
            // afterwards.
            ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
            IReportGenerator reportGenerator = NewReportGenerator(reportEditorModel); 
            reportGenerators.Add(reportGenerator);

            using (XtraGenericReportModel model = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators))
            {
                model.MeasureStringDelegate = measureStringDelegate;
                try
                {
                    EyeCandyProgressForm form = new EyeCandyProgressForm(model, ownerWindow);

                    // Just attempt to open the report.
                    if (model.RunReport() && !Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                    {
                        // The report opens only if RunReport succeeds and no test unit is running,
                        // so under test the report runs without being opened.
                        model.OpenReport(new object[0]);
                    }
                }
                finally
                {
                    // FormManager closes all its forms whether the report ran, failed or threw.
                    FormManager.Current.CloseAll();
                }
            }
        }

        public IReportGenerator NewReportGenerator(IReportEditorModelEx reportEditorModel)
        {
            // Requires a selected node; its Identifier is cast to int and used as the generator
            // id, and a null SelectedNodeModel throws NullReferenceException here.
            return reportEditorModel.NewReportGenerator((int)this.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.SelectedNodeModel.Identifier);
        }

		/// <summary>
		/// Fully expands the tree control model.
		/// </summary>
		public void ExpandAll()
		{
            this.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.ExpandAll();
		}


		/// <summary>
		/// Fully collapses the tree control model.
		/// </summary>
		public void CollapseAll()
		{
            this.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.CollapseAll();
		}


		public override void Dispose()
		{
			// Disposes the tree model only if it was created, then clears the field so a later
			// read of CompositeOutletStructuresControlModel builds a fresh one.
			if (m_controlModelCompositeOutletStructures != null)
			{
				m_controlModelCompositeOutletStructures.Dispose();
			}

			m_controlModelCompositeOutletStructures = null;
			base.Dispose();
		}

		public Unit ElevationDisplayUnit
		{
			get
			{
				NumericPresentationManager numericManager = this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager;
                // The WaterLevel formatter is looked up by its enum name in lower case, and that
                // formatter's display unit is returned.
                return numericManager[Syrofen.Framework.Support.StandardNumericFormatters.WaterLevel.ToString().ToLowerInvariant()].DisplayUnit;
			}
		}

        public void Commit()
        {
            this.CompositeOutletStructuresControlModel.CompositeOutletStructureTreeEditorModel.Commit();
        }

        public void AddTargetRatingCurve(string label, double[] waterElevation, double[] outflow, IGraphModel graphModel)
        {
            // Returns early only when all three arguments are null; if just some are null, the
            // fields are still built from them.
            if (label == null && waterElevation == null && outflow == null)
            {
                return;
            }

            // Elevation is stored in feet with field id 1 and flow in cubic feet per second with
            // id 2; elevation goes on the bottom axis and flow on the left, formatted with the
            // project's WaterLevel and Q formatters.
            OutletStructureUnitizedGraphField waterElevationField = new OutletStructureUnitizedGraphField(1, "OutletStructureRatingCurve_PondWaterSurfaceElevation", UnitConversionManager.UnitIndex.Feet);
            waterElevationField.SetValues(SetValuesOperation.SetEntireArray, waterElevation);

            OutletStructureUnitizedGraphField flow = new OutletStructureUnitizedGraphField(2, "OutletStructureRatingCurve_Q", UnitConversionManager.UnitIndex.CubicFeetPerSecond);
            flow.SetValues(SetValuesOperation.SetEntireArray, outflow);

            // Setting field definitions for each yAchsis.
            IGraphFieldDefinition YAchsisFlowField = new UnitizedGraphFieldDefinition(AxisType.LeftAxis,
                graphModel,
                flow,
                base.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Q)]);

            IGraphFieldDefinition YAchsisElevationField = new UnitizedGraphFieldDefinition(AxisType.BottomAxis,
                graphModel,
                waterElevationField,
                base.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WaterLevel)]);

            // The elevation field is listed first, then flow; the series is added straight to
            // graphModel.
            IGraphSeriesModel graphSeriesModel = new PointsOnLineSeriesModel(label, ChartType.Line, new IGraphFieldDefinition[] { YAchsisElevationField, YAchsisFlowField });

            graphModel.GraphSeriesModels.Add(graphSeriesModel);
        }

        public GraphSeriesModelCollection AddMaxWSElevations(string[] labels, double[] elevations, IGraphModel graphModel, double targetMaxFlow)
        {
            GraphSeriesModelCollection newGraphSeriesModels = new GraphSeriesModelCollection();

            //Get one of the flow fields.
            IGraphFieldDefinition field = null;

            // minX and maxX collect the flow range over every left-axis field of every existing
            // series, with maxX widened to include targetMaxFlow.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            bool atLeastOneSeriesContainingData = false;

            // This is sloppy since we're just using the same units for every lines we're adding.
            // eventually, we'll want to clean this up by passing those in so they're set for each curve.
            UnitizedGraphFieldDefinitionBase scaleTemplateField = null;
            for (int i = 0; i < graphModel.GraphSeriesModels.Count; i++ )
            {
                IGraphSeriesModel seriesModel = graphModel.GraphSeriesModels[i];

                for (int j = 0; j < seriesModel.FieldDefinitions.Length ; j++)
                {
                    if (seriesModel.FieldDefinitions[j].AxisType == AxisType.LeftAxis)
                    {
                        field = seriesModel.FieldDefinitions[j];
                        if (scaleTemplateField == null)
                        {
                            // The first left-axis field found sets the flow display unit for all
                            // of the new dashed lines.
                            scaleTemplateField = field as UnitizedGraphFieldDefinitionBase;                            
                        }
                        double[] flowValues = (double[])field.GetValues(seriesModel);

                        // Empty flow arrays are skipped, so they neither extend the range nor mark
                        // the graph as holding data.
                        if (flowValues.Length == 0)
                        {
                            continue;
                        }

                        // Sorting puts the smallest flow first and the largest last; for example,
                        // flows {3, 10, 7} and {0.5, 4} with targetMaxFlow 12 give minX 0.5 and
                        // maxX 12.
                        Array.Sort<double>(flowValues);
                        minX = Math.Min(minX, flowValues[0]);
                        maxX = Math.Max(maxX, targetMaxFlow);
                        maxX = Math.Max(maxX, flowValues[flowValues.Length - 1]);
                        atLeastOneSeriesContainingData = true;
                    }
                }
            }

            // Without any non-empty flow field the method returns an empty collection, and
            // targetMaxFlow has no effect.
            if (atLeastOneSeriesContainingData)
            {
                // Defaults to Q if unable to find the template graph series model fields.
                UnitConversionManager.UnitIndex unitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                if (scaleTemplateField != null)
                {
                    // Flow is expressed in the unit index matching the template field's display
                    // unit, falling back to cubic feet per second.
                    unitIndex = UnitConversionManager.Current.UnitIndexFor(scaleTemplateField.DisplayUnit);
                }
                
                double[] flowValue = new double[2];
                flowValue[0] = minX;
                flowValue[1] = maxX;
                // elevations must have at least as many entries as labels; each label becomes a
                // two-point dashed line at elevations[i] running from minX to maxX in flow, and
                // the new series are returned, not added to graphModel.
                for (int i = 0; i < labels.Length; i++)
                {
                    OutletStructureUnitizedGraphField yField = new OutletStructureUnitizedGraphField(0, labels[i], UnitConversionManager.UnitIndex.Feet);
                    yField.SetValues(SetValuesOperation.SetEntireArray, new double[] { elevations[i], elevations[i] }); // same other wise a striaght vertical line will appear as a plane.

                    OutletStructureUnitizedGraphField xField = new OutletStructureUnitizedGraphField(0, labels[i], unitIndex);

                    xField.SetValues(SetValuesOperation.SetEntireArray, flowValue);

                    IGraphFieldDefinition YAchsisElevationField = new UnitizedGraphFieldDefinition(AxisType.BottomAxis,
                        graphModel,
                        yField,
                        this.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WaterLevel)]);

                    IGraphFieldDefinition YAchsisFlowField = new UnitizedGraphFieldDefinition(AxisType.LeftAxis,
                    graphModel,
                    xField,
                    this.CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Q)]);


                    IGraphSeriesModel graphSeriesModel = new DashedLineSeriesModel(labels[i], ChartType.Line, new IGraphFieldDefinition[] { YAchsisElevationField, YAchsisFlowField });
                    newGraphSeriesModels.Add(graphSeriesModel);
                }
            }
            return newGraphSeriesModels;
        }

        public void EnableParent()
        {
            // Notifies the application with the composite structure window as subject and the
            // Enable change type; DisableParent sends Disable the same way.
            base.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this.CompositeStructureWindow, ApplicationChangeType.Enable);
        }

        public void DisableParent()
        {
            base.DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this.CompositeStructureWindow, ApplicationChangeType.Disable);        
        }
        #endregion

        #region Properties

		public CompositeOutletStructureTreeControlModelBase CompositeOutletStructuresControlModel
        {
            get
            {

                // The factory runs once per tree model; it is called again only after Dispose has
                // cleared the field.
                if (m_controlModelCompositeOutletStructures == null)
                {
                    m_controlModelCompositeOutletStructures = NewCompositeOutletStructureTreeControlModel();
                }

                return m_controlModelCompositeOutletStructures;
            }
        }

        public object OwnerWindow
        {
            get
            {
                return m_ownerWindow;
            }
        }

        public object CompositeStructureWindow
        {
            get
            {
                return m_cosWindow;
            }
        }

        public bool IsPondMaker
        {
            get
            {
                return m_boolIsPondMaker;
            }
        }

        public IPondMakerHandler PondMakerHandler
        {
            get
            {
                return m_pondMakerHandler;
            }
        }

        #endregion

        /// <summary>
        /// Subclasses supply the concrete tree control model; it is called from the
        /// CompositeOutletStructuresControlModel getter.
        /// </summary>
        protected abstract CompositeOutletStructureTreeControlModelBase NewCompositeOutletStructureTreeControlModel();

        /// <summary>
        /// Empty in this base class; subclasses that override it supply any behavior for the given
        /// id.
        /// </summary>
        public virtual void ResetResults(int id)
        {
        }
    }
}
