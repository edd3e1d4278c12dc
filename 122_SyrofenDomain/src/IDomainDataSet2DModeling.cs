/*
 * Adds two settable 2D modeling values to a data set: a rainfall-inflow-to-node flag and a mesh
 * size.
 */
using System;

namespace Syrofen.Domain
{
	public interface IDomainDataSet2DModeling 
	{
		bool HasRainfallInflowToNode { get; set; }

		Double MeshSize { get; set; }
	}
}
