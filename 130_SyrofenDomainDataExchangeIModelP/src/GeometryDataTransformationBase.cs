using Syrofen.Support.Support;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Domain;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Base class for data transformations which handle converting OpenFlows geometries to IModel geometries.
	///</summary>
	public abstract partial class GeometryDataTransformationBase : DataTransformationBase
	{
		///<summary>
		///<see cref="IModelPlugIn.GeometryDataTransformationBase"/>
		///</summary>
		///<param name="field">The OpenFlows field</param>
		///<param name="fieldAttributes">XML node attributes</param>
		///<param name="dataExchange"><see cref="Syrofen.Domain.DataExchange.DataExchangeBase"/></param>
		public GeometryDataTransformationBase(IField field, IDictionary fieldAttributes, DataExchangeBase dataExchange) : base(field, fieldAttributes, dataExchange)
		{
			// Conversion factors and level are set before any transform runs, since every
			// ConvertTo method divides or multiplies by them.
			InitializeConversionFactor();
			InitializeLevel();
		}

		double m_drawingConversionFactor;
		double m_storageConversionFactor;
		double m_masterConversionFactor;

		#region Properties

		/// <summary>
		/// uint.MaxValue is the value before InitializeLevel runs.
		/// </summary>
		uint m_levelID = uint.MaxValue;
		///<summary>
		///Dgn level id to which geometries will be assigned when written to IModel format.
		///</summary>
		protected uint LevelId
		{
			get { return m_levelID; }
		}

		#endregion

		#region Utilities

		///<summary>
		///Converts OpenFlows storage unit data to IModel uors.
		///</summary>
		///<param name="point">OpenFlows storage units point</param>
		///<returns>IModel uors point</returns>
		protected GeometryPoint ConvertToUors(GeometryPoint point)
		{
			// Only X and Y are scaled; elevation is converted separately through the double
			// overload.
			return new GeometryPoint(point.X * m_drawingConversionFactor, point.Y * m_drawingConversionFactor);
		}

		///<summary>
		///Converts a value using conversion factor from OpenFlows storage units to IModel uors.
		///</summary>
		///<param name="val">A double using using OpenFlows storage units for conversion.</param>
		///<returns>IModel uors</returns>
		protected double ConvertToUors(double val)
		{
			// Example: with a factor of 1000, a storage value of 2.5 becomes 2500 uors.
			return m_drawingConversionFactor * val;
		}

		///<summary>
		///Converts a value back to OpenFlows storage units using the stored storage units conversion factor.
		///</summary>
		///<param name="val">IModel uors value to convert</param>
		///<returns>OpenFlows storage units value</returns>
		protected double ConvertToStorageUnit(double val)
		{
			// This divides by the storage factor, so it reverses a conversion made with that same
			// factor. A zero factor gives infinity or NaN, not an exception.
			return val / m_storageConversionFactor;
		}

		///<summary>
		///Converts a value using the stored master units conversion factor.
		///</summary>
		///<param name="val">IModel uors value to convert</param>
		///<returns>Master units value</returns>
		protected double ConvertToMasterUnit(double val)
		{
			// Same as above, but using the master units factor.
			return val / m_masterConversionFactor;
		}

		///<summary>
		///Gets the Background color of the currently loaded .dgn file
		///</summary>
		///<param name="rgb">Return value for the Background color</param>
		///<param name="colorIndex">Drawing BackgroundColor id</param>
		///<returns>true if successfull</returns>
		protected unsafe bool GetBackgroundRGB(rgbColorDef* rgb, int colorIndex)
		{
			bool ok = false;
			colordescr* cd = Module1.mdlColorPal_getColorDescr(0, colorIndex);
			if (cd != null)
			{
				// The RGB result is trusted only when the call returns zero; otherwise the method
				// returns false.
				if (Module1.mdlColorDescr_getRgb(rgb, cd) == 0)
				{
					ok = true;
				}
			}
			return ok;
		}

		///<summary>
		///Determines if a color + background combination can be represented with XOR draw mode.
		///</summary>
		///<param name="color">The color to test.</param>
		///<param name="backgroundColor">Background color.</param>
		///<returns>true if XOR draw mode should be used.</returns>
		protected unsafe bool ShouldBeXORColor(rgbColorDef* color, rgbColorDef* backgroundColor)
		{
			// XOR applies only when the background is pure black or pure white and the colour
			// itself is pure black or pure white. Every other combination returns false.
			if (
				((*backgroundColor).rgbBlue == 0 && (*backgroundColor).rgbGreen == 0 && (*backgroundColor).rgbRed == 0)
				|| ((*backgroundColor).rgbBlue == 255 && (*backgroundColor).rgbGreen == 255 && (*backgroundColor).rgbRed == 255)
				)
			{
				if (
					((*color).rgbBlue == 0 && (*color).rgbGreen == 0 && (*color).rgbRed == 0)
					|| ((*color).rgbBlue == 255 && (*color).rgbGreen == 255 && (*color).rgbRed == 255)
					)
				{
					return true;
				}
			}

			return false;
		}

		#endregion
	}
}
