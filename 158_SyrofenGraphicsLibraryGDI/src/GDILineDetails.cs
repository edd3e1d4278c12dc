/*
 * Holds line width, stipple and antialiasing settings for GDI drawing. Width and the stipple
 * pattern are only stored. Antialiasing is read from and written to the shared wrapper's
 * SmoothingMode, so it affects everything drawn on that surface. SetLineStipplePattern turns a
 * 16-bit on/off pattern into a float dash array by measuring runs of equal bits. The internal
 * Target properties expose the resulting dash style, the dash array and a zero offset.
 */
using System;
using System.Drawing.Drawing2D;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// GDI-specific implementation of ILineDetails.
	/// </summary>
	internal class GDILineDetails :  
		Syrofen.GraphicsLibrary.Support.ILineDetails, 
		Syrofen.GraphicsLibrary.Support.IAdvancedLineDetails
	{
		private float m_lineWidth;
		private Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper m_graphicsWrapper;

		/// <summary>
		/// Solid means no stipple. LineStipple switches between Solid and Custom without touching
		/// the stored pattern.
		/// </summary>
		private DashStyle m_dashStyle;
		private int m_factor;
		private ushort m_pattern;
		private float[] m_dashPattern;

		public GDILineDetails(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper)
		{
			m_lineWidth = 1;
			m_graphicsWrapper = graphicsWrapper;

			m_dashStyle = DashStyle.Solid;
			m_factor = 1;
			m_pattern = UInt16.MaxValue;
			m_dashPattern = new float[] { 1 };
		}






		#region IDisposable Members

		public virtual void Dispose()
		{
			m_graphicsWrapper = null;
			m_dashPattern = null;
		}

		#endregion

		#region ILineDetails Members

		public virtual float LineWidth
		{
			get
			{
				return m_lineWidth;
			}
			set
			{
				m_lineWidth = value;
			}
		}

		public virtual bool LineStipple
		{
			get
			{
				return (m_dashStyle != DashStyle.Solid);
			}
			set
			{
				if(value)
				{
					m_dashStyle = DashStyle.Custom;
				}
				else
				{
					m_dashStyle = DashStyle.Solid;
				}
			}
		}

		public virtual bool LineAntialiasing
		{
			get
			{
				// Both AntiAlias and HighQuality count as on, but the setter only ever writes
				// HighQuality or None.
				if((TargetGraphics.SmoothingMode == SmoothingMode.AntiAlias) ||
					(TargetGraphics.SmoothingMode == SmoothingMode.HighQuality))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set
			{
				if(value)
				{
					TargetGraphics.SmoothingMode = SmoothingMode.HighQuality;
				}
				else
				{
					TargetGraphics.SmoothingMode = SmoothingMode.None;
				}
			}
		}
		#endregion

		#region IAdvancedLineDetails Members

		public virtual void GetLineStipplePattern(out int factor, out ushort pattern)
		{
			factor = m_factor;
			pattern = m_pattern;
		}

        public virtual void SetLineStipplePattern(int factor, ushort pattern)
		{
			// Factors below 1 become 1, and the clamped value is what GetLineStipplePattern later
			// returns.
			if(factor < 1)
			{
				factor = 1;
			}

			bool[] binaryPattern = null;
			Int32Collection onSegmentLengths;
			Int32Collection offSegmentLengths;
			bool currentBinaryDigit;
			int currentStretchLength;
			int currentGapLength;

            binaryPattern = new bool[16];
            for(int i = 0; i < 16; i++)
            {
                // Bit i of the pattern goes to index i, so the least significant bit is the first
                // position along the line.
                binaryPattern[i] = ((pattern & (ushort)Math.Pow(2, i)) > 0);
            }

			offSegmentLengths = new Int32Collection();
			onSegmentLengths = new Int32Collection();
			bool onSegment;
            bool bit0;

            bit0 = binaryPattern[0];
            // Starting from the opposite of bit 0 forces a change at index 0. Nothing is recorded
            // at that point, because both run lengths are still zero.
            onSegment = !bit0;
            
            currentGapLength =  0;
            currentStretchLength = 0;

			float dotSpace = 0.4f;
			for(int i = 0; i < binaryPattern.Length; i++)
			{
				currentBinaryDigit = binaryPattern[i];
				//
				// When the bit changes, record the length of the
				// segment that just ended.
				//
				if(currentBinaryDigit != onSegment)
				{
					if(onSegment)
					{
						if(currentStretchLength > 0)
						{
							onSegmentLengths.Add(currentStretchLength);
							currentStretchLength = 0;
						}
					}
					else
					{
						if(currentGapLength > 0)
						{
							offSegmentLengths.Add(currentGapLength);
							currentGapLength = 0;
						}
					}
				}

				if(currentBinaryDigit)
				{
					//
					// Current segment is on.
					//
					currentStretchLength++;
				}
				else
				{
					//
					// Current segment is not on.
					//
					currentGapLength++;
				}
				
				onSegment = currentBinaryDigit;
			}

			// The final run never meets a change inside the loop, so it is added here to whichever
			// list matches the last bit.
			if(onSegment)
			{
				onSegmentLengths.Add(currentStretchLength);
			}
			else
			{
				offSegmentLengths.Add(currentGapLength);
			}


			m_factor = factor;
			m_pattern = pattern;

			int customDashArrayCount;
			// Example: pattern 0x00FF has bits 0-7 on and bits 8-15 off, giving one on run of 8
			// and one off run of 8. With factor 1 each run becomes 8 × 1 × 0.4, so the array is
			// {3.2, 3.2}. Runs alternate, so the on list is at most one longer than the off list,
			// and the index guard skips the missing final off entry.
			if(bit0)
			{
				// bit0 = 1
				customDashArrayCount = offSegmentLengths.Count + onSegmentLengths.Count;
				this.m_dashPattern = new float[customDashArrayCount];
				for(int i = 0; i < onSegmentLengths.Count; i++)
				{
					m_dashPattern[(i * 2)] = ((float)onSegmentLengths[i] * factor * dotSpace);
					if(((i * 2) + 1 < customDashArrayCount))
					{
						m_dashPattern[(i * 2) + 1] = ((float)offSegmentLengths[i] * factor * dotSpace);
					}
				}
			}
			else
			{
				// bit0 = 0
				customDashArrayCount = onSegmentLengths.Count + offSegmentLengths.Count + 1;
				this.m_dashPattern = new float[customDashArrayCount];
				// When bit 0 is off, the array starts with a fixed 1 before the off and on
				// lengths. For example, 0xFF00 gives {1, 3.2, 3.2}.
				m_dashPattern[0] = 1f;
				for(int i = 0; i < offSegmentLengths.Count; i++)
				{
					m_dashPattern[(i * 2) + 1] = ((float)offSegmentLengths[i] * factor * dotSpace);
					if(((i * 2) + 2 < customDashArrayCount))
					{
						m_dashPattern[(i * 2) + 2] = ((float)onSegmentLengths[i] * factor * dotSpace);
					}
				}
			}
		}
		#endregion

		internal DashStyle TargetDashStyle
		{
			get
			{
				return m_dashStyle;
			}
		}

		internal float[] TargetDashPattern
		{
			get
			{
				return m_dashPattern;
			}
		}

		internal float TargetDashOffset
		{
			get
			{
				return 0f;
			}
		}

		protected Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper TargetGraphics
		{
			get
			{
				return m_graphicsWrapper;
			}
		}
	}
}
