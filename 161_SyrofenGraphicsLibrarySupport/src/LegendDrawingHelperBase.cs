using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// Implements a helper class to be used to do the drawings for legend elements 
	/// that are representing color-related data in a graph.
	/// It consists of color symbols and string labels that can be parameterized and drawn
	/// into an arbitrary device without dependency on the host technology.
	/// </summary>
	public abstract partial class LegendDrawingHelperBase : ILegendDrawingHelper
	{
		/// <summary>
		/// Keys are boxed uint drawing ids. A lookup must also use a uint, because a boxed int with
		/// the same value is a different key in a Hashtable.
		/// </summary>
		private System.Collections.IDictionary m_drawingIdToLegendDrawingDataMap;
		private GeometryPoint m_elementBaseSize;
		private Rectangle m_deviceClippingRegion;
		private GeometryPoint m_deviceToWorldRatio;
		private bool m_clippingEnabled;
		private bool m_viewLocked;
		private Syrofen.GraphicsLibrary.Support.ISymbologyManager m_symbologyManager;

		/// <summary>
		/// Initializes the ColorSymbolHelperBase class with the specified 
		/// SymbologyManager object
		/// </summary>
		/// <param name="symbologyManager">Specifies the SymbologyManager object that is used for
		/// drawing ColorSymbols</param>
		public LegendDrawingHelperBase(ISymbologyManager symbologyManager)
			: base()
		{
			m_drawingIdToLegendDrawingDataMap = new System.Collections.Hashtable();
			m_elementBaseSize = GeometryPoint.Empty;
			m_deviceClippingRegion = Rectangle.Empty;
			// A ratio of (1, 1) is the neutral default. Dispose restores it to this value as well.
			m_deviceToWorldRatio = new GeometryPoint(1, 1);
			m_clippingEnabled = false;
			m_viewLocked = false;
			m_symbologyManager = symbologyManager;
		}

		/// <summary>
		/// Disposes the stored drawing data and resources
		/// </summary>
		public virtual void Dispose()
		{
			// Dispose only clears the stored data and resets state. The symbology manager is
			// released but not disposed here.
			m_drawingIdToLegendDrawingDataMap.Clear();

			m_elementBaseSize = GeometryPoint.Empty;
			m_deviceClippingRegion = Rectangle.Empty;
			m_deviceToWorldRatio = new GeometryPoint(1, 1);
			m_clippingEnabled = false;
			m_viewLocked = false;
			m_symbologyManager = null;
		}

		#region ILegendDrawingHelper Members

		/// <summary>
		/// Generates ColorCoding drawings for the legends specified by
		/// the legendDrawingData array.
		/// </summary>
		/// <param name="legendDrawingData">Array of LegendDefinitionData objects that contain
		/// the legend definitions that are used for legend generation.</param>
		/// <param name="baseSymbologyManager">Specifies a SymbologyManager that is providing the base
		/// symbology settings</param>
		/// <param name="fontInfo">Specifies the font info</param>
		/// <param name="baseTextMultiplier">Specifies the base text size multiplier</param>
		/// <param name="textMultiplier">Specifies the text size multiplier</param>
		/// <param name="textHeightMultiplier">Specifies the text height multiplier</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		public virtual void GenerateColorCodingLegendDrawings(LegendDrawingData[] legendDrawingData, ISymbologyManager baseSymbologyManager,
			IFontInfo fontInfo, double baseTextMultiplier, double textMultiplier, double textHeightMultiplier, DrawingColor colorKey, DrawingColor colorValue)
		{
			LegendDefinitionData newLegendDefinitionData = null;
			LegendDefinitionData legendDefinitionData = null;
			LegendDrawingData newLegendDrawingData = null;

			// A null or empty input array is a no-op, and no drawings are generated or stored.
			if(legendDrawingData == null || legendDrawingData.Length <= 0)
			{
				return;
			}

			for(int i = 0; i < legendDrawingData.Length; i++)
			{
				// An element of the array that is itself null throws here. Elements whose
				// definition is null are skipped.
				legendDefinitionData = legendDrawingData[i].LegendDefinitionData;
				if(legendDefinitionData != null)
				{
					//make a copy we can alter here.
					newLegendDefinitionData = new LegendDefinitionData(legendDefinitionData);
					// These overrides go on the copy, so the caller's definition keeps its own
					// font and multipliers.
					newLegendDefinitionData.SetFontInfo(fontInfo);
					newLegendDefinitionData.SetBaseTextMultiplier(baseTextMultiplier);
					newLegendDefinitionData.SetTextMultiplier(textMultiplier);
					newLegendDefinitionData.SetTextHeightMultiplier(textHeightMultiplier);
					// Layout must run after the font and multipliers are set, because every
					// measurement reads them from this copy.
					newLegendDrawingData = CreateLegendDrawingData(newLegendDefinitionData);
					//only update the color symbol ids.
					UpdateColorSymbolDrawingIds(newLegendDrawingData, baseSymbologyManager);
	
					//Generate the drawing and store the drawing id.
					uint drawingId = GenerateColorCodingLegendDrawing(newLegendDrawingData, colorKey, colorValue);
			
					// The id is written into the copy's definition before storing. Reading
					// GetDrawingData(id).LegendDefinitionData later gives back the same id.
					newLegendDefinitionData.SetDrawingId(drawingId);
					//store the drawingData in the drawingdata dictionary.
					AddLegendDrawingData(drawingId, newLegendDrawingData);
				}
			}
		}

		/// <summary>
		/// Specifies if the clipping should be taken into account when drawing
		/// the legends.
		/// </summary>
		public virtual void EnableClipping()
		{
			m_clippingEnabled = true;
		}

		/// <summary>
		/// Specifies if the clipping should be ignored during the legend drawing.
		/// </summary>
		public virtual void DisableClipping()
		{
			m_clippingEnabled = false;
		}

		/// <summary>
		/// Locks the view so that the calculations based on the current view
		/// are not invalidated while the view is locked.
		/// </summary>
		public virtual void LockView()
		{
			m_viewLocked = true;
		}

		/// <summary>
		/// Unlocks the view, enabling the recalculation of view information.
		/// </summary>
		public virtual void UnlockView()
		{
			m_viewLocked = false;
		}

		/// <summary>
		/// Specifies the size of the visible area in device coordinates
		/// </summary>
		/// <param name="region">Reference to the device clipping region</param>
		public virtual void SetDeviceClippingRegion(Rectangle region)
		{
			m_deviceClippingRegion = region;
		}

		/// <summary>
		/// Specifies the width and height of the elements, used for limiting the drawing clipping region
		/// (which is specified with the SetDeviceClippingRegion function) to cover the whole elements being drawn.
		/// </summary>
		/// <param name="width">Specifies the width of the element</param>
		/// <param name="height">Specifies the height of the element</param>
		public virtual void SetElementBaseSize(double width, double height)
		{
			m_elementBaseSize = new GeometryPoint(width, height);
		}

		/// <summary>
		/// Sets the ratio between the device coordinates and the world coordinates.
		/// </summary>
		/// <param name="ratioX">Specifies the device to world ratio in the X direction</param>
		/// <param name="ratioY">Specifies the device to world ratio in the Y direction</param>
		public virtual void SetDeviceToWorldRatio(double ratioX, double ratioY)
		{
			m_deviceToWorldRatio = new GeometryPoint(ratioX, ratioY);
		}

		/// <summary>
		/// Obtains the LegendDrawingData array containing the data corresponding to all the generated legends.
		/// </summary>
		/// <returns>The drawing data for all the generated legends</returns>
		public virtual LegendDrawingData[] GetDrawingDataForAllLegends()
		{
			LegendDrawingData[] legendDrawingData = null;
			System.Collections.IDictionaryEnumerator drawingDataEnumerator = null;
			int counter;

			//copy the drawing data into a vector
			legendDrawingData = new LegendDrawingData[m_drawingIdToLegendDrawingDataMap.Count];
			drawingDataEnumerator = m_drawingIdToLegendDrawingDataMap.GetEnumerator();
			counter = 0;
			while(drawingDataEnumerator.MoveNext())
			{
				legendDrawingData[counter] = (drawingDataEnumerator.Value as LegendDrawingData);
			
				counter++;
			}

			return legendDrawingData;
		}

		/// <summary>
		/// Obtains the drawing data for the specified drawing.
		/// </summary>
		/// <param name="drawingId">Specifies the id of the drawing for which the data is requested.</param>
		/// <returns>The LegendDrawingData object containing the drawing data for the specified drawing</returns>
		public virtual LegendDrawingData GetDrawingData(uint drawingId)
		{
			// Id 0 is treated as "no drawing" and is never looked up.
			if(drawingId == 0)
			{
				return null;
			}

			// An unknown id returns null rather than throwing, because the Hashtable indexer
			// yields null for missing keys.
			return (m_drawingIdToLegendDrawingDataMap[drawingId] as LegendDrawingData);
		}

		/// <summary>
		/// Draws the Drawing with the specified id at the specified point.
		/// </summary>
		/// <remarks>This function is used for drawing legends specified in LinkedHydraulicElementDisplayModifiers
		/// </remarks>
		/// <param name="idToDrawingIdMap">Mapping between the element id and the legend drawing id</param>
		/// <param name="ids">A pointer to the beginning of the element id array</param>
		/// <param name="numLegends">The number of items in the element id array</param>
		/// <param name="coordinates">A pointer to the beginning of the coordinates array</param>
		/// <param name="colors">A pointer to the beginning of the colors array</param>
		/// <param name="isActives">A pointer to the beginning of the IsActive flags array</param>
		/// <param name="scales">A pointer to the beginning of the scales array</param>
		/// <param name="rotations">A pointer to the beginning of the rotation angles array</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		/// <param name="isSelecteds">A pointer to the beginning of the IsSelected flags array</param>
		/// <param name="selectionColor">Defines the color of the outer glow around the selected elements</param>
		/// <param name="selectionOffsetX">Defines the X shift of the outer glow around the selected elements</param>
		/// <param name="selectionOffsetY">Defines the Y shift of the outer glow around the selected elements</param>
		/// <param name="globalScale">Specifies the global scale factor</param>
		public abstract void Draw(System.Collections.IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors, IntPtr isActives, 
			IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, 
			IntPtr isSelecteds, DrawingColor selectionColor, double selectionOffsetX, double selectionOffsetY, double globalScale);

		/// <summary>
		/// Draws the Drawing with the specified id at the specified point.
		/// </summary>
		/// <remarks>This function is used for drawing legends specified in LinkedHydraulicElementDisplayModifiers
		/// </remarks>
		/// <param name="idToDrawingIdMap">Mapping between the element id and the legend drawing id</param>
		/// <param name="ids">A pointer to the beginning of the element id array</param>
		/// <param name="numLegends">The number of items in the element id array</param>
		/// <param name="coordinates">A pointer to the beginning of the coordinates array</param>
		/// <param name="colors">A pointer to the beginning of the colors array</param>
		/// <param name="isActives">A pointer to the beginning of the IsActive flags array</param>
		/// <param name="scales">A pointer to the beginning of the scales array</param>
		/// <param name="rotations">A pointer to the beginning of the rotation angles array</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		/// <param name="globalScale">Specifies the global scale factor</param>
		public abstract void Draw(System.Collections.IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, 
			IntPtr colors, IntPtr isActives, IntPtr scales, IntPtr rotations, 
			Syrofen.Support.Support.DrawingColor colorKey, Syrofen.Support.Support.DrawingColor colorValue, 
			double globalScale);

		/// <summary>
		/// Deletes the drawing with the specified id
		/// </summary>
		/// <param name="drawingId">The drawing id for the Drawing that is to be deleted</param>
		public virtual void DeleteDrawing(uint drawingId)
		{
			DeleteLegendDrawingData(drawingId);
		}

		#endregion

		/// <summary>
		/// Generates the drawing for the specified legend drawing data.
		/// </summary>
		/// <param name="legendDrawingData">Specifies the legend drawing data the drawing is generated from</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		/// <returns>The id of the generated drawing</returns>
		protected abstract uint GenerateColorCodingLegendDrawing(LegendDrawingData legendDrawingData, DrawingColor colorKey, DrawingColor colorValue);


		/// <summary>
		/// Gets the Drawing element base size, used for specifying the Drawing clipping region
		/// </summary>
		protected GeometryPoint ElementBaseSize
		{
			get { return m_elementBaseSize; }
		}
		/// <summary>
		/// Gets the Device drawing clipping region
		/// </summary>
		protected Rectangle DeviceClippingRegion
		{
			get { return m_deviceClippingRegion; }
		}
		/// <summary>
		/// Gets the Device to World ratio
		/// </summary>
		protected GeometryPoint DeviceToWorldRatio
		{
			get { return m_deviceToWorldRatio; }
		}
		/// <summary>
		/// Gets the flag that identifies if the clipping is enabled
		/// </summary>
		protected bool ClippingEnabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get {return m_clippingEnabled; }
		}
		/// <summary>
		/// Gets the flag that identifies if the view is locked
		/// </summary>
		protected bool ViewLocked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get {return m_viewLocked; }
		}
		/// <summary>
		/// Gets the pointer to a SymbologyManager object that is used as a symbology provider
		/// </summary>
		protected ISymbologyManager SymbologyManager
		{
			get {return m_symbologyManager; }
		}

		/// <summary>
		/// Measures the specified string
		/// </summary>
		/// <param name="text">Specifies the text to be measured</param>
		/// <param name="fontInfo">Specifies the font info that will be used for measuring</param>
		/// <param name="textMultiplier">Specifies the text size multiplier</param>
		/// <param name="width">Obtains the width for the specified string</param>
		/// <param name="height">Obtains the height for the specified string</param>
		protected void MeasureString(string text, IFontInfo fontInfo, double textMultiplier, out double width, out double height)
		{
			IOutlineFontInfo outlineFontInfo = null;
			IGlyphMetrics glyphMetrics = null;

			width = 0.0;
			height = 0.0;

			// A null text or font leaves both outputs at zero. The layout then treats the missing
			// title, symbol or value as taking no space.
			if(text == null || fontInfo == null)
			{
				return;
			}

			outlineFontInfo = fontInfo as IOutlineFontInfo;

			// Outline fonts have their glyph outlines created for these characters before
			// measuring, so the metrics cover every character in the string.
			if(outlineFontInfo != null)
			{
				char[] chars = text.ToCharArray();
				outlineFontInfo.CreateFontOutlineForChars(chars);
			}

			glyphMetrics = fontInfo.GlyphMetrics;
			glyphMetrics.MeasureString(text, out width, out height);

			// The raw glyph metrics are scaled by the multiplier. For example, a 4 x 8 measurement
			// with multiplier 2.5 becomes 10 x 20.
			width = width * textMultiplier;
			height = height * textMultiplier;
		}

		private LegendDrawingData CreateLegendDrawingData(LegendDefinitionData legendDefinitionData)
		{
			double[] itemTextWidths = null;
			double[] itemTextHeights = null;
			double[] itemWidths = null;
			double[] itemHeights = null;
			double maxWidth = 0;
			double totalHeight = 0;
			double maxColorSymbolWidth = 0;
			int i= 0;
			double csWidth = 0.0;
			double csHeight = 0.0;
			double maxRelationWidth = 0.0;
			double maxRelationHeight = 0.0;
			double textWidth = 0.0;
			double textHeight = 0.0;
			double titleWidth = 0.0;
			double titleHeight = 0.0;
			double descriptionWidth = 0.0;
			double descriptionHeight = 0.0;
			double[] multipliers = null;
			double innerWidth = 0.0;
			double innerHeight = 0.0;
			double outerWidth = 0.0;
			double outerHeight = 0.0;
			double currentPositionX = 0;
			double currentPositionY = 0;
			double createHalf = 0.0;
			double currentCsWidth = 0.0;
			double currentMultiplier = 0;
			string description = "";
			double itemTextWidth = 0;
			double itemTextHeight = 0;
			double textOffset = 0;

			//measure the text size
			MeasureString("M", legendDefinitionData.FontInfo, legendDefinitionData.TextMultiplier, 
				out textWidth, out textHeight);
			titleHeight = 0.0;
			// The vertical gap is 60% of the text height. A "M" 10 units high gives a gap of 6
			// between rows.
			textOffset = textHeight * 0.6;
			descriptionWidth = 0.0;
			MeasureString(legendDefinitionData.Title, legendDefinitionData.FontInfo, legendDefinitionData.TextMultiplier, 
				out titleWidth, out titleHeight);
			maxRelationWidth = 0.0;
			maxRelationHeight = 0.0;
			MeasureString(legendDefinitionData.InrangeRelationalSymbol, legendDefinitionData.FontInfo, legendDefinitionData.TextMultiplier, 
				out maxRelationWidth, out maxRelationHeight);
			csWidth = 0.0;
			csHeight = 0.0;

			//get a larger value between the relations
			MeasureString(legendDefinitionData.AboverangeRelationalSymbol, legendDefinitionData.FontInfo, legendDefinitionData.TextMultiplier, 
				out csWidth, out csHeight);
			maxRelationWidth = System.Math.Max(maxRelationWidth, csWidth);
			maxRelationHeight = System.Math.Max(maxRelationHeight, csHeight);


			//allocate the arrays
			itemTextWidths = new double[legendDefinitionData.Values.Length];
			itemTextHeights = new double[legendDefinitionData.Values.Length];
			itemWidths = new double[legendDefinitionData.Values.Length];
			itemHeights = new double[legendDefinitionData.Values.Length];
			multipliers = new double[legendDefinitionData.Values.Length];

			//measure the sizes of all items 
			maxColorSymbolWidth = 0.0;
			maxWidth = 0.0;
			totalHeight = 0.0;

			// This ratio scales symbols with text size. TextMultiplier 3 over BaseTextMultiplier 2
			// gives 1.5. A zero base multiplier makes it infinite or NaN.
			double textMultiplierRatio = legendDefinitionData.TextMultiplier / legendDefinitionData.BaseTextMultiplier;
			double segmentLineWidth = 1.0;
			double colorDisplayMultiplierLineWidth = 1.0;

			//legendDefinitionData.Multipliers contain color display multipliers
			if(legendDefinitionData.MultiplierAsLineWidth)
			{
				// In line-width mode every symbol gets the same width of three times the ratio,
				// for example 4.5 for a ratio of 1.5.
				colorDisplayMultiplierLineWidth = textMultiplierRatio * 3;
			}
			else
			{
				colorDisplayMultiplierLineWidth = 1.0;
			}

			for(i = 0; i < legendDefinitionData.Values.Length; i++)
			{
				itemTextWidth = 0.0;
				itemTextHeight = 0.0;
		
				//all the multipliers need to be textMultiplier adjusted
				if(legendDefinitionData.Multipliers == null)
				{
					currentMultiplier = 1.0;
				}
				else
				{
					currentMultiplier = legendDefinitionData.Multipliers[i];
				}
				multipliers[i] = currentMultiplier;
				// Only in size mode is the per-item multiplier scaled by the text ratio. In
				// line-width mode it is stored unscaled.
				if(!legendDefinitionData.MultiplierAsLineWidth)
				{
					multipliers[i] = multipliers[i] * textMultiplierRatio;
				}
				currentMultiplier = multipliers[i];

				if(legendDefinitionData.MultiplierAsLineWidth)
				{
					currentCsWidth = colorDisplayMultiplierLineWidth;
				}
				else
				{
					currentCsWidth = currentMultiplier;
				}

				MeasureString(legendDefinitionData.Values[i], legendDefinitionData.FontInfo, legendDefinitionData.TextMultiplier, 
					out itemTextWidth, out itemTextHeight);
				itemTextWidths[i] = itemTextWidth;
				itemTextHeights[i] = itemTextHeight;

				// Row width is the value text, the widest relation sign, the symbol width, and two
				// "M" widths as gaps.
				itemWidths[i] = itemTextWidths[i] + maxRelationWidth + 
					(legendDefinitionData.ColorSymbolWidth * currentCsWidth) + textWidth * 2;

				// Row height is at least one text line. Line-width mode doubles it, while size
				// mode grows it to fit the scaled symbol height.
				itemHeights[i] = Math.Max(itemTextHeight, maxRelationHeight);
				itemHeights[i] = Math.Max(itemHeights[i], textHeight);

				if(legendDefinitionData.MultiplierAsLineWidth)
				{
					itemHeights[i] = itemHeights[i] * 2;
				}
				else
				{
					itemHeights[i] = Math.Max(itemHeights[i], (legendDefinitionData.ColorSymbolHeight * currentMultiplier));
				}

				maxWidth = Math.Max(maxWidth, itemWidths[i]);
				totalHeight += itemHeights[i];
				maxColorSymbolWidth = Math.Max(maxColorSymbolWidth, (legendDefinitionData.ColorSymbolWidth * currentCsWidth));
			}

			description = legendDefinitionData.Description;
			descriptionWidth = 0.0;
			descriptionHeight = 0.0;
			MeasureString(description, legendDefinitionData.FontInfo, legendDefinitionData.TextMultiplier, 
				out descriptionWidth, out descriptionHeight);
			
			//calculate the whole size
			descriptionHeight = System.Math.Max(titleHeight, descriptionHeight);
			innerWidth = System.Math.Max(titleWidth, descriptionWidth);
			innerWidth = System.Math.Max(innerWidth, maxWidth);

			// The inner height is the rows, plus gaps between rows, plus padding, plus room for
			// two header lines and one extra gap. With 3 rows of 10, a gap of 6, padding 4 and a
			// header of 10, that gives 30 + 12 + 8 + 20 + 6 = 76.
			innerHeight = totalHeight + (textOffset * (legendDefinitionData.Values.Length - 1))
				+ legendDefinitionData.Padding * 2 + descriptionHeight * 2 + textOffset;

			outerWidth = innerWidth + legendDefinitionData.Padding * 2;
			outerHeight = innerHeight + legendDefinitionData.Padding * 2;

			//Create the legend drawing data now
			//Set up the border size
			createHalf = outerWidth * 0.5;
			double createHalfHeight = outerHeight * 0.5;
			GeometryPoint topRight = new GeometryPoint(createHalf, createHalfHeight);
			GeometryPoint bottomRight = new GeometryPoint(createHalf, -createHalfHeight);
			GeometryPoint bottomLeft = new GeometryPoint(-createHalf, createHalfHeight);
			GeometryPoint topLeft = new GeometryPoint(-createHalf, -createHalfHeight);
				
			LegendDrawingData.BorderDrawingData borderDrawingData = new
				LegendDrawingData.BorderDrawingData(topLeft, bottomLeft, bottomRight, topRight);

			currentPositionY = createHalfHeight;
			currentPositionY = currentPositionY - (legendDefinitionData.Padding + descriptionHeight);
			//set the title
			currentPositionX = -(titleWidth) * 0.5;

			GeometryPoint titlePosition = new GeometryPoint(currentPositionX, currentPositionY);
			GeometryPoint titleScale = new GeometryPoint(legendDefinitionData.TextMultiplier, legendDefinitionData.TextMultiplier);

			LegendDrawingData.StringDrawingData titleDrawingData = new
				LegendDrawingData.StringDrawingData(legendDefinitionData.FontInfo, legendDefinitionData.Title, titlePosition, titleScale);
		
			//set the description
			currentPositionY = currentPositionY - (textOffset + descriptionHeight);
			currentPositionX = (-descriptionWidth)*0.5;

			GeometryPoint descriptionPosition = new GeometryPoint(currentPositionX, currentPositionY);
			GeometryPoint descriptionScale = new GeometryPoint(legendDefinitionData.TextMultiplier, legendDefinitionData.TextMultiplier);
			LegendDrawingData.StringDrawingData descriptionDrawingData = new
				LegendDrawingData.StringDrawingData(legendDefinitionData.FontInfo, description, descriptionPosition, descriptionScale);

			
			//set the segment left upper corner
			currentPositionY = currentPositionY - legendDefinitionData.Padding;
			currentPositionX = 0.0;

			// The segment line spans the inner width plus 60% of the padding on each side. An
			// inner width of 100 and padding 5 give half-length 53.
			createHalf = (innerWidth + 0.6 * legendDefinitionData.Padding * 2) * 0.5;
			GeometryPoint[] segmentRange = new GeometryPoint[2];
			segmentRange[0] = new GeometryPoint(currentPositionX - createHalf, currentPositionY);
			segmentRange[1] = new GeometryPoint(currentPositionX + createHalf, currentPositionY);

			//set the y to top line of the first item
			if(legendDefinitionData.Values.Length > 0)
			{
				currentPositionY = currentPositionY - (legendDefinitionData.Padding + itemHeights[0]);
			}
			else
			{
				currentPositionY = currentPositionY - legendDefinitionData.Padding;
			}

			//move the x to the left line 
			currentPositionX = (-maxWidth) * 0.5;

			LegendDrawingData.ColorSymbolDrawingData[] colorSymbolDrawingData = 
				new LegendDrawingData.ColorSymbolDrawingData[legendDefinitionData.Values.Length];
			LegendDrawingData.StringDrawingData[] relationDrawingData = 
				new LegendDrawingData.StringDrawingData[legendDefinitionData.Values.Length];
			LegendDrawingData.StringDrawingData[] textDrawingData = 
				new LegendDrawingData.StringDrawingData[legendDefinitionData.Values.Length];
		
			for(i = 0; i < legendDefinitionData.Values.Length; i++)
			{
				if(legendDefinitionData.MultiplierAsLineWidth)
				{
					segmentLineWidth = colorDisplayMultiplierLineWidth;
					currentMultiplier = 1.0;
				}
				else
				{
					segmentLineWidth = multipliers[i];
					currentMultiplier = multipliers[i];
				}

				// The symbol centre sits in the middle of a column as wide as the widest symbol,
				// so symbols of different widths stay centred on one vertical line.
				double colorSymbolOffsetX = legendDefinitionData.ColorSymbolWidth * segmentLineWidth * 0.5
					+ (maxColorSymbolWidth - (legendDefinitionData.ColorSymbolWidth * segmentLineWidth)) * 0.5;

				if(legendDefinitionData.MultiplierAsLineWidth)
				{
					createHalf = itemHeights[i] * 0.5;
				}
				else
				{
					createHalf = legendDefinitionData.ColorSymbolHeight * currentMultiplier * 0.5;
				}
				GeometryPoint colorSymbolPosition = new GeometryPoint(currentPositionX + colorSymbolOffsetX, currentPositionY + createHalf);

				//create the color symbol item - only specify the multiplier and let the legend helper
				//scale it. The color symbol size is determined by the graph size now.
				colorSymbolDrawingData[i] = new LegendDrawingData.ColorSymbolDrawingData(colorSymbolPosition,
					legendDefinitionData.Colors[i], legendDefinitionData.ColorSymbolDrawingId, multipliers[i],
					legendDefinitionData.MultiplierAsLineWidth, colorDisplayMultiplierLineWidth);

				//create the relation item
				currentPositionX = currentPositionX + (maxColorSymbolWidth + textWidth);
				string relation = null;
				// Every row except the last shows the in-range sign, and the last shows the
				// above-range sign. An empty sign leaves the relation string null for that row.
				if(i < (legendDefinitionData.Values.Length - 1) && legendDefinitionData.InrangeRelationalSymbol.Length > 0)
				{
					relation = legendDefinitionData.InrangeRelationalSymbol;
				}
				else if(i == legendDefinitionData.Values.Length - 1 && legendDefinitionData.AboverangeRelationalSymbol.Length > 0)
				{
					relation = legendDefinitionData.AboverangeRelationalSymbol;
				}

			
				// The relation sign and the value text are each centred vertically inside their
				// row's height.
				createHalf = (itemHeights[i] - maxRelationHeight) * 0.5;

				GeometryPoint relationPosition = new GeometryPoint(currentPositionX, currentPositionY + createHalf);
				GeometryPoint relationScale = new GeometryPoint(legendDefinitionData.TextMultiplier, 
					legendDefinitionData.TextMultiplier);

				relationDrawingData[i] = new LegendDrawingData.StringDrawingData(
					legendDefinitionData.FontInfo, relation, relationPosition, relationScale);

				//moves to the text position
				currentPositionX = currentPositionX + (maxRelationWidth + textWidth);
				createHalf = (itemHeights[i] - itemTextHeights[i]) * 0.5;

				GeometryPoint textPosition = new GeometryPoint(currentPositionX, currentPositionY + createHalf);
				GeometryPoint textScale = new GeometryPoint(legendDefinitionData.TextMultiplier, 
					legendDefinitionData.TextMultiplier);

				textDrawingData[i] = new LegendDrawingData.StringDrawingData(
					legendDefinitionData.FontInfo, legendDefinitionData.Values[i], textPosition, textScale);
	
				// The cursor steps down by one gap plus the next row's height. The last row adds
				// nothing, because no row follows it.
				if(i == (itemHeights.Length - 1))
				{
					createHalf = 0.0;
				}
				else
				{
					createHalf = itemHeights[i+ 1];
				}


				currentPositionY = currentPositionY - (textOffset + createHalf);
				// Each row starts again at the left edge, which is minus half the widest row.
				currentPositionX = (-maxWidth) * 0.5;
			
			}

			LegendDrawingData.BodyDrawingData bodyDrawingData = new
				LegendDrawingData.BodyDrawingData(colorSymbolDrawingData, relationDrawingData, textDrawingData);
			LegendDrawingData legendDrawingData = new
				LegendDrawingData(legendDefinitionData, borderDrawingData, titleDrawingData, descriptionDrawingData,
				segmentRange, bodyDrawingData, outerWidth, outerHeight);

			return legendDrawingData;
		}

		private void AddLegendDrawingData(uint drawingId, LegendDrawingData legendDrawingData)
		{
			// Assigning through the indexer replaces any data already stored under this id instead
			// of throwing on a duplicate.
			m_drawingIdToLegendDrawingDataMap[drawingId] = legendDrawingData;
		}

		private void DeleteLegendDrawingData(uint drawingId)
		{
			// Deleting an id that is not stored is a no-op.
			if(m_drawingIdToLegendDrawingDataMap.Contains(drawingId))
			{
				m_drawingIdToLegendDrawingDataMap.Remove(drawingId);
			}
		}
	}
}
