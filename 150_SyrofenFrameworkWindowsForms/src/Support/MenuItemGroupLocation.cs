namespace Syrofen.Framework.Windows.Forms.Support
{
	/// <summary>
	/// Indicates the location of the MenuItem group, if any,
	/// to insert into existing MenuItem collection.
	/// </summary>
	public enum MenuItemGroupLocation
	{
		/// <summary>
		/// Indicates the start of a new menu group should
		/// be used to insert the new menu items.
		/// </summary>
		StartOfNewMenuGroup,
		
		/// <summary>
		/// Indicates the start of a existing menu group 
		/// (alluding to 'my' navigation menu) should be
		/// used to insert the new menu items.
		/// </summary>
		StartOfExistingMenuGroup,
		
		/// <summary>
		/// Indicates a standard insert is to be done.
		/// </summary>
		Standard
	}
}
