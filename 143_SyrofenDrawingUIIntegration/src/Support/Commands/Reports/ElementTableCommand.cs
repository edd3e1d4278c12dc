using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Reports
{
	/// <summary>
	/// Ribbon Command for graphical Reports-ElementTables menu items
	/// </summary>
	public class ElementTableCommand : RibbonCommandBase
	{
		#region Properties

		/// <summary>
		/// Only one of FlexTableIDType and DomainElementType is set, chosen by IsStandardTable.
		/// </summary>
		private FlexTableIDType FlexTableIDType { get; set; }
		private DomainElementType DomainElementType { get; set; }
		private bool IsStandardTable { get; set; }
		#endregion

		/// <summary>
		/// Ribbon Command for graphical Reports-ElementTables menu items for standard elements
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="elementType"></param>
		public ElementTableCommand(SyrofenParentFormUIModelBase parentFormUIModel, DomainElementType elementType)
			: base("ElementTable", parentFormUIModel)
		{
			// Both constructors share the command name, so standard and flex tables share one lock
			// state entry.
			IsStandardTable = true;
			DomainElementType = elementType;
		}

		/// <summary>
		/// Ribbon Command for graphical Reports-ElementTables menu items for flex elements
		/// </summary>
		/// <param name="parentFormUIModel"></param>
		/// <param name="flexTableType"></param>
		public ElementTableCommand(SyrofenParentFormUIModelBase parentFormUIModel,
			FlexTableIDType flexTableType)
			: base("ElementTable", parentFormUIModel)
		{
			IsStandardTable = false;
			FlexTableIDType = flexTableType;
		}

		/// <summary>
		/// Execute the command
		/// </summary>
		/// <param name="parameter"></param>
		public override void Execute(object parameter)
		{
			try
			{
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // The same command type is used for both; only the integer id differs, so the two
                // id ranges must not be confused by the receiver.
                if (IsStandardTable)
				{
					ParentFormUIModel.ExecuteCommand(CommandType.ElementTable, (int)DomainElementType);
				}
				else
				{
					ParentFormUIModel.ExecuteCommand(CommandType.ElementTable, (int)FlexTableIDType);
				}
			}
            finally
            {
                // Always restores the default cursor, even when opening the table throws.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            
		}

		/// <summary>
		/// Is Command Enabled
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public override bool CanExecute(object parameter)
		{
			return CanExecuteForLockState(CommandName) && IsCurrentProjectOpen;
		}
	}
}
