namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedTransform

	/// <summary>
	/// This is a more specific interface to a transform.
	/// </summary>
	public interface IAdvancedTransform : ITransform
	{
        #region IAdvancedTransform methods

	    /// <summary>
	    /// Gives the three axis scale factors at once through out parameters.
	    /// </summary>
	    void GetScale(out double x, out double y, out double z);

        #endregion
	}

	#endregion
}
