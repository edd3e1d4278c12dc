/*
 * Diversion rating table filled through AddOutfall and AddElevation; it exposes its columns, a
 * 64-bit table size, and read and write support.
 */
using System;
using System.Xml.Serialization;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDiversionRatingTable : Syrofen.Domain.ICollectionFieldListManager, Syrofen.Support.Support.IOrderedListManager, IWriteable, IReadable
	{
		void AddOutfall(int outfallID, string outfallLabel);

		void AddElevation(double elevation);

		FieldCollection Columns();

		Int64 TableSize { get; }
	}
}
