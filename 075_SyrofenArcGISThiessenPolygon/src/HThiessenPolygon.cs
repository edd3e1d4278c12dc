using System;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.ThiessenPolygon.Application;
using Syrofen.ArcGIS.ThiessenPolygon.Support;
using Syrofen.Framework.Windows.Forms.Support;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;


namespace Syrofen.ArcGIS.ThiessenPolygon
{
	public class HThiessenPolygon : IHThiessenPolygon
	{
		public static System.Windows.Forms.Form m_form;
		private Syrofen.Framework.Application.IDomainProject m_project;

		/// <summary>
		/// The project argument is not kept; m_project is set later by Initialize or
		/// ShowApplication.
		/// </summary>
		public HThiessenPolygon(Syrofen.Framework.Application.IDomainProject currentProject)
		{
		}

		/// <summary>
		/// Initialize variables before the dialog window opens.
		/// </summary>
		public void Initialize(object ipGxObject, IScenario pScenario, Syrofen.Support.Support.HmIDCollection selection)
		{
			IGxObject pGxObject = null;
			IWorkspace pWorkspace = null;
			IFeatureDataset pFeatureDataset = null;
			try 
			{
				// The output target is either a catalog object or a feature dataset; a failed cast
				// to IGxObject means the caller passed a feature dataset, whose workspace becomes
				// the output workspace.
				pGxObject = (IGxObject)ipGxObject;
			}
			catch
			{
				pFeatureDataset = (IFeatureDataset)ipGxObject;
				pWorkspace = pFeatureDataset.Workspace;
			}
			// The unused target stays null, so the builder can tell which kind of output was
			// chosen.
			CreatePolygonLayer.Current.OutGxObject = pGxObject;
			CreatePolygonLayer.Current.OutputWorkspace = pWorkspace;
			CreatePolygonLayer.Current.OutputFeatDataSet = pFeatureDataset;
			// Clears IDs left from a previous run, because the builder singleton may outlive that
			// run.
			CreatePolygonLayer.Current.arrayHmID.Clear();
			CreatePolygonLayer.Current.HmScenario = pScenario;
			//********************checks if selection set or active scenario is in menu being used***************
			if (selection != null)
			{
				CreatePolygonLayer.Current.HmIDset = selection;
				CreatePolygonLayer.Current.ConstrucFromSelect(ApplicationManagerBase.GetInstance().CurrentProject.Project);
			}
			//***************************************************************************************************
			IApplicationManager pAppManager = ApplicationManagerBase.GetInstance();
			m_project = pAppManager.CurrentProject.Project;
			IModelingElementManager elementManager = m_project.DomainDataSet.SelectionSetManager;
			// Element list is filled even when a selection is given, so the builder always has it.
			CreatePolygonLayer.Current.HmEnumElements = elementManager.Elements();
		}

		public void ShowApplication(int hWnd, Syrofen.Framework.Application.IDomainProject currentProject, Syrofen.Framework.Application.IApplicationModel applicationModel)
		{
			//*******Attaches the dialog window to the host application window***********
			IntPtr windowHandle = new IntPtr(hWnd);
			UnmanagedWin32Window owner = new UnmanagedWin32Window(windowHandle);
			//********************************************************************************************
			IApplicationManager pAppManager = ApplicationManagerBase.GetInstance();

			// ShowDialog blocks until the form closes, so m_form and m_project are set only
			// afterwards.
			Form form = new TPForm(currentProject, new TpFormModel(applicationModel));

			form.ShowDialog(owner);
			m_form = form;
			m_project = currentProject;
		}

		/// <summary>
		/// This methods triggers the execution of the routines that will 
		/// calculate the thiessen polygon layer
		/// </summary>
		/// <param name="FeatureClass">Untyped object that will contain the
		/// output layer when the Thiessen Poly is calculated.</param>
		/// <returns>True if output created else False</returns>
		public bool Finalize(out Object FeatureClass)
		{
			IFeatureClass IFeatureClass = null;
			bool Succeded = false;
			// The result is passed out untyped so callers need no ArcObjects reference.
			if (FinalizeProduct(out IFeatureClass) == true)
			{
				Succeded = true;
			}
			FeatureClass = IFeatureClass;
			return Succeded;
		}

		/// <summary>
		/// This methods triggers the execution of the routines that will 
		/// calculate the thiessen polygon layer
		/// </summary>
		/// <param name="MyFeatureClass">IFeatureClass that will contain the
		/// output layer when the Thiessen Poly is calculated.</param>
		/// <returns>True if output created else False</returns>
		public bool FinalizeProduct(out IFeatureClass MyFeatureClass)
		{
			bool bSuccess = CreatePolygonLayer.Current.Success;
			if (bSuccess == true)
			{
				// Read before the singletons are destroyed below, since the reset discards the
				// result.
				MyFeatureClass = CreatePolygonLayer.Current.FeatureClassID;
			}
			else
			{
				MyFeatureClass = null;
			}

			CreatePolygonLayer.Current.ProgressBarStop();
			CreatePolygonLayer.Current.OutGxObject = null;
			CreatePolygonLayer.Current.OutputWorkspace = null;
			CreatePolygonLayer.Current.HmScenario = null;
			CreatePolygonLayer.Current.HmIDset = null;
			//***Finalized used singletons upon completion ****
			ArcObjectsLibrary.FinalizeSingleton();
			CreatePolygonLayer.FinalizeSingleton();
			// Forces release of the now-unreferenced COM wrappers so ArcObjects resources are
			// freed before returning.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			//*************************************************
			return bSuccess;
		}

		public Syrofen.Framework.Application.IDomainProject CurrentProject
		{
			get
			{
				return m_project;
			}
		}
	}
}
