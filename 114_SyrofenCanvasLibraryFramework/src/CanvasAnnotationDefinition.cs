/*
 * Holds the settings for one canvas annotation: which field it shows, its element type, label,
 * prefix and suffix, height multiplier, initial offset and checked state. A second constructor
 * sets up a free-form annotation. It swaps in the properties of a FreeFormTextField and keeps a
 * growable list of the field properties the free-form text uses. The class only stores values and
 * does no drawing or validation.
 */
using System;
using Syrofen.Support.Support;
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;

namespace Syrofen.CanvasLibrary.Framework
{
	public class CanvasAnnotationDefinition
	{
		#region Fields

		private FieldNameProperties m_fieldNameProperties;
		private int m_elementTypeId;
		private string m_label = String.Empty;
		private string m_prefix = String.Empty;
		private string m_suffix = String.Empty;
		/// <summary>
		/// Defaults to 1.0, so an unscaled annotation keeps its height, and the string fields
		/// default to empty rather than null.
		/// </summary>
		private double m_heightMultiplier = 1.0;
		private GeometryPoint m_initialOffset = GeometryPoint.Empty;
		private string m_freeFormText = String.Empty;
		private List<FieldNameProperties> m_freeFormFieldNameProperties = new List<FieldNameProperties>();
		private bool m_isChecked = true;

		#endregion

		#region Constructors

		public CanvasAnnotationDefinition() {}

		public CanvasAnnotationDefinition(FieldNameProperties fieldNameProperties, int elementTypeId,
			string label, string prefix, string suffix, double heightMultiplier,
			GeometryPoint initialOffset, bool isChecked)
		{
			m_fieldNameProperties = fieldNameProperties;
			ElementTypeID = elementTypeId;
			Label = label;
			Prefix = prefix;
			Suffix = suffix;
			HeightMultiplier = heightMultiplier;
			InitialOffset = initialOffset;
			IsChecked = isChecked;
		}

		/// <summary>
		/// Chains with null field properties and empty prefix and suffix, so free-form annotations
		/// never take a prefix or suffix; the body then replaces the null.
		/// </summary>
		public CanvasAnnotationDefinition(FieldNameProperties[] freeFormFieldNameProperties, int elementTypeId,
			string label, string freeFormText, double heightMultiplier, GeometryPoint initialOffset, bool isChecked)
			: this(null, elementTypeId, label, String.Empty, String.Empty, heightMultiplier, initialOffset, isChecked)
		{
			IField dummyField = new FreeFormTextField();
			// Built from a fresh FreeFormTextField's name, label and data type; IsFreeForm
			// compares this name with FreeFormTextField.FreeFormTextFieldName.
			m_fieldNameProperties = new GenericFieldNameProperties(dummyField.Name, dummyField.Label, dummyField.FieldDataType);
			AddFreeFormFieldNameProperties(freeFormFieldNameProperties);
			FreeFormText = freeFormText;
		}

		#endregion

		#region Properties

		public FieldNameProperties FieldNameProperties
		{
			get
			{
				return m_fieldNameProperties;
			}
			set
			{
				m_fieldNameProperties = value;
			}
		}

		public int ElementTypeID
		{
			get
			{
				return m_elementTypeId;
			}
			set
			{
				m_elementTypeId = value;
			}
		}

		public string Label
		{
			get
			{
				return m_label;
			}
			set
			{
				m_label = value;
			}
		}

		public string Prefix
		{
			get
			{
				return m_prefix;
			}
			set
			{
				m_prefix = value;
			}
		}

		public string Suffix
		{
			get
			{
				return m_suffix;
			}
			set
			{
				m_suffix = value;
			}
		}

		public double HeightMultiplier
		{
			get
			{
				return m_heightMultiplier;
			}
			set
			{
				m_heightMultiplier = value;
			}
		}

		public GeometryPoint InitialOffset
		{
			get
			{
				return m_initialOffset;
			}
			set
			{
				m_initialOffset = value;
			}
		}

		public string FreeFormText
		{
			get
			{
				return m_freeFormText;
			}
			set
			{
				m_freeFormText = value;
			}
		}

		/// <summary>
		/// Each get returns a new array from the list, so editing it leaves the stored list
		/// unchanged; use the Add methods to extend it.
		/// </summary>
		public FieldNameProperties[] FreeFormFieldNameProperties
		{
			get
			{
				return m_freeFormFieldNameProperties.ToArray();
			}
		}

		/// <summary>
		/// Reads FieldNameProperties.Name, so FieldNameProperties must be set first; the
		/// parameterless constructor leaves it null.
		/// </summary>
		public bool IsFreeForm
		{
			get
			{
				return FieldNameProperties.Name == FreeFormTextField.FreeFormTextFieldName;
			}
		}

		public bool IsChecked
		{
			get
			{
				return m_isChecked;
			}
			set
			{
				m_isChecked = value;
			}
		}

		#endregion

		public void AddFreeFormFieldNameProperties(FieldNameProperties fieldNameProperties)
		{
			m_freeFormFieldNameProperties.Add(fieldNameProperties);
		}

		/// <summary>
		/// Appends every element in order and keeps duplicates; a null array makes List.AddRange
		/// throw ArgumentNullException.
		/// </summary>
		public void AddFreeFormFieldNameProperties(FieldNameProperties[] fieldNameProperties)
		{
			m_freeFormFieldNameProperties.AddRange(fieldNameProperties);
		}
	}
}
