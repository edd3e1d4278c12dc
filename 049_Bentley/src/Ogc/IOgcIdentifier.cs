namespace Bentley.Ogc
{
	/// <summary>
	/// Identifies an OGC object by a key made of an authority name and an authority code
	/// ("EPSG:4326"; a key without an authority is its code alone).
	/// </summary>
	public interface IOgcIdentifier
	{
		string Key { get; set; }
		string GetKey();
		bool SetKey(string key);

		string AuthorityName { get; set; }
		string GetAuthorityName();
		bool SetAuthorityName(string authorityName);

		string AuthorityCode { get; set; }
		string GetAuthorityCode();
		bool SetAuthorityCode(string authorityCode);

		object Clone();
	}
}
