/*
 * Wraps the properties of symbology definitions, stored as rows in an element list manager, in
 * editable fields, and adds two abstract bases for element symbology. Each field class takes a row
 * position, fetches that row with Manager.ElementAt, casts it to the expected definition type and
 * reads or writes one property. The transparency field keeps the alpha of the above-range color
 * and of every color mapping in step with a cached transparency value, and the above-range color
 * field reapplies that cached value when a color is set. ElementSymbologyDefinition stores its
 * field name, selection set and selected element IDs as XML attributes, reading two ID formats
 * depending on the file version, and can rebuild its IDs from a selection set.
 * ElementSymbologyElementType passes its display and zoom properties through to the data of the
 * current symbology definition.
 */
using System;
using System.Text;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Mapping.Library;

namespace Syrofen.Mapping.Support
{
	#region ElementSymbologyMinField Class

	/// <summary>
	/// Edits the Min value of the color-coding definition at a row. GetValue and SetValue cast the
	/// row to ElementSymbologyColorCodingDefinition, so any other row type throws
	/// InvalidCastException.
	/// </summary>
	public class ElementSymbologyMinField : ElementListManagerEditFieldBase, IUnitizedField
	{
		/// <summary>
		/// Working unit reported through IUnitizedField. It is only stored here; no conversion
		/// happens in this class.
		/// </summary>
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;
		/// <summary>
		/// Storage unit starts as Pascals. StorageUnitIndex and DynamicStorageUnitIndex both read
		/// this one field, so setting DynamicStorageUnitIndex also changes what StorageUnitIndex
		/// returns.
		/// </summary>
		private UnitConversionManager.UnitIndex m_StorageUnitIndex = UnitConversionManager.UnitIndex.Pascals;
		public ElementSymbologyMinField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

		public override string Name
		{
			get
			{
				return "Min";
			}
		}

		public override object DefaultValue
		{
			get
			{
				return 0.0;
			}
		}

		public override object GetValue(int position)
		{
			object element = Manager.ElementAt(position);
			// Returned boxed as a double, which is what GetDoubleValue unboxes.
			return ((ElementSymbologyColorCodingDefinition)element).Min;
		}

		/// <summary>
		/// value must be a boxed double. A boxed int or float fails the unboxing cast with
		/// InvalidCastException; it is not converted.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			object element = Manager.ElementAt(position);
			((ElementSymbologyColorCodingDefinition)element).Min = (double)value;
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return (m_WorkingUnitIndex);
			}
			set
			{
				m_WorkingUnitIndex = value;
			}
		}
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return m_StorageUnitIndex;
			}
		}
		/// <summary>
		/// The only setter for the storage unit, used when the stored unit differs from the Pascals
		/// default.
		/// </summary>
		public UnitConversionManager.UnitIndex DynamicStorageUnitIndex
		{
			get
			{
				return (m_StorageUnitIndex);
			}
			set
			{
				m_StorageUnitIndex = value;
			}
		}
		/// <summary>
		/// Unboxes the result of GetValue, so it depends on Min being stored and returned as a
		/// double.
		/// </summary>
		public double GetDoubleValue(int position)
		{
			return ((double)GetValue(position));
		}
	}

	#endregion

	#region ElementSymbologyMaxField Class

	/// <summary>
	/// Counterpart of the Min field for the Max value of the same definition, with the same casting
	/// and unit rules, including the Pascals storage default.
	/// </summary>
	public class ElementSymbologyMaxField : ElementListManagerEditFieldBase, IUnitizedField
	{
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;
		/// <summary>
		/// Shared by StorageUnitIndex and DynamicStorageUnitIndex in the same way as in the Min
		/// field.
		/// </summary>
		private UnitConversionManager.UnitIndex m_StorageUnitIndex = UnitConversionManager.UnitIndex.Pascals;
		public ElementSymbologyMaxField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

		public override string Name
		{
			get
			{
				return "Max";
			}
		}

		public override object DefaultValue
		{
			get
			{
				return 0.0;
			}
		}

		public override object GetValue(int position)
		{
			object element = Manager.ElementAt(position);
			return ((ElementSymbologyColorCodingDefinition)element).Max;
		}

		/// <summary>
		/// value must be a boxed double; any other boxed type throws InvalidCastException.
		/// </summary>
		public override void SetValue(int position, object value)
		{
			object element = Manager.ElementAt(position);
			((ElementSymbologyColorCodingDefinition)element).Max = (double)value;
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return (m_WorkingUnitIndex);
			}
			set
			{
				m_WorkingUnitIndex = value;
			}
		}
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return m_StorageUnitIndex;
			}
		}
		public UnitConversionManager.UnitIndex DynamicStorageUnitIndex
		{
			get
			{
				return (m_StorageUnitIndex);
			}
			set
			{
				m_StorageUnitIndex = value;
			}
		}
		/// <summary>
		/// Unboxes GetValue, which returns the definition's double Max.
		/// </summary>
		public double GetDoubleValue(int position)
		{
			return ((double)GetValue(position));
		}
	}

	#endregion

	#region ElementSymbologyStepsField Class

	/// <summary>
	/// Integer field for the number of color steps in a color-coding definition. It has no unit
	/// handling.
	/// </summary>
	public class ElementSymbologyStepsField : ElementListManagerEditFieldBase
	{
		public ElementSymbologyStepsField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}

		public override string Name
		{
			get
			{
				return "Steps";
			}
		}

		public override object DefaultValue
		{
			get
			{
				// A new row shows 5 steps until SetValue writes a value to the definition.
				return 5;
			}
		}

		public override object GetValue(int position)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			return (definition.Steps);
		}

		public override void SetValue(int position, object value)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			// value must be a boxed int; a boxed double throws rather than being rounded.
			definition.Steps = (int)value;
		}
	}

	#endregion 

	#region ElementSymbologyAboveRangeColor Class

	/// <summary>
	/// Edits the above-range color. Its alpha channel is not edited directly: transparency is
	/// carried by the definition's TransparencyCached and is managed by the transparency field.
	/// </summary>
	public class ElementSymbologyAboveRangeColorField : ElementListManagerEditFieldBase
	{
		public ElementSymbologyAboveRangeColorField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}

		public override string Name
		{
			get
			{
				return "AboveRangeColor";
			}
		}

		public override object DefaultValue
		{
			get
			{
				return 0;
			}
		}

		public override object GetValue(int position)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			DrawingColor drawingColor = definition.AboveRangeColor;
			// Alpha is set to 255 on the color that is returned, so the edited value always comes
			// back fully opaque.
			drawingColor.Alpha = 255;
			return (drawingColor);
		}

		public override void SetValue(int position, object value)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			// Keeps only red, green and blue from the incoming color and rebuilds alpha from
			// TransparencyCached. For example, a cached transparency of 0.25 gives (byte)(0.75 *
			// 255) = (byte)191.25 = 191.
			definition.AboveRangeColor = new DrawingColor(((DrawingColor)value).Red, ((DrawingColor)value).Green, ((DrawingColor)value).Blue,
				(byte)((1.0 - definition.TransparencyCached) * 255));
		}
	}

	#endregion	

	#region ElementSymbologyTransparencyField Class

	/// <summary>
	/// Real-valued transparency from 0 (opaque) to 1 (fully transparent). The value is stored as
	/// alpha on the above-range color and on every color mapping, and is also cached on the
	/// definition.
	/// </summary>
	public class ElementSymbologyTransparencyField : ElementListManagerEditFieldBase, IUnitizedField
	{
		private UnitConversionManager.UnitIndex m_WorkingUnitIndex;

		public ElementSymbologyTransparencyField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

		public override string Name
		{
			get
			{
				return "Transparency";
			}
		}

		public override object DefaultValue
		{
			get
			{
				return 1.0;
			}
		}

		/// <summary>
		/// Works the transparency out from the above-range alpha, but returns the cached value when
		/// the two are close. Alpha is a whole byte, so a round trip through it does not reproduce
		/// the exact number that was set.
		/// </summary>
		public override object GetValue(int position)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			// For example, alpha 178 gives 1 - 178/255 = 0.30196.
			double transparency = 1.0 - (definition.AboveRangeColor.Alpha / 255.0);
			// With a cached 0.3 and a derived 0.30196, the difference is under 0.05, so 0.3 is
			// returned. If the alpha was changed by other means and the values differ by 0.05 or
			// more, the value derived from alpha wins.
			if (Math.Abs(definition.TransparencyCached - transparency) < 0.05)
			{
				return (definition.TransparencyCached);
			}
			else
			{
				return transparency;
			}			
		}

		public override void SetValue(int position, object value)
		{
			// Clamps the value into [0, 1] before any alpha is computed. Both lines unbox value as
			// a double, so a non-double throws here.
			value = ((double)value > 1.0) ? 1.0 : value;
			value = ((double)value < 0.0) ? 0.0 : value;

			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);

			// Transparency 0.25 gives (1 - 0.25) * 255 = 191.25, which the byte cast truncates to
			// 191. Transparency 1 gives alpha 0.
			Int32 alpha = (byte)((1.0 - (double)value) * 255);
			System.Drawing.Color above = System.Drawing.Color.FromArgb(alpha,
				definition.AboveRangeColor.Red,
				definition.AboveRangeColor.Green,
				definition.AboveRangeColor.Blue);
			// Rebuilds the above-range color with the new alpha while keeping its red, green and
			// blue.
			definition.AboveRangeColor = new DrawingColor(above.R, above.G, above.B, above.A);

			ColorMapping color = null;
			// Applies the same alpha to every color mapping. Each mapping's packed ARGB integer is
			// unpacked, given the new alpha and packed again, so its RGB is kept.
			for (int i = 0; i < definition.ColorMappingManager.Count; i++)
			{
				color = (ColorMapping)definition.ColorMappingManager.ElementAt(i);
				above = System.Drawing.Color.FromArgb(color.Color);
				above = System.Drawing.Color.FromArgb(alpha, above.R, above.G, above.B);
				color.Color = above.ToArgb();
			}

			// Both the manager's Transparency and TransparencyCached receive the clamped value;
			// GetValue later compares against TransparencyCached.
			definition.ColorMappingManager.Transparency = (double)value;
			definition.TransparencyCached = (double)value;
		}

		public UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get
			{
				return (m_WorkingUnitIndex);
			}
			set
			{
				m_WorkingUnitIndex = value;
			}
		}

		/// <summary>
		/// Always unitless, unlike the Min and Max fields. This field has no
		/// DynamicStorageUnitIndex.
		/// </summary>
		public UnitConversionManager.UnitIndex StorageUnitIndex
		{
			get
			{
				return UnitConversionManager.UnitIndex.UnitlessUnit;
			}
		}

		/// <summary>
		/// GetValue returns either the cached double or a computed double, so this unboxing holds
		/// in both branches.
		/// </summary>
		public double GetDoubleValue(int position)
		{
			return ((double)GetValue(position));
		}

	}

	#endregion

	#region ElementSymbologyColorCodingOptionsField Class

	/// <summary>
	/// Integer field that exposes the definition's ElementSymbologyColorCodingOptions enum value.
	/// </summary>
	public class ElementSymbologyColorCodingOptionsField : ElementListManagerEditFieldBase
	{
		public ElementSymbologyColorCodingOptionsField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}

		public override string Name
		{
			get
			{
				return "ColorCodingOptions";
			}
		}

		/// <summary>
		/// The default is the enum member Color, boxed as the enum type rather than as an int.
		/// </summary>
		public override object DefaultValue
		{
			get
			{
				return ElementSymbologyColorCodingOptions.Color;
			}
		}

		public override object GetValue(int position)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			return (definition.ColorCodingOptions);
		}

		public override void SetValue(int position, object value)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			// value must be a boxed ElementSymbologyColorCodingOptions or a boxed value of its
			// underlying integer type; other types throw on the cast.
			definition.ColorCodingOptions = (ElementSymbologyColorCodingOptions)value;
		}
	}

	#endregion

	#region ElementSymbologyAboveRangeSize Class

	/// <summary>
	/// Real-valued field for the definition's AboveRangeSize. A new row defaults to 1.0.
	/// </summary>
	public class ElementSymbologyAboveRangeSizeField : ElementListManagerEditFieldBase
	{
		public ElementSymbologyAboveRangeSizeField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Real;
			}
		}

		public override string Name
		{
			get
			{
				return "AboveRangeSize";
			}
		}

		public override object DefaultValue
		{
			get
			{
				return 1.0;
			}
		}

		public override object GetValue(int position)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			return (definition.AboveRangeSize);
		}

		public override void SetValue(int position, object value)
		{
			ElementSymbologyColorCodingDefinition definition;
			definition = (ElementSymbologyColorCodingDefinition)Manager.ElementAt(position);
			definition.AboveRangeSize = (double)value;
		}
	}

	#endregion

	#region ElementSymbologyDefinition Class

	/// <summary>
	/// Base for element symbology children that belong to a field and may be limited to a selection
	/// set. A null SelectedElementIDs means no explicit ID list; ReadElement sets null when no IDs
	/// are stored and all elements are selected.
	/// </summary>
	public abstract class ElementSymbologyDefinition : ElementSymbologyChild
	{		
		#region Private Data Member

		/// <summary>
		/// Starts as a text field named "Label" with a localized label. ReadElement replaces it
		/// with the field name and data type read from the file.
		/// </summary>
		private FieldNameProperties m_fieldName = new ModelingElementFieldNameProperties("Label", TextManager.Current["hms.ElementSymbologyDefinitionFieldNamePropertiesLabel"], FieldDataType.Text);
		/// <summary>
		/// Starts as the manager's invalid ID. RepopulateSelectedIDs treats any negative value as
		/// "no selection set".
		/// </summary>
		private int m_selectionSet = SymbologyDefinitionsManager.InvalidSelectionSetID;
		private HmIDCollection m_selectedElementIDs = null;
		/// <summary>
		/// True by default; when true, WriteElement writes no SelectedElementIDs attribute.
		/// </summary>
		private bool m_AllElementsSelected = true;

		#endregion

		#region Constructors

		public ElementSymbologyDefinition(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager)
			: base(id, manager, defaultLabel, symbologyDefinitionsManager)
		{
		}
		#endregion

		#region ElementSymbology Overrides

		/// <summary>
		/// Runs base.InitializeFrom first and only then checks the type, so a child of the wrong
		/// type has already passed through the base initialization when ArgumentException is
		/// thrown.
		/// </summary>
		public override void InitializeFrom(ElementSymbologyChild child)
		{
			base.InitializeFrom(child);
			if (!(child is ElementSymbologyDefinition))
			{
				throw new ArgumentException("The given parameter is not of type ElementSymbologyDefinition.");
			}			
		}

		/// <summary>
		/// Collides only when the base collision test passes and both definitions use the same
		/// field name and field data type. A child that is not an ElementSymbologyDefinition never
		/// collides, whatever the base returns.
		/// </summary>
		public override bool CollidesWith(ElementSymbologyChild child)
		{
			bool collides = base.CollidesWith(child);
			if (!(child is ElementSymbologyDefinition))
			{
				return (false);
			}
			ElementSymbologyDefinition elementSymbologyDefinition = (ElementSymbologyDefinition)child;
			// Name is compared with ==, which is an ordinal, case-sensitive string comparison.
			return (collides && this.FieldName.Name == elementSymbologyDefinition.FieldName.Name && this.FieldName.FieldDataType == elementSymbologyDefinition.FieldName.FieldDataType);  
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Rebuilds SelectedElementIDs from the current project's selection set, keeping only IDs
		/// of this symbology's element type.
		/// </summary>
		public void RepopulateSelectedIDs(IDomainApplicationModel domainApplicationModel)
		{
			// Any negative selection set ID clears the list to null and skips the project lookup.
			if (SelectionSet < 0)
			{
				this.SelectedElementIDs = null;
				return;
			}
			IDomainProject project = (IDomainProject)domainApplicationModel.ProjectManager.CurrentProject;
			IDomainElementManager mgr = DomainElementManager(ElementTypeID, project);
			IDomainDataSet dataSet = mgr.DomainDataSet;
			int elementTypeID = ElementTypeID;
			HmIDCollection elementIDs = null;
			try
			{
				// All later work is in the try block, so any failure in lookup or filtering falls
				// through to the catch fallback.
				HmIDCollection ids = MappingLibrary.GetSelectionSetIds(domainApplicationModel, SelectionSet);
				// Capacity is the smaller of the two counts, because no more IDs than either can
				// survive the filter.
				this.SelectedElementIDs = new HmIDCollection(Math.Min(ids.Count, mgr.Count));
				IHmIDToObjectDictionary hashTable = null;
				// When the selection set is larger than the element manager, each ID is checked
				// against a lookup built from the manager's own IDs. Otherwise each ID's element
				// type is asked of the data set. For example, a set of 10,000 IDs against 500
				// elements builds a 500-entry table.
				if (ids.Count > mgr.Count)
				{
					elementIDs = mgr.ElementIDs();
					hashTable = new HmIDToObjectHashtable(elementIDs.Count);
					for (int i = 0; i < elementIDs.Count; i++)
					{
						hashTable[elementIDs[i]] = i;
					}
				}

				// Keeps the selection set's order and adds any duplicates it contains; no
				// de-duplication happens here.
				for (int i = 0; i < ids.Count; i++)
				{
					if (hashTable != null)
					{
						if (hashTable.Contains(ids[i]))
						{
							this.SelectedElementIDs.Add(ids[i]);
						}
					}
					else if (dataSet.DomainElementTypeID(ids[i]) == elementTypeID)
					{
						this.SelectedElementIDs.Add(ids[i]);
					}
				}

			}
			catch
			{
				// On any exception, falls back to every element ID of the manager. It reuses the
				// list already fetched for the lookup table when the failure came after that list
				// was built.
				this.SelectedElementIDs = (elementIDs != null) ? elementIDs : mgr.ElementIDs();
			}			
		}		

		#endregion

		#region Storage
		/// <summary>
		/// Reads the attributes written by WriteElement. The stream must be an
		/// IStorageXmlReadStream, or the cast throws.
		/// </summary>
		public override void ReadElement(IStorageReadStream astream, int aiVersion)
		{
			base.ReadElement(astream, aiVersion);
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			string fieldName = stream.ReadStringAttribute("FieldName");
			// A missing data type defaults to Real.
			int fieldDataType = stream.ReadIntAttribute("FieldDataType", (int)FieldDataType.Real);
			// The field is rebuilt from the stored name with an empty label; the original label is
			// not stored.
			this.FieldName = new GenericFieldNameProperties(fieldName, string.Empty, (FieldDataType)fieldDataType);			
			this.SelectionSet = stream.ReadIntAttribute("SelectionSetID", SymbologyDefinitionsManager.InvalidSelectionSetID);
			this.HasAllElementsSelected = stream.ReadBooleanAttribute("HasAllElementsSelected", true);
			// An absent attribute reads as an empty string, which produces no IDs in either
			// format.
			string bits = stream.ReadStringAttribute("SelectedElementIDs", string.Empty);						
			this.SelectedElementIDs = new HmIDCollection();
			int selectedElementCount = 0;

			//newer file formats contain the actual ID's while older ones contain the bits to get the ID's
			if (aiVersion <= 4)
			{
				// Legacy data holds the IDs as raw bytes packed into a string, four bytes per ID.
				byte[] bytes = System.Text.Encoding.Default.GetBytes(bits);
				// Integer division drops trailing bytes, so 10 bytes give 2 IDs and the last 2
				// bytes are ignored.
				selectedElementCount = bytes.Length / sizeof(Int32); //the size of Int32

				// With a negative selection set no IDs are added, but selectedElementCount keeps
				// the byte-derived count, so the null handling below does not apply and an empty
				// collection remains.
				if (SelectionSet >= 0)
				{
					int elementID;
					//make sure we don't add items twice.
					System.Collections.Generic.Dictionary<Int32, object> hashTable = new System.Collections.Generic.Dictionary<Int32, object>(selectedElementCount);
					for (int i = 0; i < selectedElementCount; i++)
					{
						// Combines the four bytes of the group with weights of 255 cubed, 255
						// squared, 255 and 1.
						elementID = bytes[i * sizeof(Int32)] * (int)Math.Pow(255, 3) +
										bytes[(i * sizeof(Int32)) + 1] * (int)Math.Pow(255, 2) +
										bytes[(i * sizeof(Int32)) + 2] * 255 +
										bytes[(i * sizeof(Int32)) + 3];
						if (!hashTable.ContainsKey(elementID))
						{
							this.SelectedElementIDs.Add(elementID);
							hashTable.Add(elementID, null);
						}
					}
				}
			}
			else
			{
				// Splitting on single spaces matches the output of WriteElement. Empty or
				// non-numeric tokens fail TryParse and are skipped, so "3  7" still yields 3 and
				// 7.
				string[] elementIDs = bits.Split(' ');
				for (int i = 0; i < elementIDs.Length; i++)
				{
					int elementID;
					if (int.TryParse(elementIDs[i], out elementID))
					{
						this.SelectedElementIDs.Add(elementID);
					}
				}
				// Unlike the legacy branch, the count here is the number of IDs actually parsed.
				selectedElementCount = this.SelectedElementIDs.Count;
			}
			// From version 2, an empty list becomes null only when all elements are selected; an
			// empty list with HasAllElementsSelected false stays an empty collection.
			if (aiVersion >= 2)
			{
				if (selectedElementCount == 0)
				{
					if (this.HasAllElementsSelected)
					{
						this.SelectedElementIDs = null;
						return;
					}
				}
			}
			else
			{
				//properly handle older files
				if (selectedElementCount == 0)
				{
					// Before version 2 there is no HasAllElementsSelected distinction here, so an
					// empty list always becomes null.
					this.SelectedElementIDs = null;
				}
			}
		}

		/// <summary>
		/// Writes the attributes that ReadElement reads. The ID list is written in the
		/// space-separated form, which ReadElement parses for versions above 4.
		/// </summary>
		public override void WriteElement(IStorageWriteStream astream)
		{
			base.WriteElement(astream);
			IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
			stream.WriteAttribute("FieldName", FieldName.Name);
			stream.WriteAttribute("FieldDataType", (int)FieldName.FieldDataType);
			stream.WriteAttribute("SelectionSetID", SelectionSet);
			stream.WriteAttribute("HasAllElementsSelected", HasAllElementsSelected);
			// The ID list is written only when not all elements are selected, so a reader gets the
			// default empty string and, with HasAllElementsSelected true, ends with a null list.
			if (!HasAllElementsSelected)
			{
				// A null list is replaced by an empty collection on this object, so writing
				// changes the in-memory state.
				if (this.SelectedElementIDs == null)
				{
					this.SelectedElementIDs = new HmIDCollection();
				}
				StringBuilder builder = new StringBuilder();
				for (int i = 0; i < this.SelectedElementIDs.Count; i++)
				{
					builder.Append(SelectedElementIDs[i].ToString() + " ");
				}
				// TrimEnd removes the trailing space, so IDs 3 and 7 are written as "3 7", and an
				// empty list is written as "".
				stream.WriteAttribute("SelectedElementIDs", builder.ToString().TrimEnd());
			}			
		}

		/// <summary>
		/// Follows a schema rename of this definition's field, keeping the field data type. Update
		/// types other than Change leave the field as it is.
		/// </summary>
		public virtual void UpdatedPersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
		{
			IUpdatedFieldInformation updatedFieldInfo = schemaUpdateResults.GetUpdatedDomainFieldInformation(ElementTypeID, this.FieldName.Name);
			// updatedFieldInfo is used without a null check, so the schema results must return an
			// entry for this element type and field name.
			if (updatedFieldInfo.FieldUpdateType == FieldUpdateTypeEnum.Change)
			{
				FieldName = new GenericFieldNameProperties(updatedFieldInfo.NewFieldName, string.Empty, this.FieldName.FieldDataType);
			}
		}
		#endregion

		#region Public Properties

		public FieldNameProperties FieldName
		{
			get
			{
				return (m_fieldName);
			}
			set
			{
				m_fieldName = value;
			}
		}

		public int SelectionSet
		{
			get
			{
				return (m_selectionSet);
			}
			set
			{
				m_selectionSet = value;
			}
		}

		/// <summary>
		/// Null and empty carry different meanings: see ReadElement for when each is produced.
		/// </summary>
		public HmIDCollection SelectedElementIDs
		{
			get
			{
				return m_selectedElementIDs;
			}
			set
			{
				m_selectedElementIDs = value;
			}
		}

		public bool HasAllElementsSelected
		{
			get
			{
				return m_AllElementsSelected;
			}
			set
			{
				m_AllElementsSelected = value;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Reports whether fieldName matches, by exact case-sensitive name, any field in the
		/// regular or result collections. Regular fields are searched first and the first match
		/// ends the search.
		/// </summary>
		protected static bool DoesElementTypeSupportField(string fieldName, FieldCollection regularFields, FieldCollection resultFields)
		{
			for (int i = 0; i < regularFields.Count; i++)
			{
				if (regularFields[i].Name == fieldName)
				{
					return true;
				}
			}
			for (int i = 0; i < resultFields.Count; i++)
			{
				if (resultFields[i].Name == fieldName)
				{
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Resolves the element manager for an element type through the project's domain data set.
		/// </summary>
		protected IDomainElementManager DomainElementManager(int elementTypeID, IDomainProject project)
		{
			IDomainDataSet dataSet = project.DomainDataSet;
			return dataSet.DomainElementManager(elementTypeID);
		}

		#endregion
		/// <summary>
		/// Subclasses copy their own settings from a definition of the same kind.
		/// </summary>
		public abstract void CopyProperties(ElementSymbologyDefinition asourceDefinition);
		/// <summary>
		/// Subclasses report whether the definition still applies to the given project.
		/// </summary>
		public abstract bool IsValid(IDomainProject project);

	}

	#endregion

	#region ElementSymbologyFieldNameField Class

	/// <summary>
	/// Exposes a definition's FieldNameProperties as a text field. The value passed to SetValue
	/// must be a FieldNameProperties, not a plain string.
	/// </summary>
	public class ElementSymbologyFieldNameField : ElementListManagerEditFieldBase
	{
		public ElementSymbologyFieldNameField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Text;
			}
		}

		public override string Name
		{
			get
			{
				return "FieldName";
			}
		}

		public override object DefaultValue
		{
			get
			{
				// The default is the plain string "ElementID", while GetValue returns a
				// FieldNameProperties object.
				return "ElementID";
			}
		}

		public override object GetValue(int position)
		{
			object element = Manager.ElementAt(position);
			return ((ElementSymbologyDefinition)element).FieldName;
		}

		public override void SetValue(int position, object value)
		{
			object element = Manager.ElementAt(position);
			((ElementSymbologyDefinition)element).FieldName = (FieldNameProperties)value;
		}
	}

	#endregion

	#region ElementSymbologySelectionSetField Class

	/// <summary>
	/// Integer field for a definition's selection set ID. The default is the invalid ID, which
	/// RepopulateSelectedIDs treats as no selection set.
	/// </summary>
	public class ElementSymbologySelectionSetField : ElementListManagerEditFieldBase
	{
		public ElementSymbologySelectionSetField(IElementListManager manager)
			: base(manager)
		{
		}

		public override FieldDataType FieldDataType
		{
			get
			{
				return FieldDataType.Integer;
			}
		}

		public override string Name
		{
			get
			{
				return "SelectionSet";
			}
		}

		public override object DefaultValue
		{
			get
			{
				return (SymbologyDefinitionsManager.InvalidSelectionSetID);
			}
		}

		public override object GetValue(int position)
		{
			object element = Manager.ElementAt(position);
			return ((ElementSymbologyDefinition)element).SelectionSet;
		}

		public override void SetValue(int position, object value)
		{
			object element = Manager.ElementAt(position);
			((ElementSymbologyDefinition)element).SelectionSet = (int)value;
		}
	}

	#endregion

	#region ElementSymbologyElementType Class

	/// <summary>
	/// Base for symbology tied to one element type. Its display and zoom settings are held in the
	/// current symbology definition's data, not in fields of this object.
	/// </summary>
	public abstract class ElementSymbologyElementType : ElementSymbology
	{
		public ElementSymbologyElementType(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager)
			: base(id, manager, defaultLabel, symbologyDefinitionsManager)
		{
		}

		/// <summary>
		/// Chains to the first constructor so that the base is fully constructed before
		/// DefaultColor and DisplayStyle are written through the current definition data.
		/// </summary>
		public ElementSymbologyElementType(int id, IElementListManager manager, string defaultLabel, SymbologyDefinitionsManager symbologyDefinitionsManager,
			System.Drawing.Color defaultColor, SymbolStyle displayStyle)
			: this(id, manager, defaultLabel, symbologyDefinitionsManager)
		{
			this.DefaultColor = defaultColor;
			this.DisplayStyle = displayStyle;
		}

		/// <summary>
		/// Label is always reset to the localized name of the element type, whatever the stream
		/// contains.
		/// </summary>
		public override void ReadElement(IStorageReadStream astream, int aiVersion)
		{
			base.ReadElement(astream, aiVersion);
			IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
			Label = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeID)];
			// Before version 3 the display and zoom settings were stored on this element, so they
			// are read here and written into the current definition data. From version 3 they are
			// not read by this method.
			if (aiVersion < 3)
			{
				// DefaultColor has no fallback value, unlike the attributes read after it.
				DefaultColor = System.Drawing.Color.FromArgb(stream.ReadIntAttribute("DefaultColor"));
				DisplayStyle = (SymbolStyle)stream.ReadIntAttribute("DisplayStyle", (int)SymbolStyle.UseOriginal);		
				// A stored UseCurrent is loaded as UseOriginal.
				if (DisplayStyle == SymbolStyle.UseCurrent)
				{
					DisplayStyle = SymbolStyle.UseOriginal;
				}
				// Missing zoom attributes default to disabled, a range of 0 to 10000, and
				// thresholds applied to symbols, decorations and annotation.
				ZoomDependentVisibilityEnabled = stream.ReadBooleanAttribute("ZoomDependentVisibilityEnabled", false);
				MinimumZoomThreshold = stream.ReadDoubleAttribute("MinimumZoomThreshold", 0.0);
				MaximumZoomThreshold = stream.ReadDoubleAttribute("MaximumZoomThreshold", 10000.0);
				ApplyZoomThresholdToLayerSymbol = stream.ReadBooleanAttribute("ApplyZoomThresholdToLayerSymbol", true);
				ApplyZoomThresholdToDecorations = stream.ReadBooleanAttribute("ApplyZoomThresholdToDecorations", true);
				ApplyZoomThresholdToAnnotation = stream.ReadBooleanAttribute("ApplyZoomThresholdToAnnotation", true);
			}
		}

		/// <summary>
		/// Adds nothing beyond the base, so the pre-version-3 attributes read above are never
		/// written back by this class.
		/// </summary>
		public override void WriteElement(IStorageWriteStream astream)
		{
			base.WriteElement(astream);
		}

		#region Public Properties

		/// <summary>
		/// Every property below reads and writes the current symbology definition's element type
		/// data, so its value changes when the current definition changes.
		/// </summary>
		public System.Drawing.Color DefaultColor
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().DefaultColor);				
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().DefaultColor = value;				
			}
		}

		public SymbolStyle DisplayStyle
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().DisplayStyle);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().DisplayStyle = value;
			}
		}

		public bool ZoomDependentVisibilityEnabled
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().ZoomDependentVisibilityEnabled);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().ZoomDependentVisibilityEnabled = value;
			}
		}

		public double MinimumZoomThreshold
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().MinimumZoomThreshold);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().MinimumZoomThreshold = value;
			}
		}

		public double MaximumZoomThreshold
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().MaximumZoomThreshold);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().MaximumZoomThreshold = value;
			}
		}

		public bool ApplyZoomThresholdToLayerSymbol
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().ApplyZoomThresholdToLayerSymbol);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().ApplyZoomThresholdToLayerSymbol = value;
			}
		}

		public bool ApplyZoomThresholdToDecorations
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().ApplyZoomThresholdToDecorations);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().ApplyZoomThresholdToDecorations = value;
			}
		}

		public bool ApplyZoomThresholdToAnnotation
		{
			get
			{
				return (GetCurrentSymbologyDefinitionElementTypeData().ApplyZoomThresholdToAnnotation);
			}
			set
			{
				GetCurrentSymbologyDefinitionElementTypeData().ApplyZoomThresholdToAnnotation = value;
			}
		}
		#endregion

		/// <summary>
		/// Casts the current definition data; data of any other type throws InvalidCastException.
		/// </summary>
		protected SymbologyDefinitionElementTypeDataBase GetCurrentSymbologyDefinitionElementTypeData()
		{
			return ((SymbologyDefinitionElementTypeDataBase)GetCurrentSymbologyDefinitionData());
		}
		/// <summary>
		/// For each existing symbology definition, adds this symbology's data to it, then marks
		/// that data as both active and visible.
		/// </summary>
		protected override void AddSymbologyDefinitionDataToAllExistingSymbologyDefinitions()
		{
			this.SymbologyDefinitionsManager.ForEachSymbologyDefinition(delegate(SymbologyDefinition symbologyDefinition)
			{
				AddSymbologyDefinitionDataToSymbologyDefinition(symbologyDefinition);
				SymbologyDefinitionDataBase symbologyDefinitionData = GetSymbologyDefinitionData(symbologyDefinition);
				// The flags are set after AddSymbologyDefinitionDataToSymbologyDefinition, because
				// GetSymbologyDefinitionData reads the data that call has just added.
				symbologyDefinitionData.Active = true;
				symbologyDefinitionData.Visible = true;					
			});
		}
	}
	#endregion
}
