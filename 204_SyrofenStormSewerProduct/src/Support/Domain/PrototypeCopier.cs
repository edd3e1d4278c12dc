using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Domain
{
    /// <summary>
    /// Used to copy prototypes between domain data sets.
    /// </summary>
    public class PrototypeCopier
    {
        #region Members
        /// <summary>
        /// Returned by every lookup and copy method when nothing is found or copied. Callers test
        /// for values of zero or less, so any positive ID counts as a real element.
        /// </summary>
        private const int UNASSIGNED_ID = 0;
        #endregion

        /// <summary>
        /// Neither data set is checked for null here. Every method reads from Source and writes
        /// only to Destination.
        /// </summary>
        public PrototypeCopier(IDomainDataSet source, IDomainDataSet destination)
        {
            Source = source;
            Destination = destination;
        }

        #region Public Methods
        /// <summary>
        /// Copies all prototypes.
        /// </summary>
        /// <param name="showProgress">Show the progress indicator.</param>
        /// <param name="ownerWindow">The window that will own the progress indicator.</param>
        /// <returns>The copied prototype IDs.</returns>
        public HmIDCollection CopyPrototypes(bool showProgress, object ownerWindow)
        {
            HmIDCollection copiedPrototypeIds = new HmIDCollection();
            // The null indicator lets the loop below report progress without checking whether a
            // form is shown.
            IProgressIndicator progressIndicator = new NullProgressIndicator();

            if (showProgress)
            {
                progressIndicator = new ProgressIndicatorForm(true, ownerWindow);
            }

            DomainElementTypeCollection domainTypes = Source.DomainDataSetType().DomainElementTypes(false);
            foreach (IDomainElementType domainType in domainTypes)
            {
                // One task per domain element type, even when that type has no prototypes.
                progressIndicator.AddTask(TextManager.Current["CopyingPrototype", domainType.Label]);
                progressIndicator.IncrementTask();

                IPrototypeDomainElementManager prototypeDomainManager = Source.PrototypeDomainElementManager(domainType.Id);
                HmIDCollection prototypeIds = prototypeDomainManager.ElementIDs();
                // One step per source prototype, matching the IncrementStep calls in the inner
                // loop.
                progressIndicator.BeginTask(prototypeIds.Count);

                foreach (int prototypeID in prototypeIds)
                {
                    // The ID may belong to a prototype that already existed in the destination
                    // with the same GUID. The collection can therefore hold one ID more than once
                    // when several source prototypes share a GUID.
                    copiedPrototypeIds.Add(CopyPrototype(domainType.Id, prototypeID));
                    progressIndicator.IncrementStep();
                }
                progressIndicator.EndTask();
            }

            progressIndicator.Done();
            return copiedPrototypeIds;
        }

        /// <summary>
        /// Copies a prototype of a specific domain element type.
        /// </summary>
        /// <param name="domainElementTypeID">The ID of the domain element type for the prototype being copied.</param>
        /// <returns>The ID of the copied prototype</returns>
        public int CopyPrototype(int domainElementTypeID)
        {
            IPrototypeDomainElementManager sourcePrototypeDomainManager = Source.PrototypeDomainElementManager(domainElementTypeID);
            // This overload only copies the active prototype of the source.
            int sourcePrototypeID = sourcePrototypeDomainManager.ActivePrototypeID;

            // A zero or negative active ID, or one that no longer exists, returns UNASSIGNED_ID
            // and leaves the destination untouched.
            if (sourcePrototypeID > 0 && sourcePrototypeDomainManager.Exists(sourcePrototypeDomainManager.ActivePrototypeID))
            {
                Guid sourceGuid = GetPrototypeGuid(Source, domainElementTypeID, sourcePrototypeID);
                //Look for a prototype in destination with the same GUID.
                int copiedPrototypeID = CheckPrototypeExists(domainElementTypeID, sourceGuid);
                //If prototype doesn't exist copy attributes.
                if (copiedPrototypeID <= 0)
                {
                    // Adding a prototype also makes it the destination's active prototype. The
                    // GUID is written after the fields are copied, so a later call finds this
                    // prototype through CheckPrototypeExists instead of adding another.
                    copiedPrototypeID = AddPrototype(domainElementTypeID);
                    CopyPrototype(domainElementTypeID, sourcePrototypeID, copiedPrototypeID);
                    //Copy the Prototype GUID to the destination project.
                    SetPrototypeGuid(Destination, sourceGuid, domainElementTypeID, copiedPrototypeID);
                }
                return copiedPrototypeID;
            }
            return UNASSIGNED_ID;
        }

        /// <summary>
        /// Copies a prototype of a specific domain element type.
        /// </summary>
        /// <param name="domainElementTypeID">The ID of the domain element type for the prototype being copied</param>
        /// <param name="sourcePrototypeID">The ID of the prototype being copied</param>
        /// <returns>The ID of the copied prototype</returns>
        public int CopyPrototype(int domainElementTypeID, int sourcePrototypeID)
        {
            IPrototypeDomainElementManager sourcePrototypeDomainManager = Source.PrototypeDomainElementManager(domainElementTypeID);

            // Unlike the overload above, this one relies on Exists alone and does not require a
            // positive ID.
            if (sourcePrototypeDomainManager.Exists(sourcePrototypeID))
            {
                Guid sourceGuid = GetPrototypeGuid(Source, domainElementTypeID, sourcePrototypeID);
                //Look for a prototype in destination with the same GUID.
                int destinationPrototypeID = CheckPrototypeExists(domainElementTypeID, sourceGuid);
                if (destinationPrototypeID <= 0)
                {
                    // As above, adding a prototype also changes the destination's active
                    // prototype.
                    destinationPrototypeID = AddPrototype(domainElementTypeID);
                    CopyPrototype(domainElementTypeID, sourcePrototypeID, destinationPrototypeID);
                    //Copy the Prototype GUID to the destination project.
                    SetPrototypeGuid(Destination, sourceGuid, domainElementTypeID, destinationPrototypeID);
                }
                return destinationPrototypeID;
            }
            //return unassigned.
            return UNASSIGNED_ID;
        }

        /// <summary>
        /// The CopyCatalogData method copies a catalog element of a specific domain element type
        /// and assigns the newly copied element to the prototype.
        /// This copy method is used when copying a prototype that references catalog elements.
        /// </summary>
        /// <param name="domainElementTypeID">The ID of the domain element type for the prototype being copied.</param>
        /// <param name="sourcePrototypeID">The ID of the prototype being copied.</param>
        /// <param name="supportElementTypeID">The ID of the support element type for the support element being copied.</param>
        /// <param name="sourceCatalogID">The ID of the support element being copied.</param>
        /// <returns>The ID of the copied support element.</returns>
        public int CopyCatalogData(int domainElementTypeID, int sourcePrototypeID, int supportElementTypeID, int sourceCatalogID)
        {
            IPrototypeDomainElementManager sourcePrototypeDomainManager = Source.PrototypeDomainElementManager(domainElementTypeID);
            IPrototypeDomainElementManager destinationPrototypeDomainManager = Destination.PrototypeDomainElementManager(domainElementTypeID);
            // The catalog data is copied only when the source prototype exists and a destination
            // prototype carries the same label. Otherwise UNASSIGNED_ID is returned and nothing is
            // added.
            if (sourcePrototypeID > 0 && sourcePrototypeDomainManager.Exists(sourcePrototypeID))
            {
                string prototypeLabel = sourcePrototypeDomainManager.Element(sourcePrototypeID).Label;

                //Since this prototype ID is already pointing to the correct catalog information.
                //Need to check to see if the prototype exists in destination project.
                int foundPrototypeID = FindPrototypeLabeled(destinationPrototypeDomainManager, prototypeLabel);
                // The found ID only gates the copy. The catalog ID returned does not depend on
                // which prototype matched.
                if (foundPrototypeID > 0)
                {
                    //If the prototype already exists, don't re-copy the prototype attributes,
                    //just copy the catalog data
                    return CopyCatalogData(supportElementTypeID, sourceCatalogID);
                }
            }
            return UNASSIGNED_ID;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Compares the prototype GUIDs in the destination project with the source GUIDs
        /// to find an existing prototype
        /// </summary>
        /// <param name="domainElementTypeID"></param>
        /// <param name="sourceGuid"></param>
        /// <returns></returns>
        private int CheckPrototypeExists(int domainElementTypeID, Guid sourceGuid)
        {
            IPrototypeDomainElementManager destinationPrototypeDomainManager = Destination.PrototypeDomainElementManager(domainElementTypeID);
            HmIDCollection destinationPrototypeIds = destinationPrototypeDomainManager.ElementIDs();
            // A linear scan that reads one GUID per destination prototype. Copying every prototype
            // therefore costs source count times destination count lookups. The first match wins.
            foreach (int destinationPrototypeID in destinationPrototypeIds)
            {
                Guid destinationGuid = GetPrototypeGuid(Destination, domainElementTypeID, destinationPrototypeID);
                if (sourceGuid == destinationGuid)
                {
                    return destinationPrototypeID;
                }
            }
            return UNASSIGNED_ID;
        }

        /// <summary>
        /// The CopyCatalogData method copies a catalog element of a specific type
        /// and assigns the newly copied element to the prototype.
        /// An existing catalog element with the same label is reused.
        /// </summary>
        /// <param name="supportElementTypeID">The ID of the support element type of the support element being copied</param>
        /// <param name="sourceSupportElementID">The ID of the support element being copied</param>
        /// <returns>The ID of the copied support element</returns>
        private int CopyCatalogData(int supportElementTypeID, int sourceSupportElementID)
        {
            int copiedSupportElementID = UNASSIGNED_ID;
            ISupportElementManager sourceSupportElementManager = Source.SupportElementManager(supportElementTypeID);
            // A source ID of zero or less means no catalog is referenced. UNASSIGNED_ID is
            // returned without touching the destination.
            if (sourceSupportElementID > 0)
            {
                string sourceLabel = sourceSupportElementManager.Element(sourceSupportElementID).Label;

                ISupportElementManager destinationSupportElementManager = Destination.SupportElementManager(supportElementTypeID);
                //Look for an existing catalog with the same label.
                copiedSupportElementID = GetCatalogByLabel(destinationSupportElementManager, sourceLabel);
                //If the catalog does not exist, then copy the catalog data.
                if (copiedSupportElementID == UNASSIGNED_ID)
                {
                    // This is also reached when the label matches several destination entries.
                    // Ambiguous labels therefore produce a new catalog element rather than reusing
                    // one of them.
                    copiedSupportElementID = destinationSupportElementManager.Add();
                    FieldLibrary.CopyFieldValues(sourceSupportElementManager.SupportedFields(),
                        destinationSupportElementManager.SupportedFields(),
                        sourceSupportElementID,
                        copiedSupportElementID);
                }
            }
            return copiedSupportElementID;
        }

        /// <summary>
        /// Gets the catalog element with the specified label.
        /// </summary>
        /// <param name="elementManager"></param>
        /// <param name="catalogLabel"></param>
        /// <returns>The catalog ID. Returns UNASSIGNED_ID if the element is not found.</returns>
        private int GetCatalogByLabel(ISupportElementManager elementManager, string catalogLabel)
        {
            IField labelField = elementManager.ModelingElementField("Label");
            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.Add(labelField, ComparisonOperator.EqualTo, catalogLabel);
            filterContextCollection.UseSmartLabels = true;

            using (IHmIDDelayedCollection elementIds = elementManager.SelectElementIDs(new SortContextCollection(), filterContextCollection))
            {
                // Exactly one match is required. Zero matches or several matches both return
                // UNASSIGNED_ID.
                if (elementIds != null && elementIds.Count == 1)
                {
                    return elementIds[0];
                }
            }
            return UNASSIGNED_ID;
        }

        /// <summary>
        /// Finds the prototype with the specified label.
        /// </summary>
        /// <param name="prototypeLabel"></param>
        /// <returns>The ID of the found prototype. UNASSIGNED_ID is returned if the Prototype is not found.</returns>
        private int FindPrototypeLabeled(IPrototypeDomainElementManager prototypeManager, string prototypeLabel)
        {
            //Search for a prototype in the prototypeManager that already has the same label.
            ModelingElementCollection checkElements = prototypeManager.Elements();
            // String equality is ordinal and case sensitive, and the first prototype with the
            // label wins.
            foreach (IModelingElement modelingElement in checkElements)
            {
                if (modelingElement.Label == prototypeLabel)
                {
                    return modelingElement.Id;
                }
            }
            return UNASSIGNED_ID;
        }

        /// <summary>
        /// Copies all of the fields of an individual prototype.
        /// </summary>
        /// <param name="domainElementTypeID"></param>
        /// <param name="sourcePrototypeID"></param>
        /// <param name="prototypeID"></param>
        private void CopyPrototype(int domainElementTypeID, int sourcePrototypeID, int prototypeID)
        {
            IPrototypeDomainElementManager sourcePrototypeManager = Source.PrototypeDomainElementManager(domainElementTypeID);
            IPrototypeDomainElementManager destinationPrototypeManager = Destination.PrototypeDomainElementManager(domainElementTypeID);

            IField labelField = sourcePrototypeManager.ModelingElementField("Label");
            string label = (String)labelField.GetValue(sourcePrototypeID);

            //Copy the Prototype values
            FieldCollection sourceFields = sourcePrototypeManager.SupportedFields();
            FieldCollection destinationFields = destinationPrototypeManager.SupportedFields();
            // Destination fields are read at the source index. Both collections must therefore
            // list their fields in the same order, and the destination must hold at least as many.
            // A pair whose names differ at an index is skipped, not searched for elsewhere.
            for (int i = 0; i < sourceFields.Count; i++)
            {
                IDomainField domainField = sourceFields[i] as IDomainField;

                //Check if prototype is an editable field and if it's data is editable (i.e. not Calculated)
                if (IsValidField(domainField) &&
                    sourceFields[i].Name == destinationFields[i].Name &&
                    (sourceFields[i] is IEditField) &&
                    (destinationFields[i] is IEditField))
                {
                    object sourceValue = sourceFields[i].GetValue(sourcePrototypeID);
                    // Only references to support elements are remapped to destination catalog IDs.
                    // Other reference values are written as they are.
                    if (sourceFields[i].FieldDataType == FieldDataType.Referenced)
                    {
                        DomainReferenceField referenceField = new DomainReferenceField(sourceFields[i] as IEditField);
                        IElementType referenceType = referenceField.FieldType.GetReferenceElementType();
                        if (referenceType is ISupportElementType)
                        {
                            int catalogID = (int)referenceField.GetValue(sourcePrototypeID);
                            // A catalog ID of zero or less is written to the destination
                            // unchanged.
                            if (catalogID > 0)
                            {
                                ISupportElementManager sourceCatalogManager = Source.SupportElementManager(referenceType.Id);
                                IField sourceCatalogLabelField = sourceCatalogManager.ModelingElementField("Label");
                                string catalogLabel = (String)sourceCatalogLabelField.GetValue(catalogID);
                                // The public overload copies the catalog only when the destination
                                // already holds a prototype with the source label, for example one
                                // whose label was written earlier in this loop. Otherwise the
                                // reference becomes UNASSIGNED_ID.
                                sourceValue = CopyCatalogData(domainElementTypeID, sourcePrototypeID, referenceType.Id, catalogID);
                            }
                        }
                    }
                    ((IEditField)destinationFields[i]).SetValue(prototypeID, sourceValue);
                }
            }
        }

        private bool IsValidField(IDomainField domainField)
        {
            // Fields without UI type information, fields hidden in prototypes, GIS ID fields and
            // collection fields are never copied.
            if (!(domainField.FieldType is IFieldTypeUI))
            {
                return false;
            }

            if (((IFieldTypeUI)domainField.FieldType).GetHideInPrototypes())
            {
                return false;
            }

            //GIS IDs are not copied with prototypes.
            if (domainField.Name == "HMIModelingElementGISIDs")
            {
                return false;
            }

            if (domainField.Name == "GISIDs")
            {
                return false;
            }

            if (domainField.FieldDataType == FieldDataType.Collection)
            {
                return false;
            }
            return true;
        }

        private int AddPrototype(int domainElementTypeID)
        {
            IPrototypeDomainElementManager destination = Destination.PrototypeDomainElementManager(domainElementTypeID);
            // The new prototype becomes the destination's active prototype as a side effect.
            destination.ActivePrototypeID = destination.Add();
            return destination.ActivePrototypeID;
        }

        private Guid GetPrototypeGuid(IDomainDataSet domainDataSet, int domainElementTypeID, int prototypeID)
        {
            // GUIDs are read through the data connection of the data set's source, not through the
            // element manager. A broker is requested on every call.
            DataSourceBase dataSourceBase = domainDataSet.DomainDataSetType().DataSource as DataSourceBase;
            IDataConnection dataConnection = dataSourceBase.GetDataConnection();

            IPrototypeManagerDataBroker prototypeBroker = dataConnection.PrototypeDomainElementManagerDataBroker(domainElementTypeID);
            Guid foundGuid = prototypeBroker.GetPrototypeGuid(prototypeID);
            return foundGuid;
        }

        private void SetPrototypeGuid(IDomainDataSet domainDataSet, Guid guid, int domainElementTypeID, int prototypeID)
        {
            DataSourceBase dataSourceBase = domainDataSet.DomainDataSetType().DataSource as DataSourceBase;
            IDataConnection dataConnection = dataSourceBase.GetDataConnection();

            IPrototypeManagerDataBroker prototypeBroker = dataConnection.PrototypeDomainElementManagerDataBroker(domainElementTypeID);
            prototypeBroker.SetPrototypeGuid(prototypeID, guid);
        }
        #endregion

        #region Properties
        private IDomainDataSet Source { get; set; }
        private IDomainDataSet Destination { get; set; }
        #endregion
    }
}
