using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PhysicalLinkInput : DomainElementInput
	{
		private IDictionary m_dictionaryPhysical_SetInvertToDownstream;
		
		private IDictionary m_dictionaryPhysical_DownstreamInvert;
		
		private IDictionary m_dictionaryPhysical_SetInvertToUpstream;
		
		private IDictionary m_dictionaryPhysical_UpstreamInvert;
		

		public PhysicalLinkInput()
			: base( DomainElementType.PhysicalLinkElementManager ) // 240
		{
		}
		
		/// <summary>
		///  Summary : Upstream invert of the link at the link start point. This value is used only when SetInvertToUpstream is set to TRUE flag.
		///  Default value : 0
		/// </summary>
		
		public double Physical_UpstreamInvert( int aintId )
		{
			// An id with no entry and an id whose stored value is null both fall through to the
			// default, so a caller cannot tell a missing element from an unset value.
			if ( Physical_UpstreamInvertDictionary.Contains( aintId ) &&
			     Physical_UpstreamInvertDictionary[ aintId ] != null )
				{
				// The unboxing cast assumes the stored value is a double and throws
				// InvalidCastException for any other boxed type.
				return (double) Physical_UpstreamInvertDictionary[ aintId ];
				}
			return 0;
		}
		
		public void Physical_UpstreamInvertDispose()
		{
			m_dictionaryPhysical_UpstreamInvert = null;
		}		
		/// <summary>
		///  Summary : Boolean to indicate whether the upstream invert of the link will be set to the downstream invert of the link.
		///  Default value : True
		/// </summary>
		
		public bool Physical_SetInvertToDownstream( int aintId )
		{
			// The default here is true, unlike the inverts, so an element with no stored flag is
			// treated as having its upstream invert tied to the downstream invert.
			if ( Physical_SetInvertToDownstreamDictionary.Contains( aintId ) &&
			     Physical_SetInvertToDownstreamDictionary[ aintId ] != null )
				{
				return (bool) Physical_SetInvertToDownstreamDictionary[ aintId ];
				}
			return true;
		}
		
		public void Physical_SetInvertToDownstreamDispose()
		{
			m_dictionaryPhysical_SetInvertToDownstream = null;
		}		
		/// <summary>
		///  Summary : Boolean to indicate whether the downstream invert of the link will be set to the upstream invert of the link.
		///  Default value : True
		/// </summary>
		
		public bool Physical_SetInvertToUpstream( int aintId )
		{
			if ( Physical_SetInvertToUpstreamDictionary.Contains( aintId ) &&
			     Physical_SetInvertToUpstreamDictionary[ aintId ] != null )
				{
				return (bool) Physical_SetInvertToUpstreamDictionary[ aintId ];
				}
			return true;
		}
		
		public void Physical_SetInvertToUpstreamDispose()
		{
			m_dictionaryPhysical_SetInvertToUpstream = null;
		}		
		/// <summary>
		///  Summary : Downstream invert of the link at the link end point. This value is used only when SetInvertToDownstream_flag is set to TRUE flag.
		///  Default value : 0
		/// </summary>
		
		public double Physical_DownstreamInvert( int aintId )
		{
			if ( Physical_DownstreamInvertDictionary.Contains( aintId ) &&
			     Physical_DownstreamInvertDictionary[ aintId ] != null )
				{
				return (double) Physical_DownstreamInvertDictionary[ aintId ];
				}
			return 0;
		}
		
		
		public void Physical_DownstreamInvertDispose()
		{
			m_dictionaryPhysical_DownstreamInvert = null;
		}		
		#region Dispose Methods
		
		public override void Dispose()
		{
			// Each cache is released before base.Dispose runs, so no reference to the loaded
			// values stays on this instance after disposal.
			m_dictionaryPhysical_DownstreamInvert = null;
			m_dictionaryPhysical_SetInvertToDownstream = null;
			m_dictionaryPhysical_UpstreamInvert = null;
			m_dictionaryPhysical_SetInvertToUpstream = null;
			
			base.Dispose();
		}
		#endregion
		/// <summary>
		/// Only alternative type 4 is read, so every field listed by
		/// GetFieldNamesToReadForAlternativeType is loaded from that single alternative for every
		/// element type id.
		/// </summary>
		protected override HmIDCollection GetAlternativeTypeIDsToRead(Syrofen.Domain.IDomainDataSet domainDataSet, int elementTypeId)
		{
			HmIDCollection list = new HmIDCollection();
			
			list.Add( 4 );
			return list;
		}

		protected override string[] GetFieldNamesToReadForAlternativeType(Syrofen.Domain.IDomainDataSet domainDataSet, int elementTypeId, int alternativeType)
		{
			// These names must match the keys passed to GetFieldValues in the dictionary
			// properties below; a name left out of this list is not read from the alternative.
			return new string[]
			{
				"Physical_UpstreamInvert",
				"Physical_SetInvertToDownstream",
				"Physical_SetInvertToUpstream",
				"Physical_DownstreamInvert",
			};
		}

		private IDictionary Physical_UpstreamInvertDictionary
		{
			get
			{
				// Nulling a field's dictionary, either through its Dispose method or through
				// Dispose, only releases the cache; the next read calls GetFieldValues again, so a
				// released field still answers later reads.
				if (m_dictionaryPhysical_UpstreamInvert == null)
				{ m_dictionaryPhysical_UpstreamInvert = GetFieldValues("Physical_UpstreamInvert"); }

				return m_dictionaryPhysical_UpstreamInvert;
			}
		}
		
		
		private IDictionary Physical_SetInvertToDownstreamDictionary
		{
			get
			{
				if (m_dictionaryPhysical_SetInvertToDownstream == null)
				{ m_dictionaryPhysical_SetInvertToDownstream = GetFieldValues("Physical_SetInvertToDownstream"); }

				return m_dictionaryPhysical_SetInvertToDownstream;
			}
		}
		
		
		private IDictionary Physical_DownstreamInvertDictionary
		{
			get
			{
				if (m_dictionaryPhysical_DownstreamInvert == null)
				{ m_dictionaryPhysical_DownstreamInvert = GetFieldValues("Physical_DownstreamInvert"); }

				return m_dictionaryPhysical_DownstreamInvert;
			}
		}
		
		
		private IDictionary Physical_SetInvertToUpstreamDictionary
		{
			get
			{
				if (m_dictionaryPhysical_SetInvertToUpstream == null)
				{ m_dictionaryPhysical_SetInvertToUpstream = GetFieldValues("Physical_SetInvertToUpstream"); }

				return m_dictionaryPhysical_SetInvertToUpstream;
			}
		}
		
		

	}
}
