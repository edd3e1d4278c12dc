namespace Syrofen.Support.Support
{
	/// <summary>
	/// Interface to resolve proxy paths for the DocumentManager.
	/// </summary>
	public interface IDocumentSpecificationRegistry
	{
		#region Methods

		/// <summary>
		/// Gets the file name for a certain proxy and a path
		/// </summary>
		/// <param name="proxySpecification">the proxy</param>
		/// <param name="relativePath">the path</param>
		string GetLocalFileName(string proxySpecification, string relativePath);

		/// <summary>
		/// Same inputs as GetLocalFileName, but returns a fully qualified path.
		/// </summary>
		string GetFullyQualifiedFileName(string proxySpecification, string relativePath);

		/// <summary>
		/// Adds a proxy specification with its relative path; refresh controls whether existing
		/// resolution is updated.
		/// </summary>
		void RegisterProxySpecification(string proxySpecification, string relativePath, bool refresh);

		/// <summary>
		/// Reverse of the lookups above: turns a full file name back into a relative path.
		/// </summary>
		string GetRelativePath(string fullFileName);

		#endregion
	}
}
