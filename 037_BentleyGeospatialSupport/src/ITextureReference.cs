using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.Exceptions;
using DM = Bentley.Geometry.DMatrix3d;

namespace Bentley.Geospatial.Support
	{
	/// <summary>
	/// Interface describing a texture that references a texture image and any texture
	/// application parameter, for example transformation matrix in some application and
	/// similar functionality.
	/// </summary>
	public interface ITextureReference : IExtendable
		{
		#region Properties

		/// <summary>
		/// Gets the texture image identifier.
		/// </summary>
		/// <c>null</c> in the case of textures with a procedural TextureImageId (the TextureName
		/// field is interpreted as the textures seed then.)
		String TextureImageId
			{
			// Null marks a procedural texture. Code reading this must handle null before using it
			// as an image id.
			get;
			}

		/// <summary>
		/// The way in which the texture shall "influence" the appearance.
		/// </summary>
		TextureInfluence Influence
			{
			// DiffuseColor, value 0, is the only member, which is also the enum's default.
			get;
			}

		/// <summary>
		/// Gets a texture rotation angle.
		/// </summary>
		double? Angle
			{
			get;
			}

		/// <summary>
		/// Gets the outside border color.
		/// </summary>
		Color? BorderColor
			{
			get;
			}

		/// <summary>
		/// Gets the texture center.
		/// </summary>
		/// Rotation center of the texture. Defaults to (0.5, 0.5) in software - center
		/// of texture - if not provided. The interpretation of this element may vary from
		/// software to software.
		PointF? Center
			{
			get;
			}

		/// <summary>
		/// Gets the texture offset.
		/// </summary>
		/// Moves the textureImage image away from the origin by done fixed amount
		/// in X and Y. Defaults to (0, 0).
		PointF? Offset
			{
			get;
			}

		/// <summary>
		/// Gets a texture scale.
		/// </summary>
		/// Scales the texture image as frequently as specified. If for example in X direction
		/// (U Mapping Axis) an x-value of 2 is given, the texture image repeats 2 times in
		/// location along the axis defined by U. It will look as if the mapped image has been
		/// mapped 2 times next to each other, but the image will be mapped within this iteration
		/// half as big as before. Defaults to (1.0, 1.0).
		PointF? Scaling
			{
			get;
			}

		/// <summary>
		/// Gets a texture shear, in X and Y direction.
		/// </summary>
		/// Details left for implementation, in case there should only be a shear in one dimension.
		PointF? Shear
			{
			get;
			}

		/// <summary>
		/// Matrix describing a texture transformation if applicable.
		/// </summary>
		DM TransformationMatrix
			{
			get;
			}

		/// <summary>
		/// Gets the transparency level of a texture
		/// </summary>
		/// Significance influenced by TextureInfluence. Requires that the alpha
		/// channel be present in a texture. Used for "floating" textures. In the case of procedural
		/// textures (TextureImageId == null) instead of the transparency index this value may contain a value for a
		/// control point specifying the position of a component element.
		Byte Intensity
			{
			// This is not nullable, unlike the other optional values, so zero cannot be told apart
			// from an absent value.
			get;
			}

		#endregion // Properties
		}
	}
