/*
 * A condition list-view model for the find dialog. It takes its editor model from the factory's
 * find variant. When editing from a composite, it sets ConditionTypeFilter to simple conditions
 * and passes the parent id to the editor model's Filter. The filter toolbar then leaves out the
 * condition-type filter, so only the set and element filters appear in that mode.
 */
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;


namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class FindControlConditionListViewControlModel : ControlConditionListViewControlModel
    {
        public FindControlConditionListViewControlModel(IApplicationModel aapplicationModel, IProject assignedProject, 
            int parentID, bool editingFromComposite)
            : base(aapplicationModel, assignedProject) 
        {
            // Stored so that the toolbar override can choose its layout.
            EditingFromComposite = editingFromComposite;

            if (EditingFromComposite)
            {
                // The filter field holds the enum's int value, so the enum is cast to int before
                // assignment.
                ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionTypeFilter").Value = (int)ConditionTypeEnum.SimpleConditionType;

                // The collection holds the parent id when parentID is greater than -1 and is empty
                // otherwise. Either way it is handed to Filter.
                HmIDCollection condIDs = new HmIDCollection();
                if (parentID > -1)
                    condIDs.Add(parentID);
                ControlConditionEditorModel.Filter(condIDs);
            }

        }

        /// <summary>
        /// Replaces the base editor model with the factory's find variant. The application model
        /// and its factory must be the domain and water types, or the casts throw.
        /// </summary>
        protected override ControlConditionEditorModel NewControlConditionListViewEditorModel()
        {
            return (ControlConditionEditorModel)((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewFindControlConditionListViewEditorModel(AssignedProject as IDomainProject);
        }
        /// <summary>
        /// Both layouts bind ControlSetsFilter and ConditionElementFilter. Only the non-composite
        /// layout also binds ConditionTypeFilter, so the simple-type filter set in the constructor
        /// has no toolbar control.
        /// </summary>
        protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
        {
            if (EditingFromComposite)
                return new ControlFilterToolbarControlModel(DomainApplicationModel, Syrofen.Water.Forms.Support.Components.LogicalControls.ControlToolbarType.Conditions,
                    ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlSetsFilter"), null,
                    null, ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionElementFilter"), null);
            else
                return new ControlFilterToolbarControlModel(DomainApplicationModel, Syrofen.Water.Forms.Support.Components.LogicalControls.ControlToolbarType.Conditions,
                    ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlSetsFilter"), ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionTypeFilter"),
                    null, ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionElementFilter"), null);
        }

        bool EditingFromComposite { get; set;}
    }
}
