/*
 * Registers the fields that a canvas annotation table can show for pipes and nodes, and lets
 * callers list them or look one up by type and name. The constructor builds every descriptor once.
 * Each descriptor is appended to an ordered list and indexed in a two-level map, first by
 * descriptor type and then by field name. A single descriptor wraps one element. A combined
 * descriptor wraps two elements and takes a name and label formed by joining both halves with a
 * backslash. Labels come from TextManager.Current and may end in a literal unit token such as
 * (%u).
 */
using System;
using System.Collections.Generic;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CanvasLibrary
{
    /// <summary>
    /// Registration class for annotation table fields.  
    /// </summary>
    public class CanvasAnnotationTableFieldDescriptorManager : ICanvasAnnotationTableFieldDescriptorManager
    {
        #region Fields

        /// <summary>
        /// Descriptors in registration order, exactly as returned by
        /// AnnotationTableFieldDescriptors.
        /// </summary>
        private IList<ICanvasAnnotationTableFieldDescriptor> m_listElements;
        /// <summary>
        /// The outer key is the descriptor type (Pipe or Node), and the inner key is the
        /// descriptor's FieldName, such as "ElementID\Label". Created lazily by the
        /// FieldTypeToNameFieldDescriptorMap getter.
        /// </summary>
        private IDictionary<AnnotationTableFieldDescriptorType, IDictionary<string, ICanvasAnnotationTableFieldDescriptor>> 
            m_FieldTypeToNameFieldDescriptorMap;

        #endregion

        #region Constructors

        public CanvasAnnotationTableFieldDescriptorManager()
        {
            // The list and map are complete once the constructor returns, so lookups need no
            // further setup.
            InitializeAnnotationTableFields();
        }

        #endregion Constructors

        /// <summary>
        /// Uses the dictionary indexers directly, so an unregistered type or name throws
        /// KeyNotFoundException rather than returning null. A combined descriptor is found only by
        /// its joined name, e.g. (Pipe, "Physical_UpstreamInvert\Physical_DownstreamInvert").
        /// </summary>
        public ICanvasAnnotationTableFieldDescriptor GetAnnotationTableFieldDescriptor(AnnotationTableFieldDescriptorType fieldType, String fieldName)
        {
            return FieldTypeToNameFieldDescriptorMap[fieldType][fieldName];
        }

        /// <summary>
        /// Returns the list instance itself, not a copy. Items a caller adds through it do not
        /// reach the lookup map used by GetAnnotationTableFieldDescriptor.
        /// </summary>
        public IList<ICanvasAnnotationTableFieldDescriptor> AnnotationTableFieldDescriptors
        {
            get 
            {
                return m_listElements;
            }
        }

        #region Support

        /// <summary>
        /// Enumerate all the fields required for the Annotation Table.  These fieldDescriptors have to be enumerated in this registration manager in order to be used in the Annotation table.
        /// </summary>
        private void InitializeAnnotationTableFields()
        {
            // Each call below both appends to this list and registers the descriptor in the map,
            // so the list order is the order of these calls.
            m_listElements = new List<ICanvasAnnotationTableFieldDescriptor>();

            // Pipe ID and label pair: two modeling element fields with empty descriptors and no
            // unit token, registered under "ElementID\Label".
            m_listElements.Add(GetCombinedFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                          new DomainElementType[] { DomainElementType.ConduitElementManager },
                                                          AnnotationTableFieldType.ModelingElementField,
                                                          "ElementID",
                                                          string.Empty,
                                                          string.Empty,
                                                          HorizontalJustification.Center,
                                                          false,
                                                          new DomainElementType[] { DomainElementType.ConduitElementManager },
                                                          AnnotationTableFieldType.ModelingElementField,
                                                          "Label",
                                                          string.Empty,
                                                          string.Empty,
                                                          HorizontalJustification.Center,
                                                          false));

            // The label is also registered on its own. Its name "Label" differs from
            // "ElementID\Label", so both entries stay in the map.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[] { DomainElementType.ConduitElementManager },
                                                        AnnotationTableFieldType.ModelingElementField,
                                                        "Label",
                                                        string.Empty,
                                                        string.Empty,
                                                        HorizontalJustification.Center,
                                                        false));
            
            // Domain element fields pass the group name "Physical" as the first descriptor and an
            // empty second one; every domain field registered here follows that pattern.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[] { DomainElementType.BaseLinkElementManager },
                                                        AnnotationTableFieldType.DomainElementField,
                                                        "Physical_ConduitShapeLabel",
                                                        "Physical",
                                                        string.Empty,
                                                        HorizontalJustification.Center,
                                                        false));
            
            // Result fields pass both descriptors, a results group and an engine name. With the
            // unit flag set, the label becomes the localized text followed by " (%u)".
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.GutterLinkElementManager,
                                                                DomainElementType.ConduitElementManager,
                                                                DomainElementType.BaseLinkElementManager,
                                                                DomainElementType.ChannelElementManager
                                                            },
                                                        AnnotationTableFieldType.ResultElementField,
                                                        "DerivedLinkResults_UnifiedLength",
                                                        "DerivedLinkResults",
                                                        "GravityDerivedEngine",
                                                        HorizontalJustification.Center, true));

            // Custom fields carry a dotted name and empty descriptors, like modeling fields, but
            // this one still gets the unit token in its label.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[] { DomainElementType.ConduitElementManager },
                                                        AnnotationTableFieldType.CustomElementField,
                                                        "ProfileFieldType.SignedLength",
                                                        string.Empty,
                                                        string.Empty,
                                                        HorizontalJustification.Center,
                                                        true));

            // Combines a result field with a domain field. Only the first half asks for units, so
            // the label takes the form "text1 (%u1)\text2".
            m_listElements.Add(GetCombinedFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                          new DomainElementType[]
                                                              {
                                                                  DomainElementType.GutterLinkElementManager,
                                                                  DomainElementType.ConduitElementManager,
                                                                  DomainElementType.BaseLinkElementManager,
                                                                  DomainElementType.ChannelElementManager
                                                              },
                                                          AnnotationTableFieldType.ResultElementField,
                                                          "DerivedPhysicalLinkResults_UnifiedRise",
                                                          "DerivedPhysicalLinkResults",
                                                          "GravityDerivedEngine",
                                                          HorizontalJustification.Center,
                                                          true,
                                                          new DomainElementType[]
                                                              {
                                                                  DomainElementType.ConduitElementManager,
                                                                  DomainElementType.BaseLinkElementManager,
                                                                  DomainElementType.ChannelElementManager
                                                              },
                                                          AnnotationTableFieldType.DomainElementField,
                                                          "Physical_Material",
                                                          "Physical",
                                                          string.Empty,
                                                          HorizontalJustification.Center,
                                                          false));

            // Same result-field pattern as above, but with a different engine name as the second
            // descriptor.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.BaseLinkElementManager,
                                                                DomainElementType.ChannelElementManager,
                                                                DomainElementType.ConduitElementManager
                                                            },
                                                        AnnotationTableFieldType.ResultElementField,
                                                        "BasicFlowResults_Flow",
                                                        "BasicFlowResults",
                                                        "IxsalioProductEngine",
                                                        HorizontalJustification.Center, true));

            // Only base link elements are listed as supported for this capacity result.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[] { DomainElementType.BaseLinkElementManager },
                                                        AnnotationTableFieldType.ResultElementField,
                                                        "GravityDerivedCapacityResults_FullFlowCapacity",
                                                        "GravityDerivedCapacityResults",
                                                        "GravityDerivedEngine",
                                                        HorizontalJustification.Center,
                                                        true));

            // Slope uses the same results group and engine as the unified length entry above.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.BaseLinkElementManager,
                                                                DomainElementType.ChannelElementManager,
                                                                DomainElementType.ConduitElementManager
                                                            },
                                                        AnnotationTableFieldType.ResultElementField,
                                                        "DerivedLinkResults_Slope",
                                                        "DerivedLinkResults",
                                                        "GravityDerivedEngine",
                                                        HorizontalJustification.Center,
                                                        true));

            // Both halves ask for units, giving "text1 (%u1)\text2 (%u2)". The first element is
            // left-justified and the second right-justified.
            m_listElements.Add(GetCombinedFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                          new DomainElementType[]
                                                              {
                                                                  DomainElementType.BaseLinkElementManager,
                                                                  DomainElementType.ChannelElementManager
                                                              },
                                                          AnnotationTableFieldType.DomainElementField,
                                                          "Physical_UpstreamInvert",
                                                          "Physical",
                                                          string.Empty,
                                                          HorizontalJustification.Left,
                                                          true,
                                                          new DomainElementType[]
                                                              {
                                                                  DomainElementType.BaseLinkElementManager,
                                                                  DomainElementType.ChannelElementManager
                                                              },
                                                          AnnotationTableFieldType.DomainElementField,
                                                          "Physical_DownstreamInvert",
                                                          "Physical",
                                                          string.Empty,
                                                          HorizontalJustification.Right,
                                                          true));

            // Registered on its own in addition to the combined rise and material entry above. The
            // names differ, so neither replaces the other in the map.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Pipe,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.GutterLinkElementManager,
                                                                DomainElementType.ConduitElementManager,
                                                                DomainElementType.BaseLinkElementManager,
                                                                DomainElementType.ChannelElementManager
                                                            },
                                                        AnnotationTableFieldType.ResultElementField,
                                                        "DerivedPhysicalLinkResults_UnifiedRise",
                                                        "DerivedPhysicalLinkResults",
                                                        "GravityDerivedEngine",
                                                        HorizontalJustification.Center, true));

            // Catch basin descriptors go into a separate inner map keyed by Node, so names
            // such as "Label" can repeat across descriptor types without clashing.
            m_listElements.Add(GetCombinedFieldDescriptor(AnnotationTableFieldDescriptorType.Node,
                                                          new DomainElementType[] { DomainElementType.CatchBasinElementManager },
                                                          AnnotationTableFieldType.ModelingElementField,
                                                          "ElementID",
                                                          string.Empty,
                                                          string.Empty,
                                                          HorizontalJustification.Center,
                                                          false,
                                                          new DomainElementType[] { DomainElementType.CatchBasinElementManager },
                                                          AnnotationTableFieldType.ModelingElementField,
                                                          "Label",
                                                          string.Empty,
                                                          string.Empty,
                                                          HorizontalJustification.Center,
                                                          false));

            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Node,
                                                        new DomainElementType[] { DomainElementType.CatchBasinElementManager },
                                                        AnnotationTableFieldType.ModelingElementField,
                                                        "Label",
                                                        string.Empty,
                                                        string.Empty,
                                                        HorizontalJustification.Center,
                                                        false));

            // From here the supported element arrays mix catch basins with other node managers,
            // but the map key is still only Node plus the field name.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Node,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.CatchBasinElementManager,
                                                                DomainElementType.ManholeElementManager
                                                            },
                                                        AnnotationTableFieldType.DomainElementField,
                                                        "Physical_GroundElevation",
                                                        "Physical", string.Empty,
                                                        HorizontalJustification.Center, true));

            // Invert elevation lists four node managers, more than any other Node entry.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Node,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.JunctionChamberElementManager,
                                                                DomainElementType.OutfallElementManager,
                                                                DomainElementType.CatchBasinElementManager,
                                                                DomainElementType.ManholeElementManager
                                                            },
                                                        AnnotationTableFieldType.DomainElementField,
                                                        "Physical_InvertElevation",
                                                        "Physical",
                                                        string.Empty,
                                                        HorizontalJustification.Center,
                                                        true));

            // Rim elevation is keyed to the generic structure and base node managers rather than
            // to catch basins or manholes.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Node,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.GravityStructureElementManager,
                                                                DomainElementType.BaseNodeElementManager
                                                            },
                                                        AnnotationTableFieldType.DomainElementField,
                                                        "Physical_RimElevation",
                                                        "Physical",
                                                        string.Empty,
                                                        HorizontalJustification.Center,
                                                        true));

            // The last registration, a custom field with empty descriptors and the unit token.
            m_listElements.Add(GetSingleFieldDescriptor(AnnotationTableFieldDescriptorType.Node,
                                                        new DomainElementType[]
                                                            {
                                                                DomainElementType.CatchBasinElementManager,
                                                                DomainElementType.ManholeElementManager
                                                            },
                                                        AnnotationTableFieldType.CustomElementField,
                                                        "ProfileFieldType.CenterStation",
                                                        string.Empty, string.Empty, HorizontalJustification.Center, true));
        }

        /// <summary>
        /// Looks fieldName up in TextManager.Current and appends the literal " (%u)". For example,
        /// localized text "Slope" becomes "Slope (%u)".
        /// </summary>
        private String GetFieldLabelWithUnitFormatter(String fieldName)
        {
            return string.Format("{0} (%u)", Syrofen.Support.Support.TextManager.Current[fieldName]);
        }

        /// <summary>
        /// Wraps one element in a descriptor named after fieldName. When addUnitFormattedLabel is
        /// false, UpdateLabel is not called, and the label stays as the descriptor's constructor
        /// left it.
        /// </summary>
        private ICanvasAnnotationTableFieldDescriptor GetSingleFieldDescriptor(
            AnnotationTableFieldDescriptorType fieldDescriptorType, 
            DomainElementType[] supportedDomainElements,
            AnnotationTableFieldType domainFieldType, String fieldName, String descriptor1,
            String descriptor2, HorizontalJustification horizontalJustification, bool addUnitFormattedLabel)
        {
            ICanvasAnnotationTableFieldDescriptor fieldDescriptor = 
                new CanvasAnnotationTableFieldDescriptor(fieldName, fieldDescriptorType);

            // If an unit formatted version of the label is to be set, use the field name that is being added
            // to construct the unit formatted label
            if (addUnitFormattedLabel)
            {
                fieldDescriptor.UpdateLabel(GetFieldLabelWithUnitFormatter(fieldName));
            }

            // The element gets the same fieldName as the descriptor, so the lookup name and the
            // element's field name match.
            fieldDescriptor.FieldDescriptors.Add(
               GetFieldElement(supportedDomainElements, domainFieldType, fieldName, descriptor1, descriptor2,
                               horizontalJustification));

            // Registering here means each caller gets the map entry and the list entry from a
            // single call.
            AddToDictionary(fieldDescriptor);

            return fieldDescriptor;
        }

        /// <summary>
        /// Builds a two-element descriptor. The arguments ending in 1 describe the first element
        /// and those ending in 2 the second, in that order.
        /// </summary>
        private ICanvasAnnotationTableFieldDescriptor GetCombinedFieldDescriptor(AnnotationTableFieldDescriptorType fieldDescriptorType, 
            DomainElementType[] supportedDomainElements1,
            AnnotationTableFieldType domainFieldType1, String fieldName1, String descriptorFirst1,
            String descriptorSecond1, HorizontalJustification horizontalJustification1, bool addUnitFormattedLabel1,
            
            DomainElementType[] supportedDomainElements2,
            AnnotationTableFieldType domainFieldType2, String fieldName2, String descriptorFirst2,
            String descriptorSecond2, HorizontalJustification horizontalJustification2, bool addUnitFormattedLabel2)
        {
            // The joined name becomes the inner map key, so a lookup must pass fieldName1, a
            // backslash and fieldName2.
            ICanvasAnnotationTableFieldDescriptor fieldDescriptor =
                new CanvasAnnotationTableFieldDescriptor(GetCombinedFieldName(fieldName1, fieldName2), fieldDescriptorType);

            // Unlike the single case, the label is always replaced here, even when both unit flags
            // are false.
            fieldDescriptor.UpdateLabel(GetFieldLabelWithUnitFormatter(
                                            fieldName1, addUnitFormattedLabel1, fieldName2, addUnitFormattedLabel2));

            // Element order in FieldDescriptors follows argument order: the first half, then the
            // second.
            fieldDescriptor.FieldDescriptors.Add(
                GetFieldElement(supportedDomainElements1, domainFieldType1, fieldName1, descriptorFirst1,
                                descriptorSecond1, horizontalJustification1));

            fieldDescriptor.FieldDescriptors.Add(
               GetFieldElement(supportedDomainElements2, domainFieldType2, fieldName2, descriptorFirst2,
                               descriptorSecond2, horizontalJustification2));

            // Same registration step as for single descriptors, using the joined name as the key.
            AddToDictionary(fieldDescriptor);

            return fieldDescriptor;
        }

        /// <summary>
        /// Creates the inner dictionary for a descriptor type on first use, then stores the element
        /// under its FieldName.
        /// </summary>
        private void AddToDictionary(
            ICanvasAnnotationTableFieldDescriptor element)
        {
            if (!FieldTypeToNameFieldDescriptorMap.ContainsKey(element.FieldDescriptorType))
            {
                FieldTypeToNameFieldDescriptorMap[element.FieldDescriptorType] =
                    new Dictionary<string, ICanvasAnnotationTableFieldDescriptor>();
            }

            // Uses indexer assignment, not Add: a second descriptor with the same type and name
            // silently replaces the first in the map, while the list keeps both.
            FieldTypeToNameFieldDescriptorMap[element.FieldDescriptorType][element.FieldName] = element;
        }

        /// <summary>
        /// Joins the two names with a single backslash; the escaped "\\" in the format string is
        /// one character. For example, "ElementID" and "Label" give "ElementID\Label".
        /// </summary>
        private String GetCombinedFieldName(String fieldName1, String fieldName2)
        {
            return
                string.Format("{0}\\{1}", fieldName1, fieldName2);
        }
	
        /// <summary>
        /// Picks one of four label formats from the two flags. Each half gets its own numbered
        /// token, %u1 or %u2, so the two parts can be told apart.
        /// </summary>
        private String GetFieldLabelWithUnitFormatter(String fieldName1, bool addUnitFormattedLabel1,
                                                      String fieldName2, bool addUnitFormattedLabel2)
        {
            // The non-short-circuit & on two bools gives the same result as &&. With both flags
            // true, as for the invert pair, the label is "text1 (%u1)\text2 (%u2)".
            if(addUnitFormattedLabel1 & addUnitFormattedLabel2)
                return string.Format("{0} (%u1)\\{1} (%u2)", Syrofen.Support.Support.TextManager.Current[fieldName1], Syrofen.Support.Support.TextManager.Current[fieldName2]);
            
            // Reached only when the second flag is false. For example, the rise and material pair
            // gives "text1 (%u1)\text2".
            if(addUnitFormattedLabel1)
                return string.Format("{0} (%u1)\\{1}", Syrofen.Support.Support.TextManager.Current[fieldName1], Syrofen.Support.Support.TextManager.Current[fieldName2]);
            
            // Only the second flag is set, so the token follows the second text alone.
            if (addUnitFormattedLabel2)
                return string.Format("{0}\\{1} (%u2)", Syrofen.Support.Support.TextManager.Current[fieldName1], Syrofen.Support.Support.TextManager.Current[fieldName2]);

            // Both flags are false, as for the ElementID and Label pairs: the two localized texts
            // are joined by a backslash with no token.
            return string.Format("{0}\\{1}", Syrofen.Support.Support.TextManager.Current[fieldName1],
                                 Syrofen.Support.Support.TextManager.Current[fieldName2]);
        }

        /// <summary>
        /// Creates one element. descriptor1 and descriptor2 pass through unchanged, even when they
        /// are empty strings.
        /// </summary>
        private ICanvasAnnotationTableFieldDescriptorElement GetFieldElement(
            DomainElementType[] supportedDomainElements,
            AnnotationTableFieldType domainFieldType, String fieldName, String descriptor1,
            String descriptor2, HorizontalJustification horizontalJustification)
        {
            return new CanvasAnnotationTableFieldDescriptorElement(
                    supportedDomainElements,
                    domainFieldType,
                    fieldName,
                    descriptor1,
                    descriptor2,
                    horizontalJustification);
        }

        #endregion Support

        /// <summary>
        /// Creates the outer dictionary on first access. AddToDictionary reaches it during
        /// construction, and nothing here resets it, so it is never null afterwards.
        /// </summary>
        private IDictionary<AnnotationTableFieldDescriptorType, IDictionary<string, ICanvasAnnotationTableFieldDescriptor>> FieldTypeToNameFieldDescriptorMap
        {
            get
            {
                if (m_FieldTypeToNameFieldDescriptorMap == null)
                {
                    m_FieldTypeToNameFieldDescriptorMap = new Dictionary<AnnotationTableFieldDescriptorType, IDictionary<string, ICanvasAnnotationTableFieldDescriptor>>();
                }
                return m_FieldTypeToNameFieldDescriptorMap;
            }
        }
    }
}
