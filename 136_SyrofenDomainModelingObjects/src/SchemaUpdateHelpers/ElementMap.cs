using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// Abstract base class for SchemaUpdateHelpers that manage the updating
	/// of schema between versions of the dataset.  This class must be
	/// sub-classed be a class that is type aware.
	/// </summary>
	public abstract class ElementMap
	{
		/// <summary>
		/// Maps are run in list order.
		/// </summary>
		private List<FieldMap> _FieldMaps = new List<FieldMap>();
		private int _SourceElementType;
		private int _ElementType;
		private HmIDCollection _sourceIDs;
		private IDomainDataSet _DataSet;

		/// <summary>
		/// Constructor for the class.  Clients must pass in the source
		/// element type and the destination element type for the map.
		/// </summary>
		/// <param name="sourceElementType">Enumerated type of the source elements.</param>
		/// <param name="elementType">Enumerated type of the dest elements.</param>
		public ElementMap(int sourceElementType, int elementType)
		{
			_ElementType = elementType;
			_SourceElementType = sourceElementType;
		}

		protected abstract void InitializeFieldMaps();

		public abstract void RunPreUpdate(IDomainDataSet dataSet);

		public abstract void RunPostUpdate(IDomainDataSet dataSet);

		protected abstract void InitializeSourceIds(IDomainDataSet dataSet);

		/// <summary>
		/// Gets the collection of the field maps that should be updated with this
		/// class.
		/// </summary>
		protected List<FieldMap> FieldMaps { get { return _FieldMaps; } }

		/// <summary>
		/// Gets the source element type for the update.
		/// </summary>
		protected int SourceElementType { get { return _SourceElementType; } }

		/// <summary>
		/// Gets the dest element type for the update.
		/// </summary>
		protected int ElementType { get { return _ElementType; } }

		protected IDomainDataSet DataSet
		{
			get { return _DataSet; }
			set { _DataSet = value; }
		}

		protected void RunFieldMapsPreUpdate()
		{
			// DataSet must be set before this runs, since each map receives it as passed.
			foreach (FieldMap singleFieldMap in _FieldMaps)
			{
				singleFieldMap.RunPreUpdate(DataSet);
			}
		}

		protected HmIDCollection SourceIDs
		{
			get { return _sourceIDs; }
			set { _sourceIDs = value; }
		}
	}
}
