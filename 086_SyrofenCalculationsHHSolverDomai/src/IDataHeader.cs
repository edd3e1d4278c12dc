using System;
using System.Xml.Serialization;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Header describing one element to compute. It can be cloned, compared, read and written.
	/// </summary>
	public interface IDataHeader : IHHElement, ICloneable<IDataHeader>, IComparable<IDataHeader>, IReadable, IWriteable, ITaggable, INamable
	{
		int ModelingElementType
		{
			get;
		}

		int ElementTypeID
		{
			get;
		}

		string Sublabel
		{
			get;
			set;
		}

		SuffixType Suffix
		{
			get;
			set;
		}

		/// <summary>
		/// Key construction depends on the arguments passed.
		/// </summary>
		object GetKey(params object[] args);

		/// <summary>
		/// Hydrograph number assigned to this header.
		/// </summary>
		int HYGnum
		{
			get;
			set;
		}

		int ScenarioID
		{
			get;
			set;
		}

		int HeaderIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Gives a string form meant for ordering headers.
		/// </summary>
		string ToSortableString();

		Guid StormEventGuid
		{
			get;
			set;
		}

		// The solver (085) changes the kind of a header it reports under, and numbers the network
		// headers' hydrographs.
		void SetFormType(DataType fType);

		bool IsNetwork();
	}
}
