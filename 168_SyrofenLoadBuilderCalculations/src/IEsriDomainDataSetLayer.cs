using Syrofen.Domain;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	///  Represents a temporary layer.  Useful for when we don't necessarily want to save back to the
	///  original layer.
	/// </summary>
	public interface IEsriDomainDataSetLayer
	{
		/// <summary>
		/// Returns a layer over the given data set under the given name.
		/// </summary>
		IDataLayer DataLayer(string name, IDomainDataSet domainDataSet);
	}

}
