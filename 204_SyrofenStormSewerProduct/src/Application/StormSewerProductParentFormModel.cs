/*
 * Adapts the storm sewer parent form to this product by casting the base class's
 * DomainApplicationModel and factory properties to product types for the application model and the
 * editor, editor form and report section factories. The overrides set the animation form's default
 * icon name, always allow computing, build a layout controller wired with product feature
 * managers, and name the numerical engine type.
 */
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewerProduct.Drawing;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Application;

namespace Syrofen.StormSewerProduct.Application
{
	public class StormSewerProductParentFormModel : StormSewerParentFormModelBase
	{
		#region Constructor

		public StormSewerProductParentFormModel(IApplicationModel aapplicationModel)
			: base("StormSewerProduct", aapplicationModel)
		{}

	    public void SetCOMUserInterface(IUserInterface aui)
	    {
            // Throws NullReferenceException if the domain application model is not a
            // StormSewerProductApplicationModel, because the cast then yields null.
            StormSewerProductApplicationModel.SetCOMUserInterface(aui);
	    }

		#endregion

		#region Properties
		
		public override SyrofenEditorModelFactory SyrofenEditorModelFactory
		{
			get
			{
				// Same cast risk as above, while a factory of another type gives null rather than
				// an exception.
				return (DomainApplicationModel as StormSewerProductApplicationModel).EditorModelFactory as SyrofenEditorModelFactory;
			}
		}

		public override GraphicalEditorFormModelFactory GraphicalEditorFormModelFactory
		{
			get
			{	
				return (DomainApplicationModel as StormSewerProductApplicationModel).EditorFormModelFactory as GraphicalEditorFormModelFactory;
			}
		}

		public StormSewerProductApplicationModel StormSewerProductApplicationModel
		{
			get { return DomainApplicationModel as StormSewerProductApplicationModel; }
		}

		public StormSewerProductEditorModelFactory StormSewerProductEditorModelFactory
		{
			// Null when the base factory is not the product subclass, and the next two properties
			// behave the same way.
			get { return SyrofenEditorModelFactory as StormSewerProductEditorModelFactory; }
		}

		public StormSewerProductEditorFormModelFactory StormSewerProductEditorFormModelFactory
		{
			get { return GraphicalEditorFormModelFactory as StormSewerProductEditorFormModelFactory; }
		}

		public StormSewerProductReportSectionFactory StormSewerProductReportSectionFactory
		{
			get { return StormSewerProductApplicationModel.ReportSectionFactory as StormSewerProductReportSectionFactory; }
		}
		
		#endregion

		#region Overrides

		protected override void InitializeApplication()
		{
			// For an application name "X", the default icon resource name becomes "XIcon".
			ProcessAnimationForm.DefaultIconResourceName = ApplicationDescription.Name + "Icon";
		}

	    protected override bool AllowCompute()
	    {
            // Unconditionally true, so computing is permitted whatever state the application is
            // in.
            return true;
	    }

		protected override LayoutControllerBase NewLayoutController()
		{
			StormSewerProductLayoutController controller = new StormSewerProductLayoutController(DomainApplicationModel, ParentFormUIModel);
			// Assigned before the next line so the batch manager wraps this same feature manager
			// instance.
			controller.FeatureManager = new StormSewerProductFeatureManager();
			controller.BatchFeatureManager = new StandAloneBatchFeatureManager(controller.FeatureManager);
			return controller;
		}

		protected override string NumericalEngineTypeName
		{
			get { return "IxsalioProductEngine"; }
		}
		#endregion
	}
}
