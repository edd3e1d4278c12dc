/*
 * Keeps the list of DXF layer naming entries for one element shape: one entry per matching domain
 * element type, each with a prefix, a suffix, an include-size flag and a derived preview name. The
 * constructor builds the editable field definitions, then fills the list with a default entry per
 * element type of that shape. Read replaces those defaults with stored entries and adds defaults
 * back for any element type the stored data lacks, using the element type list cached by
 * LoadSchema. Every path that changes prefix, suffix or the flag recomputes the preview through
 * CreatePreview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Storage;
using Syrofen.Drawing.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using System.Collections;
using System.Globalization;
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.Drawing.Control.Support.DXF
{
    public class DXFLayerInfoManager : SelectableObjectListManagerBase, IDXFLayerInfoManager
    {
        #region Private Member Variables

        /// <summary>
        /// Holds the shape passed to the constructor as an integer; it is both the storage Id and
        /// the shape code handed to LoadSingle.
        /// </summary>
        private int m_intID;
        private IDomainDataSet m_domainDataSet;
        private IDictionary<string, IField> m_fieldMap;
        private FieldCollection m_fields;
        /// <summary>
        /// Element types matching this manager's shape, in library order; set once by LoadSchema
        /// and used by Read to restore missing entries.
        /// </summary>
        private DomainElementTypeCollection m_elementTypeCollection;

        #endregion

        #region constructor

        /// <summary>
        /// Fields must exist before LoadSchema adds entries, so the two calls must keep this order.
        /// </summary>
        public DXFLayerInfoManager(IDomainDataSet domainDataSet, DomainElementShapeType shape)
        {
            m_intID = (int)shape;
            m_domainDataSet = domainDataSet;
            InitializeFields();
            LoadSchema(shape);
        }

        #endregion

        #region IListManager Members

        public override FieldCollection SupportedFields()
        {
            return Fields;
        }

        #endregion

        #region IFieldManager Members

        public IField Field(string name)
        {
            // Unknown names give null rather than an exception, so callers must check the result.
            if (FieldMap.ContainsKey(name)) return FieldMap[name];
            else return null;
        }

        #endregion

        #region IDXFLayerInfoManager Members

        /// <summary>
        /// Call after editing an entry's prefix, suffix or IncludeSize, since the preview is only
        /// derived, not kept in step on its own.
        /// </summary>
        public void UpdatePreview(int position)
        {
            DXFLayerInfo result = (DXFLayerInfo)Elements()[position];
            result.Preview = CreatePreview(result.Prefix, result.Suffix, result.IncludeSize);
        }

        #endregion

        #region IStorageAtom Members

        /// <summary>
        /// Writes a Count attribute followed by one child element per entry, named after its
        /// element type ID; Read relies on this order rather than on the element names.
        /// </summary>
        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlStream = (IStorageXmlWriteStream)astream;

            xmlStream.WriteAttribute("Count", Count);

            for (int i = 0; i < Count; i++)
            {
                IDXFLayerInfo info = (IDXFLayerInfo)Elements()[i];
                xmlStream.WriteStartElement("ElementType_" + info.ElementTypeID.ToString());

                // The finally closes the child element even if writing an attribute throws, so the
                // element nesting is not left open.
                try
                {
                    xmlStream.WriteAttribute("ElementTypeID", info.ElementTypeID);
                    xmlStream.WriteAttribute("Prefix", info.Prefix);
                    xmlStream.WriteAttribute("Suffix", info.Suffix);
                    xmlStream.WriteAttribute("IncludeSize", info.IncludeSize);
                }
                finally
                {
                    xmlStream.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Discards the defaults built by the constructor, so the list then holds only stored
        /// entries plus any restored ones.
        /// </summary>
        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlStream = (IStorageXmlReadStream)astream;

            Elements().Clear();

            // A missing Count reads as 0, which loads nothing from the stream and lets the restore
            // step below rebuild every default.
            int count = xmlStream.ReadIntAttribute("Count", 0);

            for (int i = 0; i < count; i++)
            {
                // Entries are read positionally, one content node per iteration, so the stream
                // must hold at least Count child nodes.
                xmlStream.NextContentNode();

                int elementTypeID = xmlStream.ReadIntAttribute("ElementTypeID", 0);
                string prefix = xmlStream.ReadStringAttribute("Prefix", string.Empty);
                string suffix = xmlStream.ReadStringAttribute("Suffix", string.Empty);
                bool includeSize = xmlStream.ReadBooleanAttribute("IncludeSize", false);
                // The argument order must match NewElement: element type ID, then prefix, then
                // suffix.
                DXFLayerInfo newElement = (DXFLayerInfo)Add(new object[] { elementTypeID, prefix, suffix });
                newElement.IncludeSize = includeSize;
                // The preview is not stored, so it is rebuilt here from the loaded values.
                newElement.Preview = CreatePreview(prefix, suffix, includeSize);
            }

            // Restoration runs only when fewer entries were loaded than there are element types of
            // this shape.
            if (Elements().Count < m_elementTypeCollection.Count)
            {
                List<DXFLayerInfo> dxfLayerInfos = Elements().Cast<DXFLayerInfo>().ToList();

                // Index follows each type's position in the cached order, so a missing type goes
                // where it sits in that order; for example with types A, B, C and stored A, C, B
                // is inserted at index 1, giving A, B, C.
                int index = 0;
                foreach(IDomainElementType elementType in m_elementTypeCollection)
                {
                    if (!dxfLayerInfos.Exists(x => x.ElementTypeID == elementType.Id))
                    {
                        // The default entry is inserted straight into the list rather than through
                        // Add.
                        Elements().Insert(index, LoadSingle(m_intID, elementType.Id)); 
                    }
                    index++;
                }
            }
        }

        public void PostRead()
        {
        }

        #endregion

        #region IStorageElement Members

        public int Id
        {
            get { return m_intID; }
        }

        public string Name
        {
            get { return "DXFLayerInfoManager"; }
        }

        public int Version
        {
            get { return 1; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        #endregion

        #region IObjectListManager Members

        public override Type ElementType
        {
            get { return typeof(DXFLayerInfo); }
        }

        #endregion

        #region IDXFLayerInfoManager Members

        public IDXFLayerInfo this[int index]
        {
            get { return Elements()[index] as IDXFLayerInfo; }
        }

        #endregion

        /// <summary>
        /// Unpacks the Add argument array by position: int element type ID, string prefix, string
        /// suffix; any other types or order fail the casts.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new DXFLayerInfo((int)aarrayArgs[0], (string)aarrayArgs[1], (string)aarrayArgs[2]);
        }

        protected override void SetDefaultValues(int aiPosition)
        {
        }

        #region Private Methods

        /// <summary>
        /// The null check makes this a one-time setup; a second call leaves the existing fields
        /// untouched.
        /// </summary>
        private void InitializeFields()
        {
            if (m_fields == null)
            {
                m_fields = new FieldCollection();
                m_fieldMap = new Dictionary<string, IField>();

                // Each definition pairs an attribute name with its value type, a text key for
                // display and a default value; the same pattern repeats for the other four fields.
                IAttributeDefinition attributeDef = new DisconnectedAttributeDefinition( "ElementTypeID" 
                                                                            , typeof(int)
                                                                            , String.Empty
                                                                            , Unit.None
                                                                            , ChoiceValidaterFactory.Current.None()
                                                                            , "DXFExport_ElementTypeID"
                                                                            , String.Empty
                                                                            , String.Empty
                                                                            , 0);
                IField field = new ObjectListAttributeModel(attributeDef, this, "ElementTypeID");
                
                Fields.Add(field);
                // Fields are keyed by the field's own Name in the map, and a duplicate name would
                // make Dictionary.Add throw.
                FieldMap.Add(field.Name, field);

                attributeDef = new DisconnectedAttributeDefinition( "Prefix" 
                                                                            , typeof(string)
                                                                            , String.Empty
                                                                            , Unit.None
                                                                            , ChoiceValidaterFactory.Current.None()
                                                                            , "DXFExport_Prefix"
                                                                            , String.Empty
                                                                            , String.Empty
                                                                            , string.Empty);
                field = new ObjectListAttributeModel(attributeDef, this, "Prefix");
                
                Fields.Add(field);
                FieldMap.Add(field.Name, field);

                attributeDef = new DisconnectedAttributeDefinition( "Suffix" 
                                                                            , typeof(string)
                                                                            , String.Empty
                                                                            , Unit.None
                                                                            , ChoiceValidaterFactory.Current.None()
                                                                            , "DXFExport_Suffix"
                                                                            , String.Empty
                                                                            , String.Empty
                                                                            , string.Empty);
                field = new ObjectListAttributeModel(attributeDef, this, "Suffix");
                
                Fields.Add(field);
                FieldMap.Add(field.Name, field);

                attributeDef = new DisconnectedAttributeDefinition( "IncludeSize" 
                                                                            , typeof(bool)
                                                                            , String.Empty
                                                                            , Unit.None
                                                                            , ChoiceValidaterFactory.Current.None()
                                                                            , "DXFExport_IncludeSize"
                                                                            , String.Empty
                                                                            , String.Empty
                                                                            , false);
                field = new ObjectListAttributeModel(attributeDef, this, "IncludeSize");
                
                Fields.Add(field);
                FieldMap.Add(field.Name, field);

                attributeDef = new DisconnectedAttributeDefinition( "Preview" 
                                                                            , typeof(string)
                                                                            , string.Empty
                                                                            , Unit.None
                                                                            , ChoiceValidaterFactory.Current.None()
                                                                            , "DXFExport_Preview"
                                                                            , String.Empty
                                                                            , String.Empty
                                                                            , String.Empty);
                field = new ObjectListAttributeModel(attributeDef, this, "Preview");

                Fields.Add(field);
                FieldMap.Add(field.Name, field);
            }
        }

        private void LoadSchema(DomainElementShapeType shape)
        {
           // Keeps only element types whose shape matches, preserving the library's ordering so
           // entries appear in that order.
           DomainElementTypeCollection domainElementTypes = DomainElementTypeLibrary.GetOrderedDomainElementTypes(DomainDataSet);
           DomainElementTypeCollection domainElementTypes2 = new DomainElementTypeCollection();
           for (int i = 0; i < domainElementTypes.Count; i++)
           {
               if (IsShape(domainElementTypes[i].DomainElementShapeType(), shape))
                   domainElementTypes2.Add(domainElementTypes[i]);
           }
           m_elementTypeCollection = domainElementTypes2;

           string prefix = string.Empty;

           // Point and Reservoir managers share the node text; Polygon uses the polygon text, and
           // every other shape falls back to the pipe text.
           switch (shape)
           {
               case DomainElementShapeType.Point:
               case DomainElementShapeType.Reservoir:
                   prefix = TextManager.Current["node"];
                   break;
               case DomainElementShapeType.Polygon:
                   prefix = TextManager.Current["polygon"];
                   break;
               default:
                   prefix = TextManager.Current["pipe"];
                   break;
           }

           for (int i = 0; i < domainElementTypes2.Count; i++)
		   {
               // Each default entry starts with an empty suffix and no size, so its preview is
               // just the uppercased prefix.
               DXFLayerInfo info = (DXFLayerInfo)Add(new object[] { domainElementTypes2[i].Id, prefix, String.Empty });
               info.IncludeSize = false;
               info.Preview = CreatePreview(prefix, string.Empty, false);
           }
        }

        /// <summary>
        /// Builds one default entry outside the list from an integer shape code: 0, 3 and 4 take
        /// the node text, 2 the polygon text, anything else the pipe text.
        /// </summary>
        private DXFLayerInfo LoadSingle(int shape, int Id)
        {
           string prefix = string.Empty;

           switch (shape)
           {
               case 0:
               case 3:
               case 4:
                   prefix = TextManager.Current["node"];
                   break;
               case 2:
                   prefix = TextManager.Current["polygon"];
                   break;
               default:
                   prefix = TextManager.Current["pipe"];
                   break;
           }

           DXFLayerInfo info = new DXFLayerInfo(Id, prefix, String.Empty);
           info.IncludeSize = false;
           info.Preview = CreatePreview(prefix, string.Empty, false);
           return info;
        }

        /// <summary>
        /// A Point request also accepts Reservoir element types; every other requested shape needs
        /// an exact match, so a Reservoir manager holds only Reservoir types.
        /// </summary>
        private bool IsShape(DomainElementShapeType domainElementShapeType, DomainElementShapeType shape)
        {
            switch (shape)
            {
                case DomainElementShapeType.Point:
                    switch (domainElementShapeType)
                    {
                        case DomainElementShapeType.Point:
                        case DomainElementShapeType.Reservoir:
                            return true;
                        default:
                            return false;
                    }
                default:
                    return (domainElementShapeType == shape);
            }
        }

        /// <summary>
        /// Example: prefix "my node", suffix " a", includeSize false gives "MY NODE" plus " A" (the
        /// suffix is tested trimmed but appended untrimmed), then spaces become underscores:
        /// "MY_NODE__A".
        /// </summary>
        private string CreatePreview(string prefix, string suffix, bool includeSize)
        {
            // Uppercasing uses the current culture, so the same input can give different previews
            // under different cultures.
            string preview = prefix.ToUpper(CultureInfo.CurrentCulture);

            if (includeSize)
                preview += "6";

            // A blank or whitespace-only suffix is skipped entirely.
            if(suffix.Trim().Length > 0)
                preview += suffix.ToUpper(CultureInfo.CurrentCulture);

            return preview.Replace(' ' ,'_');
        }

        #endregion

        #region Private Properties

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private FieldCollection Fields
        {
            get { return m_fields; }
        }

        private IDictionary<string, IField> FieldMap
        {
            get { return m_fieldMap; }
        }

        #endregion

    }
}
