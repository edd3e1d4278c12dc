/*
 * Renames one element as an undoable action. The constructor stores the element's label at that
 * moment and the new label. Doing and redoing set the new label through the manager's element,
 * undoing sets the old one back, and success reports the element's Label attribute as modified.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;

using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
    using Framework.Support;
    using Framework.Application;

    public class UndoableDomainElementModifyLabelAction: UndoableDomainElementActionBase
    {
        /// <summary>
        /// Sent as the element type in the modification notice.
        /// </summary>
        private int m_elementTypeID;
        protected IModelingElementManager m_manager;
        protected int m_elementid;
        private string m_labelAfter;
        private string m_labelBefore;
        //NOTE: if generalizing, we need to allow for serialization and deserialization of the values
        // for this field definition!

        public UndoableDomainElementModifyLabelAction(int elementTypeID, IModelingElementManager manager,
                                                                                                            int elementid, string newlabel,
                                                                                                            DomainElementEventChannel eventchannel,
                                                                                                            IDomainProject project):
                                                                                                            base(eventchannel, project)
        {
            m_elementTypeID = elementTypeID;
            m_manager = manager;
            m_elementid = elementid;
            // The old label is read at construction, so it must be taken before anything renames
            // the element, or undo would restore the wrong text.
            m_labelBefore = m_manager.Element(elementid).Label;
            m_labelAfter = newlabel;
        }

        public override string Label
        {
            get
            {
                string typename = string.Empty;

                if (m_manager as IDomainElementManager != null)
                    typename = ((IDomainElementManager) m_manager).DomainElementType().Label + " ";

                // Uses the label at the time of the call, so after the rename it shows the new
                // name.
                return TextManager.Current["renameElementAction",
                                           (typename + m_elementid) + ":" + m_manager.Element(m_elementid).Label];
            }
        }

        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Set label of " + m_elementid.ToString());
            SetLabel(m_labelAfter);
        }

        protected override void DoSucceeded()
        {
            HmIDCollection ids = new HmIDCollection(new int[] {m_elementid});
            
            // The attribute id comes from the manager's field named "Label", so the manager must
            // provide a field with that name.
            HmIDCollection labelattribute = new HmIDCollection(new int[] {m_manager.ModelingElementField("Label").Id});
            DomainElementEventChannel.NotifyElementsModified(m_elementTypeID, ids, labelattribute, this.Project);
            // The notice goes out before the base class handles success.
            base.DoSucceeded();
        }

        protected override void RedoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redo label change to " + m_elementid.ToString());
            this.SetLabel(this.m_labelAfter);
        }

        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undo label change to " + m_elementid.ToString());
            this.SetLabel(this.m_labelBefore);
        }

        private void SetLabel(string label)
        {
            // Assigns the label straight to the element from the manager, not through an
            // editor-model field definition.
            m_manager.Element(m_elementid).Label = label;
        }
    }
}
