/*
 * Three image filtering modes, point, bilinear and trilinear, numbered zero to two.
 */
using System.Drawing.Drawing2D;

namespace Syrofen.Drawing
{
	public enum ImageFilter { Point, Bilinear, Trilinear };
}
