namespace Syrofen.Drawing.Domain
{
	using System.Collections;
	using Syrofen.Support.Storage;
	using Syrofen.Support.Support;

	/// <summary>
	/// Serialises a drawing's scale settings, layer definitions, view window and colour-coding flag
	/// to a binary stream, version 43.
	/// </summary>
	public class DrawingStorageElement : IStorageElement
	{
		private int		m_intId = -1;
		private Drawing	m_drawing;

		public DrawingStorageElement(int aiId, Drawing adrawing)
		{
			m_intId		= aiId;
			m_drawing	= adrawing;
		}

		public int Id
		{
			get
			{
				return m_intId;
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return @"Drawing";
			}
		}

		public int Version
		{
			get
			{
				return 43;
			}
		}

		public void PostRead()
		{
		}

		public virtual void Read(IStorageReadStream astream, int aiVersion)
		{
			// The drawing is cleared before the version check, so a file with an unsupported
			// version leaves it empty and not half loaded.
			Drawing.Clear();
			if(aiVersion < 1 || aiVersion > this.Version)
			{
				Drawing.ElementTypeIDsWereChanged = true; // Special condition where we want to set this variable.
				throw new StorageVersionException(this, aiVersion, true);
			}
			IStorageBinaryReadStream reader = astream as IStorageBinaryReadStream;
			LinkNodeResolver resolver = new LinkNodeResolver();
			reader.Tag = resolver;
			// Files older than version 4 carry no scale settings, so the drawing keeps the values
			// Clear left.
			if(aiVersion >= 4) //EMBED_LINKS, SUBLINK_FIX
			{
				Drawing.AlignTextWithPipes		= reader.ReadBoolean();
				Drawing.DrawingScaleInFeet		= reader.ReadDouble();
				Drawing.SymbolSizeMultiplier	= reader.ReadDouble();
				Drawing.TextHeightMultiplier	= reader.ReadDouble();
			}
			
			int iLayerDefinitionCount = reader.ReadInt();
			// The base class reports SupportsDynamicLoading false, so it always takes this branch;
			// only subclasses that return true reorder layers.
			if(aiVersion < 6 || !SupportsDynamicLoading) //Version 6 includes dynamic layer loading.
			{
				for(int aiLayerDefinitionIndex = 0; aiLayerDefinitionIndex < iLayerDefinitionCount; ++aiLayerDefinitionIndex)
				{
					ILayerDefinition layerDefinition = new LayerDefinition(Drawing);
					((IStorageAtom)layerDefinition).Read(astream, aiVersion);
					Drawing.AddLayerDefinition(layerDefinition);
				}
			
				// Before version 6 the core layers -1 to -3 were not stored in the file, so they
				// are appended after the stored layers.
				if(aiVersion < 6)
				{
					//Drawing had a few hardcoded layer definitions. Now, we have to insert them ourselves.
					ILayerDefinition layerDefinition1 = new LayerDefinition(Drawing, ShapeType.Point, -1, DrawingSymbol.Circle);
					Drawing.AddLayerDefinition(layerDefinition1);

					layerDefinition1 = new LayerDefinition(Drawing, ShapeType.Point, -2, DrawingSymbol.Square);
					Drawing.AddLayerDefinition(layerDefinition1);

					layerDefinition1 = new LayerDefinition(Drawing, ShapeType.Text, -3, DrawingSymbol.Circle);
					Drawing.AddLayerDefinition(layerDefinition1);
				}
			}
			else //Version 6 behavior
			{
				Hashtable layerIndexById = new Hashtable(iLayerDefinitionCount);
				ILayerDefinition[] originalLayersInOrder = new ILayerDefinition[iLayerDefinitionCount];
				for(int i = 0; i < iLayerDefinitionCount; ++i)
				{
					ILayerDefinition layerDefinition = new LayerDefinition(Drawing);
					((IStorageAtom)layerDefinition).Read(astream, aiVersion);
					// Maps the element type ID to (position in file, layer) so a layer can be
					// found by ID and its slot in originalLayersInOrder cleared.
					layerIndexById[layerDefinition.ElementTypeID] = new Pair(i, layerDefinition);
					originalLayersInOrder[i] = layerDefinition;
				}

				//LayerDefinitions must be added in the correct order. 
				//If they're missing then we have to add them or we'll ger errors.
				
				int[] orderedLayerIds = GetOrderedElementTypeIDs();
				if(orderedLayerIds != null)
				{
					for(int iOrderedLayerIndex = 0; iOrderedLayerIndex < orderedLayerIds.Length; ++iOrderedLayerIndex)
					{
						int iElementTypeId = orderedLayerIds[iOrderedLayerIndex];
						// Zero and negative IDs are skipped here; the core layers -1 to -5 are
						// added after the loop if they are missing.
						if(iElementTypeId > 0)
						{
							//User layer
							Pair indexLayerPair = layerIndexById[iElementTypeId] as Pair;
							if(indexLayerPair != null)
							{
								Drawing.AddLayerDefinition((ILayerDefinition)indexLayerPair.Value);
								layerIndexById.Remove(iElementTypeId);
								// Clearing the slot stops the layer from being added a second time
								// by the trailing loop below.
								originalLayersInOrder[(int) indexLayerPair.Key] = null;
							}
							else
							{
								ILayerDefinition defaultLayerDefinition = GetDefaultLayerDefinition(iElementTypeId);
								if(defaultLayerDefinition != null)
								{
									Drawing.AddLayerDefinition(defaultLayerDefinition);
								}
							}
						}
					}
				}
				//Any non-null layers left in originalLayersInOrder should be added at the end in their original order. They are normally user-generated layers.
				for(int i = 0; i < originalLayersInOrder.Length; ++i)
				{
					if(originalLayersInOrder[i] != null)
					{
						Drawing.AddLayerDefinition(originalLayersInOrder[i]);
					}
				}

				//Now that we've loaded the user layers, we need to go through and add any required layers that weren't already there (this could happen from imported drawings, etc).

				//Core post processing: adds any of the core layers that are missing.
				if(Drawing.GetLayerDefinition(-1) == null)
				{
					Drawing.AddLayerDefinition(new LayerDefinition(Drawing, ShapeType.Point, -1, DrawingSymbol.Circle));
				}
				if(Drawing.GetLayerDefinition(-2) == null)
				{
					Drawing.AddLayerDefinition(new LayerDefinition(Drawing, ShapeType.Point, -2, DrawingSymbol.Square));
				}
				if (Drawing.GetLayerDefinition(-3) == null)
				{
					Drawing.AddLayerDefinition(new LayerDefinition(Drawing, ShapeType.Text, -3, DrawingSymbol.Circle));
				}
				if (Drawing.GetLayerDefinition(-4) == null)
				{
					Drawing.AddLayerDefinition(new LayerDefinition(Drawing, ShapeType.Point, -4, DrawingSymbol.Triangle));
				}
				// Layer -5 is never written by Write, so on reload it is always rebuilt here.
				if(Drawing.GetLayerDefinition(-5) == null)
				{
					Drawing.AddLayerDefinition(new LayerDefinition(Drawing, ShapeType.Point, -5, DrawingSymbol.Triangle));
				}
			}
			
			// Links are resolved only after every layer is loaded, because the resolver attached
			// to the reader as its Tag gathers references while layers are read.
			resolver.Resolve();

			Drawing.FixupBrokenConnections();
			Drawing.ValidateConnectionDecorations();

			// Fields added in later versions are read last, in the same order Write puts them
			// after the layers.
			if (aiVersion >= 21) //Aerial View Serialization
			{
				GeometryPoint topLeft = reader.ReadGeometryPoint();
				GeometryPoint bottomRight = reader.ReadGeometryPoint();
				Drawing.SetStartingViewWindow(topLeft, bottomRight);
			}

			if (aiVersion > 31)
			{
				Drawing.ApplyColorCodingToText = reader.ReadBoolean();
			}
		}

		public void ResetDefaults()
		{
			Drawing.Clear();
		}

		public virtual void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream writer = astream as IStorageBinaryWriteStream;
			

			writer.Write(Drawing.AlignTextWithPipes);
			writer.Write(Drawing.DrawingScaleInFeet);
			writer.Write(Drawing.SymbolSizeMultiplier);
			writer.Write(Drawing.TextHeightMultiplier);
			
			int iLayerDefinitionCount;

			// When layer -5 exists the count leaves it out, because the loop below skips it and
			// the count must match the number of layers written.
			if (CheckIfThereIsResultPolygonLayer())
			{
				//HAMMER-9951, HAM9
				iLayerDefinitionCount = Drawing.LayerDefinitionCount - 1;
			}
			else
			{
				iLayerDefinitionCount = Drawing.LayerDefinitionCount;
			}

			// Write always puts down the newest layout, including the view window and
			// colour-coding flag, so files it writes need a reader at version 32 or later.
			writer.Write(iLayerDefinitionCount);

			for(int aiLayerDefinitionIndex = 0; aiLayerDefinitionIndex < Drawing.LayerDefinitionCount; ++aiLayerDefinitionIndex)
			{
				ILayerDefinition layer = Drawing.GetLayerDefinitionAt(aiLayerDefinitionIndex);

				//HAMMER-9951, HAM9
				if (layer.ElementTypeID != -5)
					((IStorageAtom)layer).Write(astream);
			}


			//Write out the view window
			GeometryPoint topLeft, bottomRight;
			Drawing.GetCurrentViewWindow(out topLeft, out bottomRight);

			writer.Write(topLeft);
			writer.Write(bottomRight);

			//Write out the color coding setting
			writer.Write(Drawing.ApplyColorCodingToText);
		}

		private bool CheckIfThereIsResultPolygonLayer()
		{
			//Check to see if there is result polygon layer because we don't want to store the
			//result polygon layer to preserve backward compatibility.

			//HAMMER-9951, HAM9

			for (int i = 0; i < Drawing.LayerDefinitionCount; ++i)
			{
				ILayerDefinition layer = Drawing.GetLayerDefinitionAt(i);
				if (layer.ElementTypeID == -5)
					return true;
			}

			return false;
		}

		internal void UpdateDrawing(Drawing adrawing)
		{
			m_drawing = adrawing;
		}

		protected Drawing Drawing
		{
			get {return m_drawing;}
		}

		protected virtual bool SupportsDynamicLoading
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returning null skips the ordering step, so stored layers keep their file order.
		/// </summary>
		protected virtual int[] GetOrderedElementTypeIDs()
		{
			return null;
		}

		protected virtual ILayerDefinition GetDefaultLayerDefinition(int elementTypeId)
		{
			return null;
		}
	}
}
