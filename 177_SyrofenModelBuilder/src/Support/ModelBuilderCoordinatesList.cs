/*
 * Holds the ordered vertices of one line as ModelBuilderCoordinates and converts them to 2D or 3D
 * GeometryPoint arrays. The members that read vertices are virtual so a subclass can serve them
 * from other storage. Add, Reverse and Combine's result use the private list. Combine joins two
 * lines that share an end vertex, which MultiPartLineCombiner relies on.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.ModelBuilder.Support
{

	public class ModelBuilderCoordinatesList
	{
		private List<ModelBuilderCoordinates> _Coords;
		public ModelBuilderCoordinatesList()
		{
			_Coords = new List<ModelBuilderCoordinates>();
		}
		public ModelBuilderCoordinatesList(int capacity)
		{
			_Coords = new List<ModelBuilderCoordinates>(capacity);
		}
		public void Add(ModelBuilderCoordinates coord)
		{
			_Coords.Add(coord);
		}
		public virtual ModelBuilderCoordinates this[int index]
		{
			get
			{
				return _Coords[index];
			}
			set
			{
				_Coords[index] = value;
			}
		}
		public virtual int Count
		{
			get
			{
				return this._Coords.Count;
			}
		}

		public virtual ArrayList ToGeometryPoint2DArrayList()
		{
			ArrayList list = new ArrayList(_Coords.Count);
			for(int i = 0;i < _Coords.Count;i++)
				list.Add(_Coords[i].ToPoint2D());
			return list;
		}

		public virtual GeometryPoint[] ToGeometryPoint2DArray()
		{
			GeometryPoint[] arr = new GeometryPoint[_Coords.Count];
			for(int i = 0;i < _Coords.Count;i++)
				arr[i] = _Coords[i].ToPoint2D();
			return arr;
		}

		public virtual GeometryPoint3D[] ToGeometryPoint3DArray()
		{
			GeometryPoint3D[] arr = new GeometryPoint3D[_Coords.Count];
			for (int i = 0; i < _Coords.Count; i++)
			{
				arr[i] = _Coords[i].ToPoint3D();
			}
			return arr;
		}

		public void Reverse()
		{
			// Reverses in place, so every holder of this list sees the new order.
			_Coords.Reverse();
		}

		protected virtual List<ModelBuilderCoordinates> Coords 
		{
			get { return _Coords; }
		}

		public static ModelBuilderCoordinatesList Combine(ModelBuilderCoordinatesList from, ModelBuilderCoordinatesList to) 
		{
			// The result is all of "to" followed by "from" without its first vertex, so the last
			// vertex of "to" is taken to equal the first of "from" and is kept once. For example,
			// to = A,B,C and from = C,D gives A,B,C,D with capacity 3 + 2 - 1 = 4. "from" needs at
			// least one vertex, or GetRange(1, -1) throws.
			ModelBuilderCoordinatesList newVertices = new ModelBuilderCoordinatesList(from.Count+to.Count-1);
			List<ModelBuilderCoordinates> fromArr = from.Coords;
			List<ModelBuilderCoordinates> toArr = to.Coords;
			newVertices._Coords.AddRange(toArr);
			newVertices._Coords.AddRange(fromArr.GetRange(1, from.Count-1));
			return newVertices;
		}

	}
}
