using System.Drawing.Drawing2D;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// Provides a function for creating a System.Drawing.Drawing2D.Matrix
	/// that's used for transforming coordinates from one geometry rectangle
	/// into another
	/// </summary>
	public sealed class MatrixLibrary
	{
		///<summary>
		///Helper class can't be constructed
		///</summary>
		private MatrixLibrary() {}

		/// <summary>
		/// Creates a System.Drawing.Drawing2D.Matrix object that can be
		/// used for transforming the geometry from fromRectangle to toRectangle.
		/// The created matrix considers both translation and scaling
		/// </summary>
		/// <param name="fromRectangle">Source geometry rectangle</param>
		/// <param name="toRectangle">Destination geometry rectangle</param>
		/// <returns>The System.Drawing.Drawing2D.Matrix object that can be used for coordinate transformation</returns>
		public static System.Drawing.Drawing2D.Matrix TransformToRectangle(GeometryRectangle fromRectangle, GeometryRectangle toRectangle)
		{
			System.Drawing.Drawing2D.Matrix matrix = null;
			double xOffset = 0.0;
			double yOffset = 0.0;
			double xScale = 0.0;
			double yScale = 0.0;
			
			xOffset = toRectangle.X - fromRectangle.X;
			yOffset = toRectangle.Y - fromRectangle.Y;
			// A zero-width or zero-height source rectangle gives an infinite or NaN scale here,
			// because this is double division and does not throw.
			xScale = toRectangle.Width / fromRectangle.Width;
			yScale = toRectangle.Height / fromRectangle.Height;

			matrix = new System.Drawing.Drawing2D.Matrix();
			
			// All steps use MatrixOrder.Append, so a point is first moved relative to the source
			// corner, then scaled, and then moved to the destination corner. Changing the order
			// of these calls changes the result.
			matrix.Translate((float)-fromRectangle.X, (float)-fromRectangle.Y, MatrixOrder.Append);
			matrix.Scale((float)xScale, (float)yScale, MatrixOrder.Append);
			matrix.Translate((float)toRectangle.X, (float)toRectangle.Y, MatrixOrder.Append);

			return matrix;
		}
	}
}
