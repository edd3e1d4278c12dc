/*
 * Three project optimization choices: none, background warming, or asynchronous caching.
 */
namespace Syrofen.Framework.Windows.Forms.Forms
{
	public enum ProjectOptimizationStrategy
	{
		None,
		WarmInBackground,
		CacheAsynchronously
	}
}
