/*
 * Owns a lazily created control-action editor model and forwards project events, selection, commit
 * and disposal to it. It also reads typed values out of the editor's named binding fields. The
 * editor model is built through the water editor-model factory the first time
 * ControlActionEditorModel is read. Dispose clears it, and the next read builds a fresh one. Every
 * data getter returns a fixed default when no open project is assigned. Dispose and Ok test the
 * field instead of the property, so they never create an editor model just to release or commit
 * it.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class ControlActionListViewControlModel : ControlUserControlModelBase
    {
        /// <summary>
        /// This stays null until the property getter creates it and goes back to null in Dispose.
        /// IsDisposed reports exactly that null state.
        /// </summary>
        private ControlActionEditorModel m_listViewControlActions = null;

        public ControlActionListViewControlModel(string name, IApplicationModel aapplicationModel, IProject assignedProject)  :
                 base(name, aapplicationModel, assignedProject) { }



        /// <summary>
        /// Delegates to the editor model and returns its result. This creates the editor model
        /// first if needed.
        /// </summary>
        public int SelectElementId(int id)
        {
            return ControlActionEditorModel.SelectElementId(id);
        }

        #region Life and Death

        /// <summary>
        /// Each project event goes through the lazy property, so an event arriving after Dispose
        /// builds a new editor model.
        /// </summary>
        public void HandleProjectOpened(ProjectEventArgs apea)
        {
            ControlActionEditorModel.HandleProjectOpened(apea);
        }
        public void HandleProjectChanged(ProjectEventArgs apea)
        {
            ControlActionEditorModel.HandleProjectChanged(apea);
        }
        public void HandleProjectClosed(ProjectEventArgs apea)
        {
            ControlActionEditorModel.HandleProjectClosed(apea);
        }

        /// <summary>
        /// Nulls the field before base.Dispose, so IsDisposed is already true while the base class
        /// tears down.
        /// </summary>
        public override void Dispose()
        {
            if (m_listViewControlActions != null)
                ControlActionEditorModel.Dispose();
            m_listViewControlActions = null;

            base.Dispose();
        }

        /// <summary>
        /// Commits pending editor changes only when an editor model exists, then lets the base
        /// finish the Ok handling.
        /// </summary>
        public override void Ok()
        {
            if (m_listViewControlActions != null)
                ControlActionEditorModel.Commit();

            base.Ok();
        }

        #endregion

        #region Data

        /// <summary>
        /// Returns the domain type id of the element stored in the SimpleActionType_Element field.
        /// It returns 0 when there is no open project, when the value is null or DBNull, when the
        /// id is not positive, when the type id is not positive, or when that type's manager does
        /// not contain the element. For example, a value of 42 with type id 9 returns 9 only if
        /// manager 9 reports element 42 as existing.
        /// </summary>
        public int GetElementType()
        {
            if (!IsProjectAvailable())
                return 0;

            IBindingFieldDefinition elementBfd = ControlActionEditorModel.BindingFieldDefinitionNamed("SimpleActionType_Element");

            if((elementBfd.Value == null) || (elementBfd.Value == DBNull.Value))
                return 0;
            
            // The stored value must be a boxed int here, because the unboxing cast accepts no
            // other type.
            int elementId = (int)elementBfd.Value;
            if (elementId > 0)
            {
                int TypeId = DomainDataSet.DomainElementTypeID(elementId);
                if (TypeId > 0 && DomainDataSet.DomainElementManager(TypeId).Exists(elementId) )
                    return DomainDataSet.DomainElementTypeID((int)elementBfd.Value);
            }

            return 0;
        }
        /// <summary>
        /// Unlike the parameterless overload, this returns the type id without checking that the
        /// element exists.
        /// </summary>
        public int GetElementType(int aintElementId)
        {
            if (!IsProjectAvailable())
                return 0;

            return DomainDataSet.DomainElementTypeID(aintElementId);
        }
        /// <summary>
        /// Falls back to SimpleActionType when there is no open project, when no element is
        /// selected (ElementId 0), when the ControlActionType value is null, or when the editor has
        /// no current row or no rows. Only then is the field value cast to the enum.
        /// </summary>
        public ControlActionTypeEnum GetActionType()
        {
            if (!IsProjectAvailable())
                return ControlActionTypeEnum.SimpleActionType; //default

            if (ControlActionEditorModel.ElementId == 0)
                return ControlActionTypeEnum.SimpleActionType;

            IBindingFieldDefinition actTypebfd = ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionType");

            if (actTypebfd.Value == null)
                return ControlActionTypeEnum.SimpleActionType;
            
            if (ControlActionEditorModel.Position == -1 || ControlActionEditorModel.Count < 1)
                return ControlActionTypeEnum.SimpleActionType;

            return (ControlActionTypeEnum)actTypebfd.Value;
        }
        /// <summary>
        /// The no-project default is unidPumpAttributeNone. Otherwise the PumpAttribute field value
        /// is cast straight to the enum, with no null check.
        /// </summary>
        public PumpAttributeEnum GetPumpAttribute()
        {
            if (!IsProjectAvailable())
                return PumpAttributeEnum.unidPumpAttributeNone;

            IBindingFieldDefinition pumpAttbfd = ControlActionEditorModel.BindingFieldDefinitionNamed("PumpAttribute");
            return (PumpAttributeEnum)pumpAttbfd.Value;
        }

        /// <summary>
        /// This follows the same pattern as GetPumpAttribute, with unidFlowPercentSetting as the
        /// default when there is no project.
        /// </summary>
        public FCVAttributeEnum GetFCVAttribute()
        {
            if (!IsProjectAvailable())
                return FCVAttributeEnum.unidFlowPercentSetting;

            IBindingFieldDefinition fcvAttbfd = ControlActionEditorModel.BindingFieldDefinitionNamed("FCVAttribute");
            return (FCVAttributeEnum)fcvAttbfd.Value;
        }

        /// <summary>
        /// This follows the same pattern, reading TCVAttribute, with unidTCVAttributeNone as the
        /// no-project default.
        /// </summary>
        public TCVAttributeEnum GetTCVAttribute()
        {
            if (!IsProjectAvailable())
                return TCVAttributeEnum.unidTCVAttributeNone;

            IBindingFieldDefinition tcvAttbfd = ControlActionEditorModel.BindingFieldDefinitionNamed("TCVAttribute");
            return (TCVAttributeEnum)tcvAttbfd.Value;
        }
        /// <summary>
        /// This reads PRVAttribute and returns ActionPressureValveSettingPressure when no project
        /// is open.
        /// </summary>
        public PRVAttributeEnum GetPressureValveAttribute()
        {
            if (!IsProjectAvailable())
                return PRVAttributeEnum.ActionPressureValveSettingPressure;

            IBindingFieldDefinition prvAttbfd = ControlActionEditorModel.BindingFieldDefinitionNamed("PRVAttribute");
            return (PRVAttributeEnum)prvAttbfd.Value;
        }
       
        #endregion

        #region Properties

        /// <summary>
        /// Lazy creation means every member that reads this property can instantiate the editor
        /// model, Dispose and Ok excepted.
        /// </summary>
        public ControlActionEditorModel ControlActionEditorModel
        {
            get
            {
                if (m_listViewControlActions == null)
                    m_listViewControlActions = NewControlActionListViewEditorModel();
                return m_listViewControlActions;
            }
        }

        public bool IsDisposed
        {
            get
            {
                return m_listViewControlActions == null;
            }
        }

        #endregion

        #region Overrides and Virtuals

        /// <summary>
        /// Binds the action toolbar to the ControlSetsFilter, ActionTypeFilter and
        /// ActionElementFilter fields and leaves two slots null. Reading these fields creates the
        /// editor model if it does not exist yet.
        /// </summary>
        protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
        {
            return new ControlFilterToolbarControlModel(DomainApplicationModel, Syrofen.Water.Forms.Support.Components.LogicalControls.ControlToolbarType.Actions,
                    ControlActionEditorModel.BindingFieldDefinitionNamed("ControlSetsFilter"), ControlActionEditorModel.BindingFieldDefinitionNamed("ActionTypeFilter")
                ,    null, null, this.ControlActionEditorModel.BindingFieldDefinitionNamed("ActionElementFilter"));
        }

        #endregion


        /// <summary>
        /// Virtual so that subclasses can supply a different editor model. The application model
        /// and its factory must be the domain and water types, or the casts throw. The project is
        /// passed as null if it is not an IDomainProject.
        /// </summary>
        protected virtual ControlActionEditorModel NewControlActionListViewEditorModel()
        {
            return (ControlActionEditorModel)((WaterEditorModelFactory)((DomainApplicationModel)ApplicationModel).EditorModelFactory).NewControlActionListViewEditorModel(
                Name, AssignedProject as IDomainProject);
        }

        /// <summary>
        /// A project counts as available only when one is assigned and it is open.
        /// </summary>
        private bool IsProjectAvailable()
        {
            return AssignedProject != null && AssignedProject != null && AssignedProject.IsOpen;
        }
    }
}
