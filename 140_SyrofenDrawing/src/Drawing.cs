namespace Syrofen.Drawing
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Syrofen.Support.User;
	using Syrofen.Support.Support;
	using Syrofen.Support.Library;
	using Syrofen.GraphicsLibrary.Support;
	using Syrofen.Mapping;



	/// <summary>
	/// Summary description for Drawing.
	/// </summary>
	public class Drawing : IDrawing, System.IDisposable
	{
		#region Private Members


		#region Member Variables

		private const double DEFAULT_DRAWING_SCALE_IN_FEET = 40.0;
		private const float DEFAULT_AFTER_DRAW_LINE_WIDTH = 5;
		private const float DEFAULT_AFTER_DRAW_POINT_SIZE = 12;
		private const float DEFAULT_AFTER_DRAW_STIPPLEDLINE_WIDTH = 5;
		IFontInfo m_fontInfo;
		ITextOptionsQuery m_textOptionsQuery;
		System.IntPtr m_hdc = System.IntPtr.Zero;

		ICoordinateTransformer m_coordinateTransformer;
		ConnectionFixupManager m_connectionFixupManager;
		GetBitmapCallback m_getBitmapCallback;
		GetMetafilesCallback m_getMetafilesCallback;
		GetMetafileFromBoundsCallback m_getMetafileFromBoundsCallback;
		GetColorCodingLegendDrawingDataDelegate m_getNewColorCodingLegendDrawingData;
		UpdateDrawingOptionsCallback m_updateDrawingOptionsCallback;
		GetCurrentViewWindowCallback m_getCurrentViewWindowCallback;
		SetCurrentViewWindowCallback m_setCurrentViewWindowCallback;
		int m_referenceCount;

		System.Collections.ArrayList m_layerDefinitions = new System.Collections.ArrayList();

		GeometryRectangle m_damagedRegion = GeometryRectangle.Empty;
		GeometryRectangle m_backgroundExtents = GeometryRectangle.Empty;
		double m_drawingScaleInFeet = DEFAULT_DRAWING_SCALE_IN_FEET;
		double m_textHeightMultiplier = 1.0;
		double m_symbolSizeMultiplier = 1.0;
		bool m_alignTextWithPipes = true;
		bool m_applyColorCodingToText = true;
		bool m_elementTypeIDsWereChanged = false;
		IDrawingObjectSelection m_drawingObjectSelection = new DrawingObjectSelection();
		bool m_allowRefresh = true;
		GeometryPoint m_startingViewWindowLowerLeft = GeometryPoint.Empty;
		GeometryPoint m_startingViewWindowUpperRight = GeometryPoint.Empty;

		System.Collections.ArrayList m_contourDrawingDataList = new ArrayList();
		System.Collections.ArrayList m_afterDrawDataList = new ArrayList();

		GeometryPoint m_drawingOffset = GeometryPoint.Empty;
		bool m_DrawingOffsetIsFixed = false;

		Dictionary<int, System.Collections.Generic.List<ConnectionDecorationInfo>> m_stopIdToConnectionDecorationsInfosMap = new Dictionary<int,List<ConnectionDecorationInfo>>();
		#endregion

		#region Events

		/// <summary>
		/// Occurs when something happens to the drawing that requires it to be refreshed.
		/// </summary>
		public event DrawingChangedEventHandler DrawingChanged;

		/// <summary>
		/// Occurs when a property is changed for a DrawingObject that affects its geometry.
		/// </summary>
		public event GeometryChangedEventHandler GeometryChanged;

		/// <summary>
		/// Occurs when user interaction with the dataset is cancelled.
		/// </summary>
		public event DrawingInteractionCancelledEventHandler DrawingInteractionCancelled;

		/// <summary>
		/// Occurs when the current view window changes.
		/// </summary>
		public event System.EventHandler CurrentViewWindowChanged;
		
		///<summary>
		///Occurs when a observer of AerialViewWindowManager wants to redraw the AerialViewWindow
		///</summary>
		public event System.EventHandler RedrawAerialViewWindowRequested;

		/// <summary>
		/// Occurs when the font is changed for the drawing.
		/// </summary>
		public event System.EventHandler FontChanged;

		/// <summary>
		/// Occurs when the DrawingOffset is changed.
		/// </summary>
		public event DrawingOffsetChangedEventHandler DrawingOffsetChanged;

		#endregion

		#endregion

		#region Constructors
		public Drawing()
		{
			m_connectionFixupManager = new ConnectionFixupManager( this );
			m_getNewColorCodingLegendDrawingData = new GetColorCodingLegendDrawingDataDelegate( this.DefaultGetNewColorCodingLegendDrawingData );
			this.DrawingOffsetChanged += new DrawingOffsetChangedEventHandler(Drawing_DrawingOffsetChanged);
		}

		/// <summary>
		/// The Destructor of the Drawing.
		/// </summary>
		~Drawing()
		{
			// The finalizer only disposes layers. It does not release layer event links.
			ReleaseResources();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Layers are replaced without being disposed. Contour data, after-draw data, selection and
		/// the offset are left as they were.
		/// </summary>
		public void Clear()
		{
			m_layerDefinitions = new System.Collections.ArrayList();
			m_fontInfo = null;
			m_hdc = System.IntPtr.Zero;
			m_textOptionsQuery = null;
			m_damagedRegion = GeometryRectangle.Empty;
		}

		/// <summary>
		/// Used to confirm connection decorations are still valid (and should still be
		/// displayed) after an event that could invaildate them (moving nodes or start links).
		/// </summary>
		public void ValidateConnectionDecorations()
		{
			// Every layer must be a LayerDefinition, or the call is made on null and throws.
			foreach (ILayerDefinition layerDefinition in GetLayerDefinitions())
			{
				(layerDefinition as LayerDefinition).ValidateConnectionDecorations();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the DrawingOffset property is able to be changed or not.
		/// Used when serializing to force deserialization to occur with a fixed DrawingOffset.
		/// </summary>
		public bool DrawingOffsetIsFixed
		{
			get	{ return m_DrawingOffsetIsFixed; }
			set { m_DrawingOffsetIsFixed = value; }
		}

		#endregion

		#region Notification Methods

		public void NotifyDrawingChanged( bool clearSelection )
		{
			OnDrawingChanged( clearSelection );
		}

		public void NotifyDrawingInteractionCancelled()
		{
			OnDrawingInteractionCancelled();
		}

		public void NotifyGeometryChanged( IDrawingObject drawingObject )
		{
			OnGeometryChanged( drawingObject, false );
		}
		public void NotifyGeometryChanged( IDrawingObject drawingObject, bool refreshHighlight )
		{
			OnGeometryChanged( drawingObject, refreshHighlight );
		}

		public void NotifyCurrentViewWindowChanged()
		{
			OnCurrentViewWindowChanged();
		}
		
		public void NotifyRedrawAerialViewWindowRequested()
		{
			OnRedrawAerialViewWindowRequested();
		}
	
		private void OnDrawingChanged( bool clearSelection )
		{
			if( this.DrawingChanged != null )
			{
				// Handlers receive everything damaged since the last notification. The region is
				// cleared afterwards even when no one is subscribed, so each damaged area is
				// reported once.
				this.DrawingChanged( this, new DrawingChangedEventArgs( this.DamagedRegion, clearSelection ) );
			}

			ClearDamagedRegion();
		}

		private void OnDrawingInteractionCancelled()
		{
			if( this.DrawingInteractionCancelled != null )
			{
				this.DrawingInteractionCancelled( this, new DrawingInteractionCancelledEventArgs() );
			}
		}

		private void OnGeometryChanged( IDrawingObject drawingObject, bool refreshHighlight )
		{
			if( this.GeometryChanged != null )
				this.GeometryChanged( this, new GeometryChangedEventArgs( drawingObject, refreshHighlight ) );
		}

		private void OnCurrentViewWindowChanged()
		{
			if( this.CurrentViewWindowChanged != null )
				this.CurrentViewWindowChanged( this, System.EventArgs.Empty );
		}
		
		private void OnRedrawAerialViewWindowRequested()
		{
			if ( this.RedrawAerialViewWindowRequested != null )
				this.RedrawAerialViewWindowRequested( this, System.EventArgs.Empty );
		}
		
		#endregion

		#region Damaged Region Methods

		private GeometryRectangle DamagedRegion
		{
			get { return m_damagedRegion; }
		}

		private bool HasDamagedRegion()
		{
			// A region with zero width and zero height counts as no damage, so the next
			// DamageRegion replaces it.
			return m_damagedRegion.Width > 0 || m_damagedRegion.Height > 0;
		}

		private void ClearDamagedRegion()
		{
			m_damagedRegion = GeometryRectangle.Empty;
		}

		public void DamageRegion( GeometryRectangle rectangle )
		{
			if( HasDamagedRegion() )
			{
				m_damagedRegion = Union( m_damagedRegion, rectangle );
			}
			else
			{
				// The first damage replaces the empty region. A union would stretch the box out to
				// the empty rectangle's position.
				m_damagedRegion = rectangle;						
			}
		}

		/// <summary>
		/// Builds the box from the smaller Left and Top and the larger Right and Bottom. For
		/// example, lefts 0 and 5 with rights 10 and 15 give X = 0 and Width = 15.
		/// </summary>
		private GeometryRectangle Union( GeometryRectangle rect1, GeometryRectangle rect2 )
		{
			double minXValue = Math.Min( rect1.Left, rect2.Left );
			double maxXValue = Math.Max( rect1.Right, rect2.Right );
			double minYValue = Math.Min( rect1.Top, rect2.Top );
			double maxYValue = Math.Max( rect1.Bottom, rect2.Bottom );
			return new GeometryRectangle( minXValue, minYValue, ( maxXValue - minXValue ), ( maxYValue - minYValue ) );
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Releases resources held by this Drawing.
		/// </summary>
		public void Dispose()
		{
			// Layer event links are released on every Dispose, even when the reference count keeps
			// the layers alive.
			ReleaseInternationalTextSupportEnabledChangedEvent();

			// Resources are freed only when the count reaches zero. The count never goes below
			// zero, so a Drawing that was never incremented is released on its first Dispose.
			if( this.DecrementReferenceCount() == 0 )
			{
				ReleaseResources();
				// Finalization is skipped only after the layers are released. If Dispose leaves
				// the count above zero, the finalizer still runs later.
				System.GC.SuppressFinalize(this);
			}
		}

		#endregion

		#region Coordinate Methods

		/// <summary>
		/// Converts a world coordinate into a physical coordinate.
		/// </summary>
		/// <param name="coordinate">A world coordinate.</param>
		/// <returns>A physical coordinate.</returns>
		public GeometryPoint ConvertWorldToPhysicalCoordinate( GeometryPoint coordinate )
		{
			return ConvertWorldToPhysicalCoordinate( coordinate, this.DrawingOffset );
		}

		/// <summary>
		/// Converts a world coordinate into a physical coordinate.
		/// </summary>
		/// <param name="coordinate">A world coordinate.</param>
		/// <param name="drawingOffset">The offset between the world and physical coordinate systems.</param>
		/// <returns>A physical coordinate.</returns>
		public GeometryPoint ConvertWorldToPhysicalCoordinate( GeometryPoint coordinate, GeometryPoint drawingOffset )
		{
			// World to physical adds the offset, and physical to world subtracts it. With offset
			// (100,-50), world (10,20) becomes physical (110,-30).
			coordinate.MoveBy( drawingOffset.X, drawingOffset.Y );
			return coordinate;
		}
		
		/// <summary>
		/// Converts an array of world coordinates into a series of physical coordinates.
		/// </summary>
		/// <param name="coordinates">An array of world coordinates.</param>
		/// <returns>An array of physical coordinates.</returns>
		public GeometryPoint[] ConvertWorldToPhysicalCoordinates( GeometryPoint[] coordinates )
		{
			return ConvertWorldToPhysicalCoordinates( coordinates, this.DrawingOffset );
		}

		/// <summary>
		/// Converts an array of world coordinates into a series of physical coordinates.
		/// </summary>
		/// <param name="coordinates">An array of world coordinates.</param>
		/// <param name="drawingOffset">The offset between the world and physical coordinate systems.</param>
		/// <returns>An array of physical coordinates.</returns>
		public GeometryPoint[] ConvertWorldToPhysicalCoordinates( GeometryPoint[] coordinates, GeometryPoint drawingOffset )
		{
			// A null array gives null. Otherwise a new array of the same length is returned.
			if( coordinates == null )
				return null;

			GeometryPoint[] devicePoints = new GeometryPoint[coordinates.Length];
			for( int i =0; i < devicePoints.Length; i++ )
			{
				devicePoints[i] = ConvertWorldToPhysicalCoordinate( coordinates[i], drawingOffset );
			}

			return devicePoints;
		}

		/// <summary>
		/// Converts a physical coordinate into a world coordinate.
		/// </summary>
		/// <param name="coordinate">A physical coordinate.</param>
		/// <returns>A world coordinate.</returns>
		public GeometryPoint ConvertPhysicalToWorldCoordinate( GeometryPoint coordinate )
		{
			return ConvertPhysicalToWorldCoordinate( coordinate, this.DrawingOffset );
		}

		/// <summary>
		/// Converts a physical coordinate into a world coordinate.
		/// </summary>
		/// <param name="coordinate">A physical coordinate.</param>
		/// <param name="drawingOffset">The offset between the world and physical coordinate systems.</param>
		/// <returns>A world coordinate.</returns>
		public GeometryPoint ConvertPhysicalToWorldCoordinate( GeometryPoint coordinate, GeometryPoint drawingOffset )
		{
			coordinate.MoveBy( -1.0 * drawingOffset.X, -1.0 * drawingOffset.Y );
			return coordinate;
		}
		
		/// <summary>
		/// Converts an array of physical coordinates into a series of world coordinates.
		/// </summary>
		/// <param name="coordinates">An array of physical coordinates.</param>
		/// <returns>An array of world coordinates.</returns>
		public GeometryPoint[] ConvertPhysicalToWorldCoordinates( GeometryPoint[] coordinates )
		{
			return ConvertPhysicalToWorldCoordinates( coordinates, this.DrawingOffset );
		}

		/// <summary>
		/// Converts an array of physical coordinates into a series of world coordinates.
		/// </summary>
		/// <param name="coordinates">An array of physical coordinates.</param>
		/// <param name="drawingOffset">The offset between the world and physical coordinate systems.</param>
		/// <returns>An array of world coordinates.</returns>
		public GeometryPoint[] ConvertPhysicalToWorldCoordinates( GeometryPoint[] coordinates, GeometryPoint drawingOffset )
		{
			if( coordinates == null )
				return null;

			GeometryPoint[] worldPoints = new GeometryPoint[coordinates.Length];
			for( int i =0; i < worldPoints.Length; i++ )
			{
				worldPoints[i] = ConvertPhysicalToWorldCoordinate( coordinates[i], drawingOffset );
			}

			return worldPoints;
		}

		/// <summary>
		/// Sets the offset between the physical and world coordinate systems, based on a physical offset.
		/// </summary>
		/// <param name="drawingOffset">An offset into the drawing (measured in pixels).</param>
		public void SetDrawingOffset( GeometryPoint drawingOffset )
		{
			SetDrawingOffset( drawingOffset, false );
		}

		/// <summary>
		/// Updates the drawing offset if necessary.
		/// </summary>
		public bool UpdateDrawingOffsetIfNecessary( GeometryPoint offset )
		{
			if( !ShouldUpdateDrawingOffset( offset ) )
			{
				return false;
			}
			SetDrawingOffset( offset );
			return true;
		}

		/// <summary>
		/// Only the current offset decides the answer. The proposed offset is not looked at, so an
		/// offset is taken only while none is set.
		/// </summary>
		private bool ShouldUpdateDrawingOffset( GeometryPoint offset )
		{
			if( this.DrawingOffset.IsEmpty )
			{
				return true;
			}
			return false;
		}
		#endregion

		#region LayerDefinition methods
	
		/// <summary>
		/// Gets all LayerDefinitions.
		/// </summary>
		/// <returns>An array of LayerDefinitions.</returns>
		public ILayerDefinition[] GetLayerDefinitions()
		{			
			return m_layerDefinitions.ToArray( typeof( ILayerDefinition ) ) as ILayerDefinition[];
		}
		
		/// <summary>
		/// Gets the <see cref="ILayerDefinition" /> at a specified index
		/// </summary>
		public ILayerDefinition GetLayerDefinitionAt( int index )
		{			
	
			return m_layerDefinitions[ index ] as ILayerDefinition;
		}
	
		/// <summary>
		/// Gets the first LayerDefinition in the collection.  If no LayerDefinitions exist, null
		/// is returned.
		/// </summary>
		/// <returns>The instance of LayerDefinition.</returns>
		public ILayerDefinition GetFirstLayerDefinition()
		{
			if( m_layerDefinitions == null || m_layerDefinitions.Count == 0 )
			{
				return null;
			}
			return ( ILayerDefinition ) m_layerDefinitions[ 0 ];
		}

		/// <summary>
		/// Gets all LayerDefinitions in the IDrawing object that are marked as new.
		/// </summary>
		/// <returns>An array of LayerDefinitions.</returns>
		public ILayerDefinition[] GetNewLayerDefinitions()
		{
			ArrayList defs = new ArrayList( m_layerDefinitions.Count );
			
			for( int i = 0; i < m_layerDefinitions.Count; i++ )
			{
				// Every layer must be a LayerDefinition for this cast.
				if( ( ( LayerDefinition ) m_layerDefinitions[ i ] ).IsNew )
				{
					defs.Add( m_layerDefinitions[ i ] );
				}
			}
			if( defs.Count > 0 )
			{
				return ( ( ILayerDefinition[] ) defs.ToArray( typeof ( ILayerDefinition ) ) );
			}
			else
			{
				return new ILayerDefinition[ 0 ];
			}
		}

		/// <summary>
		/// Gets the LayerDefinition with the specified element type ID.  LayerDefinition
		/// objects represent specific domain object types.
		/// </summary>
		/// <param name="elementTypeID">The element type ID of the object to gets the
		/// LayerDefinition for.</param>
		/// <returns>The LayerDefinition reprsenting the domain type, or null if it doesn't exist.</returns>
		public ILayerDefinition GetLayerDefinition( int elementTypeID )
		{
			ILayerDefinition layerDefinition = null;
			for( int i = 0; i < m_layerDefinitions.Count; i++ )
			{
				ILayerDefinition def = m_layerDefinitions[ i ] as ILayerDefinition;
				// The first layer with a matching element type wins.
				if( def.ElementTypeID == elementTypeID )
				{
					layerDefinition = def;
					break;
				}
			}
			return layerDefinition;
		}

		/// <summary>
		/// Adds a LayerDefinition to the collection.
		/// </summary>
		/// <param name="layerDefinition">The LayerDefinition to add.</param>
		public void AddLayerDefinition( ILayerDefinition layerDefinition )
		{
			// The rule kept by all layer edits is that each layer's Index equals its position in
			// the list.
			int index = m_layerDefinitions.Add( layerDefinition );
			layerDefinition.Index = index;
		}

		/// <summary>
		/// Inserts the <see cref="ILayerDefinition" /> into the collection at the specified index
		/// </summary>
		public void InsertLayerDefinition( ILayerDefinition layerDefinition, int index )
		{
			// Layers from the inserted position to the end are renumbered.
			m_layerDefinitions.Insert( index, layerDefinition );
			layerDefinition.Index = index;
			for( int i = index + 1;  i < m_layerDefinitions.Count; i++ )
			{
				ILayerDefinition updatedDef = m_layerDefinitions[ i ] as ILayerDefinition;
				updatedDef.Index = i;
			}
		}

		/// <summary>
		/// Removes a LayerDefinition from the collection.
		/// </summary>
		/// <param name="layerDefinition">The LayerDefinition to remove.</param>
		public void RemoveLayerDefinition( ILayerDefinition layerDefinition )
		{
			m_layerDefinitions.Remove( layerDefinition );
			// Renumbering starts at the removed layer's stored Index, so that Index must be right
			// when this is called. If the layer is not in the list, Remove does nothing and the
			// loop only rewrites correct indices.
			for( int i = layerDefinition.Index; i < m_layerDefinitions.Count; i++ )
			{
				ILayerDefinition updatedDef = m_layerDefinitions[ i ] as ILayerDefinition;
				updatedDef.Index = i;
			}
		}

		/// <summary>
		/// Removes the <see cref="ILayerDefinition" /> from the collection at the specified index
		/// </summary>
		public void RemoveLayerDefinitionAt( int index )
		{
			// An index outside the list makes RemoveAt throw before any renumbering.
			m_layerDefinitions.RemoveAt( index );
			for( int i = index; i < m_layerDefinitions.Count; i++ )
			{
				ILayerDefinition updatedDef = m_layerDefinitions[ i ] as ILayerDefinition;
				updatedDef.Index = i;
			}
		}

		/// <summary>
		/// Gets the index of a LayerDefinition, or -1 if it doesn't exist.
		/// </summary>
		/// <param name="layerDefinition">The LayerDefinition to get the index for.</param>
		/// <returns>The index of the LayerDefinition in the collection.</returns>
		public int IndexOfLayerDefinition( ILayerDefinition layerDefinition )
		{
			if( layerDefinition == null )
			{
				return -1;
			}
			return m_layerDefinitions.IndexOf( layerDefinition );
		}

		/// <summary>
		/// Gets the number of LayerDefinitions in the collection.
		/// </summary>
		public int LayerDefinitionCount
		{
			get
			{
				return m_layerDefinitions.Count;
			}
		}
		#endregion

		#region Methods - Drawing Object Search

		/// <summary>
		/// Searches through layers for a node.
		/// </summary>
		/// <param name="id">Node ID to be searched.</param>
		/// <returns>Node Drawing Object or null if Node ID is not found on layer defenition.</returns>
		public INodeDrawingObject FindNodeInLayers( int id )
		{
			return FindDrawingObjectInLayers( id ) as INodeDrawingObject;
		}

		/// <summary>
		/// Searches through layers for a drawing object.
		/// </summary>
		/// <param name="id">Drawing Object ID to be searched.</param>
		/// <param name="includeNonDomainLayers">Whether layers with a negative element type ID are searched too.</param>
		/// <returns>Drawing Object or null if Drawing Object ID is not found on layer definition.</returns>
		public IDrawingObject FindDrawingObjectInLayers( int id, bool includeNonDomainLayers )
		{
			IDrawingObject drawingObject = null;
			for( int i = 0; i < m_layerDefinitions.Count; i++ )
			{
				ILayerDefinition layerDefinition = m_layerDefinitions[ i ] as ILayerDefinition;
				// Layers with a negative element type id are skipped unless they are asked for.
				// The first layer that holds the id wins.
				if( !includeNonDomainLayers && layerDefinition.ElementTypeID < 0 )
				{
					continue;
				}
				IDrawingObject foundDrawingObject = layerDefinition.GetDrawingObject( id );
				if( foundDrawingObject != null ) 
				{
					drawingObject = foundDrawingObject;
					break;
				}
			}
			return drawingObject;
		}

		/// <summary>
		/// Searches through layers for a drawing object.
		/// </summary>
		/// <param name="id">Drawing Object ID to be searched.</param>
		/// <returns>Drawing Object or null if Drawing Object ID is not found on layer definition.</returns>
		public IDrawingObject FindDrawingObjectInLayers( int id )
		{
			return FindDrawingObjectInLayers( id, false );
		}
		#endregion

		#region Methods - IDrawingObject Selection

		/// <summary>
		/// Adds item(s) to the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of DrawingObject IDs that are to be put on the selected DrawingObject collection.</param>
		public void AddSelection( HmIDCollection ids )
		{
			// A null ids throws here. Ids with no drawing object on a domain layer are dropped
			// without notice.
			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);

			for( int i = 0; i < ids.Count; i++ )
			{
				IDrawingObject drawingObject = FindDrawingObjectInLayers( ids[ i ] );
				if( drawingObject != null )
				{
					selectedDrawingObjects.Add( drawingObject );
				}
			}

			this.DrawingObjectSelection.AddSelection( selectedDrawingObjects );
		}

		/// <summary>
		/// Adds item(s) to the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of IDs of DrawingObjects that are to be put on the
		/// selected DrawingObject collection.</param>
		public void AddSelectionExact( HmIDCollection ids )
		{
			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);

			for( int i = 0; i < ids.Count; i++ )
			{
				IDrawingObject drawingObject = FindDrawingObjectInLayers( ids[ i ] );
				if( drawingObject != null )
				{
					selectedDrawingObjects.Add( drawingObject );
				}
			}

			this.DrawingObjectSelection.AddSelectionExact( selectedDrawingObjects );
		}

		/// <summary>
		/// Adds item(s) to the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of DrawingObject IDs that are to be put on the selected DrawingObject collection.</param>
		public void AddSelection( int elementTypeId, HmIDCollection ids )
		{
			// The overloads that take an element type return quietly on null ids, an unknown layer
			// or no objects found.
			if( ids == null )
				return;

			ILayerDefinition layerDefinition = GetLayerDefinition( elementTypeId );
			if( layerDefinition == null )
				return;

			IDrawingObject[] drawingObjects = layerDefinition.GetDrawingObjects( ids );
			if( drawingObjects == null )
				return;

			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);
			selectedDrawingObjects.AddRange( drawingObjects );

			this.DrawingObjectSelection.AddSelection( selectedDrawingObjects );
		}

		/// <summary>
		/// Adds item(s) to the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of IDs of DrawingObjects that are to be put on the
		/// selected DrawingObject collection.</param>
		public void AddSelectionExact( int elementTypeId, HmIDCollection ids )
		{
			if( ids == null )
				return;

			ILayerDefinition layerDefinition = GetLayerDefinition( elementTypeId );
			if( layerDefinition == null )
				return;

			IDrawingObject[] drawingObjects = layerDefinition.GetDrawingObjects( ids );
			if( drawingObjects == null )
				return;

			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);
			selectedDrawingObjects.AddRange( drawingObjects );

			this.DrawingObjectSelection.AddSelectionExact( selectedDrawingObjects );
		}

		/// <summary>
		/// Removes item(s) to the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of DrawingObject IDs that are to be removed from the selected DrawingObject collection.</param>
		public void RemoveSelection( HmIDCollection ids )
		{
			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);

			for( int i = 0; i < ids.Count; i++ )
			{
				IDrawingObject drawingObject = FindDrawingObjectInLayers( ids[ i ] );
				if( drawingObject != null )
				{
					selectedDrawingObjects.Add( drawingObject );
				}
			}

			this.DrawingObjectSelection.RemoveSelection( selectedDrawingObjects );
		}

		/// <summary>
		/// Removes item(s) from the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of IDs of DrawingObjects that are to be removed from the
		/// selected DrawingObject collection.</param>
		public void RemoveSelectionExact( HmIDCollection ids )
		{
			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);

			for( int i = 0; i < ids.Count; i++ )
			{
				IDrawingObject drawingObject = FindDrawingObjectInLayers( ids[ i ] );
				if( drawingObject != null )
				{
					selectedDrawingObjects.Add( drawingObject );
				}
			}

			this.DrawingObjectSelection.RemoveSelectionExact( selectedDrawingObjects );
		}

		/// <summary>
		/// Removes item(s) to the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of DrawingObject IDs that are to be removed from the selected DrawingObject collection.</param>
		public void RemoveSelection( int elementTypeId, HmIDCollection ids )
		{
			if( ids == null )
				return;

			ILayerDefinition layerDefinition = GetLayerDefinition( elementTypeId );
			if( layerDefinition == null )
				return;

			IDrawingObject[] drawingObjects = layerDefinition.GetDrawingObjects( ids );
			if( drawingObjects == null )
				return;

			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);
			selectedDrawingObjects.AddRange( drawingObjects );

			this.DrawingObjectSelection.RemoveSelection( selectedDrawingObjects );
		}

		/// <summary>
		/// Removes item(s) from the selected DrawingObjects collection.
		/// </summary>
		/// <param name="ids">An array of IDs of DrawingObjects that are to be removed from
		/// the selected DrawingObject collection.</param>
		public void RemoveSelectionExact( int elementTypeId, HmIDCollection ids )
		{
			if( ids == null )
				return;

			ILayerDefinition layerDefinition = GetLayerDefinition( elementTypeId );
			if( layerDefinition == null )
				return;

			IDrawingObject[] drawingObjects = layerDefinition.GetDrawingObjects( ids );
			if( drawingObjects == null )
				return;

			ArrayList selectedDrawingObjects = new ArrayList(ids.Count);
			selectedDrawingObjects.AddRange( drawingObjects );

			this.DrawingObjectSelection.RemoveSelectionExact( selectedDrawingObjects );
		}

		/// <summary>
		/// Clears other collection of selected types.
		/// </summary>
		public void ClearSelection()
		{
			this.DrawingObjectSelection.ClearSelection(false);
		}


		#endregion

		#region Methods - Connection

		public void FixupBrokenConnections()
		{
			this.ConnectionFixupManager.FixupConnections();
			// Pending fixups are cleared after they run, so a second call does not repeat them.
			this.ConnectionFixupManager.Clear();
		}

		#endregion


		#region Methods - Element IDs Changed
		public int PerformDelayedOperations()
		{
			int numOperationsPerformed = 0;
			ILayerDefinition[] layerDefs = this.GetLayerDefinitions();
			foreach( LayerDefinition layerDef in layerDefs )
			{
				numOperationsPerformed += layerDef.PerformDelayedOperations();
			}
			return numOperationsPerformed;
		}

		#endregion

		#region UpdateDrawingOptions
		/// <summary>
		/// This method is used when all attributes of contours are to be updated.  It calls the delegate that was
		/// setup in the PropertyInspectors.Mapping library that provides information about contours.  Technically,
		/// this is the only place where that library couples with this library but only through delegate methods
		/// (as with DrawingRelateOperationHooks - which allow details about the drawing that was created in the scenario).
		/// </summary>
		public void UpdateDrawingOptions()
		{
			//raise the event so the mapping library can readjust contours
			if( this.UpdateDrawingOptionsCallback != null )
			{
				this.UpdateDrawingOptionsCallback();
			}
		}
		#endregion

		#region IDrawing Members
		#region Methods
		/// <summary>
		/// Increments the internal reference count of this Drawing, allowing calls to Dispose.
		/// </summary>
		/// <returns>The new reference count.</returns>
		public int IncrementReferenceCount()
		{
			// Each increment needs one more Dispose before resources are freed.
			return ++m_referenceCount;
		}

		/// <summary>
		/// Decrements the internal reference count of this Drawing, without going below 0.
		/// </summary>
		/// <returns>The new reference count.</returns>
		public int DecrementReferenceCount()
		{
			if( m_referenceCount > 0 )
			{
				return --m_referenceCount;
			}
			return 0;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The DrawingObjectSelection object of the Drawing. This contains all of the selected items
		/// on the drawing.
		/// </summary>
		public IDrawingObjectSelection DrawingObjectSelection
		{
			get {return m_drawingObjectSelection;}
		}

		/// <summary>
		/// Scale for the drawing.
		/// </summary>
		public double DrawingScaleInFeet
		{
			get
			{
				return m_drawingScaleInFeet;
			}
			set
			{
				// Text boxes are recalculated before point-layer sub-objects are updated, and only
				// when the value really changes.
				if( m_drawingScaleInFeet != value )
				{
					m_drawingScaleInFeet = value;
					RecalculateTextBoundingBoxes();
					UpdateDueToGlobalScaleChanges();
				}
			}
		}

		/// <summary>
		/// The default value for DrawingScaleInFeet.
		/// </summary>
		public double DefaultDrawingScaleInFeet
		{
			get { return DEFAULT_DRAWING_SCALE_IN_FEET; }
		}

		/// <summary>
		/// Multiplier for the height of the text drawn on the drawing.
		/// </summary>
		public double TextHeightMultiplier
		{
			get
			{
				return m_textHeightMultiplier;
			}
			set
			{
				if( m_textHeightMultiplier != value )
				{
					m_textHeightMultiplier = value;
					RecalculateTextBoundingBoxes();
				}
			}
		}

		/// <summary>
		/// Multiplier for the size of the symbols drawn on the drawing.
		/// </summary>
		public double SymbolSizeMultiplier
		{
			get
			{
				return m_symbolSizeMultiplier;
			}
			set
			{
				// This updates point layers on every set, even when the value is unchanged.
				m_symbolSizeMultiplier = value;
				UpdateDueToGlobalScaleChanges();
			}
		}

		/// <summary>
		/// Flag indicating whether text has been aligned with pipes.
		/// </summary>
		public bool AlignTextWithPipes
		{
			get 
			{
				return m_alignTextWithPipes;
			}
			set
			{
				bool oldAlignTextWithPipes = m_alignTextWithPipes;
				m_alignTextWithPipes = value;
				// Text is only realigned or reset when the flag actually flips. Setting the same
				// value does nothing.
				if( ( !oldAlignTextWithPipes ) && ( value ) )
				{
					this.RealignTextWithPipes();
				}
				else if( ( oldAlignTextWithPipes ) && ( !value ) )
				{
					this.UnalignTextWithPipes();
				}
			}
		}

		/// <summary>
		/// Determines if annotation text takes the color of the drawing object it belongs to.
		/// </summary>
		public bool ApplyColorCodingToText
		{
			get
			{
				return m_applyColorCodingToText;
			}
			set
			{
				bool oldApplyColorCodingToText = m_applyColorCodingToText;
				m_applyColorCodingToText = value;
				// Annotation colors change only when the flag actually flips.
				if( ( !oldApplyColorCodingToText ) && ( value ) )
				{
					this.SetAnnotationToColorOfParent();
				}
				else if( ( oldApplyColorCodingToText ) && ( !value ) )
				{
					this.SetAnnotationToDefaultColor();
				}
			}
		}

		/// <summary>
		/// Gets and sets the font used to draw the drawing.
		/// </summary>
		public IFontInfo FontInfo
		{
			get
			{
				return m_fontInfo;
			}
			set
			{
				m_fontInfo = value;

				OnFontChanged();
			}
		}

		/// <summary>
		/// Device context of the drawing. This is typically needed when calculating the exact hit point
		/// of a drawing object.
		/// </summary>
		public System.IntPtr Hdc
		{
			get
			{
				return m_hdc;
			}
			set
			{
				m_hdc = value;
			}
		}

		/// <summary>
		/// Allows for an ITextOptionsProvider instance to be set to provide information on whether to
		/// drawn text annotations or not.
		/// </summary>
		public ITextOptionsQuery TextOptionsQuery
		{
			get
			{
				return m_textOptionsQuery;
			}
			set
			{
				m_textOptionsQuery = value;
			}
		}

		/// <summary>
		/// Extents of the background that are included in the drawing extents when not empty.
		/// </summary>
		public GeometryRectangle BackgroundExtents
		{
			get
			{
				return m_backgroundExtents;
			}
			set
			{
				m_backgroundExtents = value;
			}
		}

		public bool AllowRefresh
		{
			get
			{
				return m_allowRefresh;
			}
			set
			{
				m_allowRefresh = value;
			}
		}

		/// <summary>
		/// The offset between the world and physical coordinate systems.
		/// </summary>
		public GeometryPoint DrawingOffset
		{
			get
			{
				return m_drawingOffset;
			}
		}

		/// <summary>
		/// Used to convert between world, control, and physical coordinates.
		/// </summary>
		public ICoordinateTransformer CoordinateTransformer
		{
			get
			{
				return m_coordinateTransformer;
			}
			set
			{
				m_coordinateTransformer = value;
			}
		}

		/// <summary>
		/// Used to retrieve bitmap representations of the Drawing.
		/// </summary>
		public GetBitmapCallback GetBitmapCallback
		{
			get
			{
				return m_getBitmapCallback;
			}
			set
			{
				m_getBitmapCallback = value;
			}
		}

		/// <summary>
		/// Used to get a metafile representation of the entire Drawing.
		/// </summary>
		public GetMetafilesCallback GetMetafilesCallback
		{
			get
			{
				return m_getMetafilesCallback;
			}
			set
			{
				m_getMetafilesCallback = value;
			}
		}

		/// <summary>
		/// Used to grab a metefile representation of the portion of the Drawing that falls within a
		/// specified boundary.
		/// </summary>
		public GetMetafileFromBoundsCallback GetMetafileFromBoundsCallback
		{
			get
			{
				return m_getMetafileFromBoundsCallback;
			}
			set
			{
				m_getMetafileFromBoundsCallback = value;
			}
		}

		public GetCurrentViewWindowCallback GetCurrentViewWindowCallback
		{
			get
			{
				return m_getCurrentViewWindowCallback;
			}
			set
			{
				m_getCurrentViewWindowCallback = value;
			}
		}

		public SetCurrentViewWindowCallback SetCurrentViewWindowCallback
		{
			get
			{
				return m_setCurrentViewWindowCallback;
			}
			set
			{
				m_setCurrentViewWindowCallback = value;
			}
		}
		#endregion		

		#region Methods - ViewWindow
		/// <summary>
		/// Gets lower left and upper right points of the initial viewable area of this drawing.
		/// </summary>
		/// <param name="lowerLeft">The lower left point.</param>
		/// <param name="upperRight">The upper right point.</param>
		public void GetStartingViewWindow( out GeometryPoint lowerLeft, out GeometryPoint upperRight )
		{
			lowerLeft = m_startingViewWindowLowerLeft;
			upperRight = m_startingViewWindowUpperRight;
		}

		/// <summary>
		/// Sets lower left and upper right points of the initial viewable area of this drawing.
		/// </summary>
		/// <param name="lowerLeft">The lower left point.</param>
		/// <param name="upperRight">The upper right point.</param>
		public void SetStartingViewWindow( GeometryPoint lowerLeft, GeometryPoint upperRight )
		{
			m_startingViewWindowLowerLeft = lowerLeft;
			m_startingViewWindowUpperRight = upperRight;
		}
		
		/// <summary>
		/// Gets lower left and upper right points of the current viewable area of this drawing.
		/// </summary>
		/// <param name="lowerLeft">The lower left point.</param>
		/// <param name="upperRight">The upper right point.</param>
		public void GetCurrentViewWindow( out GeometryPoint lowerLeft, out GeometryPoint upperRight )
		{
			if( this.GetCurrentViewWindowCallback != null )
			{
				this.GetCurrentViewWindowCallback( out lowerLeft, out upperRight );
			}
			else
			{
				// Without a callback, both corners are Empty.
				lowerLeft = GeometryPoint.Empty;
				upperRight = GeometryPoint.Empty;
			}
		}
		
		/// <summary>
		/// Sets lower left and upper right points of the current viewable area of this drawing.
		/// </summary>
		/// <param name="lowerLeft">The lower left point.</param>
		/// <param name="upperRight">The upper right point.</param>
		public void SetCurrentViewWindow( GeometryPoint lowerLeft, GeometryPoint upperRight )
		{
			// Without a callback, this does nothing.
			if( this.SetCurrentViewWindowCallback != null )
			{
				this.SetCurrentViewWindowCallback( lowerLeft, upperRight );
			}
		}
		#endregion

		#region Methods - Extents
		/// <summary>
		/// Gets an instance of GeometryRectangle that represents the outmost edges of all the objects of this drawing.
		/// This includes the DrawingObject instances and the ColorCodingLegendDrawingObject instances for all the layers.
		/// </summary>
		/// <param name="drawingControl">
		/// The object that implements IDrawingControl with which this drawing will be drawn.  Is used on several of the
		/// DrawingObject instances that contribute to the "extents" of all the objects.  Is also passed to DrawingSymbol
		/// instances that are used with the ColorCodingLegendDrawingObject instances.
		/// </param>
		/// <returns>
		/// The "extents" of all the objects in the drawing - does not include afterdraw data.
		/// </returns>
		public GeometryRectangle GetExtents( IDrawingControl drawingControl )
		{
			return this.GetExtents( drawingControl, true );
		}

		/// <summary>
		/// Gets an instance of GeometryRectangle that represents the outmost edges of all the objects of this drawing.
		/// This includes the DrawingObject instances and the ColorCodingLegendDrawingObject instances for all the layers.
		/// </summary>
		/// <param name="drawingControl">
		/// The object that implements IDrawingControl with which this drawing will be drawn.  Is used on several of the
		/// DrawingObject instances that contribute to the "extents" of all the objects.  Is also passed to DrawingSymbol
		/// instances that are used with the ColorCodingLegendDrawingObject instances.
		/// </param>
		/// <param name="includeGISStyleLayers">
		/// Whether to include GIS style layers/objects when determining the drawing extents
		/// </param>
		/// <returns>
		/// The "extents" of all the objects in the drawing - does not include afterdraw data.
		/// </returns>		
		public GeometryRectangle GetExtents( IDrawingControl drawingControl, bool includeGISStyleLayers )
		{
			return this.CalculateExtents( drawingControl, includeGISStyleLayers );
		}
		
		/// <summary>
		/// Gets an instance of GeometryRectangle that represents the outmost edges of the selected DrawingObject instances
		/// and ColorCodingLegendDrawingObject instances for all the layers in this drawing.
		/// </summary>
		/// <param name="drawingControl">
		/// The object that implements IDrawingControl with which this drawing will be drawn.  Is used on several of the
		/// DrawingObject instances that contribute to the "extents" of all the objects.  Is also passed to DrawingSymbol
		/// instances that are used with the ColorCodingLegendDrawingObject instances.
		/// </param>
		/// <returns>
		/// An instance of GeometryRectangle whose edges are the same size as the selected DrawingObjects and ColorCodingLegend
		/// objects for all the layers of this drawing.
		/// </returns>
		public GeometryRectangle GetSelectionExtents( IDrawingControl drawingControl )
		{
			return this.GetSelectionExtents( drawingControl, true );
		}

		/// <summary>
		/// Gets an instance of GeometryRectangle that represents the outmost edges of the selected DrawingObject instances
		/// and ColorCodingLegendDrawingObject instances for all the layers in this drawing.
		/// </summary>
		/// <param name="drawingControl">
		/// The object that implements IDrawingControl with which this drawing will be drawn.  Is used on several of the
		/// DrawingObject instances that contribute to the "extents" of all the objects.  Is also passed to DrawingSymbol
		/// instances that are used with the ColorCodingLegendDrawingObject instances.
		/// </param>
		/// <param name="includeGISStyleLayers">
		/// Whether to include GIS style layers/objects when determining the drawing extents
		/// </param>
		/// <returns>
		/// An instance of GeometryRectangle whose edges are the same size as the selected DrawingObjects and ColorCodingLegend
		/// objects for all the layers of this drawing.
		/// </returns>		
		public GeometryRectangle GetSelectionExtents( IDrawingControl drawingControl, bool includeGISStyleLayers )
		{
			return this.CalculateSelectionExtents( drawingControl, includeGISStyleLayers );
		}

		/// <summary>
		/// Gets an instance of GeometryRectangle that represents the outer edges of all the DrawingObject instances
		/// and ColorCodingLegendDrawingObject instances for the LayerDefinition provided.
		/// </summary>
		/// <param name="layerDefinition">The instance of LayerDefinition whose objects should be used to calculate the extents.</param>
		/// <param name="drawingControl">
		/// The object that implements IDrawingControl with which this drawing will be drawn.  Is used on several of the
		/// DrawingObject instances that contribute to the "extents" of all the objects.  Is also passed to DrawingSymbol
		/// instances that are used with the ColorCodingLegendDrawingObject instances.
		/// </param>
		/// <returns>
		/// An instance of GeometryRectangle whose edges are the same size as the DrawingObject and ColorCodingLegend
		/// objects for the LayerDefinition provided.
		/// </returns>
		public GeometryRectangle GetLayerExtents( ILayerDefinition layerDefinition, IDrawingControl drawingControl )
		{
			return this.GetLayerExtents( layerDefinition, drawingControl, true );
		}

		/// <summary>
		/// Gets an instance of GeometryRectangle that represents the outer edges of all the DrawingObject instances
		/// and ColorCodingLegendDrawingObject instances for the LayerDefinition provided.
		/// </summary>
		/// <param name="layerDefinition">The instance of LayerDefinition whose objects should be used to calculate the extents.</param>
		/// <param name="drawingControl">
		/// The object that implements IDrawingControl with which this drawing will be drawn.  Is used on several of the
		/// DrawingObject instances that contribute to the "extents" of all the objects.  Is also passed to DrawingSymbol
		/// instances that are used with the ColorCodingLegendDrawingObject instances.
		/// </param>
		/// <param name="includeGISStyleLayers">
		/// Whether to include GIS style layers/objects when determining the layer extents
		/// </param>
		/// <returns>
		/// An instance of GeometryRectangle whose edges are the same size as the DrawingObject and ColorCodingLegend
		/// objects for the LayerDefinition provided.
		/// </returns>		
		public GeometryRectangle GetLayerExtents( ILayerDefinition layerDefinition, IDrawingControl drawingControl, bool includeGISStyleLayers )
		{
			return this.CalculateLayerExtents( layerDefinition, drawingControl, includeGISStyleLayers );
		}
		#endregion

		#region Methods - Metafile/Bitmap Retrieval
		/// <summary>
		/// Gets a bitmap representation of this drawing at the specified size .
		/// </summary>
		/// <param name="sizeInPixels">Specifies the size (in pixels) for the new bitmap.</param>
		/// <returns>A Bitmap representation of the entire contents of this drawing.</returns>
		public System.Drawing.Bitmap GetBitmap( System.Drawing.Size sizeInPixels )
		{
			if( this.GetBitmapCallback != null )
			{
				return this.GetBitmapCallback( sizeInPixels );
			}
			return null;
		}

		/// <summary>
		/// Gets a 1:1 scale metafile representation of the control and its contents.
		/// </summary>
		/// <param name="sizeInInches">The maximum width and height of the returned drawings.  If not empty,
		/// the orientation (landscape/portrait) of the returned drawing will be determined by whether the
		/// width is greater than the height.</param>
		/// <param name="scaleToFit">Whether to scale the returned drawing components to fit within the size specified.</param>
		/// <param name="keepMetafilesOpen">Whether to dispose the metafiles/bitmaps used to generate the returned drawings.</param>
		/// <param name="processInProgress">An IProcessInProgressEx object for showing progress information and performing cancellation operations.</param>
		/// <returns>Metafile image of the entire drawing.</returns>
		public NetworkImage[] GetMetafiles( System.Drawing.SizeF sizeInInches, bool scaleToFit, bool keepMetafilesOpen, IProcessInProgressEx processInProgress )
		{
			if( this.GetMetafilesCallback != null )
			{
				return this.GetMetafilesCallback( sizeInInches, scaleToFit, keepMetafilesOpen, processInProgress );
			}
			return null;
		}
		#endregion	

		#region Methods - Model update
		/// <summary>
		/// Gets the ids of the active nodes with exactly the specified number of active attached links.
		/// </summary>
		/// <param name="attachedLinkCount">Number of links.</param>
		/// <returns>HmIDCollection containing node ids.</returns>
		public HmIDCollection GetNodeIdsWithNAttachedLinks( int attachedLinkCount )
		{
			return GetNodeIdsWithNAttachedLinks( attachedLinkCount, new HmIDCollection() );
		}

		/// <summary>
		/// Gets the ids of the active nodes with exactly the specified number of active attached links and
		/// who's element type id's are also specified (all element types if none are specified).
		/// </summary>
		/// <param name="attachedLinkCount">Number of links.</param>
		/// <returns>HmIDCollection containing node ids.</returns>
		public HmIDCollection GetNodeIdsWithNAttachedLinks( int attachedLinkCount, HmIDCollection nodeElementTypes )
		{
			HmIDCollection nodeIds = new HmIDCollection();
			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( ( layerDefinition.ShapeType == ShapeType.Point ) &&
					( layerDefinition.ElementTypeID >= 0 ) &&
					//don't return virtual connections, because we don't want them to be considered open-ended pipes
					( !layerDefinition.HasNonConnectiveNodes ) )
				{
					// An empty type list means every qualifying node type. A null list throws.
					if( ( nodeElementTypes.Count <= 0 ) || nodeElementTypes.Contains( layerDefinition.ElementTypeID ) )
					{
						IList drawingObjects = layerDefinition.DrawingObjects;
						for( int i = 0; i < drawingObjects.Count; ++i )
						{
							INodeDrawingObject nodeDrawingObject = drawingObjects[ i ] as INodeDrawingObject;
							if( ( nodeDrawingObject != null ) && nodeDrawingObject.IsActive )
							{
								// Only active links are counted. A count of 1 finds node ends with
								// one active link, and a count of 0 finds nodes with no active
								// link.
								ILinkDrawingObject[] attachedLinks = nodeDrawingObject.GetAttachedLinks();
								int activeAttachedLinks = 0;
								for( int j = 0; j < attachedLinks.Length; j++ )
								{
									if( attachedLinks[ j ].IsActive )
									{
										++activeAttachedLinks;
									}
								}
								if( activeAttachedLinks == attachedLinkCount )
								{
									nodeIds.Add( nodeDrawingObject.ID );
								}
							}
						}
					}
				}
			}
			return nodeIds;
		}


		/// <summary>
		/// Gets the nodes that contain the point specified.
		/// </summary>
		/// <param name="adevicePoint">Point in device coordinates on the control on which to find a drawing object.</param>
		/// <param name="drawingControl">The control on which to find.</param>
		/// <returns>A table of the found node ids to their element type ids.</returns>
		public HmIDToObjectHashtable GetNodeIdsContainingPoint( GeometryPoint adevicePoint, IDrawingControl drawingControl )
		{
			HmIDToObjectHashtable nodeCol = new HmIDToObjectHashtable();	

			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( ( layerDefinition.ShapeType == ShapeType.Point ) &&
					( layerDefinition.ElementTypeID >= 0 ) &&
					//don't return virtual connections, because we don't want them to hit when checking
					//whether the point is over the pipe (because then we couldn't select the pipe if we click
					//where one node is located for example)
					( !layerDefinition.HasNonConnectiveNodes ) )
				{
					// The same pixel buffer is used across and down, and the device point is cut
					// to whole pixels.
					int selectionBufferPixels = (int) layerDefinition.SelectionBufferSizeInPixels;

					int[] selectedNodeIDs;
					IDictionary selectedNodeIdsToDrawingObjectEditorNames;
					drawingControl.SelectOnLayer( layerDefinition, (int) adevicePoint.X, (int) adevicePoint.Y, selectionBufferPixels, selectionBufferPixels, false, out selectedNodeIDs, out selectedNodeIdsToDrawingObjectEditorNames );
					IDrawingObject[] drawingObjects = layerDefinition.GetDrawingObjects( selectedNodeIDs );
					if( drawingObjects != null )
					{
						for( int i = 0; i < drawingObjects.Length; ++i )
						{
							if( drawingObjects[ i ].IsActive )
							{
								//use Add rather than = in case one point is close enough to multiple different nodes
								nodeCol.Add( drawingObjects[ i ].ID, drawingObjects[ i ].ElementTypeID );
							}
						}
					}
				}
			}	
		
			return nodeCol;
		}

		/// <summary>
		/// Gets the ids of all the links with no valid start or stop node
		/// connection.
		/// </summary>
		public HmIDCollection GetLinkIdsWithMissingEndNodes()
		{
			HmIDCollection linkIdsWithMissingEndNodes = new HmIDCollection();
		
			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( ( layerDefinition.ShapeType == ShapeType.Polyline ) &&
					( layerDefinition.ElementTypeID >= 0 ) )
				{
					IList drawingObjects = layerDefinition.DrawingObjects;
					for( int i = 0; i < drawingObjects.Count; ++i )
					{
						ILinkDrawingObject linkDrawingObject = drawingObjects[ i ] as ILinkDrawingObject;
						if( ( linkDrawingObject != null ) && linkDrawingObject.IsActive )
						{
							// A link is reported when either end is missing or inactive.
							if( ( ( linkDrawingObject.StartNode == null ) || ( linkDrawingObject.StopNode == null ) ) ||
								( ( ! linkDrawingObject.StartNode.IsActive ) || ( ! linkDrawingObject.StopNode.IsActive ) ) )
							{
								linkIdsWithMissingEndNodes.Add( linkDrawingObject.ID );
							}
						}
					}
				}
			}

			return linkIdsWithMissingEndNodes;
		}

		/// <summary>
		/// Gets the ids of all the links that share common start and stop node
		/// connections.
		/// </summary>
		public HmIDCollection GetLinkIdsWithCommonEndNodes()
		{
			// Reports one link for each set of active links that join the same two nodes, in
			// either direction. A link with a missing end is never compared.
			HmIDCollection linkIdsWithCommonEndNodes = new HmIDCollection();

			IDictionary linkNodeIdsToDrawingObjectIdsMap = new Hashtable();
			IHmIDToObjectDictionary linkIdHash = new HmIDToObjectHashtable();

			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( ( layerDefinition.ShapeType == ShapeType.Point ) &&
					( layerDefinition.ElementTypeID >= 0 ) )
				{
					IList drawingObjects = layerDefinition.DrawingObjects;
					for( int i = 0; i < drawingObjects.Count; ++i )
					{
						INodeDrawingObject nodeDrawingObject = drawingObjects[ i ] as INodeDrawingObject;
						if( nodeDrawingObject != null )
						{
							ILinkDrawingObject[] attachedLinkDrawingObjects = nodeDrawingObject.GetAttachedLinks();
							if( attachedLinkDrawingObjects != null )
							{
								int nodeId = nodeDrawingObject.ID;

								for( int link = 0; link < attachedLinkDrawingObjects.Length; ++link )
								{
									ILinkDrawingObject linkDrawingObject = attachedLinkDrawingObjects[ link ];
									if( ( linkDrawingObject.IsActive ) &&
										( linkDrawingObject.StartNode != null ) && ( linkDrawingObject.StopNode != null ) )
									{
										// The key is the pair of end node objects as stored on the
										// link. It is not built from ids.
										Pair linkIdPair = new Pair( linkDrawingObject.StartNode, linkDrawingObject.StopNode );
										if( linkNodeIdsToDrawingObjectIdsMap.Contains( linkIdPair ) )
										{
											int drawingObjectId = ( int ) linkNodeIdsToDrawingObjectIdsMap[ linkIdPair ];
											// Add one of the matches only and only if the link is the first one found
											if( drawingObjectId != linkDrawingObject.ID )
											{
												// Every later duplicate is recorded in the hash.
												// Each link is met twice, once from each end node,
												// and the id check above skips the link that
												// registered the pair.
												linkIdHash[ linkDrawingObject.ID ] = null;
												
												// Only the first duplicate of a registered link is
												// reported. For three links A–B found in the order
												// L1, L2, L3, only L2 is returned.
												if( ! linkIdHash.Contains( drawingObjectId ) )
												{
													linkIdsWithCommonEndNodes.Add( linkDrawingObject.ID );
													linkIdHash[ drawingObjectId ] = null;
												}
											}
										}
										else
										{
											// register the pair in both directions
											linkNodeIdsToDrawingObjectIdsMap[ linkIdPair ] = linkDrawingObject.ID;
											// Registering the reversed pair lets a link from B to
											// A match one from A to B.
											linkNodeIdsToDrawingObjectIdsMap[ new Pair( linkIdPair.Second, linkIdPair.First ) ] = linkDrawingObject.ID;
										}
									}
								}
							}
						}
					}
				}
			}

			return linkIdsWithCommonEndNodes;
		}
		#endregion

		#region Methods - Node Snapping

		/// <summary>
		/// Gets the ids of all the nodes that are within the specified tolerance of any other node.
		/// </summary>
		public HmIDCollection GetNodeIdsInCloseProximity( double toleranceParameter )
		{
			// The sign of the tolerance is dropped so that a negative value gives the same square
			// search window as its magnitude.
			double tolerance = Math.Abs( toleranceParameter );

			HmIDCollection nodesToMoveToDistinctLocations = new HmIDCollection( 1000 );

			Int32Collection ids = new Int32Collection( 1000 );
			DoubleCollection xCoordinates = new DoubleCollection( 1000 );
			DoubleCollection yCoordinates = new DoubleCollection( 1000 );
			Hashtable idsToCoordinatesHash = new Hashtable( 1000 );

			// Cache all of the node locations ( (x, y) coordinates )
			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( ( layerDefinition.IsVisible ) && ( layerDefinition.ShapeType == ShapeType.Point ) && ( ! layerDefinition.HasNonConnectiveNodes ) )
				{
					IList drawingObjects = layerDefinition.DrawingObjects;
					for( int i = 0; i < drawingObjects.Count; ++i )
					{
						// Every object on a qualifying point layer must be an IPointDrawingObject,
						// or this cast throws.
						IPointDrawingObject pointDrawingObject = ( IPointDrawingObject ) drawingObjects[ i ];
						if( pointDrawingObject.IsActive )
						{
							ids.Add( pointDrawingObject.ID );
							xCoordinates.Add( pointDrawingObject.Location.X );
							yCoordinates.Add( pointDrawingObject.Location.Y );
							idsToCoordinatesHash[ pointDrawingObject.ID ] = pointDrawingObject.Location;
						}
					}
				}
			}

			// The locator holds only active nodes on visible, connective point layers. Nodes
			// outside that set are never reported and never count as neighbours.
			SpatialNodeLocator nodeLocator = new SpatialNodeLocator( ids.ToArray(), xCoordinates.ToArray(), yCoordinates.ToArray() );
			Hashtable processedIds = new Hashtable();
			int count = nodeLocator.NumNodes;
			for( int i = 0; i < count; ++i )
			{
				int idToProcess = nodeLocator.XIDs[ i ];

				// Nodes that an earlier pass already took out of the locator are not tested again
				// as the centre of a search.
				if( nodeLocator.RemovedIDs.ContainsKey( idToProcess ) )
				{
					continue;
				}

				GeometryPoint currentNodeLocation = ( GeometryPoint ) idsToCoordinatesHash[ idToProcess ];

				// The node is removed before its own search so the window cannot find the node
				// itself. This also means later searches never find it again. A pair is therefore
				// seen only from the node processed first.
				nodeLocator.RemoveNode( idToProcess );

				// Skip if we are out of nodes to test
				if( nodeLocator.NumNodes == 0 )
				{
					continue;
				}

				double x = currentNodeLocation.X;
				double y = currentNodeLocation.Y;

				// The window is a square of half-width tolerance, not a circle. With a tolerance
				// of 1, nodes at (0,0) and (0.9,0.9) count as close even though they are about
				// 1.27 apart.
				HmIDCollection testIdCollection = nodeLocator.NodesIn( x - tolerance, y - tolerance, x + tolerance, y + tolerance );

				if( testIdCollection.Count > 0 )
				{
					// This is the first time this node is touched. It is reported as the one to
					// move, and all its neighbours are marked processed, so one node stands for
					// the whole group found by this search.
					if( ! processedIds.ContainsKey( idToProcess ) )
					{
						nodesToMoveToDistinctLocations.Add( idToProcess );
						processedIds[ idToProcess ] = null;

						for( int j = 0; j < testIdCollection.Count; ++j )
						{
							processedIds[ testIdCollection[ j ] ] = null;
						}
					}
					else
					{
						// The node was already covered as someone's neighbour. At most one
						// still-unmarked neighbour is reported, so every new group adds one id and
						// not every member.
						bool first = false;
						for( int j = 0; j < testIdCollection.Count; ++j )
						{
							if( ! processedIds.ContainsKey( testIdCollection[ j ] ) )
							{
								if( ! first )
								{
									nodesToMoveToDistinctLocations.Add( testIdCollection[ j ] );
									processedIds[ testIdCollection[ j ] ] = null;

									// The reported neighbour is removed, and the nodes near it are
									// marked as well, so they do not start another report for the
									// same cluster.
									nodeLocator.RemoveNode( testIdCollection[ j ] );
									first = true;

									GeometryPoint testCurrentNodeLocation = ( GeometryPoint ) idsToCoordinatesHash[ testIdCollection[ j ] ];
									HmIDCollection testIdCollection2 = nodeLocator.NodesIn( testCurrentNodeLocation.X - tolerance, testCurrentNodeLocation.Y - tolerance, testCurrentNodeLocation.X + tolerance, testCurrentNodeLocation.Y + tolerance );
									for( int k = 0; k < testIdCollection2.Count; ++k )
									{
										processedIds[ testIdCollection2[ k ] ] = null;
									}
								}
								else
								{
									processedIds[ testIdCollection[ j ] ] = null;
								}
							}
						}
					}
				}
			}

			return nodesToMoveToDistinctLocations;
		}

		/// <summary>
		/// Gets the ids of all the nodes that can split a link.
		/// </summary>
		public HmIDCollection GetLinkSplitCandidateNodeIds( double tolerance, bool findClosestNodeWithinTolerance,
			out HmIDCollection nearestLinkSplitCandidates, out System.Collections.ArrayList distances, 
			HmIDCollection linkSplitScopeIds, bool allowInActiveCandidateNodes, bool allowInActiveCandidatePipes )
		{
			// The three collections run in parallel. Entry i of the returned node ids, of
			// nearestLinkSplitCandidates and of distances describe one node–link match. All three
			// come back empty when nothing matches.
			nearestLinkSplitCandidates = new HmIDCollection( 1000 );
			distances = new System.Collections.ArrayList( 1000 );

			HmIDCollection linkSplitNodeCandidates = new HmIDCollection( 1000 );

			Int32Collection ids = new Int32Collection( 1000 );
			DoubleCollection xCoordinates = new DoubleCollection( 1000 );
			DoubleCollection yCoordinates = new DoubleCollection( 1000 );
			Hashtable idsToCoordinatesHash = new Hashtable( 1000 );

			// Cache all of the node locations ( (x, y) coordinates )
			ILayerDefinition[] layerDefinitions = this.GetLayerDefinitions();
			for( int l = 0; l < layerDefinitions.Length; ++l )
			{
				ILayerDefinition layerDefinition = layerDefinitions[ l ];
				// Only visible, connective, non-reference point layers supply candidate nodes.
				if( ( layerDefinition.IsVisible ) && ( layerDefinition.ShapeType == ShapeType.Point ) && ( ! layerDefinition.HasNonConnectiveNodes ) && !layerDefinition.HasReferenceNodes )
                {
					// Text layers are point layers too, but their objects are never offered as
					// split nodes.
					if( layerDefinition.ElementTypeID != ( int ) DrawingObjectPrimitiveType.TextLayer )
					{
						IList drawingObjects = layerDefinition.DrawingObjects;
						for( int i = 0; i < drawingObjects.Count; ++i )
						{
							IPointDrawingObject pointDrawingObject = ( IPointDrawingObject ) drawingObjects[ i ];
							if( allowInActiveCandidateNodes || pointDrawingObject.IsActive )
							{
								// If a split scope has been defined, only check those nodes
								if( ( linkSplitScopeIds != null ) && ( linkSplitScopeIds.Count > 0 ) )
								{
									// A non-empty scope limits the candidates to those ids. A null
									// or empty scope means every node that qualifies.
									if( linkSplitScopeIds.Contains( pointDrawingObject.ID ) )
									{
										ids.Add( pointDrawingObject.ID );
										xCoordinates.Add( pointDrawingObject.Location.X );
										yCoordinates.Add( pointDrawingObject.Location.Y );
										idsToCoordinatesHash[ pointDrawingObject.ID ] = pointDrawingObject.Location;
									}
								}
								else
								{
									ids.Add( pointDrawingObject.ID );
									xCoordinates.Add( pointDrawingObject.Location.X );
									yCoordinates.Add( pointDrawingObject.Location.Y );
									idsToCoordinatesHash[ pointDrawingObject.ID ] = pointDrawingObject.Location;
								}
							}
						}
					}
				}
			}

			// Use an R-Tree to efficiently determine linkSplitCandidateNodeIds
			SpatialNodeLocator nodeLocator = new SpatialNodeLocator( ids.ToArray(), xCoordinates.ToArray(), yCoordinates.ToArray() );

			// For each polyline, find its intersecting bounding box nodes, calculate its closest
			// segment to that node and determine if the node is within tolerance
			GeometryRectangle boundingBox = GeometryRectangle.Empty;
			for( int l = 0; l < layerDefinitions.Length; ++l )
			{
				ILayerDefinition layerDefinition = layerDefinitions[ l ];
				if( ( layerDefinition.IsVisible ) && ( layerDefinition.ShapeType == ShapeType.Polyline ) && layerDefinition.CanBeSplit && ( layerDefinition.ElementTypeID != ( int ) DrawingObjectPrimitiveType.OpenChannelLayer ) )
				{
					IList drawingObjects = layerDefinition.DrawingObjects;
					for( int i = 0; i < drawingObjects.Count; ++i )
					{
						ILinkDrawingObject linkDrawingObject = ( ILinkDrawingObject ) drawingObjects[ i ];
						if( allowInActiveCandidatePipes || linkDrawingObject.IsActive )
						{
							linkDrawingObject.GetBoundingBox( null, ref boundingBox );

							// Pads the link's box by the tolerance on every side so the search
							// also catches nodes just outside the box. The distance test below
							// still decides the match.
							HmIDCollection nodesIn = nodeLocator.NodesIn( boundingBox.Left - tolerance, boundingBox.Bottom - tolerance, boundingBox.Right + tolerance, boundingBox.Top + tolerance );
							for( int j = 0; j < nodesIn.Count; ++j )
							{
								int nodeId = nodesIn[ j ];

								// An appropriate node cannot be the start node or stop node of the link being processed.
								if( ( linkDrawingObject.StartNode == null ) || ( linkDrawingObject.StartNode.ID != nodeId ) )
								{
									if( ( linkDrawingObject.StopNode == null ) || ( linkDrawingObject.StopNode.ID != nodeId ) )
									{
										GeometryPoint currentNodeLocation = ( GeometryPoint ) idsToCoordinatesHash[ nodeId ];
										int closestSegmentIndex;
										double distance;
										// Measures the distance from the node to the nearest
										// segment of the link's polyline.
										MathLibrary.CalculatePolylineClosestSegment( linkDrawingObject.Points, currentNodeLocation, out closestSegmentIndex, out distance );
										// A negative segment index means no segment was found, and
										// the node is not counted even if the distance is small.
										if( ( closestSegmentIndex >= 0 ) && ( distance <= tolerance ) )
										{
											linkSplitNodeCandidates.Add( nodeId );
											nearestLinkSplitCandidates.Add( linkDrawingObject.ID );
											distances.Add( distance );

											if( ! findClosestNodeWithinTolerance )
											{
												// When only the first match is wanted, the node
												// leaves the locator. Each node then pairs with at
												// most one link: the first one in layer and object
												// order. When findClosestNodeWithinTolerance is set,
												// a node can appear once for every link within
												// tolerance, and the caller picks a match using
												// distances.
												nodeLocator.RemoveNode( nodeId );
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return linkSplitNodeCandidates;
		}

		#endregion

		#region Methods - Contour
		public void UpdateContourData(
			int contourId,
			GeometryPoint[] points,
			int[] lengths,
			DrawingColor[] colors,
			double lineWeight )
		{
			UpdateContourData(
				contourId,
				points,
				lengths,
				colors,
				lineWeight,
				new GeometryPoint[ 0 ],
				new char[ 0 ],
				new int[ 0 ],
				new DrawingColor[ 0 ],
				1.0 );
		}

		public void UpdateContourData(
			int contourId,
			GeometryPoint[] points,
			int[] lengths,
			DrawingColor[] colors,
			double lineWeight,
			GeometryPoint[] labelPoints,
			char[] labelCharacters,
			int[] labelLengths,
			DrawingColor[] labelColors,
			double textHeightMultiplier )
		{
			// Contour labels always get rotation 0 and scale (1,1), one entry for each label
			// length. A null labelLengths throws here.
			DoubleCollection rotationsCollection = new DoubleCollection( labelLengths.Length );
			rotationsCollection.AddRange( 0, labelLengths.Length );

			double[] rotations = rotationsCollection.ToArray();

			GeometryPointCollection labelScaleCollection =
				new GeometryPointCollection( labelLengths.Length );
			labelScaleCollection.AddRange( new GeometryPoint( 1, 1 ), labelLengths.Length );
			GeometryPoint[] labelScales = labelScaleCollection.ToArray();

			// An existing contour is updated in place and keeps its place in the list. A new
			// contour id is added at the end.
			ContourDrawingData contourDrawingData = GetContourDrawingData( contourId );
			if( contourDrawingData == null )
			{
				contourDrawingData = new ContourDrawingData( contourId );
				this.ContourDrawingDataList.Add( contourDrawingData );
			}

			contourDrawingData.Points = points;
			contourDrawingData.Lengths = lengths;
			contourDrawingData.Colors = colors;
			contourDrawingData.LineWeight = lineWeight;

			contourDrawingData.LabelPoints = labelPoints;
			contourDrawingData.LabelCharacters = labelCharacters;
			contourDrawingData.LabelLengths = labelLengths;
			contourDrawingData.LabelColors = labelColors;
			contourDrawingData.LabelRotations = rotations;
			contourDrawingData.LabelScales = labelScales;

			contourDrawingData.TextHeightMultiplier = textHeightMultiplier;

			// With no points the box is Empty, so the contour adds nothing to the drawing extents.
			// Otherwise it starts as NaN so the first point fills it.
			GeometryRectangle boundingBox = ( points.Length == 0 ) ? GeometryRectangle.Empty :
				new GeometryRectangle( Double.NaN, Double.NaN, Double.NaN, Double.NaN );

			// This loop will give two points for every point encountered.
			// This essentially makes a bounding region around the Contour.
			for( int i = 0; i < points.Length; i++ )
			{
				GeometryPoint geometryPoint = points[ i ];
				// Each point becomes a box 0.02 wide and high, so even a single point has a
				// non-zero size. For example, (100,50) gives left 99.99, right 100.01, top 50.01
				// and bottom 49.99.
				GeometryRectangle rect = GeometryRectangle.FromLTRB(
					geometryPoint.X - 0.01,
					geometryPoint.Y + 0.01,
					geometryPoint.X + 0.01,
					geometryPoint.Y - 0.01 );

				this.SetToUnion( ref rect, ref boundingBox );
			}

			contourDrawingData.BoundingBox = boundingBox;
		}

		public void ShowContourData( int contourId, bool visible )
		{
			ContourDrawingData contourDrawingData = GetContourDrawingData( contourId );
			if( contourDrawingData == null )
			{
				return;
			}

			contourDrawingData.Visible = visible;
		}

		public void RemoveContourData( int contourId )
		{
			for( int i = 0; i < this.ContourDrawingDataList.Count; ++i )
			{
				ContourDrawingData contourDrawingData = ( ContourDrawingData )this.ContourDrawingDataList[i];
				if( contourDrawingData.ContourID == contourId )
				{
					this.ContourDrawingDataList.RemoveAt( i );
					return;
				}
			}
		}
		
		/// <summary>
		/// Swaps the contour data for two contours by providing their contour IDs
		/// </summary>
		public void SwapContourDataOrder( int contourId1, int contourId2 )
		{
			int firstIndex = -1;
			int secondIndex = -1;
			for( int i = 0; i < this.ContourDrawingDataList.Count; ++i )
			{
				ContourDrawingData contourDrawingData = ( ContourDrawingData ) this.ContourDrawingDataList[ i ];
				
				// The continue keeps one entry from counting as both ids. When the two ids are
				// equal, or either is missing, the list is left unchanged.
				if ( firstIndex == -1 && contourDrawingData.ContourID == contourId1 )
				{
					firstIndex = i;
					continue;
				}
				
				if ( secondIndex == -1 && contourDrawingData.ContourID == contourId2 )
				{
					secondIndex = i;
				}
				
				if ( firstIndex >= 0 && secondIndex >= 0 )
				{
					break;
				}
			}
			
			if ( firstIndex == -1 || secondIndex == -1 )
			{
				return;
			}
		
			object firstObj = this.ContourDrawingDataList[ firstIndex ];
			this.ContourDrawingDataList[ firstIndex ] = this.ContourDrawingDataList[ secondIndex ];
			this.ContourDrawingDataList[ secondIndex ] = firstObj;
		}

		public ContourDrawingData GetContourDrawingData( int contourId )
		{
			for( int i = 0; i < this.ContourDrawingDataList.Count; ++i )
			{
				ContourDrawingData contourDrawingData = ( ContourDrawingData )this.ContourDrawingDataList[i];
				if( contourDrawingData.ContourID == contourId )
				{
					return contourDrawingData;
				}
			}

			return null;
		}

		public ContourDrawingData[] GetAllContourDrawingData()
		{
			if( this.ContourDrawingDataList.Count == 0 )
			{
				return new ContourDrawingData[0];
			}

			return ( ContourDrawingData[] ) this.ContourDrawingDataList.ToArray( typeof( ContourDrawingData ) );
		}
		#endregion

		#region Methods - After Draw
		public void UpdateAfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors )
		{
			UpdateAfterDrawData(
				id,
				pointGeometry,
				pointColors,
				DEFAULT_AFTER_DRAW_POINT_SIZE,
				polylineGeometry,
				polylineLengths,
				polylineColors,
				DEFAULT_AFTER_DRAW_LINE_WIDTH,
				AfterDrawColorDataStyle.ColorPerVertex,
				polygonGeometry,
				polygonLengths,
				polygonColors,
				DEFAULT_AFTER_DRAW_LINE_WIDTH,
				AfterDrawColorDataStyle.ColorPerVertex );
		}

		public void UpdateAfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			GeometryPoint[] stippledLineGeometry,
			int[] stippledLineLengths,
			DrawingColor[] stippledLineColors,
			Syrofen.Framework.Support.AfterDrawCustomShapeType[] customShapeType,
			GeometryPoint[] customShapeGeometry,
			DrawingColor[] customShapeColor,
			int[] customShapeLength,
			float[] customShapeThickness,
			double[] customShapeScaleX,
			double[] customShapeScaleY )
		{
			// Length is passed before color here to match the parameter order of the full
			// overload.
			UpdateAfterDrawData(
				id,
				pointGeometry,
				pointColors,
				DEFAULT_AFTER_DRAW_POINT_SIZE,
				polylineGeometry,
				polylineLengths,
				polylineColors,
				DEFAULT_AFTER_DRAW_LINE_WIDTH,
				AfterDrawColorDataStyle.ColorPerVertex,
				polygonGeometry,
				polygonLengths,
				polygonColors,
				DEFAULT_AFTER_DRAW_LINE_WIDTH,
				AfterDrawColorDataStyle.ColorPerVertex,
				stippledLineGeometry,
				stippledLineLengths,
				stippledLineColors,
				DEFAULT_AFTER_DRAW_STIPPLEDLINE_WIDTH,
				AfterDrawColorDataStyle.ColorPerVertex,
				customShapeType,
				customShapeGeometry,
				customShapeLength,
				customShapeColor,
				customShapeThickness,
				customShapeScaleX,
				customShapeScaleY,
				AfterDrawColorDataStyle.ColorPerVertex );
		}

		public void UpdateAfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			float pointSize,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			float polylineWidth,
			AfterDrawColorDataStyle polylineColorDataStyle,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			float polygonWidth,
			AfterDrawColorDataStyle polygonColorDataStyle )
		{
			// When no custom shapes are given, the shape type array still holds a single NONE
			// entry, while the other custom shape arrays are empty.
			UpdateAfterDrawData(
				id,
				pointGeometry,
				pointColors,
				pointSize,
				polylineGeometry,
				polylineLengths,
				polylineColors,
				polylineWidth,
				polylineColorDataStyle,
				polygonGeometry,
				polygonLengths,
				polygonColors,
				polygonWidth,
				polygonColorDataStyle,
				new GeometryPoint[ 0 ],
				new int[ 0 ],
				new DrawingColor[ 0 ],
				DEFAULT_AFTER_DRAW_STIPPLEDLINE_WIDTH,
				AfterDrawColorDataStyle.ColorPerVertex,
				new Syrofen.Framework.Support.AfterDrawCustomShapeType[] { Syrofen.Framework.Support.AfterDrawCustomShapeType.NONE },
				new GeometryPoint[ 0 ],
				new int[ 0 ],
				new DrawingColor[ 0 ],
				new float[ 0 ],
				new double[ 0 ],
				new double[ 0 ],
				AfterDrawColorDataStyle.ColorPerVertex
			);
		}

		public void UpdateAfterDrawData
			(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			float pointSize,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			float polylineWidth,
			AfterDrawColorDataStyle polylineColorDataStyle,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			float polygonWidth,
			AfterDrawColorDataStyle polygonColorDataStyle,
			GeometryPoint[] stippledLineGeometry,
			int[] stippleLineLengths,
			DrawingColor[] stippledLineColors,
			float stippledLineWidth,
			AfterDrawColorDataStyle stippledLineColorDataStyle,
			Syrofen.Framework.Support.AfterDrawCustomShapeType[] customShapeType,
			GeometryPoint[] customShapeGeometry,
			int[] customShapeLength,
			DrawingColor[] customShapeColor,
			float[] customShapeThickness,
			double[] customShapeScaleX,
			double[] customShapeScaleY,
			AfterDrawColorDataStyle customShapeColorDataStyle
			)
		{
			// As with contours, an existing id is updated in place and a new id is added at the
			// end.
			AfterDrawData afterDrawData = this.GetAfterDrawData( id );
			if( afterDrawData == null )
			{
				afterDrawData = new AfterDrawData( id );
				this.AfterDrawDataList.Add( afterDrawData );
			}

			afterDrawData.PointGeometry = pointGeometry;
			afterDrawData.PointColors = pointColors;
			afterDrawData.PointSize = pointSize;

			afterDrawData.PolylineGeometry = polylineGeometry;
			afterDrawData.PolylineLengths = polylineLengths;
			afterDrawData.PolylineColors = polylineColors;
			afterDrawData.PolylineWidth = polylineWidth;
			afterDrawData.PolylineColorDataStyle = polylineColorDataStyle;

			afterDrawData.PolygonGeometry = polygonGeometry;
			afterDrawData.PolygonLengths = polygonLengths;
			afterDrawData.PolygonColors = polygonColors;
			afterDrawData.PolygonWidth = polygonWidth;
			afterDrawData.PolygonColorDataStyle = polygonColorDataStyle;

			afterDrawData.LineStippleGeometry = stippledLineGeometry;
			afterDrawData.LineStippleLengths = stippleLineLengths;
			afterDrawData.LineStippleColors = stippledLineColors;
			afterDrawData.LineStippleWidth = stippledLineWidth;
			afterDrawData.StippledLineColorDataStyle = stippledLineColorDataStyle;

			afterDrawData.CustomShapeType = customShapeType;
			afterDrawData.CustomShapeGeometry = customShapeGeometry;
			afterDrawData.CustomShapeColor = customShapeColor;
			afterDrawData.CustomShapeLength = customShapeLength;
			afterDrawData.CustomShapeThinkness = customShapeThickness;
			afterDrawData.CustomShapeScaleX = customShapeScaleX;
			afterDrawData.CustomShapeScaleY = customShapeScaleY;
			afterDrawData.CustomShapeColorDataStyle = customShapeColorDataStyle;
		}

		public void RemoveAfterDrawData( int id )
		{
			for( int i = 0; i < this.AfterDrawDataList.Count; ++i )
			{
				AfterDrawData afterDrawData = ( AfterDrawData )this.AfterDrawDataList[i];
				if( afterDrawData.ID == id )
				{
					this.AfterDrawDataList.RemoveAt( i );
					return;
				}
			}
		}

		public AfterDrawData GetAfterDrawData( int id )
		{
			for( int i = 0; i < this.AfterDrawDataList.Count; ++i )
			{
				AfterDrawData afterDrawData = ( AfterDrawData )this.AfterDrawDataList[i];
				if( afterDrawData.ID == id )
				{
					return afterDrawData;
				}
			}

			return null;
		}

		public AfterDrawData[] GetAllAfterDrawData()
		{
			if( this.AfterDrawDataList.Count == 0 )
			{
				return new AfterDrawData[0];
			}

			return ( AfterDrawData[] ) this.AfterDrawDataList.ToArray( typeof( AfterDrawData ) );
		}
		#endregion

		#region Delegate Getters/Setters

		/// <summary>
		/// This delegate is used to create new ColorCodingLegendDrawingData objects.  It really can return any object
		/// that implements IDrawingObject and ITextOptions (since those are the only requirements for color coding
		/// legend drawing data objects).  Assigning this delegate is only required if the ColorCodingLegends will be
		/// used with any AddColorCodingLegend or UpdateColorCodingLegend methods.
		/// </summary>
		public GetColorCodingLegendDrawingDataDelegate GetNewColorCodingLegendDrawingData
		{
			get
			{
				return m_getNewColorCodingLegendDrawingData;
			}
			set
			{
				m_getNewColorCodingLegendDrawingData = value;
			}
		}

		/// <summary>
		/// Sets the callback used when a call to UpdateDrawingOptions is made on this class.
		/// </summary>
		public UpdateDrawingOptionsCallback UpdateDrawingOptionsCallback
		{
			get
			{
				return m_updateDrawingOptionsCallback;
			}
			set
			{
				m_updateDrawingOptionsCallback = value;
			}
		}

		#endregion

		#endregion

		#region Annotation Coloring
		/// <summary>
		/// Changes the annotation text of the entire drawing to be the default
		/// text color.
		/// </summary>
		public void SetAnnotationToDefaultColor()
		{
			foreach( ILayerDefinition layer in this.GetLayerDefinitions() )
			{
				// Every object on every layer must be a CompositeDrawingObjectBase, or the
				// annotation access below throws.
				DrawingColor layerDefaultColor = layer.DefaultColor;
				
				IList drawingObjects = layer.DrawingObjects;
				for( int i = 0; i < drawingObjects.Count; ++i )
				{
					CompositeDrawingObjectBase compositeDrawingObject = drawingObjects[ i ] as CompositeDrawingObjectBase;
					//for each annotation, set it to the default color
					ArrayList annotation = compositeDrawingObject.Annotation;
					for ( int j = 0; j < annotation.Count; ++j )
					{
						ITextDrawingObject heq = ( ( ITextDrawingObject ) annotation[ j ] );
						heq.Color = layerDefaultColor;
					}
				}
			}
		}

		/// <summary>
		/// Changes the annotation text of the entire drawing to be the color of the node it belongs to
		/// </summary>
		public void SetAnnotationToColorOfParent()
		{
			foreach( ILayerDefinition layer in this.GetLayerDefinitions() )
			{
				IList drawingObjects = layer.DrawingObjects;
				for( int i = 0; i < drawingObjects.Count; ++i )
				{
					CompositeDrawingObjectBase compositeDrawingObject = drawingObjects[ i ] as CompositeDrawingObjectBase;
					//for each annotation, set it to the main color of its parent
					ArrayList annotation = compositeDrawingObject.Annotation;
					for ( int j = 0; j < annotation.Count; ++j )
					{
						ITextDrawingObject heq = ( ( ITextDrawingObject ) annotation[ j ] );
						heq.Color = compositeDrawingObject.GetMainColor();
					}
				}
			}
		}
		#endregion

		#region DrawingObject Restorable Data Cleanup
		/// <summary>
		/// Clears the objects cache which contains restorable drawing object data based on their original image during drawing activity.
		/// </summary>
		public void ClearRestorableDrawingObjectData()
		{
			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				layerDefinition.ClearRestorableDrawingObjectData();
			}
		}
		#endregion

		#region Private Methods - Calculation

		#region Extents Calculation
		/// <summary>
		/// Combines the boxes of visible layers, the background, the current view window (when
		/// drawn) and visible contours. After-draw data is not included.
		/// </summary>
		private GeometryRectangle CalculateExtents( IDrawingControl drawingControl, bool includeGISStyleLayers )
		{
			// Seeding with NaN lets the first box fill each field through SetToUnion. If nothing
			// contributes, NaN is left and the check at the end returns Empty.
			GeometryRectangle extents = new GeometryRectangle( Double.NaN, Double.NaN, Double.NaN, Double.NaN );
			// This is reused as a scratch box filled by each GetBoundingBox call. Its value only
			// matters right after each fill.
			GeometryRectangle boundingBox = GeometryRectangle.Empty;

			// iterate through each layer, internally calculating extents of each layer.
			// if layer is visible, add that layer's extents to the combined extents.
			// (so that the combined extents represents the outermost extents over all visible layers and over all objects within those layers)
			for( int i = 0; i < this.LayerDefinitionCount; ++ i )
			{
				ILayerDefinition layerDefinition = this.m_layerDefinitions[i] as ILayerDefinition;
				if( layerDefinition.IsVisible )
				{
					// Legends on visible layers always count, whatever the GIS-style test below
					// decides.
					IList colorCodingLegends = layerDefinition.ColorCodingLegendDrawingObjects;
					for( int j = 0; j < colorCodingLegends.Count; ++j )
					{
						IDrawingObject drawingObject = ( IDrawingObject ) colorCodingLegends[ j ];
						drawingObject.GetBoundingBox( drawingControl, ref boundingBox );
						if( ! boundingBox.IsEmpty )
						{
							this.SetToUnion( ref boundingBox, ref extents );
						}
					}
					
					// A layer's objects are skipped only when all three hold: GIS-style layers are
					// excluded, the layer uses GISStyleSymbol, and its shape type is affected by
					// that style.
					if ( includeGISStyleLayers || //if we should include all the annotation shapes, or if it's a domain layer, or if we're not showing this layer with a GIS style
						 ( layerDefinition.SymbolStyle != SymbolStyle.GIS ) || //or if the size of the symbol isn't affected by the GIS style
						 !this.IsSymbolAffectedByGISStyle( layerDefinition ) ) //then we want to include the extents
					{
						ArrayList drawingObjects = new ArrayList( layerDefinition.DrawingObjects );
						drawingObjects.AddRange( layerDefinition.ColorCodingLegendDrawingObjects );
						for( int j = 0; j < drawingObjects.Count; ++j )
						{
							// Inactive objects count only when the control shows inactive
							// topology. The same rule applies to sub-objects and annotation, which
							// are only reached through an included parent.
							if( drawingControl.DisplayInactiveTopology || ( ( IDrawingObject ) drawingObjects[ j ] ).IsActive )
							{
								( ( IDrawingObject ) drawingObjects[ j ] ).GetBoundingBox( drawingControl, ref boundingBox );
								if( ! boundingBox.IsEmpty )
								{
									this.SetToUnion( ref boundingBox, ref extents );
								}
								
								//NOTE: here we're changing the behavior that was here before (when we were pulling the
								//extents from the 2007 drawing file) in that when you would show text
								//as drawn in the drawing we would record those extents.  So we can remove
								//the call to ShowTextAsDrawnInDrawing on CompositeDrawingObjectBase objects, because
								//the object will draw the text.  And we can remove the call to iterate through the attached objects
								//(including GISAttached objects) because we will already the extents of those objects
								//(since we're iterating through the layers in the drawing at this point).  We 
								//need to add in extents for GIS style layers here and for annotation here
								//because this is effectively a call to calculate the domain drawing extents,
								//which means that the extents are the outermost objects that are part of the domain,
								//including annotation and GIS style objects - because previously this was pulling
								//from the 2007 file which would save the exact east-west/north-south coordinates of
								//a drawing object and its annotation objects - but if we don't sive everything now,
								//the annotation must be accounted for.
								if ( includeGISStyleLayers || layerDefinition.SymbolStyle == SymbolStyle.CAD ) //we want to include GIS Annotation and general annotation
								{
									ICompositeDrawingObject compositeDrawingObject = drawingObjects[ j ] as ICompositeDrawingObject;
									if( compositeDrawingObject != null )
									{
										IList objects = compositeDrawingObject.DrawingObjects;
										for( int k = 0; k < objects.Count; ++k )
										{
											if( ( ( IDrawingObject ) objects[ k ] ).IsVisible )
											{
												( ( IDrawingObject ) objects[ k ] ).GetBoundingBox( drawingControl, ref boundingBox );
												if( ! boundingBox.IsEmpty )
												{
													this.SetToUnion( ref boundingBox, ref extents );
												}
											}
										}
										
										IList annotation = compositeDrawingObject.Annotation;
										for( int k = 0; k < annotation.Count; ++k )
										{
											if( ( ( IDrawingObject )annotation[ k ] ).IsVisible )
											{
												( ( IDrawingObject ) annotation[ k ] ).GetBoundingBox( drawingControl, ref boundingBox );
												if( ! boundingBox.IsEmpty )
												{
													this.SetToUnion( ref boundingBox, ref extents );
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			//adjust the size of the drawing so that it can take into account the background extents that have been specified
			if( ! this.BackgroundExtents.IsEmpty )
			{
				// The background counts only when it is not empty. Its fields are copied into the
				// scratch box, so no other box is changed.
				boundingBox.X = this.BackgroundExtents.X;
				boundingBox.Y = this.BackgroundExtents.Y;
				boundingBox.Width = this.BackgroundExtents.Width;
				boundingBox.Height = this.BackgroundExtents.Height;
				this.SetToUnion( ref boundingBox, ref extents );
			}

			if( drawingControl.DrawCurrentViewWindowDecoration )
			{
				GeometryPoint llPoint, urPoint;
				this.GetCurrentViewWindow( out llPoint, out urPoint );
				// Builds the window box with the upper-right Y as the top and height = llPoint.Y -
				// urPoint.Y. For example, ll (0,0) and ur (10,20) give Y = 20 and Height = -20.
				boundingBox.X = llPoint.X;
				boundingBox.Y = urPoint.Y;
				boundingBox.Width = urPoint.X - llPoint.X;
				boundingBox.Height = llPoint.Y - urPoint.Y;
				this.SetToUnion( ref boundingBox, ref extents );
			}

			if( this.ContourDrawingDataList.Count > 0 )
			{
				for( int i = 0; i < this.ContourDrawingDataList.Count; ++i )
				{
					ContourDrawingData contourDrawingData = ( ContourDrawingData )this.ContourDrawingDataList[i];

					if( contourDrawingData.Visible )
					{
						boundingBox = contourDrawingData.BoundingBox;
						if( ! boundingBox.IsEmpty )
						{
							this.SetToUnion( ref boundingBox, ref extents );
						}
					}
				}
			}

			// NaN left in any field means no box contributed, so callers get Empty and not a
			// partial rectangle.
			if( double.IsNaN( extents.X ) || double.IsNaN( extents.Y ) ||
				double.IsNaN( extents.Width ) || double.IsNaN( extents.Height ) )
			{
				return GeometryRectangle.Empty;
			}

			// The margin is added once, to the final non-empty result only.
			extents.Inflate( 5, -5 );
			
			return extents;
		}
		
		private bool IsSymbolAffectedByGISStyle( ILayerDefinition layerDefinition )
		{
			ShapeType shapeType = layerDefinition.ShapeType;
			int shapeTypeValue = ( int ) shapeType;
			// Shape types with a numeric value of 1 to 3, and LinePrimitive, keep their extents
			// under GIS style. All other shape types count as affected.
			if( ( shapeTypeValue >= 1 && shapeTypeValue <= 3 ) || shapeType == ShapeType.LinePrimitive )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlike the full extents, this checks neither layer visibility nor whether the object is
		/// active. Any selected object on an included layer counts.
		/// </summary>
		private GeometryRectangle CalculateSelectionExtents( IDrawingControl drawingControl, bool includeGISStyleLayers )
		{
			GeometryRectangle extents = new GeometryRectangle( Double.NaN, Double.NaN, Double.NaN, Double.NaN );
			GeometryRectangle boundingBox = GeometryRectangle.Empty;

			IDictionary includedLayerDefinitions = new Hashtable( this.LayerDefinitionCount );
			for( int i = 0; i < this.LayerDefinitionCount; ++ i )
			{
				ILayerDefinition layerDefinition = this.m_layerDefinitions[i] as ILayerDefinition;
				if ( includeGISStyleLayers || layerDefinition.SymbolStyle != SymbolStyle.GIS ) // if we're showing it as a GIS Style, don't include -- which means if we should include GIS style layers go ahead and include it
				{
					// Layers are keyed by element type id. If two layers share an id, the later
					// one replaces the earlier in this table.
					includedLayerDefinitions[ layerDefinition.ElementTypeID ] = layerDefinition;
				}
			}

			// Selected objects whose element type has no included layer are skipped.
			IList selectedDrawingObjects = this.DrawingObjectSelection.GetSelection();

			for ( int i = 0; i < selectedDrawingObjects.Count; ++i )
			{
				IDrawingObject drawingObject = ( IDrawingObject )selectedDrawingObjects[ i ] ;

				//only factor in selected drawing objects whose layers are included above
				if( includedLayerDefinitions.Contains( drawingObject.ElementTypeID ) )
				{
					drawingObject.GetBoundingBox( drawingControl, ref boundingBox );
					if( ! boundingBox.IsEmpty )
					{
						this.SetToUnion( ref boundingBox, ref extents );
					}

					ICompositeDrawingObject compositeDrawingObject = drawingObject as ICompositeDrawingObject;
					if( compositeDrawingObject != null )
					{
						IList objects = compositeDrawingObject.DrawingObjects;
						for( int j = 0; j < objects.Count; ++j )
						{
							if( ( ( IDrawingObject ) objects[ j ] ).IsVisible )
							{
								( ( IDrawingObject ) objects[ j ] ).GetBoundingBox( drawingControl, ref boundingBox );
								if( ! boundingBox.IsEmpty )
								{
									this.SetToUnion( ref boundingBox, ref extents );
								}
							}
						}
						
						IList annotation = compositeDrawingObject.Annotation;
						for( int j = 0; j < annotation.Count; ++j )
						{
							if( ( ( IDrawingObject )annotation[ j ] ).IsVisible )
							{
								( ( IDrawingObject ) annotation[ j ] ).GetBoundingBox( drawingControl, ref boundingBox );
								if( ! boundingBox.IsEmpty )
								{
									this.SetToUnion( ref boundingBox, ref extents );
								}
							}
						}
					}
				}
			}

			if( double.IsNaN( extents.X ) || double.IsNaN( extents.Y ) ||
				double.IsNaN( extents.Width ) || double.IsNaN( extents.Height ) )
			{
				return GeometryRectangle.Empty;
			}

			extents.Inflate( 5, -5 );

			return extents;
		}

		private GeometryRectangle CalculateLayerExtents( ILayerDefinition layerDefinition, IDrawingControl drawingControl, bool includeGISStyleLayers )
		{
			GeometryRectangle extents = new GeometryRectangle( Double.NaN, Double.NaN, Double.NaN, Double.NaN );
			GeometryRectangle boundingBox = GeometryRectangle.Empty;

			// An invisible layer, or a GIS-style layer when GIS-style layers are excluded, has
			// Empty extents.
			if( ( ! layerDefinition.IsVisible ) || ( ( ! includeGISStyleLayers ) && ( layerDefinition.SymbolStyle == SymbolStyle.GIS ) ) )
			{
				return GeometryRectangle.Empty;
			}

			//use a dynamic array because we know that a large portion of the drawing objects inside may be skipped
			ArrayList drawingObjects = new ArrayList( layerDefinition.DrawingObjects );
			drawingObjects.AddRange( layerDefinition.ColorCodingLegendDrawingObjects );
			for( int i = 0; i < drawingObjects.Count; ++i )
			{
				//skip these inactive objects for calculation of the drawing extents, since we're not displaying them
				if( drawingControl.DisplayInactiveTopology || ( ( IDrawingObject )drawingObjects[ i ] ).IsActive )
				{
					( ( IDrawingObject ) drawingObjects[ i ] ).GetBoundingBox( drawingControl, ref boundingBox );
					if( ! boundingBox.IsEmpty )
					{
						this.SetToUnion( ref boundingBox, ref extents );
					}

					ICompositeDrawingObject compositeDrawingObject = drawingObjects[ i ] as ICompositeDrawingObject;
					if( compositeDrawingObject != null )
					{
						IList objects = compositeDrawingObject.DrawingObjects;
						for( int j = 0; j < objects.Count; ++j )
						{
							if( ( ( IDrawingObject ) objects[ j ] ).IsVisible )
							{
								( ( IDrawingObject ) objects[ j ] ).GetBoundingBox( drawingControl, ref boundingBox );
								if( ! boundingBox.IsEmpty )
								{
									this.SetToUnion( ref boundingBox, ref extents );
								}
							}
						}

						IList annotation = compositeDrawingObject.Annotation;
						for( int j = 0; j < annotation.Count; ++j )
						{
							if( ( ( IDrawingObject ) annotation[ j ] ).IsVisible )
							{
								( ( IDrawingObject ) annotation[ j ] ).GetBoundingBox( drawingControl, ref boundingBox );
								if( ! boundingBox.IsEmpty )
								{
									this.SetToUnion( ref boundingBox, ref extents );
								}
							}
						}
					}
				}
			}

			if( double.IsNaN( extents.X ) || double.IsNaN( extents.Y ) ||
				double.IsNaN( extents.Width ) || double.IsNaN( extents.Height ) )
			{
				return GeometryRectangle.Empty;
			}

			extents.Inflate( 5, -5 );
			
			return extents;
		}

		/// <summary>
		/// Grows extents in place so it also covers rect. A NaN field in extents means nothing has
		/// been added yet, and the matching field is copied from rect. Callers seed extents with
		/// four NaNs and skip empty boxes. Rectangles here keep Y as the top edge with a negative
		/// height that runs downward. The vertical checks below depend on that: a larger Top sits
		/// higher, and a smaller Bottom sits lower.
		/// </summary>
		private void SetToUnion( ref GeometryRectangle rect, ref GeometryRectangle extents )
		{
			//assigns values of (x, width) (if extents is null) and top (if extents is empty)
			// it is assumed, that if extents is not null, (x, width) already exist from the previous extent call.
			if( double.IsNaN( extents.X ) )
			{
				extents.X = rect.Left;
			}
			else if( extents.Left > rect.Left )
			{
				//assigns value to x if x is greater than passed in size
				double diff = extents.Left - rect.Left;
				// Moves the left edge out and widens by the same amount so the right edge stays
				// put. For example, X = 0 and Width = 10 with rect.Left = -5 gives diff = 5, X =
				// -5 and Width = 15, so the right edge is still 10.
				extents.X = rect.Left;
				extents.Width += diff;
			}

			if( double.IsNaN( extents.Width ) )
			{
				extents.Width = rect.Width;
			}
			else if( extents.Right < rect.Right )
			{
				// Only Width changes, because Left is already final from the step above. For
				// example, Left = -5, Right = 10 and rect.Right = 20 give Width = 25.
				extents.Width = rect.Right - extents.Left;
			}

			//assigns value to top (and only top?) since bottom is assumed to have been assigned too, and thus object is not empty
			if( double.IsNaN( extents.Y ) )
			{
				extents.Y = rect.Y;
			}
			else if( extents.Top < rect.Top )
			{
				double diff = extents.Top - rect.Top;
				// diff is negative here, so adding it makes the height more negative and the
				// bottom stays where it was. For example, Y = 10 and Height = -10 (bottom 0) with
				// rect.Top = 12 give Y = 12 and Height = -12, and the bottom is still 0.
				extents.Y = rect.Top;
				extents.Height += diff;
			}

			if( double.IsNaN( extents.Height ) )
			{
				extents.Height = rect.Height;
			}
			else if( extents.Bottom > rect.Bottom )
			{
				// Sets the height as the signed distance from the top down to the new bottom. For
				// example, Top = 12 and rect.Bottom = -3 give Height = -15.
				extents.Height = -1.0 * ( extents.Top - rect.Bottom );
			}
		}
		#endregion

		#region Justification Methods
		private void RealignTextWithPipes()
		{
			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( layerDefinition.ShapeType == ShapeType.Polyline )
				{
					IList drawingObjects = layerDefinition.DrawingObjects;
					for( int drawingObjectIndex = 0; drawingObjectIndex < drawingObjects.Count; ++drawingObjectIndex )
					{
						PolylineDrawingObject link = drawingObjects[ drawingObjectIndex ] as PolylineDrawingObject;
						if( link != null )
						{
							GeometryPoint[] linkPoints = link.Points;
							// Each link must have at least one point, because a capacity of -1
							// throws. Annotation near a segment also needs that segment's end
							// point, at closestIndex + 1.
							Hashtable linkPointSegmentIndexToSegmentAngleHash = new Hashtable( linkPoints.Length - 1 );
							
							ArrayList annotation = link.Annotation;
							for( int i = 0; i < annotation.Count; ++i )
							{
								ITextDrawingObject textDrawingObject = ( ( ITextDrawingObject ) annotation[ i ] );
								GeometryPoint annotationLocation = textDrawingObject.Location;

								int closestIndex;
								// Each annotation is turned to match the segment nearest its
								// location.
								MathLibrary.CalculatePolylineClosestSegment( linkPoints, annotationLocation, out closestIndex );
								
								double angle;
								if( linkPointSegmentIndexToSegmentAngleHash.Contains( closestIndex ) )
								{
									angle = ( double ) linkPointSegmentIndexToSegmentAngleHash[ closestIndex ];
								}
								else
								{
									// The angle is cached for each segment index, so several
									// labels on the same segment compute it only once.
									angle = MathLibrary.CalculateAngleOfLine( linkPoints[ closestIndex ], linkPoints[ closestIndex + 1 ] );
									linkPointSegmentIndexToSegmentAngleHash.Add( closestIndex, angle );
								}
								
								//we want the text to be aligned to the top or to the bottom of the
								//line, but using the positive slope, so we should make the angle
								//such that it is decreasing the angle to within at most 0 -> 45 and >  270 -> 360
								//remove the negative and we should be within the correct range
								if ( angle > 90 && angle <= 180 )
								{
									// Angles in (90,180] and (180,270] are turned half a circle so
									// the text does not read upside down. For example, 135 becomes
									// 315 and 200 becomes 20. Other angles are kept.
									angle += 180;
								}
								else if ( angle > 180 && angle <= 270 )
								{
									angle -= 180;
								}

								//set the justification of the text to be the center/center so that the angle that we set actually keeps the text lined
								//up with the line
								textDrawingObject.Justification = TextJustification.Center | TextJustification.VerticalCenter;
								// Centre justification is set first so the text turns about its
								// middle and stays over the line.
								textDrawingObject.Angle = angle;
							}
						}
					}
				}
			}
		}

		private void UnalignTextWithPipes()
		{
			foreach( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				if( layerDefinition.ShapeType == ShapeType.Polyline )
				{
					IList drawingObjects = layerDefinition.DrawingObjects;
					for( int drawingObjectIndex = 0; drawingObjectIndex < drawingObjects.Count; ++drawingObjectIndex )
					{
						ICompositeDrawingObject compositeDrawingObject = drawingObjects[ drawingObjectIndex ] as ICompositeDrawingObject;
						if( compositeDrawingObject != null )
						{
							ArrayList annotation = compositeDrawingObject.Annotation;
							for( int i = 0; i < annotation.Count; ++i )
							{
								ITextDrawingObject textDrawingObject = ( ( ITextDrawingObject ) annotation[ i ] );

								textDrawingObject.Angle = 0.0;
								textDrawingObject.Justification = TextJustification.Left | TextJustification.Bottom;
							}
						}
					}
				}
			}
		}

		private void RecalculateTextBoundingBoxes()
		{
			foreach ( ILayerDefinition layerDefinition in this.GetLayerDefinitions() )
			{
				IList drawingObjects = layerDefinition.DrawingObjects;
				for ( int i = 0; i < drawingObjects.Count; ++ i )
				{
					ICompositeDrawingObject compositeDrawingObject = drawingObjects[ i ] as ICompositeDrawingObject;
					if( compositeDrawingObject != null )
					{
						// TextPrimitiveDrawingObjects need to have their bounding boxes changed
						// here as well.  Since the Border should match the background size.
						if( compositeDrawingObject is TextPrimitiveDrawingObject )
						{
							( ( TextPrimitiveDrawingObject ) compositeDrawingObject ).RecalculateBoundingBox();
						}

						ArrayList annotation = compositeDrawingObject.Annotation;
						for ( int k = 0; k < annotation.Count; ++ k )
						{
							// Every annotation item must be a TextDrawingObject, or this cast
							// throws.
							TextDrawingObject textDrawingObject = ( TextDrawingObject ) annotation[ k ];
							textDrawingObject.RecalculateBoundingBox();
						}
					}
				}
			}
		}
		#endregion

		private ColorCodingLegendDrawingData DefaultGetNewColorCodingLegendDrawingData(
			ILayerDefinition layerDefinition,
			 DrawingSymbol symbol,
			 string title,
			 string description,
			 DrawingColor[] colors,
			 double[] multipliers,
			 string[] values,
			 string inrangeOperator,
			 string aboverangeOperator,
			 bool includeAboveRangeValue,
			 IFontInfo fontInfo)
		{
			// Ignores every argument and returns data with zero and empty values. Assign
			// GetNewColorCodingLegendDrawingData to get legends built for the layer.
			return new ColorCodingLegendDrawingData( 0, Syrofen.Support.Support.GeometryPoint.Empty, 0, 0 );
		}

		#endregion

		#region Members - ElementTypeIDsWereChanged
		public bool ElementTypeIDsWereChanged
		{
			get
			{
				return m_elementTypeIDsWereChanged;
			}
			set
			{
				m_elementTypeIDsWereChanged = value;
			}
		}

		#endregion

		#region Internal Methods

		internal ConnectionFixupManager ConnectionFixupManager
		{
			get
			{
				return m_connectionFixupManager;
			}
		}

		/// <summary>
		/// A fixed offset makes the whole call do nothing: no field change, no events and no
		/// DrawingChanged.
		/// </summary>
		internal void SetDrawingOffset( GeometryPoint drawingOffset, bool suppressEvents )
		{
			if( this.DrawingOffsetIsFixed )
				return;

			// Refresh is held off while the offset handlers move data. The finally block turns it
			// back on even if a handler throws.
			this.AllowRefresh = false;
			try
			{
				GeometryPoint oldOffset = m_drawingOffset;
				m_drawingOffset = drawingOffset;
				if( ! suppressEvents )
				{
					OnDrawingOffsetChanged( oldOffset, drawingOffset );
				}
			}
			finally
			{
				// This always sets AllowRefresh to true. It does not restore whatever value it had
				// before the call.
				this.AllowRefresh = true;
			}

			// DrawingChanged is raised even when suppressEvents is set. The flag only silences
			// DrawingOffsetChanged.
			OnDrawingChanged( false );
		}
		#endregion

		#region Methods - Fill in ConnectDrawingObjectWithJunctionNodesToNodesCommand through Command


		Dictionary<int, List<ConnectionDecorationInfo>>
			StopIDToConnectionDecorationsInfosMap
		{
			get { return m_stopIdToConnectionDecorationsInfosMap; }
		}


		/// <summary>
		/// Connections are parked by stop id until the stop object exists. Several starts can wait
		/// on the same stop.
		/// </summary>
		internal void AddConnectionDecorationInfo(int startTypeId, int startId, int stopTypeId, int stopId)
		{
			if (false == StopIDToConnectionDecorationsInfosMap.ContainsKey(stopId))
			{
				StopIDToConnectionDecorationsInfosMap[stopId] = new List<ConnectionDecorationInfo>();
			}
			 
			StopIDToConnectionDecorationsInfosMap[stopId].Add(new ConnectionDecorationInfo(startTypeId, startId, stopTypeId, stopId));
		}


		internal bool CreateConnectionDecorationsIfPossible(int stopId)
		{
			if (StopIDToConnectionDecorationsInfosMap.ContainsKey(stopId))
			{
				List<ConnectionDecorationInfo> connectionDecorationInfos = StopIDToConnectionDecorationsInfosMap[stopId];

				for (int i = 0; i < connectionDecorationInfos.Count; i++)
				{
					ConnectionDecorationInfo connectionDecorationInfo = connectionDecorationInfos[i];
					ILayerDefinition startLayerDefinition = GetLayerDefinition(connectionDecorationInfo.StartTypeID);
					if (startLayerDefinition != null)
					{
						// A waiting entry whose start layer is missing is dropped and not applied.
						startLayerDefinition.UpdateConnection(connectionDecorationInfo.StartID, connectionDecorationInfo.StopTypeID, connectionDecorationInfo.StopID);

						IDrawingObject startDrawingObject = startLayerDefinition.GetDrawingObject(connectionDecorationInfo.StartID);
						if (startDrawingObject != null)
						{
							NotifyGeometryChanged(startDrawingObject, true);
						}
					}
				}

				// All waiting entries for the stop are removed once tried. The method returns true
				// when any were waiting, even if none could be applied.
				StopIDToConnectionDecorationsInfosMap.Remove(stopId);
				return true;
			}
			 
			return false;
		}


		private class ConnectionDecorationInfo
		{
			private int m_startTypeId;
			private int m_startId;
			private int m_stopTypeId;
			private int m_stopId;

			public ConnectionDecorationInfo(int startTypeId, int startId, int stopTypeId, int stopId)
			{
				m_startTypeId = startTypeId;
				m_startId = startId;
				m_stopTypeId = stopTypeId;
				m_stopId = stopId;
			}

			public int StartTypeID
			{
				get { return m_startTypeId; }
			}

			public int StartID
			{
				get { return m_startId; }
			}

			public int StopTypeID
			{
				get { return m_stopTypeId; }
			}

			public int StopID
			{
				get { return m_stopId; }
			}
		}

		#endregion

		#region ContourDrawingData

		private ArrayList ContourDrawingDataList { get { return m_contourDrawingDataList; } }

		#endregion

		#region AfterDrawData
		
		private ArrayList AfterDrawDataList { get { return m_afterDrawDataList; } }
		#endregion

		#region Protected Members

		#region Properties
		/// <summary>
		/// Returns the reference count.
		/// </summary>
		protected int ReferenceCount
		{
			get
			{
				return m_referenceCount;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// This method is called when the font is changed in some way.
		/// </summary>
		protected void OnFontChanged()
		{
			if( FontChanged != null )
				FontChanged( this, System.EventArgs.Empty );
		}

		protected void OnDrawingOffsetChanged( GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset )
		{
			if( this.DrawingOffsetChanged != null )
			{
				this.DrawingOffsetChanged( this, new DrawingOffsetChangedEventArgs( oldDrawingOffset, newDrawingOffset ) );
			}
		}
		#endregion

		#endregion

		#region Diposable Patterns
		private void ReleaseResources()
		{
			if( m_layerDefinitions != null )
			{
				for ( int i = 0; i < m_layerDefinitions.Count; ++ i )
				{
					if( m_layerDefinitions[ i ] is System.IDisposable )
					{
						( ( System.IDisposable ) m_layerDefinitions[ i ] ).Dispose();
					}
				}
				m_layerDefinitions.Clear();
				// After release the layer list is null. Layer methods that do not check for null
				// will throw from then on.
				m_layerDefinitions = null;
			}
		}

		private void ReleaseInternationalTextSupportEnabledChangedEvent()
		{
			if ( m_layerDefinitions != null )
			{
				for ( int i = 0; i < m_layerDefinitions.Count; ++ i )
				{
					// Every layer must be a LayerDefinition, or this cast throws.
					LayerDefinition layer = ( LayerDefinition ) m_layerDefinitions[ i ] ;
					layer.ReleaseInternationalTextSupportEnabledChangedEvent();
				}
			}
		}
		#endregion

		#region Private Methods - LayerDefinition Setter

		private void UpdateDueToGlobalScaleChanges()
		{
			for( int i = 0; i < this.LayerDefinitionCount; i++ )
			{
				ILayerDefinition layerDefinition = this.m_layerDefinitions[i] as ILayerDefinition;
				if( layerDefinition.ShapeType == ShapeType.Point )
				{
					layerDefinition.UpdateRelativeDataOfSubObjects();
				}
			}
		}
		#endregion

		#region Event Handler
		/// <summary>
		/// Runs before any other DrawingOffsetChanged handler, because it was subscribed in the
		/// constructor. Other handlers therefore see contour and after-draw data that has already
		/// moved.
		/// </summary>
		private void Drawing_DrawingOffsetChanged(object sender, DrawingOffsetChangedEventArgs e)
		{
			//adjust the contours so that their locations stay the same - though not exact because an inverse calculation is having to be done
			for( int i = 0; i < this.ContourDrawingDataList.Count; ++i )
			{
				ContourDrawingData contourDrawingData = ( ContourDrawingData ) this.ContourDrawingDataList[ i ];
				// Converting to physical with the old offset and back with the new one keeps the
				// physical position fixed. The net world shift is old minus new. For example, old
				// (100,0), new (40,0) and x = 10 give 110 physical, then 70 world.
				contourDrawingData.Points = this.ConvertWorldToPhysicalCoordinates( contourDrawingData.Points, e.OldDrawingOffset );
				contourDrawingData.Points = this.ConvertPhysicalToWorldCoordinates( contourDrawingData.Points, e.NewDrawingOffset );
				contourDrawingData.LabelPoints = this.ConvertWorldToPhysicalCoordinates( contourDrawingData.LabelPoints, e.OldDrawingOffset );
				contourDrawingData.LabelPoints = this.ConvertPhysicalToWorldCoordinates( contourDrawingData.LabelPoints, e.NewDrawingOffset );
				GeometryRectangle contourBoundingBox = contourDrawingData.BoundingBox;
				if( ! contourBoundingBox.IsEmpty )
				{
					contourBoundingBox.X = contourBoundingBox.X + e.OldDrawingOffset.X - e.NewDrawingOffset.X;
					contourBoundingBox.Y = contourBoundingBox.Y + e.OldDrawingOffset.Y - e.NewDrawingOffset.Y;
					contourDrawingData.BoundingBox = contourBoundingBox;
				}
			}

			//amend the afterdraw data too
			for( int i = 0; i < this.AfterDrawDataList.Count; ++i )
			{
				AfterDrawData afterDrawData = ( AfterDrawData ) this.AfterDrawDataList[ i ];
				// Null arrays stay null, because the conversions pass null through.
				afterDrawData.PointGeometry = this.ConvertWorldToPhysicalCoordinates( afterDrawData.PointGeometry, e.OldDrawingOffset );
				afterDrawData.PointGeometry = this.ConvertPhysicalToWorldCoordinates( afterDrawData.PointGeometry, e.NewDrawingOffset );
				afterDrawData.PolylineGeometry = this.ConvertWorldToPhysicalCoordinates( afterDrawData.PolylineGeometry, e.OldDrawingOffset );
				afterDrawData.PolylineGeometry = this.ConvertPhysicalToWorldCoordinates( afterDrawData.PolylineGeometry, e.NewDrawingOffset );
				afterDrawData.PolygonGeometry = this.ConvertWorldToPhysicalCoordinates( afterDrawData.PolygonGeometry, e.OldDrawingOffset );
				afterDrawData.PolygonGeometry = this.ConvertPhysicalToWorldCoordinates( afterDrawData.PolygonGeometry, e.NewDrawingOffset );
				afterDrawData.LineStippleGeometry = this.ConvertWorldToPhysicalCoordinates( afterDrawData.LineStippleGeometry, e.OldDrawingOffset );
				afterDrawData.LineStippleGeometry = this.ConvertPhysicalToWorldCoordinates( afterDrawData.LineStippleGeometry, e.NewDrawingOffset );
				afterDrawData.CustomShapeGeometry = this.ConvertWorldToPhysicalCoordinates( afterDrawData.CustomShapeGeometry, e.OldDrawingOffset );
				afterDrawData.CustomShapeGeometry = this.ConvertPhysicalToWorldCoordinates( afterDrawData.CustomShapeGeometry, e.NewDrawingOffset );
			}
		}
		#endregion

	}
}
