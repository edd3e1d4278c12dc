/*
 * Supplies the form model and list-view control model for the unit demand load editor. The form
 * model creates its control model on first access and disposes it along with itself. The control
 * model obtains its list view editor model from the water editor model factory and builds detailed
 * reports for the unit demand load support element manager. A report is either run at once for a
 * list position behind a progress form, or returned as a detailed report form model titled from
 * TextManager.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components
{
	public class UnitDemandEditorFormModel : SyrofenFormModel
	{
		#region Private Fields

		/// <summary>
		/// Null until UnitDemandListViewControlModel is first read, and reset to null by Dispose.
		/// </summary>
		private UnitDemandListViewControlModel m_controlModelUnitDemand;

		#endregion

		#region Constructors
		
		public UnitDemandEditorFormModel(IApplicationModel aapplicationModel)
			: base("UnitDemandEditorFormModel", aapplicationModel)
		{
		}
		
		#endregion

		#region Public Properties

		public UnitDemandListViewControlModel UnitDemandListViewControlModel
		{
			get
			{
				if (m_controlModelUnitDemand == null)
				{
					m_controlModelUnitDemand = new UnitDemandListViewControlModel(ApplicationModel);
				}

				return m_controlModelUnitDemand;
			}
		}

		#endregion

		#region Overridden Member Functions

		public override void Dispose()
		{
			if (m_controlModelUnitDemand != null)
			{
				m_controlModelUnitDemand.Dispose();
			}

			m_controlModelUnitDemand = null;
			
			base.Dispose();
		}

		#endregion
	}

	public class UnitDemandListViewControlModel : WaterListViewControlModelBase
	{
		#region Constructors
      
		public UnitDemandListViewControlModel(IApplicationModel aapplicationModel)
			: base("UnitDemandListViewControlModel", aapplicationModel)
		{
		}

		#endregion

		#region Overridden Member Functions

		#region ListViewControlModel

		public override void ShowDetailedReport(int aintPosition)
		{
			// The report editor model is looked up on each call for the element at the given
			// position; ElementIdAt is evaluated again for the generator, so both use the same
			// position.
			IReportEditorModelEx reporteditormodel = ((GraphicalApplicationModel)DomainApplicationModel).EditorModelFactory.GetSupportReportEditorModelFor((int)(SupportElementType.UnitDemandLoadElementManager), UnitDemandElementListViewEditorModel.ElementIdAt(aintPosition));
			ReportGeneratorCollection coll = new ReportGeneratorCollection();
			coll.Add(reporteditormodel.NewReportGenerator(UnitDemandElementListViewEditorModel.ElementIdAt(aintPosition)));
			using (XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, coll))
			{
				try
				{
					// The progress form instance is not kept in a variable. The finally block
					// below calls FormManager.Current.CloseAll whether RunReport succeeds, returns
					// false or throws, and the using block then disposes the report model.
					new EyeCandyProgressForm(reportModel, ApplicationModel.UserInterface.OwnerWindow);
					if (reportModel.RunReport())
					{
						reportModel.OpenReport();
					}
				}
				finally
				{
					FormManager.Current.CloseAll();
				}
			}
		}

		public override void ShowGraph(int aintPosition, object[] aobjectData)
		{}

		public override System.Windows.Forms.ImageList GetSynchronizationImageList(System.ComponentModel.IContainer components)
		{
			System.Windows.Forms.ImageList imagelist = new System.Windows.Forms.ImageList();
			imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["unitdemand"]);
			imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["demandsynced"]);
			imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["unitdemand"]);
			imagelist.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["unitdemand"]);			
			return imagelist;
		}
		
		#endregion

		#endregion

		#region Protected Member Functions

		protected override IListViewEditorModel GetListViewEditorModel()
		{
			GraphicalApplicationModel graphicalapplicationmodel = (GraphicalApplicationModel)DomainApplicationModel;
			// The factory is cast to WaterEditorModelFactory, so a factory of any other type makes
			// this cast throw InvalidCastException.
			return ((WaterEditorModelFactory)graphicalapplicationmodel.EditorModelFactory).NewUnitDemandElementListViewEditorModel();
		}

		protected override SyrofenFormModel NewGenericGraphViewerFormModel(string astringLabel, IDomainElementEditorModel aeditormodelDomain)
		{
			return null;
		}

		protected override SyrofenFormModel NewReportFormModel()
		{
			// Reports on the element currently held by the list view editor model.
			return NewReportFormModel(UnitDemandElementListViewEditorModel.ElementId);
		}

		protected override SyrofenFormModel NewReportFormModel(int aintElementId)
		{
			GraphicalApplicationModel graphicalapplicationmodel = (GraphicalApplicationModel)DomainApplicationModel;
			// The title nests two TextManager lookups: the display text for the unit demand load
			// manager is inserted into the ReportTitle text.
			return (SyrofenFormModel)((GraphicalEditorFormModelFactory)graphicalapplicationmodel.EditorFormModelFactory).NewDetailedReportFormModel((int)(SupportElementType.UnitDemandLoadElementManager), aintElementId, true, UnitDemandElementListViewEditorModel, MeasureStringDelegate, TextManager.Current["ReportTitle", TextManager.Current["UnitDemandLoadElementManager"]]);
		}

		#endregion

		#region Public Properties

		public Syrofen.Water.Forms.EditorModel.Components.UnitDemandElementListViewEditorModel UnitDemandElementListViewEditorModel
		{
			get
			{
				return ((Syrofen.Water.Forms.EditorModel.Components.UnitDemandElementListViewEditorModel)(this.ListViewEditorModel));
			}
		}

		public override string[] StandardEngineeringLibraryTypes
		{
			get
			{
				// A new one-entry array is returned on each read.
				return (new string[] { "UnitDemandLoadLibrary", });
			}
		}

		#endregion
	}
}
