/*
 * Supplies the choice lists and follow-on updates for a storm sewer element editor, based on
 * catalog conduit and material library data. The material handlers fill a shared material cache
 * (m_listAllMaterials with LibraryMap) once from every material engineering library, or build a
 * per-shape lateral list (m_listMaterials) from the catalog conduit table. The size handlers pass
 * the selected catalog ID to CatalogConduitSizeLibrary. When a catalog pipe ID or size changes,
 * SectionSizes_ValueSet runs UpdateConduitDependentFields and CopyRoughnessSettings to copy
 * material, shape, roughness type and roughness values onto the element, then commits. The
 * m_boolIsCommitting flag is shared by both ValueSet handlers and HandleMaterialList, so events
 * raised by their own writes are ignored and lists are not rebuilt during the commit.
 */
using System ;
using System.Collections ;

using Syrofen.Domain ;
using Syrofen.Domain.StormSewer ;
using Syrofen.Domain.LibraryObjects ;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.StormSewerProduct.Library ;
using Syrofen.Support.Support ;
using Syrofen.Support.Units ;
using Syrofen.Framework.Adapting ;
using Syrofen.Framework.Application ;
using Syrofen.StormSewer.Support.EditorModel.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    public abstract partial class GenericStormSewerDomainElementEditorModelBase : 
        SelectableDomainElementTableEditorModelBase, INetworkSelectableTableEditorModel
    { 
        #region Support Elements

        /// <summary>
        /// Returns every material label from all material libraries as key entries, building the
        /// list only on the first call and returning the same cached list afterwards; fd and id do
        /// not affect the result.
        /// </summary>
        private IList HandleLateralMaterialList(IFieldDefinition fd, int id)
        {
            // The cache is shared with the non-lateral branch of HandleMaterialList, so whichever
            // of the two runs first fills m_listAllMaterials and LibraryMap for both.
            if (m_listAllMaterials == null)
            {
                // LibraryMap is rebuilt in step with m_listAllMaterials, so each label in the list
                // has exactly one roughness entry in the map.
                LibraryMap.Clear();
                EngineeringLibraryCollection engineeringLibraries = 
                    EngineeringLibraryService.EngineeringLibraries(
                    "MaterialLibrary", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                m_listAllMaterials = new ArrayList();

                //cycle through all material libraries
                for (int i = 0; i < engineeringLibraries.Count; i++)
                {
                    IEngineeringLibrary engineeringLibrary = engineeringLibraries[i];

                    IField libraryField = engineeringLibrary.EngineeringLibraryField("Label");
                    HmIDCollection materialLibraryCollectionIDs = engineeringLibrary.ElementIDs();

                    //cycle through all material ids
                    for (int j = 0; j < materialLibraryCollectionIDs.Count; j++)
                    {
                        string label = (string)libraryField.GetValue(materialLibraryCollectionIDs[j]);
                        // Labels are de-duplicated across libraries: when two libraries hold the
                        // same label, only the first one met keeps its entry and roughness values.
                        // For example, a label in libraries 0 and 2 takes its Manning's n from
                        // library 0.
                        if(!LibraryMap.Contains(label))
                        {
                            // The label is both the display text and the stored value, so the
                            // element's material field holds the label string itself.
                            m_listAllMaterials.Add(new DictionaryEntryEx(label, label, DictionaryEntryExStringType.Key));
                            IField mField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryManningsCoefficient");
                            IField kField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient");
                            IField eField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryRoughnessHeight");
                            IField cField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient");
                            Syrofen.StormSewer.Support.EditorModel.Domain.MaterialRoughnesses roughness = new Syrofen.StormSewer.Support.EditorModel.Domain.MaterialRoughnesses();
                            roughness.ManningsN = ((IUnitizedField)mField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                            roughness.KuttersN = ((IUnitizedField)kField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                            roughness.DarcyWeisbachE = ((IUnitizedField)eField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                            roughness.HazenWilliamsC = ((IUnitizedField)cField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                            // Stores the four roughness coefficients read for this library row
                            // under its label, so later code can look them up by material name.
                            LibraryMap.Add(label, roughness);
                        }
                    }
                }
            }
            
            // The same list instance is returned on every call, so callers that change it change
            // the shared cache.
            return m_listAllMaterials;
        }

        /// <summary>
        /// Chooses the material choices for element id: for a lateral conduit, the distinct
        /// materials of catalog conduits whose catalog shape matches the element's conduit shape;
        /// for any other conduit type, the full material library list.
        /// </summary>
        private IList HandleMaterialList(IFieldDefinition fd, int id)
        {
            //Limit materials to material field in catalog conduits (.mdb) table based on Conduit Shape
            IDomainFieldDefinition conduitTypeDFD = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitType");

            // During a commit started by one of the ValueSet handlers, the lists already built are
            // returned without querying the catalog again, so the lateral list reflects the last
            // lateral request rather than this id. An empty list stands in if nothing has been
            // built yet.
            if (m_boolIsCommitting)
            {
                if ((ConduitTypeEnum)conduitTypeDFD.GetValue(id) == ConduitTypeEnum.Lateral)
                {
                    if (m_listMaterials == null)
                        return new ArrayList();

                    return m_listMaterials;
                }

                if (m_listAllMaterials == null)
                    return new ArrayList();

                return m_listAllMaterials;
            }           

            // The conduit shape is read only outside a commit, because only the lateral catalog
            // query below needs it.
            IDomainFieldDefinition conduitShapeDFD = (IDomainFieldDefinition)FieldDefinitionNamed("ConduitShape");
            int conduitShape = (int)conduitShapeDFD.GetValue(id);

            // Only lateral conduits get a catalog-filtered list; every other conduit type falls
            // through to the shared library list in the else branch.
            if ((ConduitTypeEnum)conduitTypeDFD.GetValue(id) == ConduitTypeEnum.Lateral)
            {
                int catalogShapeID;

                // Maps the element's conduit shape to the code stored in the catalog's
                // CatalogConduitShape column, so catalog rows can be matched by equality. For
                // example, ConduitShapeEnum.Custom gives 23 and BoxCatalogedLateral gives 0.
                switch ((ConduitShapeEnum)conduitShape)
                {
                    case ConduitShapeEnum.CircularCatalogedLateral:
                        catalogShapeID = 8;
                        break;
                    case ConduitShapeEnum.CircularConduitType:
                        catalogShapeID = 3;
                        break;
                    case ConduitShapeEnum.CircularEggCatalogedLateral:
                        catalogShapeID = 25;
                        break;
                    case ConduitShapeEnum.BoxCatalogedLateral:
                        catalogShapeID = 0;
                        break;
                    case ConduitShapeEnum.EllipticalCatalogedLateral:
                        catalogShapeID = 10;
                        break;
                    case ConduitShapeEnum.EggCatalogedLateral:
                        catalogShapeID = 2;
                        break;
                    case ConduitShapeEnum.HorizontalEllipticalCatalogedLateral:
                        catalogShapeID = 26;
                        break;
                    case ConduitShapeEnum.ArchCatalogedLateral:
                        catalogShapeID = 9;
                        break;
                    case ConduitShapeEnum.Custom:
                        catalogShapeID = 23;
                        break;
                    case ConduitShapeEnum.EiCatalogedLateral:
                        catalogShapeID = 31;
                        break;
                    case ConduitShapeEnum.ConduitInConduitCatalogedLateral:
                        catalogShapeID = 27;
                        break;
                    case ConduitShapeEnum.SemiCircularConduitType:
                        catalogShapeID = 22;
                        break;
                    case ConduitShapeEnum.BoxCulvert:
                        catalogShapeID = 1;
                        break;
                    case ConduitShapeEnum.PpCatalogedLateral:
                        catalogShapeID = 30;
                        break;
                    case ConduitShapeEnum.TeardropCatalogedLateral:
                        catalogShapeID = 7;
                        break;
                    case ConduitShapeEnum.PipeArchCatalogedLateral:
                        catalogShapeID = 28;
                        break;
                    case ConduitShapeEnum.SemiellipticalCatalogedLateral:
                        catalogShapeID = 29;
                        break;
                    case ConduitShapeEnum.SemiellipticalHorizontalCatalogedLateral:
                        catalogShapeID = 24;
                        break;
                    case ConduitShapeEnum.ArchCulvert:
                        catalogShapeID = 11;
                        break;
                    case ConduitShapeEnum.QuarterCircleHorizontalCatalogedLateral:
                        catalogShapeID = 4;
                        break;
                    case ConduitShapeEnum.CurbTCatalogedLateral:
                        catalogShapeID = 6;
                        break;
                    // Shapes not listed get -1, which adds no filter below, so every catalog
                    // conduit's material is offered.
                    default:
                        catalogShapeID = -1;
                        break;
                }

                // An empty filter collection selects all catalog conduit rows; the shape condition
                // is added only when a code was found.
                FilterContextCollection filterContext = new FilterContextCollection();
                IDomainDataSet conduitLibraryDataSet = Manager.DomainDataSet;
                ISupportElementManager supportElementManager =
                                conduitLibraryDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

                IField paramIDField = supportElementManager.SupportElementField("CatalogConduitShape");

                if (catalogShapeID != -1)
                {
                    filterContext.Add(paramIDField, ComparisonOperator.EqualTo, catalogShapeID);
                }

                // Selects the IDs of the matching catalog conduits with no sort order, so
                // materials are later added in the order the manager returns the IDs.
                HmIDCollection nodeIDCollection = (HmIDCollection)supportElementManager.SelectElementIDs(
                                                        /*sortContext*/ new SortContextCollection(), 
                                                        /*filterContext*/ filterContext);

                IField materialField = supportElementManager.SupportElementField("CatalogConduit_Material");

                // Fetches the material of every selected catalog conduit in one call, keyed by
                // catalog conduit ID.
                IHmIDToObjectDictionary materialidToObjectDictionary = 
                    (IHmIDToObjectDictionary)materialField.GetValues(nodeIDCollection) ;

                // Rebuilds m_listMaterials on each non-commit call. The localized "None" entry
                // always comes first, so the list is never empty even when no catalog rows match.
                m_listMaterials = new ArrayList(materialidToObjectDictionary.Count);
                m_listMaterials.Add(new DictionaryEntryEx(TextManager.Current["hfm.None"], 
                    TextManager.Current["hfm.None"], DictionaryEntryExStringType.Key));
                // Tracks materials already added so each appears once. For example, rows with
                // materials A, B and A give the list [None, A, B].
                IDictionary materialDictionary = new Hashtable();

                for (int i = 0; i < nodeIDCollection.Count; i++)
                {
                    string value = (string)materialidToObjectDictionary[nodeIDCollection[i]];
                    if (!materialDictionary.Contains(value))
                    {
                        m_listMaterials.Add(new DictionaryEntryEx(value, value, DictionaryEntryExStringType.Key));
                        materialDictionary.Add(value, true);
                    }
                }

                return m_listMaterials;

            }
            else
            {
                // Same one-time fill of the shared cache as HandleLateralMaterialList, so both
                // paths return the same list instance once it exists.
                if (m_listAllMaterials == null)
                {
                    LibraryMap.Clear();
                    EngineeringLibraryCollection engineeringLibraries =
                        EngineeringLibraryService.EngineeringLibraries(
                            "MaterialLibrary", (HmiProductBeta)ApplicationModel.Description.HmiProduct);
                    m_listAllMaterials = new ArrayList();

                    //cycle through all material libraries
                    for (int i = 0; i < engineeringLibraries.Count; i++)
                    {
                        IEngineeringLibrary engineeringLibrary = engineeringLibraries[i];

                        IField libraryField = engineeringLibrary.EngineeringLibraryField("Label");
                        HmIDCollection materialLibraryCollectionIDs = engineeringLibrary.ElementIDs();

                        //cycle through all material ids
                        for (int j = 0; j < materialLibraryCollectionIDs.Count; j++)
                        {
                            string label = (string)libraryField.GetValue(materialLibraryCollectionIDs[j]);
                            if (!LibraryMap.Contains(label))
                            {
                                m_listAllMaterials.Add(new DictionaryEntryEx(label, label, DictionaryEntryExStringType.Key));
                                IField mField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryManningsCoefficient");
                                IField kField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryKuttersNCoefficient");
                                IField eField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryRoughnessHeight");
                                IField cField = engineeringLibrary.EngineeringLibraryField("MaterialLibraryHazenWilliamsCCoefficient");
                                Syrofen.StormSewer.Support.EditorModel.Domain.MaterialRoughnesses roughness = new Syrofen.StormSewer.Support.EditorModel.Domain.MaterialRoughnesses();
                                roughness.ManningsN = ((IUnitizedField)mField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                                roughness.KuttersN = ((IUnitizedField)kField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                                roughness.DarcyWeisbachE = ((IUnitizedField)eField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                                roughness.HazenWilliamsC = ((IUnitizedField)cField).GetDoubleValue(materialLibraryCollectionIDs[j]);
                                LibraryMap.Add(label, roughness);
                            }
                        }
                    }
                }

                // Returns the shared cache that was filled on this call or an earlier one.
                return m_listAllMaterials;
            }
        }

        #region CrossSection

        /// <summary>
        /// Gets a list of acceptable CrossSection Conduit Catalog entries from
        /// the catalog (.mdb) file based on the Cross Section Type.
        /// </summary>
        protected IList HandleFilteredCrossSectionConduitCatalogList(IFieldDefinition fd, int id)
        {
            //Limit Sizes to Conduit Size field in catalog conduits (.mdb) table based on CrossSection Type
            IField physicalConduitTypeField = DomainElementField("CrossSectionType", "Physical");
            
            // Only when the element's CrossSectionType equals ConduitTypeEnum.Lateral is the
            // catalog queried; in every other case the caller receives a single "none" entry.
            if ((ConduitTypeEnum)physicalConduitTypeField.GetValue(id) == ConduitTypeEnum.Lateral)
            {
                ISupportElementManager supportElementManager =
                    Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

                IField paramIDField = supportElementManager.SupportElementField("CatalogConduitShape");
                
                FilterContextCollection filterContext = new FilterContextCollection();
                // The shape condition is written as raw filter SQL so that one query can match
                // either of two catalog shape codes, 4 or 23, which the single-comparison Add used
                // elsewhere cannot express.
                filterContext.AdditionalFilterSQL = paramIDField.Name + " = "
                                                    + 4 + " OR "
                                                    + paramIDField.Name + " = "
                                                    + 23
                                                    ;
                // Registers the column name used in the SQL text against its field, so the filter
                // string can be resolved to the CatalogConduitShape field.
                filterContext.AdditionalFilterStringToFieldsMap.
                    Add(paramIDField.Name, paramIDField);

                HmIDCollection elementIDs = (HmIDCollection)supportElementManager.SelectElementIDs(
                                                        /*sortContext*/  new SortContextCollection(),
                                                        /*filterContext*/  filterContext);

                // When no catalog rows match, control falls through to the single "none" entry
                // below instead of building a wrapper over an empty ID set.
                if (elementIDs.Count > 0)
                {
                    // Builds the choice list from the selected catalog conduits, with a bracketed
                    // "none" entry whose value is DBNull.Value so that picking it clears the
                    // field. Elements are identified with the project's ElementIdentifierFormat.
                    ModelingElementManagerWrapper modelingElementManagerWrapper =
                        new ModelingElementManagerWrapper(elementIDs,
                                                          supportElementManager,
                                                          true,
                                                          new DictionaryEntryEx(TextManager.Current["noneWithBrackets"],
                                                                                DBNull.Value,
                                                                                DictionaryEntryExStringType.Key),
                                                          Project.Options.ElementIdentifierFormat);

                    // PreserveOrder is set before AvailableChoices is called, so it applies to the
                    // list that is returned.
                    modelingElementManagerWrapper.PreserveOrder = true;

                    return modelingElementManagerWrapper.AvailableChoices(fd, id);
                }
            }

            // Fallback for non-lateral cross sections or an empty catalog match: only the "none"
            // entry, again carrying DBNull.Value.
            IList availableEntries = new ArrayList();
            availableEntries.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"],
                                                          DBNull.Value,
                                                          DictionaryEntryExStringType.Key));
            return availableEntries;

        }

        /// <summary>
        /// Looks up the sizes offered for the catalog conduit currently chosen in the
        /// cross-section's CatalogConduitID field; the cast assumes that field holds an int for
        /// this id.
        /// </summary>
        private IList HandleXSecSizes(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition conduitDFD = (IDomainFieldDefinition)
                FieldDefinitionNamed("CatalogCrossSectionType_CatalogConduitID");

            int catalogConduitID = (int)conduitDFD.GetValue(id);

            return CatalogConduitSizeLibrary.GetCatalogConduitSizesFor(Manager.DomainDataSet, catalogConduitID);
        }

        /// <summary>
        /// Same lookup as HandleXSecSizes, but keyed by the catalog pipe ID field, so the size list
        /// follows whichever catalog pipe the element references.
        /// </summary>
        private IList HandleSizes(IFieldDefinition fd, int id)
        {
            IDomainFieldDefinition pipeDFD = (IDomainFieldDefinition)FieldDefinitionNamed("CatalogPipeType_CatalogPipeID");

            int catalogPipeID = (int)pipeDFD.GetValue(id);

            return CatalogConduitSizeLibrary.GetCatalogConduitSizesFor(Manager.DomainDataSet, catalogPipeID);
        }

        #endregion
        #region Copy Roughness Methods
        /// <summary>
        /// Runs when a catalog pipe ID or size field is set. It copies the dependent catalog data
        /// onto the current element and commits the changes as one step.
        /// </summary>
        private void SectionSizes_ValueSet(object sender, EventArgs e)
        {
            IFieldDefinition fieldDef = sender as IFieldDefinition;

            // Only field definitions can raise this event, because UpdateConduitDependentFields
            // reads the field name and casts the sender to IDomainFieldDefinition.
            if (fieldDef == null)
            {
                return;
            }

            // Reentrancy guard: setting shape, material and roughness below raises further
            // ValueSet events, and while the flag is set those nested calls do nothing instead of
            // recursing into another update and commit.
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;

                try
                {
                    // Element IDs of zero or below are skipped, so no update or commit happens
                    // when no real element is loaded.
                    if (ElementId > 0)
                    {
                        UpdateConduitDependentFields(sender, fieldDef, ElementId);
                        this.Commit();
                    }
                }
                finally
                {
                    // Clearing the flag in finally ensures that a failed update or commit does not
                    // leave every later change ignored.
                    m_boolIsCommitting = false;
                }
            }
        }

        /// <summary>
        /// Finds the catalog pipe ID and class size behind the field that changed, then either
        /// copies catalog data or resets shape and material.
        /// </summary>
        private void UpdateConduitDependentFields(object sender, IFieldDefinition fd, int elementID)
        {
            object catalogPipeIDValue = null;
            string classSize = string.Empty;
            
            // A change to the ID field gives the ID and leaves classSize empty. A change to the
            // size field reads the ID from its own field and takes the class size string from the
            // sender. Any other field name leaves the ID null, which takes the reset path below.
            switch (fd.Name)
            {
                case "CatalogPipeType_CatalogPipeID":
                    catalogPipeIDValue = ((IDomainFieldDefinition)sender).GetValue(elementID);
                    break;
                case "CatalogPipeType_CatalogPipeSize":
                    IDomainFieldDefinition pipeDFD = FieldDefinitionNamed("CatalogPipeType_CatalogPipeID") as IDomainFieldDefinition;
                    catalogPipeIDValue = pipeDFD.GetValue(elementID);
                    classSize = (string)((IDomainFieldDefinition)sender).GetValue(elementID);
                    break;
            }

            IDomainFieldDefinition conduitShapeFD = (IDomainFieldDefinition) FieldDefinitionNamed(
                                                                "ConduitShape");

            // Only a positive integer ID counts as a catalog selection; null, a non-int value or
            // zero or below all reset the shape to -1 and clear the material.
            if (catalogPipeIDValue is int && (int)catalogPipeIDValue > 0)
            {
                int catalogPipeID = (int)catalogPipeIDValue;
                if (catalogPipeID > 0)
                {
                    ConduitShapeEnum conduitShape = CopyRoughnessSettings(elementID, catalogPipeID, classSize);
                    // CopyRoughnessSettings has already written the shape itself when it reached
                    // that point. This write also covers its early return, except when the mapped
                    // shape is InvisibleCatalogedLateral.
                    if (conduitShape != ConduitShapeEnum.InvisibleCatalogedLateral)
                    {
                        conduitShapeFD.SetValue(elementID, (int)conduitShape);
                    }
                }
            }
            else
            {
                // Clearing the selection leaves no catalog shape or material on the element, so
                // the material list and shape-dependent fields start again from nothing.
                conduitShapeFD.SetValue(elementID, -1);

                IDomainFieldDefinition pipeDFDMat = (IDomainFieldDefinition)FieldDefinitionNamed("Physical_Material");
                pipeDFDMat.SetValue(elementID, string.Empty);
            }
        }

        /// <summary>
        /// Copies catalog conduit id's material, shape, roughness type and constant roughness
        /// values onto element elementId, and returns the element conduit shape that matches the
        /// catalog shape.
        /// </summary>
        private ConduitShapeEnum CopyRoughnessSettings(int elementId, int id, string classSize)
        {
            ISupportElementManager supportElementManager =
                Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            IField paramIDField = supportElementManager.SupportElementField("CatalogConduitShape");
            IField materialIDField = supportElementManager.SupportElementField("CatalogConduit_Material");
            IField roughnessTypeField = supportElementManager.SupportElementField("CatalogConduitRoughnessType");

            // The catalog stores its own shape enum, which is mapped to the element's
            // ConduitShapeEnum before being written or returned.
            CatalogConduitShapeEnum catalogShape = (CatalogConduitShapeEnum)paramIDField.GetValue(id);
            ConduitShapeEnum physicalShape = ToConduitShapeType(catalogShape);
            string materialID = (string)materialIDField.GetValue(id);
            double mannings = 0;
            double kutters = 0;
            double darcy = 0;
            double hazen = 0;
            // This default is replaced in both branches by the Darcy-Weisbach field's working
            // unit, so the value copied later is read and written in the same unit.
            UnitConversionManager.UnitIndex kField = UnitConversionManager.UnitIndex.InchesPerHour;
            // The material is written before any lookup, so it stays set even when the class-size
            // lookup below returns early.
            EditableDomainElementField("Physical_Material", "Physical").SetValue(elementId, materialID);
            
            // Custom catalog entries keep one set of constant roughness values on the entry
            // itself; other entries keep values per class size, chosen by classSize.
            if (catalogShape == CatalogConduitShapeEnum.Custom)
            {
                IField customManningsField = supportElementManager.SupportElementField("ConstantRoughnessType_ManningsN");
                IField customKuttersField = supportElementManager.SupportElementField("ConstantRoughnessType_KuttersN");
                IField customDarcyField = supportElementManager.SupportElementField("ConstantRoughnessType_DarcyWeisbachE");
                kField = ((IUnitizedField)customDarcyField).WorkingUnitIndex;
                IField customHazenField = supportElementManager.SupportElementField("ConstantRoughnessType_HazenWilliamsC");

                mannings = ((IUnitizedField)customManningsField).GetDoubleValue(id);
                kutters = ((IUnitizedField)customKuttersField).GetDoubleValue(id);
                darcy = ((IUnitizedField)customDarcyField).GetDoubleValue(id);
                hazen = ((IUnitizedField)customHazenField).GetDoubleValue(id);
            }
            else
            {
                // The catalog entry's class sizes form a nested collection; the row whose Guid
                // equals classSize supplies the roughness values.
                IField classSizeCollection = supportElementManager.SupportElementField("ClassSizeCollection");

                ICollectionFieldListManager classManager =
                    (ICollectionFieldListManager)classSizeCollection.GetValue(id);

                IField classGuidField = classManager.Field("ClassSizeCollection_Guid");

                FilterContextCollection filterContext = new FilterContextCollection();
                filterContext.Add(classGuidField, ComparisonOperator.EqualTo,
                                  classSize);

                HmIDCollection classSizeIDCollection = (HmIDCollection)((ISelectableManager)classManager).SelectElementIDs(
                                                        /*sortContext*/ new SortContextCollection(),
                                                        /*filterContext*/ filterContext);

                // With no matching class size, the method returns before writing shape, roughness
                // type or roughness values, so only the material has changed on the element.
                if (classSizeIDCollection == null || classSizeIDCollection.Count == 0)
                {
                    return physicalShape;
                }

                IUnitizedField mField = classManager.Field("ClassSizeCollection_ManningsN") as IUnitizedField;
                IUnitizedField kField2 = classManager.Field("ClassSizeCollection_KuttersN") as IUnitizedField;
                IUnitizedField eField = classManager.Field("ClassSizeCollection_DarcyWeisbachE") as IUnitizedField;
                kField = eField.WorkingUnitIndex;
                IUnitizedField cField = classManager.Field("ClassSizeCollection_HazenWilliamsC") as IUnitizedField;

                // If several class sizes share the Guid, only the first selected ID is used.
                int classSizeID = classSizeIDCollection[0];

                mannings = mField.GetDoubleValue(classSizeID);
                kutters = kField2.GetDoubleValue(classSizeID);
                darcy = eField.GetDoubleValue(classSizeID);
                hazen = cField.GetDoubleValue(classSizeID);
            }

            // Shape and roughness type are written whenever this point is reached, whatever the
            // roughness type.
            CatalogConduitRoughnessTypeEnum catalogRoughnessType =
                (CatalogConduitRoughnessTypeEnum)roughnessTypeField.GetValue(id);

            EditableDomainElementField("ConduitShape", "Physical").SetValue(elementId, (int)physicalShape);
            EditableDomainElementField("RoughnessType", "Physical").
                    SetValue(elementId, ToConduitRoughness(catalogRoughnessType));

            // Roughness coefficients are copied only for the Constant roughness type; for other
            // types the element keeps its current coefficient values.
            if (catalogRoughnessType == CatalogConduitRoughnessTypeEnum.Constant)
            {
                // A NaN catalog value is not copied, so the element keeps its existing value for
                // that coefficient while the other coefficients are still updated.
                if (!double.IsNaN(mannings))
                {
                    EditableDomainElementField("Physical_ManningsN", "Physical").SetValue(elementId, mannings);
                }

                if (!double.IsNaN(kutters))
                {
                    EditableDomainElementField("Physical_KuttersN", "Physical").SetValue(elementId, kutters);
                }

                if (!double.IsNaN(hazen))
                {
                    EditableDomainElementField("Physical_HazenWilliamsC", "Physical").SetValue(elementId, hazen);
                }

                // The destination field's working unit is set to the source unit before the value
                // is written. Otherwise a roughness height read in one length unit would be stored
                // as if it were in another.
                IField darcyField = DomainElementField("Physical_DarcyWeisbachE", "Physical");
                ((IUnitizedField)darcyField).WorkingUnitIndex = kField;
                if (!double.IsNaN(darcy))
                {
                    ((IEditField)darcyField).SetValue(elementId, darcy);
                }

            }
            // Returns the mapped shape whether or not roughness values were written, so the caller
            // can apply it to the element's ConduitShape field.
            return physicalShape;
        }

        /// <summary>
        /// Replaces the element's roughness-versus-flow curve with the rows of catalog conduit id's
        /// curve: it empties the destination, adds one row per source row, and stores the
        /// collection back on the element.
        /// </summary>
        private void CopyRoughnessFlowCollection(int elementId, int id)
        {
            ISupportElementManager supportElementManager =
                Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            IField rolField = supportElementManager.SupportElementField("RoughnessFlowCurve");
            ICollectionFieldListManager rolManager =
                (ICollectionFieldListManager)rolField.GetValue(id);

            IEditField destRolField = EditableDomainElementField("RoughnessFlowCurve",
                                                                    "Physical");
            ICollectionFieldListManager destROLManager = 
                (ICollectionFieldListManager) destRolField.GetValue(elementId);
            // Both curve fields are looked up by name on the source and destination managers, so
            // the two collections must define the same field names.
            IUnitizedField flowField = rolManager.Field("RoughnessFlowCurve_Flow") as IUnitizedField;
            IUnitizedField nField = rolManager.Field("RoughnessFlowCurve_ManningsN") as IUnitizedField;

            IEditField destFlowField = destROLManager.Field("RoughnessFlowCurve_Flow") as IEditField;
            IEditField destNField = destROLManager.Field("RoughnessFlowCurve_ManningsN") as IEditField;

            ((IUnitizedField)destFlowField).WorkingUnitIndex = flowField.WorkingUnitIndex;

            // Deleting index 0 until the count reaches zero clears every existing row, so the
            // result holds only the catalog rows and none of the old ones.
            while (destROLManager.Count > 0)
                destROLManager.Delete(0);

            // Each source row becomes one new destination row, keeping the row order. Source
            // values are read by position i, while destination values are written to the ID
            // returned by Add.
            for (int i = 0; i < rolManager.Count; i++)
            {
                int newID = destROLManager.Add();

                destFlowField.SetValue(newID, flowField.GetDoubleValue(i));
                destNField.SetValue(newID, nField.GetDoubleValue(i));
            }

            // Setting the collection back on the element field stores the rebuilt curve for that
            // element.
            destRolField.SetValue(elementId, destROLManager);

        }

        /// <summary>
        /// Same copy as CopyRoughnessFlowCollection, applied to the roughness-versus-depth curve;
        /// the destination depth unit is taken from the source depth field.
        /// </summary>
        private void CopyRoughnessDepthCollection(int elementId, int id)
        {
            ISupportElementManager supportElementManager =
                Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);

            IField rolField = supportElementManager.SupportElementField("RoughnessDepthCurve");
            ICollectionFieldListManager rolManager =
                (ICollectionFieldListManager)rolField.GetValue(id);

            IEditField destRolField = EditableDomainElementField("RoughnessDepthCurve",
                                                                    "Physical");
            ICollectionFieldListManager destROLManager =
                (ICollectionFieldListManager)destRolField.GetValue(elementId);
            IUnitizedField depthField = rolManager.Field("RoughnessDepthCurve_Depth") as IUnitizedField;
            IUnitizedField nField = rolManager.Field("RoughnessDepthCurve_ManningsN") as IUnitizedField;

            IEditField destDepthField = destROLManager.Field("RoughnessDepthCurve_Depth") as IEditField;
            IEditField destNField = destROLManager.Field("RoughnessDepthCurve_ManningsN") as IEditField;

            ((IUnitizedField)destDepthField).WorkingUnitIndex = depthField.WorkingUnitIndex;

            // Empties the destination curve first so the copied rows replace it rather than being
            // appended.
            while (destROLManager.Count > 0)
                destROLManager.Delete(0);

            for (int i = 0; i < rolManager.Count; i++)
            {
                int newID = destROLManager.Add();

                destDepthField.SetValue(newID, depthField.GetDoubleValue(i));
                destNField.SetValue(newID, nField.GetDoubleValue(i));
            }

            destRolField.SetValue(elementId, destROLManager);
        }
        #endregion

        #region Headwall/Culvert

        /// <summary>
        /// Runs when the culvert inlet support element selection changes. It copies that inlet's
        /// coefficients, equation form, chart and nomograph type onto the current element and
        /// commits, using the same m_boolIsCommitting guard as SectionSizes_ValueSet.
        /// </summary>
        private void HeadwallCulvertInletSupportElem_ValueSet(object sender, EventArgs e)
        {
            // Nested ValueSet events raised by the writes below are ignored while the flag is set.
            if (!m_boolIsCommitting)
            {
                m_boolIsCommitting = true;
                try
                {
                object value = ((IDomainFieldDefinition)sender).GetValue(ElementId);

                // A selection stored as a string is converted to an int so the lookup below works
                // the same way; Convert.ToInt32 throws on text that is not a whole number, and the
                // finally block still clears the flag.
                if (value != null && value is string)
                {
                    //hack to handle Midpix db problem
                    value = Convert.ToInt32((string)value);
                }

                // A null or non-int selection does nothing and does not commit.
                if (value != null && value is int)
                {
                    int id = (int)value;

                    ISupportElementManager supportElementManager =
                                    Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CulvertInletCoefficients);

                    IUnitizedField cField =
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertK");
                    double k = cField.GetDoubleValue(id);

                    IUnitizedField keField = 
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertKe");
                    double ke = keField.GetDoubleValue(id);

                    IUnitizedField krField = 
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertKr");
                    double kr = krField.GetDoubleValue(id);

                    IUnitizedField ccField = 
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertC");
                    double c = ccField.GetDoubleValue(id);

                    IUnitizedField cmField = 
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertM");
                    double m = cmField.GetDoubleValue(id);

                    IUnitizedField cyField = 
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertY");
                    double y = cyField.GetDoubleValue(id);

                    IUnitizedField cScField = 
                        (IUnitizedField)supportElementManager.SupportElementField("CulvertInletCoefficients_CulvertSlopeCorrection");
                    double sCorr = cScField.GetDoubleValue(id);

                    IField inletEquationFormField =
                        supportElementManager.SupportElementField("InletEquationForm");

                    int cInletEquationForm = (int)inletEquationFormField.GetValue(id);

                    IField culvertInletChartField =
                        supportElementManager.SupportElementField("CulvertInletChart");

                    int culvertInletChartType = (int)culvertInletChartField.GetValue(id);

                    IField culvertNomographTypeField =
                        supportElementManager.SupportElementField("CulvertNomographType");

                    int culvertNomographType = (int)culvertNomographTypeField.GetValue(id);


                    // The coefficients are read for any element type, but they are written only to
                    // storm culverts.
                    int elementType = DomainElementManager.DomainDataSet.DomainElementTypeID(ElementId);
                    if (elementType == (int)DomainElementType.StormCulvert)
                    {
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertK")).
                            SetValue(ElementId, k);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertKe")).
                            SetValue(ElementId, ke);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertKr")).
                            SetValue(ElementId, kr);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertSlopeCorrection")).
                            SetValue(ElementId, sCorr);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertC")).
                            SetValue(ElementId, c);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertM")).
                            SetValue(ElementId, m);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("Physical_CulvertY")).
                            SetValue(ElementId, y);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("CulvertInletEquationForm")).
                            SetValue(ElementId, cInletEquationForm);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("InletChart")).
                            SetValue(ElementId, culvertInletChartType);
                        ((IDomainFieldDefinition)FieldDefinitionNamed("NomographType")).
                            SetValue(ElementId, culvertNomographType);
                    }
                    
                    // The commit runs for every int selection, including element types for which
                    // nothing was written above.
                    this.Commit();
                }
                }
                finally
                {
                    // Clearing the flag in finally means a failed lookup or commit does not block
                    // later updates.
                    m_boolIsCommitting = false;
                }
            }
        }

        #endregion
        #endregion
    }
}
