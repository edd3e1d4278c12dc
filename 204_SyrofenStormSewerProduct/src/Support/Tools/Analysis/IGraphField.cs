using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	/// <summary>
	/// IGraphField field, delibrately not inherited from <see cref="IUnitizedGraphModelField"/>, 
	/// so it has to support every kinds of data.
	/// </summary>
	public interface IGraphField : Syrofen.Domain.IUnitizedField, Syrofen.Support.Support.IField, Syrofen.Support.Support.IEditField
	{
		/// <summary>
		/// The field stores a raw double array; SetData and GetData exchange the whole array.
		/// </summary>
		void SetData(double[] values);
		double[] GetData();
	}
}
