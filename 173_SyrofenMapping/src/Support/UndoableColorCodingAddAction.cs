/*
 * Undoable record of adding a color-coding definition; doing it changes no data. Undo removes the
 * definition from the color-coding manager and refreshes its coding on the platform when
 * NotifyPlatform allows. It then strips the definition from every symbology definition, keeping
 * their data, and refreshes the tree. Redo appends it back, restores that data, notifies the
 * platform again and refreshes the tree.
 */
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Application;

namespace Syrofen.Mapping.Support
{
	public class UndoableColorCodingAddAction : UndoableActionBase 
	{
        #region Fields
        ElementSymbologyColorCodingDefinition m_element;
        ElementSymbologyUserControlModel m_userControlModel;
        private readonly string m_label;
		/// <summary>
		/// Written by undo and read by redo, so redo depends on a prior undo.
		/// </summary>
		private Dictionary<int, SymbologyDefinitionDataBase> m_symDefs;
		#endregion

		#region Constructors
		public UndoableColorCodingAddAction(ElementSymbologyColorCodingDefinition element, ElementSymbologyUserControlModel userControlModel)
		{
			m_element = element;
			m_userControlModel = userControlModel; 
			m_label = TextManager.Current["UndoColorCodingAdd", m_element.Label];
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
		}
		protected override void UndoActionBasic()
		{
			m_userControlModel.ElementSymbologyColorCodingDefinitionManager.RemoveElementSymbology(m_element);
			if (NotifyPlatform) m_userControlModel.RefreshColorCoding(m_element);
			// Saves the per-definition symbology data that redo passes back to
			// RestoreFromAllSymbologyDefinitions.
			m_symDefs = m_element.RemoveFromAllSymbologyDefinitions();
            m_userControlModel.RefreshTreeNodes();
		}

		protected override void RedoActionBasic()
		{
			// Appended at index Count of the manager rather than at its former position.
			m_userControlModel.ElementSymbologyColorCodingDefinitionManager.Add(
				m_userControlModel.ElementSymbologyColorCodingDefinitionManager.Count, m_element);
			m_element.RestoreFromAllSymbologyDefinitions(m_symDefs);
			if (NotifyPlatform) m_userControlModel.RefreshColorCoding(m_element);
			m_userControlModel.RefreshTreeNodes();
		}

		#endregion
		/// <summary>
		/// True during redo; otherwise the platform feature flag decides whether the platform's
		/// color coding is refreshed.
		/// </summary>
		private bool NotifyPlatform
		{
			get
			{
				if (m_undoActionState == UndoableActionState.RedoingAction) return true;
				return m_userControlModel.FeaturesSupportedByPlatform.ShouldNotifyPlatformOfElementSymbologyUndo;
			}
		}
	}
}
