/*
 * Adds button size and style to the ribbon UI element manager. Add lets the base fill command
 * name, visibility and separator from arguments 0 to 2, then reads the size from index 3 and the
 * style from index 4. AddRibbonUIButton builds that five-item array in this order, and NewElement
 * creates RibbonUIButton elements.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.UI.Integration
{
	public abstract class RibbonUIButtonElementManagerBase : RibbonUIElementManagerBase
	{
		public RibbonUIButtonElementManagerBase(int storageElementId, string managerName, int managerVersion, IRibbonUICommandFactory ribbonUICommandFactory)
			: base(storageElementId, managerName, managerVersion, ribbonUICommandFactory)
		{
		}

		public override object Add(object[] arguments)
		{
			IRibbonUIButton baseButton = (IRibbonUIButton)base.Add(arguments);

			if (arguments != null)
			{
				ButtonSize argButtonSize = (ButtonSize)arguments[3];
				baseButton.ButtonSize = argButtonSize;

				ButtonStyle argButtonStyle = (ButtonStyle)arguments[4];
				baseButton.ButtonStyle = argButtonStyle;
			}

			return baseButton;
		}

		public void AddRibbonUIButton (string ribbonUICommandName, bool initiallyVisible, 
									   bool separatorAfter, ButtonSize buttonSize, ButtonStyle buttonStyle)
		{
			this.Add(new object[] {ribbonUICommandName, initiallyVisible, separatorAfter, buttonSize, buttonStyle});
		}

		#region Protected Helper Functions

		protected override IElementListManagerElement NewElement()
		{
			return new RibbonUIButton(Count, this);
		}

		#endregion
	}
}
