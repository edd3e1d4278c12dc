/*
 * Applies a list of TapAssignmentData entries to the taps' reference link field as one undoable
 * step. Do and Redo write each entry's NewLinkID, and Undo writes its OldLinkID, with one SetValue
 * per entry in list order. After a successful Do the action reports every affected tap and the
 * changed field through the event channel. The field is looked up once on first use and reused
 * across Do, Undo and Redo. The list passed in is kept by reference, not copied.
 */
#region using directives

using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.Water.Forms.Support.Tools
{
    /// <summary>
    /// Implements bulk assignment of tap pipe references with an undo action.
    /// </summary>
    public class UndoableBulkAssignTapToLinkAction : UndoableActionBase
    {
        /// <summary>
        /// Element type id passed both to the field lookup and to the modification notice, so both
        /// refer to the same element type.
        /// </summary>
        private const int ElementTypeScadaGeoTap = 26;

        // Members
        private IEditField				m_referencedLinkField;
        /// <summary>
        /// Expected to hold only TapAssignmentData entries; any other entry makes the casts in the
        /// loops throw InvalidCastException.
        /// </summary>
        private ArrayList				m_TapData;		
        private DomainElementEventChannel m_DomainElementEventChannel;
        private IDomainProject m_Project;

        /// <summary>Default constructor.</summary>
        public UndoableBulkAssignTapToLinkAction(ArrayList tapData, 
                                                 DomainElementEventChannel domainElementEventChannel,
                                                 IDomainProject project)
        {
            m_TapData = tapData;
            m_DomainElementEventChannel = domainElementEventChannel;
            m_Project = project;
        }

        /// <summary>
        /// Gets the undo/redo label for this action.
        /// </summary>
        public override string Label
        {
            get { return TextManager.Current["undoableBulkAssignTapsToLinksLabel"]; } // undo label for action to reassign taps to new links
        }

        protected override void DoActionBasic()
        {
            DoActionImpl();
        }

        protected override void UndoActionBasic()
        {
            UndoActionImpl();
        }

        protected override void RedoActionBasic()
        {
            DoActionImpl();
        }

        protected override void DoSucceeded()
        {
            DoSucceededImpl();
        }

        private void DoActionImpl()
        {
            // Fewer than 100 entries are written without any UI, while 100 or more show a progress
            // form. For example, 99 entries take this branch and 100 take the other.
            if (m_TapData.Count < 100)
            {
                for (int ii = 0; ii < m_TapData.Count; ++ii)
                {
                    TapAssignmentData assignmentData = (TapAssignmentData)m_TapData[ii];
                    ReferencedLinkField.SetValue(assignmentData.ElementID, assignmentData.NewLinkID);
                }
            }
            else // Long operation, show progress indicator
            {
                // Cancel is turned off and the loop never checks for an abort, so every entry is
                // written before the form closes.
                ProgressIndicatorForm progress = new ProgressIndicatorForm(true);
                progress.CanCancel = false;
                progress.AddTask(TextManager.Current["redoBulkAssignTapsToLinksLabel"]);
                progress.IncrementTask();
                progress.BeginTask(m_TapData.Count);

                for (int ii = 0; ii < m_TapData.Count; ++ii)
                {
                    TapAssignmentData assignmentData = (TapAssignmentData)m_TapData[ii];
                    ReferencedLinkField.SetValue(assignmentData.ElementID, assignmentData.NewLinkID);
                    progress.IncrementStep();
                    System.Windows.Forms.Application.DoEvents(); // So screen updates
                }

                progress.Done();
                progress.Close();
                System.Windows.Forms.Application.DoEvents(); // So screen updates
            }
        }

        /// <summary>
        /// Mirror of DoActionImpl with the same 100-entry threshold, writing each OldLinkID back in
        /// the same forward order.
        /// </summary>
        private void UndoActionImpl()
        {
            if (m_TapData.Count < 100)
            {
                for (int ii = 0; ii < m_TapData.Count; ++ii)
                {
                    TapAssignmentData assignmentData = (TapAssignmentData)m_TapData[ii];
                    // OldLinkID may be null for an entry, and it is passed to SetValue as it is.
                    ReferencedLinkField.SetValue(assignmentData.ElementID, assignmentData.OldLinkID);
                }
            }
            else // Long operation, show progress indicator
            {
                ProgressIndicatorForm progress = new ProgressIndicatorForm(true);
                progress.CanCancel = false;
                progress.AddTask(TextManager.Current["undoBulkAssignTapsToLinks"]);
                progress.IncrementTask();
                progress.BeginTask(m_TapData.Count);
                for (int ii = 0; ii < m_TapData.Count; ++ii)
                {
                    TapAssignmentData assignmentData = (TapAssignmentData)m_TapData[ii];
                    ReferencedLinkField.SetValue(assignmentData.ElementID, assignmentData.OldLinkID);
                    progress.IncrementStep();
                    System.Windows.Forms.Application.DoEvents(); // So screen updates
                }

                progress.Done();
                progress.Close();
                System.Windows.Forms.Application.DoEvents(); // So screen updates
            }
        }

        /// <summary>
        /// Runs after a successful Do. It builds a one-item list holding the field id and a list of
        /// tap ids taken from m_TapData, then notifies listeners that those taps changed in that
        /// field.
        /// </summary>
        private void DoSucceededImpl()
        {
            HmIDCollection idCollection = new HmIDCollection(1);
            idCollection.Add(this.ReferencedLinkField.Id);
            
            // Notify of model modifications
            HmIDCollection modifiedTaps = new HmIDCollection(this.m_TapData.Count);
            for (int ii = 0; ii < m_TapData.Count; ++ii)
            {
                modifiedTaps.Add(((TapAssignmentData)m_TapData[ii]).ElementID);
            }

            this.m_DomainElementEventChannel.NotifyElementsModified(
                ElementTypeScadaGeoTap, modifiedTaps, idCollection, this.m_Project);
        }

        /// <summary>
        /// Resolved on first use from the project's field manager and cached. The lookup uses the
        /// same element type as the notice sent in DoSucceededImpl.
        /// </summary>
        private IEditField ReferencedLinkField
        {
            get
            {
                if (m_referencedLinkField == null)
                    m_referencedLinkField = (IEditField)this.m_Project.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, ElementTypeScadaGeoTap);
                    
                return m_referencedLinkField; 
            }
        } 
    }
}
