/*
 * Extends the domain element modify action so that after doing, undoing or redoing the edit it
 * asks the unit demand list manager to recompute everything, provided that manager implements
 * IUnitDemandBulkReCompute. The base step always runs first, so the recompute sees the element
 * state the base action has just applied or restored.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.Support.Components
{
	internal class UndoableUnitDemandModifyAction : UndoableDomainElementModifyAction
	{
		/// <summary>
		/// May be any cross-element list manager; only one that also implements
		/// IUnitDemandBulkReCompute triggers recomputation, and others are passed over without
		/// error.
		/// </summary>
		private ICrossElementFieldListManager m_unitDemandCrossElementFieldListManager;

		public UndoableUnitDemandModifyAction(IDomainElementEditorModel aeditormodel, int aeditid, IModelingElementManager manager, DomainElementEventChannel channel, IDomainProject project, ICrossElementFieldListManager unitDemandCrossElementFieldListManager)
		: base(aeditormodel, aeditid, manager, channel, project)
		{
			m_unitDemandCrossElementFieldListManager = unitDemandCrossElementFieldListManager;
		}

		protected override void DoActionBasic()
		{
			base.DoActionBasic();
			if (m_unitDemandCrossElementFieldListManager is IUnitDemandBulkReCompute)
			{
				((IUnitDemandBulkReCompute)m_unitDemandCrossElementFieldListManager).ReComputeAll(true);
			}
		}

		protected override void UndoActionBasic()
		{
			base.UndoActionBasic();
			if (m_unitDemandCrossElementFieldListManager is IUnitDemandBulkReCompute)
			{
				((IUnitDemandBulkReCompute)m_unitDemandCrossElementFieldListManager).ReComputeAll(true);
			}
		}

		protected override void RedoActionBasic()
		{
			base.RedoActionBasic();
			if (m_unitDemandCrossElementFieldListManager is IUnitDemandBulkReCompute)
			{
				((IUnitDemandBulkReCompute)m_unitDemandCrossElementFieldListManager).ReComputeAll(true);
			}
		}
	}
}
