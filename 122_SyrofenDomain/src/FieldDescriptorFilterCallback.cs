namespace Syrofen.Domain
{
    /// <summary>
    /// Callback used with IElementManager.FindMusicFields to determine if the field should be
    /// returned.  MUSIC fields are fields that only exist if the field has its own extension.
    /// 
    /// See IElementManager.FindMusicFields for more details.
    /// 
    /// If the return is true the FieldDescriptor will be returned.
    /// </summary>
    /// <param name="descriptor"></param>
    /// <returns></returns>
    public delegate bool FieldDescriptorFilterCallback(FieldDescriptor descriptor);

	/// <summary>
	/// A delegate used to get a look at a field before using it.
	/// </summary>
	/// <param name="field">
	/// The <c>IField</c> being inspected.
	/// </param>
	/// <returns>
	/// <c>true</c> if that field should be acted upon.
	/// </returns>
	public delegate bool FieldFilterDelegate(Syrofen.Support.Support.IField field);
}
