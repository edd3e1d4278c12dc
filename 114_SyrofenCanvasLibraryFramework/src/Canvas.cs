/*
 * Holds an ordered list of layers and serves as the single entry point for drawing, hit-testing,
 * extent calculation and binary storage of a canvas. List order matters: drawing runs first to
 * last, and hit-test queries either join the per-layer results in that order or stop at the first
 * layer that reports a match. The scale and text-height setters store the new value and then raise
 * their change events; object geometry changes are passed on through an event as well. Write and
 * Read must stay in lockstep: id, layer count, each layer, two scales, the text multiplier, then a
 * flag and an optional user-data atom that PostRead revisits. The numeric presentation manager
 * (when supplied by delegate), the selection manager and the group manager are obtained on first
 * access.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;

namespace Syrofen.CanvasLibrary.Framework
{
    public class Canvas : ICanvas   
	{
        #region Private Members
			/// <summary>
			/// Version reported by the Version property and the upper bound Read accepts; the
			/// stored version is also handed on to each layer's Read.
			/// </summary>
			private const int __VERSION = 6;
			/// <summary>
			/// Lowest stored version Read accepts; anything below it or above Version throws
			/// StorageVersionException.
			/// </summary>
			private const int __MINIMUM_READABLE_VERSION = 1;

			private int m_id = 0;
			/// <summary>
			/// Supplies the optional storage atom; when null, Write stores a false flag and Read
			/// and PostRead skip the atom entirely.
			/// </summary>
			private ICanvasStorageUserData m_userData = null;

			/// <summary>
			/// List order is both draw order and hit-test order; Read replaces this list with a new
			/// instance.
			/// </summary>
			private List<ICanvasLayer> m_layers = new List<ICanvasLayer>();

			/// <summary>
			/// Each constructor fills exactly one of this field and the delegate below, leaving the
			/// other null; the property getter fills this field from the delegate on first use.
			/// </summary>
			private NumericPresentationManager m_numericPresentationManager = null;
            private GenericGetOneObjectEventHandler<NumericPresentationManager> m_getNumericPresentationManagerDelegate = null;

			/// <summary>
			/// Both scales start at 1.0 and change only through SetScales or Read.
			/// </summary>
			private double m_horizontalScale = 1.0;
			private double m_verticalScale = 1.0;

            private double m_textHeightMultiplier = 1.0;

            /// <summary>
            /// Created on first read of CanvasSelectionManager, bound to this canvas.
            /// </summary>
            private ICanvasSelectionManager m_canvasSelectionManager;
            /// <summary>
            /// Stays null until set; the getter substitutes a NullCanvasObjectGroupManager.
            /// </summary>
            private ICanvasObjectGroupManager m_canvasObjectGroupManager;
            /// <summary>
            /// Passed to every visible layer's Draw call.
            /// </summary>
            private GeometryPoint m_selectionOffset = GeometryPoint.Empty;

            /// <summary>
            /// These two delegates are only stored and exposed here; nothing in this class invokes
            /// them.
            /// </summary>
            private GenericGetOneObjectEventHandler<DrawingColor> m_selectionColorDelegate;
            private GenericGetOneObjectEventHandler<int> m_selectionHandleSizeInPixelsDelegate;
        #endregion

		#region Public Events
			/// <summary>
			/// Raised by SetScales with old and new values, even when the values did not change.
			/// </summary>
			public event CanvasScalesChangedEventHandler CanvasScalesChanged;
			public event GenericOneParameterEventHandler<ICanvas> CanvasTextHeightMultiplierChanged;
            /// <summary>
            /// Raised only through ReportCanvasObjectGeometryChanged.
            /// </summary>
            public event CanvasObjectChangedEventHandler CanvasObjectGeometryChanged;
		#endregion

		#region Constructors
			public Canvas( int id, NumericPresentationManager numericPresentationManager, ICanvasStorageUserData userData )
			{
				m_id = id;
				m_userData = userData;
				m_numericPresentationManager = numericPresentationManager;
                m_getNumericPresentationManagerDelegate = null;
			}

            /// <summary>
            /// The delegate is not called here; it runs the first time NumericPresentationManager
            /// is read.
            /// </summary>
            public Canvas(int id, GenericGetOneObjectEventHandler<NumericPresentationManager> getNumericPresentationManagerDelegate, ICanvasStorageUserData userData)
            {
                m_id = id;
                m_userData = userData;
                m_numericPresentationManager = null;
                m_getNumericPresentationManagerDelegate = getNumericPresentationManagerDelegate;
            }
		#endregion

		#region ICanvas Members
        #region public Methods
            /// <summary>
            /// Disposes each layer through DisposeLibrary.SafeDispose and then empties the list;
            /// the canvas itself keeps its other state.
            /// </summary>
            public void Dispose()
            {
                for (int j = 0; j < CanvasLayers.Count; j++)
                {
                    ICanvasLayer canvasLayer = CanvasLayers[j];
                    // SafeDispose receives a reference to the local copy, so the list entry is
                    // left in place until Clear removes every entry below.
                    DisposeLibrary.SafeDispose<ICanvasLayer>(ref canvasLayer);
                }
                CanvasLayers.Clear();
            }

			/// <summary>
			/// Appends, so the new layer is drawn last and hit-tested last; duplicate IDs are not
			/// rejected, and GetLayer and RemoveLayer then act on the earliest layer with that id.
			/// </summary>
			public ICanvasLayer AddLayer( int id )
			{
				ICanvasLayer canvasLayer = new CanvasLayer( id, this );
				CanvasLayers.Add( canvasLayer );

				return canvasLayer;
			}

			/// <summary>
			/// An unknown id is ignored; the removed layer is only detached here, not disposed.
			/// </summary>
			public void RemoveLayer( int id )
			{
				ICanvasLayer canvasLayer = GetLayer( id );
				if ( canvasLayer != null )
				{
					CanvasLayers.Remove( canvasLayer );
				}
			}

			public ICanvasLayer GetLayer( int id )
			{
				// Linear search in list order; returns null when no layer has the id.
				return CanvasLayers.Find( delegate( ICanvasLayer layer ) { return ( layer.ID == id ); } );
			}

			public ICanvasLayer[] GetAllLayers()
			{
				// Returns a new array, so changing the array does not change the canvas's list,
				// though the layer objects are shared.
				return CanvasLayers.ToArray();
			}

            /// <summary>
            /// Hidden layers are skipped; every visible layer draws with the current
            /// SelectionOffset.
            /// </summary>
            public void Draw( ICanvasDriver canvasDriver )
			{
				for ( int iLayerIndex = 0; iLayerIndex < CanvasLayers.Count; iLayerIndex++ )
				{
					if ( CanvasLayers[ iLayerIndex ].IsVisible )
					{
						CanvasLayers[ iLayerIndex ].Draw( canvasDriver, SelectionOffset );
					}
				}
			}

            public GeometryRectangle GetExtents( ICanvasDriver canvasDriver, GeometryPoint padding )
			{
				return GetExtents( canvasDriver, padding, false );
			}

            public GeometryRectangle GetVisibleExtents( ICanvasDriver canvasDriver, GeometryPoint padding )
			{
				return GetExtents( canvasDriver, padding, true );
			}

            public ICanvasObject GetCanvasObject(CanvasObjectIdentifier canvasObjectIdentifier)
            {
                return GetCanvasObjectAs<ICanvasObject>(canvasObjectIdentifier);
            }

            /// <summary>
            /// Resolves the layer first and then asks it for the object; returns null when the
            /// layer id is unknown, otherwise whatever the layer returns.
            /// </summary>
            public TCanvasObject GetCanvasObjectAs<TCanvasObject>(CanvasObjectIdentifier canvasObjectIdentifier) where TCanvasObject : class, ICanvasObject
            {
                ICanvasLayer canvasLayer = GetLayer(canvasObjectIdentifier.LayerID);
                if (canvasLayer != null)
                {
                    return canvasLayer.GetCanvasObjectAs<TCanvasObject>(canvasObjectIdentifier.CanvasObjectID);
                }

                return null;
            }

            /// <summary>
            /// Collects hits from every layer in list order; objects and handles are appended in
            /// the same steps, so both output arrays are non-null and possibly empty.
            /// </summary>
            public ICanvasObject[] GetCanvasObjectsThatContainPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles)
            {
                List<ICanvasObject> canvasObjects = new List<ICanvasObject>();
                List<ICanvasObjectHandle> canvasObjectHandleList = new List<ICanvasObjectHandle>();

                for (int iCanvasLayerIndex = 0; iCanvasLayerIndex < CanvasLayers.Count; iCanvasLayerIndex++)
                {
                    ICanvasObjectHandle[] canvasObjectHandlesTemp;
                    ICanvasObject[] canvasObjectsTemp = CanvasLayers[iCanvasLayerIndex].GetCanvasObjectsThatContainPoint(point, canvasDriver, onlyIncludeSelectableObjects, out canvasObjectHandlesTemp);
                    // A layer that returns null or an empty object array contributes nothing, and
                    // its handle array is then ignored as well.
                    if (canvasObjectsTemp != null && canvasObjectsTemp.Length > 0)
                    {
                        canvasObjects.AddRange(canvasObjectsTemp);
                        canvasObjectHandleList.AddRange(canvasObjectHandlesTemp);
                    }

                }

                canvasObjectHandles = canvasObjectHandleList.ToArray();
                return canvasObjects.ToArray();
            }

            /// <summary>
            /// Same gathering as the untyped version, with the type and object kind filter applied
            /// by each layer.
            /// </summary>
            public TCanvasObject[] GetCanvasObjectsOfTypeThatContainPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle[] canvasObjectHandles) where TCanvasObject : class, ICanvasObject
            {
                List<TCanvasObject> canvasObjects = new List<TCanvasObject>();
                List<ICanvasObjectHandle> canvasObjectHandleList = new List<ICanvasObjectHandle>();

                for (int iCanvasLayerIndex = 0; iCanvasLayerIndex < CanvasLayers.Count; iCanvasLayerIndex++)
                {
                    ICanvasObjectHandle[] canvasObjectHandlesTemp;
                    TCanvasObject[] canvasObjectsTemp = CanvasLayers[iCanvasLayerIndex].GetCanvasObjectsOfTypeThatContainPoint<TCanvasObject>(canvasObjectType, point, canvasDriver, onlyIncludeSelectableObjects, out canvasObjectHandlesTemp);
                    if (canvasObjectsTemp != null && canvasObjectsTemp.Length > 0)
                    {
                        canvasObjects.AddRange(canvasObjectsTemp);
                        canvasObjectHandleList.AddRange(canvasObjectHandlesTemp);
                    }

                }

                canvasObjectHandles = canvasObjectHandleList.ToArray();
                return canvasObjects.ToArray();
            }

            /// <summary>
            /// Layers are asked in list order and the loop stops at the first one that reports a
            /// hit; later layers are not queried, and with no hit both the result and the handle
            /// are null.
            /// </summary>
            public ICanvasObject GetFirstCanvasObjectThatContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle)
            {
                ICanvasObject canvasObject = null;
                ICanvasObjectHandle tempCanvasObjectHandle = null;

                for (int iCanvasLayerIndex = 0; iCanvasLayerIndex < CanvasLayers.Count; iCanvasLayerIndex++)
                {
                    ICanvasObjectHandle canvasObjectHandleTemp;
                    ICanvasObject tempCanvasObject = CanvasLayers[iCanvasLayerIndex].GetFirstCanvasObjectThatContainsPoint(point, canvasDriver, onlyIncludeSelectableObjects, out canvasObjectHandleTemp);
                    if (tempCanvasObject != null)
                    {
                        canvasObject = tempCanvasObject;
                        tempCanvasObjectHandle = canvasObjectHandleTemp;
                        break;
                    }
                }

                canvasObjectHandle = tempCanvasObjectHandle;
                return canvasObject;
            }

            /// <summary>
            /// Typed form of the first-hit search, with the same order and stop rule.
            /// </summary>
            public TCanvasObject GetFirstCanvasObjectOfTypeThatContainsPoint<TCanvasObject>(CanvasObjectType canvasObjectType, GeometryPoint point, ICanvasDriver canvasDriver, bool onlyIncludeSelectableObjects, out ICanvasObjectHandle canvasObjectHandle) where TCanvasObject : class, ICanvasObject
            {
                TCanvasObject canvasObject = null;
                ICanvasObjectHandle tempCanvasObjectHandle = null;

                for (int iCanvasLayerIndex = 0; iCanvasLayerIndex < CanvasLayers.Count; iCanvasLayerIndex++)
                {
                    ICanvasObjectHandle canvasObjectHandleTemp;
                    TCanvasObject tempCanvasObject = CanvasLayers[iCanvasLayerIndex].GetFirstCanvasObjectOfTypeThatContainsPoint<TCanvasObject>(canvasObjectType, point, canvasDriver, onlyIncludeSelectableObjects, out canvasObjectHandleTemp);
                    if (tempCanvasObject != null)
                    {
                        canvasObject = tempCanvasObject;
                        tempCanvasObjectHandle = canvasObjectHandleTemp;
                        break;
                    }
                }

                canvasObjectHandle = tempCanvasObjectHandle;
                return canvasObject;
            }

            /// <summary>
            /// Old values are captured before the overwrite so the event receives both; e.g. going
            /// from 1.0/1.0 to 2.0/0.5 raises the event with (1.0, 1.0, 2.0, 0.5).
            /// </summary>
            public void SetScales(double horizontalScale, double verticalScale)
			{
				double oldHorizontalScale = m_horizontalScale;
				double oldVerticalScale = m_verticalScale;

				m_horizontalScale = horizontalScale;
				m_verticalScale = verticalScale;

				OnCanvasScalesChanged( oldHorizontalScale, oldVerticalScale, horizontalScale, verticalScale );
			}

            /// <summary>
            /// Raises the change event on every call, without comparing against the old value.
            /// </summary>
            public void SetTextHeightMultiplier(double textHeightMultiplier)
            {
                m_textHeightMultiplier = textHeightMultiplier;
                OnCanvasTextHeightMultiplierChanged();
            }

            /// <summary>
            /// Each layer's font is registered with the driver only when the driver reports it as
            /// not yet registered.
            /// </summary>
            public void EnsureAllFontsAreRegistered(ICanvasDriver canvasDriver)
            {
                for (int iLayerIndex = 0; iLayerIndex < CanvasLayers.Count; iLayerIndex++)
                {
                    ICanvasLayer canvasLayer = CanvasLayers[iLayerIndex];
                    if( ! canvasDriver.IsFontRegistered( canvasLayer.Font ) )
                    {
                        canvasDriver.RegisterFont( canvasLayer.Font );
                    }
                }
            }

            /// <summary>
            /// The only path by which CanvasObjectGeometryChanged is raised.
            /// </summary>
            public void ReportCanvasObjectGeometryChanged(CanvasObjectIdentifier canvasObjectIdentifier)
            {
                OnCanvasObjectGeometryChanged(canvasObjectIdentifier);
            }
        #endregion

        #region private Methods
			/// <summary>
			/// Joins the bounding boxes of the chosen layers and pads the result. Bottom takes the
			/// minimum and top the maximum, so top is the larger y value. Example: boxes L0 R10 B0
			/// T5 and L-2 R4 B1 T8 join to L-2 R10 B0 T8, and padding (1, 1) gives FromLTRB(-3, 9,
			/// 11, -1).
			/// </summary>
			private GeometryRectangle GetExtents( ICanvasDriver canvasDriver, GeometryPoint padding, bool onlyVisible )
			{
				// The flag keeps the initial zeros out of the union; without it the origin would
				// always fall inside the extents.
				bool hasStartingValue = false;
				double left = 0.0;
				double right = 0.0;
				double bottom = 0.0;
				double top = 0.0;

                CanvasLayers.ForEach(delegate(ICanvasLayer canvasLayer)
                {
                    // With onlyVisible false, hidden layers are included too.
                    if (!onlyVisible || canvasLayer.IsVisible)
                    {
                        // Layers without objects are skipped before any box is requested.
                        if (canvasLayer.CanvasObjectCount > 0)
                        {
                            GeometryRectangle? canvasObjectBoundingBox;
                            if (onlyVisible)
                            {
                                canvasObjectBoundingBox = canvasLayer.GetVisibleExtents(canvasDriver);
                            }
                            else
                            {
                                canvasObjectBoundingBox = canvasLayer.GetExtents(canvasDriver);
                            }

                            // Null and empty boxes are skipped, so they neither seed nor widen the
                            // union.
                            if (canvasObjectBoundingBox != null && !canvasObjectBoundingBox.Value.IsEmpty)
                            {
                                if (!hasStartingValue)
                                {
                                    left = canvasObjectBoundingBox.Value.Left;
                                    right = canvasObjectBoundingBox.Value.Right;
                                    bottom = canvasObjectBoundingBox.Value.Bottom;
                                    top = canvasObjectBoundingBox.Value.Top;
                                    hasStartingValue = true;
                                }
                                else
                                {
                                    left = Math.Min(left, canvasObjectBoundingBox.Value.Left);
                                    right = Math.Max(right, canvasObjectBoundingBox.Value.Right);
                                    bottom = Math.Min(bottom, canvasObjectBoundingBox.Value.Bottom);
                                    top = Math.Max(top, canvasObjectBoundingBox.Value.Top);
                                }
                            }
                        }
                    }
                });

				if ( hasStartingValue )
				{
					return GeometryRectangle.FromLTRB( left - padding.X, top + padding.Y, right + padding.X, bottom - padding.Y );
				}
				else
				{
					// With no usable box, the result is a rectangle centred on the origin,
					// reaching padding.X and padding.Y in each direction.
					return GeometryRectangle.FromLTRB( -padding.X, padding.Y, padding.X, -padding.Y );
				}
			}
		#endregion

        #region Properties
			public int ID
			{
				get
				{
					return m_id;
				}
			}

			public ICanvasStorageUserData UserData
			{
				get
				{
					return m_userData;
				}
			}

			private List<ICanvasLayer> CanvasLayers
			{
				get
				{
					return m_layers;
				}
			}

			/// <summary>
			/// Fills the cached manager from the delegate when it is still null; if the delegate
			/// returns null, it is called again on the next read.
			/// </summary>
			public NumericPresentationManager NumericPresentationManager
			{
				get
				{
					if(m_numericPresentationManager == null && GetNumericPresentationManagerDelegate != null)
                    {
                        m_numericPresentationManager = this.GetNumericPresentationManagerDelegate();
                    }

                    return m_numericPresentationManager;
                }
            }

            private GenericGetOneObjectEventHandler<NumericPresentationManager> GetNumericPresentationManagerDelegate
            {
                get
                {
                    return m_getNumericPresentationManagerDelegate;
                }
            }

            /// <summary>
            /// Same value as ID.
            /// </summary>
            public int Id
			{
				get
				{
					return ID;
				}
			}

			public int LayerCount
			{
				get
				{
					return CanvasLayers.Count;
				}
			}

			public double HorizontalScale
			{
				get
				{
					return m_horizontalScale;
				}
			}

			public double VerticalScale
			{
				get
				{
					return m_verticalScale;
				}
			}

            public double TextHeightMultiplier
            {
                get
                {
                    return m_textHeightMultiplier;
                }
            }

            public ICanvasSelectionManager CanvasSelectionManager
            {
                get
                {
                    if (m_canvasSelectionManager == null)
                    {
                        m_canvasSelectionManager = new CanvasSelectionManager(this);
                    }
                    return m_canvasSelectionManager;
                }
            }

            /// <summary>
            /// Setting null makes the next read create a fresh NullCanvasObjectGroupManager.
            /// </summary>
            public ICanvasObjectGroupManager CanvasObjectGroupManager
            {
                get
                {
                    if (m_canvasObjectGroupManager == null)
                    {
                        m_canvasObjectGroupManager = new NullCanvasObjectGroupManager(this);
                    }
                    return m_canvasObjectGroupManager;
                }
                set
                {
                    m_canvasObjectGroupManager = value;
                }
            }

            public GeometryPoint SelectionOffset
            {
                get { return m_selectionOffset; }
                set { m_selectionOffset = value; }
            }

            public GenericGetOneObjectEventHandler<DrawingColor> SelectionColorDelegate
            {
                get
                {
                    return m_selectionColorDelegate;
                }
            }

            public GenericGetOneObjectEventHandler<int> SelectionHandleSizeInPixelsDelegate
            {
                get
                {
                    return m_selectionHandleSizeInPixelsDelegate;
                }
            }

            public void SetSelectionColorDelegate(GenericGetOneObjectEventHandler<DrawingColor> selectionColorDelegate)
            {
                m_selectionColorDelegate = selectionColorDelegate;
            }

            public void SetSelectionHandleSizeInPixelsDelegate(GenericGetOneObjectEventHandler<int> selectionHandleSizeInPixelsDelegate)
            {
                m_selectionHandleSizeInPixelsDelegate = selectionHandleSizeInPixelsDelegate;
            }
        #endregion

        #endregion

        #region Protected Methods
			protected void OnCanvasScalesChanged( double oldHorizontalScale, double oldVerticalScale, double newHorizontalScale, double newVerticalScale )
			{
				if ( CanvasScalesChanged != null )
				{
					CanvasScalesChanged( this, oldHorizontalScale, oldVerticalScale, newHorizontalScale, newVerticalScale );
				}
			}

			protected void OnCanvasTextHeightMultiplierChanged()
            {
                if (CanvasTextHeightMultiplierChanged != null)
                {
                    CanvasTextHeightMultiplierChanged(this);
				}
			}

            protected void OnCanvasObjectGeometryChanged(CanvasObjectIdentifier canvasObjectIdentifier)
            {
                if (CanvasObjectGeometryChanged != null)
                {
                    CanvasObjectGeometryChanged(this, canvasObjectIdentifier);
                }
            }
        #endregion

        #region IStorageElement Members

        /// <summary>
        /// Always reports true to the storage framework.
        /// </summary>
        public bool LazyRead
		{
			get
			{
				return true;
			}
		}

		public int Version
		{
			get
			{
				return __VERSION;
			}
		}

		/// <summary>
		/// Fixed element name "Canvas".
		/// </summary>
		public string Name
		{
            get
            {
                return "Canvas";
            }
		}

		/// <summary>
		/// Writes id, layer count, each layer, horizontal and vertical scale, text multiplier, then
		/// a boolean flag that is true only when an atom follows.
		/// </summary>
		public void Write( IStorageWriteStream stream )
		{
			// The stream must be an IStorageBinaryWriteStream; any other type fails this cast with
			// InvalidCastException.
			IStorageBinaryWriteStream writeStream = ( IStorageBinaryWriteStream )stream;

			writeStream.Write( m_id );

			// The count goes ahead of the layers so Read knows how many to rebuild.
			writeStream.Write( m_layers.Count );
			for ( int iLayerIndex = 0; iLayerIndex < m_layers.Count; iLayerIndex++ )
			{
				m_layers[ iLayerIndex ].Write( writeStream );
			}

			writeStream.Write( m_horizontalScale );
			writeStream.Write( m_verticalScale );

			writeStream.Write(m_textHeightMultiplier);

			// Exactly one flag is written: true followed by the atom's data, or false when there
			// is no user data or no atom.
			bool userDataWritten = false;
			if ( UserData != null )
			{
				ICanvasStorageAtom canvasStorageAtom = UserData.GetCanvasStorageAtom();
				if ( canvasStorageAtom != null )
				{
					writeStream.Write( true );
					canvasStorageAtom.Write( this, writeStream );
					userDataWritten = true;
				}
			}

			if ( ! userDataWritten )
			{
				writeStream.Write( false );
			}
		}

		public void Read( IStorageReadStream stream, int version )
		{
			// Rejects stored versions outside [__MINIMUM_READABLE_VERSION, Version] before
			// anything is read.
			if ( version < __MINIMUM_READABLE_VERSION || version > Version )
			{
				throw new StorageVersionException( this, version );
			}

			IStorageBinaryReadStream readStream = ( IStorageBinaryReadStream )stream;
			
			m_id = readStream.ReadInt();

			int layerCount = readStream.ReadInt();

			// Replaces the current layer list with a new one sized to the stored count; the
			// previous layers are not disposed here.
			m_layers = new List<ICanvasLayer>( layerCount );
			for ( int iLayerIndex = 0; iLayerIndex < layerCount; iLayerIndex++ )
			{
				// Each layer is created with id 0 and this canvas as owner, then reads its own
				// state from the stream.
				ICanvasLayer canvasLayer = new CanvasLayer( 0, this );
				canvasLayer.Read( readStream, version );
				m_layers.Add( canvasLayer );
			}

			m_horizontalScale = readStream.ReadDouble();
			m_verticalScale = readStream.ReadDouble();

            m_textHeightMultiplier = readStream.ReadDouble();

            // The atom reads its data only when the flag is set and user data supplies an atom.
            bool userDataRead = readStream.ReadBoolean();
			if ( userDataRead && UserData != null )
			{
				ICanvasStorageAtom canvasStorageAtom = UserData.GetCanvasStorageAtom();
				if ( canvasStorageAtom != null )
				{
					canvasStorageAtom.Read( this, readStream );
				}
			}
		}

		/// <summary>
		/// Gives the user-data atom a final pass after the whole canvas has been read.
		/// </summary>
		public void PostRead()
		{
			if ( UserData != null )
			{
				ICanvasStorageAtom canvasStorageAtom = UserData.GetCanvasStorageAtom();
				if ( canvasStorageAtom != null )
				{
					canvasStorageAtom.PostRead( this );
				}
			}
		}

		#endregion
	}
}
