/*
 * Stores one record of four single-precision values (flow, water-surface elevation, volume and
 * flow error) at an absolute stream offset. Write and Read use the same field order, so each
 * record takes 16 bytes.
 */
using System.IO;
namespace Syrofen.Calculations.HHSolver.Domain.Support.Network
{
	public struct ICPRhygOrdinate : IReadable, IWriteable
	{
		public float Flow;

		public float WSelev;

		public float Volume;

		public float ErrorQ;

		public void Write(BinaryWriter writer, long Loc)
		{
			writer.BaseStream.Seek(Loc, SeekOrigin.Begin);
			writer.Write(this.Flow);
			writer.Write(this.WSelev);
			writer.Write(this.Volume);
			writer.Write(this.ErrorQ);
		}

		public void Read(BinaryReader reader, long Loc)
		{
			reader.BaseStream.Seek(Loc, SeekOrigin.Begin);
			this.Flow = reader.ReadSingle();
			this.WSelev = reader.ReadSingle();
			this.Volume = reader.ReadSingle();
			this.ErrorQ = reader.ReadSingle();
		}
	}
}
