using System;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.Geometry;
using Xunit;

namespace Bentley.EngineeringContent.TopologyPosting.Tests
{
	public class PostingOperationTests
	{
		/// <summary>
		/// An edge to add between two nodes is an EC instance of the topology's edits and keeps its
		/// topology, nodes and geometry; an edge whose curve has no segments is refused.
		/// </summary>
		[Fact]
		public void DescribesAnEdgeToAddAndRefusesAnEmptyOne()
		{
			ECLineStringValue lineString = new ECLineStringValue();
			lineString.Points.Add(new ECPointValue(0, 0, 0));
			lineString.Points.Add(new ECPointValue(10, 5, 0));
			ECCurveValue curve = new ECCurveValue();
			curve.Segments.Add(lineString);

			ECTopoEdgeAddPostingOperation add = new ECTopoEdgeAddPostingOperation("Sewers", curve, "N1", "N2", curve);
			IECInstance instance = add;
			Assert.Equal("Sewers", add.TopologyName);
			Assert.Equal("N1", add.StartNodeId);
			Assert.Equal("N2", add.EndNodeId);
			Assert.Same(curve, add.Geometry);
			Assert.Empty(add.DeletedEdgeIds);
			Assert.NotNull(instance);

			Assert.Throws<ArgumentOutOfRangeException>(() => new ECTopoEdgeAddPostingOperation("Sewers", curve, "N1", "N2", new ECCurveValue()));
			Assert.Throws<ArgumentNullException>(() => new ECTopoEdgeAddPostingOperation("", curve, "N1", "N2", curve));
		}
	}
}
