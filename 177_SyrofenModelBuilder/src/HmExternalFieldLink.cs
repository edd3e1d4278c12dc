using System;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.ModelBuilder.Domain;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Maps one outside database column to one model attribute, together with its unit and the name
	/// properties used to find the attribute again after loading.
	/// </summary>
	public class HmExternalFieldLink : ICloneable
	{

		#region Class Members
		//define member variables
		string m_field = string.Empty;
		Unit m_unit;
        Unit m_externalUnit;
        bool m_UseValueDirectly = true;

		string m_fieldDisplayLabel;


		IField m_attribute;
		int m_AttributeID;

		string m_label;

		//required to re-establish proper linkage to domain project elements
		FieldNameProperties m_FieldNameProperties;

		#endregion

		#region Class Constructors
		public HmExternalFieldLink()
		{
			//initialize m_FieldNameProperties to something invalid, to ensure that it is always set
			this.m_FieldNameProperties = null;
		}
		#endregion

		#region ICloneable Members
		public object Clone()
		{
			HmExternalFieldLink externalFieldLink = new HmExternalFieldLink();
			externalFieldLink.Copy(this);
			return externalFieldLink;
		}
		#endregion

		#region Class Interface

		// This function overrides the attribute to the _attribute member attribute
		// by looking up the field name and attribute name in the model BL elements
		public void InitializeAttribute(IModelingElementManager elementManager)
		{
			// A field that cannot be resolved becomes a HmNoneField instead of null, so callers
			// always get an attribute.
			Attribute = FieldAt(elementManager, this.FieldNameProperties) ?? new HmNoneField();
		}

		public void InitializeAttributeUnits()
		{
			// if we have valid field link ...
			if (Attribute != null &&
				!HmExternalDatabaseLibrary.IsNoneField(Attribute.Name) &&
				Attribute.FieldDataType == FieldDataType.Real &&
                ((IUnitizedField)Attribute).StorageUnitIndex != UnitConversionManager.Current.UnitIndexFor(Unit.UnitlessUnit))
			{
				// ... set the attribute unit to the externl database unit
                ((IUnitizedField)Attribute).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(Unit);
			}
		}

		/// <summary>
		/// Copies from  the specified source.
		/// </summary>
		/// <param name="source">The source.</param>
		public void Copy(HmExternalFieldLink source)
		{
			// Attribute is assigned before Unit because the Unit setter clears the unit when the
			// current attribute has no units.
			Attribute = source.Attribute;
			Unit = source.Unit;
			FieldNameProperties = source.FieldNameProperties;
			Field = source.Field;
			AttributeID = source.AttributeID;
			Label = source.Label;
			UseValueDirectly = source.UseValueDirectly;
            ExternalUnit = source.ExternalUnit;
            FieldDisplayLabel = source.FieldDisplayLabel;

		}
		#endregion

		#region Hm Serialization support

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream xstream = (IStorageXmlWriteStream)astream;
			// write unit index to file
			if(Unit != null)
			{
				xstream.WriteAttribute("Unit", Unit.ToSerializedString());
			}
			else
			{
				xstream.WriteAttribute("Unit", string.Empty);
			}
			xstream.WriteAttribute("Field", Field);
			xstream.WriteAttribute("AttributeID", m_AttributeID);
			xstream.WriteAttribute("UseValueDirectly", UseValueDirectly);

            HmModelBuilderDomainLibrary.WriteFieldProperty(xstream, this.FieldNameProperties);
		}
		

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream xstream = (IStorageXmlReadStream)astream;

			//read and set field previously serialized
			string unitSerializedString = xstream.ReadStringAttribute("Unit");
			if (unitSerializedString == string.Empty)
			{
				this.m_unit = null;
			}
			else
			{
				this.m_unit = Unit.FromSerializedString(unitSerializedString);
			}
			
			Field = xstream.ReadStringAttribute("Field");
			m_AttributeID = xstream.ReadIntAttribute("AttributeID");
			// Files of version 1 have no UseValueDirectly attribute, so the default of true is
			// kept.
			if (aiVersion >= 2)
				UseValueDirectly = xstream.ReadBooleanAttribute("UseValueDirectly");

            FieldNameProperties = HmModelBuilderDomainLibrary.ReadFieldProperty(xstream, aiVersion);
		}
		#endregion

		#region Class Properties

		public string Field
		{
			get
			{
				return m_field;
			}
			set
			{
				m_field=value;
			}
		}

        public Unit ExternalUnit
        {
            get
            {
                return m_externalUnit;
            }
            set
            {
                m_externalUnit = value;
            }
        }

        public string FieldDisplayLabel
        {
            get
            {
                // Falls back to the column name when no display label has been set.
                return m_fieldDisplayLabel == null ? m_field : m_fieldDisplayLabel;
            }
            set
            {
                m_fieldDisplayLabel = value;
            }
        }

        public Unit Unit
		{
			get
			{
				return m_unit;
			}
			set
			{
				// A unit is only kept when there is no attribute yet or the attribute is unitized.
				if (m_attribute != null && !(m_attribute is IUnitizedField))
					m_unit = null;
				else
					m_unit = value;
			}
		}

		public string UnitString
		{
			get
			{
				if (this.Unit != null)
				{
					return Unit.Label;
				}
				else
				{
					return string.Empty;
				}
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
				m_label=value;
			}
		}

		//set to new value; will call to check units
		public IField Attribute
		{
			get
			{
				return m_attribute;
			}
			set
			{
				// Setting an attribute also sets AttributeID and Label; an id of 0 clears the
				// label and the unit, while null leaves everything else as it was.
				m_attribute = value;
				if (m_attribute != null)
				{
					m_AttributeID = m_attribute.Id;
					if (m_AttributeID != 0)
					{
						this.Label = Attribute.Label;
					}
					else
					{
						this.Label=String.Empty;
						this.Unit=null;
					}
				}
			}
		}

		//required to re-establish proper linkage to domain project elements
		public FieldNameProperties FieldNameProperties
		{
			get
			{
				return m_FieldNameProperties;
			}
			set
			{
				m_FieldNameProperties = value;
			}
		}

		public int AttributeID
		{
			get
			{
				return m_AttributeID;
			}
			set
			{
				m_AttributeID = value;
			}
		}

		public bool UseValueDirectly
		{
			get
			{
				return m_UseValueDirectly;
			}
			set
			{
				m_UseValueDirectly = value;
			}
		}


		#endregion

		#region Private Interface
		//Method to retrieve IField corresponding to
		//  the given field name properties
		private IField FieldAt(IModelingElementManager manager, FieldNameProperties fieldNameProperties)
		{
			return HmModelBuilderDomainLibrary.GetField(manager, fieldNameProperties);
		}

		#endregion
	}

	/// <summary>
	/// <see cref="IComparer"/> that compares Attributes 
	/// </summary>
	public class ExternalFieldLinkComparer : IComparer
	{
		public ExternalFieldLinkComparer()
		{
		}

		/// <summary>
		/// Compares two objects and returns a value indicating whether 
		/// one is less than, equal to, or greater than the other.
		/// </summary>
		/// <param name="x">The first object to compare. </param>
		/// <param name="y">The second object to compare. </param>
		/// <returns>Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.</returns>
		public int Compare(object x, object y)
		{
			// Non-link objects sort first, and links are ordered by AttributeID.
			HmExternalFieldLink xExtFieldLink = x as HmExternalFieldLink;
			if (xExtFieldLink == null)
				return -1;
			HmExternalFieldLink yExtFieldlink = y as HmExternalFieldLink;
			if (yExtFieldlink == null)
				return 1;

			return xExtFieldLink.AttributeID.CompareTo(yExtFieldlink.AttributeID);
		}
	}

	/// <summary>
	/// Special subclass of HmExternalFieldLink that maps a database field to the Z attribute of elements
	/// </summary>
	public class HmExternalFieldLinkZ : HmExternalFieldLink
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HmExternalFieldLinkZ" /> class.
		/// </summary>
		public HmExternalFieldLinkZ()
			: base()
		{
			Field = HmExternalDatabaseLibrary.ZField;
		}
	}
}
