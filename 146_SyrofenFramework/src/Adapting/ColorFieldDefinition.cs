/*
 * Holds a field definition for a color value together with the display format it was built with.
 * The format is KnownColor when the constructor without one is used, and there is no setter, so it
 * cannot change after construction.
 */
#region Using directives

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

#endregion
namespace Syrofen.Framework.Adapting
    {
    /// <summary>
    /// Summary description for ColorFieldDefinition.
    /// </summary>
    public class ColorFieldDefinition : FieldDefinition, IColorFieldDefinition
        {
        #region Constructors

        /// <summary>
        /// Assigns the format after the base constructor has run, replacing the KnownColor
        /// initializer.
        /// </summary>
        public ColorFieldDefinition(ColorDisplayFormat acolorDisplayFormat, IElementEditorModel adeemb, IField aiam, string asName)
            : base(adeemb, aiam, asName)
            {
            m_colorDisplayFormat = acolorDisplayFormat;
            } //end ColorFieldDefinition

        public ColorFieldDefinition(IElementEditorModel adeemb, IField aiam, string asName)
            : base(adeemb, aiam, asName) { }

        #endregion Constructors

        #region Data Members
        ColorDisplayFormat m_colorDisplayFormat = ColorDisplayFormat.KnownColor;

        #endregion Data Members

        #region Public IFieldDefinition members

        public ColorDisplayFormat ColorDisplayFormat
            {
            get { return m_colorDisplayFormat; }
            } // end ColorDisplayFormat

        #endregion Public IFieldDefinition members
        } // end class ColorFieldDefinition
    } // end namespace Syrofen.Framework.Adapting
