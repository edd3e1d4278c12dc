/*
 * Loader read modes: all items, a subset, or a single item.
 */
using System;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public enum LoaderReadMethod { All, Subset, Single }
}
