/*
 * Records one edit to an annotation definition as an undoable action built from two state
 * snapshots. The before snapshot is supplied by the caller, and the after snapshot is taken from
 * the definition when the action is constructed. Undo and redo restore one snapshot into the
 * definition and then reapply it to the symbology control model.
 */
using Syrofen.Mapping.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class UndoableAnnotationEditAction : UndoableActionBase
    {
        readonly ElementSymbologyAnnotationDefinition m_annotationDefinition;
        readonly ElementSymbologyUserControlModel m_UserControlModel;
        readonly ElementSymbologyAnnotationDefinitionEditMemento m_beforeMemento;
        readonly ElementSymbologyAnnotationDefinitionEditMemento m_afterMemento;

        public UndoableAnnotationEditAction(ElementSymbologyAnnotationDefinition annotationDefinition, ElementSymbologyUserControlModel userControlModel, ElementSymbologyAnnotationDefinitionEditMemento beforeMemento)
        {
            m_annotationDefinition = annotationDefinition;
            m_UserControlModel = userControlModel;
            m_beforeMemento = beforeMemento;
            // The after snapshot reads the definition's current state, so the action must be
            // constructed once the edit has already been applied.
            m_afterMemento = new ElementSymbologyAnnotationDefinitionEditMemento();
            annotationDefinition.InitializeEditMemento(m_afterMemento);
        }

        #region Overrides

        public override string Label
        {
            get { return TextManager.Current["UndoAnnotationEdit", m_annotationDefinition.Label]; }
        }

        protected override void DoActionBasic()
        {
            bool shouldCallRefreshAnnotation = true;
            // When the free-form setting differs between the snapshots, the annotation is removed
            // and added again instead of refreshed; if the platform flag is false, neither call is
            // made.
            if (m_beforeMemento.IsFreeFormAnnotation != m_afterMemento.IsFreeFormAnnotation)
            {
                if (m_UserControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo)
                {
                    m_UserControlModel.RemoveAnnotation(m_annotationDefinition);
                }
                if (m_UserControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo)
                {
                    m_UserControlModel.AddAnnotation(m_annotationDefinition);
                }
                shouldCallRefreshAnnotation = false;
            }

            if (shouldCallRefreshAnnotation)
            {
                m_UserControlModel.RefreshAnnotation(m_annotationDefinition);
            }

            // Tree nodes are refreshed on every path, whichever branch ran above.
            m_UserControlModel.RefreshTreeNodes();
        }

        protected override void UndoActionBasic()
        {
            // The definition is restored first so that DoActionBasic compares snapshots and
            // refreshes the view against the restored state.
            m_annotationDefinition.InitializeFromEditMemento(m_beforeMemento);
            DoActionBasic();
        }

        protected override void RedoActionBasic()
        {
            m_annotationDefinition.InitializeFromEditMemento(m_afterMemento);
            DoActionBasic();
        }

        #endregion
    }
}
