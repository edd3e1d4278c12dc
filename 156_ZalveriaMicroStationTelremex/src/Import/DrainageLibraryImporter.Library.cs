using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Zalveria.MicroStation.Telremex.Import
{
    // The half of DrainageLibraryImporter that walks the drainage library file, for its callers:
    // ImportAll (the importer's library import) and the curb
    // and grate steps of the inlet items. The library's items come from the native half (Module1).
    public partial class DrainageLibraryImporter
    {
        /// <summary>
        /// Opens the drainage library file and adds its rainfall, inlet and pipe items to the model.
        /// A library that does not open adds one project error naming the file and imports nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ImportAll(string fileName)
        {
            FileName = fileName;
            IntPtr name = Marshal.StringToHGlobalAnsi(fileName);
            bool opened;
            try
            {
                opened = InitializeLibrary((sbyte*)name.ToPointer());
            }
            finally
            {
                Marshal.FreeHGlobal(name);
            }
            if (!opened)
            {
                ProjectData.AddNotification(0, -1, NotificationLevel.Error, "TelremexDrainage_LibraryNotOpened", new object[] { fileName });
                return false;
            }

            InitializeMaterialsMap();
            return AddAllRainfallItems() && AddAllInletItems() && AddAllPipeItems();
        }

        /// <summary>Adds each rainfall item as a storm event group of its kind (table or equation I to III).</summary>
        protected unsafe bool AddAllRainfallItems()
        {
            int count = Module1.gdLibrary_getNumberOfRainfallItems();
            for (int i = 0; i < count; i++)
            {
                RAINFALL_LIBRARY_ITEM* pItem = Module1.gdLibrary_getRainfallItem(i);
                switch (pItem->type)
                {
                    case 0:
                        AddRainfallUserTable(pItem, pItem->name);
                        break;
                    case 1:
                        AddRainfallItemTypeI(pItem, pItem->name);
                        break;
                    case 2:
                        AddRainfallItemTypeII(pItem, pItem->name);
                        break;
                    case 3:
                        AddRainfallItemTypeIII(pItem, pItem->name);
                        break;
                }
            }
            return true;
        }

        /// <summary>Adds each inlet item to the inlet catalog and maps its name to the new row.</summary>
        protected unsafe bool AddAllInletItems()
        {
            int count = Module1.gdLibrary_getNumberOfInletItems();
            for (int i = 0; i < count; i++)
            {
                INLET_LIBRARY_ITEM* pItem = Module1.gdLibrary_getInletItem(i);
                int row;
                switch (pItem->type)
                {
                    case 0:
                        row = AddCurbItem(pItem, pItem->name);
                        break;
                    case 1:
                        row = AddGrateItem(pItem, pItem->name);
                        break;
                    default:
                        row = AddCombinationItem(pItem, pItem->name);
                        break;
                }
                InletLibraryMap[new string(pItem->name)] = row;
            }
            return true;
        }

        /// <summary>
        /// Groups the pipe items' sizes by shape and material, adds them to the conduit catalog and
        /// maps each item's name to its size.
        /// </summary>
        protected unsafe bool AddAllPipeItems()
        {
            var catalogClassMap = new Dictionary<CatalogConduitShapeEnum, Dictionary<string, List<SizeData>>>();
            int count = Module1.gdLibrary_getNumberOfPipeItems();
            for (int i = 0; i < count; i++)
            {
                PIPE_LIBRARY_ITEM* pItem = Module1.gdLibrary_getPipeItem(i);
                SizeData sizeData = AddConduitItem(pItem, pItem->name, catalogClassMap);
                if (sizeData != null)
                {
                    ConduitLibraryMap[new string(pItem->name)] = sizeData;
                }
            }
            LoadConduitCatalog(catalogClassMap);
            return true;
        }

        /// <summary>
        /// Adds one catalog conduit class per shape and material and a size row for each of its
        /// sizes, labelled in the project's units.
        /// </summary>
        protected void LoadConduitCatalog(Dictionary<CatalogConduitShapeEnum, Dictionary<string, List<SizeData>>> catalogClassMap)
        {
            ISupportElementManager catalogConduitManager = DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            IEditField label = (IEditField)catalogConduitManager.ModelingElementField("Label");
            IEditField shape = (IEditField)catalogConduitManager.SupportElementField("CatalogConduitShape");
            IEditField material = (IEditField)catalogConduitManager.SupportElementField("CatalogConduit_Material");
            ICrossElementFieldListManager sizes = catalogConduitManager.CrossElementFieldListManager("ClassSizeCollection", new SortContextCollection(), new FilterContextCollection());

            foreach (KeyValuePair<CatalogConduitShapeEnum, Dictionary<string, List<SizeData>>> shapes in catalogClassMap)
            {
                foreach (KeyValuePair<string, List<SizeData>> materials in shapes.Value)
                {
                    int classID = catalogConduitManager.Add();
                    shape.SetValue(classID, (int)shapes.Key);
                    material.SetValue(classID, materials.Key);
                    label.SetValue(classID, shapes.Key + " - " + materials.Key);
                    foreach (SizeData sizeData in materials.Value)
                    {
                        sizeData.shapeType = (int)shapes.Key;
                        sizeData.material = materials.Key;
                        sizeData.label = createSizeLabel(sizeData, ProjectData.IsMetric);
                        AddSize(sizes, catalogConduitManager, shapes.Key, classID, sizeData.label, sizeData, ProjectData.IsMetric, ProjectData.Units.SurveyFeet);
                    }
                }
            }
        }

        /// <summary>
        /// Writes an item's curb opening (length and height in the project length unit) and its
        /// local depression; an item flagged without a depression (ldep_lwr 1) gets none.
        /// </summary>
        protected unsafe void SetCurbData(ISupportElementManager pCatalogInletManager, INLET_LIBRARY_ITEM* pInletItem, int id)
        {
            var lengthUnit = ProjectData.Units.LengthUnit;
            UpdateSupportElementField(pCatalogInletManager, id, "InletType_DefaultCurbOpeningLength", pInletItem->CURB.length, lengthUnit);
            UpdateSupportElementField(pCatalogInletManager, id, "InletType_CurbOpeningHeight", pInletItem->CURB.height, lengthUnit);
            if (pInletItem->CURB.ldep_lwr == 1)
            {
                UpdateSupportElementField(pCatalogInletManager, id, "InletType_LocalDepression", 0.0, lengthUnit);
            }
            else
            {
                UpdateSupportElementField(pCatalogInletManager, id, "InletType_LocalDepression", pInletItem->CURB.ldep, lengthUnit);
                UpdateSupportElementField(pCatalogInletManager, id, "InletType_DepressionWidth", pInletItem->CURB.ldep_w, lengthUnit);
            }
        }

        /// <summary>Writes an item's grate width, length (project length unit) and grate type.</summary>
        protected unsafe void SetGrateData(ISupportElementManager pCatalogInletManager, INLET_LIBRARY_ITEM* pInletItem, int id)
        {
            var lengthUnit = ProjectData.Units.LengthUnit;
            UpdateSupportElementField(pCatalogInletManager, id, "InletType_GrateWidth", pInletItem->GRATE.width, lengthUnit);
            UpdateSupportElementField(pCatalogInletManager, id, "InletType_DefaultGrateLength", pInletItem->GRATE.length, lengthUnit);
            UpdateSupportElementField(pCatalogInletManager, id, "GrateType", pInletItem->GRATE.type);
        }
    }
}
