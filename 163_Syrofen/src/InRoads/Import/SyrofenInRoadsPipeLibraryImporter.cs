/*
 * Imports pipe catalog data by writing conduit material names and Manning's roughness into
 * support-element fields of a pipe group entry. A lookup from material label to material-library
 * id is built once, on first use. The lookup reads the storm sewer material library through the
 * engineering library service, and it also keeps that library and its Manning's, Kutter's n,
 * roughness-height and Hazen-Williams C fields in inherited members.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Import;
using Syrofen.Support.Support;

namespace Syrofen.InRoads.Import
{
    public class SyrofenInRoadsPipeLibraryImporter : InRoadsLibraryImporter
    {
        public SyrofenInRoadsPipeLibraryImporter(InRoadsImportProject pProj) : base(pProj)
        {
        }

        /// <summary>
        /// The native material record is read as a null-terminated UTF-16 string starting at its
        /// first byte, so the record must begin with such a name; that text becomes the catalog
        /// pipe's material.
        /// </summary>
        protected override unsafe void UpdateConduitMaterial(ISupportElementManager pPipeGroupManager, int id, MATERIALS* pMaterial)
        {
            string materialName = new string((char*) pMaterial);
            UpdateSupportElementField(pPipeGroupManager, id, "CatalogPipe_Material", materialName);
        }

        /// <summary>
        /// Writes the roughness type first, then stores n in the single-n Manning's field of the
        /// pipe group entry id.
        /// </summary>
        protected virtual void UpdateConduitRoughness(ISupportElementManager pPipeGroupManager, int id, double n)
        {
            UpdateSupportElementField(pPipeGroupManager, id, "CatalogPipe_RoughnessType", 0);
            UpdateSupportElementField(pPipeGroupManager, id, "CatalogPipe_SingleNType_CatalogPipe_ManningsN", n);
        }

        protected override void InitializeMaterialsMap()
        {
            // The map is built only once. While it stays null, for example when no material
            // library is found, every call tries again.
            if (m_materialsMap == null)
            {
                try
                {
                    EngineeringLibraryService.Open();

                    EngineeringLibraryCollection engineeringLibraries = EngineeringLibraryService.EngineeringLibraries(
                                                                              EngineeringLibraryFamilyNames.
                                                                                  MaterialLibrary,
                                                                              Syrofen.Support.Support.HmiProductBeta.
                                                                                  StormSewer);

                    if (engineeringLibraries.Count > 0)
                    {

                        // The parent library is the last library
                        IEngineeringLibrary materialLibrary = engineeringLibraries[engineeringLibraries.Count - 1];
                        m_materialsLibrary = materialLibrary;
                        IField nameField = materialLibrary.EngineeringLibraryField(EngineeringLibraryFieldNames.Label);
                        HmIDCollection ids = m_materialsLibrary.ElementIDs();

                        m_materialsMap = new Hashtable(ids.Count);

                        string materialName;
                        for (int i = 0; i < ids.Count; ++i)
                        {
                            materialName = nameField.GetValue(ids[i]) as string;
                            // Later labels overwrite earlier ones, so when two materials share a
                            // label the map keeps the id read last.
                            m_materialsMap[materialName] = ids[i];
                        }

                        // Each field is cast with as, so a field that is not an IUnitizedField is
                        // stored as null.
                        m_materialManningsField = m_materialsLibrary.EngineeringLibraryField(
                            EngineeringLibraryFieldNames.
                                MaterialLibraryManningsCoefficient) as IUnitizedField;
                        m_materialKuttersnField = m_materialsLibrary.EngineeringLibraryField(
                            EngineeringLibraryFieldNames.
                                MaterialLibraryKuttersNCoefficient) as IUnitizedField;
                        m_materialDarcyField = m_materialsLibrary.EngineeringLibraryField(
                            EngineeringLibraryFieldNames.
                                MaterialLibraryRoughnessHeight) as IUnitizedField;
                        m_materialHazenField = m_materialsLibrary.EngineeringLibraryField(
                            EngineeringLibraryFieldNames.
                                MaterialLibraryHazenWilliamsCCoefficient) as IUnitizedField;
                    }
                }
                finally
                {
                    // Close sits in finally so the service is released even when reading the
                    // library throws.
                    EngineeringLibraryService.Close();
                }
            }
        }
    }

}
