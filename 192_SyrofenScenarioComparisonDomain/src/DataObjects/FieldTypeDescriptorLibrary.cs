/*
 * Converts field-type paths and collection index lists to and from versioned byte arrays, and maps
 * between a field type and its path of named steps. GetFieldTypeDescriptor climbs from a field
 * through enumerated members and collections to build a root-first path, and
 * GetModelingElementFieldType walks such a path forward from a modeling element type to find the
 * field again. Both byte formats wrap their payload in the version integer at start and end.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System;

namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
	public static class FieldTypeDescriptorLibrary
	{
		#region Private Variables

		/// <summary>
		/// Written as header and footer of every buffer; readers only check that the two copies
		/// match, not that they equal this value.
		/// </summary>
		private static int StreamVersion = 1;

		#endregion

		#region Public Methods

		/// <summary>
		/// Layout: Int32 version, Int32 count, then per step the name as a BinaryWriter
		/// length-prefixed string and the type as Int32, then Int32 version again; an empty list
		/// gives 12 bytes.
		/// </summary>
		public static byte[] Serialize( IList<FieldTypeDescriptor> fieldDescriptor )
		{
			using ( MemoryStream ms = new MemoryStream() )
			{
				using ( BinaryWriter writer = new BinaryWriter( ms ) )
				{
					writer.Write( StreamVersion );
					writer.Write( fieldDescriptor.Count );
					foreach ( FieldTypeDescriptor descriptor in fieldDescriptor )
					{
						writer.Write( descriptor.Name );
						writer.Write( (int)descriptor.DescriptorType );
					}

					writer.Write( StreamVersion );
				}

				return ms.ToArray();
			}
		}

		public static IList<FieldTypeDescriptor> Deserialize( byte[] buffer )
		{
			// Null or zero-length input means an empty path rather than an error.
			if ( ( buffer == null ) || ( buffer.Length == 0 ) )
				return new List<FieldTypeDescriptor>();
			// 12 bytes is the smallest valid buffer: header, count and footer with no steps.
			// Longer but truncated buffers fail inside BinaryReader with EndOfStreamException.
			if ( buffer.Length < 12 )
				throw new System.FormatException();

			IList<FieldTypeDescriptor> fieldDescriptorList;
			using ( MemoryStream stream = new MemoryStream( buffer ) )
			{
				using ( BinaryReader reader = new BinaryReader( stream ) )
				{
					int headerStreamVersion = reader.ReadInt32();
					int fieldDescriptorCount = reader.ReadInt32();
					fieldDescriptorList = new List<FieldTypeDescriptor>( fieldDescriptorCount );
					for ( int i = 0; i < fieldDescriptorCount; ++i )
					{
						string name = reader.ReadString();
						// Any integer is accepted here; values outside the enum reach the default
						// branches of GetModelingElementFieldType, which throw ArgumentException.
						FieldTypeDescriptorType descriptorType = (FieldTypeDescriptorType)reader.ReadInt32();

						fieldDescriptorList.Add( new FieldTypeDescriptor( name, descriptorType ) );
					}

					int footerStreamVersion = reader.ReadInt32();
					// A count that disagrees with the payload makes the footer come from the wrong
					// position, which this check catches.
					if ( footerStreamVersion != headerStreamVersion )
					{
						throw new FormatException();
					}
				}
			}

			return fieldDescriptorList;
		}

		/// <summary>
		/// Same framing as Serialize with Int32 items: indices [3, 7] give 4 + 4 + 2 × 4 + 4 = 20
		/// bytes.
		/// </summary>
		public static byte[] SerializeCollectionIndices( IList<int> collectionIndices )
		{
			using ( MemoryStream ms = new MemoryStream() )
			{
				using ( BinaryWriter writer = new BinaryWriter( ms ) )
				{
					writer.Write( StreamVersion );
					writer.Write( collectionIndices.Count );
					for ( int i = 0; i < collectionIndices.Count; ++i )
					{
						writer.Write( collectionIndices[ i ] );
					}

					writer.Write( StreamVersion );
				}

				return ms.ToArray();
			}
		}

		public static IList<int> DeserializeCollectionIndices( byte[] buffer )
		{
			if ( ( buffer == null ) || ( buffer.Length == 0 ) )
				return new List<int>();
			if ( buffer.Length < 12 )
				throw new System.FormatException();

			IList<int> IndicesList;
			using ( MemoryStream stream = new MemoryStream( buffer ) )
			{
				using ( BinaryReader reader = new BinaryReader( stream ) )
				{
					int headerStreamVersion = reader.ReadInt32();
					int indexCount = reader.ReadInt32();
					IndicesList = new List<int>( indexCount );
					for ( int i = 0; i < indexCount; ++i )
					{
						IndicesList.Add( reader.ReadInt32() );
					}

					int footerStreamVersion = reader.ReadInt32();
					if ( footerStreamVersion != headerStreamVersion )
					{
						throw new FormatException();
					}
				}
			}

			return IndicesList;
		}

		/// <summary>
		/// Two cursors track the walk: sourcetype holds the current collection field and fieldType
		/// the current plain field, with enumMember set after a member step. Each step clears the
		/// cursors it does not set, so the result is non-null only when the last step is a field or
		/// system record field that resolved; an empty path returns null.
		/// </summary>
		public static IFieldType GetModelingElementFieldType( IList<FieldTypeDescriptor> fieldDescriptor, 
			IModelingElementType modelingElementType, IModelingElementType standardModelingElementType )
		{
			if ( fieldDescriptor.Count == 0 ) return null;

			IFieldType fieldType = null;
			IFieldType sourcetype = null;

			switch ( fieldDescriptor[ 0 ].DescriptorType )
			{
				case FieldTypeDescriptorType.CollectionFieldType:
					if ( modelingElementType is IAlternativeType )
					{
						IAlternativeType alternativeType = (IAlternativeType)modelingElementType;
						if ( alternativeType.FieldTypeExists(fieldDescriptor[ 0 ].Name))
						{
							sourcetype = alternativeType.FieldType( fieldDescriptor[ 0 ].Name );
						}
						else if( alternativeType.SystemRecordFieldTypeExists( fieldDescriptor[0].Name))
						{
							sourcetype = alternativeType.SystemRecordFieldType( fieldDescriptor[ 0 ].Name );
						}
					}
					else
					{
						sourcetype = modelingElementType.FieldType( fieldDescriptor[ 0 ].Name );
					}

					break;
				case FieldTypeDescriptorType.FieldType:
					if ( modelingElementType.FieldTypeExists( fieldDescriptor[ 0 ].Name ) )
					{
						if ( modelingElementType is IAlternativeType )
						{
							fieldType = ( (IAlternativeType)modelingElementType ).FieldType( fieldDescriptor[ 0 ].Name );
						}
						else
						{
							fieldType = modelingElementType.FieldType( fieldDescriptor[ 0 ].Name );
						}
					}
					else if ( standardModelingElementType.FieldTypeExists( fieldDescriptor[ 0 ].Name ) )
					{
						fieldType = standardModelingElementType.FieldType( fieldDescriptor[ 0 ].Name );
					}
					else
					{
						return null;
					}

					break;
				case FieldTypeDescriptorType.SystemRecordFieldType:
					// A leading system record step requires modelingElementType to be an
					// IAlternativeType, or the cast throws InvalidCastException.
					fieldType = ( (IAlternativeType)modelingElementType ).SystemRecordFieldType( fieldDescriptor[ 0 ].Name );
					break;
				default:
					throw new ArgumentException();
			}

			IEnumeratedTypeMember enumMember = null;
			for ( int index = 1; index < fieldDescriptor.Count; ++index )
			{
				FieldTypeDescriptor descriptor = fieldDescriptor[ index ];
				switch ( descriptor.DescriptorType )
				{
					case FieldTypeDescriptorType.EnumTypeMember:
						enumMember = null;
						// The enumerated member is looked up on fieldType, or on sourcetype when
						// the step follows a collection step.
						foreach ( IEnumeratedTypeMember member in ( fieldType ?? sourcetype ).GetEnumeratedTypeMembers() )
						{
							if ( member.Name == descriptor.Name )
							{
								enumMember = member;
								break;
							}
						}

						if ( enumMember == null )
							return null;

						// After a member only its fields can follow, so both type cursors are
						// cleared.
						sourcetype = null;
						fieldType = null;
						break;
					case FieldTypeDescriptorType.CollectionFieldType:
						// Taken from the member just matched, else as a nested collection of the
						// current one; directly after a plain field step the path is rejected.
						if ( enumMember != null )
						{
							sourcetype = enumMember.GetFieldTypeNamed( descriptor.Name );
						}
						else if ( sourcetype != null )
						{
							sourcetype = sourcetype.CollectionFieldType( descriptor.Name );
						}
						else
						{
							return null;
						}

						enumMember = null;
						fieldType = null;
						break;
					case FieldTypeDescriptorType.FieldType:
						// A field step needs a preceding member or collection; a field directly
						// after another field returns null.
						if ( enumMember != null )
						{
							fieldType = enumMember.GetFieldTypeNamed( descriptor.Name );
						}
						else if(sourcetype != null && sourcetype.CollectionFieldTypeExists(descriptor.Name))
						{
							fieldType = sourcetype.CollectionFieldType( descriptor.Name );
						}
						else
						{
							return null;
						}

						enumMember = null;
						sourcetype = null;
						break;
					case FieldTypeDescriptorType.SystemRecordFieldType:
						if ( enumMember != null )
						{
							fieldType = enumMember.GetFieldTypeNamed( descriptor.Name );
						}
						else if ( sourcetype != null && sourcetype.CollectionFieldTypeExists( descriptor.Name ) )
						{
							fieldType = sourcetype.CollectionFieldType( descriptor.Name );
						}
						else
						{
							return null;
						}

						enumMember = null;
						sourcetype = null;
						break;
					default:
						throw new ArgumentException();
				}
			}

			return fieldType;
		}

		/// <summary>
		/// Steps are pushed leaf first while climbing from a member field to its member and that
		/// member's owning field, or from a collection-member field to its collection; popping
		/// reverses them. Example: field F in member M of collection C yields [C Collection, M
		/// EnumTypeMember, F FieldType].
		/// </summary>
		public static IList<FieldTypeDescriptor> GetFieldTypeDescriptor( IFieldType fieldType )
		{
			Stack<FieldTypeDescriptor> descriptorList = new Stack<FieldTypeDescriptor>();
			descriptorList.Push( new FieldTypeDescriptor( fieldType.Name, ( fieldType is ISystemRecordFieldType ) ? FieldTypeDescriptorType.SystemRecordFieldType : FieldTypeDescriptorType.FieldType ) );

			IFieldType field = fieldType;
			IEnumeratedTypeMember enumMember = null;
			while ( true )
			{
				if ( ( field != null ) && ( field.IsEnumeratedMemberField ) )
				{
					enumMember = field.ParentEnumeratedTypeMember;
					descriptorList.Push( new FieldTypeDescriptor( enumMember.Name, FieldTypeDescriptorType.EnumTypeMember ) );

					 field = null;
				}
				else if ( ( field != null ) && ( field.IsCollectionMemberField ) )
				{
					field = field.ParentCollectionFieldType;
					descriptorList.Push( new FieldTypeDescriptor( field.Name, FieldTypeDescriptorType.CollectionFieldType ) );
				}
				else if ( enumMember != null )
				{
					field = enumMember.ParentFieldType;
					// The owning field is tagged by its data type so the reverse walk takes the
					// matching branch.
					if ( field.FieldDataType() == FieldDataType.Collection )
					{
						descriptorList.Push( new FieldTypeDescriptor( field.Name, FieldTypeDescriptorType.CollectionFieldType ) );
					}
					else
					{
						descriptorList.Push( new FieldTypeDescriptor( field.Name, FieldTypeDescriptorType.FieldType ) );
					}

					// Clearing enumMember lets the loop continue upward from the owning field, or
					// stop when it has neither parent kind.
					enumMember = null;
				}
				else
				{
					break;
				}
			}

			IList<FieldTypeDescriptor> descriptors = new List<FieldTypeDescriptor>( descriptorList.Count );
			while ( descriptorList.Count > 0 )
			{
				descriptors.Add( descriptorList.Pop() );
			}

			return descriptors;
		}

		#endregion
	}
}
