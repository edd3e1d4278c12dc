namespace Syrofen.ModelBuilder.BatchImport
{
	using System.Collections.Generic;
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;

	/// <summary>
	/// Helper class for doing stuff with domain data sets.
	/// </summary>
	public static class DataSetUtility
	{
		#region Methods

		/// <summary>
		/// Finds a domain data set in the given data source.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <returns>The last domain data set found in the data source.</returns>
		public static IDomainDataSet GetDomainDataSet(GenericDataSource dataSource)
		{
			IDomainDataSet domainDataSet = null;

			var domainDataSetTypes = GetDomainDataSetTypes(dataSource);

			var domainDataSetManager = dataSource.DomainDataSetManager;

			// Only the first supported data set type is searched. The data source must support at
			// least one type, because an empty list makes the index throw
			// ArgumentOutOfRangeException.
			foreach (var dataSet in domainDataSetManager.DomainDataSets(domainDataSetTypes[0].Id))
			{
				// Each pass overwrites the result, so the last data set listed wins. If there are
				// none, the method returns null.
				domainDataSet = dataSet;
			}

			return domainDataSet;
		}

		/// <summary>
		/// Gets the domain data set types supported by the given data source.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <returns>A list of the data set types supported by the given data source.</returns>
		public static List<IDomainDataSetType> GetDomainDataSetTypes(GenericDataSource dataSource)
		{
			var returnValue = new List<IDomainDataSetType>();

			// Copies the sequence into a list so that callers can index it, as GetDomainDataSet
			// does with element zero.
			foreach (var domainDataSetType in dataSource.SupportedDataSetTypes())
			{
				returnValue.Add(domainDataSetType);
			}

			return returnValue;
		}

		#endregion
	}
}
