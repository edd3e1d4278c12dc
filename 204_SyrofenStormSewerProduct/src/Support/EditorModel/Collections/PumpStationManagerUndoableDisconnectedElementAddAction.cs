/*
 * Undoes and redoes the adding of a pump-station element to a disconnected element manager, but
 * only while that manager's PumpStationID equals the id captured at construction. Undo removes the
 * element at the recorded position and keeps it in m_old. Redo adds a new element from the stored
 * arguments and copies the pump settings back from the kept element. Both steps end by committing
 * the manager.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polygons;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Collections
{
	public class PumpStationManagerUndoableDisconnectedElementAddAction : UndoableDisconnectedElementAddAction
	{
		private PumpStationElement m_old;
		private int m_intID;

		public PumpStationManagerUndoableDisconnectedElementAddAction(int id, IDisconnectedElementManager amanager, int aiPosition, object[] aarrayArgs) : 
				base(amanager, aiPosition, aarrayArgs)
		{
			m_intID = id;
		}

		protected override void UndoActionBasic()
		{
			// When the manager now serves a different pump station, the action does nothing, so an
			// entry recorded for one station never edits another station's list.
			if (((PumpStationElementManager) this.DisconnectedElementManager).PumpStationID != this.PumpStationID)
			{
				return;
			}
			// Skips the delete when the recorded position is past the end of the current list.
			if (this.DisconnectedElementManager.Count > this.ElementPosition)
			{
				// The element is kept before Delete so that a later redo can copy its pump values
				// back.
				m_old = (PumpStationElement) ((IObjectListManager) this.DisconnectedElementManager).Elements()[this.ElementPosition];
				this.DisconnectedElementManager.Delete(this.ElementPosition);
				((PumpStationElementManager) this.DisconnectedElementManager).Commit();
			}
		}

		protected override void RedoActionBasic()
		{
			if (((PumpStationElementManager) this.DisconnectedElementManager).PumpStationID != this.PumpStationID)
			{
				return;
			}
			PumpStationElement pumpStation = (PumpStationElement) this.DisconnectedElementManager.Add(this.Arguments);
			// OldElement is still null when no undo has removed an element, so the new element
			// keeps whatever Add gave it.
			if (this.OldElement != null)
			{
				pumpStation.PumpID = this.OldElement.PumpID;
				pumpStation.PumpDefinitionID = this.OldElement.PumpDefinitionID;
				pumpStation.PumpStatus = this.OldElement.PumpStatus;
				pumpStation.OnElevation = this.OldElement.OnElevation;
				pumpStation.OffElevation = this.OldElement.OffElevation;
			}
			((PumpStationElementManager) this.DisconnectedElementManager).Commit();
		}

		private PumpStationElement OldElement
		{
			get
			{
				return m_old;
			}
		}

		private int PumpStationID
		{
			get
			{
				return m_intID;
			}
		}
	}
}
