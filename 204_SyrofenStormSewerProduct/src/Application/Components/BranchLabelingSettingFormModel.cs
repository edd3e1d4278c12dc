/*
 * Form model for branch labeling settings that lets Cancel undo edits. Begin copies the six
 * numbering and formatting values of the editor model's BranchLabelingSetting into private fields.
 * Cancel writes those copies back before letting the base class cancel. The editor model is
 * created lazily around the element passed to the constructor, and it is disposed with the form
 * only if it was created.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Components;

namespace Syrofen.StormSewerProduct.Application.Components
{
    public class BranchLabelingSettingFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Element supplied by the caller; the editor model wraps it when first requested.
        /// </summary>
        private StormSewerProduct.Support.Network.BranchLabelingSetting m_currentElement;
        private BranchLabelingSettingEditorModel m_editorModelBranchLabelingSetting;

        /// <summary>
        /// Snapshot taken in Begin and restored in Cancel. Cancel relies on Begin having run first:
        /// otherwise these fields hold 0 and null, and Cancel would write those values into the
        /// setting.
        /// </summary>
        private int m_branchStartNumber;
        private int m_branchNumberIncrement;
        private int m_pipeStartNumber;
        private int m_pipeNumberIncrement;
        private string m_separatorString;
        private int m_numberOfDecimalPlaces;

       

        public BranchLabelingSettingFormModel(IApplicationModel applicationModel, Support.Network.BranchLabelingSetting branchLabellingSettingElement) : base("ToolsBranchLabeling", applicationModel)
        {
            m_currentElement = branchLabellingSettingElement;
        }

        public StormSewerProduct.Support.Network.BranchLabelingSetting CurrentElement
        {
            get
            {
                return m_currentElement; 
            }
        }
        /// <summary>
        /// Created on first read using the current project's NumericPresentationManager, so a
        /// project must be open at that point. Later reads return the cached instance.
        /// </summary>
        public BranchLabelingSettingEditorModel BranchLabelingSettingEditorModel
        {
            get
            {
                if (m_editorModelBranchLabelingSetting == null)
                {
                    m_editorModelBranchLabelingSetting = new BranchLabelingSettingEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement);
                }
                return m_editorModelBranchLabelingSetting;
            }
        }
        public override void Begin()
        {
           
            // Reading the editor model property here creates it if nothing has requested it yet,
            // so the snapshot always comes from the same instance that Cancel later restores into.
            m_branchStartNumber = BranchLabelingSettingEditorModel.BranchLabelingSetting.BranchStartNumber;
            m_branchNumberIncrement = BranchLabelingSettingEditorModel.BranchLabelingSetting.BranchNumberIncrement;
            m_pipeStartNumber = BranchLabelingSettingEditorModel.BranchLabelingSetting.PipeStartNumber;
            m_pipeNumberIncrement = BranchLabelingSettingEditorModel.BranchLabelingSetting.PipeNumberIncrement;
            m_separatorString = BranchLabelingSettingEditorModel.BranchLabelingSetting.SeparatorString;
            m_numberOfDecimalPlaces = BranchLabelingSettingEditorModel.BranchLabelingSetting.NumberOfDecimalPlaces;

            base.Begin();
        }
        public override void Cancel()
        {
            
            // The values are restored before base.Cancel runs, so the base class sees the setting
            // as it was when Begin took the snapshot.
            BranchLabelingSettingEditorModel.BranchLabelingSetting.BranchStartNumber = m_branchStartNumber;
            BranchLabelingSettingEditorModel.BranchLabelingSetting.BranchNumberIncrement = m_branchNumberIncrement;
            BranchLabelingSettingEditorModel.BranchLabelingSetting.PipeStartNumber = m_pipeStartNumber;
            BranchLabelingSettingEditorModel.BranchLabelingSetting.PipeNumberIncrement = m_pipeNumberIncrement;
            BranchLabelingSettingEditorModel.BranchLabelingSetting.SeparatorString = m_separatorString;
            BranchLabelingSettingEditorModel.BranchLabelingSetting.NumberOfDecimalPlaces= m_numberOfDecimalPlaces;

            base.Cancel();
        }

        public override void Dispose()
        {
            // Checks the field rather than the property, because reading the property would build
            // an editor model only to dispose it.
            if (m_editorModelBranchLabelingSetting != null)
            {
                m_editorModelBranchLabelingSetting.Dispose();
            }

            base.Dispose();
        }
    }
}
