/*
 * Declares the contracts and fixed key strings for annotation table fields on a canvas. A field
 * element ties a field name, visibility, orientation and row height factor to one field
 * descriptor. A descriptor groups element descriptions under a name, display label and a Pipe,
 * Node or Both type, and a descriptor manager finds descriptors by that type and name. The
 * OptionsFieldNames constants give the key strings for canvas, profile and annotation table
 * options, and two parameterless delegates let a caller be handed a way to reach each manager.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain
{
	/// <summary>
	/// A field element can be stored, named, cloned and labeled; CopyFrom takes a plain object, so
	/// the compiler does not check what kind of options it is given.
	/// </summary>
	public interface ICanvasAnnotationTableFieldElement : IStorageAtom, INamable, ICloneable, IEditLabeled , ILabeled
	{
		string FieldName { get; set; }
		bool IsVisible { get; set; }
		ICanvasAnnotationTableFieldDescriptor TableFieldDescriptors { get; set; }
		bool IsVertical { get; set; }
		double RowHeightFactor { get; set; }
		/// <summary>
		/// The descriptor type is exposed twice: here as a read-only string, and below as a
		/// settable enum value.
		/// </summary>
		string AnnotationTableFieldDescriptorType { get; }
		AnnotationTableFieldDescriptorType FieldDescriptorType { get; set; }

		void CopyFrom( object annotationTableOptions );
	}

	/// <summary>
	/// Holds only const strings; C# inlines consts into calling assemblies, so a changed value
	/// reaches other assemblies only once they are rebuilt.
	/// </summary>
	public struct OptionsFieldNames
	{
		/// <summary>
		/// The Horiz_ and Vert_ groups mirror each other key for key, each with separate metric and
		/// US scale and increment entries.
		/// </summary>
		public const string Horiz_MetricScale = @"Horiz_MetricScale";
		public const string Horiz_USScale = @"Horiz_USScale";
		public const string Horiz_DirectionType = @"Horiz_DirectionType";
		public const string Horiz_AutomaticScaling = @"Horiz_AutomaticScaling";
		public const string Horiz_Minimum = @"Horiz_Minimum";
		public const string Horiz_Maximum = @"Horiz_Maximum";
		public const string Horiz_MetricIncrement = @"Horiz_MetricIncrement";
		public const string Horiz_USIncrement = @"Horiz_USIncrement";

		public const string Vert_MetricScale = @"Vert_MetricScale";
		public const string Vert_USScale = @"Vert_USScale";
		public const string Vert_DirectionType = @"Vert_DirectionType";
		public const string Vert_AutomaticScaling = @"Vert_AutomaticScaling";
		public const string Vert_Minimum = @"Vert_Minimum";
		public const string Vert_Maximum = @"Vert_Maximum";
		public const string Vert_MetricIncrement = @"Vert_MetricIncrement";
		public const string Vert_USIncrement = @"Vert_USIncrement";

		public const string TextHeightMultiplier = @"TextHeightMultiplier";

		public const string GroundElevationLineWidth = @"GroundElevationLineWidth";
		public const string StructureLineWidth = @"StructureLineWidth";
		public const string HydraulicGradeLineWidth = @"HydraulicGradeLineWidth";
		public const string EnergyGradeLineWidth = @"EnergyGradeLineWidth";
		public const string BackgroundColor = @"BackgroundColor";

		public const string Label = @"Label";
		public const string IsVisible = @"IsVisible";
		public const string IsActive = @"IsActive";
		public const string Color = @"Color";

		public const string CanvasAnnotationTable_FieldElementManager = @"CanvasAnnotationTableFieldElementManager";

		/// <summary>
		/// These keys name the parts of a stored field descriptor element, from its field type and
		/// name through its two descriptors, justification and domain element list.
		/// </summary>
		public const string AnnotationTable_FieldDescriptorElement_Field = "Field";
		public const string AnnotationTable_FieldDescriptorElement_DomainFieldType = "DomainFieldType";
		public const string AnnotationTable_FieldDescriptorElement_FieldName = "FieldName";
		public const string AnnotationTable_FieldDescriptorElement_Descriptor1 = "Descriptor1";
		public const string AnnotationTable_FieldDescriptorElement_Descriptor2 = "Descriptor2";
		public const string AnnotationTable_FieldDescriptorElement_HorizontalJustification = "HorizontalJustification";
		public const string AnnotationTable_FieldDescriptorElement_DomainElements = "DomainElements";
		public const string AnnotationTable_FieldDescriptorElement_DomainElement = "DomainElement";
		public const string AnnotationTable_FieldDescriptorElement_DomainElementType = "DomainElementType";
		public const string AnnotationTable_FieldDescriptor = "FieldDescriptor";
		/// <summary>
		/// Holds the same text, "FieldDescriptorType", as AnnotationTableFieldDescriptorType below.
		/// </summary>
		public const string AnnotationTable_FieldDescriptor_AnnotationTableFieldDescriptorType = @"FieldDescriptorType";

		public const string AnnotationTableFieldDescriptorType = @"FieldDescriptorType";
		/// <summary>
		/// Holds the same text, "FieldName", as AnnotationTable_FieldDescriptorElement_FieldName
		/// above.
		/// </summary>
		public const string FieldName = @"FieldName";
		public const string IsVertical = @"IsVertical";
		public const string RowHeightFactor = @"RowHeightFactor";
	}

	#region CanvasAnnotationTableFieldDescriptor

	public interface ICanvasAnnotationTableFieldDescriptorElement
	{
		/// <summary>
		/// An array of the domain element types this descriptor element applies to.
		/// </summary>
		DomainElementType[] SupportedDomainElements { get; }
		AnnotationTableFieldType FieldType { get; }
		string FieldName { get; }
		string Descriptor1 { get; }
		string Descriptor2 { get; }
		HorizontalJustification HorizontalJustification { get; }
	}

	/// <summary>
	/// Both is the first member and so has the value 0, which makes it the default of any
	/// unassigned field of this type.
	/// </summary>
	public enum AnnotationTableFieldDescriptorType
	{
		Both,
		Pipe,
		Node
	}

	public interface ICanvasAnnotationTableFieldDescriptorManager
	{
		/// <summary>
		/// Finds a descriptor by the pair of descriptor type and field name.
		/// </summary>
		ICanvasAnnotationTableFieldDescriptor GetAnnotationTableFieldDescriptor( AnnotationTableFieldDescriptorType fieldType, string fieldName );
		IList<ICanvasAnnotationTableFieldDescriptor> AnnotationTableFieldDescriptors { get; }
	}

	/// <summary>
	/// Every property here is read-only, so name, label and type change only through the Update
	/// methods below.
	/// </summary>
	public interface ICanvasAnnotationTableFieldDescriptor : ILabeled
	{
		string FieldName { get; }

		string DisplayLabel { get; }

		IList<ICanvasAnnotationTableFieldDescriptorElement> FieldDescriptors { get; }

		AnnotationTableFieldDescriptorType FieldDescriptorType { get; }

		void UpdateName( string fieldName );

		void UpdateFieldDescritorType( AnnotationTableFieldDescriptorType type );

		void UpdateLabel( string label );
	}

	#endregion

	/// <summary>
	/// Each delegate takes no arguments and returns a manager, so a caller can be given the means
	/// to reach a manager instead of the manager itself.
	/// </summary>
	public delegate ICanvasAnnotationTableFieldElementManager GetCanvasAnnotationTableFieldElementManagerDelegate();
	public delegate ICanvasAnnotationTableFieldDescriptorManager GetCanvasAnnotationTableFieldDescriptorManagerDelegate();
}
