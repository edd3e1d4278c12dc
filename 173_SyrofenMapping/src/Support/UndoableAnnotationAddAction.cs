/*
 * Undoable record of adding an annotation definition to the symbology user control model. Doing it
 * only refreshes the tree nodes. Undo takes the annotation off the platform when the platform flag
 * asks for it, strips it from every symbology definition while saving their data, and removes it
 * from the manager. Redo reverses those steps with the saved data.
 */
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Mapping.Application;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Silences the code-analysis rule that types owning disposable fields should be disposable;
	/// the class defines no Dispose.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class UndoableAnnotationAddAction : UndoableActionBase
	{
        #region Fields
        ElementSymbologyAnnotationDefinition m_Element;
        ElementSymbologyUserControlModel m_UserControlModel;
        private readonly string m_label;
		/// <summary>
		/// Filled by undo and consumed by redo, so redo needs an undo to have run before it.
		/// </summary>
		private Dictionary<int, SymbologyDefinitionDataBase> m_symDefData;
		#endregion

		#region Constructors
		public UndoableAnnotationAddAction(ElementSymbologyAnnotationDefinition element, ElementSymbologyUserControlModel userControlModel)
		{
			m_Element = element;
			m_UserControlModel = userControlModel; 
			m_label = TextManager.Current[ "UndoAnnotationAdd", m_Element.Label ];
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
			m_UserControlModel.RefreshTreeNodes();
		}

		protected override void UndoActionBasic()
		{
			ElementSymbologyAnnotationDefinitionManager m = m_UserControlModel.ElementSymbologyAnnotationDefinitionManager;
			if (m_UserControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo)
				m_UserControlModel.RemoveAnnotation(m_Element);
			// Saved before the manager removal so that redo can put the annotation back into each
			// symbology definition.
			m_symDefData = m_Element.RemoveFromAllSymbologyDefinitions();
			m.RemoveElementSymbology(m_Element);
			m_UserControlModel.RefreshTreeNodes();
		}

		protected override void RedoActionBasic()
		{
			ElementSymbologyAnnotationDefinitionManager m = m_UserControlModel.ElementSymbologyAnnotationDefinitionManager;
			// Re-added at the end of the manager, at index Count, which need not be its former
			// position.
			m.Add(m.Count,m_Element);
			m_Element.RestoreFromAllSymbologyDefinitions(m_symDefData);
			if (m_UserControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo) m_UserControlModel.AddAnnotation(m_Element);
			m_UserControlModel.RefreshTreeNodes();
		}
		#endregion
	}
}
