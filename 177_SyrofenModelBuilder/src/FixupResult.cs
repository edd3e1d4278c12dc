/*
 * Lists the outcomes of IExternalDatabaseLink.FixUpTableLinks, starting with OK.
 */
namespace Syrofen.ModelBuilder
{
	public enum FixupResult
	{
		OK,
		TableLinksRemoved,
		DomainManagerMissing,
		Cancelled,
	}
}
