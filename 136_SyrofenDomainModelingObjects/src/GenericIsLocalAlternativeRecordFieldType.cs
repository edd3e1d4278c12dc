/*
 * Describes a fixed Boolean field named "IsLocal" that an alternative type exposes for each domain
 * element type that supports it. Its main real job is resolving the table that holds the field's
 * records. It does this through the stored alternative type and domain element type broker. The
 * rest of the field-type contract is answered with constant neutral values (false, null, 0, empty
 * arrays), and every setter or Set method throws. Some getters with no meaning here, such as the
 * storage unit, numeric range, system type and referenced element type, also throw.
 */
using System;
using System.Collections.Generic;

using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.Domain.ModelingObjects
{
	///<exclude/>
	[Serializable]
	internal sealed class GenericIsLocalAlternativeRecordFieldType : IDomainElementFieldType
	{
		#region Constructors

		/// <summary>
		/// Stores the two collaborators used only by AlternativeType, SupportedDomainElementTypeIDs
		/// and TableName; neither argument is checked here, so a null surfaces later when those
		/// members run.
		/// </summary>
		public GenericIsLocalAlternativeRecordFieldType( IAlternativeType alternativeType, IDomainElementTypeDataBroker domainElementTypeDataBroker )
		{
			this.alternativeType = alternativeType;
			this.domainElementTypeDataBroker = domainElementTypeDataBroker;
		}

		#endregion

		#region IDomainElementFieldType Members

		/// <summary>
		/// Reports false even though every mutator below throws, so callers cannot rely on this
		/// flag to avoid the exceptions.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		public IFieldType AddCollectionFieldType( string name, FieldDataType type )
		{
			throw new NotSupportedException();
		}

		public bool IsSharedEnumeratedMemberField
		{
			get { return false; }
		}

		public bool EnumeratedTypeMemberExists( int value )
		{
			return false;
		}

		public FieldTypeCollection CollectionFieldTypes()
		{
			return new FieldTypeCollection();
		}

		public ReferenceCardinality GetReferenceCardinality()
		{
			// A fixed answer; SetReferenceCardinality throws, so this value can never change.
			return Syrofen.Domain.ReferenceCardinality.OneToMany;
		}

		public void SetReferenceElementType( IElementType elementType )
		{
			throw new NotSupportedException();
		}

		public string NumericFormatterName
		{
			get { return null; }
			set { throw new NotSupportedException(); }
		}

		public void StorageUnit( UnitConversionManager.UnitIndex unit )
		{
			throw new NotSupportedException();
		}

		UnitConversionManager.UnitIndex IFieldType.StorageUnit()
		{
			throw new NotSupportedException();
		}

		public void SetNumericalRange( double minValue, double maxValue )
		{
			throw new NotSupportedException();
		}

		public IEnumeratedTypeMember[] GetSharedEnumeratedMembers()
		{
			return new IEnumeratedTypeMember[0];
		}

		public bool IsEnumeratedMemberField
		{
			get { return false; }
		}

		public IEnumeratedTypeMember[] GetEnumeratedTypeMembers()
		{
			return new IEnumeratedTypeMember[0];
		}

		public bool CollectionFieldTypeExists( string name )
		{
			return false;
		}

		public int OrderIndex
		{
			get { return 0; }
			set { throw new NotSupportedException(); }
		}

		public IEnumeratedTypeMember ParentEnumeratedTypeMember
		{
			get { return null; }
		}

		public void TextLength( int length )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns 0 as a neutral text length, while the public TextLength(int) setter throws.
		/// </summary>
		int IFieldType.TextLength()
		{
			return 0;
		}

		public void GetNumericalRange( out double minValue, out double maxValue )
		{
			throw new NotSupportedException();
		}

		public bool IsCollectionMemberField
		{
			get { return false; }
		}

		public IFieldType ParentCollectionFieldType
		{
			get { return null; }
		}

		public bool IsSerializedAsBinary
		{
			get { return false; }
			set { throw new NotSupportedException(); }
		}

		public void DefaultValue( object value )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The field's default value is the boxed Boolean true, matching FieldDataType returning
		/// Boolean; it cannot be changed because DefaultValue(object) throws.
		/// </summary>
		object IFieldType.DefaultValue()
		{
			return true;
		}

		public IEnumeratedTypeMember[] SetEnumeratedTypeMembers( string[] names, int[] values )
		{
			throw new NotSupportedException();
		}

		public IFieldType CollectionFieldType( string name )
		{
			throw new NotSupportedException();
		}

		IFieldType IFieldType.CollectionFieldType( int fieldTypeId )
		{
			throw new NotSupportedException();
		}

		public void Type( System.Type type )
		{
			throw new NotSupportedException();
		}

		System.Type IFieldType.Type()
		{
			throw new NotSupportedException();
		}

		public void FieldDataType( Syrofen.Support.Support.FieldDataType type )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Always Boolean; the FieldDataType(type) overload that would change it throws.
		/// </summary>
		public FieldDataType FieldDataType()
		{
			return Syrofen.Support.Support.FieldDataType.Boolean;
		}

		public IElementType GetReferenceElementType()
		{
			throw new NotSupportedException();
		}

		public void SetReferenceCardinality( ReferenceCardinality cardinality )
		{
			throw new NotSupportedException();
		}

		public string Category
		{
			get
			{
				return null;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public void SetIsReadOnly( bool value ) { throw new NotSupportedException(); }
		public IList<String> GetFilteringByProduct() { return null; }
		/// <summary>
		/// Throws InvalidOperationException rather than the NotSupportedException used by the other
		/// setters, so a caller catching only NotSupportedException will not catch this one.
		/// </summary>
		public void SetFilteringByProduct( IList<String> products ) { throw new InvalidOperationException(); }
		/// <summary>
		/// Returns Guid.Empty, and SetUniqueId throws, so this field type carries no distinct
		/// unique id.
		/// </summary>
		public Guid GetUniqueId() { return Guid.Empty; }
		public void SetUniqueId( Guid uuid ) { throw new NotSupportedException(); }

		public void GetAssociatedAction( out string factoryClassName, out string methodName,
			 out IDictionary<string, string> parameters )
		{
			// All three out parameters must be assigned before returning, so they are set to null
			// to mean "no associated action".
			factoryClassName = methodName = null;
			parameters = null;
		}

		public void SetAssociatedAction( string factoryClassName, string methodName,
			IDictionary<string, string> parameters )
		{
			throw new NotSupportedException();
		}

		#endregion

		#region IAlternativeRecordField Members

		public IAlternativeType AlternativeType
		{
			get { return alternativeType; }
		}

		/// <summary>
		/// Delegates entirely to the broker, so the set of supported types is whatever
		/// DomainElementTypeIDs returns at call time.
		/// </summary>
		public HmIDCollection SupportedDomainElementTypeIDs()
		{
			return domainElementTypeDataBroker.DomainElementTypeIDs();
		}

		/// <summary>
		/// Both storage branches first map the given type to its base parent that supports this
		/// alternative type, then use that parent's name. The Dao helper takes (element type name,
		/// alternative name), while the Sqlite helper takes (alternative name, element type name).
		/// Any other connection kind throws NotSupportedException.
		/// </summary>
		public string TableName( int domainElementTypeID )
		{
			if( domainElementTypeDataBroker.Connection is IDaoDataConnection )
				return DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
					domainElementTypeDataBroker.GetName(
						domainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( domainElementTypeID, AlternativeType.Id ) ),
					this.alternativeType.Name );

			if( domainElementTypeDataBroker.Connection is ISqliteDataConnection )
				return SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName( this.alternativeType.Name,
						domainElementTypeDataBroker.GetName( domainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
							domainElementTypeID, AlternativeType.Id ) ) );

			throw new NotSupportedException();
		}

		#endregion

		#region Private Members

		private IAlternativeType alternativeType;
		private IDomainElementTypeDataBroker domainElementTypeDataBroker;

		#endregion

		#region INameable Members

		public int Id
		{
			// int.MaxValue serves as a fixed id for this field type, since it has no stored id of
			// its own.
			get { return int.MaxValue; }
		}

		/// <summary>
		/// Friendly notes.
		/// </summary>
		public string Notes
		{
			get
			{
				return string.Empty;
			}
			set
			{
				// Setting Notes throws ApplicationException, so the getter always yields an empty
				// string.
				throw new ApplicationException();
			}
		}

		public string Name
		{
			get
			{
				// The name is fixed; INameable offers no setter here, so every instance reports
				// "IsLocal".
				return @"IsLocal";
			}
		}

		public bool IsStandardType
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region ILabeled Members

		public string Label
		{
			get
			{
				// Returns a fixed key string rather than display text, and the setter throws
				// ApplicationException.
				return @"hdm.IsLocalLabel";
			}
			set
			{
				throw new ApplicationException();
			}
		}

		#endregion
	}
}
