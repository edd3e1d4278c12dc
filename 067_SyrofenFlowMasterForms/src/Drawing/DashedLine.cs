/*
 * Draws simple figures onto a GDI+ Graphics: a segment cut into dashes, a span with a small
 * triangle marker at its midpoint, a scale glyph with vertical and horizontal ratio labels, and a
 * text label placed against an anchor point. Callers set the public coordinates, shift them with
 * Translate if needed, then call Draw. Each stroke is drawn through a new Line object, and Scale
 * draws its two labels through TextLabel.
 */
using System;
using System.Drawing;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class DashedLine
	{
		public float x1;
		public float y1;
		public float x2;
		public float y2;
		/// <summary>
		/// Length of each dash in drawing units; the gap between dashes has the same length, so the
		/// pattern repeats every 6 units by default.
		/// </summary>
		public float m_DashLength;

		public DashedLine()
		{
			x1 = 0;
			y1 = 0;
			x2 = 0;
			y2 = 0;
			m_DashLength = 3;
		}

		public DashedLine( float ax1, float ay1, float ax2, float ay2 )
		{
			x1 = ax1;
			y1 = ay1;
			x2 = ax2;
			y2 = ay2;
			m_DashLength = 3;
		}

		public void Draw(Graphics aGraphics, System.Drawing.Pen aPen)
		{
			// The direction is taken from both differences, so dashes run from the start towards
			// the end point whichever way the segment points.
			float distanceTotal = (float) Math.Sqrt(Math.Pow((y2 - y1),2) + Math.Pow((x2 - x1), 2));

			float theta = (float) Math.Atan2(y2 - y1, x2 - x1);
			Line newdash = new Line(x1, y1, (float) (x1 + m_DashLength * Math.Cos(theta)), (float) (y1 + m_DashLength * Math.Sin(theta)));
			// A dash is drawn only while its end point stays within the segment length from the
			// start, so a partial last dash never appears. For a horizontal segment of length 10
			// and dash length 3, dashes cover 0 to 3 and 6 to 9; the next would end at 15 and is
			// skipped. A zero-length segment draws nothing.
			while( Math.Sqrt(Math.Pow((newdash.y2 - y1),2) + Math.Pow((newdash.x2 - x1), 2)) <= distanceTotal)
			{
				newdash.Draw(aGraphics, aPen);
				newdash.x1 = newdash.x2 + (float) (m_DashLength * Math.Cos(theta));
				newdash.y1 = newdash.y2 + (float) (m_DashLength * Math.Sin(theta));
				newdash.x2 = newdash.x1 + (float)(m_DashLength * Math.Cos(theta));
				newdash.y2 = newdash.y1 + (float)(m_DashLength * Math.Sin(theta));
			}
		}

		public void Translate(float x, float y)
		{
			x1 += x;
			x2 += x;
			y1 += y;
			y2 += y;

		}
	}

	public class SurfaceLine
	{
		public float x1;
		public float y1;
		public float x2;
		public float y2;
	
		Line m_SpanLine;
		Line m_Triangle1Line;
		Line m_Triangle2Line;
		Line m_Triangle3Line;

		public SurfaceLine()
		{
			x1 = 0;
			y1 = 0;
			x2 = 0;
			y2 = 0;
		}

		public SurfaceLine(float ax1, float ay1, float ax2, float ay2)
		{
			x1 = ax1;
			y1 = ay1;
			x2 = ax2;
			y2 = ay2;
		}

		/// <summary>
		/// Draws the span with the caller's pen, then a triangle centred on it: apex on the line at
		/// y1, base 8 units above (smaller y) and 10 units wide. All triangle heights are taken
		/// from y1 alone.
		/// </summary>
		public void Draw(Graphics aGraphics, System.Drawing.Pen aPen)
		{
			float hx = (x1 + x2) / 2.0f;
			float hy = y1 - 8;
			float width = 5;

			m_SpanLine = new Line(x1, y1, x2, y2);
			m_Triangle1Line = new Line(hx, y1, hx - width, hy);
			m_Triangle2Line = new Line(hx, y1, hx + width, hy);
			m_Triangle3Line = new Line(hx - width, hy, hx + width, hy);

			m_SpanLine.Draw(aGraphics, aPen);

			// The marker uses a 1-pixel pen of the same colour, so a thick span pen does not
			// thicken it.
			aPen = new Pen(aPen.Color, 1);
			m_Triangle1Line.Draw(aGraphics, aPen);
			m_Triangle2Line.Draw(aGraphics, aPen);
			m_Triangle3Line.Draw(aGraphics, aPen);
		}

		public void Translate(float x, float y)
		{
			x1 += x;
			x2 += x;
			y1 += y;
			y2 += y;

		}
	}

	public class Scale
	{
		public int x;
		public int y;
		public float m_AspectRatio;
		System.Windows.Forms.Label m_NTSLabel = new System.Windows.Forms.Label();
		TextLabel m_VerticalLabel = new TextLabel();
		TextLabel m_HorizontalLabel = new TextLabel();
		Line m_LineBase;
		Line m_LineHeight;
		Line m_LineHypotenuse;

		public void Draw(Graphics aGraphics)
		{
			float barHeight = 15;
			float barWidth = 15;
			float verticalScale= 1;
			// The smaller side of the ratio is shown as 1: an aspect ratio of 2 gives V 1 and H 2,
			// while 0.5 gives V 2 and H 1.
			float horizontalScale = m_AspectRatio;

			//Set the vertical and horizontal scales based on the aspect ratio
			//Vertical scale will never exceed horizontal and vice versa 
			if (m_AspectRatio < 1)
			{
				verticalScale = 1/m_AspectRatio;
				horizontalScale = 1;
			}

			#region Draw vertical label
			m_VerticalLabel.m_Text = Syrofen.Support.Support.TextManager.Current["fmV"]+": " +verticalScale.ToString();
			m_VerticalLabel.TextAlign = Forms.Drawing.TextAlign.Left;
			m_VerticalLabel.x = x;
			m_VerticalLabel.y = y + 10;
			m_VerticalLabel.Draw(aGraphics);
			#endregion

			#region Draw horizontal scale
			m_HorizontalLabel.m_Text = Syrofen.Support.Support.TextManager.Current["fmH"]+": "+horizontalScale.ToString();
			m_HorizontalLabel.TextAlign = Forms.Drawing.TextAlign.Right;
			m_HorizontalLabel.x = x;
			m_HorizontalLabel.y = (int) (y + barHeight + 10); 
			m_HorizontalLabel.Draw(aGraphics);
			#endregion
	
			#region Draw lines
			Pen aPen = new Pen(Color.Black, 1);
			
			// The three strokes form a 15 by 15 right triangle with its right angle at the
			// bottom-left corner (x, y + 15).
			m_LineBase = new Line(x, y + barHeight, x + barWidth, y + barHeight);
			m_LineHeight = new Line(x, y, x, y + barHeight);
			m_LineHypotenuse = new Line(x, y, x + barWidth, y + barHeight);


			m_LineBase.Draw(aGraphics, aPen);
			m_LineHeight.Draw(aGraphics, aPen);
			m_LineHypotenuse.Draw(aGraphics, aPen);
			#endregion
		}
	}


	public class TextLabel
	{
		public int x;
		public int y;
		public string m_Text;
		public bool m_FillLabel = true;
		public int m_Lines = 1;
		public TextAlign TextAlign = TextAlign.Center;

		public bool FillLabel
		{
			get { return m_FillLabel; }
			set { m_FillLabel = value; }
		}

		public void Draw(Graphics aGraphics)
		{
			System.Windows.Forms.Label aLabel = new System.Windows.Forms.Label();
			aLabel.Text = m_Text;
			SizeF size = aGraphics.MeasureString(m_Text, aLabel.Font);

			// Width gets 8 units of padding; multi-line labels instead get a fixed box 200 wide
			// and 16 high per line, so 3 lines give 48.
			aLabel.Width = (int) size.Width + 8;
			aLabel.Height = (int) size.Height;
			if (m_Lines > 1)
			{
				aLabel.AutoSize = false;
				aLabel.Height = 16 * m_Lines;
				aLabel.Width = 200;
			}

			// Every case centres the box vertically on y; Center also centres it on x, Left ends
			// it at x and Right starts it at x.
			switch (TextAlign)
			{
				case TextAlign.Center:
					aLabel.Left = (int) (x - (aLabel.Width / 2.0));
					aLabel.Top = (int) (y - (aLabel.Height / 2.0));
					break;
				case TextAlign.Left:
					aLabel.Left = x - aLabel.Width;
					aLabel.Top = (int) (y - (aLabel.Height / 2.0));
					break;
				case TextAlign.Right:
					aLabel.Left = x;
					aLabel.Top = (int) (y - (aLabel.Height / 2.0));
					break;
			}



			Rectangle textRectangle = new Rectangle(aLabel.Left, aLabel.Top, aLabel.Width, aLabel.Height);
			if(FillLabel)
			{
				aGraphics.FillRectangle(new SolidBrush(Color.White), textRectangle);
			}
			aGraphics.DrawString(m_Text, new Font("Arial", 8), new SolidBrush(Color.Black), textRectangle );
		}
	}
}
