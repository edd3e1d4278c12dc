/*
 * Wraps the canvas layer manager as an options object. It creates the manager on first use and
 * passes storage and copy calls on to it.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	public class CanvasLayerOptions : ICanvasLayerOptions
	{
		#region Fields

		private ICanvasLayerManager m_managerCanvasLayers;

		#endregion Fields

		#region Constructors

		public CanvasLayerOptions()
			: base()
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Reading or writing through LayerManager creates the default manager first if none
		/// exists. The stored layer state is then applied onto those defaults.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
			LayerManager.Read(astream, aiVersion);
		}

		public void Write(IStorageWriteStream astream)
		{
			LayerManager.Write(astream);
		}

		#endregion Methods

		#region ICloneable Members

		/// <summary>
		/// A manager that was never created stays null in the copy, so the copy also creates its
		/// default manager lazily. An existing one is cloned, so the two options objects do not
		/// share layer elements.
		/// </summary>
		public object Clone()
		{
			CanvasLayerOptions copiedCanvasLayerOptions = new CanvasLayerOptions();
			copiedCanvasLayerOptions.m_managerCanvasLayers = m_managerCanvasLayers == null ? null : (ICanvasLayerManager)m_managerCanvasLayers.Clone();

			return copiedCanvasLayerOptions;
		}

		#endregion

		#region ICopyFrom Members

		/// <summary>
		/// Copies layer state into this object's manager, which is created with defaults if needed.
		/// Any argument that is not a CanvasLayerOptions is ignored.
		/// </summary>
		public void CopyFrom(object layerOptions)
		{
			CanvasLayerOptions options = layerOptions as CanvasLayerOptions;
			if (options != null)
			{
				LayerManager.CopyFrom(options.m_managerCanvasLayers);
			}
		}

		#endregion Methods

		#region Properties

		public ICanvasLayerManager LayerManager
		{
			get
			{
				if (m_managerCanvasLayers == null)
				{
					m_managerCanvasLayers = new CanvasLayerElementManager();
				}
				return m_managerCanvasLayers;
			}
		}

		#endregion Properties

		#region INamable Members

		public string Name { get { return "CanvaseLayerOptions"; } }
		#endregion
	}
}
