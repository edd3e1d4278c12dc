/*
 * Hydrant flow curve version of the general curve editor form model. It creates its editor model
 * for the current element on first use, limits drawing picks to hydrants and fire flow nodes, and
 * passes the element's nominal hydrant flow to the base compute.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;
using Steema.TeeChart;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	/// <summary>
	/// Summary description for HydrantFlowCurveSingleElementEditorFormModel.
	/// </summary>
	public partial class HydrantFlowCurveSingleElementEditorFormModel : GeneralCurveSingleElementEditorFormModelBase
	{
		#region Private Members
		/// <summary>
		/// Created on first access to SingleElementEditorModel, then disposed and cleared in
		/// Dispose.
		/// </summary>
		private HydrantFlowCurveSingleElementEditorModel m_editorModelHydrantFlowCurve = null;
		#endregion
		
		public HydrantFlowCurveSingleElementEditorFormModel(IApplicationModel aapplicationModel, GeneralCurveElementBase hydrantFlowCurve, IFeatureManager featureManager) : base("HydrantFlowCurveSingleElementEditorFormModel", aapplicationModel, hydrantFlowCurve, featureManager)
		{
		}

		public override void Dispose()
		{
			if(m_editorModelHydrantFlowCurve != null)
				m_editorModelHydrantFlowCurve.Dispose();

			m_editorModelHydrantFlowCurve = null;
			base.Dispose();
		}
		
		public override GeneralCurveSingleElementEditorModelBase SingleElementEditorModel 
		{
			get
			{
				// Created once, on first access, from HydrantFlowCurve, so the current element has
				// to be a HydrantFlowCurveElement for this to succeed.
				if(m_editorModelHydrantFlowCurve == null)
					m_editorModelHydrantFlowCurve = new HydrantFlowCurveSingleElementEditorModel(HydrantFlowCurve, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject);
				return m_editorModelHydrantFlowCurve;
			}
		}
		
		#region Public Properties

		public HydrantFlowCurveSingleElementEditorModel HydrantFlowCurveEditorModel 
		{
			// The cast matches the type that SingleElementEditorModel creates in this class.
			get{return (HydrantFlowCurveSingleElementEditorModel)SingleElementEditorModel;}
		}

		public HydrantFlowCurveElement HydrantFlowCurve 
		{
			// Throws InvalidCastException if the element passed to the constructor is not a
			// HydrantFlowCurveElement.
			get{return (HydrantFlowCurveElement)CurrentElement;}
		}
		public override string SelectInDrawingLabel
		{
			get{return TextManager.Current["HydrantFlowCurve_SelectInDrawingLabel", new string[]{}];}
		}
		#endregion Public Properties

		protected override int[] ElementTypeIds 
		{
			get
			{
				// A new array is built on each access; these are the same two types that
				// GetSelectedHydrantId in the docking model accepts.
				return new int[] {(int)DomainElementType.IdahoHydrantElementManager, (int)DomainElementType.IdahoFireFlowNodeManager};
			}
		}
		protected override double Flow 
		{
			get 
			{
				// The base Compute passes this value as the flow argument to the graph model.
				return HydrantFlowCurve.NominalHydrantFlow;
			}
		}

	}
}
