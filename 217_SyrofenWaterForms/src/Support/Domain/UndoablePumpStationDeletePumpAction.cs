/*
 * Undoable action that detaches a pump from a pump station by writing DBNull into the pump's
 * Physical_PumpStation field, the mirror of the add action. Undo writes the station ID back and
 * Redo clears it again. After a successful Do, the pump is reported modified for that one field.
 * The field is fetched from the field manager on first use and cached.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
	#region Class: UndoablePumpStationDeletePumpAction
	public class UndoablePumpStationDeletePumpAction : UndoableDomainElementActionBase
	{
		#region Public members

		#region Constructor

		public UndoablePumpStationDeletePumpAction(int pumpStationId, int pumpId, IDomainElementEditorModel aeditormodel, Syrofen.Framework.Support.DomainElementEventChannel eventchannel, IDomainProject project)
			: base( eventchannel, project)
		{
			m_elementid = pumpStationId;
			m_pumpId = pumpId;
			m_editormodel = aeditormodel;

		}
		#endregion
		public override string Label
		{
			get
			{
				// Builds text such as "T 15:PS-1" from the type label, station ID and station
				// label, used as the argument of the localized editElement entry.
				string typeId = Project.DomainDataSet.DomainDataSetType().DomainElementType(m_editormodel.ElementTypeID).Label + " ";
				return Syrofen.Support.Support.TextManager.Current["editElement", typeId + m_elementid + ":" + Project.DomainDataSet.DomainElementManager(m_editormodel.ElementTypeID).Element(m_elementid).Label];
			}
		}
		#endregion
		#region Protected members

		protected override void DoActionBasic()
		{
			PumpStationField.SetValue(m_pumpId,DBNull.Value);
		}

		protected override void UndoActionBasic()
		{
			// Undo restores the link to the station given at construction, e.g. writes 15 for
			// station 15.
			PumpStationField.SetValue(m_pumpId,m_elementid);
		}

		protected override void RedoActionBasic()
		{
			PumpStationField.SetValue(m_pumpId,DBNull.Value);
		}

		protected override void DoSucceeded()
		{
			
			// Unlike the add action, the notification is sent without checking the pump ID.
			HmIDCollection ids = new HmIDCollection(1);
			ids.Add(m_pumpId);
			// The element type reported is the pump's own, looked up from its ID.
			int pumpElementTypeId = Project.DomainDataSet.DomainElementTypeID(m_pumpId);
			DomainElementEventChannel.NotifyElementsModified(pumpElementTypeId,ids,new HmIDCollection (new int[] { PumpStationField.Id }),Project);
			
			base.DoSucceeded ();
		}
		#endregion

		#region Private members

		/// <summary>
		/// Fetched once per action and cached; the cast requires the field to be editable.
		/// </summary>
		IEditField PumpStationField
		{
			get
			{
				if (m_pumpStationField == null)
				{
					m_pumpStationField = (IEditField)Project.DomainDataSet.FieldManager.DomainElementField("Physical_PumpStation", "Physical", "BasePump");
				}

				return m_pumpStationField;
			}
		}

		#region Class members

		private int m_elementid;
		private int m_pumpId;
		private IDomainElementEditorModel m_editormodel;

		private Syrofen.Support.Support.IEditField m_pumpStationField;
		#endregion
		#endregion
	}
	#endregion
}
