/*
 * Adapts an ArrayList of GeometryPoint values to the ModelBuilderCoordinatesList interface. The
 * read members are overridden so they take their points from the wrapped list rather than from the
 * base class's own storage. Each element is cast to GeometryPoint on access, so the list must hold
 * only that type. The ArrayList is kept by reference, so later changes to it show through.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
	public class ArrayListModelBuilderCoordinateListAdapter : ModelBuilderCoordinatesList
	{
		private ArrayList _SourceData;
		public ArrayListModelBuilderCoordinateListAdapter(ArrayList sourceData)
		{
			_SourceData = sourceData;
		}
		public override GeometryPoint[] ToGeometryPoint2DArray()
		{
			return (GeometryPoint[])_SourceData.ToArray(typeof(GeometryPoint));
		}

		public override GeometryPoint3D[] ToGeometryPoint3DArray()
		{
			// Each 2D point gets Z = 0, so (3, 4) becomes (3, 4, 0).
			GeometryPoint3D[] geometryPointArray = new GeometryPoint3D[_SourceData.Count];
			for(int i =0; i<this.Count;i++)
			{
				GeometryPoint tempPoint = (GeometryPoint) _SourceData[i];
				geometryPointArray[i] = new GeometryPoint3D(tempPoint.X, tempPoint.Y, 0);
			}
			return geometryPointArray;

		}

		public override int Count
		{
			get
			{
				return _SourceData.Count;
			}
		}
		public override ModelBuilderCoordinates this[int index]
		{
			get
			{
				// A new ModelBuilderCoordinates is built on each read from the point at that
				// index.
				return new ModelBuilderCoordinates(
					(GeometryPoint)_SourceData[index]);
			}
		}

		protected override List<ModelBuilderCoordinates> Coords 
		{
			get 
			{
				// A fresh list is built on every call, so Combine, which reads Coords, works on
				// wrappers of the adapted points and never on _SourceData itself.
				List<ModelBuilderCoordinates> list = 
					new List<ModelBuilderCoordinates>(_SourceData.Count);

				foreach (GeometryPoint p in _SourceData) {
					list.Add(new ModelBuilderCoordinates(p));
				}
				return list;
			}
		}
	}
}
