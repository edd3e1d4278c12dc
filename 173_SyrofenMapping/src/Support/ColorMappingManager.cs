/*
 * Owns an ordered list of ColorMapping elements and the columns used to edit them. It also saves
 * and loads the list as XML. FieldDataType decides the runtime type of every CompareValue:
 * NewElement, Read, Write, sorting and ToString all branch on it, so it must be set before
 * elements are created or read. The storage unit is kept on the CompareValue field, which is found
 * by its position in the supported-field list. Transparency is applied by the colour-name field
 * when it writes colours.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Storage;
using Syrofen.Framework.Manager;

namespace Syrofen.Mapping.Support
{
    public class ColorMappingManager : OrderedElementListManagerBase, IStorageElement
    {
        /// <summary>
        /// Only stored and returned here; nothing in this class reads it.
        /// </summary>
        private int                    m_Position;
        private double                 m_Transparency;
        private FieldDataType          m_fieldDataType;

        public ColorMappingManager(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// An in-place exchange sort in ascending CompareValue order, used only for Real data. Swap
        /// exchanges values between the two element objects rather than moving them. Each element
        /// therefore keeps its list position and ID while its compare value, colour and size travel
        /// together. For values 3, 1, 2: after i=0 they are 1, 3, 2; after i=1 they are 1, 2, 3.
        /// </summary>
        public void SortDoubleElements()
        {
            if (FieldDataType != FieldDataType.Real)
            {
                return;
            }

            IList elements = this.Elements();
            int i;
            int j;
            int sort = elements.Count;

            for (i = 0; i < sort - 1; ++i)
            {
                ColorMapping elements1 = (ColorMapping)elements[i];
                for (j = i+ 1; j < sort; ++j)
                {
                    ColorMapping elements2 = (ColorMapping)elements[j];
                    // Both values must be boxed doubles for this unboxing cast. Read stores
                    // doubles for Real, but a value set as an int would throw here.
                    if ((double)elements1.CompareValue > (double)elements2.CompareValue)
                    {
                        this.Swap(elements1, elements2);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses only the colour and size sequence, leaving compare values in place. For colours
        /// A, B, C on values 1, 2, 3 the result is C, B, A on 1, 2, 3. Both arrays are snapshotted
        /// first so the reversal does not read values already overwritten.
        /// </summary>
        public virtual void InvertColorsAndSize()
        {
	        IList elements = this.Elements();

            double[] newSizes  = new double[elements.Count];
            int[]    newColors = new int[elements.Count];

            for (int i = 0; i < elements.Count; i++)
            {
                newSizes[i]  = ((ColorMapping)elements[i]).SymbolSize;
                newColors[i] = ((ColorMapping)elements[i]).Color;
            }

            Array.Reverse(newSizes);
            Array.Reverse(newColors);

            for (int i = 0; i < elements.Count; i++)
            {
                ((ColorMapping)elements[i]).SymbolSize = newSizes[i];
                ((ColorMapping)elements[i]).Color      = newColors[i];
            }
        }

        /// <summary>
        /// Index 2 is the ColorMappingCompareValueField only because InitializeSupportedFields adds
        /// it third. Reordering that list breaks this cast and GetValueStorageUnit.
        /// </summary>
        public void SetValueStorageUnit(UnitConversionManager.UnitIndex storageUnitIndex)
        {
            ColorMappingCompareValueField field = (ColorMappingCompareValueField)this.SupportedFields()[2];
            field.DynamicStorageUnitIndex = storageUnitIndex;
        }

        public UnitConversionManager.UnitIndex GetValueStorageUnit()
        {
            ColorMappingCompareValueField field = (ColorMappingCompareValueField)this.SupportedFields()[2];
            return field.DynamicStorageUnitIndex;
        }

        /// <summary>
        /// Checks every pair, so a list is sorted only if no earlier value exceeds a later one.
        /// Non-Real data types always report true, as do empty and single-element lists.
        /// </summary>
        public bool IsSorted
        {
            get
            {
                if (FieldDataType == FieldDataType.Real)
                {
                    IList elements = this.Elements();
                    int i;
                    int j;
                    int sort = elements.Count;
                    for (i = 0; i < sort - 1; ++i)
                    {
                        for (j = i + 1; j < sort; ++j)
                        {
                            if ((double)((ColorMapping)elements[i]).CompareValue > (double)((ColorMapping)elements[j]).CompareValue)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
        }

        public int Position
        {
            get
            {
                return m_Position;
            }
            set
            {
                m_Position = value;
            }
        }

        /// <summary>
        /// Expected in 0..1 by the colour-name field, which converts it to alpha as 255 × (1 −
        /// Transparency).
        /// </summary>
        public double Transparency
        {
            get
            {
                return m_Transparency;
            }
            set
            {
                m_Transparency = value;
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return m_fieldDataType;
            }
            set
            {
                m_fieldDataType= value;
            }
        }

        /// <summary>
        /// Also unboxes the first CompareValue as a double, so it carries the same Real-only
        /// requirement as SortDoubleElements.
        /// </summary>
        protected virtual void Swap(ColorMapping aelements1, ColorMapping aelements2)
        {
            double temp = (double)aelements1.CompareValue;
            aelements1.CompareValue = aelements2.CompareValue;
            aelements2.CompareValue = temp;

            int    temp2= aelements1.Color;
            aelements1.Color = aelements2.Color;
            aelements2.Color = temp2;

            double temp3 = aelements1.SymbolSize;
            aelements1.SymbolSize = aelements2.SymbolSize;
            aelements2.SymbolSize = temp3;
        }

        protected override void InitializeNewElement(int position)
        {
            // Do nothing. This method is an override.
        }

        /// <summary>
        /// Picks a default CompareValue per data type: true, 0 (int), or empty text. Other types,
        /// including Real and Integer, keep ColorMapping's 0.0 double default.
        /// </summary>
        protected override IElementListManagerElement NewElement()
        {
            ColorMapping newElement = NewColorMapping(GetNextID());

            if (m_fieldDataType == FieldDataType.Boolean)
            {
                newElement.CompareValue = true;
            }
            else if (m_fieldDataType == FieldDataType.PowerUnitizedEnumerated || m_fieldDataType == FieldDataType.Enumerated)
            {
                newElement.CompareValue = 0;
            }
            else if (m_fieldDataType == FieldDataType.Text || m_fieldDataType == FieldDataType.MutableChoice)
            {
                newElement.CompareValue = string.Empty;
            }

            return newElement;
        }

        protected virtual ColorMapping NewColorMapping(int id)
        {
            return new ColorMapping(id, this);
        }

        protected override void InitializeSupportedFields()
        {
            this.SupportedFields().Clear();

            this.SupportedFields().Add(new ColorMappingIDField(this));
            this.SupportedFields().Add(new ColorMappingLabelField(this));
            this.SupportedFields().Add(new ColorMappingCompareValueField(this));
            this.SupportedFields().Add(new ColorMappingCompareExactValueField(this));
            this.SupportedFields().Add(new ColorMappingCompareTextValueField(this));
            this.SupportedFields().Add(new ColorMappingColorField(this));
            this.SupportedFields().Add(new ColorMappingColorNameField(this));
            this.SupportedFields().Add(new ColorMappingSymbolSizeField(this));
        }

        #region IStorageElement Members

        public virtual int Id
        {
            get
            {
                return -1;
            }
        }

        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        public string Name
        {
            get 
            { 
                return "ColorMappingManager"; 
            }
        }

        public int Version
        {
            get
            {
                return 2;
            }
        }

        public void PostRead()
        {
        }

        /// <summary>
        /// Rebuilds the list from XML. It clears the elements, restores the storage unit (unitless
        /// if absent) and reads CountOfColorMappings children. Each child is appended with Add,
        /// then the reader moves to the next node, which must be named ColorMapping or a
        /// StorageException is thrown. ElementAt(i) relies on the list being empty after the Clear,
        /// so new element i sits at index i. FieldDataType must already be set: it picks both the
        /// NewElement defaults and how CompareValue is parsed.
        /// </summary>
        public virtual void Read(IStorageReadStream astream, int aiVersion)
        {
            this.Elements().Clear();

            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            Unit storageUnit = stream.ReadUnitAttribute("StorageUnit", Unit.UnitlessUnit);
            this.SetValueStorageUnit(UnitConversionManager.Current.UnitIndexFor(storageUnit));

            int count = stream.ReadIntAttribute("CountOfColorMappings", 0);

            for (int i = 0; i < count; i++)
            {
                this.Add();
                stream.NextContentNode();

                if (stream.Name != "ColorMapping")
                {
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingColorMapping"]);
                }

                ((ColorMapping)this.ElementAt(i)).Color = stream.ReadIntAttribute("Color");
                ((ColorMapping)this.ElementAt(i)).SymbolSize = stream.ReadDoubleAttribute("SymbolSize", 1.0);

                // Integer data is read back as a double, matching Write, which widens ints to
                // double. Data types not listed keep the default from NewElement.
                switch (FieldDataType)
                {
                    case FieldDataType.Boolean:
                        ((ColorMapping)this.ElementAt(i)).CompareValue = stream.ReadBooleanAttribute("CompareValue", false);
                        break;
                    case FieldDataType.Enumerated:
                    case FieldDataType.PowerUnitizedEnumerated:
                        ((ColorMapping)this.ElementAt(i)).CompareValue = stream.ReadIntAttribute("CompareValue", 0);
                        break;
                    case FieldDataType.Text:
                    case FieldDataType.MutableChoice:
                        ((ColorMapping)this.ElementAt(i)).CompareValue = stream.ReadStringAttribute("CompareValue", string.Empty);
                        break;
                    case FieldDataType.Integer:
                    case FieldDataType.Real:
                    case FieldDataType.TimeOfDay:
                        ((ColorMapping)this.ElementAt(i)).CompareValue = stream.ReadDoubleAttribute("CompareValue", 0.0);
                        break;
                    case FieldDataType.PowerUnitizedDouble:
                        ((ColorMapping)this.ElementAt(i)).CompareValue = stream.ReadDoubleAttribute("CompareValue", 0.0);
                        break;
                    default:
                        break;
                }
            }

            // Advances the reader one more node after the last ColorMapping child, but only when
            // at least one was read.
            if (count > 0)
            {
                stream.NextContentNode();
            }
        }

        /// <summary>
        /// Writes the storage unit, the count, then one ColorMapping element per entry with Color,
        /// SymbolSize and a CompareValue formatted for FieldDataType. The attribute names match
        /// those Read expects.
        /// </summary>
        public virtual void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            stream.WriteAttribute("StorageUnit", UnitConversionManager.Current.UnitAt(this.GetValueStorageUnit()));
            stream.WriteAttribute("CountOfColorMappings", this.Count);

            foreach (IElementListManagerElement element in this.Elements())
            {
                ColorMapping colorMapping = (ColorMapping)element;
                stream.WriteStartElement("ColorMapping");
                stream.WriteAttribute("Color", colorMapping.Color);
                stream.WriteAttribute("SymbolSize", colorMapping.SymbolSize);

                switch (FieldDataType)
                {
                    case FieldDataType.Boolean:
                        stream.WriteAttribute("CompareValue", (bool)colorMapping.CompareValue);
                        break;
                    case FieldDataType.Enumerated:
                    case FieldDataType.PowerUnitizedEnumerated:
                        stream.WriteAttribute("CompareValue", Convert.ToInt32(colorMapping.CompareValue));
                        break;
                    case FieldDataType.Text:
                    case FieldDataType.MutableChoice:
                        stream.WriteAttribute("CompareValue", colorMapping.CompareValue.ToString());
                        break;
                    case FieldDataType.Integer:
                    case FieldDataType.Real:
                    case FieldDataType.TimeOfDay:
                        // CompareValue may hold an int or a double for these types. Both are
                        // written as a double, so an int 5 is saved as 5.0.
                        double value;
                        if (colorMapping.CompareValue is int)
                        {
                            value = (int)colorMapping.CompareValue;
                        }
                        else
                        {
                            value = (double)colorMapping.CompareValue;
                        }
                        stream.WriteAttribute("CompareValue", value);
                        break;
                    case FieldDataType.PowerUnitizedDouble:
                        // A non-double value writes no CompareValue attribute, and Read then falls
                        // back to 0.0.
                        if (colorMapping.CompareValue is double)
                        {
                            stream.WriteAttribute("CompareValue", (double)colorMapping.CompareValue);
                        }
                        break;
                    default:
                        break;
                }

                stream.WriteEndElement();
            }
        }

        #endregion

        /// <summary>
        /// Produces a table as text. The first line is a header of localized labels (value,
        /// optional unit, colour, size), and each mapping adds one line from ColorMapping.ToString
        /// with the same flags. With hasUnits set, formatter must be non-null, because
        /// DisplayUnitLabel is read without a check.
        /// </summary>
        public string ToString(IField field, NumericFormatter formatter, bool hasUnits, bool exactCompareValue, bool color, bool size)
        {
            StringBuilder sb = new StringBuilder((Count+1) * 50);

            if (exactCompareValue)
            {
                sb.Append(TextManager.Current["CompareExactValueFieldLabel"]);
            }
            else
            {
                sb.Append(TextManager.Current["CompareValueFieldLabel"]);
            }

            if (hasUnits)
            {
                sb.Append(' ');
                sb.Append(formatter.DisplayUnitLabel);
            }

            if (color)
            {
                sb.Append(", ");
                sb.Append(TextManager.Current["ColorNameFieldLabel"]);
            }

            if (size)
            {
                sb.Append(", ");
                sb.Append(TextManager.Current["SymbolSizeFieldLabel"]);
            }

            foreach (IElementListManagerElement element in this.Elements())
            {
                ColorMapping mapping = (ColorMapping)element;

                sb.AppendLine();
                sb.Append(mapping.ToString(field,formatter, color, size));
            }

            return sb.ToString();
        }
    }
}
