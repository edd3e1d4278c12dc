using System.Diagnostics.CodeAnalysis;

namespace Bentley.Geospatial.Support
	{
	/// <summary>
	/// Information for a texture including an image and how it interacts with an associated
	/// <see cref="IAppearance"/>, including rotation, offset and specular color.
	/// </summary>
	public interface ITexture : ITextureReference
		{
		#region Instance methods

		/// <summary>
		/// Gets the texture image as a byte array.
		/// </summary>
		byte [] GetTextureImage();

		#endregion // Instance methods
		}
	}
