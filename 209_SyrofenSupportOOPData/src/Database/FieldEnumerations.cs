namespace Syrofen.Support.OOP.Data.Database
{
	public enum DatabaseFieldOptions
	{
		PrimaryKey,
		ForeignKey,
		NotNull,
		AllowNull
	}

	/// <summary>
	/// A guid may be used to identify a record more reliably than an auto-incrementing
	/// integer, since a guid is guaranteed by definition to be unique, while it is highly
	/// likely that auto-incrementing integers may end up being duplicated for some
	/// applications.
	/// </summary>
	public enum KeyType
	{
		Integer,
		IntegerAutoIncrement,
		Guid,
	}
}
