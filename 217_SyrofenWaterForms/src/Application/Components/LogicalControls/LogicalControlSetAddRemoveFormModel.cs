/*
 * Runs an add/remove dialog that moves logical controls between two lists. The source list is
 * built from a lazily loaded element manager for the assigned project, and the destination list is
 * the collection field's own value. Begin turns on list-view mode and tells the manager which
 * controls the destination already holds; End turns the mode off. Each move copies rows into one
 * list before removing them from the other. Ok writes the destination back and commits the editor
 * model under a temporary edit status, while Cancel rolls the editor model back.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class LogicalControlSetAddRemoveFormModel : AddRemoveEditorFormModel
    {
        private int m_intID = -1;
        private IDomainElementEditorModel m_editorModel = null;
        private CollectionDomainFieldDefinition m_cfd = null;
        private IProject m_assignedProject = null;
        private LogicalControlSetElementManager m_managerLogicalControlSet = null;

        public LogicalControlSetAddRemoveFormModel(int id, IDomainElementEditorModel editorModel, CollectionDomainFieldDefinition cfd, IProject assignedProject)
            :base(false, null)
        {
            m_intID = id;
            m_editorModel = editorModel;
            m_cfd = cfd;
            m_assignedProject = assignedProject;
        }
        #region FormModelBase Members

        public override void Begin()
        {
            // The static flag is raised before base.Begin and lowered in End, so it stays on for
            // as long as the dialog is open.
            LogicalControlCollectionListViewEditorModel.IsListView = true;
            base.Begin();
            // Exclude reads the destination rows and the source manager, so it runs after
            // base.Begin.
            Exclude();
        }
        public override void Ok()
        {
            // The order matters. The field takes the edited list first, and the edit status marks
            // the change as made by the UI while Commit runs. The status is then cleared before
            // base.Ok.
            CollectionDomainFieldDefinition.Value = Destination;
            ((LogicalControlSetCollectionFieldDefinition)CollectionDomainFieldDefinition).SetEditStatus(EditStatus.FieldValueChangedBySyrofenUi);
            this.EditorModel.Commit();
            ((LogicalControlSetCollectionFieldDefinition)CollectionDomainFieldDefinition).ResetEditStatus();
            base.Ok();
        }
        public override void Cancel()
        {
            // base.Cancel runs before the editor model discards its pending edits.
            base.Cancel();
            this.EditorModel.CancelEdit();
        }
        public override void End()
        {
            LogicalControlCollectionListViewEditorModel.IsListView = false;
            base.End();
        }
        public override void Dispose()
        {
            // Once the manager reference is dropped, a later SourceManager access builds and loads
            // a new manager.
            DisposeSource();
            DisposeDestination();
            m_managerLogicalControlSet = null;

            base.Dispose();
        }
        #endregion
        #region AddRemoveEditorFormModel Members

        public override void AddToSource(int index)
        {
            // The row is copied while index still points at it in Destination; removing it first
            // would shift the rows and copy the wrong one.
            Source.Add(Destination, index);
            Destination.Remove(index);
        }
        public override void AddRangeToSource(int[] indices)
        {
            // Follows the same order as the single move: copy all listed rows, then remove them
            // from Destination.
            Source.AddRange(Destination, indices);
            Destination.RemoveRange(indices);
        }
        public override void AddToDestination(int index)
        {
            Destination.Add(Source, index);
            Source.Remove(index);
        }
        public override void AddRangeToDestination(int[] indices)
        {
            Destination.AddRange(Source, indices);
            Source.RemoveRange(indices);
        }
        public override string Label
        {
            get
            {
                return Syrofen.Support.Support.TextManager.Current["LogicalControlSetElementManagerEditorForm", 
                        new string[] { ((IReportEditorModelEx)EditorModel).ElementLabel }];
            }
        }
        public override string HelpId
        {
            get
            {
                return "31231";
            }
        }
        #endregion

        protected override IAddRemoveListViewEditorModel NewSourceAddRemoveList()
        {
            // The `as` cast passes null to the factory if the assigned project is not an
            // IDomainProject.
            return ((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).
                        NewLogicalControlSetElementListViewEditorModel(SourceManager, AssignedProject as IDomainProject);
        }

        protected override IAddRemoveListViewEditorModel NewDestinationAddRemoveList()
        {
            // The destination is the field's current value object itself, so moves into it change
            // that object, and Ok and Refresh assign it back to the field.
            return (IAddRemoveListViewEditorModel)CollectionDomainFieldDefinition.Value;
        }

        private void Exclude()
        {
            // Reads the id of each destination row through the
            // "LogicalControlCollection_IdahoLogicalControlID" field and hands the ids to the
            // source manager's Exclude. The collection is sized to the row count.
            Syrofen.Support.Support.HmIDCollection spHmID = new Syrofen.Support.Support.HmIDCollection(Destination.Count);
            IPositioningFieldDefinition ipfd = (IPositioningFieldDefinition)((LogicalControlCollectionListViewEditorModel)Destination).FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID");
            for (int index = 0; index < Destination.Count; index++)
            {
                int id = (int)ipfd.GetValueAt(index);
                spHmID.Add(id);
            }
            SourceManager.Exclude(spHmID);
        }
        public void Refresh()
        {
            ((LogicalControlCollectionListViewEditorModel)Destination).Refresh();
            // After refreshing, the list is assigned back so the field holds the refreshed object.
            CollectionDomainFieldDefinition.Value = Destination;
        }

        private int ID
        {
            get
            {
                return m_intID;
            }
        }
        private IDomainElementEditorModel EditorModel
        {
            get
            {
                return m_editorModel;
            }
        }
        private CollectionDomainFieldDefinition CollectionDomainFieldDefinition
        {
            get
            {
                return m_cfd;
            }
        }
        private IProject AssignedProject
        {
            get
            {
                return this.m_assignedProject;
            }
        }
        private LogicalControlSetElementManager SourceManager
        {
            get
            {
                // On first use, the manager is built from the project's support element manager of
                // type IdahoControlElementManager and loaded once. The cast throws
                // InvalidCastException if the project is not an IDomainProject.
                if (m_managerLogicalControlSet == null)
                {
                    m_managerLogicalControlSet = new LogicalControlSetElementManager(
                                                    ((IDomainProject)AssignedProject).DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.IdahoControlElementManager));
                    m_managerLogicalControlSet.Load();
                }
                return m_managerLogicalControlSet;
            }
        }
    }
}
