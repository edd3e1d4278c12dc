/*
 * Builds one combined inventory report with up to three table sections: conduits, pressure pipes
 * and laterals. Each section is sourced from its own inventory form model, and those models are
 * created on first use through lazy properties. All sections share the same layout settings and
 * feed a single report generator. That generator is run through a generic report model, and
 * afterwards every managed form is closed. If no section qualifies, an information message is
 * shown instead of an empty report.
 */
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Support;
using StormSewerPipeInventoryFormModel=Syrofen.StormSewer.Application.StormSewerPipeInventoryFormModel;
using PipeInventoryFormModel=Syrofen.Water.Forms.Application.Components.PipeInventoryFormModel;
using LateralInventoryFormModel=Syrofen.Water.Forms.Application.Components.LateralInventoryFormModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;

namespace Syrofen.StormSewerProduct.Application.Reports
{
	/// <summary>
	/// The conduit and pressure pipe inventory models it creates are released in Dispose; all three
	/// are cached in fields after their first property read.
	/// </summary>
	public class ConduitPressurePipeInventoryFormModel : SyrofenFormModel
	{
		#region Constructors

		//**************************************************************
		public ConduitPressurePipeInventoryFormModel(IApplicationModel aapplicationModel)
			: base("ConduitPressurePipeInventoryFormModel", aapplicationModel)
		{ }

		#endregion

		#region Methods

		//**************************************************************
		public void OpenReport(
			object ownerWindow, MeasureStringDelegate measureStringDelegate)
		{
			// A single generator collects every qualifying section, so all chosen inventories end
			// up in one report.
			IReportGenerator reportGenerator = new XtraReportGenerator("ConduitPressurePipeInventory",
				TextManager.Current["ConduitPressurePipeInventory"], -1, -1);

			//Conduit Pipe Inventory
			var stormSewerPipeInventoryEditorModel = StormSewerPipeInventoryFormModel.NewStormSewerPipeInventoryTableEditorModelFor(-1);

			// The conduit section is added only when its table holds more than one entry. For
			// example, a count of 1 adds no section and a count of 2 adds one.
			if (stormSewerPipeInventoryEditorModel.Count > 1)
			{
				ITableReportSection reportSection = new XtraReportCollectionSection(
					"ConduitPipeInventory", TextManager.Current["ConduitPipeInventory"], reportGenerator,
					stormSewerPipeInventoryEditorModel);

				// Each section gets this same layout: no page break before it, a displayed group
				// header, borders, wrapped rows and column widths measured in characters.
				reportSection.AddPageBreak = false;
				reportSection.DisplayGroupHeader = true;
				reportSection.UseBorders = true;
				reportSection.UseGroupHeader = true;
				reportSection.WrapTable = true;
				reportSection.UseColumnWidthInCharacters = true;

				reportGenerator.ReportSections.Add(reportSection);
			}

			//Pressure Pipes
			if (PipeInventoryFormModel.PipeInventoryTableEditorModel.Count > 1)
			{
				// The pressure pipe section uses the same threshold of more than one entry as the
				// conduit section.
				ITableReportSection reportSection = new XtraReportCollectionSection(
					"PressurePipesInventory", TextManager.Current["PressurePipesInventory"], reportGenerator,
					PipeInventoryFormModel.PipeInventoryTableEditorModel);

				reportSection.AddPageBreak = false;
				reportSection.DisplayGroupHeader = true;
				reportSection.UseBorders = true;
				reportSection.UseGroupHeader = true;
				reportSection.WrapTable = true;
				reportSection.UseColumnWidthInCharacters = true;

				reportGenerator.ReportSections.Add(reportSection);
			}

			//Lateral
			if (LateralInventoryFormModel.PipeInventoryTableEditorModel.Count > 0)
			{
				// The lateral section needs only one entry, because its test is Count > 0.
				ITableReportSection reportSection = new XtraReportCollectionSection(
					"LateralInventory", TextManager.Current["LateralInventory"], reportGenerator,
					LateralInventoryFormModel.PipeInventoryTableEditorModel);

				reportSection.AddPageBreak = false;
				reportSection.DisplayGroupHeader = true;
				reportSection.UseBorders = true;
				reportSection.UseGroupHeader = true;
				reportSection.WrapTable = true;
				reportSection.UseColumnWidthInCharacters = true;

				reportGenerator.ReportSections.Add(reportSection);
			}

			// A count of zero here means none of the three inventories qualified. The else branch
			// then shows a message box instead of a report.
			if (reportGenerator.ReportSections.Count > 0)
			{
				ReportGeneratorCollection coll = new ReportGeneratorCollection();
				coll.Add(reportGenerator);				

				// The using block disposes the report model after the try/finally has completed,
				// whether or not the report ran.
				using (XtraGenericReportModel _reportModel = new XtraGenericReportModel(
					DomainApplicationModel.ProjectManager.CurrentProject, coll))
				{
					try
					{
						_reportModel.MeasureStringDelegate = measureStringDelegate;
						EyeCandyProgressForm eyeCandyForm =
							new EyeCandyProgressForm(_reportModel);

						// OpenReport is called only when RunReport returns true; a false result
						// opens nothing.
						if (_reportModel.RunReport())
						{
							_reportModel.OpenReport();
						}
					}
					finally
					{
						// CloseAll runs even if building or opening the report throws. Every form
						// held by FormManager is closed before the report model is disposed.
						FormManager.Current.CloseAll();
					}
				}
			}
			else
			{
				// The message is parented to the application model's owner window and titled with
				// the application's label.
				MessageBoxLibrary.ShowInfo((IWin32Window)ApplicationModel.UserInterface.OwnerWindow,
					TextManager.Current["PipeInventoryNoReport"], ApplicationModel.Description.Label);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Created on the first read and cached in m_formModelConduitInventory. Later reads return
		/// the same instance until Dispose sets the field back to null.
		/// </summary>
		public StormSewerPipeInventoryFormModel StormSewerPipeInventoryFormModel
		{
			get
			{
				if (m_formModelConduitInventory == null)
				{
					m_formModelConduitInventory = new StormSewerPipeInventoryFormModel(DomainApplicationModel);
				}

				return m_formModelConduitInventory;
			}
		}
		public PipeInventoryFormModel PipeInventoryFormModel
		{
			get
			{
				if (m_formModelPressurePipeInventory == null)
				{
					m_formModelPressurePipeInventory = new PipeInventoryFormModel(DomainApplicationModel);				
				}

				return m_formModelPressurePipeInventory;
			}
		}
		public LateralInventoryFormModel LateralInventoryFormModel
		{
			get
			{
				if (m_formModelLateralInventory == null)
				{
					m_formModelLateralInventory = new LateralInventoryFormModel(DomainApplicationModel);
				}

				return m_formModelLateralInventory;
			}
		}

		#endregion

		#region Public Functions

		//**************************************************************
		public override void Dispose()
		{
			// Each model is disposed only if it was created, and its field is then set to null. A
			// second Dispose call therefore does nothing for these two, and a later property read
			// builds a new instance.
			if (m_formModelConduitInventory != null)
			{
				m_formModelConduitInventory.Dispose();
			}
			m_formModelConduitInventory = null;

			if (m_formModelPressurePipeInventory != null)
			{
				m_formModelPressurePipeInventory.Dispose();
			}
			m_formModelPressurePipeInventory = null;
			
			base.Dispose();
		}

		#endregion

		#region Fields

		//**************************************************************
		private StormSewerPipeInventoryFormModel m_formModelConduitInventory;
		private PipeInventoryFormModel m_formModelPressurePipeInventory;
		private LateralInventoryFormModel m_formModelLateralInventory;

		#endregion

	}
}
