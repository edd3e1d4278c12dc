namespace Bentley.Geospatial.Support
	{
	/// <summary>
	/// <para>Describes the way in which a texture influences an appearance.</para>
	/// Defines in which way the texture shall "influence" the appearance.
	/// </summary>
	public enum TextureInfluence : int
		{
		/// <summary>
		/// Texture influences diffuse color.
		/// </summary>
		DiffuseColor = 0
		}
	}
