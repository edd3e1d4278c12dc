using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Library;

namespace Syrofen.Framework.UI.Integration
{
	internal abstract class TitleBarButton : Button
	{
		public TitleBarButton(EventHandler clickEventHandler, ITitleBarColorInformation titleBarColorInformation, ToolTip toolTip, double sizeFactor)
		{
			// Must be assigned before InitializeEvents, which subscribes this handler to Click.
			ClickEventHandler = clickEventHandler;
			TitleBarColorInformation = titleBarColorInformation;
			ToolTip = toolTip;
			SizeFactor = sizeFactor;

			// Painting in one pass to an off-screen buffer keeps hover repaints from flickering.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeEvents();
			TabStop = false;

			IsMouseOver = false;
			// Used as the hover background when Windows 10 style is enabled.
			Windows10LightGray = Color.FromArgb(255, 229, 229, 229);
		}

		/// <summary>
		/// Visible label for tool tip.
		/// </summary>
		protected abstract string ToolTipText { get; }

		/// <summary>
		/// Draws the offset rectangle. Additionally, fills the rectangle
		/// using parameter brush and return the filled rectangle.
		/// All percentage (xxxOffsetPercent) parameters must be in decimal
		/// format. For example, a value of 10% should be entered as 0.10. There
		/// are also no max. values for the percentages. Note that some
		/// inputs will be invalid or produce undesirable outputs.
		/// 
		/// Example dimensions (all should be equal regardless of negative/positive value):
		///		Left:
		///			(1) 0.1 rectangle.Height  OR (1) leftOffsetPercent
		///			(2) -0.1 rectangle.Height OR (2) -leftOffsetPercent
		///		Right:
		///			(1) 0.1 rectangle.Height  OR (1) rightOffsetPercent
		///			(2) -0.1 rectangle.Height OR (2) -rightOffsetPercent
		///		Top:
		///			(1) 0.1 rectangle.Height  OR (1) topOffsetPercent
		///			(2) -0.1 rectangle.Height OR (2) -topOffsetPercent
		///		Bottom:
		///			(1) 0.1 rectangle.Height  OR (1) bottomOffsetPercent
		///			(2) -0.1 rectangle.Height OR (2) -bottomOffsetPercent
		///		
		/// </summary>
		/// <param name="rectangle">Rectangle dimensions.</param>
		/// <param name="graphics">Graphics object.</param>
		/// <param name="brush">Brush to fill rectangle with.</param>
		/// <param name="edgeBufferPercent">Percent of a buffer space the rectangle must be from edges.</param>
		/// <param name="leftOffsetPercent">Percent to offset left side of rectangle.</param>
		/// <param name="rightOffsetPercent">Percent to offset right side of rectangle.</param>
		/// <param name="topOffsetPercent">Percent to offset top side of rectangle.</param>
		/// <param name="bottomOffsetPercent">Percent to offset bottom side of rectangle.</param>
		/// <returns>Filled rectangle.</returns>
		protected Rectangle DrawOffsetRect(Rectangle rectangle, Graphics graphics, Brush brush, double edgeBufferPercent, double leftOffsetPercent, double rightOffsetPercent, double topOffsetPercent, double bottomOffsetPercent)
		{
			// Each percent must lie within -0.5 to 0.5 of the height, or ArgumentException is
			// thrown.
			CheckPercentArgument(edgeBufferPercent);
			CheckPercentArgument(leftOffsetPercent);
			CheckPercentArgument(rightOffsetPercent);
			CheckPercentArgument(topOffsetPercent);
			CheckPercentArgument(bottomOffsetPercent);

			// Compute offsets.
			int height = rectangle.Height;
			// All offsets scale by height, even horizontal ones, so equal percents give equal
			// pixels on every side. For example, with height 30, 0.1 gives 3; 0.05 gives 1.5,
			// which rounds to 2; -0.05 gives -2.
			int edgeBuffer = Convert.ToInt32(Math.Round(edgeBufferPercent * height, MidpointRounding.AwayFromZero));
			int leftOffset = Convert.ToInt32(Math.Round(leftOffsetPercent * height, MidpointRounding.AwayFromZero));
			int rightOffset = Convert.ToInt32(Math.Round(rightOffsetPercent * height, MidpointRounding.AwayFromZero));
			int topOffset = Convert.ToInt32(Math.Round(topOffsetPercent * height, MidpointRounding.AwayFromZero));
			int bottomOffset = Convert.ToInt32(Math.Round(bottomOffsetPercent * height, MidpointRounding.AwayFromZero));

			// Positive offsets move a side inward and negative ones outward. For example,
			// rectangle (0,0,40,30) with edge buffer 0.1 and no other offsets gives (3,3,34,24).
			int left = rectangle.Left + edgeBuffer + leftOffset;
			int top = rectangle.Top + edgeBuffer + topOffset;
			int bottom = rectangle.Bottom - edgeBuffer - bottomOffset;
			int right = rectangle.Right - edgeBuffer - rightOffset;

			// If the inward offsets exceed the size, width or height is zero or negative.
			Rectangle offsetRect = new Rectangle(left, top, right - left, bottom - top);
			graphics.FillRectangle(brush, offsetRect);

			return offsetRect;
		}

		/// <summary>
		/// Raised after the control is created.
		/// </summary>
		protected override void OnCreateControl()
		{
			// ToolTipText is abstract, so it is read here rather than in the constructor, after
			// the derived object is fully constructed.
			InitializeToolTip();
			base.OnCreateControl();
		}

		/// <summary>
		/// Raised when the control is painted.
		/// </summary>
		/// <param name="pevent">Paint event arguments.</param>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Base painting is skipped, so the standard button face is never drawn.
			DrawBackground(pevent);
		}

		/// <summary>
		/// Raised when the control is no longer moused over.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			IsMouseOver = false;
		}

		/// <summary>
		/// Raised when control initially entered by the mouse.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			IsMouseOver = true;
			// Repaints immediately so the hover colour appears on entry.
			Refresh();
		}

		/// <summary>
		/// Initializes the tool tip.
		/// </summary>
		protected void InitializeToolTip()
		{
			ToolTip.SetToolTip(this, ToolTipText);
		}

		/// <summary>
		/// Initializes events.
		/// </summary>
		private void InitializeEvents()
		{
			Click += ClickEventHandler;
		}

		/// <summary>
		/// Checks whether a valid percent argument.
		/// </summary>
		/// <param name="percent">Percent to check.</param>
		private void CheckPercentArgument(double percent)
		{
			if (percent < -0.5 || percent > 0.5)
			{
				throw new ArgumentException("Unexpected percent value in class TitleBarButton.");
			}
		}

		/// <summary>
		/// Draws background.
		/// </summary>
		private void DrawBackground(PaintEventArgs pevent)
		{
			Rectangle clientRect = ClientRectangle;

			// Convert.ToInt32 rounds halves to even. For example, width 45 with factor 0.5 gives
			// 22.5, which becomes 22, so the offset is 23.
			int clientWidthEdit = Convert.ToInt32(clientRect.Width * SizeFactor);
			int clientHeightEdit = Convert.ToInt32(clientRect.Height * SizeFactor);

			int xOffset = (clientRect.Width - clientWidthEdit);
			int yOffset = (clientRect.Height - clientHeightEdit);

			// An odd offset is bumped to even so both halves match and the area stays centred. An
			// offset of 23 becomes 24, giving x+12 and width 21.
			if (MathLibrary.IsOdd(xOffset))
			{
				xOffset++;
			}

			if (MathLibrary.IsOdd(yOffset))
			{
				yOffset++;
			}
			
			// Stored for derived classes to draw within. This method fills only the background.
			DrawRectangle = new Rectangle(clientRect.X + xOffset / 2, clientRect.Y + yOffset / 2, clientRect.Width - xOffset, clientRect.Height - yOffset);

			// Draw background.
			using (Brush backBrush = new SolidBrush(BackColor))
			{
				// The whole client area is filled, not just DrawRectangle.
				pevent.Graphics.FillRectangle(backBrush, clientRect);
			}
		}

		/// <summary>
		/// Gets the background color.
		/// </summary>
		public override Color BackColor
		{
			// The colour comes from hover state and configuration. Hover with Windows 10 style
			// gives the fixed light gray.
			get
			{
				if (IsMouseOver)
				{
					if (RibbonExternalConfiguration.Instance.Windows10StyleEnabled)
						return Windows10LightGray;
					return TitleBarColorInformation.GetTitleBarButtonHighlightColor();
				}
				else
				{
					return TitleBarColorInformation.GetTitleBarButtonBackColor();
				}
			}
		}

		/// <summary>
		/// Gets the foreground color.
		/// </summary>
		public override Color ForeColor
		{
			get { return TitleBarColorInformation.GetTitleBarButtonForeColor(); }
		}

		protected ToolTip ToolTip { get; set; }
		protected Rectangle DrawRectangle { get; set; }
		protected bool IsMouseOver { get; private set; }
		protected ITitleBarColorInformation TitleBarColorInformation { get; private set; }

		private EventHandler ClickEventHandler { get; set; }
		private double SizeFactor { get; set; }
		private Color Windows10LightGray { get; set; }
	}
}
