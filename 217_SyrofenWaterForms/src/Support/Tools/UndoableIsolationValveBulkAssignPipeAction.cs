#region using directives

using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Water.Forms.Support.Tools
{
    /// <summary>
    /// Implements bulk assignment of isolation valve pipe references through undo.
    /// </summary>
    /// <remarks>An optimization of field query actions could be made by making a single
    /// forms call to update link id values for the field rather than 1 call per item to SetValue
    /// or by making an action that stores backup field data in a nodes summary field.  However, 
    /// because the current set is cache backed, every query is already in memory.  Another consideration
    /// is that query and set times are dwarfed when compared with isolation valve processing time as
    /// isolation valve processing takes up to 1 second per item (15 minutes for 1000 items).</remarks>
    public class UndoableIsolationValveBulkAssignPipeAction : UndoableActionBase
	{
        private const int ElementTypeWaterGeoIsolationValve = 71;

        private IEditField				    m_referencedPipeField;
        private ArrayList				    m_IsolationValveData;
        private DomainElementEventChannel   m_DomainElementEventChannel;
        private IDomainProject              m_Project;

        /// <summary>Default constructor.</summary>
		public UndoableIsolationValveBulkAssignPipeAction(ArrayList isoValveData, DomainElementEventChannel domainElementEventChannel, IDomainProject project)
		{
			m_IsolationValveData = isoValveData;
            m_DomainElementEventChannel = domainElementEventChannel;
            m_Project = project;
		}

		/// <summary>
		/// Gets the undo/redo label for this action.
		/// </summary>
		public override string Label
		{
			get { return TextManager.Current["ist.UndoableIsolationValveBulkAssignPipeLabel"]; }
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

        private DomainElementEventChannel DomainElementEventChannel
        {
            get { return m_DomainElementEventChannel; }
        }
        
        private IDomainProject Project
        {
            get { return m_Project; }
        }

        private ArrayList IsoValveData
        {
            get { return m_IsolationValveData; }
        }
        
        private IEditField ReferencedPipeField
        {
            get
            {
                if (m_referencedPipeField == null)
                    m_referencedPipeField = (IEditField)this.Project.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, ElementTypeWaterGeoIsolationValve);
                    
                return m_referencedPipeField; 
            }
        }
        
        private void DoActionImpl()
        {
            // Fewer than 100 valves are written with no dialog; 100 or more go through the
            // progress form version.
            if (IsoValveData.Count < 100)
            {
                for (int ii = 0; ii < IsoValveData.Count; ++ii)
                {
                    IsoValveAssignmentData isoValveAssignmentData = (IsoValveAssignmentData)IsoValveData[ii];
                    ReferencedPipeField.SetValue(isoValveAssignmentData.ElementID, isoValveAssignmentData.NewPipeID);
                }
            }
            else // Long operation, show progress indicator
            {
                DoActionImplWithProgress();
            }
        }

        private void DoActionImplWithProgress()
        {
            ProgressIndicatorForm progress = new ProgressIndicatorForm(true);
            // Cancel is disabled so a redo can't stop halfway and leave the model out of step with
            // the undo stack.
            progress.CanCancel = false;
            progress.AddTask(TextManager.Current["ia.redobulkassignpipereferences"]);
            progress.IncrementTask();
            progress.BeginTask(this.IsoValveData.Count);

            for (int ii = 0; ii < IsoValveData.Count; ++ii)
            {
                IsoValveAssignmentData isoValveAssignmentData = (IsoValveAssignmentData)IsoValveData[ii];
                ReferencedPipeField.SetValue(isoValveAssignmentData.ElementID, isoValveAssignmentData.NewPipeID);
                progress.IncrementStep();
                // Each write is followed by DoEvents so the progress form repaints during a long
                // loop.
                System.Windows.Forms.Application.DoEvents(); // So screen updates
            }
                
            progress.Done();
            progress.Close();
            System.Windows.Forms.Application.DoEvents(); // So screen updates
        }
        
        private void UndoActionImpl()
        {
            if (IsoValveData.Count < 100)
            {
                for (int ii = 0; ii < IsoValveData.Count; ++ii)
                {
                    IsoValveAssignmentData isoValveAssignmentData = (IsoValveAssignmentData)IsoValveData[ii];
                    // OldPipeID may be null, which puts an unassigned valve back into its
                    // unassigned state.
                    ReferencedPipeField.SetValue(isoValveAssignmentData.ElementID, isoValveAssignmentData.OldPipeID);
                }
            }
            else // Long operation, show progress indicator
            {
                UndoActionImplWithProgress();
            }            
        }

        private void UndoActionImplWithProgress()
        {
            ProgressIndicatorForm progress = new ProgressIndicatorForm(true);
            progress.CanCancel = false;
            progress.AddTask(TextManager.Current["ia.undobulkassignpipereferences"]);
            progress.IncrementTask();
            progress.BeginTask(this.IsoValveData.Count);

            for (int ii = 0; ii < IsoValveData.Count; ++ii)
            {
                IsoValveAssignmentData isoValveAssignmentData = (IsoValveAssignmentData)IsoValveData[ii];
                ReferencedPipeField.SetValue(isoValveAssignmentData.ElementID, isoValveAssignmentData.OldPipeID);
                progress.IncrementStep();
                System.Windows.Forms.Application.DoEvents(); // So screen updates
            }
                
            progress.Done();
            progress.Close();
            System.Windows.Forms.Application.DoEvents(); // So screen updates
        }

        /// <summary>
        /// One notification lists every valve in the action together with the single field changed,
        /// whether or not its value actually differed.
        /// </summary>
        private void DoSucceededImpl()
        {
            HmIDCollection idCollection = new HmIDCollection(1);
            idCollection.Add(this.ReferencedPipeField.Id);
            
            // Notify of model modifications
            HmIDCollection modifiedIsolationValves = new HmIDCollection(this.IsoValveData.Count);
            for (int ii = 0; ii < IsoValveData.Count; ++ii)
            {
                modifiedIsolationValves.Add(((IsoValveAssignmentData)IsoValveData[ii]).ElementID);
            }

            DomainElementEventChannel.NotifyElementsModified(
                ElementTypeWaterGeoIsolationValve, modifiedIsolationValves, idCollection, this.Project);
        }
	}
}
