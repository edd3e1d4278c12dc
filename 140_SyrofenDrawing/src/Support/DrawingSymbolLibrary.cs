/*
 * Builds one instance of each drawing symbol and each control-structure symbol, then hands them to
 * a graphics device or a DXF writer. The constructor fills two arrays and a Hashtable keyed by
 * each plain symbol's DrawingSymbol value. The initialiser methods walk the arrays in index order,
 * while the two lookup methods go through the Hashtable. Current creates a shared instance on
 * first read, but the constructor is public, so separate instances can also be made.
 * Control-structure symbols are never added to the map, so the lookups cannot find them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
	public class DrawingSymbolLibrary
	{
		//The Singleton
		private static DrawingSymbolLibrary m_Current;
		/// <summary>
		/// Creates the shared library on the first read and returns that same object on every later
		/// read.
		/// </summary>
		public static DrawingSymbolLibrary Current
		{
			get
			{
				if (m_Current == null)
					m_Current = new DrawingSymbolLibrary();
				return m_Current;
			}
		}
		
		/// <summary>
		/// The index order here is the order in which symbols are recorded with the device and
		/// written as DXF blocks.
		/// </summary>
		private DrawingSymbolBase[] m_DrawingSymbols;
		private ControlStructureSymbolBase[] m_ControlStructureSymbols;
		/// <summary>
		/// Maps a DrawingSymbol value to its DrawingSymbolBase instance. It is filled only in the
		/// constructor.
		/// </summary>
		private IDictionary m_DrawingSymbolMap;
		
		public DrawingSymbolLibrary()
		{
			// The size 57 must equal the highest index below plus one and must match the loop
			// bound further down. Adding a symbol means raising all three.
			m_DrawingSymbols = new DrawingSymbolBase[57];
			m_DrawingSymbols[0] = new CircleInSquareDrawingSymbol();
			m_DrawingSymbols[1] = new SquareDrawingSymbol(); 
			m_DrawingSymbols[2] = new TriangleDrawingSymbol();
			m_DrawingSymbols[3] = new TwoConcentricCirclesDrawingSymbol();
			m_DrawingSymbols[4] = new CrossWithSmallCircleDrawingSymbol();
			m_DrawingSymbols[5] = new FlowArrowDrawingSymbol();
			m_DrawingSymbols[6] = new FilledTriangleDrawingSymbol();
			m_DrawingSymbols[7] = new FilledCircleDrawingSymbol();
			m_DrawingSymbols[8] = new FilledDiamondDrawingSymbol();
			m_DrawingSymbols[9] = new FilledSquareDrawingSymbol();
			m_DrawingSymbols[10] = new FilledWatermarkDrawingSymbol();
			m_DrawingSymbols[11] = new DiamondDrawingSymbol();
			m_DrawingSymbols[12] = new WatermarkDrawingSymbol();
			m_DrawingSymbols[13] = new PumpDrawingSymbol();
			m_DrawingSymbols[14] = new WetWellDrawingSymbol();
			m_DrawingSymbols[15] = new LineDrawingSymbol();
			m_DrawingSymbols[16] = new PolygonDrawingSymbol();
			m_DrawingSymbols[17] = new SolidRingDrawingSymbol();
			m_DrawingSymbols[18] = new ReservoirDrawingSymbol();
			m_DrawingSymbols[19] = new TankDrawingSymbol();
			m_DrawingSymbols[20] = new ValveDrawingSymbol();
			m_DrawingSymbols[21] = new XDrawingSymbol();
			m_DrawingSymbols[22] = new CheckValveDrawingSymbol();
			m_DrawingSymbols[23] = new ConstituentSourceDrawingSymbol();
			m_DrawingSymbols[24] = new ControlledElementDrawingSymbol();
			m_DrawingSymbols[25] = new ClosedPipeDrawingSymbol();
			m_DrawingSymbols[26] = new CircleDrawingSymbol();
			m_DrawingSymbols[27] = new CrossDrawingSymbol();
			m_DrawingSymbols[28] = new HydrantDrawingSymbol();
			m_DrawingSymbols[29] = new XInCircleDrawingSymbol();
			m_DrawingSymbols[30] = new VariableSpeedPumpBatteryDrawingSymbol();
			m_DrawingSymbols[31] = new ValveTCVDrawingSymbol();
			m_DrawingSymbols[32] = new ValveFCVDrawingSymbol();
			m_DrawingSymbols[33] = new ValvePBVDrawingSymbol();
			m_DrawingSymbols[34] = new ValvePSVDrawingSymbol();
			m_DrawingSymbols[35] = new ValvePRVDrawingSymbol();
			m_DrawingSymbols[36] = new DiversionLinkDecorationDrawingSymbol();
			m_DrawingSymbols[37] = new AirValveDrawingSymbol();
			m_DrawingSymbols[38] = new SAV_SRVDrawingSymbol();
			m_DrawingSymbols[39] = new HydropneumaticTankDrawingSymbol();
			m_DrawingSymbols[40] = new RuptureDiskDrawingSymbol();
			m_DrawingSymbols[41] = new TurbineDrawingSymbol();
			m_DrawingSymbols[42] = new PeriodicDrawingSymbol();
			m_DrawingSymbols[43] = new HAMMERManholeDrawingSymbol();
			m_DrawingSymbols[44] = new OrificeDrawingSymbol();
			m_DrawingSymbols[45] = new HAMMERValveToAtmosphereDrawingSymbol();
			m_DrawingSymbols[46] = new HAMMERCheckValveDrawingSymbol();
			m_DrawingSymbols[47] = new SurgeTankDrawingSymbol();
			m_DrawingSymbols[48] = new ValveWithLinearAreaChangeDrawingSymbol();
			m_DrawingSymbols[49] = new HeadwallDrawingSymbol();
			m_DrawingSymbols[50] = new CustomerDrawingSymbol();
			m_DrawingSymbols[51] = new ScadaElementDrawingSymbol();
			m_DrawingSymbols[52] = new TapNodeDrawingSymbol();
			m_DrawingSymbols[53] = new FireDrawingSymbol();
            m_DrawingSymbols[54] = new PipeBreakDrawingSymbol();
            m_DrawingSymbols[55] = new IsolateBreakDrawingSymbol();
            m_DrawingSymbols[56] = new FilledLightningBolt();
				
            // Hashtable.Add throws ArgumentException on a duplicate key, so two symbol classes
            // that return the same DrawingSymbol value make the constructor fail. The 57 passed
            // here is only the initial capacity.
            m_DrawingSymbolMap = new Hashtable(57);
            for (int i = 0; i < 57; i++)
                m_DrawingSymbolMap.Add(m_DrawingSymbols[i].DrawingSymbol, m_DrawingSymbols[i]);
				
			// These symbols stay out of the map and are recorded into their own symbology group
			// rather than into the device's main symbology manager.
			m_ControlStructureSymbols = new ControlStructureSymbolBase[5];
			m_ControlStructureSymbols[0] = new StartControlStructureDrawingSymbol();
			m_ControlStructureSymbols[1] = new StopControlStructureDrawingSymbol(); 
			m_ControlStructureSymbols[2] = new FlapGateControlStructureDrawingSymbol();
			m_ControlStructureSymbols[3] = new CenterControlStructureDrawingSymbol();
			m_ControlStructureSymbols[4] = new StopFlapGateControlStructureDrawingSymbol();
		}
		
		/// <summary>
		/// Records vector geometry for every symbol. Plain symbols go to the device's
		/// SymbologyManager, and control-structure symbols go to the group added with id 23.
		/// </summary>
		public void InitializeGLDrawingSymbols(IDevice aDevice)
		{
			for (int i = 0; i < m_DrawingSymbols.Length; i++)
				m_DrawingSymbols[i].RecordGLSymbol(aDevice.SymbologyManager);
			
			// InitializeGLDrawingSymbolImages also calls AddSymbologyGroup with the same id 23.
			// What a repeated call does is up to the device's group manager.
			ISymbologyManager manager = aDevice.SymbologyGroupManager.AddSymbologyGroup(23);
			
			for (int i = 0; i < m_ControlStructureSymbols.Length; i++)
				m_ControlStructureSymbols[i].RecordGLSymbol(manager);
		}
		
		/// <summary>
		/// Loads bitmap levels for each plain symbol through the device's TexturedElementHelper. It
		/// then records control-structure symbols as vector geometry, exactly as
		/// InitializeGLDrawingSymbols does.
		/// </summary>
		public void InitializeGLDrawingSymbolImages(IDevice aDevice)
		{
			for (int i = 0; i < m_DrawingSymbols.Length; i++)
				m_DrawingSymbols[i].LoadSymbolBitmapLevels(aDevice.TexturedElementHelper);
			
			ISymbologyManager manager = aDevice.SymbologyGroupManager.AddSymbologyGroup(23);
			
			for (int i = 0; i < m_ControlStructureSymbols.Length; i++)
				m_ControlStructureSymbols[i].RecordGLSymbol(manager);
		}
		
		/// <summary>
		/// Adds one DXF block per symbol, plain symbols first and then control structures, so every
		/// name GetDXFBlockNameFor returns has a block in the writer.
		/// </summary>
		public void InitializeDXFBlockDrawingSymbols(DXFWriter aWriter)
		{
			for (int i = 0; i < m_DrawingSymbols.Length; i++)
				aWriter.AddBlock(m_DrawingSymbols[i].CreateDXFBlock());
			for (int i = 0; i < m_ControlStructureSymbols.Length; i++)
				aWriter.AddBlock(m_ControlStructureSymbols[i].CreateDXFBlock());
		}
		
		/// <summary>
		/// The name of the DXF block that InitializeDXFBlockDrawingSymbols writes for the symbol,
		/// or null where the symbol has none.
		/// </summary>
		public string GetDXFBlockNameFor(DrawingSymbol drawingSymbol)
		{
			// Hashtable's indexer returns null for a missing key, and the as-cast passes that null
			// through, so an unmapped value yields null instead of throwing.
			DrawingSymbolBase symbol = m_DrawingSymbolMap[drawingSymbol] as DrawingSymbolBase;
			return symbol == null ? null : symbol.BlockName;
		}

		/// <summary>
		/// Returns the mapped symbol's TextureID, or 0 when the value has no entry in the map.
		/// </summary>
		public uint GetTextureIDForDrawingSymbol(DrawingSymbol drawingSymbol)
		{
			if (m_DrawingSymbolMap.Contains(drawingSymbol))
				return ((IDrawingSymbol)m_DrawingSymbolMap[drawingSymbol]).TextureID;
			return 0; 
		}
	}
}
