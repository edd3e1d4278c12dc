/*
 * Manages the fixed set of canvas layers for a profile view. The constructor always registers the
 * same thirteen layer types with their default labels, flags and colors, then indexes them by type
 * in a dictionary. The per-layer getters and setters, Read, Clone and CopyFrom all look elements
 * up through that dictionary, so they work only on the types registered here. Read never adds
 * elements; it overwrites the state of the existing ones. This keeps the list unchanged whatever
 * the stream holds.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	public class CanvasLayerElementManager : ObjectListManagerBase, ICanvasLayerManager
	{
		#region Fields

		/// <summary>
		/// Maps each layer type to its element in the base list. It is built by BuildLayerMap, and
		/// the LayerTypeToElementMap property rebuilds it if it is null.
		/// </summary>
		private IDictionary<CanvasLayerType, ICanvasLayerElement> m_layerTypeToElementMap;

		#endregion Fields

		#region Constructors

		public CanvasLayerElementManager()
			: base()
		{
			// Each Add passes five values in the order NewElement expects: type, label, visible,
			// active and color. Labels are looked up by key in TextManager.Current. EnergyGrade is
			// the only layer that starts hidden.
			Add(CanvasLayerType.Annotation, TextManager.Current["AnnotationLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.AnnotationTable, TextManager.Current["AnnotationTableLayerLabel"], true, true, new DrawingColor(169, 169, 169, 255));
			Add(CanvasLayerType.AnnotationTableText, TextManager.Current["AnnotationTableTextLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.EnergyGrade, TextManager.Current["EnergyGradeLayerLabel"], false, true, new DrawingColor(255, 0, 0, 255));
			Add(CanvasLayerType.Grid, TextManager.Current["GridLayerLabel"], true, true, new DrawingColor(169, 169, 169, 255));
			Add(CanvasLayerType.GridText, TextManager.Current["GridTextLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.GroundElevation, TextManager.Current["GroundElevationLayerLabel"], true, true, new DrawingColor(0, 255, 0, 255));
			Add(CanvasLayerType.HydraulicGrade, TextManager.Current["HydraulicGradeLayerLabel"], true, true, new DrawingColor(0, 0, 255, 255));
			Add(CanvasLayerType.Invert, TextManager.Current["InvertLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.Crown, TextManager.Current["CrownLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.Structure, TextManager.Current["StructureLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.Tap, TextManager.Current["TapLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));
			Add(CanvasLayerType.TapSide, TextManager.Current["TapSideLayerLabel"], true, true, new DrawingColor(0, 0, 0, 255));

			// Must run after every Add above, because the map is a snapshot of Elements() and
			// would miss any layer added later.
			BuildLayerMap();
		}

		#endregion Constructors

		#region Methods

		public override FieldCollection SupportedFields()
		{
			return new FieldCollection();
		}

		/// <summary>
		/// This getter and the type-keyed methods below index the dictionary directly. A layer type
		/// that is not in the map throws KeyNotFoundException.
		/// </summary>
		public bool IsActive(CanvasLayerType layerType)
		{
			return LayerTypeToElementMap[layerType].IsActive;
		}

		public void IsActive(CanvasLayerType layerType, bool isActive)
		{
			((CanvasLayerElement)LayerTypeToElementMap[layerType]).IsActive = isActive;
		}

		public bool IsVisible(CanvasLayerType layerType)
		{
			return LayerTypeToElementMap[layerType].IsVisible;
		}

		public void IsVisible(CanvasLayerType layerType, bool isVisible)
		{
			((CanvasLayerElement)LayerTypeToElementMap[layerType]).IsVisible = isVisible;
		}

		public DrawingColor DrawingColor(CanvasLayerType layerType)
		{
			return LayerTypeToElementMap[layerType].Color;
		}

		public void DrawingColor(CanvasLayerType layerType, DrawingColor color)
		{
			LayerTypeToElementMap[layerType].Color = color;
		}

		public string Label(CanvasLayerType layerType)
		{
			return LayerTypeToElementMap[layerType].Label;
		}

		/// <summary>
		/// Writes a Layers element with a Count attribute, then one child per element named I_0,
		/// I_1 and so on. Each child carries that layer's attributes.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
            IStorageXmlWriteStream modelWriteStream = (IStorageXmlWriteStream)astream;
            modelWriteStream.WriteStartElement("Layers");
            modelWriteStream.WriteAttribute("Count", Count);

			for (int i = 0; i < Count; i++)
			{
                ICanvasLayerElement canvasLayerElement = (ICanvasLayerElement)Elements()[i];
                modelWriteStream.WriteStartElement("I_" + i.ToString());
                canvasLayerElement.Write(astream);
                modelWriteStream.WriteEndElement();
            }

            modelWriteStream.WriteEndElement();
        }

		/// <summary>
		/// Reading follows the Write layout: it steps onto Layers, reads Count, then steps onto
		/// each child and reads it into a temporary element. The stored settings are applied to the
		/// existing element of the same type. With a Count of zero, only the two outer
		/// NextContentNode calls run.
		/// </summary>
		public void Read(IStorageReadStream astream, int aiVersion)
		{
            IStorageXmlReadStream modelReadStream = (IStorageXmlReadStream)astream;
            modelReadStream.NextContentNode();
            int count = modelReadStream.ReadIntAttribute("Count", 0);
            for (int i = 0; i < count; i++)
            {
                CanvasLayerElement canvasLayerElement = new CanvasLayerElement();
                modelReadStream.NextContentNode();
                canvasLayerElement.Read(astream, aiVersion);
                // A layer type in the stream that has no registered element throws
                // KeyNotFoundException at this lookup.
                CanvasLayerElement thisEelement = (CanvasLayerElement)LayerTypeToElementMap[canvasLayerElement.LayerType];
                // Stored labels are applied only when the version passed in is at least 5. For
                // older data the layer keeps the localized label set in the constructor.
                if (aiVersion >= 5)
                {
                    thisEelement.Label = canvasLayerElement.Label;
                }
                // These calls go through the manager's own setters, so the flags and color land on
                // the registered element and the temporary one is discarded.
                IsActive(canvasLayerElement.LayerType, canvasLayerElement.IsActive);
                IsVisible(canvasLayerElement.LayerType, canvasLayerElement.IsVisible);
                DrawingColor(canvasLayerElement.LayerType, canvasLayerElement.Color);
            }
            // Moves past the closing Layers node so the stream is left positioned for the caller's
            // next section.
            modelReadStream.NextContentNode();
        }

		#endregion Methods

		#region ICloneable Members

		/// <summary>
		/// Builds a fresh manager with the default layers, then overwrites each of its layers with
		/// this manager's state for the same type. The copy gets its own elements and map.
		/// </summary>
		public object Clone()
		{
			CanvasLayerElementManager copiedCanvasLayerElementManager = new CanvasLayerElementManager();
			foreach (KeyValuePair<CanvasLayerType, ICanvasLayerElement> pair in copiedCanvasLayerElementManager.LayerTypeToElementMap)
			{
				pair.Value.CopyFrom(LayerTypeToElementMap[pair.Key]);
			}

			return copiedCanvasLayerElementManager;
		}

		#endregion

		#region ICopyFrom Members

		/// <summary>
		/// Copies each layer's state from the other manager by type into this manager's existing
		/// elements. Any argument that is not a CanvasLayerElementManager leaves this manager
		/// unchanged.
		/// </summary>
		public void CopyFrom(object canvasLayerManager)
		{
			CanvasLayerElementManager layerManager = canvasLayerManager as CanvasLayerElementManager;
			if (layerManager != null)
			{
				foreach (KeyValuePair<CanvasLayerType, ICanvasLayerElement> pair in LayerTypeToElementMap)
				{
					pair.Value.CopyFrom(layerManager.LayerTypeToElementMap[pair.Key]);
				}
			}
		}

		#endregion Methods

		#region ObjectListManagerBase Overrides

		public override Type ElementType
		{
			get { return typeof(CanvasLayerElement); }
		}

		#endregion ObjectListManagerBase Members

		#region ICanvasLayerManager Members

		public IList<ICanvasLayerElement> Layers
		{
			get { return new List<ICanvasLayerElement>(); }
		}

		public int LayerCount
		{
			get { return Layers.Count; }
		}

		#endregion ICanvasLayerManager Members

		#region INamable Members

		public string Name { get { return "CanvasLayerElementManager"; } }

		#endregion ObjectListManagerBase Members

		#region ObjectListManagerBase Overrides

		/// <summary>
		/// Called for each Add. Any argument count other than five throws IndexOutOfRangeException,
		/// and wrong argument types fail at the casts.
		/// </summary>
		protected override object NewElement(object[] aarrayArgs)
		{
			if (aarrayArgs.Length != 5)
			{
				throw new IndexOutOfRangeException();
			}

			return new CanvasLayerElement((CanvasLayerType)aarrayArgs[0], (string)aarrayArgs[1], (bool)aarrayArgs[2], (bool)aarrayArgs[3], (DrawingColor)aarrayArgs[4]);
		}
		#endregion ObjectListManagerBase Overrides

		#region Helper Methods

		/// <summary>
		/// If two elements shared a layer type, the later one in the list would replace the earlier
		/// one in the map.
		/// </summary>
		private void BuildLayerMap()
		{
			System.Collections.IList elements = Elements();
			m_layerTypeToElementMap = new Dictionary<CanvasLayerType, ICanvasLayerElement>(elements.Count);
			foreach (ICanvasLayerElement layerElement in elements)
			{
				m_layerTypeToElementMap[layerElement.LayerType] = layerElement;
			}
		}

		#endregion Helper Methods

		#region Properties

		/// <summary>
		/// Lazily rebuilds the map from the current elements if it has not been built.
		/// </summary>
		private IDictionary<CanvasLayerType, ICanvasLayerElement> LayerTypeToElementMap
		{
			get
			{
				if (m_layerTypeToElementMap == null)
				{
					BuildLayerMap();
				}
				return m_layerTypeToElementMap;
			}
		}

		#endregion Properties
	}
}
