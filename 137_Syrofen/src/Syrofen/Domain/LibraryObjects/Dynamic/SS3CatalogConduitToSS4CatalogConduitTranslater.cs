/*
 * Converts catalog conduit entries from an old engineering library into a new library where sizes
 * are grouped under classes keyed by shape and material. TranslateFile collects the old conduit
 * ids, sorts them by rise and then diameter, and buckets them into a shape-to-material-to-ids map.
 * It then creates one new element per bucket, labelled with the localized shape name and the
 * material. For regular shapes, AddSize appends one size row per old entry to that element's
 * ClassSizeCollection, copying roughness and shape-specific dimensions. Irregular channels instead
 * get one new element per old entry, with fields copied directly and collection fields copied row
 * by row through CopyCollectionData.
 */
namespace Syrofen.Domain.LibraryObjects.Dynamic
{
    using Syrofen.Domain.LibraryObjects.LibraryUpdaters;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Translater to convert catalog conduits as specified by pipe shape.
    /// </summary>
    public class SS3CatalogConduitToSS4CatalogConduitTranslater : ILibraryTranslater
    {
        /// <summary>
        /// Translates the specified library pair. 
        /// </summary>
        /// <param name="oldLibrary">The old library.</param>
        /// <param name="newLibrary">The new library.</param>
        public void TranslateFile(IEngineeringLibrary oldLibrary, IEngineeringLibrary newLibrary)
        {
            // Both properties hold the library pair from the most recent call and are set before
            // any other work, so they stay set even if the translation later throws.
            this.SourceLibrary = oldLibrary;
            this.NewLibrary = newLibrary;

            HmIDCollection allOldElesIds = oldLibrary.ElementIDs();
            // Only elements that implement IEngineeringReference are kept; these ids are the
            // conduits that get translated.
            HmIDCollection oldCatalogConduitIds = this.GetElementIDs(oldLibrary);
            IField oldRiseField = oldLibrary.EngineeringLibraryField("CatalogConduitRise");
            IField oldDiameterField = oldLibrary.EngineeringLibraryField("CatalogConduitDiameter");
            SortContextCollection sortContextCollection = new SortContextCollection();
            // The order is ascending rise, then ascending diameter. For example, entries with
            // (rise, diameter) of (1.0, 0.5), (0.8, 0.4) and (1.0, 0.3) come out as (0.8, 0.4),
            // (1.0, 0.3), (1.0, 0.5). The grouping loop below walks this order, so size rows
            // inside a class are added in the same order.
            sortContextCollection.Add(oldRiseField, SortOrder.Ascending);
            sortContextCollection.Add(oldDiameterField, SortOrder.Ascending);
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            // Restricts the data view to the conduit ids, so other library elements never reach
            // the sort or the translation.
            filterContextCollection.IdsToFilter = oldCatalogConduitIds;
            SelectableTable selectableTable = new SelectableTable();
            // The selected collection is owned here and is released in the finally block below.
            HmIDCollection sortedOldCatalogConduitIds = (HmIDCollection)selectableTable.SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);

            // The try/finally releases the sorted id collection even when a field lookup, cast or
            // write throws part way through.
            try
            {
                IEditField labelField = oldLibrary.ModelingElementField("Label") as IEditField;
                IField availableForDesignField = oldLibrary.EngineeringLibraryField("CatalogConduit_AvailableForDesign");
                IField manningsNField = oldLibrary.EngineeringLibraryField("ConstantRoughnessType_ManningsN");
                IField kuttersNField = oldLibrary.EngineeringLibraryField("ConstantRoughnessType_KuttersN");
                IField darceyWeisbachEField = oldLibrary.EngineeringLibraryField("ConstantRoughnessType_DarcyWeisbachE");
                IField hazenWilliamsCField = oldLibrary.EngineeringLibraryField("ConstantRoughnessType_HazenWilliamsC");
                // Values are read in bulk and keyed by old id. The loops below index them by each
                // sorted id, so every sorted id needs an entry. The bool cast on the availability
                // values needs a non-null boxed bool.
                IDictionary labels = labelField.GetValues(sortedOldCatalogConduitIds);
                IDictionary availableForDesigns = availableForDesignField.GetValues(sortedOldCatalogConduitIds);
                // The roughness fields must return IHmIDToDoubleDictionary from GetValues; any
                // other type makes the cast throw InvalidCastException.
                IHmIDToDoubleDictionary manningsNs = (IHmIDToDoubleDictionary)manningsNField.GetValues(sortedOldCatalogConduitIds);
                IHmIDToDoubleDictionary kuttersNs = (IHmIDToDoubleDictionary)kuttersNField.GetValues(sortedOldCatalogConduitIds);
                IHmIDToDoubleDictionary darceyWeisbachEs = (IHmIDToDoubleDictionary)darceyWeisbachEField.GetValues(sortedOldCatalogConduitIds);
                IHmIDToDoubleDictionary hazenWilliamsCs = (IHmIDToDoubleDictionary)hazenWilliamsCField.GetValues(sortedOldCatalogConduitIds);

                // make a dictionary of shape types mapped to a list of materials per shape type mapped to a list of sizes
                IEditField shapeField = oldLibrary.EngineeringLibraryField("CatalogConduitShape") as IEditField;
                IEditField materialField = oldLibrary.EngineeringLibraryField("CatalogConduit_Material") as IEditField;

                // Builds one display name per enumerated shape. The text key is
                // "catalogconduitshape_" plus the lowercased member label, so a label of
                // "CircularPipe" looks up "catalogconduitshape_circularpipe". Add throws if two
                // members share an enumeration value.
                IEnumeratedMember[] shapes = ((IEnumeratedField)shapeField).GetEnumeratedMembers();
                var shapeNames = new Dictionary<CatalogConduit_ConduitShapeType, string>(shapes.Length);
                for (int i = 0; i < shapes.Length; i++)
                {
                    shapeNames.Add((CatalogConduit_ConduitShapeType)shapes[i].EnumerationValue, TextManager.Current["CatalogConduitShape_".ToLowerInvariant() + shapes[i].Label.ToLowerInvariant()]);
                }

                // Builds a two-level map from shape to material to the list of old ids. It is
                // filled in sorted order, so each id list stays ordered by rise and then diameter.
                var shapeTypes = new Dictionary<CatalogConduit_ConduitShapeType, IDictionary<string, IList<int>>>(sortedOldCatalogConduitIds.Count);
                for (int i = 0; i < sortedOldCatalogConduitIds.Count; i++)
                {
                    // The stored field value is unboxed straight to the shape enum, so it must be
                    // a boxed value of that enum or of its underlying integer type.
                    var shape = (CatalogConduit_ConduitShapeType)shapeField.GetValue(sortedOldCatalogConduitIds[i]);
                    // initialize shape type dictionary
                    if (!shapeTypes.ContainsKey(shape))
                    {
                        shapeTypes.Add(shape, new Dictionary<string, IList<int>>(sortedOldCatalogConduitIds.Count));
                    }

                    var material = (string)materialField.GetValue(sortedOldCatalogConduitIds[i]);
                    // Null and empty materials both fall into the "<unknown>" bucket. Such entries
                    // share one class per shape, and that class's label ends in "<unknown>".
                    if (string.IsNullOrEmpty(material))
                    {
                        material = "<unknown>";
                    }

                    // initialize shape material dictionary
                    if (!shapeTypes[shape].ContainsKey(material))
                    {
                        shapeTypes[shape].Add(material, new List<int>(sortedOldCatalogConduitIds.Count));
                    }

                    // set old id per the id per shape and material
                    shapeTypes[shape][material].Add(sortedOldCatalogConduitIds[i]);
                }

                // define old and new irregular channel data fields
                FieldCollection irregChannelFields = this.GetIrregChannelFields(oldLibrary);
                FieldCollection newIrregChannelFields = this.GetIrregChannelFields(newLibrary);

                // make a dictionary of old id to new ids
                var oldIdsToNewIds = new Dictionary<int, KeyValuePair<int, Guid>>(sortedOldCatalogConduitIds.Count);

                // make a dictionary of old catalog conduits ids to classes that were successfully translated
                var translatedClassIds = new Dictionary<int, bool>(sortedOldCatalogConduitIds.Count);

                // make a dictionary of old catalog conduit ids to conduits that had no contained class
                var containedClassIds = new Dictionary<int, bool>(sortedOldCatalogConduitIds.Count);

                // setup lib fields
                labelField = newLibrary.ModelingElementField("Label") as IEditField;
                availableForDesignField = newLibrary.EngineeringLibraryField("CatalogConduit_AvailableForDesign");
                manningsNField = newLibrary.EngineeringLibraryField("ConstantRoughnessType_ManningsN");
                kuttersNField = newLibrary.EngineeringLibraryField("ConstantRoughnessType_KuttersN");
                darceyWeisbachEField = newLibrary.EngineeringLibraryField("ConstantRoughnessType_DarcyWeisbachE");
                hazenWilliamsCField = newLibrary.EngineeringLibraryField("ConstantRoughnessType_HazenWilliamsC");
                shapeField = newLibrary.EngineeringLibraryField("CatalogConduitShape") as IEditField;
                materialField = newLibrary.EngineeringLibraryField("CatalogConduit_Material") as IEditField;
                foreach (KeyValuePair<CatalogConduit_ConduitShapeType, IDictionary<string, IList<int>>> shapeTypeKvp in shapeTypes)
                {
                    CatalogConduit_ConduitShapeType shape = shapeTypeKvp.Key;
                    foreach (KeyValuePair<string, IList<int>> materialSizesKvp in shapeTypeKvp.Value)
                    {
                        string material = materialSizesKvp.Key;
                        // One new class is created for each distinct shape and material pair, and
                        // irregular channels get a further class for each additional old entry. Its
                        // label is the shape name, a dash, and the material.
                        int newCatalogConduitId = newLibrary.Add();
                        // The shape is stored as its integer value, matching how the shape field
                        // was read as an enumerated field above.
                        shapeField.SetValue(newCatalogConduitId, (int)shape);
                        materialField.SetValue(newCatalogConduitId, material);
                        labelField.SetValue(newCatalogConduitId, shapeNames[shape] + " - " + material); 

                        for (int i = 0; i < materialSizesKvp.Value.Count; i++)
                        {
                            // The old conduit id. It keys the pre-read dictionaries and is the
                            // source id for field copies.
                            int previousCatalogConduitId = materialSizesKvp.Value[i];
                            // For regular shapes, each old entry becomes a size row under the
                            // shared class. For irregular channels, each old entry gets its own
                            // class and its fields are written directly onto that class.
                            if (shape != CatalogConduit_ConduitShapeType.IrregularChannel)
                            {
                                // AddSize appends a size row to the current class and returns the
                                // Guid it stamped on that row. The label, availability and
                                // roughness arguments come from the dictionaries read before the
                                // field variables were switched to the new library.
                                Guid newGuid = this.AddSize(oldLibrary, newLibrary, shape, newCatalogConduitId, previousCatalogConduitId, (string)labels[previousCatalogConduitId], (bool)availableForDesigns[previousCatalogConduitId], manningsNs[previousCatalogConduitId], kuttersNs[previousCatalogConduitId], darceyWeisbachEs[previousCatalogConduitId], hazenWilliamsCs[previousCatalogConduitId]);
                                oldIdsToNewIds.Add(previousCatalogConduitId, new KeyValuePair<int, Guid>(newCatalogConduitId, newGuid));
                            }
                            else
                            {
                                // handle irregular channels differently
                                if (i > 0)
                                {
                                    // Only the first irregular entry in a bucket reuses the
                                    // element created above; each later entry gets a new element
                                    // with the same shape, material and label. For example, three
                                    // irregular channels with the same material produce three new
                                    // elements with identical labels.
                                    newCatalogConduitId = newLibrary.Add();
                                    shapeField.SetValue(newCatalogConduitId, (int)shape);
                                    materialField.SetValue(newCatalogConduitId, material);
                                    labelField.SetValue(newCatalogConduitId, shapeNames[shape] + " - " + material);
                                }

                                for (int j = 0; j < irregChannelFields.Count; j++)
                                {
                                    try
                                    {
                                        // Scalar fields are copied by value. Collection fields,
                                        // such as the roughness curves and the irregular channel
                                        // collection, need a row-by-row copy into the new
                                        // element's own collection.
                                        if (irregChannelFields[j].FieldDataType != FieldDataType.Collection)
                                        {
                                            ((IEditField)newIrregChannelFields[j]).SetValue(newCatalogConduitId, irregChannelFields[j].GetValue(previousCatalogConduitId));
                                        }
                                        else
                                        {
                                            this.CopyCollectionData(previousCatalogConduitId, irregChannelFields[j], newCatalogConduitId, newIrregChannelFields[j]);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            ((IEditField)availableForDesignField).SetValue(newCatalogConduitId, (bool)availableForDesigns[previousCatalogConduitId]);
                            if (!translatedClassIds.ContainsKey(previousCatalogConduitId))
                            {
                                translatedClassIds.Add(previousCatalogConduitId, false);
                            }
                        }
                    }
                }
            }
            finally
            {
                // SafeDispose takes the collection by reference so it can release the collection
                // that was selected and sorted at the start.
                DisposeLibrary.SafeDispose(ref sortedOldCatalogConduitIds);
            }
        }

        /// <summary>
        /// Gets or sets the source library.
        /// </summary>
        /// <value>The source library.</value>
        public IEngineeringLibrary SourceLibrary { get; private set; }

        /// <summary>
        /// Gets or sets the new library.
        /// </summary>
        /// <value>The new library.</value>
        public IEngineeringLibrary NewLibrary { get; private set; }

        /// <summary>
        /// Copies the irregular channel collection data from one catalog conduit to another catalog conduit.
        /// </summary>
        /// <param name="sourceId">The source id.</param>
        /// <param name="field1">The source field.</param>
        /// <param name="destId">The destination id.</param>
        /// <param name="field2">The destination field.</param>
        private void CopyCollectionData(int sourceId, IField field1, int destId, IField field2)
        {
            // Gets the list managers for the source record and the destination record. Rows are
            // read from the first and appended to the second.
            ICollectionFieldListManager clfm1 = (ICollectionFieldListManager)field1.GetValue(sourceId);
            ICollectionFieldListManager clfm2 = (ICollectionFieldListManager)field2.GetValue(destId);
            // Pairs each field the source collection supports with the destination field of the
            // same name. Every supported field is treated as an IUnitizedField, because values are
            // read with GetDoubleValue.
            IList<KeyValuePair<IUnitizedField, IEditField>> uFields = new List<KeyValuePair<IUnitizedField, IEditField>>();

            FieldCollection supportedFields = clfm1.SupportedFields();
            for (int i = 0; i < supportedFields.Count; i++)
            {
                IUnitizedField field = supportedFields[i] as IUnitizedField;
                uFields.Add(new KeyValuePair<IUnitizedField, IEditField>(field, clfm2.Field(field.Name) as IEditField));
            }

            // For each source row i, one destination row is added and every paired value is copied
            // as a double. For example, a source collection of 4 rows adds 4 rows to the
            // destination, and each row gets one value per paired field.
            for (int i = 0; i < clfm1.Count; i++)
            {
                int clfmId = clfm2.Add();
                for (int j = 0; j < uFields.Count; j++)
                {
                    IUnitizedField uField1 = uFields[j].Key;
                    IEditField eField = uFields[j].Value;
                    eField.SetValue(clfmId, uField1.GetDoubleValue(i));
                }
            }

            ((IEditField)field2).SetValue(destId, clfm2);
        }

        /// <summary>
        /// Gets an assortment of irregular channel fields based off the given library.
        /// </summary>
        /// <param name="library">The source library.</param>
        /// <returns>The field collection of core irregular channel fields.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This can be sectionalized")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called outside of this module")]
        private FieldCollection GetIrregChannelFields(IEngineeringLibrary library)
        {
            // The order of these entries is the index pairing TranslateFile relies on when it
            // calls this for both libraries. Changing the order or count in one place changes it
            // for both lists, since both come from this method.
            FieldCollection fields = new FieldCollection();
            fields.Add(library.EngineeringLibraryField("IrregularChannelType_LeftBankStation"));
            fields.Add(library.EngineeringLibraryField("IrregularChannelType_RightBankStation"));
            fields.Add(library.EngineeringLibraryField("OpenChannelWeightingMethod"));
            fields.Add(library.EngineeringLibraryField("CatalogConduitRoughnessType"));
            fields.Add(library.EngineeringLibraryField("ConstantRoughnessType_DarcyWeisbachE"));
            fields.Add(library.EngineeringLibraryField("ConstantRoughnessType_HazenWilliamsC"));
            fields.Add(library.EngineeringLibraryField("ConstantRoughnessType_KuttersN"));
            fields.Add(library.EngineeringLibraryField("ConstantRoughnessType_ManningsN"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_ChannelDarcyWeisbachE"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_ChannelHazenWilliamsC"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_ChannelKuttersN"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_ChannelManningsN"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_LeftDarcyWeisbachE"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_LeftHazenWilliamsC"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_LeftKuttersN"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_LeftManningsN"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_RightDarcyWeisbachE"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_RightHazenWilliamsC"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_RightKuttersN"));
            fields.Add(library.EngineeringLibraryField("BankChannelType_RightManningsN"));
            fields.Add(library.EngineeringLibraryField("RoughnessDepthCurve"));
            fields.Add(library.EngineeringLibraryField("RoughnessFlowCurve"));
            fields.Add(library.EngineeringLibraryField("IrregularChannelCollection"));
            return fields;
        }

        /// <summary>
        /// Adds the size of a catalog conduit to the new library.
        /// </summary>
        /// <param name="oldLibrary">The old library.</param>
        /// <param name="library">The new library.</param>
        /// <param name="shape">The shape of the catalog conduit in the old library.</param>
        /// <param name="catalogConduitClassID">The catalog conduit class ID.</param>
        /// <param name="oldID">The old ID of the selectd size.</param>
        /// <param name="label">The label of the new catalog conduit.</param>
        /// <param name="isAvailableForDesign">if set to <c>true</c> [is available for design].</param>
        /// <param name="manningsN">The mannings N.</param>
        /// <param name="kuttersN">The kutters N.</param>
        /// <param name="darceyWeisbachE">The DArcey Weisbach E.  This is in feet.</param>
        /// <param name="hazenWilliamsC">The Hazen Williams C.</param>
        /// <returns>The new ID of the catalog conduit size added.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is cohesive")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Method is cohesive")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Do not know why this is a false positive")]
        private Guid AddSize(IEngineeringLibrary oldLibrary, IEngineeringLibrary library, CatalogConduit_ConduitShapeType shape, int catalogConduitClassID, int oldID, string label, bool isAvailableForDesign, double manningsN, double kuttersN, double darceyWeisbachE, double hazenWilliamsC)
        {
            // The class's size collection is fetched here, extended with one row, and written back
            // to the class in the finally block.
            IEditField sizeCollectionField = library.EngineeringLibraryField("ClassSizeCollection") as IEditField;
            ICollectionFieldListManager sizesCollectionManager = (ICollectionFieldListManager)sizeCollectionField.GetValue(catalogConduitClassID);

            // The Guid is created before the try block so it can be returned after the write-back.
            // It is stored as its string form in the row's Guid field.
            Guid newGuid = Guid.NewGuid();
            try
            {
                // The index of the newly added row; every SetValue below targets this row.
                int size = sizesCollectionManager.Add();
                IEditField guidField = sizesCollectionManager.Field("ClassSizeCollection_Guid") as IEditField;
                guidField.SetValue(size, newGuid.ToString());

                // The two lists are parallel: position i in the old-library list is copied into
                // position i in the size-row list. The first four positions hold Manning's n,
                // Kutter's n, Darcy-Weisbach e and Hazen-Williams C, in that order.
                FieldCollection fields = new FieldCollection();
                FieldCollection sizeFields = new FieldCollection();

                fields.Add(oldLibrary.EngineeringLibraryField("ConstantRoughnessType_ManningsN"));
                fields.Add(oldLibrary.EngineeringLibraryField("ConstantRoughnessType_KuttersN"));
                fields.Add(oldLibrary.EngineeringLibraryField("ConstantRoughnessType_DarcyWeisbachE"));
                fields.Add(oldLibrary.EngineeringLibraryField("ConstantRoughnessType_HazenWilliamsC"));

                sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_ManningsN"));
                sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_KuttersN"));
                sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_DarcyWeisbachE"));
                sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_HazenWilliamsC"));

                // The shape decides which dimension pairs are appended after the four roughness
                // entries. For example, PipeArch brings both lists to 11 entries, and CircularPipe
                // brings them to 5. Shapes with no case add nothing, so only the roughness values
                // are copied for them.
                switch (shape)
                {
                    case CatalogConduit_ConduitShapeType.CircularPipe:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitDiameter"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_InsideDiameter"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.PipeArch:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitSpan"));
                            fields.Add(oldLibrary.EngineeringLibraryField("PipeArchType_FullArea"));
                            fields.Add(oldLibrary.EngineeringLibraryField("PipeArchType_BottomRadius"));
                            fields.Add(oldLibrary.EngineeringLibraryField("PipeArchType_CornerRadius"));
                            fields.Add(oldLibrary.EngineeringLibraryField("PipeArchType_TopRadius"));
                            fields.Add(oldLibrary.EngineeringLibraryField("PipeArchType_BottomDistance"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Span"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_FullArea"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_BottomRadius"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_CornerRadius"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_TopRadius"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_BottomDistance"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.EllipticalPipe:
                    case CatalogConduit_ConduitShapeType.Arch:
                    case CatalogConduit_ConduitShapeType.EggPipe:
                    case CatalogConduit_ConduitShapeType.BoxPipe:
                    case CatalogConduit_ConduitShapeType.Closed:
                    case CatalogConduit_ConduitShapeType.BoxChannel:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitSpan"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Span"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.TrapezoidalChannel:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            fields.Add(oldLibrary.EngineeringLibraryField("TrapezoidalChannelType_BottomWidth"));
                            fields.Add(oldLibrary.EngineeringLibraryField("TrapezoidalChannelType_RightSideSlope"));
                            fields.Add(oldLibrary.EngineeringLibraryField("TrapezoidalChannelType_LeftSideSlope"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_BottomWidth"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_RightSideSlope"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_LeftSideSlope"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.Filled3Quarters:
                    case CatalogConduit_ConduitShapeType.Filled5Eights:
                    case CatalogConduit_ConduitShapeType.Filled7Eights:
                    case CatalogConduit_ConduitShapeType.Filled1Eighth:
                    case CatalogConduit_ConduitShapeType.SemiCircularChannel:
                    case CatalogConduit_ConduitShapeType.ParabolicChannel:
                    case CatalogConduit_ConduitShapeType.TriangularChannel:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.RectRoundChannel:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitSpan"));
                            fields.Add(oldLibrary.EngineeringLibraryField("RectRoundChannelType_RectBottomRadius"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Span"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_RectBottomRadius"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.RectTriangleChannel:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitSpan"));
                            fields.Add(oldLibrary.EngineeringLibraryField("RectTriangleChannelType_RectTriangleTriangleHeight"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Span"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_RectTriangleTriangleHeight"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.PowerChannel:
                        {
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitRise"));
                            fields.Add(oldLibrary.EngineeringLibraryField("CatalogConduitSpan"));
                            fields.Add(oldLibrary.EngineeringLibraryField("PowerChannelType_PowerExponenet"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Rise"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_Span"));
                            sizeFields.Add(sizesCollectionManager.Field("ClassSizeCollection_PowerExponenet"));
                            break;
                        }

                    case CatalogConduit_ConduitShapeType.IrregularClosedSectionPipe:
                        {
                            // Records the index where the two curve fields are appended, which is
                            // 4 at this point because only the roughness entries are in the lists.
                            int numFields = fields.Count;

                            IField elevationWidthCurveField = oldLibrary.EngineeringLibraryField("ElevationWidthCurve");
                            // Gets the old entry's elevation-width curve; its row fields are
                            // appended to the list, and rows are read by index below.
                            ICollectionFieldListManager sizesClassifier = (ICollectionFieldListManager)elevationWidthCurveField.GetValue(oldID);

                            fields.Add(sizesClassifier.Field("ElevationWidthCurve_IrregClosedElevation"));
                            fields.Add(sizesClassifier.Field("ElevationWidthCurve_IrregClosedWidth"));

                            IEditField shapeTypesField = sizesCollectionManager.Field("DummyShapeType") as IEditField;
                            shapeTypesField.SetValue(size, (int)CatalogConduit_ConduitShapeType.CircularPipe);
                            IEditField depthWidthCurveField = sizesCollectionManager.Field("IrregClosedDepthWidthCurve") as IEditField;
                            // The size row's depth-width curve manager. It receives one row per
                            // point of the old curve and is written back to the size row after the
                            // loop.
                            ICollectionFieldListManager depthWidthCollectionManager = (ICollectionFieldListManager)depthWidthCurveField.GetValue(size);
                            sizeFields.Add(depthWidthCollectionManager.Field("IrregClosedDepthWidthCurve_IrregClosedElevation"));
                            sizeFields.Add(depthWidthCollectionManager.Field("IrregClosedDepthWidthCurve_IrregClosedWidth"));

                            // Copies each curve point into a new row, setting the working unit
                            // index first so each value keeps its unit. For example, an old curve
                            // with 5 points produces 5 rows, each with an elevation and a width.
                            for (int i = 0; i < sizesClassifier.Count; i++)
                            {
                                int newRow = depthWidthCollectionManager.Add();
                                ((IUnitizedField)sizeFields[numFields]).WorkingUnitIndex = ((IUnitizedField)fields[numFields]).WorkingUnitIndex;
                                ((IEditField)sizeFields[numFields]).SetValue(newRow, fields[numFields].GetValue(i));
                                ((IUnitizedField)sizeFields[numFields + 1]).WorkingUnitIndex = ((IUnitizedField)fields[numFields + 1]).WorkingUnitIndex;
                                ((IEditField)sizeFields[numFields + 1]).SetValue(newRow, fields[numFields + 1].GetValue(i));
                            }

                            depthWidthCurveField.SetValue(size, depthWidthCollectionManager);

                            // Removes the two curve columns from both lists so the shared copy
                            // loop below only handles per-size values keyed by oldID. Curve
                            // columns are read per point, not per size.
                            fields.RemoveAt(fields.Count - 1);
                            fields.RemoveAt(fields.Count - 1);
                            sizeFields.RemoveAt(sizeFields.Count - 1);
                            sizeFields.RemoveAt(sizeFields.Count - 1);
                            break;
                        }
                }

                // The copy runs only when both lists have the same length, which every case above
                // keeps by adding the same number of entries to each.
                if (fields.Count == sizeFields.Count)
                {
                    for (int i = 0; i < fields.Count; i++)
                    {
                        IEditField sizeField = (IEditField)sizeFields[i];
                        IField oldCatalogConduitField = fields[i];
                        // Matching the working unit index makes the value land in the same unit it
                        // was read in. This only happens when both fields are unitized.
                        if (sizeField is IUnitizedField && oldCatalogConduitField is IUnitizedField)
                        {
                            ((IUnitizedField)sizeField).WorkingUnitIndex = ((IUnitizedField)oldCatalogConduitField).WorkingUnitIndex;
                        }

                        // Reads the old entry's value by its old id and writes it to the new size
                        // row.
                        sizeField.SetValue(size, oldCatalogConduitField.GetValue(oldID));
                    }
                }

                // The label and availability come from the caller and are set after the
                // dimensions, regardless of shape.
                IEditField labelField = sizesCollectionManager.Field("ClassSizeCollection_Label") as IEditField;
                labelField.SetValue(size, label);
                IEditField availableForDesignField = sizesCollectionManager.Field("ClassSizeCollection_AvailableForDesign") as IEditField;
                availableForDesignField.SetValue(size, isAvailableForDesign);
            }
            finally
            {
                // Runs even when a step above throws, so the row added so far is written back to
                // the class before the exception propagates.
                sizeCollectionField.SetValue(catalogConduitClassID, sizesCollectionManager);
            }

            return newGuid;
        }

        /// <summary>
        /// Gets the catalog conduit ids.
        /// </summary>
        /// <param name="library">The library containing catalog conduits.</param>
        /// <returns>The catalog conduit id collection.</returns>
        private HmIDCollection GetElementIDs(IEngineeringLibrary library)
        {
            // Pre-sizes the result to the element count and keeps only engineering references, so
            // the result can be smaller than that count.
            ModelingElementCollection mecs = library.Elements();
            HmIDCollection modelingElements = new HmIDCollection(mecs.Count);

            for (int i = 0; i < mecs.Count; i++)
            {
                if (mecs[i] is IEngineeringReference)
                {
                    modelingElements.Add(mecs[i].Id);
                }
            }

            return modelingElements;
        }        
    }
}
