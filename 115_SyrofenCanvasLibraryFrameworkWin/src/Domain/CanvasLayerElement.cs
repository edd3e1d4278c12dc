/*
 * Holds the display settings of one canvas layer: its type, label, visibility, active flag and
 * color. It stores them as XML attributes through the storage streams and copies them between
 * instances. The layer type can be set only by the constructor, Read, Clone or CopyFrom, because
 * LayerType has no setter. Write and Read use the same five attribute names, so the two methods
 * must be changed together.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	public class CanvasLayerElement : ICanvasLayerElement
	{
		#region Fields

		private CanvasLayerType m_layerType;
		private string m_stringLabel;
		private bool m_boolIsVisible;
		private bool m_boolIsActive;
		private DrawingColor m_DrawingColorColor;

		#endregion Fields

		#region Constructors

		public CanvasLayerElement()
			: base()
		{
		}

		/// <summary>
		/// The label, flags and color go through their property setters, but the layer type is
		/// written straight to the field because LayerType is read-only.
		/// </summary>
		public CanvasLayerElement(CanvasLayerType layerType, string label, bool isVisible, bool isActive, DrawingColor color)
		{
			m_layerType = layerType;
			Label = label;
			IsVisible = isVisible;
			IsActive = isActive;
			Color = color;
        }

		#endregion Constructors

		#region Methods

		/// <summary>
		/// The stream must be an IStorageXmlWriteStream, or the cast throws. The layer type is
		/// written as its integer value, and Read casts that value back.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
            IStorageXmlWriteStream modelWriteStream = (IStorageXmlWriteStream)astream;
            modelWriteStream.WriteAttribute("CanvasLayerType", (int)LayerType);
            modelWriteStream.WriteAttribute("Label", Label);
            modelWriteStream.WriteAttribute("IsVisible", IsVisible);
            modelWriteStream.WriteAttribute("IsActive", IsActive);
            modelWriteStream.WriteAttribute("Color", Color);
		}

		/// <summary>
		/// An attribute missing from the stream falls back to a default: the Annotation type, an
		/// empty label, visible, active and a new DrawingColor. The version argument is not used
		/// here.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
            IStorageXmlReadStream modelReadStream = (IStorageXmlReadStream)astream;
            // When the type attribute is missing, the element reads as an Annotation layer, so a
            // caller that matches layers by type applies these settings to the Annotation layer.
            m_layerType = (CanvasLayerType)modelReadStream.ReadIntAttribute("CanvasLayerType", (int)CanvasLayerType.Annotation);
            Label = modelReadStream.ReadStringAttribute("Label", string.Empty);
            IsVisible = modelReadStream.ReadBooleanAttribute("IsVisible", true);
            IsActive = modelReadStream.ReadBooleanAttribute("IsActive", true);
            Color = modelReadStream.ReadDrawingColorAttribute("Color", new DrawingColor());
		}

		#endregion Methods

		#region ICloneable Members

		/// <summary>
		/// Copies the backing fields directly into a new instance that was built with the
		/// parameterless constructor, so no property setter runs.
		/// </summary>
		public object Clone()
		{
			CanvasLayerElement copiedCanvasLayerElement = new CanvasLayerElement();
			copiedCanvasLayerElement.m_layerType = m_layerType;
			copiedCanvasLayerElement.m_stringLabel = m_stringLabel;
			copiedCanvasLayerElement.m_boolIsVisible = m_boolIsVisible;
			copiedCanvasLayerElement.m_boolIsActive = m_boolIsActive;
			copiedCanvasLayerElement.m_DrawingColorColor = m_DrawingColorColor;

			return copiedCanvasLayerElement;
		}

		#endregion

		#region ICopyFrom Members

		/// <summary>
		/// Any argument that is not a CanvasLayerElement, including null, makes the `as` cast yield
		/// null, and the call then does nothing.
		/// </summary>
		public void CopyFrom(object canvasLayerElement)
		{
			CanvasLayerElement layerElement = canvasLayerElement as CanvasLayerElement;
			if (layerElement != null)
			{
				m_layerType = layerElement.m_layerType;
				m_stringLabel = layerElement.m_stringLabel;
				m_boolIsVisible = layerElement.m_boolIsVisible;
				m_boolIsActive = layerElement.m_boolIsActive;
				m_DrawingColorColor = layerElement.m_DrawingColorColor;
			}
		}

		#endregion Methods

		#region Properties

		public CanvasLayerType LayerType
		{
			get { return m_layerType; }
		}

		public string Label
		{
			get { return m_stringLabel; }
			set { m_stringLabel = value; }
		}

		public bool IsVisible
		{
			get { return m_boolIsVisible; }
			set { m_boolIsVisible = value; }
		}

		public bool IsActive
		{
			get { return m_boolIsActive; }
			set { m_boolIsActive = value; }
		}

		public DrawingColor Color
		{
			get { return m_DrawingColorColor; }
			set { m_DrawingColorColor = value; }
		}

		#endregion Properties

		#region INamable Members

		public string Name { get { return "CanvasLayerElement"; } }

		#endregion
    }
}
