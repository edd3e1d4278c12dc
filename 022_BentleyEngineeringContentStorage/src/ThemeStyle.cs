namespace Bentley.EngineeringContent.Storage.Oracle.Support
{
	using System;
	using System.Xml;

	/// <summary>
	/// Styling information associated with a Theme
	/// </summary>
	[Serializable()]
	public sealed class ThemeStyle
	{
		private bool m_colorIsArray;
		private string m_colorColumnName;
		private string m_colorFKName;
		private string m_textureColumnName;
		private string m_textureFKName;
		private string m_textureCoordinatesColumnName;
		private string m_textureCoordinatesFKName;

		private ThemeRGBColor m_rgbColor;
		private ThemeElevationColor m_elevationColor;
		private ThemeIntensityColor m_intensityColor;
		private ThemeCategoryColor m_categoryColor;

		private string m_generateNormals;

		/// <summary>
		/// RGB color, if defined
		/// </summary>
		public ThemeRGBColor RGBColor
		{
			get { return m_rgbColor; }
		}
		/// <summary>
		/// Elevation coloring, if defined
		/// </summary>
		public ThemeElevationColor ElevationColor
		{
			get { return m_elevationColor; }
		}
		/// <summary>
		/// Intensity coloring, if defined
		/// </summary>
		public ThemeIntensityColor IntensityColor
		{
			get { return m_intensityColor; }
		}
		/// <summary>
		/// Attribute coloring, if defined
		/// </summary>
		public ThemeCategoryColor CategoryColor
		{
			get { return m_categoryColor; }
		}
		/// <summary>
		/// Indicates if the color of each primitive is individually supplied (ColorIsArray) or if the same color is applied to all primitives (!ColorIsArray)
		/// </summary>
		public bool ColorIsArray
		{
			get { return m_colorIsArray; }
		}
		/// <summary>
		/// Name of the column containing color information
		/// </summary>
		public string ColorColumnName
		{
			get { return m_colorColumnName; }
		}
		/// <summary>
		/// Name of the column containing texture information
		/// </summary>
		public string TextureColumnName
		{
			get { return m_textureColumnName; }
		}
		/// <summary>
		/// Name of the column containing texture coordinate information
		/// </summary>
		public string TextureCoordinatesColumnName
		{
			get { return m_textureCoordinatesColumnName; }
		}
		/// <summary>
		/// Indicates how normals should be generated
		/// </summary>
		public string GenerateNormals
		{
			get { return m_generateNormals; }
		}

		/// <summary>
		/// Create an instance of ThemeStyle given an XMLElement fragment from the USER_SDO_THEMES DEFINITION XML column
		/// </summary>
		/// <param name="element">an XMLElement</param>
		/// <param name="nsmgr">a namespace mrg for the document element</param>
		internal ThemeStyle(XmlElement element, XmlNamespaceManager nsmgr)
		{
			XmlNode rgbColorNode = element.SelectSingleNode("sdovis3d:rgbColor", nsmgr);					//<rgbColor/>
			XmlElement rgbColorElement = rgbColorNode as XmlElement;
			if (null !=  rgbColorElement)
				m_rgbColor = new ThemeRGBColor(rgbColorElement);

			XmlNode elevationColorNode = element.SelectSingleNode("sdovis3d:elevationColor", nsmgr);		//<elevationColor/>
			XmlElement elevationColorElement = elevationColorNode as XmlElement;
			if( null != elevationColorElement)
				m_elevationColor = new ThemeElevationColor(elevationColorElement);

			XmlNode intensityColorNode = element.SelectSingleNode("sdovis3d:intensityColor", nsmgr);		//<intensityColor/>
			XmlElement intensityColorElement = intensityColorNode as XmlElement;
			if (null != intensityColorElement)
				m_intensityColor = new ThemeIntensityColor(intensityColorElement);

			XmlNode categoryColorNode = element.SelectSingleNode("sdovis3d:categoryColor", nsmgr);			//<categoryColor/>
			XmlElement categoryColorElement = categoryColorNode as XmlElement;			
			if (null != categoryColorElement)
				m_categoryColor = new ThemeCategoryColor(categoryColorElement);

			// When the color element is missing, ColorColumnName stays null and ThemeCache
			// registers no colour column.
			XmlNode colorNode = element.SelectSingleNode("sdovis3d:color", nsmgr);		//<color>
			XmlElement colorElement = colorNode as XmlElement;
			if (null != colorElement)
			{
				XmlNode colorValueColumnNode = colorElement.SelectSingleNode("sdovis3d:valueColumn", nsmgr);		// <valueColumn>COLOR_ARRAY</valueColumn>
				XmlElement colorValueColumnElement = colorValueColumnNode as XmlElement;
				if(null != colorValueColumnElement)
					m_colorColumnName = colorValueColumnElement.InnerText;

				XmlNode colorFKColumnNode = colorElement.SelectSingleNode("sdovis3d:foreignKey", nsmgr);		//<foreignKey/>
				XmlElement colorFKColumnElement = colorFKColumnNode as XmlElement;
				if (null != colorFKColumnElement)
					m_colorFKName = colorFKColumnElement.InnerText;
			}

			XmlNode textureNode = element.SelectSingleNode("sdovis3d:texture", nsmgr);		//<texture>
			XmlElement textureElement = textureNode as XmlElement;
			if (null != textureElement)
			{
				// This anti-pattern is required by the XML syntax
				XmlNode textureBLOBNode = textureElement.SelectSingleNode("sdovis3d:textureBLOB", nsmgr);		// <textureBLOB>
				XmlElement textureBLOBElement = textureBLOBNode as XmlElement;
				if (null != textureBLOBElement)
				{
					XmlNode textureValueColumnNode = textureBLOBElement.SelectSingleNode("sdovis3d:valueColumn", nsmgr);
					XmlElement textureValueColumnElement = textureValueColumnNode as XmlElement;
					if (null != textureValueColumnElement)
						m_textureColumnName = textureValueColumnElement.InnerText;

					XmlNode textureFKColumnNode = textureBLOBElement.SelectSingleNode("sdovis3d:foreignKey", nsmgr);

					XmlElement textureFKColumnElement = textureFKColumnNode as XmlElement;
					if(null != textureFKColumnElement)
						m_textureFKName = textureFKColumnElement.InnerText;
				}

				// Texture coordinates are read on their own, whether or not a textureBLOB is
				// present.
				XmlNode textureCoordinatesNode = textureElement.SelectSingleNode("sdovis3d:textureCoordinates", nsmgr);		// <texturecoordinates>
				XmlElement textureCoordinatesElement = textureCoordinatesNode as XmlElement;
				if (null != textureCoordinatesElement)
				{
					XmlNode textureCoordinatesValueColumnNode =  textureCoordinatesElement.SelectSingleNode("sdovis3d:valueColumn", nsmgr);
					XmlElement textureCoordinatesValueColumnElement = textureCoordinatesValueColumnNode as XmlElement;
					if (null != textureCoordinatesValueColumnElement)
						m_textureCoordinatesColumnName = textureCoordinatesValueColumnElement.InnerText;

					XmlNode textureCoordinatesFKColumnNode = textureCoordinatesElement.SelectSingleNode("sdovis3d:foreignKey", nsmgr);
					XmlElement textureCoordinatesFKColumnElement = textureCoordinatesFKColumnNode as XmlElement;
					if (null != textureCoordinatesFKColumnElement)
						this.m_textureCoordinatesFKName = textureCoordinatesFKColumnElement.InnerText;
				}
			}

			// GenerateNormals is kept as raw text and is not checked.
			XmlNode normalsNode = element.SelectSingleNode("sdovis3d:normals", nsmgr);		//<normals>
			XmlElement normalsElement = normalsNode as XmlElement;
			if (null != normalsElement)
			{
				XmlNode generateNormalsNode = normalsElement.SelectSingleNode("sdovis3d:generateNormals", nsmgr);		// <generateNormals>
				XmlElement generateNormalsElement = generateNormalsNode as XmlElement;
				if (null != generateNormalsElement)
					m_generateNormals = generateNormalsElement.InnerText;
			}
		}
	}
}
