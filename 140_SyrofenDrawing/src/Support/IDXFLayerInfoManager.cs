/*
 * Contract for a DXF layer info collection that combines several list, storage and naming roles
 * and adds a read-only integer indexer returning IDXFLayerInfo.
 */
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Drawing.Support
{
	public interface IDXFLayerInfoManager : IObjectListManager, IDisconnectedElementManager, IListManager, IStorageElement, INamable
	{
		IDXFLayerInfo this[int index]{ get; }
	}
}
