/*
 * Generates sequential labels for one element type each, built as prefix, then zero-padded
 * counter, then suffix, and keeps those generators per project. ElementLabelGenerator holds the
 * counter state and can re-derive its next value from labels already present in a domain dataset.
 * ElementLabelGeneratorManager stores generators twice, in a dictionary keyed by element type id
 * and in the base element list, and exposes their properties as fields for table editing. Storage
 * goes through Read and Write on an XML stream, and LoadFrom, which merges a second manager built
 * from a settings file into this one.
 */
#region Using Directives
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;

using Syrofen.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// The paramaterization of an element label.
    /// </summary>
    public class ElementLabelGenerator : INamable, ILabeled
    {
        #region Constants
        /// <summary>
        /// These defaults fill constructor arguments that are left out, and also stand in for
        /// attributes missing from stored data in the manager's Read.
        /// </summary>
        public static readonly bool DEFAULT_ON = true;
        public static readonly int DEFAULT_DIGITS = 1;
        public static readonly int DEFAULT_INCREMENT = 1;
        public static readonly int DEFAULT_NEXT = 1;
        public static readonly string DEFAULT_PREFIX = String.Empty;
        public static readonly string DEFAULT_SUFFIX = String.Empty;
        #endregion

        #region Fields
        bool m_boolOn;
        int m_intDigits;
        int m_intElementTypeId;
        int m_intIncrement;
        int m_intNext;
        string m_stringName;
        /// <summary>
        /// Cached numeric format for Next, built lazily from Digits and cleared whenever Digits
        /// changes.
        /// </summary>
        string m_stringNextFormat;
        string m_stringPrefix;
        string m_stringSuffix;
        #endregion

        #region Constructors
        /// <summary>
        /// Uses one digit, increment 1, next 1, an empty suffix and on; for example, prefix "P"
        /// gives labels "P1", "P2", "P3" and so on.
        /// </summary>
        public ElementLabelGenerator(int aiElementTypeId, string astringName, string astringPrefix)
            : this( aiElementTypeId,
                    astringName,
                    DEFAULT_DIGITS,
                    DEFAULT_INCREMENT,
                    DEFAULT_NEXT,
                    astringPrefix,
                    DEFAULT_SUFFIX)
        {
        }

        public ElementLabelGenerator(int aiElementTypeId, string astringName, int aiDigits,
                                     int aiIncrement, int aiNext, string astringPrefix,
                                     string astringSuffix)
        : this( aiElementTypeId, astringName, aiDigits, aiIncrement, aiNext,
                astringPrefix, astringSuffix, DEFAULT_ON )
        {
        }

        /// <summary>
        /// Values are stored as given with no range checks; the format cache starts empty and is
        /// built on first use.
        /// </summary>
        public ElementLabelGenerator(int aiElementTypeId, string astringName, int aiDigits,
                                     int aiIncrement, int aiNext, string astringPrefix,
                                     string astringSuffix, bool aboolOn)
        {
            m_intElementTypeId = aiElementTypeId;
            m_stringName = astringName;
            m_intDigits = aiDigits;
            m_intIncrement = aiIncrement;
            m_intNext = aiNext;
            m_stringPrefix = astringPrefix;
            m_stringSuffix = astringSuffix;
            m_boolOn = aboolOn;
        }
        #endregion

        #region Properties
        public int Digits
        {
            get { return m_intDigits; }
            set 
            { 
                // The cache is cleared so the next label picks up the new width; changing Digits
                // from 1 to 3 turns format "d1" into "d3".
                m_stringNextFormat = null;
                m_intDigits = value; 
            }
        }
        
        public int ElementTypeId  
        {
            get { return m_intElementTypeId; }
            set { m_intElementTypeId = value; }
        }

        public int Increment
        {
            get { return m_intIncrement; }
            set { m_intIncrement = value; }
        }
        
        public string Label
        {
            // Name is used as the key into the current text table, so the shown label follows the
            // active text resources.
            get { return TextManager.Current[Name]; }
        }
        
        public string Name 
        {
            get { return m_stringName; }
        }
        
        public int Next
        {
            get { return m_intNext; }
            set { m_intNext = value; }
        }
        
        public bool On  
        {
            get { return m_boolOn; }
            set { m_boolOn = value; }
        }
        
        public string Prefix 
        {
            get { return m_stringPrefix; }
            set { m_stringPrefix = value; }
        }
        
        public string Suffix 
        {
            get { return m_stringSuffix; }
            set { m_stringSuffix = value; }
        }
        #endregion
        
        #region Other Properties
        string NextFormat
        {
            get
            {
                if ( m_stringNextFormat == null )
                {
                    // "d" with a digit count pads with leading zeros to at least that many digits
                    // and never truncates: with Digits 3, Next 7 gives "007" and Next 1234 gives
                    // "1234".
                    m_stringNextFormat = 
                        "d" + Digits.ToString( CultureInfo.InvariantCulture );
                }
                
                return m_stringNextFormat;
            }
        }
        #endregion
        
        #region Private Methods
        string NextFormatted()
        {
            return Next.ToString(NextFormat, CultureInfo.InvariantCulture);
        }
        #endregion
        
        #region Public Interface
        public void Decrement()
        {
            // Next only moves back when the result stays above zero: Next 5 with Increment 2
            // becomes 3, but Next 2 with Increment 2 stays 2.
            int newNext = Next - Increment;

            if (newNext > 0)
            {
                Next = newNext;
            }
        }

        /// <summary>
        /// Returns the label for the current Next without advancing it; prefix "P-", Digits 3, Next
        /// 7 and an empty suffix give "P-007". When the generator is off the result is an empty
        /// string.
        /// </summary>
        public string ElementLabel()
        {
            if (On)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(Prefix);
                builder.Append(this.NextFormatted());
                builder.Append(Suffix);
            
                return builder.ToString();
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Copies every setting except ElementTypeId and Name; Next is copied only when asked.
        /// Digits goes through its setter so the format cache is reset.
        /// </summary>
        public void InitializeFrom( ElementLabelGenerator agenerator, 
                                    bool aboolInitializeNext )
        {
            Digits = agenerator.Digits;
            Increment = agenerator.Increment;
            Prefix = agenerator.Prefix;
            Suffix = agenerator.Suffix;
            On = agenerator.On;

            if (aboolInitializeNext) Next = agenerator.Next;
        }
        
        /// <summary>
        /// Returns the label for the current value, then advances: Next 7 with Increment 5 returns
        /// the label for 7 and leaves Next at 12. When off, nothing advances and an empty string is
        /// returned.
        /// </summary>
        public string NextElementLabel()
        {
            if (On)
            {
                string label = ElementLabel();
                Next = Next + Increment;
                return label;
            }
            return string.Empty;
        }

        /// <summary>
        /// Re-processes element labels; mapping generator "state" to directly
        /// maintained count.
        /// </summary>
        /// <param name="domainDataSet"></param>
        public void ReProcessElementLabels(IDomainDataSet domainDataSet)
        {
            // A direct cast, so a dataset that does not implement the search interface throws
            // InvalidCastException here.
            IDomainDataSetSearch builtInSearch = (IDomainDataSetSearch)domainDataSet;
            // Finds elements whose label starts with this generator's prefix; an empty prefix
            // matches every label.
            HmIDCollection idsLabeled = 
                builtInSearch.GetDomainElementIDsForLabel(Prefix + "*", true);
            if (idsLabeled.Count > 0)
            {
                IDomainElementManager demFieldManager = 
                    domainDataSet.DomainElementManager(ElementTypeId);

                // The matching ids are re-selected through this element type's manager, sorted
                // ascending on the label field.
                IField fieldLabel = demFieldManager.ModelingElementField("Label");

                ISortContext sorter = new SortContext(fieldLabel, SortOrder.Ascending);
                SortContextCollection sortInfo = new SortContextCollection(new ISortContext[] { sorter });

                ISelectableManager selMan = demFieldManager;
                FilterContextCollection filterInfo = new FilterContextCollection();
                filterInfo.IdsToFilter = idsLabeled;
                IHmIDDelayedCollection idsSelected = selMan.SelectElementIDs(sortInfo, filterInfo);

                if (idsSelected.Count > 0)
                {
                    IHmIDToObjectDictionary labelValues = (IHmIDToObjectDictionary)fieldLabel.GetValues((HmIDCollection)idsSelected);
                    // Checks every label, so the largest whole-number tail sets Next to that
                    // number plus Increment.
                    bool found = false;
                    for (int i = idsSelected.Count - 1; i > -1; i--)
                    {
                        string label = ((string) labelValues[idsSelected[i]]);
                        // The tail after the prefix is tested as a whole number: prefix "P-" and
                        // label "P-012" give "012". Any suffix stays in the tail.
                        string num = label.Substring(Prefix.Length, label.Length - Prefix.Length);
                        if (StringLibrary.IsWholeNumber(num))
                        {
                            // With "P-012" and Increment 1 the number is 12, so Next becomes 13.
                            int n = int.Parse(num, CultureInfo.InvariantCulture);
                            // The first numeric tail sets Next outright, even below its current
                            // value, and later ones only raise it. Labels "P-10" and "P-3" sort as
                            // strings with "P-3" last, so the backward loop sets Next to 4, then
                            // 11, whatever Next was before. If no tail is numeric, Next is
                            // unchanged.
                            if (!found || n + Increment > Next)
                            {
                                Next = n + Increment;
                                found = true;
                            }
                        }
                    }
                }
                // The delayed selection is disposed once its labels have been read.
                idsSelected.Dispose();
            }
            else if (idsLabeled.Count == 0)
            {
                // With no element carrying the prefix, counting restarts at Increment rather than
                // at DEFAULT_NEXT: Increment 5 gives Next 5.
                Next = Increment;
            }
        }
        #endregion
    }


    /// <summary>
    /// Manages a list of element label generators.
    /// </summary>
    public class ElementLabelGeneratorManager : ObjectListManagerBase, IStorageElement, IStorageAtom, INamable
    {
        /// <summary>
        /// XML element name written by Write for each generator and required by Read for each
        /// generator node.
        /// </summary>
        private static readonly string ELEMENT_LABEL_GENERATOR_ELEMENT_NAME = "ElementLabelGenerator";

        #region Construction
        public ElementLabelGeneratorManager()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// <see cref="IElementManager.ElementType" />
        /// </summary>
        public override Type ElementType
        {
            get { return typeof(ElementLabelGenerator); }
        }
        #endregion
        
        #region Protected Methods
        /// <summary>
        /// The index keeps one generator per type id, and a later one replaces the entry. The list
        /// receives every generator added.
        /// </summary>
        protected void AddElementLabelGenerator(ElementLabelGenerator aelg)
        {
            ElementLabelGeneratorIndex[aelg.ElementTypeId] = aelg;
            Elements().Add(aelg);
        }
        #endregion

		#region Private	Methods
		/// <summary>
		/// Merges source generators into this manager. A source with the same type id and the same
		/// name, ignoring case, is copied into the existing generator, so the existing object is
		/// kept. Otherwise the source object itself is added, and a same-id generator with a
		/// different name replaces the index entry.
		/// </summary>
		void InitializeGenerators(System.Collections.IList ailistElementGenerator,
			bool aboolInitializeNext)
		{
			foreach (ElementLabelGenerator generatorSrc in ailistElementGenerator)
			{
				ElementLabelGenerator generator = this[generatorSrc.ElementTypeId];

                if (generator != null
                    && generator.Name.ToLowerInvariant().Equals(generatorSrc.Name.ToLowerInvariant()))
				{
					generator.InitializeFrom(generatorSrc, aboolInitializeNext);
				}
				else
				{
					this.AddElementLabelGenerator(generatorSrc);
				}
			}
		}
		#endregion
        
        #region Protected Properties
        /// <summary>
        /// Element label dictionary.
        /// </summary>
        protected virtual System.Collections.IDictionary ElementLabelGeneratorIndex
        {
            // Backed by a HybridDictionary by default; the virtual getter lets subclasses supply
            // another dictionary.
            get { return m_idictionary; }
        }
        #endregion

        #region Field Accessors
        /// <summary>
        /// Each accessor builds a field whose definition is named "ElementLabelGenerator." plus the
        /// property, with that property's type and no unit, bound to this manager and the property
        /// name.
        /// </summary>
        IField NewElementLabelAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.Label", typeof(string), null, Unit.None, 
                null, "label", null, null, null), this, "Label");
        }

        IField NewOnAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.On", typeof(bool), null, Unit.None, 
                null, "on", null, null, null), this, "On");
        }

        IField NewNextAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.Next", typeof(int), null, Unit.None, 
                null, "next", null, null, null), this, "Next");
        }

        IField NewIncrementAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.Increment", typeof(int), null, Unit.None, 
                null, "increment", null, null, null), this, "Increment");
        }

        IField NewPrefixAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.Prefix", typeof(string), null, Unit.None, 
                null, "prefix", null, null, null), this, "Prefix");
        }

        /// <summary>
        /// Digits is the only field given the standard numeric precision specifier; the other field
        /// definitions pass null there.
        /// </summary>
        IField NewDigitsAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.Digits", typeof(int), null, Unit.None, 
                NumericRangeValidater.StandardNumericPrecisionSpecifier(), "digits", null, null, null), 
				this, "Digits");
        }

        IField NewSuffixAttributeModel()
        {
            return new ObjectListAttributeModel(new DisconnectedAttributeDefinition(
                "ElementLabelGenerator.Suffix", typeof(string), null, Unit.None, 
                null, "suffix", null, null, null), this, "Suffix");
        }
        #endregion

        #region Public Interface Methods
        /// <summary>
        /// <see cref="IElementManager.NewElement" />
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            // Generators cannot be created through the base list's generic element creation. Here
            // they are added through AddElementLabelGenerator, ResetDefaults, Read and LoadFrom.
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Walks the index rather than the list, so each element type id is reprocessed once
        /// against the dataset.
        /// </summary>
        public void ReprocessElementLabels(IDomainDataSet domainDataSet)
        {
            System.Collections.IDictionaryEnumerator iEnumerator = 
                ElementLabelGeneratorIndex.GetEnumerator();
            while (iEnumerator.MoveNext())
            {
                ElementLabelGenerator generator = (ElementLabelGenerator) iEnumerator.Value;
                generator.ReProcessElementLabels(domainDataSet);
            }
        }

        public ElementLabelGenerator this[int aiElementTypeId]
        {
            // With the default HybridDictionary a missing type id yields null, which
            // InitializeGenerators checks for.
            get { return (ElementLabelGenerator) ElementLabelGeneratorIndex[aiElementTypeId]; }
        }

        public System.Collections.ICollection ElementTypeIds()
        {
            // Returns the index's own key collection rather than a copy.
            return ElementLabelGeneratorIndex.Keys;
        }

        public void ResetDefaults(System.Collections.IList ailistElementLabelGenerator)
        {
            // Both the index and the list are emptied before the given generators are added, so
            // the whole set is replaced; repeated type ids in the input behave as in
            // AddElementLabelGenerator.
            m_idictionary.Clear();
            Elements().Clear();
            foreach (ElementLabelGenerator elg in ailistElementLabelGenerator)
            {
                this.AddElementLabelGenerator(elg);
            }
        }
        #endregion

        #region IFieldProvider Methods
        /// <summary>
        /// <see cref="IFieldProvider.SupportedFields" />
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            // Fresh field objects are built on every call, in the order label, on, next,
            // increment, prefix, digits, suffix.
            FieldCollection fields = new FieldCollection();

            fields.Add(NewElementLabelAttributeModel());
            fields.Add(NewOnAttributeModel());
            fields.Add(NewNextAttributeModel());
            fields.Add(NewIncrementAttributeModel());
            fields.Add((NewPrefixAttributeModel()));
            fields.Add(NewDigitsAttributeModel());
            fields.Add(NewSuffixAttributeModel());

            return fields;
        }
        #endregion
        
        #region IStorageElement Members
        /// <summary>
        /// The settings file builds a separate manager from the path, and its generators are then
        /// merged in with Next taken from the file. A file that yields no generators leaves this
        /// manager unchanged and returns false.
        /// </summary>
        public virtual bool LoadFrom( string astringPath )
        {
            ElementLabelGeneratorManagerSettingsFile settings =
                new ElementLabelGeneratorManagerSettingsFile(astringPath);

            ElementLabelGeneratorManager elgmanagerSrc =
                (ElementLabelGeneratorManager) settings.Instantiate(null);

            if (elgmanagerSrc.Count > 0)
            {
                this.InitializeGenerators(elgmanagerSrc.Elements(), true);
                return true;
            }
            return false;
        }

        public virtual bool SaveAs( string astringPath, IStorageWriteContext acontext )
        {
            ElementLabelGeneratorManagerSettingsFile settings =
                new ElementLabelGeneratorManagerSettingsFile(astringPath);

            // The result of the settings file's save is returned unchanged.
            bool boolSaved = settings.Save(this, acontext);
            return boolSaved;
        }
        #endregion

        #region IStorageElement Members
        /// <summary>
        /// <see cref="IStorageElement.Id" />
        /// </summary>
        public int Id
        {
            // Fixed storage identity: Id 3, a fixed name and version 1.
            get { return 3; }
        }

        /// <summary>
        /// <see cref="IStorageElement.LazyRead" />
        /// </summary>
        public bool LazyRead
        {
            get { return false; }
        }

        /// <summary>
        /// <see cref="IStorageElement.Name" />
        /// </summary>
        public string Name
        {
            get { return "ElementLabelGeneratorManager"; }
        }

        /// <summary>
        /// <see cref="IStorageElement.Version" />
        /// </summary>
        public int Version
        {
            // Read throws StorageVersionException for any stored version other than this value.
            get { return 1; }
        }

        /// <summary>
        /// <see cref="IStorageElement.PostRead" />
        /// </summary>
        public void PostRead()
        {
            
        }

        /// <summary>
        /// <see cref="IStorageElement.Read" />
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            if (aiVersion != Version) throw new StorageVersionException(this, aiVersion);

            // A direct cast, so only an XML read stream can be read here.
            IStorageXmlReadStream stream = (IStorageXmlReadStream) astream;
            System.Collections.IList ailistElementLabelGeneratorParsed = 
                new System.Collections.ArrayList();

            // The count attribute decides how many content nodes are consumed, and each must be a
            // generator element or a StorageException is thrown; Write emits this count.
            int count = stream.ReadIntAttribute("ElementLabelGeneratorCount");

            int i = count;
            while ( i > 0 )
            {
                stream.NextContentNode();
                if (stream.Name != ELEMENT_LABEL_GENERATOR_ELEMENT_NAME)
                {
                    throw new StorageException(
                        "Expecting: " + ELEMENT_LABEL_GENERATOR_ELEMENT_NAME);
                }
                
                // The stored type id passes through UpdateElementTypeID before being used as the
                // index key.
                int iElementType =
                    DomainElementTypeLibrary.UpdateElementTypeID(
                        stream.ReadIntAttribute("ElementTypeId"));
                string stringName = stream.ReadStringAttribute("Name");
                // Missing On, Digits, Increment, Next, Prefix and Suffix attributes fall back to
                // the class defaults; ElementTypeId and Name are read with no default.
                bool boolOn =
                    stream.ReadBooleanAttribute("On",
                                              ElementLabelGenerator.DEFAULT_ON);
                
                int iDigits = 
                    stream.ReadIntAttribute("Digits",
                                            ElementLabelGenerator.DEFAULT_DIGITS);
                int iIncrement = 
                    stream.ReadIntAttribute("Increment",
                                            ElementLabelGenerator.DEFAULT_INCREMENT);
                int iNext =
                    stream.ReadIntAttribute("Next",
                                             ElementLabelGenerator.DEFAULT_NEXT);
                string stringPrefix =
                    stream.ReadStringAttribute("Prefix",
                                               ElementLabelGenerator.DEFAULT_PREFIX);
                string stringSuffix =
                    stream.ReadStringAttribute("Suffix",
                                               ElementLabelGenerator.DEFAULT_SUFFIX);

                ElementLabelGenerator elgParsed =
                    new ElementLabelGenerator(
                        iElementType,
                        stringName,
                        iDigits,
                        iIncrement,
                        iNext,
                        stringPrefix,
                        stringSuffix,
                        boolOn);

                // A generator already in the index for this type id takes the parsed settings,
                // including Next, whatever its name. Others are collected and added after the
                // loop.
                if ( ! ElementLabelGeneratorIndex.Contains( iElementType ) )
                {
                        ailistElementLabelGeneratorParsed.Add( elgParsed );
                }
                else
                {
                    ElementLabelGenerator elgBuiltIn =
                        (ElementLabelGenerator)
                            ElementLabelGeneratorIndex[iElementType];
                    elgBuiltIn.InitializeFrom(elgParsed,true);
                }
            
                --i;
            }
            
            // Generators collected here go through InitializeGenerators. A type id repeated within
            // the file merges into the first entry when the names match, and otherwise replaces it
            // in the index.
            this.InitializeGenerators( ailistElementLabelGeneratorParsed, true );
        }

        /// <summary>
        /// <see cref="IStorageElement.Write" />
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream) astream;
            // The count written first is what Read uses to know how many generator elements
            // follow.
            stream.WriteAttribute("ElementLabelGeneratorCount", Count);

            foreach (ElementLabelGenerator elg in Elements())
            {
                stream.WriteStartElement(ELEMENT_LABEL_GENERATOR_ELEMENT_NAME);
                stream.WriteAttribute("ElementTypeId", elg.ElementTypeId);
                stream.WriteAttribute("Name", elg.Name);
                stream.WriteAttribute("On", elg.On);
                stream.WriteAttribute("Digits", elg.Digits);
                stream.WriteAttribute("Increment", elg.Increment);
                stream.WriteAttribute("Next", elg.Next);
                stream.WriteAttribute("Prefix", elg.Prefix);
                stream.WriteAttribute("Suffix", elg.Suffix);
                stream.WriteEndElement();
            }
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// Index from element type id to generator, kept alongside the base element list.
        /// </summary>
        System.Collections.IDictionary m_idictionary = new HybridDictionary();
        #endregion
    }

    public class ElementLabelGeneratorManagerSettingsFile : SimpleSettingsFile
    {
        /// <summary>
        /// Binds the stored element name "ElementLabelGeneratorManager" to the given file path.
        /// </summary>
        public ElementLabelGeneratorManagerSettingsFile( string astringPath ) : 
            base("ElementLabelGeneratorManager", astringPath)
        {
        }

        protected override IStorageElement NewStorageElement(object[] aarrayArg)
        {
            // Supplies an empty manager for the settings file to fill when it instantiates one.
            return new ElementLabelGeneratorManager();
        }
    }
}
