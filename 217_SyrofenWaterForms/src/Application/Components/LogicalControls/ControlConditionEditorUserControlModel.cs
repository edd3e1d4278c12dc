/*
 * Lets a condition editor reach the condition list's editor model and decide which kind of
 * condition the current element is. The list-view model and project are supplied by the caller and
 * only held here. GetConditionType reads the ConditionType attribute directly for the current
 * element id. It falls back to the simple condition type whenever there is no usable current
 * element.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class ControlConditionEditorUserControlModel : SyrofenUserControlModel
    {
        private ControlConditionListViewControlModel m_conditionUserControlModel = null;
        private IDomainProject m_associatedProject = null;

        public ControlConditionEditorUserControlModel(IApplicationModel aapplicationModel, 
                                                      ControlConditionListViewControlModel controlConditionListViewControlModel,
                                                      IDomainProject associatedProject)
            : base("ControlConditionEditorUserControlModel", aapplicationModel)
        {
            m_associatedProject = associatedProject;
            m_conditionUserControlModel = controlConditionListViewControlModel;
        }



        #region Data

        /// <summary>
        /// Returns SimpleConditionType when the editor has no current row, has no rows, has a
        /// current ElementId of zero or less, or when position is -1. The position argument is used
        /// only for that -1 check.
        /// </summary>
        public ConditionTypeEnum GetConditionType(int position)
        {
            if (ControlConditionEditorModel.Position == -1)
                return ConditionTypeEnum.SimpleConditionType;

            if (ControlConditionEditorModel.Position != -1 && ControlConditionEditorModel.Count == 0)
                return ConditionTypeEnum.SimpleConditionType;

            if (ControlConditionEditorModel.ElementId == 0)
                return ConditionTypeEnum.SimpleConditionType;

            if (ControlConditionEditorModel.ElementId < 0)
                return ConditionTypeEnum.SimpleConditionType;

            if (position == -1)
                return ConditionTypeEnum.SimpleConditionType;

            // The field must implement IPositioningFieldDefinition and also be a
            // DomainFieldDefinition, or the casts throw. Its attribute is read for ElementId
            // directly rather than through the bound value.
            IPositioningFieldDefinition condTypebfd = (IPositioningFieldDefinition)this.ControlConditionEditorModel
                .BindingFieldDefinitionNamed("ConditionType");

            object castedAttVal = ((DomainFieldDefinition)condTypebfd).GetAttribute().GetValue(ControlConditionEditorModel.ElementId);

            object objVal = castedAttVal;
            // A boxed int can be unboxed to the enum, so both forms are cast. Any other value,
            // null included, is treated as IdahoControlTimeCondition.
            if (objVal is ConditionTypeEnum || objVal is int) return (ConditionTypeEnum)objVal;
            else return ConditionTypeEnum.IdahoControlTimeCondition;
        }


        #endregion

        #region Properties

        public ControlConditionListViewControlModel ControlConditionListViewControlModel
        {
            get
            {
                return m_conditionUserControlModel;
            }
        }

        public ControlConditionEditorModel ControlConditionEditorModel
        {
            get
            {
                return ControlConditionListViewControlModel.ControlConditionEditorModel;
            }
        }

        public bool IsOpen
        {
            get
            {
                return AssociatedProject != null && AssociatedProject.IsOpen;
            }
        }

        private IDomainProject AssociatedProject
        {
            get
            {
                return m_associatedProject;
            }
        }

        #endregion
    }
}
