/*
 * An undoable action that rewrites link labels using branch labels computed by BranchLabelBuilder
 * from the project's BranchLabelingSetting. The label values of all links are snapshotted in the
 * constructor. Undo writes the snapshot back, while Do and Redo both recompute labels from the
 * current network. After labels change, modification events are raised for conduits, pipes and
 * channels so their labels redraw.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.EditorModel.Domain;
using Syrofen.StormSewerProduct.Support.Network;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using System;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
	public class BranchLabelingPipeNumberingAction : UndoableActionBase
	{
		/// <summary>
		/// Keyed by link ID. The snapshot is taken when the action is constructed, not when it is
		/// first done, so undo restores labels as they stood at construction.
		/// </summary>
		private IDictionary m_linkIdLabelDic;
		private IDomainProject m_project;
		private DomainElementEventChannel m_domainEventChannel;
		private IDomainDataSet m_domainDataSet;
		private IDomainApplicationModel m_applicationModel;
		private IEditField m_labelField;
		private BranchLabelingSetting m_setting;

		public BranchLabelingPipeNumberingAction(IQueryGraphicalApplicationState queryGraphicalApplicationState)
		{
			m_applicationModel = queryGraphicalApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();
			m_domainEventChannel = m_applicationModel.DomainElementEventChannel;
			m_project = queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();
			m_domainDataSet = m_project.DomainDataSet;
			m_setting = ((StormSewerProductProject)m_project).BranchLabelingSetting;

			// The label field of the base link manager covers the links that both the snapshot and
			// the relabeling work on.
			m_labelField = m_domainDataSet.FieldManager.DomainElementField("Label",(int)DomainElementType.BaseLinkElementManager) as IEditField;
			m_linkIdLabelDic = m_labelField.GetValues();
		}

		protected override void DoActionBasic()
		{
			UpdateLinkLabels();
		}

		/// <summary>
		/// Only links that appear in the snapshot are restored. A link added after construction
		/// keeps whatever label it has.
		/// </summary>
		protected override void UndoActionBasic()
		{
			HmIDCollection linkIDs = m_domainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).ElementIDs();
			foreach (int linkID in linkIDs)
			{
				if (m_linkIdLabelDic.Contains(linkID))
				{
					m_labelField.SetValue(linkID, m_linkIdLabelDic[linkID]);
				}
			}
			RefreshLinkLabels();
		}

		/// <summary>
		/// Redo recomputes labels rather than replaying stored ones, so the result reflects the
		/// network as it is at redo time.
		/// </summary>
		protected override void RedoActionBasic()
		{
			UpdateLinkLabels();
		}

		public override string Label
		{
			get
			{
				return TextManager.Current["BranchLabelingPipeNumbering"];
			}
		}

		/// <summary>
		/// The progress form is created only outside unit tests. Under test, pip and eyeForm stay
		/// null, and every later use is guarded by the same check.
		/// </summary>
		private void UpdateLinkLabels()
		{
			GenericProcessInProgress pip = null;
			EyeCandyProgressForm eyeForm = null;
			if (!TestUnitPermission.IsTestUnitRunning())
			{
				pip = new GenericProcessInProgress("BranchLabeling", TextManager.Current["RunningBranchLabeling"], false	);
				pip.ProgressValue = 25;
				pip.ProgressDescription = TextManager.Current["BuildingNetwork"];
				eyeForm = new EyeCandyProgressForm(pip, m_applicationModel.UserInterface.OwnerWindow);
				FormLibrary.Show(eyeForm, m_applicationModel.UserInterface.OwnerWindow);
				eyeForm.Refresh();
			}

			try
			{
				BranchLabelBuilder br = new BranchLabelBuilder(m_applicationModel);
				var items = br.GetBranchLabelsForNetwork(m_domainDataSet, m_setting);
				// Labels are written one item at a time, so an exception part way through leaves
				// the earlier writes in place.
				items.ForEach(
					item => m_labelField.SetValue(item.ElementID, item.UpdatedLabel));

				if (!TestUnitPermission.IsTestUnitRunning())
				{
					pip.ProgressValue = 75;
					pip.ProgressDescription = TextManager.Current["RefreshDrawing"];
					eyeForm.Refresh();
				}
				RefreshLinkLabels();

				if (!TestUnitPermission.IsTestUnitRunning())
				{
					pip.ProgressValue = 100;
					pip.ProgressDescription = TextManager.Current["Complete"];
					eyeForm.Refresh();
				}
			}
			catch
			{
				// The exception is swallowed after the warning, so DoActionBasic and
				// RedoActionBasic return normally even when labeling fails.
				MessageBoxLibrary.ShowWarning(m_applicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window,
					TextManager.Current["NetworkConnectionIssue"],
					m_applicationModel.Description.Label);
			}
			finally
			{
				// Runs in finally, so the close happens whether labeling succeeded or failed.
				FormManager.Current.CloseAll();
			}
		}

		/// <summary>
		/// Raises a modification of the label field for every conduit, pipe and channel ID so that
		/// views redraw those labels. No other element types are notified.
		/// </summary>
		private void RefreshLinkLabels()
		{
			HmIDCollection elementsConduit = m_domainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
			HmIDCollection elementsPipe = m_domainDataSet.DomainElementManager((int)DomainElementType.Pipe).ElementIDs();
			HmIDCollection elementsChannel = m_domainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager).ElementIDs();
			HmIDCollection fieldIDs = new HmIDCollection();
			fieldIDs.Add(m_labelField.Id);

			m_domainEventChannel.NotifyElementsModified((int)DomainElementType.ConduitElementManager, elementsConduit, fieldIDs, m_project);
			m_domainEventChannel.NotifyElementsModified((int)DomainElementType.Pipe, elementsPipe, fieldIDs, m_project);
			m_domainEventChannel.NotifyElementsModified((int)DomainElementType.ChannelElementManager, elementsChannel, fieldIDs, m_project);
		}
	}
}
