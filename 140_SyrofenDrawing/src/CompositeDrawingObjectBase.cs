using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Abstract base class for all the drawing objects that needs to have a collection of
	/// other drawing objects.
	/// </summary>
	public abstract class CompositeDrawingObjectBase : DrawingObjectBase, ICompositeDrawingObject
	{	
		#region Data

		protected ArrayList m_drawingObjects;
		protected ArrayList m_annotation;

		#endregion

		#region Construction
		/// <summary>
		/// Creates new instance of <see cref="CompositeDrawingObjectBase"/> associating it with
		/// layer resource object and a unique id.
		/// </summary>
		/// <param name="id">Unique id of the drawing object.</param>
		/// <param name="layerDefinition">Layer resource object, which contains default symbology for 
		/// drawing objects on this layer.</param>
		internal CompositeDrawingObjectBase(int id,LayerDefinition layerDefinition):base(id,layerDefinition)
		{
			m_drawingObjects = new ArrayList(1);
			m_annotation = new ArrayList(1);
		}

		/// <summary>
		/// Creates new instance of <see cref="CompositeDrawingObjectBase"/> associating it with
		/// layer resource object.
		/// </summary>
		/// <param name="layerDefinition">Layer resource object, which contains default symbology for 
		/// drawing objects on this layer.</param>
		internal CompositeDrawingObjectBase(LayerDefinition layerDefinition):base(layerDefinition)
		{
			m_drawingObjects = new ArrayList(1);
			m_annotation = new ArrayList(1);
		}
		#endregion
		

		#region Equals and GetHashCode
		/// <summary>
		/// Computes a hash-code for <see cref="CompositeDrawingObjectBase"/>, which can be used in
		/// hash-based collections.
		/// </summary>
		/// <returns>Hash code for the object.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region IDrawingObject Members

		// This is one of the IDrawingObject methods that is implemented in this layer. It is implemented in this layer
		// because it is the same for all of the composite drawing objects. What is different between the various composite
		// drawing objects is how they get the sub-drawing objects and the annotation objects.
		public override GeometryRectangle GetDrawingRegion(IDrawingControl drawingControl)
		{
			// The array size is equal to all of the drawing objects plus the bounding region
			GeometryRectangle[] boundRects = new GeometryRectangle[this.DrawingObjects.Count + this.Annotation.Count + 1];

			// The first item in list will be the bounding rectangle
			boundRects[0] = this.GetBoundingBox(drawingControl);

			// Add the drawing objects rectangles into the array.
			int count = DrawingObjects.Count;
			
			// Slot 0 holds this object's own bounding box, so sub-object regions start at slot 1.
			for (int i=0; i < count; i++)
			{
				boundRects[i + 1] = ((IDrawingObject) DrawingObjects[i]).GetDrawingRegion(drawingControl);
			}

			// Add the annotation rectangles into the array.
			int j = DrawingObjects.Count + 1;

			// Annotation regions follow the sub-objects, e.g. 3 sub-objects put the first
			// annotation at slot 4; the array size of Count + Count + 1 keeps every slot filled.
			count = Annotation.Count;
			
			for (int i=0; i<count; i++)
			{
				boundRects[j+i] = ((IDrawingObject) Annotation[i]).GetDrawingRegion(drawingControl);
			}
			
			// Return the bound rect containing all above.
			return GetBoundingRect(boundRects);
		}

		#endregion

		public DrawingColor GetAnnotationColor()
		{
			DrawingColor annotationColor;

			if (!LayerDefinition.Drawing.ApplyColorCodingToText)
			{
				annotationColor = LayerDefinition.DefaultColor;
			}
			else
			{
				annotationColor = GetMainColor();
			}

			// Text is always drawn opaque, whichever colour source was chosen above.
			annotationColor.Alpha = 255;
			
			return annotationColor; 
		}

		public abstract DrawingColor GetMainColor();

		
		#region Appearance

		/// <summary>
		/// Returns an array list of sub drawing objects associated with this drawing
		/// object.
		/// </summary>
		/// <remarks>
		/// A complex object is defined as one that contains an ArrayList of other 
		/// drawing objects. Each of these other drawing objects are by default 
		/// defined by a specific <see cref="LayerDefinition"/>.
		/// </remarks>
		public ArrayList DrawingObjects
		{
			get { return m_drawingObjects; }
		}


		/// <summary>
		/// Returns an array list of drawing objects (most often text objects) with 
		/// this drawing object, but which are not associated with any layer.
		/// This array of drawing objects is useful for displaying additional information
		/// connected to this drawing object
		/// </summary>
		/// <remarks>
		/// A complex object is defined as one that contains an ArrayList of other 
		/// drawing objects. Each of these other drawing objects are by default 
		/// defined by a specific <see cref="LayerDefinition"/>.
		/// </remarks>
		public ArrayList Annotation
		{
			get { return m_annotation; }
		}
		#endregion

		#region ICompositeDrawingObject Members

		/// <summary>
		/// Adds a new drawing object to <see cref="DrawingObjects"/>. This new drawing
		/// object is defined by the <paramref name="symbol"/>, which can be obtained from
		/// any of the symbols in <see cref="LayerDefinition"/>
		/// </summary>
		/// <param name="symbol">The new subdrawing object will be based on the symbol.</param>
		/// <param name="id">The unique identifier for subdrawing object.</param>
		/// <returns>Interface pointer to the new drawing object which has been
		/// added to the collection.</returns>
		public IDrawingObject AddDrawingObject(DrawingSymbol symbol, int id)
		{
			// Create the appropriate drawing object according to the symbol
			IDrawingObject obj = this.m_layerDefinition.CreateSubDrawingObject(symbol, id);

			// The new sub-object takes on the parent's current active and selection state so it
			// matches siblings created earlier; objects added later by other means do not get
			// this.
			this.m_drawingObjects.Add(obj);
			obj.IsActive = IsActive;

			if (IsSelected)
			{
				obj.DrawingSelectionType	= DrawingSelectionType.Explicit;
				obj.CurrentIndexGroup		= IndexGroup.All;
			}

			// Only point objects pass their scale on to their sub-objects.
			if (this is IPointDrawingObject)
				obj.Scale = this.Scale;
			if (obj is IDecorationDrawingObject)
				((IDecorationDrawingObject)obj).SetColor(GetMainColor());
			return obj;
		}

		/// <summary>
		/// Adds a new Annotation to <see cref="Annotation"/>. This new annotation is defined 
		/// by the <paramref name="id"/> and <paramref name="isBoxed"/> and <paramref name="useMultiLine"/>properties.
		/// </summary>
		/// <param name="id">The unique identifier for new annotation.</param>
		/// <param name="isBoxed">Specifies whether annotation will have a background shade.</param>
		/// <param name="useMultiLine">Specifies whether the annotation will allow multiple lines or a single line.</param>
		/// <returns>Interface pointer to the new annotation, which has been added to
		/// the collection.</returns>
		public ITextDrawingObject AddAnnotation( AnnotationElementID id, bool isBoxed, bool useMultiLine )
		{
			// An existing annotation with the same annotation and element IDs is returned instead
			// of a new one, so repeated calls never add a duplicate; the flags passed in are then
			// ignored.
			foreach ( ITextDrawingObject obj in this.m_annotation )
			{
				if ( obj.AnnotationID == id.AnnotationID && obj.ID == id.ElementID )
				{
					return obj;
				}
			}

			ITextDrawingObject newTextObj = this.m_layerDefinition.CreateAnnotation(id, isBoxed, useMultiLine) ;
			m_annotation.Add( newTextObj );
			return newTextObj;
		}


		/// <summary>
		/// Removes drawingObject from <see cref="DrawingObjects"/>.
		/// </summary>
		/// <param name="drawingObject">The object to be removed from the list.</param>
		public void RemoveDrawingObject(IDrawingObject drawingObject)
		{
			this.DrawingObjects.Remove(drawingObject);
		}

		/// <summary>
		/// Removes an annotation from <see cref="Annotation"/>.
		/// </summary>
		/// <param name="drawingObject">The annotation to be removed from the list.</param>
		public void RemoveAnnotation(ITextDrawingObject drawingObject)
		{
			this.Annotation.Remove(drawingObject);
		}

		/// <summary>
		/// Removes the element at a specific index from <see cref="DrawingObjects"/>
		/// </summary>
		/// <param name="index"></param>
		public void RemoveDrawingObjectAt(int index)
		{
			this.DrawingObjects.RemoveAt(index);
		}

		/// <summary>
		/// Removes the annotation at a specific index from <see cref="Annotation"/>
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAnnotationAt(int index)
		{
			this.Annotation.RemoveAt(index);
		}
		#endregion


		#region IDrawingObject Members

		/// <summary>
		/// Gets or sets selection type of a drawing object. If user gets a 
		/// selection number for selection set for which separate processing needs to be done,
		/// she may use this number to apply her own type of selection mechanism\markup to 
		/// the selection.
		/// </summary>
		public override Syrofen.GraphicsLibrary.Support.DrawingSelectionType DrawingSelectionType
		{
			// Selection state is kept in the table module keyed by ID, not in a field on this
			// object.
			get { return GetTableModuleBasic().GetSelectedTypeAt(ID);}
			set
			{
				GetTableModuleBasic().SetSelectedTypeAt(ID, value);
				for (int i = 0; i < DrawingObjects.Count; i++)
				{
                    // Connection decorations work out their own selection state rather than
                    // copying the parent's value.
                    IDrawingObject obj = DrawingObjects[i] as IDrawingObject;
                    if(obj is IConnectionDecorationDrawingObject)
                        ((IConnectionDecorationDrawingObject)obj).UpdateSelectionState();
                    else
					    obj.DrawingSelectionType		= value;
				}
				for (int i = 0; i < Annotation.Count; i++)
				{
					ITextDrawingObject outtext = Annotation[i] as ITextDrawingObject;
					outtext.DrawingSelectionType	= value;
				}

			}
		}


		#endregion

		#region Storage

		/// <summary>
		/// Reads basic properties of the drawing objects, from a storage stream. 
		/// Drawing objects inherting from DrawingObjectBase, should override this method, to read 
		/// their specific properties, after invoking the base class method.
		/// </summary>		
		/// <param name="astream">Stream to read drawing object information from.</param>
		/// <param name="aiVersion">File format version number.</param>
		public override void Read(IStorageReadStream astream,int aiVersion)
		{
			// The base data must be read first because Write saves it first; the order of reads
			// must match Write exactly.
			base.Read( astream, aiVersion );

			// The stream is assumed to be binary; any other stream type would give null here and
			// fail on the first read.
			IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

			int count = stream.ReadInt();
			for (int i=0; i<count; i++)
			{
                // Each sub-object is stored as a type code followed by its own data, matching the
                // loop in Write.
                DrawingObjectType type = (DrawingObjectType)stream.ReadInt();
                DrawingObjectBase newOBj = DrawingObjectBase.New(type, m_layerDefinition);
                newOBj.Read(astream, aiVersion);
                // A connection decoration is not added to the sub-object list. If it starts at
                // this object it is reconnected and passed to the drawing's fixup manager;
                // otherwise it is dropped after being read, which still moves the stream past its
                // data.
                if (newOBj is ConnectionDecorationDrawingObject)
                {
                    ConnectionDecorationDrawingObject obj = (ConnectionDecorationDrawingObject)newOBj;
                    if (obj.StartDrawingObjectID == this.ID)
                    {
                        obj.ReconnectObject(this);
                        ((Drawing)LayerDefinition.Drawing).ConnectionFixupManager.Add(obj);
                    }
                }
                else {m_drawingObjects.Add(newOBj);}
			}

			int annotationCount = 0;
			// Files before version 2 store no annotation count, so they load with no annotations.
			if( aiVersion >= 2 )
			{
				annotationCount = stream.ReadInt();
			}
            for (int i = 0; i < annotationCount; i++)
            {
                DrawingObjectType type = DrawingObjectType.TextDrawingObject;
                // Files up to version 26 store no type code per annotation, and every annotation
                // is read as a text object.
                if (aiVersion > 26)
                    type = (DrawingObjectType)stream.ReadInt();
                IStorageAtom aio = DrawingObjectBase.New(type, m_layerDefinition);
                aio.Read(astream, aiVersion);
                m_annotation.Add(aio);
            }

		}

		/// <summary>
		/// Writes this drawing object to a storage stream. Drawing objects inherting from DrawingObjectBase, 
		/// should override this method, to write their specific properties, after invoking the base class method.
		/// </summary>
		/// <param name="astream">Stream to which drawing object information needs to be written.</param>
		public override void Write(IStorageWriteStream astream)
		{
			base.Write( astream );

			// Write always stores the annotation count and a type code for each annotation, so
			// files written here follow the newest layout that Read expects.
			IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

			// No. of sub drawing objects.
			int count = m_drawingObjects.Count;
			stream.Write( count );

			for (int i = 0; i < count; i++)
			{
				// Every entry must derive from DrawingObjectBase, or this cast throws.
				DrawingObjectBase obj	= (DrawingObjectBase) m_drawingObjects[i];
				
				stream.Write( (int)obj.StorageType );
				obj.Write( astream );
			}

			// No. of annotations
			int annotationCount = m_annotation.Count;
			stream.Write( annotationCount );

			for (int i = 0; i < annotationCount; i++)
			{
				DrawingObjectBase obj	= (DrawingObjectBase) m_annotation[i];

				stream.Write( (int)obj.StorageType );
				obj.Write( astream );
			}
		}
		#endregion



		#region Private and Internal methods
		/// <summary>
		/// Only the direct sub-objects are changed here; annotations are handled separately by
		/// SetIsActiveValueForAnnotation.
		/// </summary>
		protected void SetIsActiveValueForSubDrawingObjects(bool isActive)
		{
			int count = DrawingObjects.Count;
			for (int i=0; i<count; i++)
			{
				((IDrawingObject) DrawingObjects[i]).IsActive = isActive;
			}
		}

		
		protected void SetIsActiveValueForAnnotation(bool isActive)
		{
			int count = Annotation.Count;
			for (int i=0; i<count; i++)
			{
				((ITextDrawingObject) Annotation[i]).IsActive = isActive;
			}
		}
		#endregion
	}	
}
