using System.Drawing;
using Bentley.Collections;

namespace Bentley.Geospatial.Support
	{
	/// <summary>
	/// Appearance information.
	/// </summary>
	public interface IAppearance : IExtendable
		{
		#region Properties

		/// <summary>
		/// Gets the alpha level of this appearance.
		/// </summary>
		byte? Alpha { get; }

		/// <summary>
		/// Gets the shininess of this appearance.
		/// </summary>
		byte?  Shininess { get; }
        
        /// <summary>
		/// Gets the ambient color of this appearance.
		/// </summary>
		Color? AmbientColor { get; }

		/// <summary>
		/// Gets the diffuse color of this appearance.
		/// </summary>
		Color? DiffuseColor { get; }

		/// <summary>
		/// Gets the emissive color of this appearance.
		/// </summary>
		Color? EmissiveColor { get; }
		
		/// <summary>
		/// Gets the specular color of this appearance.
		/// </summary>
		Color? SpecularColor { get; }
		
		#endregion // Properties
		}
	}
