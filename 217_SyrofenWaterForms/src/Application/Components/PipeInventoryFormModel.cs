/*
 * Builds the pipe inventory table and its report. Building the table means creating a calculator
 * on the current project's domain data set, running CalculatePipeInventory on it, and then
 * wrapping the calculator in a table editor model. The table and a separate lateral inventory form
 * model are each created on first property read and cached. The calculator, the table model and
 * the lateral form model come from virtual factory methods, so derived models can substitute their
 * own. The report holds the pipe table and, when one is given, a laterals table.
 */
#region Namespaces

#region Fremont namespaces

using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Water.Forms.Support.Components;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Drawing;
using Syrofen.Reporting;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;

#endregion

#region .NET namespaces


#endregion

#endregion

namespace Syrofen.Water.Forms.Application.Components
{
	public class PipeInventoryFormModel : SyrofenFormModel
	{
		#region Fields

		private PipeInventoryTableEditorModel m_pipeInventoryEditorModel;
		private LateralInventoryFormModel m_lateralInventoryFormModel;

		#endregion

		#region Constructors

		public PipeInventoryFormModel(IApplicationModel aapplicationModel) :
				base("PipeInventoryFormModel", aapplicationModel)
		{}

		#endregion

		#region Methods

		public override void Dispose()
		{
			// Reading the property here builds and calculates the table first if it was never
			// created, and then disposes it.
			PipeInventoryTableEditorModel.Dispose();
			if (m_lateralInventoryFormModel != null) { m_lateralInventoryFormModel.Dispose(); }
			m_lateralInventoryFormModel = null;
			base.Dispose();
		}

		public PipeInventoryTableEditorModel NewPipeInventoryTableEditorModel()
		{
			IDomainDataSet domainDataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
			PipeInventoryCalculator pipeCalculator = NewPipeInventoryCalculator(domainDataSet);
			// The inventory has to be calculated before the table model is built around the
			// calculator.
			pipeCalculator.CalculatePipeInventory();
			return NewPipeInventoryTableEditorModelCore(pipeCalculator, domainDataSet);
		}

		/// <summary>
		/// The hook derived classes override to change the table model; it receives the calculator
		/// after its calculation has run.
		/// </summary>
		protected virtual PipeInventoryTableEditorModel NewPipeInventoryTableEditorModelCore(PipeInventoryCalculator pipeCalculator, IDomainDataSet domainDataSet)
		{
			return new PipeInventoryTableEditorModel(pipeCalculator, domainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
		}

		public IReportModel NewBasicTabularReportModel(ITableEditorModel tableModel, ITableEditorModel lateralsTable)
		{
			IReportGenerator reportGenerator = new Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator("PressurePipesInventory", TextManager.Current["PressurePipesInventory"], 0, 0);
			ITableReportSection reportSection = new XtraReportCollectionSection("PressurePipesInventory", TextManager.Current["PressurePipesInventory"], reportGenerator, tableModel);
			reportSection.AddPageBreak = false;
			// The pipe section shows group headers but no row header; the laterals section below
			// differs only in showing row headers.
			reportSection.DisplayGroupHeader = true;
			reportSection.UseBorders = true;
			reportSection.UseColumnWidthInCharacters = true;
			reportSection.UseGroupHeader = true;
			reportSection.WrapTable = true;
			reportSection.IncludeRowHeader = false;
			reportGenerator.ReportSections.Add(reportSection);


			// A null laterals table leaves a one-section report; otherwise both sections go in one
			// generator and appear in a single report, pipes first.
			if (lateralsTable != null)
			{
                ITableReportSection lateralsSection = new XtraReportCollectionSection("LateralsSection", lateralsTable.Label, reportGenerator, lateralsTable);
				lateralsSection.AddPageBreak = false;
				lateralsSection.DisplayGroupHeader = true;
				lateralsSection.UseBorders = true;
				lateralsSection.UseColumnWidthInCharacters = true;
				lateralsSection.UseGroupHeader = true;
				lateralsSection.WrapTable = true;
				lateralsSection.IncludeRowHeader = true;
				reportGenerator.ReportSections.Add(lateralsSection);
			}

			ReportGeneratorCollection reportGenerators = new ReportGeneratorCollection();
			reportGenerators.Add(reportGenerator);


			return new Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenerators);
		}

		#endregion

		#region Properties
		public PipeInventoryTableEditorModel PipeInventoryTableEditorModel
		{
			get
			{
				if (m_pipeInventoryEditorModel == null)
				{
					m_pipeInventoryEditorModel = NewPipeInventoryTableEditorModel();
				}
				return m_pipeInventoryEditorModel;
			}
		}

		public LateralInventoryFormModel LateralInventoryFormModel
		{
			get
			{
				// Created through the virtual factory with the application model, so a derived
				// form model decides the lateral model's type.
				if (m_lateralInventoryFormModel == null) { m_lateralInventoryFormModel = NewLateralInventoryFormModel(DomainApplicationModel); }
				return m_lateralInventoryFormModel;
			}
		}
		#endregion

		#region Overrides
		protected virtual PipeInventoryCalculator NewPipeInventoryCalculator(IDomainDataSet domainDataSet)
		{
			return new PipeInventoryCalculator(domainDataSet);
		}

		protected virtual LateralInventoryFormModel NewLateralInventoryFormModel(IDomainApplicationModel domainApplicationModel)
		{
			return new LateralInventoryFormModel(domainApplicationModel);
		}
		#endregion
	}
}
