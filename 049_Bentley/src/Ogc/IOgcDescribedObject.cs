using System.Collections;

namespace Bentley.Ogc
{
	/// <summary>
	/// An identified object with a name, a description and aliases (other identifiers of the same
	/// object), which can tell whether it is described completely.
	/// </summary>
	public interface IOgcDescribedObject : IOgcIdentifier
	{
		string Name { get; set; }
		string GetName();
		bool SetName(string name);

		string Description { get; set; }
		string GetDescription();
		bool SetDescription(string description);

		bool SetDataSource(string dataSource);
		bool SetDeprecated(bool deprecated);

		bool AddAlias(IOgcIdentifier alias);
		uint CountAlias();
		IOgcIdentifier GetAlias(uint index);

		bool IsComplete();
		bool IsComplete(ArrayList pio_pErrors);
	}
}
