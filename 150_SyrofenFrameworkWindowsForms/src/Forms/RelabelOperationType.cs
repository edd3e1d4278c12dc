namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Indicates the type of rename operation being performed.
	/// </summary>
	public enum RelabelOperationType
	{
		/// <summary>
		/// Indicates current label(s) should be replaced
		/// with another label.
		/// </summary>
		Replace,
		
		/// <summary>
		/// Indicates that a string should be appended to
		/// the current element lables.
		/// </summary>
		Append,
		
		/// <summary>
		/// Indicates elements should be renumbered with
		/// the indeces appended to the user provided string.
		/// </summary>
		Renumber
	}
}
