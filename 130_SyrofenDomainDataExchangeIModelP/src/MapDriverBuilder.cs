/*
 * Writes the XML map driver that tells the exchange how to move each updatable element type into
 * the iModel. Generate emits default transformation classes for each field category and an opening
 * custom action. For each type name from the context, it then writes a domainelementmanager whose
 * fields are sorted and split into groups, a separate geometry group, and a FlushCache custom
 * action; a last custom action closes the document. The field, geometry-class and comparer hooks
 * are virtual, so subclasses can change field attributes, geometry classes and field order.
 */
#region Namespaces

using System;
using System.Xml;
using Syrofen.Domain.DataExchange.IModel.Support;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	public class MapDriverBuilder
	{
		#region Public Methods

		public void Generate( IModelPlugInContext context, Stream outStream, IDomainDataSetType dataSetType, bool use3D ) {
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = System.Text.Encoding.UTF8;
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			// Fragment conformance permits output without a declaration; the single
			// importermapdriver element still wraps everything.
			settings.ConformanceLevel = ConformanceLevel.Fragment;

			// The writer is flushed at the end but never closed, which leaves outStream open for
			// the caller.
			XmlWriter writer = XmlWriter.Create( outStream, settings );

			// <importermapdriver>
			writer.WriteStartElement( "importermapdriver" );

			// <defaultsettings>
			writer.WriteStartElement( "defaultsettings" );

			// <unitizedfields>
			writer.WriteStartElement( "unitizedfields" );
			// Transformation classes are given as full type names in text, and
			// DateTimeDataTransformation is one of them.
			writer.WriteAttributeString( "transformationclass", "Syrofen.Domain.DataExchange.IModelPlugIn.UnitizedFieldDataTransformation" );
			writer.WriteEndElement();
			// </unitizedfields>

			// <referencedfields>
			writer.WriteStartElement( "referencedfields" );
			writer.WriteAttributeString( "transformationclass", "Syrofen.Domain.DataExchange.IModelPlugIn.ReferencedDataTransformation" );
			writer.WriteEndElement();
			// </referencedfields>

			// <enumeratedfields> force generic transformation of enumerations (long integers)
			writer.WriteStartElement( "enumeratedfields" );
			writer.WriteAttributeString( "transformationclass", "Syrofen.Domain.DataExchange.GenericDataTransformation" );
			writer.WriteEndElement();
			// </enumeratedfields>

			// <datetimefields>
			writer.WriteStartElement( "datetimefields" );
			writer.WriteAttributeString( "transformationclass", "Syrofen.Domain.DataExchange.IModelPlugIn.DateTimeDataTransformation" );
			writer.WriteEndElement();
			// </datetimefields>

			// </defaultsettings>
			writer.WriteEndElement();

			// <customaction>
			writer.WriteStartElement( "customaction" );
			writer.WriteAttributeString( "invokemethod", "AttachCellLibrary" );
			writer.WriteEndElement();
			// </customaction>

			FieldDescriptor geometryFieldDescriptor = new FieldDescriptor( DomainFieldType.DomainElementField, "HMIGeometry", "HmiDataSetGeometry", String.Empty );
			
			// Descriptor1 values equal to this name mark fields of the primary type, and those
			// fields go into domainelementfields.
			String primaryModelingElementTypeName = ModelingElementType.Updatable.ToString();

			foreach ( String typeName in context.GetTypeNames( ModelingElementType.Updatable ) ) {
				// <domainelementmanager>
				writer.WriteStartElement( "domainelementmanager" );
				writer.WriteAttributeString( "type", typeName );
				
				// These hold the field type and descriptors of the group now open; a null type
				// means no group has been opened yet.
				DomainFieldType? groupFieldType = null;
				String group1 = null;
				String group2 = null;

				IList<FieldDescriptor> fieldDescriptors = context.GetFieldDescriptors( ModelingElementType.Updatable, typeName );
				// Grouping merges only adjacent descriptors, so the sort order decides how many
				// groups are written.
				FieldDescriptor[] sortedFieldDescriptor = GetSortedFieldDescriptors( fieldDescriptors );

				for ( int i = 0; i < sortedFieldDescriptor.Length; i++ ) {
					FieldDescriptor fieldDescriptor = sortedFieldDescriptor[i];
					string fieldGroupElementName = null;

					// Starts a new group on the first field, on a change of field type, or when
					// Descriptor1 or Descriptor2 differs from the stored value. For example,
					// sorted descriptors (ModelingElementField, "A"), (ModelingElementField, "A"),
					// (ResultField, "X", "E") give one modelingelementfields group with two
					// fields, then a resultfields group with type "X" and enginetype "E".
					if ( !groupFieldType.HasValue || groupFieldType.Value != fieldDescriptor.DomainFieldType ||
						( group1 != null && !group1.Equals( fieldDescriptor.Descriptor1 ) ) ||
						( group2 != null && !group2.Equals( fieldDescriptor.Descriptor2 ) ) ) {

						// </fieldgroup>
						if ( groupFieldType.HasValue ) {
							// Closes the previous group before the next one opens.
							writer.WriteEndElement();
						}

						String fieldGroupType = null;
						String fieldGroupSubType = null;
						String fieldGroupSubTypeName = null;

						bool includeType = true;

						switch ( fieldDescriptor.DomainFieldType ) {
						// None indicates a Modeling Element
						case DomainFieldType.ModelingElementField:
							fieldGroupElementName = "modelingelementfields";
							fieldGroupType = fieldDescriptor.Descriptor1;

                            // The incoming type name may not be the most-derived type
                            // when this type name is not the primary type.  However, this
                            // code is executed from a switch statement within a foreach 
                            // statement that enumerates on the primary type name, so no
                            // additional logic is required here to check if this is a
                            // derived type like one might expect.
							if ( fieldGroupType != null && fieldGroupType.Equals( primaryModelingElementTypeName ) ) {
								fieldGroupElementName = "domainelementfields";
							}
							
							// Modeling element groups never carry a type attribute.
							includeType = false;

							break;

						// Alternative is used for System Records, Results.
						case DomainFieldType.DomainElementField:
							fieldGroupElementName = "alternativefields";
							fieldGroupType = fieldDescriptor.Descriptor1;
							break;

						// FieldGroupType = Descriptor1
						// FieldGroupSubType = Descriptor2

						// Variant is used for Results, AtomicProperties (HmiDataSetGeometry), AtomicProperties (Others).
						// AtomicProperties are not indexed via the TopologyCollection.
						case DomainFieldType.ResultField:
							fieldGroupElementName = "resultfields";
							fieldGroupSubType = fieldDescriptor.Descriptor2;
							fieldGroupSubTypeName = "enginetype";
							fieldGroupType = fieldDescriptor.Descriptor1;
							break;

						default:
							// Any other field type stops generation with an exception while
							// elements are still open.
							throw new System.NotSupportedException();
						}

						// <fieldgroup>
						writer.WriteStartElement( fieldGroupElementName );
						
						if ( includeType && !String.IsNullOrEmpty( fieldGroupType ) ) {
							writer.WriteAttributeString( "type", fieldGroupType );
						}

						if ( !String.IsNullOrEmpty( fieldGroupSubType ) ) {
							writer.WriteAttributeString( fieldGroupSubTypeName, fieldGroupSubType );
						}

						group1 = fieldGroupType;
						// group2 stays null except in result groups, so Descriptor2 splits only
						// result groups.
						group2 = fieldGroupSubType;
						groupFieldType = fieldDescriptor.DomainFieldType;
					}

					// <field>
					AddFieldInstance( fieldDescriptor, typeName, use3D, writer, new KeyValuePair<String,String>() );
				}

				// Only end one of these if one was created above.
				if ( sortedFieldDescriptor.Length > 0 ) {
					// Every descriptor either opens or continues a group, so a non-empty list
					// leaves exactly one group open at this point.
					writer.WriteEndElement();	// Field Group Destructor
				}

				// Geometry always gets its own alternativefields group after the sorted fields,
				// even when there are no other fields.
				writer.WriteStartElement( "alternativefields" );
				writer.WriteAttributeString( "type", "HmiDataSetGeometry" );

				// The value of the transformation assembly name and the
				// transformation class name represents convention over configuration.

				KeyValuePair<String,String> transformationAssemblyClassName = GetGeometryTransformationAssemblyClassName( dataSetType, typeName, use3D );

				// The pair names no assembly, so only a transformationclass attribute is written
				// for geometry.
				AddFieldInstance( geometryFieldDescriptor, typeName, use3D, writer, transformationAssemblyClassName );

				// </fieldgroup>
				writer.WriteEndElement();

				// </domainelementmanager>
				writer.WriteEndElement();

				// <customaction>
				writer.WriteStartElement( "customaction" );
				// Names ExporterDataTarget.FlushCache, which emits the last pending instance of
				// this type.
				writer.WriteAttributeString( "invokemethod", "FlushCache" );
				writer.WriteEndElement();
				// </customaction>
			}

			// <customaction>
			writer.WriteStartElement( "customaction" );
			writer.WriteAttributeString( "invokemethod", "AttachReferences" );
			writer.WriteEndElement();
			// </customaction>

			// </importermapdriver>
			writer.WriteEndElement();

			writer.Flush();
		
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// Wraps the attributes from AddFieldInstanceImpl in a field element, so an override of
		/// that method changes attributes without touching the element structure.
		/// </summary>
		protected virtual void AddFieldInstance( FieldDescriptor fd, string typeName,
			bool use3D, XmlWriter writer, KeyValuePair<String, String> transformationAssemblyClassName ) {

			writer.WriteStartElement( "field" );
			AddFieldInstanceImpl( fd, typeName, use3D, writer, transformationAssemblyClassName );
			writer.WriteEndElement();
		}

		protected virtual void AddFieldInstanceImpl( FieldDescriptor fd, string typeName,
			bool use3D, XmlWriter writer, KeyValuePair<String, String> transformationAssemblyClassName ) {
			// <field>
			writer.WriteAttributeString( "name", fd.FieldName );

			// A default pair, as passed for non-geometry fields, has a null key and value and adds
			// neither attribute.
			if ( !String.IsNullOrEmpty( transformationAssemblyClassName.Key ) ) {
				writer.WriteAttributeString( "transformationassembly", transformationAssemblyClassName.Key );
			}

			if ( !String.IsNullOrEmpty( transformationAssemblyClassName.Value ) ) {
				writer.WriteAttributeString( "transformationclass", transformationAssemblyClassName.Value );
			}

			// modelingelementtype is added only for modeling element fields whose Descriptor2 is
			// exactly "0", and it takes its value from Descriptor1.
			if ( fd.DomainFieldType == DomainFieldType.ModelingElementField &&
				!String.IsNullOrEmpty( fd.Descriptor1 ) &&
				!String.IsNullOrEmpty( fd.Descriptor2 ) &&
				fd.Descriptor2.Equals( "0" ) ) {
				writer.WriteAttributeString( "modelingelementtype", fd.Descriptor1 );
			}
		}

		/// <summary>
		/// Picks the geometry transformation class by the type's shape and by use3D. Point,
		/// ReferenceNode and LabelAnnotation share the point class, any other shape throws
		/// NotSupportedException, and the assembly part is always null.
		/// </summary>
		protected virtual KeyValuePair<String,String> GetGeometryTransformationAssemblyClassName(
			IDomainDataSetType dataSetType, String typeName, bool use3D ) {

			string classString;

			if ( use3D ) {
				switch ( dataSetType.DomainElementType( typeName ).DomainElementShapeType() ) {
					case DomainElementShapeType.Point:
					case DomainElementShapeType.ReferenceNode:
					case DomainElementShapeType.LabelAnnotation:
						classString = "Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPoint3DDataTransformation";
						break;
					case DomainElementShapeType.Polyline:
						classString = "Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPolyline3DDataTransformation";
						break;
					case DomainElementShapeType.Polygon:
						classString = "Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPolygon3DDataTransformation";
						break;
					default:
						throw new System.NotSupportedException();
				}
			}
			else {
				switch ( dataSetType.DomainElementType( typeName ).DomainElementShapeType() ) {
					case DomainElementShapeType.Point:
					case DomainElementShapeType.ReferenceNode:
					case DomainElementShapeType.LabelAnnotation:
						classString = "Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPoint2DDataTransformation";
						break;
					case DomainElementShapeType.Polyline:
						classString = "Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPolyline2DDataTransformation";
						break;
					case DomainElementShapeType.Polygon:
						classString = "Syrofen.Domain.DataExchange.IModelPlugIn.GeometryPolygon2DDataTransformation";
						break;
					default:
						throw new System.NotSupportedException();
				}
			}

			return new KeyValuePair<String,String>( null, classString );
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// Subclasses can return another comparer to change the field order, and with it the
		/// grouping.
		/// </summary>
		protected virtual IComparer<FieldDescriptor> GetFieldDescriptorComparer() {
			return new GenericFieldDescriptor();
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Sorts a copy and leaves the caller's list untouched; Array.Sort is not stable, so
		/// descriptors the comparer ranks equal may come out in any order.
		/// </summary>
		private FieldDescriptor[] GetSortedFieldDescriptors( IList<FieldDescriptor> fieldDescriptors ) {
			FieldDescriptor[] sortedArray = new FieldDescriptor[fieldDescriptors.Count];
			fieldDescriptors.CopyTo( sortedArray, 0 );

			Array.Sort( sortedArray, GetFieldDescriptorComparer() );

			return sortedArray;
		}

		#endregion
	}
}
