/*
 * Wraps one element id for display in a selection grid. Label and type label are looked up from
 * the data set on each read. Their setters do nothing, so edits made in the grid are dropped. An
 * id below 1 or a missing data set gives empty strings.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
	public class TotalizingFlowMeterSelectedElement
	{
		private int				m_intId;
		private IDomainDataSet	m_domainDataSet;
		private IField			m_fieldLabel;

		public TotalizingFlowMeterSelectedElement( int id, IDomainDataSet domainDataSet)
		{
			m_intId = id;
			m_domainDataSet = domainDataSet;
		}

		public int ElementId
		{
			get { return Id; }
		}

		public string Label
		{
			get{ return GetLabel(); }
			set{}
		}
		
		public string DomainElementTypeLabel
		{
			get { return GetDomainElementTypeLabel(); }
			set{}
		}

		private string GetLabel()
		{
			if( Id < 1)
			{
				return string.Empty;
			}
			else if( DomainDataSet == null)
			{
				return string.Empty;
			}
			else
			{
				return (string)LabelField.GetValue( Id);
			}
		}

		private string GetDomainElementTypeLabel()
		{
			if( Id < 1)
			{
				return string.Empty;
			}
			else if( DomainDataSet == null)
			{
				return string.Empty;
			}
			else
			{
				int domainId = DomainDataSet.DomainElementTypeID( Id);
				// Maps the element's type id to a standard type name, then to its localized text.
				return TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( domainId)];
			}
		}
	
		#region Properties
		
		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet;}
		}

		private int Id
		{
			get { return m_intId;}
		}

		private IField LabelField
		{
			get
			{
				if( m_fieldLabel == null)
				{
					// Looked up once and cached; later reads reuse the same field for every id.
					m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.All, 0);
				}
				return m_fieldLabel;
			}
		}
		#endregion
	}
}
