using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing
{
	///<summary>AnnotationData</summary>
	public class AnnotationData : IAnnotationData
	{
		/// <summary>
		/// Id of the annotation table.
		/// </summary>
		int m_annotationId;
		
		/// <summary>
		/// \brief Whether or not the text is visible
		/// </summary>
		bool m_isVisible;

		/// <summary>
		/// Whether or not the text will use a multi-line table module
		/// </summary>
		bool m_isBoxed;

		/// <summary>
		/// True if the message will require more than 1 table module. 
		/// Only true for Water Hammer.
		/// </summary>
		bool m_useMultiLine;

		/// <summary>
		/// Object encapulating number of lines and the table modules that make them up
		/// </summary>
		MultiLineTextTableModule m_tableModules;

		/// <summary>
		/// This value is saved and loaded with the annotation. It is separate from NumberOfLines,
		/// which counts the table modules.
		/// </summary>
		int m_numberOfLines = 1;

		GeometryPoint m_initialOffset = GeometryPoint.Empty;

		//Advanced visibilty control - i.e. text only visible within specified window
		ZoomDependentVisibilityData m_zoomDependentVisibilityData = new ZoomDependentVisibilityData();

		/// <summary>
		/// The table module is built before the flags are stored. Every drawing and removal member
		/// below goes through it.
		/// </summary>
		public AnnotationData(int annotationId, IFontInfo fontInfo, IntPtr hdc, ITextOptionsQuery textOptionsQuery, bool isBoxed, bool useMultiLine)
		{
			m_annotationId = annotationId;
			m_isVisible = true;
			InitializeTableModule(fontInfo, hdc, textOptionsQuery);
			m_isBoxed = isBoxed;
			m_useMultiLine = useMultiLine;
			m_numberOfLines = 1;
		}
		
		/// <summary>
		/// Constructor to be used by serialization operations only
		/// </summary>
		internal AnnotationData()
		{
			// This constructor leaves the table modules null. Read must run before any member that
			// uses TableModules or MultiLineTableModule, or that member throws. Dispose handles
			// the null case.
			m_annotationId = 0;
			m_isVisible = true;
			m_tableModules = null;
		}

		#region Properties

		///<summary>Id of the annotation table.</summary>
		public int AnnotationID
		{
			get
			{
				return m_annotationId;
			}
		}

		///<summary>\brief Whether or not the text is visible</summary>
		public bool IsVisible
		{
			set
			{
				m_isVisible = value;
			}
			get
			{
				return m_isVisible;
			}
		}

		///<summary>AnnotationData Initial Offset</summary>
		public GeometryPoint InitialOffset
		{
			set
			{
				m_initialOffset = value;
			}
			get
			{
				return m_initialOffset;
			}
		}

		///<summary>Whether or not the text will use a multi-line table module</summary>
		public bool IsBoxed
		{
			get
			{
				return m_isBoxed;
			}
		}

		///<summary>True if the message will require more than 1 table module. Only true for Water Hammer.</summary>
		public bool UseMultiLine
		{
			get
			{
				return m_useMultiLine;
			}
		}

		///<summary>Number of lines of text in the text object</summary>
		public int NumberOfLines
		{
			// Counts the table modules actually held, not the stored m_numberOfLines.
			get
			{
				return m_tableModules.NumberOfTableModules;
			}
		}

		/// <summary>
		/// False if this annotation is always visible in all zoom levels. True if it not 
		/// visible beyond minimum or maximum zoom thresholds
		/// </summary>
		public bool ZoomDependentVisibilityEnabled
		{
			set
			{
				m_zoomDependentVisibilityData.Enabled = value;
			}
			get
			{
				return m_zoomDependentVisibilityData.Enabled;
			}
		}

		/// <summary>
		/// Anything below this number is not visible
		/// </summary>
		public double MinimumZoomThreshold
		{
			set
			{
				m_zoomDependentVisibilityData.MinimumZoomThreshold = value;
			}
			get
			{
				return m_zoomDependentVisibilityData.MinimumZoomThreshold;
			}
		}

		/// <summary>
		/// Anything above this number is not visible
		/// </summary>
		public double MaximumZoomThreshold
		{
			set
			{
				m_zoomDependentVisibilityData.MaximumZoomThreshold = value;
			}
			get
			{
				return m_zoomDependentVisibilityData.MaximumZoomThreshold;
			}
		}
		#endregion


		/// <summary>
		/// Gets drawing data pointers for a given line number
		/// </summary>
		/// <param name="lineNumber">Number of what line of the text object to request positions for</param>
		public int GetDrawingDataPointers(int lineNumber, out IntPtr coordinates, out IntPtr colors, out IntPtr lengths, out IntPtr isActives, out IntPtr scales, out IntPtr isSelecteds, out IntPtr indexGroups)
		{
			// lineNumber indexes the table module array directly, so it must be in
			// 0..NumberOfLines-1 or the access throws.
			return TableModules[lineNumber].GetPointers(out coordinates, out colors, out lengths, out isActives, out scales, out isSelecteds, out indexGroups);
		}


		/// <summary>
		/// Gets pointers to the character arrays in a the selected letter table for the given line number
		/// </summary>
		/// <param name="lineNumber">Number of the requested text line</param>
		/// <param name="characters">Characters to draw</param>
		/// <param name="rotations">Rotations of the characters</param>
		/// <param name="translations">Translation of the letter's glyphs</param>
		/// <param name="selectionOffsets">Offset betweeen a character's target world position and glyph's world position</param>
		/// <returns>Number of characters in array</returns>
		public int GetCharacterDrawingPointers(int lineNumber, out IntPtr characters, out IntPtr rotations, out IntPtr translations, out IntPtr selectionOffsets)
		{
			return TableModules[lineNumber].GetCharacterDrawingPointers(out characters, out rotations, out translations, out selectionOffsets);
		}

		public int GetOffsetDrawingArray(int lineNumber, out GeometryPoint[] offsets)
		{
			return TableModules[lineNumber].GetOffsetDrawingArray(out offsets);
		}
		
		/// <summary>
		/// Gets pointers to the reordered character array in a the selected letter table for the given line number
		/// </summary>
		/// <param name="lineNumber">Number of the requested text line</param>
		/// <param name="reorderedCharacters">Default reodering of the characters to draw</param>
		/// <returns>Number of characters in array</returns>
		public int GetReorderedCharacterDrawingPointers(int lineNumber, out IntPtr reorderedCharacters)
		{
			return TableModules[lineNumber].GetReorderedCharacterDrawingPointers(out reorderedCharacters);
		}

		/// <summary>
		/// Removes all number of annotation provided by referencing the annotations whose 
		/// table module IDs are required for the removal operation.
		/// </summary>
		/// <param name="textObject">Annotation to be removed.</param>
		public void RemoveAnnotation(ITextDrawingObject textObject)
		{				
			// Each text object may span several table modules, one per line, so every one of its
			// ids is removed.
			int[] ids = textObject.TableModuleIDs;
			for(int i = 0; i < ids.Length; ++i)
			{				
				MultiLineTableModule.RemoveDrawingObject(ids[i]);
			}
		}


		///<summary>Removes annotation from the annotation data table</summary>
		public void RemoveAnnotation(int[] ids)
		{
			MultiLineTableModule.RemoveDrawingObjects(ids);
		}
		
		/// <summary>
		/// Removes all TextAnnotation objects from the annotation data
		/// Used to reset the label generator between draws to avoid having residual data from the id'd objects that were removed
		/// </summary>
		public void RemoveAllAnnotation() 
		{
			MultiLineTableModule.RemoveAllAnnotation();
		}

		/// <summary>
		/// Restores the specified objects. This operation is useful when an object is recreated (e.g. Study Results format update)
		/// and a view that references that object has not been updated. It is not intended as an undo/redo mechanism, for more
		/// general undo/redo restoration see the ClearRestorableDrawingObjectData() function
		/// </summary>
		/// <param name="textObject">Annotation to be restored.</param>
		public void RestoreAnnotation(ITextDrawingObject textObject)
		{
			// Restores every table module id belonging to the text object, matching the removal
			// above.
			int[] ids = textObject.TableModuleIDs;
			for(int i = 0; i < ids.Length; ++i)
			{				
				MultiLineTableModule.RestoreDrawingObject(ids[i]);
			}
		}


		/// <summary>
		/// Clears saved data used restoring deleted objects during undo/redo
		/// Should be called after layout change or preference change when it is not possible or 
		/// it is not reasonable to restore a previously deleted object. 
		/// </summary>
		public void ClearRestorableDrawingObjectData()
		{
			MultiLineTableModule.ClearRestorableDrawingObjectData();						
		}


		public int[] GetElementIDs(int[] indices)
		{
			// A null input gives a null result rather than an empty array.
			if (indices == null)
			{
				return null;
			}
			else
			{
				int[] ids = new int[indices.Length];
			
				for (int i=0; i < indices.Length; ++i)
				{
					// Indices are always resolved against the first line's table module only.
					ids[i] = TableModules[0].GetIDAt(indices[i]);
				}
			
				return ids;
			}
		}


		/// <summary>
		/// True if the annotation is visible at the given zoom
		/// </summary>
		/// <param name="currentZoom"></param>
		public bool IsVisibleAtZoom(double currentZoom) 
		{
			return m_zoomDependentVisibilityData.IsVisibleAtZoom(currentZoom);
		}
		#region IDisposable Members

		public virtual void Dispose()
		{
			// Releasing the table modules is the only cleanup. There is no finalizer work left to
			// suppress it from.
			ReleaseResources();

			// Prevent objects that have been disposed from finalizing.
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IStorage Members - Write

		/// <summary>
		/// Serialization function - write
		/// Version History 
		/// 19: Added m_isVisible
		/// 26: Added ZoomDependentVisibilityData
		/// 27: Added m_useMultiLine and m_numberOfLines
		/// 30: Added m_isBoxed
		/// 33: Added m_initialOffset
		/// </summary>
		/// <param name="astream"></param>
		public void Write(IStorageWriteStream astream)
		{
			// The fields are written unconditionally in this exact order. Read relies on the same
			// order and only gates each field by version, so any reordering here must be mirrored
			// there.
			IStorageBinaryWriteStream strm = astream as IStorageBinaryWriteStream;
			
			strm.Write(m_annotationId);
			strm.Write(m_isVisible);
			m_zoomDependentVisibilityData.Write(astream);
			strm.Write(m_useMultiLine);
			strm.Write(m_numberOfLines);
			strm.Write(m_isBoxed);
			// Writes the whole multi-line module set. Read expects this format only for version 31
			// or later.
			m_tableModules.Write(astream);
			//version 33
			strm.Write(m_initialOffset);
		}

		#endregion

		#region IStorage Members - Read

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			// Each check is "greater than" the version before a field was added. For example,
			// m_isVisible arrived in 19, so the check is aiVersion > 18. Fields that are skipped
			// keep their constructor defaults, so m_isVisible stays true.
			IStorageBinaryReadStream strm = astream as IStorageBinaryReadStream;
			m_annotationId = strm.ReadInt();
			if (aiVersion > 18)
				m_isVisible = strm.ReadBoolean();
			if (aiVersion > 25) 
			{
				m_zoomDependentVisibilityData.Read(astream, aiVersion);
			}
			if (aiVersion > 26)
			{
				m_useMultiLine = strm.ReadBoolean();
				m_numberOfLines = strm.ReadInt();
			}
			if (aiVersion > 29) 
			{
				m_isBoxed = strm.ReadBoolean();	
			}
			// Creates a fresh, font-less table module set before reading, replacing whatever was
			// there. This is also the point where an instance built by the serialization
			// constructor gets its modules.
			InitializeTableModule(null, IntPtr.Zero, null);	
			// Streams from version 31 onward hold the full multi-line set. Older streams hold a
			// single table module, which is read into line 0.
			if (aiVersion > 30)
			{
				m_tableModules.Read(astream, aiVersion);
			}
			else 
			{
				m_tableModules.TextTableModules[0].Read(astream, aiVersion);
			}
			//version 33
			if (aiVersion > 32)
			{
				// For version 32 and below the offset remains GeometryPoint.Empty.
				m_initialOffset = strm.ReadGeometryPoint();
			}
		}
		#endregion

		#region INamable Members

		public string Name
		{
			get
			{
				// This is a fixed name, the same for every instance.
				return "AnnotationData";
			}
		}
		#endregion


		/// <summary>
		/// Array of objects containing the message and the number of lines and the data 
		/// required to display each of those lines
		/// </summary>
		internal ITextDrawingObjectTableModule[] TableModules
		{
			get
			{
				ITextDrawingObjectTableModule[]  modules = m_tableModules.TextTableModules;
				return modules;
			}
		}

		/// <summary>
		/// Encapulation of object containing the message and the number of lines and the data 
		/// required to display each of those lines
		/// </summary>
		internal MultiLineTextTableModule MultiLineTableModule
		{
			get
			{
				return m_tableModules;
			}
		}

		/// <summary>
		/// The serialization path calls this with null font data and a zero device context.
		/// </summary>
		private void InitializeTableModule(IFontInfo fontInfo, IntPtr hdc, ITextOptionsQuery textOptionsQuery)
		{			
			m_tableModules = new MultiLineTextTableModule(fontInfo, hdc, textOptionsQuery);			
		}

		private void ReleaseResources()
		{
			if (m_tableModules != null)
				m_tableModules.Dispose();
		}
	}
}
