/*
 * Holds optional material settings for a surface: alpha and shininess as bytes and four colors,
 * each nullable so that null marks a value that was never set. Extended data lives in one
 * OptimizedDictionary field, read through ExtendedData and written through
 * ExtendedDataValueSetter. The setter path passes the field by reference, so the helper it calls
 * may store a new dictionary into it, while the read path only sees the field's current value.
 */
using System;
using System.Drawing;
using Bentley.Collections;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// Provides the default implementation of the <see cref="IAppearance"/> interface.
    /// </summary>
    [Serializable]
    public sealed class Appearance : IAppearance
    {
        #region Private Instance Fields

        /// <summary>
        /// Null means unset, so a zero alpha or shininess is a real value, distinct from absent.
        /// </summary>
        Nullable<byte> m_alpha = null;
        Nullable<byte> m_shininess = null;

        Nullable<Color> m_ambientColor = null;
        Nullable<Color> m_diffuseColor = null;
        Nullable<Color> m_emissiveColor = null;
        Nullable<Color> m_specularColor = null;

        /// <summary>
        /// Left null until ExtendedDataValueSetter's helper assigns it through the ref.
        /// </summary>
        OptimizedDictionary<object> m_extendedData;

        #endregion

        #region IAppearance Members

        /// <inheritdoc/>
        public Nullable<byte> Alpha
        {
            get { return m_alpha; }
            set { m_alpha = value; }
        }

        /// <inheritdoc/>
        public Nullable<byte> Shininess
        {
            get { return m_shininess; }
            set { m_shininess = value; }
        }

        /// <inheritdoc/>
        public Nullable<Color> AmbientColor
        {
            get { return m_ambientColor; }
            set { m_ambientColor = value; }
        }

        /// <inheritdoc/>
        public Nullable<Color> DiffuseColor
        {
            get { return m_diffuseColor; }
            set { m_diffuseColor = value; }
        }

        /// <inheritdoc/>
        public Nullable<Color> EmissiveColor
        {
            get { return m_emissiveColor; }
            set { m_emissiveColor = value; }
        }

        /// <inheritdoc/>
        public Nullable<Color> SpecularColor
        {
            get { return m_specularColor; }
            set { m_specularColor = value; }
        }


        #endregion

        #region IExtendable Members
        
        /// <inheritdoc/>
        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            // May pass null here if nothing has been written yet.
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }

        /// <inheritdoc/>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            get
            {
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
            }
        }

        #endregion
    }
}
