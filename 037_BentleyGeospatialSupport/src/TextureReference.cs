using System;
using System.Drawing;
using Bentley.Collections;
using Bentley.Geometry;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// This class defines the parameters of a texture that is to be
    /// applied to geometric data.
    /// </summary>
    [Serializable]
    public class TextureReference : ITextureReference
    {
        #region Private Instance Data

        private string m_textureImageId;
        /// <summary>
        /// The default influence is the enum's zero value until set.
        /// </summary>
        private TextureInfluence m_textureInfluence;

        private Double? m_angle = null;
        private Nullable<Color> m_borderColor = null;
        private Nullable<PointF> m_center = null;
        private Nullable<PointF> m_offset = null;
        private Nullable<PointF> m_scaling = null;
        private Nullable<PointF> m_shear = null;
        private DMatrix3d m_transformationMatrix;
        /// <summary>
        /// Intensity defaults to full strength, 255; it matters only with modulate influence.
        /// </summary>
        private byte m_intensity = 0xff;
        private OptimizedDictionary<object> m_extendedData;

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets or sets the ID of the embedded or referenced texture image.
        /// </summary>
        public string TextureImageId
        {
            // The ID is not validated; null or empty are stored as given.
            get { return m_textureImageId; }
            set { m_textureImageId = value; }
        }

        /// <summary>
        /// Gets or sets the influence field that specifies the influence of a texture in a texture reference.
        /// </summary>
        public TextureInfluence Influence
        {
            get { return m_textureInfluence; }
            set { m_textureInfluence = value; }
        }

        /// <summary>
        /// Gets or sets the angle by which the texture is rotated around the center of the texture space.
        /// </summary>
        /// <remarks>
        /// The angle value is taken in radians.
        /// </remarks>
        public Nullable<Double> Angle
        {
            get { return m_angle; }
            set { m_angle = value; }
        }

        /// <summary>
        /// Gets or sets a color value that when set is used to draw the texture border.
        /// </summary>
        public Nullable<Color> BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the point around which Angle, Scaling, and Shear values manifest.
        /// </summary>
        public Nullable<PointF> Center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        /// <summary>
        /// Gets or sets the offset by which the texture is moved around the plane occupied by the target geometry.
        /// </summary>
        /// <remarks>
        /// The expected values are in the [0.0 .. 1.0] range, with values <c>(0.0, 0.0)</c> and <c>(1.0, 1.0)</c>
        /// representing the bottom left and upper right corners of the texture image, respectively.
        /// </remarks>
        public Nullable<PointF> Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        /// <summary>
        /// Gets or sets the scaling applied to the planes on which the texture lies.
        /// </summary>
        /// <remarks>
        /// All values within the range of [Y..+<see cref="Single.MaxValue"/>] are allowed.
        /// </remarks>
        public Nullable<PointF> Scaling
        {
            get { return m_scaling; }
            set { m_scaling = value; }
        }

        /// <summary>
        /// Gets or sets the shear angle to be applied to the plane where the texture lies.
        /// </summary>
        /// <remarks>
        /// The angle value is taken in radians.
        /// </remarks>
        public Nullable<PointF> Shear
        {
            get { return m_shear; }
            set { m_shear = value; }
        }

        /// <summary>
        /// Gets or sets  the transformation matrix used to define the UV (texture) space.
        /// </summary>
        public DMatrix3d TransformationMatrix
        {
            // A struct, so the getter returns a copy; changing that copy does not change this
            // reference.
            get { return m_transformationMatrix; }
            set { m_transformationMatrix = value; }
        }

        /// <summary>
        /// Gets or sets the texture intensity; valid with ModulateInfluence only.
        /// </summary>
        public byte Intensity
        {
            get { return m_intensity; }
            set { m_intensity = value; }
        }

        #endregion

        #region IExtendable Members
        
        /// <inheritdoc/>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
            
        }

        /// <inheritdoc/>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get
            {
                // Passed by ref so the dictionary is created on first write and kept in this
                // field.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
            }
        }

        #endregion
    }
}
