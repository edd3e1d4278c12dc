using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	/// <summary>
	/// Handles the interaction between control condition list user controls and the application and workspace models.
	/// </summary>
	public class LogicalControlConditionListViewControlModel : ControlConditionListViewControlModel
	{
		#region Constructors    

		/// <summary>
		/// Initializes a new instance of the <see cref="LogicalControlConditionListViewControlModel"/> class.
		/// </summary>
		/// <param name="aapplicationModel">The application model to use in the <see cref="ControlConditionListViewControlModel"/>.</param>
		/// <param name="assignedProject">The assigned project to use in the <see cref="ControlConditionListViewControlModel"/>.</param>
		public LogicalControlConditionListViewControlModel(IApplicationModel aapplicationModel, IProject assignedProject)
			: base(aapplicationModel, assignedProject)
		{
		}     

		#endregion //Constructors

		#region Properties

		#endregion //Properties

		#region Methods   
				
		/// <summary>
		/// Returns a new instance of <see cref="ControlConditionEditorModel"/> for 
		/// working with an object when creating a new one.
		/// </summary>
		/// <returns>ControlConditionEditorModel</returns>
		protected override ControlConditionEditorModel NewControlConditionListViewEditorModel()
		{			
			// The two direct casts throw InvalidCastException unless the application model is a
			// DomainApplicationModel whose factory is a WaterEditorModelFactory. The project is
			// converted with "as", so a project that is not an IDomainProject reaches the factory
			// as null instead of throwing here.
			return (ControlConditionEditorModel)((WaterEditorModelFactory)((DomainApplicationModel)ApplicationModel).EditorModelFactory).NewControlConditionEditorModel( AssignedProject as IDomainProject);
		}
		#endregion //Methods
	}
}
