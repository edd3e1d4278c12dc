/*
 * Variant of the add action that duplicates the alternative given by copy id instead of creating a
 * blank one, then writes the given label onto the copy. Scenario notifications and dirty marking
 * come unchanged from the add action.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.EditorModel
{
	public class UndoableAlternativeElementCopyAction : UndoableAlternativeElementAddAction
	{
		private int m_intCopyID;
		public UndoableAlternativeElementCopyAction(int elementTypeID, int copyID, IModelingElementManager amanager, DomainElementEventChannel domainEventChannel, IDomainProject project, ScenarioEventChannel scenarioEventChannel, string label, int parentid, int scenarioId, int alternativeTypeId)
			: base(elementTypeID, amanager, domainEventChannel, project, scenarioEventChannel, label, parentid, scenarioId, alternativeTypeId)
		{
			m_intCopyID = copyID;
		}
		public override string Label
		{
			get
			{
				string type = string.Empty;
				if (m_manager is IDomainElementManager)
					type = ((IDomainElementManager)m_manager).DomainElementType().Label + " ";
				// The type prefix is the element type's label plus a space, used only when the
				// manager is an IDomainElementManager. The new id and the copy's current label
				// follow, joined by a colon.
				return TextManager.Current["duplicateElement", type + m_elementid + ":" + m_manager.Element(m_elementid).Label];
			}
		}

		protected override void DoActionBasic()
		{
			// A copy id of 0 is rejected with IndexOutOfRangeException before the manager is
			// touched.
			if(this.CopyID == 0)
				throw new IndexOutOfRangeException();

			this.m_elementid=((IAlternativeManager)this.m_manager).Copy(this.CopyID);
			((IEditField)this.m_manager.ModelingElementField("Label")).SetValue(this.m_elementid,this.AlternativeLabel);
		}



		private int CopyID
		{
			get
			{
				return m_intCopyID;
			}
		}
	}
}
