/*
 * Represents one logical control as a row identified by its element ID. Label has no storage of
 * its own: it reads and writes through the shared description field, keyed by that ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class LogicalControlSetElement
	{
		private	int					m_intElementId;
		private	IField				m_fieldExpandedDescription;


		public LogicalControlSetElement(int aintElementId, IField afieldExpandedDescription)
		{
			m_intElementId				= aintElementId;
			m_fieldExpandedDescription	= afieldExpandedDescription;
		}

		public int ElementId
		{
			get
			{
				return m_intElementId;
			}
		}

		public string Label
		{
			get
			{
				return (string)LabelField.GetValue(ElementId);
			}
			// The cast requires the shared field to be an IEditField; a read-only field makes this
			// setter throw InvalidCastException.
			set
			{
				((IEditField)LabelField).SetValue(ElementId, value);
			}
		}

		private IField LabelField
		{
			get
			{
				return m_fieldExpandedDescription;
			}
		}		
	}
}
