using System;
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	/// <summary>
	/// Manager class for managing drawing colors.
	/// </summary>
	public sealed class ColorPaletteManager
	{
		private DrawingColor[] m_palette;

		#region Singleton Implementation

		private static ColorPaletteManager m_instance = null;

		/// <summary>
		/// Private so that instances come only from Current, which builds the palette once.
		/// </summary>
		private ColorPaletteManager() { InitializePalette(); }

		#endregion Singleton Implementation


		#region Public Methods

		/// <summary>
		/// Returns a color value (from the color palette) based on a given index.
		/// </summary>
		/// <param name="index">Index of color to retrieve.</param>
		/// <returns>Color from the palette.</returns>
		/// <remarks>
		/// If you attempt to retrieve an index that is higher than the number of colors
		/// in the palette, the palette ignores the number of colors in the palette,
		/// and returns the same colors again and again as you continue to ask for new
		/// colors from the palette.
		/// </remarks>
		public DrawingColor this[int index] { get { return Palette[Math.Abs(index) % NumberOfColors]; } }

		#endregion Public Methods

		
		#region Private and Internal Methods

		/// <summary>
		/// The palette is fixed at 25 entries, all with alpha 255, so any colour handed out is
		/// fully opaque.
		/// </summary>
		private void InitializePalette()
		{
			m_palette = new DrawingColor[] 
									{ 
										new DrawingColor(255,0,0,255),
										new DrawingColor(0,0,255,255),
										new DrawingColor(0,255,0,255),
										new DrawingColor(0, 255, 255, 255),
										new DrawingColor(128, 128, 255, 255),
										new DrawingColor(255, 0, 255, 255),
										new DrawingColor(128, 128, 128, 255),
										new DrawingColor(255, 128, 128, 255),
										new DrawingColor(255, 255, 128, 255),
										new DrawingColor(128, 255, 128, 255),
										new DrawingColor(128, 255, 255, 255),
										new DrawingColor(255, 255, 0, 255),
										new DrawingColor(255, 128, 255, 255),
										new DrawingColor(128, 0, 0, 255),
										new DrawingColor(128, 128, 0, 255),
										new DrawingColor(0, 128, 0, 255),
										new DrawingColor(0, 128, 128, 255),
										new DrawingColor(0, 0, 128, 255),
										new DrawingColor(128, 0, 128, 255),
										new DrawingColor(255, 128, 0, 255),
										new DrawingColor(255, 0, 128, 255),
										new DrawingColor(128, 255, 0, 255),
										new DrawingColor(0, 255, 128, 255),
										new DrawingColor(128, 0, 255, 255),
										new DrawingColor(0, 128, 255, 255)
									};
		}


		/// <summary>
		/// Returns a reference to the singleton instance of the <see cref="ColorPaletteManager"/>.		
		/// </summary>	
		public static ColorPaletteManager Current
		{
			get
			{
				// Lazy creation with no lock; two threads reaching here together could each build
				// an instance, though both hold the same colours.
				if (m_instance == null)
				{
					m_instance = new ColorPaletteManager();
				}

				return m_instance;
			}
		}

		/// <summary>
		/// Returns the number of colors in the color palette.
		/// </summary>
		public int NumberOfColors { get { return Palette.Length; } }

		/// <summary>
		/// Indexing wraps with Math.Abs(index) % NumberOfColors, e.g. index 27 and index -27 both
		/// give entry 2. int.MinValue makes Math.Abs throw OverflowException.
		/// </summary>
		private DrawingColor[] Palette { get { return m_palette; } }

		#endregion
	}
}
