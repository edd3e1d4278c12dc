/*
 * Defines a color field definition that reads and writes straight through the attribute, skipping
 * any GetValueDelegate and the base class's text trimming. It carries a display format that
 * defaults to KnownColor.
 */
using System;
using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
	public class ColorDomainFieldDefinition : DomainFieldDefinition, IColorFieldDefinition
	{
		public ColorDomainFieldDefinition(IElementEditorModel aeditormodel, Syrofen.Support.Support.IField anattribute, string aname, object adefaultValue) : base(aeditormodel, anattribute, aname, adefaultValue)
		{
		}

		private ColorDisplayFormat m_colorDisplayFormat = ColorDisplayFormat.KnownColor;
		public ColorDisplayFormat ColorDisplayFormat
		{
			get
			{
				return m_colorDisplayFormat;
			}
			set
			{
				m_colorDisplayFormat = value;
			}
		}

		#region protected methods

		protected override object GetAttributeValue(int aid)
		{
			return Attribute.GetValue(aid);
		}

		/// <summary>
		/// The attribute must be an IEditField here, since the method is called on the result of
		/// the cast.
		/// </summary>
		protected override void SetAttributeValue(int aid, object avalue)
		{
			(Attribute as Syrofen.Support.Support.IEditField).SetValue(aid, avalue);
		}

		#endregion
	}
}
