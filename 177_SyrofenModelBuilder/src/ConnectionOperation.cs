namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Describes the purpose of using a connection.
	/// </summary>
	public enum ConnectionOperation
	{
		/// <summary>
		/// To create new tables
		/// </summary>
		AddingNewTables,
		/// <summary>
		/// To edit connection properties
		/// </summary>
		Edit,
		/// <summary>
		/// To synchronize model
		/// </summary>
		Synchronize,
		Reimport,
	}
}
