/*
 * Undoable record of removing an annotation definition. Doing it takes the annotation off the
 * platform, out of the manager and out of every symbology definition, and keeps the removed
 * symbology data. Undo appends the annotation back to the manager, restores that data and re-adds
 * it to the platform. Redo repeats the do step and refreshes the tree.
 */
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Mapping.Application;

namespace Syrofen.Mapping.Support
{
	public class UndoableAnnotationRemoveAction : UndoableActionBase
	{
		#region Fields
        ElementSymbologyAnnotationDefinition m_Element;
        ElementSymbologyUserControlModel m_UserControlModel;
        private readonly string m_label;
		/// <summary>
		/// Set each time the do step runs, including on redo, and read by undo.
		/// </summary>
		private Dictionary<int, SymbologyDefinitionDataBase> m_symDefData;
		#endregion
		
		#region Constructors
		public UndoableAnnotationRemoveAction(ElementSymbologyAnnotationDefinition element, ElementSymbologyUserControlModel userControlModel)
		{
			m_Element = element;
			m_UserControlModel = userControlModel; 
			m_label = TextManager.Current["UndoAnnotationRemove", m_Element.Label];
		}
		#endregion

		#region Properties
		public override string Label
		{
			get { return m_label; }
		}
		#endregion

		#region Implementation of UndoableActionBase
		protected override void DoActionBasic()
		{
			ElementSymbologyAnnotationDefinitionManager m = m_UserControlModel.ElementSymbologyAnnotationDefinitionManager;
			if (NotifyPlatform)
                m_UserControlModel.RemoveAnnotation(m_Element);
			m.RemoveElementSymbology(m_Element);
			m_symDefData = m_Element.RemoveFromAllSymbologyDefinitions();
		}

		protected override void RedoActionBasic()
		{
			// Redo refreshes the tree after the do step; the first run of the do step does not
			// refresh it.
			DoActionBasic();
			m_UserControlModel.RefreshTreeNodes();
		}

		protected override void UndoActionBasic()
		{
			ElementSymbologyAnnotationDefinitionManager m = m_UserControlModel.ElementSymbologyAnnotationDefinitionManager;
			// Appended at index Count, so the restored annotation ends up last in the manager.
			m.Add(m.Count,m_Element);
			m_Element.RestoreFromAllSymbologyDefinitions(m_symDefData);
			if (NotifyPlatform) m_UserControlModel.AddAnnotation(m_Element);
			m_UserControlModel.RefreshTreeNodes();
		}
		#endregion

		/// <summary>
		/// True while redoing, so the platform is always told then; otherwise the platform feature
		/// flag decides.
		/// </summary>
		private bool NotifyPlatform
		{
			get
			{
				if (m_undoActionState == UndoableActionState.RedoingAction) return true;
				return m_UserControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo;
			}
		}
	}
}
