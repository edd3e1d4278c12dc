/*
 * Joins the field-collection reader with IDisposable and exposes the record it reads, so callers
 * dispose it, for example with using.
 */
using System;

namespace Syrofen.Domain {
	public interface IAlternativeRecordDataReader : IFieldCollectionDataReader, IDisposable {
		IAlternativeRecord AlternativeRecord { get; }
	}
}
