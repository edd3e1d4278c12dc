/*
 * Adds a color display format to the base domain field definition. The format is set once, by the
 * first constructor, and is only read afterwards, through the ColorDisplayFormat property.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public class DomainColorFieldDefinition : DomainFieldDefinition, IColorFieldDefinition
	{
        #region Private members

		private ColorDisplayFormat m_colorDisplayFormat = ColorDisplayFormat.KnownColor;

		#endregion

        #region Constructors

        public DomainColorFieldDefinition(ColorDisplayFormat acolorDisplayFormat, IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
            : base(aeditormodel, anattribute, aname, adefaultValue)
		{
			m_colorDisplayFormat = acolorDisplayFormat;
		}

	    /// <summary>
	    /// Leaves the display format at KnownColor, the value set by the field initializer.
	    /// </summary>
	    public DomainColorFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
            : base(aeditormodel, anattribute, aname, adefaultValue) {}

		#endregion

        #region Public methods

        public ColorDisplayFormat ColorDisplayFormat
        {
            get { return m_colorDisplayFormat; }
        }

		#endregion
	}	
}
