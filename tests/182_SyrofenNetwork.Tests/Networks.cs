using System;
using System.Collections;
using Syrofen.Network;
using Syrofen.Support.Support;

namespace Syrofen.Network.Tests
{
	/// <summary>
	/// Small made networks for the tests.
	/// </summary>
	internal static class Networks
	{
		// Vertex and edge types as the network builders add them.
		public const short Manhole = 1, WetWell = 3, Outfall = 4, Pump = 5;
		public const short GravityPipe = 1, PressurePipe = 2;
		public const short Junction = 1, Reservoir = 2, Tank = 3;

		/// <summary>
		/// A sewer: manholes 1 and 7 drain through 2 to wet well 3; pump 4 lifts it by pressure
		/// pipes to manhole 5, which drains to outfall 6.
		/// 1 -101-> 2 -102-> 3 =104=> 4 =105=> 5 -106-> 6, and 7 -107-> 2.
		/// </summary>
		public static HmiNetwork Sewer()
		{
			HmiNetwork network = new HmiNetwork();
			network.AddVertex(1, Manhole);
			network.AddVertex(2, Manhole);
			network.AddVertex(3, WetWell);
			network.AddVertex(4, Pump);
			network.AddVertex(5, Manhole);
			network.AddVertex(6, Outfall);
			network.AddVertex(7, Manhole);
			network.AddEdge(101, 1, 2, GravityPipe);
			network.AddEdge(102, 2, 3, GravityPipe);
			network.AddEdge(104, 3, 4, PressurePipe);
			network.AddEdge(105, 4, 5, PressurePipe);
			network.AddEdge(106, 5, 6, GravityPipe);
			network.AddEdge(107, 7, 2, GravityPipe);
			return network;
		}

		/// <summary>
		/// A water network fed by reservoir 10, with a loop 11-12-13 and two tanks:
		/// 10 -201(1)- 11 -202(5)- 12, 11 -203(1)- 13 -204(1)- 12, 12 -205(1)- 14 -206(1)- 15 (tank),
		/// 10 -207(10)- 16 (tank). Lengths in brackets.
		/// </summary>
		public static HmiIdahoNetwork Water()
		{
			HmiIdahoNetwork network = new HmiIdahoNetwork();
			network.AddVertex(10, Reservoir, true);
			foreach (int id in new int[] { 11, 12, 13, 14 })
				network.AddVertex(id, Junction, true);
			network.AddVertex(15, Tank, true);
			network.AddVertex(16, Tank, true);
			network.AddEdge(201, 10, 11, HmiIdahoNetwork.PIPE, true);
			network.AddEdge(202, 11, 12, HmiIdahoNetwork.PIPE, true);
			network.AddEdge(203, 11, 13, HmiIdahoNetwork.PIPE, true);
			network.AddEdge(204, 13, 12, HmiIdahoNetwork.PIPE, true);
			network.AddEdge(205, 12, 14, HmiIdahoNetwork.PIPE, true);
			network.AddEdge(206, 14, 15, HmiIdahoNetwork.PIPE, true);
			network.AddEdge(207, 10, 16, HmiIdahoNetwork.PIPE, true);
			return network;
		}

		public static IDictionary WaterLengths()
		{
			Hashtable lengths = new Hashtable();
			lengths[201] = 1.0;
			lengths[202] = 5.0;
			lengths[203] = 1.0;
			lengths[204] = 1.0;
			lengths[205] = 1.0;
			lengths[206] = 1.0;
			lengths[207] = 10.0;
			return lengths;
		}

		/// <summary>
		/// The ids sorted, for comparing sets.
		/// </summary>
		public static int[] Sorted(HmIDCollection ids)
		{
			int[] array = ids.ToArray();
			Array.Sort(array);
			return array;
		}
	}
}
