/*
 * Lets the base modify action restore or reapply the element's before and after property maps on
 * undo and redo. After each of these, it commits that element through the pump-station manager
 * that was given at construction.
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
	public class PumpStationUndoableDisconnectedElementModifyAction : UndoableDisconnectedElementModifyAction
	{
		private PumpStationElementManager m_manager;

		public PumpStationUndoableDisconnectedElementModifyAction(PumpStationElementManager manager, object aobject, PropertyMap apmBefore, PropertyMap apmAfter) : base(aobject, apmBefore, apmAfter)
		{
			m_manager = manager;
		}

		protected override void UndoActionBasic()
		{
			// The base call runs first so that the commit stores the restored property values.
			base.UndoActionBasic();
			this.PumpStationElementManager.Commit((PumpStationElement) base.Element);
		}

		protected override void RedoActionBasic()
		{
			base.RedoActionBasic();
			this.PumpStationElementManager.Commit((PumpStationElement) base.Element);
		}

		private PumpStationElementManager PumpStationElementManager
		{
			get
			{
				return m_manager;
			}
		}
	}
}
