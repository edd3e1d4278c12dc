/*
 * Creates report sections for the storm sewer product, each built from an editor model whose field
 * definitions become the section's columns. The project used throughout is read from the
 * application model's project manager on every access, so each call works on whatever project is
 * current at that moment. Methods that use a generator expect an IReportGenerator at args[0]. The
 * inventory methods instead take their sections from a generator made by an editor model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Reports;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

namespace Syrofen.StormSewerProduct.Support.Application
{
	public class StormSewerProductReportSectionFactory : StormSewerReportSectionFactoryBase
	{
	    public StormSewerProductReportSectionFactory(IDomainApplicationModel aapplicationModel)
            : base(aapplicationModel)
	    {
	    }

	    /// <summary>
	    /// Expects args[0] to be the IReportGenerator and args[1] the element editor model; fewer
	    /// items or other types throw on the index or the cast. The section lists only ElementID,
	    /// Label and Notes.
	    /// </summary>
	    public override IReportSection NewElementDetailsSection(params object[] args)
        {
            //args[0] is IReportGenerator
            //args[1] is DomainElementEditorModel
            IReportGenerator reportGenerator = (IReportGenerator)args[0];
            IDomainElementEditorModel editorModel = (IDomainElementEditorModel)args[1];

            IReportSection reportSection = new XtraReportSection("ElementDetailsSection", TextManager.Current["ElementDetailsSection"], reportGenerator);
            reportSection.FieldDefinitions.Add(editorModel.FieldDefinitionNamed("ElementID"));
            reportSection.FieldDefinitions.Add(editorModel.FieldDefinitionNamed("Label"));
            reportSection.FieldDefinitions.Add(editorModel.FieldDefinitionNamed("Notes"));
            
            return reportSection;
	    }

        public override ReportSectionCollection NewNetworkInventorysection(params object[] args)
        {
            // Ignores args. The inventory editor model makes its own generator with argument 0,
            // and all of that generator's sections are returned as the collection.
            StormSewerProductProjectInventoryReportEditorModel editorModel =
                new StormSewerProductProjectInventoryReportEditorModel((IDomainProject)Project);
            return editorModel.NewReportGenerator(0).ReportSections;
        }

        public override IReportSection NewProjectPropertiesSection(params object[] args)
        {
            ProjectPropertiesEditorModel editorModel = new ProjectPropertiesEditorModel(Project.Options);

            IReportGenerator reportGenerator = (IReportGenerator)args[0];
            IReportSection reportSection = new XtraReportScenarioSection("ProjectProperties", TextManager.Current["ProjectProperties"], reportGenerator);
            // The cast on the next line requires FieldDefinitions to be an ArrayList at run time,
            // otherwise it throws InvalidCastException. Every field definition of the project
            // options model is appended.
            reportSection.UseGroupHeader = false;
            ((ArrayList)reportSection.FieldDefinitions).AddRange(editorModel.FieldDefinitions);
            
            return reportSection;
        }

        public override IReportSection NewScenarioSummarySection(params object[] args)
        {
            IReportGenerator reportGenerator = (IReportGenerator)args[0];
            IScenarioManager scenarioManager = ((IDomainProject)Project).DomainDataSet.ScenarioManager;
            int scenarioId = ((IDomainProject)Project).DomainDataSet.ScenarioManager.ActiveScenarioID;

            // The active scenario is the default. A second argument overrides it and must be a
            // boxed int; for example, args = {generator, 7} summarises scenario 7.
            if (args.Length > 1)
            {
                scenarioId = (int) args[1];
            }

            IReportSection reportSection = new XtraReportScenarioSection("ScenarioSummarySection", TextManager.Current["ScenarioSummarySection"], reportGenerator);
            // The property grid model gets empty string and int arrays and null for two arguments.
            // Only its FilteredFieldDefinitions are copied into the section.
            IPropertyGridEditorModel editorModel = new Syrofen.Drawing.Control.EditorModel.Scenarios.GenericScenarioPropertyGridEditorModel("ScenarioSummarySection", (int)ModelingElementType.Scenario, scenarioManager, scenarioId, null, null, Project.UndoManager, new string[] { }, new int[] { }, DomainApplicationModel, Project.NumericPresentationManager);
            ((ArrayList)reportSection.FieldDefinitions).AddRange(editorModel.FilteredFieldDefinitions());
            return reportSection;
        }

        IProject Project 
        { 
            get 
            { 
                return DomainApplicationModel.ProjectManager.CurrentProject; 
            }
        }

        public IReportSection PipeInventorySection(params Object[] args)
        {
            PipeInventoryTableEditorModel pipeInventoryEditorModel = new PipeInventoryFormModel(DomainApplicationModel).NewPipeInventoryTableEditorModel();

            // A section is produced only when the inventory table holds more than one entry. With
            // a count of 0 or 1 the method returns null, which callers must handle. Only the
            // generator's first section is returned.
            if (pipeInventoryEditorModel.Count > 1)
            {
                IReportGenerator reportGenerator = pipeInventoryEditorModel.NewReportGenerator(0);
                return reportGenerator.ReportSections[0];
            }

            return null;
        }

        public IReportSection LateralInventorySection(params Object[] args)
        {
            LateralInventoryFormModel lateralInventoryFormModel = new LateralInventoryFormModel(DomainApplicationModel);
            PipeInventoryTableEditorModel lateralInventoryEditorModel = lateralInventoryFormModel.PipeInventoryTableEditorModel;

            // Follows the same rule as the pipe inventory. The table comes from the form model's
            // property and yields a section only when Count is above 1.
            if (lateralInventoryEditorModel.Count > 1)
            {
                IReportGenerator reportGenerator = lateralInventoryEditorModel.NewReportGenerator(0);
                return reportGenerator.ReportSections[0];
            }
            
            return null;
        }
	}
}
