/*
 * Builds and opens an analysis results report for a set of elements. These are either the
 * identifiers given to the constructor or, when none were given, the current selection in the
 * layout. The identifiers are grouped by element type. A report generator is then set up with
 * project, scenario, network inventory and pipe inventory sections, and one results section per
 * element type is appended from the editor model factory. The generator is wrapped in a generic
 * report model, which runs with text measurement bound to a graphics object from the UI adapter
 * and opens the report if the run succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Application;

using SyrofenFramework = Syrofen.Support.Support.TextManager;
using AppModel = Syrofen.StormSewerProduct.Application.StormSewerProductApplicationModel;
using Syrofen.Drawing.Domain;

namespace Syrofen.StormSewerProduct.Support.Actions.Reports
{
   public class OpenElementResultsReportAction : FeatureTrackingActionBase<Boolean, IQueryGraphicalApplicationState>
   {
      #region Constructors 

      /// <summary>
      /// Passing null means "use the selection at run time". An empty array is kept as it is: the
      /// grouping loop then adds nothing, and the report holds only its summary and inventory
      /// sections.
      /// </summary>
      public OpenElementResultsReportAction(IQueryGraphicalApplicationState queryApplicationState, ElementIdentifier[] elementIdentifiers) : base("OpenElementResultsReportAction", queryApplicationState)
      {
         ElementIdentifiers = elementIdentifiers;
      }

      #endregion

      #region Methods 

      protected override Boolean ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
      {
         IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
         applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
         IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
         LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

         // If ElementIdentifiers were passed in, go with those
         if (ElementIdentifiers == null)
         {
            // The selection is written back into ElementIdentifiers, so a later Execute on the
            // same instance reuses this selection instead of reading it again.
            ElementIdentifier[] selectedIdentifiers;
            layoutController.FeatureManager.GetSelectedElementIdentifiers(project, out selectedIdentifiers);
            ElementIdentifiers = selectedIdentifiers;
         }

         //   Group ids by type
         IHmIDToObjectDictionary identifiersByType = new HmIDToObjectHashtable(ElementIdentifiers.Length);
         for (var i = 0; i < ElementIdentifiers.Length; i++)
         {
            ElementIdentifier identifier = ElementIdentifiers[i];
            // A type gets its own ID collection the first time it is seen; later IDs of that type
            // are added to it. For example, (type 5, id 10), (type 7, id 3), (type 5, id 11) give
            // 5 → {10, 11} and 7 → {3}.
            if (!identifiersByType.Contains(identifier.ElementTypeID))
               identifiersByType[identifier.ElementTypeID] = new HmIDCollection();
            var ids = (HmIDCollection)identifiersByType[identifier.ElementTypeID];
            ids.Add(identifier.ID);
         }

         //   Create report sections for the container
         Int32 scenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
         // The label field is requested with a third argument of 0. Its value for the active
         // scenario is cast to string and inserted into the AnalysisResults title text.
         IField labelOfFirstIDField = project.DomainDataSet.FieldManager.ModelingElementField(ModelingFieldNames.Label, ModelingElementType.DomainElement, 0);
         var labelOfFirstNode = (string)labelOfFirstIDField.GetValue(scenarioId);

         // Both casts require the application model to be the storm sewer product model with its
         // own section factory; any other type throws InvalidCastException here.
         var appModel = (AppModel)applicationModel;
         var reportSectionFactory = (StormSewerProductReportSectionFactory)appModel.ReportSectionFactory;

         IReportGenerator reportGenerator = new XtraReportGenerator("AnalysisResults",
            SyrofenFramework.Current["AnalysisResults", labelOfFirstNode],
            project.DomainDataSet.ScenarioManager.ActiveScenarioID, 0);
         reportGenerator.ProjectSummarySection = reportSectionFactory.NewProjectPropertiesSection(reportGenerator);
         reportGenerator.ScenarioSummarySection = reportSectionFactory.NewScenarioSummarySection(reportGenerator);
         reportGenerator.ReportSections.AddRange(reportSectionFactory.NewNetworkInventorysection(reportGenerator));
         reportGenerator.ReportSections.Add(reportSectionFactory.PipeInventorySection(reportGenerator));
         // PipeInventorySection can yield null. In that case the entry just added is removed, so
         // the section list holds no null slot.
         if (reportGenerator.ReportSections[reportGenerator.ReportSections.Count - 1] == null)
            reportGenerator.ReportSections.RemoveAt(reportGenerator.ReportSections.Count - 1);

         //   Generate the report sections
         IHmIDToObjectDictionaryEnumerator dictionaryEnumerator = identifiersByType.GetEnumerator();
         // Each collection was created right before an ID was added to it, so typeIds[0] always
         // exists. The editor model is obtained from the type key and that first ID, and it then
         // builds the results sections for every ID of the type.
         while (dictionaryEnumerator.MoveNext())
         {
            var typeIds = (HmIDCollection)dictionaryEnumerator.Value;

            IReportEditorModelEx modelingElementReportEditorModel = appModel.EditorModelFactory.GetDomainReportEditorModelFor(dictionaryEnumerator.Int32Key, typeIds[0], project);
            reportGenerator.ReportSections.AddRange(modelingElementReportEditorModel.NewElementResultsReportSection(typeIds));
         }

         var reportGenerators = new ReportGeneratorCollection() { reportGenerator };
         // The report model is disposed when this block ends, after the report has been run and
         // possibly opened.
         using (var model = new XtraGenericReportModel(project, reportGenerators))
         {
            var form = new EyeCandyProgressForm(model);
            IGraphicalUIAdapter uiAdapter = queryApplicationState.QueryUIAdapter<IGraphicalUIAdapter>();

            // The graphics object lives only for the run, which is why the MeasureString delegate
            // is assigned inside this block.
            using (Graphics g = uiAdapter.NewGraphics())
            {
               try
               {
                  model.MeasureStringDelegate = g.MeasureString;
                  // OpenReport is called only when RunReport returns true. A run that returns
                  // false opens nothing, but the action still returns true.
                  if (model.RunReport()) {
                     model.OpenReport();
                  }
               }
               finally
               {
                  // Runs whether the report succeeded, returned false or threw, and closes all
                  // forms held by the form manager.
                  FormManager.Current.CloseAll();
               }
            }
         }

         return true;
      }

      #endregion

      #region Properties 

      /// <summary>
      /// ExecuteImpl records this mark at the start of every run.
      /// </summary>
      protected override Guid FeatureTrackingMark { get { return FeatureTrackingGUIDs.ReportElementDetails; } }

      /// <summary>
      /// Null until a run reads the current selection into it.
      /// </summary>
      private ElementIdentifier[] ElementIdentifiers { get; set; }
      #endregion
   }

}
