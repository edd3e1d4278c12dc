/*
 * Keeps the project's background layer definitions, which come in two kinds of record, file and
 * virtual map, each with an integer id. New records are built through NewElement, which picks a
 * constructor by the type tag in the first argument and by the number of arguments. Ids come from
 * one counter, and Read raises that counter past every id it loads. Read parses a binary stream
 * whose layout depends on the stored version and fills defaults for fields that older formats
 * lack, while Write always emits the version 9 layout. SupportedFields builds the attribute models
 * for the editable fields once and caches them, and relative file paths are resolved against the
 * process's current directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Syrofen.Drawing.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Maps.Application;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Drawing.Support;

namespace Syrofen.Drawing.Domain
{

    /// <summary>
    /// Manages background layers for a project.
    /// </summary>
    public class BackgroundLayerDefinitionManager : ObjectListManagerBase, IStorageElement, IStorageAtom, INamable
    {
        #region Fields

        /// <summary>
        /// BuildDrawingOrderList returns this field itself, so every caller receives the same list
        /// object rather than a copy.
        /// </summary>
        ArrayList orderList = new ArrayList();
        /// <summary>
        /// Next id handed out by GetNextID. It starts at 0, and both readers lift it above every id
        /// they load so that fresh definitions never reuse one.
        /// </summary>
        int m_nextID;
        Random m_rnd = new Random(1000);
        /// <summary>
        /// Cache for SupportedFields, reached through the private FieldCollection property; it
        /// stays null until the first call.
        /// </summary>
        FieldCollection m_fieldcollection;

        #endregion

        /// <summary>
        /// Constructor for BackgroundLayerDefinitionManager.
        /// </summary>
        public BackgroundLayerDefinitionManager()
        {
        }

        /// <summary>
        /// Checks only the extension, case-insensitively, by upper-casing in the current culture:
        /// "roads.shx" and "ROADS.DBF" give true, while "roads.shp" gives false. The filename must
        /// not be null, since ToUpper is called on it directly.
        /// </summary>
        public static bool IsSupportingFile(string filename)
        {
            string filenameUpperCase = filename.ToUpper(CultureInfo.CurrentCulture);
            return (filenameUpperCase.EndsWith(".SHX") || filenameUpperCase.EndsWith(".DBF"));
        }

        #region Public Members

        /// <summary>
        /// Casts the stored element to the definition interface. Positions follow the order held by
        /// Elements(), which is also the order Write saves them in.
        /// </summary>
        public IBackgroundLayerDefinitionData ElementAt(int position)
        {
            return (IBackgroundLayerDefinitionData)(Elements()[position]);
        }

        /// <summary>
        /// Builds the twenty attribute models on the first call and returns the same cached
        /// collection on every later call. The capacity of 20 matches the number of Add calls, and
        /// the collection keeps the models in the order they are added here.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if (FieldCollection == null)
            {
                FieldCollection = new FieldCollection(20);
                FieldCollection.Add(NewIdAttributeModel());
                FieldCollection.Add(NewLabelAttributeModel());
                FieldCollection.Add(NewNotesAttributeModel());
                FieldCollection.Add(NewIsVisibleAttributeModel());
                FieldCollection.Add(NewFilenameAttributeModel());
                FieldCollection.Add(NewLengthUnitAttributeModel());
                FieldCollection.Add(NewSymbolAttributeModel());
                FieldCollection.Add(NewSymbolSizeAttributeModel());
                FieldCollection.Add(NewLineWidthAttributeModel());
                FieldCollection.Add(NewFillFigureAttributeModel());
                FieldCollection.Add(NewTransparencyAttributeModel());
                FieldCollection.Add(NewDefaultColorAttributeModel());
                FieldCollection.Add(NewImageFilterAttributeModel());
                FieldCollection.Add(NewCurrentResolutionAttributeModel());
                FieldCollection.Add(NewUseImageCompressionAttributeModel());
                FieldCollection.Add(NewUseOptimalRasterModeAttributeModel());
                FieldCollection.Add(NewLongitudeAttributeModel());
                FieldCollection.Add(NewLatitudeAttributeModel());
                FieldCollection.Add(NewXValueAttributeModel());
                FieldCollection.Add(NewYValueAttributeModel());
            }
            return FieldCollection;
        }

        /// <summary>
        /// Removes the definitions without disposing them. Call DisposeDrawingDataSets first if
        /// their resources must be released.
        /// </summary>
        public void Clear()
        {
            Elements().Clear();
        }

        /// <summary>
        /// Disposes every definition but leaves each one in the list, so the list holds disposed
        /// objects until Clear runs.
        /// </summary>
        public void DisposeDrawingDataSets()
        {
            for (int i = 0; i < Elements().Count; i++)
            {
                ((IBackgroundLayerDefinitionData)(Elements()[i])).Dispose();
            }
        }

        /// <summary>
        /// Builds nothing: it hands back the orderList field, so a change one caller makes is seen
        /// by every later caller.
        /// </summary>
        public System.Collections.ArrayList BuildDrawingOrderList()
        {
            return orderList;
        }

        /// <summary>
        /// Takes in a definition made elsewhere and overwrites its id with the next counter value,
        /// so it cannot clash with ids already here. For example, with the counter at 7 the
        /// incoming definition gets id 7 and the counter moves to 8. The relative path is
        /// recomputed against the working directory at the moment of the call, so the same file can
        /// give a different relative path if the process directory has changed.
        /// </summary>
        public void Assimilate(BackgroundLayerFileDefinitionData foreignData)
        {
            foreignData.Id = GetNextID();
            ListManager.Add(foreignData);

            string relativePath = DirectoryLibrary.GetRelativePath(foreignData.Filename,
                                                                   System.IO.Directory.GetCurrentDirectory(),
                                                                   System.IO.Path.DirectorySeparatorChar);
            foreignData.RelativePath = relativePath;
        }

        #endregion

        #region Overriden Manager Stuff

        public override Type ElementType
        {
            get
            {
                return typeof(BackgroundLayerFileDefinitionData);
            }
        }

        /// <summary>
        /// Constant identifier this storage atom reports.
        /// </summary>
        public int Id
        {
            get
            {
                return 2;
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
                return "BackgroundLayerDefinitionManager";
            }
        }

        /// <summary>
        /// Write always produces the layout that Read parses when aiVersion is 9. A change to the
        /// record layout in Write needs a new version branch in
        /// ReadBackgroundLayerFileDefinitionData and a higher value here; otherwise older files and
        /// new files can no longer be told apart.
        /// </summary>
        public int Version
        {
            get
            {
                return 9;
            }
        }

        /// <summary>
        /// No work is needed after loading: each record is added while Read parses it.
        /// </summary>
        public void PostRead()
        {

        }

        /// <summary>
        /// Data below version 8 have no per-record type tag and are read as file records only. From
        /// version 8 on, each record starts with an int tag that selects the reader. One idMap is
        /// shared by all records of a single call, so duplicate ids are detected across the whole
        /// stream.
        /// </summary>
        public void Read(Syrofen.Support.Storage.IStorageReadStream astorageStream, int aiVersion)
        {
            IStorageBinaryReadStream astream = (IStorageBinaryReadStream)astorageStream;
            if (aiVersion < 8)
            {
                ReadAllElementsAsFileDefinitionData(astream, aiVersion);
                return;
            }

            // The record count comes first, just as Write emits it.
            int count = astream.ReadInt();
            IDictionary idMap = new Hashtable(count);

            for (int i = 0; i < count; i++)
            {
                EnumBackgoundLayerDefinitionDataType layerDefinitionDataType = (EnumBackgoundLayerDefinitionDataType)astream.ReadInt();
                switch (layerDefinitionDataType)
                {
                    case EnumBackgoundLayerDefinitionDataType.File:
                        ReadBackgroundLayerFileDefinitionData(astream, aiVersion, layerDefinitionDataType, i, idMap);
                        break;
                    case EnumBackgoundLayerDefinitionDataType.VirtualMaps:
                        ReadBackgroundLayerFileBingMapDefinitionData(astream, aiVersion, layerDefinitionDataType, i, idMap);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the count, then for each definition its type tag and, for file definitions, the
        /// full record in the version 9 layout.
        /// </summary>
        public void Write(Syrofen.Support.Storage.IStorageWriteStream astorageStream)
        {
            IStorageBinaryWriteStream astream = (IStorageBinaryWriteStream)astorageStream;
            astream.Write(Count);

            for (int i = 0; i < Count; i++)
            {
                IBackgroundLayerDefinitionData definition = ElementAt(i);
                // The tag goes ahead of the body so that Read, for version 8 and later, can choose
                // the matching parser before reading any fields.
                astream.Write((int)definition.LayerDefinitionDataType);
                switch (definition.LayerDefinitionDataType)
                {
                    case EnumBackgoundLayerDefinitionDataType.File:
                        WriteBackgroundLayerFileDefinitionData(astream, (BackgroundLayerFileDefinitionData)definition);
                        break;
                }
            }
        }

        /// <summary>
        /// aarrayArgs[0] carries the definition type, as in the Add calls of both readers. The
        /// whole array is passed on, so the helpers read their values from index 1. A tag that
        /// matches neither case returns null.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            IBackgroundLayerDefinitionData definition = null;

            EnumBackgoundLayerDefinitionDataType definitionType = (EnumBackgoundLayerDefinitionDataType)aarrayArgs[0];

            switch (definitionType)
            {
                case EnumBackgoundLayerDefinitionDataType.File:
                    definition = CreateLayerDefinitionDataForFile(aarrayArgs);
                    break;
                case EnumBackgoundLayerDefinitionDataType.VirtualMaps:
                    definition = CreateLayerDefinitionDataForVirtualMap(aarrayArgs);
                    break;
            }

            return definition;
        }

        /// <summary>
        /// Accepts two argument counts. With 2 (the type tag and a virtual map type) it builds a
        /// new definition with a fresh id from the counter. With 12, which is the shape of the Add
        /// call in ReadBackgroundLayerFileBingMapDefinitionData, it keeps the stored id. Any other
        /// length throws NotImplementedException.
        /// </summary>
        private IBackgroundLayerDefinitionData CreateLayerDefinitionDataForVirtualMap(object[] aarrayArgs)
        {
            BackgroundLayerFileDefinitionData definition = null;

            switch (aarrayArgs.Length)
            {
                case 2:
                    {
                        definition = new BackgroundLayerFileDefinitionData(GetNextID(), (EnumVirtualMapsType)aarrayArgs[1]);
                        break;
                    }

                case 12:
                    {
                        // Each cast unboxes, so each boxed value must have exactly the target
                        // type. For example, a boxed int at position 8, where a double is
                        // expected, throws InvalidCastException; the reader passes doubles at
                        // positions 8 to 11 and ints at 4 and 5.
                        definition = new BackgroundLayerFileDefinitionData((int)aarrayArgs[1],   //id
                                                                                    (string)aarrayArgs[2],  //label
                                                                                    (bool)aarrayArgs[3],    //visible
                                                                                    (int)aarrayArgs[4],     //symbol size
                                                                                    (int)aarrayArgs[5],     //line width
                                                                                    (bool)aarrayArgs[6],    //transparent
                                                                                    EnumVirtualMapsType.aerialMaps,  //virtual map type
                                                                                    (double)aarrayArgs[8],  //x
                                                                                    (double)aarrayArgs[9],  //y
                                                                                    (double)aarrayArgs[10],  //long
                                                                                    (double)aarrayArgs[11]);  //latitude
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException(string.Format("CreateLayerDefinitionDataForVirtualMap not handled for aarrayArgs.length:{0}", aarrayArgs.Length));
                    }

            }

            return definition;
        }

        /// <summary>
        /// Accepts two argument counts. With 1 (the type tag only) it builds a blank definition
        /// with a fresh id. With 26 (the type tag plus 25 values, in the order of the Add call in
        /// ReadBackgroundLayerFileDefinitionData) it rebuilds a stored record with its own id. Any
        /// other length throws NotImplementedException.
        /// </summary>
        private IBackgroundLayerDefinitionData CreateLayerDefinitionDataForFile(object[] aarrayArgs)
        {
            IBackgroundLayerDefinitionData definition = null;

            switch (aarrayArgs.Length)
            {
                case 1:
                    {
                        definition = new BackgroundLayerFileDefinitionData(GetNextID());
                        break;
                    }
                case 26:
                    {
                        // The same exact-type unboxing applies here: the length unit must be a
                        // boxed Unit, transparency, symbol size and line width must be doubles,
                        // and parent id and index must be ints. Positions 21 and 22 may be null,
                        // which the reader passes for non-image layers and for data older than
                        // version 6.
                        definition = new BackgroundLayerFileDefinitionData((int)aarrayArgs[1],   //id
                                                                           (string)aarrayArgs[2],  //label
                                                                           (string)aarrayArgs[3],  //filename
                                                                           (string)aarrayArgs[4],  //relative path 
                                                                           (bool)aarrayArgs[5],    //visible
                                                                           (int)aarrayArgs[6],     //line color
                                                                           (Unit)aarrayArgs[7],    //length unit
                                                                           (double)aarrayArgs[8],  //transparency
                                                                           (double)aarrayArgs[9],  //symbol size
                                                                           (double)aarrayArgs[10], //line width
                                                                           (int)aarrayArgs[11],    //fill color
                                                                           (DrawingSymbol)aarrayArgs[12],   //symbol
                                                                           (bool)aarrayArgs[13],   //default color
                                                                           (bool)aarrayArgs[14],   //fill figure
                                                                           (int)aarrayArgs[15],    // parent id <- index of parent in list
                                                                           (int)aarrayArgs[16],    //index <- index of this in list
                                                                           (bool)aarrayArgs[17],   //active;
                                                                           (string)aarrayArgs[18],   //notes
                                                                           (ImageFilter)aarrayArgs[19],   //image filter
                                                                           (BackgroundLayerType)aarrayArgs[20],   //layertype
                                                                           (BackgroundLayerImageManager)aarrayArgs[21],   //BackgroundLayerImageManager
                                                                           (ImageSize[])aarrayArgs[22],// imageResolutions
                                                                           (int)aarrayArgs[23],   // currentResolution
                                                                           (bool)aarrayArgs[24],  //useImageCompression
                                                                           (bool)aarrayArgs[25]); //useOptimalRasterMode
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException(string.Format("CreateLayerDefinitionDataForFile not handled for aarrayArgs.length:{0}", aarrayArgs.Length));
                    }

            }

            return definition;
        }

        /// <summary>
        /// Sets nothing, so new elements keep the values their constructors gave them.
        /// </summary>
        protected override void SetDefaultValues(int aiPosition)
        {

        }

        #endregion

        #region Private Members

        /// <summary>
        /// Layout before version 8: the count, then file records with no type tag, so every record
        /// is read as File.
        /// </summary>
        private void ReadAllElementsAsFileDefinitionData(IStorageBinaryReadStream astream, int aiVersion)
        {
            int count = astream.ReadInt();
            // One map per load, so ids are made unique across all records of this stream but not
            // against ids already in the list.
            IDictionary idMap = new Hashtable(count);

            for (int i = 0; i < count; i++)
            {
                const EnumBackgoundLayerDefinitionDataType layerDefinitionDataType = EnumBackgoundLayerDefinitionDataType.File;

                ReadBackgroundLayerFileDefinitionData(astream, aiVersion, layerDefinitionDataType, i, idMap);

            }
        }

        /// <summary>
        /// Parses one file record, fills defaults for the fields a given version lacks, and adds
        /// the record through Add with the 26-argument layout that CreateLayerDefinitionDataForFile
        /// expects. The reads must follow exactly the order Write uses, because the stream has no
        /// field markers and a single missed read shifts every later value.
        /// </summary>
        private void ReadBackgroundLayerFileDefinitionData(IStorageBinaryReadStream astream, int aiVersion, EnumBackgoundLayerDefinitionDataType layerDefinitionDataType, int i, IDictionary idMap)
        {
            int id = astream.ReadInt();

            //check if we have this id already, if so, increment it
            if (!idMap.Contains(id))
            {
                idMap.Add(id, true);
            }
            else
            {
                // Probes upward to the first free id. Example: stored ids 3, 3, 4 load as 3, 4, 5.
                // The second 3 is bumped to 4, and the later 4 then finds 4 taken and becomes 5.
                id++;

                while (idMap.Contains(id))
                {
                    id++;
                }

                idMap.Add(id, true);
            }

            string label = astream.ReadString();
            // Keeps the counter above the largest id loaded so far, using the id as it stands
            // after de-duplication. For example, after loading id 12 the next fresh id is 13, even
            // if the counter was 0 before.
            if (id >= m_nextID)
            {
                m_nextID = id + 1;
            }
            string filename = astream.ReadString();
            string relativePath;
            //the relative path is stored from version 2 on
            if (aiVersion >= 2)
            {
                relativePath = astream.ReadString();
                try
                {
                    // A null or empty stored path leaves the stored filename in use. Otherwise the
                    // relative path is resolved against the current directory, and if a file
                    // exists there its full path replaces the stored filename, so a project that
                    // is opened from a new location can still find the file next to it.
                    if (relativePath != null && relativePath.Length > 0)
                    {
                        string temp = Path.GetFullPath(relativePath);
                        if (File.Exists(temp))
                        {
                            filename = temp;
                        }
                    }
                }
                catch
                {
                    // If resolving the stored path throws, that path is discarded and a new one is
                    // built from the filename against the current directory.
                    relativePath = DirectoryLibrary.GetRelativePath(filename, Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
                }
            }
            else
            {
                // Versions 0 and 1 stored no relative path, so it is derived from the filename and
                // the current directory.
                relativePath = DirectoryLibrary.GetRelativePath(filename, Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
            }

            bool visible = astream.ReadBoolean();

            int lineColor = astream.ReadInt();
            Unit lengthUnit = astream.ReadUnit();
            double transparency = astream.ReadDouble();
            double symbolSize = astream.ReadDouble();
            double lineWidth = astream.ReadDouble();
            int fillColor = astream.ReadInt();


            // The symbol is stored as an int and cast back without any range check.
            DrawingSymbol symbol = (DrawingSymbol)astream.ReadInt();
            bool defaultColor = astream.ReadBoolean();
            bool fillFigure = astream.ReadBoolean();

            int parentBackgroundId;
            int index;
            bool active;

            // Parent id, index and active are stored from version 3 on. Older records get no
            // parent (-1), their position in the stream as index, and active set to true.
            if (aiVersion >= 3)
            {
                parentBackgroundId = astream.ReadInt();
                index = astream.ReadInt();
                active = astream.ReadBoolean();
            }
            else
            {
                parentBackgroundId = -1;
                index = i; //i is in order of input file.
                active = true;
            }

            // These values stay in place for data older than version 7 and version 9 respectively.
            bool useImageCompression = false;
            bool useOptimalRasterMode = true;

            BackgroundLayerType layerType;
            ImageFilter imageFilter;
            BackgroundLayerImageManager layerImageManager = null;

            // Version 5 added the layer type and image filter; older records become DXF layers
            // with filter 0 and no image manager. For image layers the image manager reads its own
            // block from the same stream at this point, before the resolution count, so what it
            // reads must match exactly what its Write emits.
            if (aiVersion >= 5)
            {
                layerType = (BackgroundLayerType)astream.ReadInt();
                imageFilter = (ImageFilter)astream.ReadInt();

                if (layerType == BackgroundLayerType.Image)
                {
                    layerImageManager = new BackgroundLayerImageManager();
                    layerImageManager.Read(astream, aiVersion);
                }
            }
            else
            {
                layerType = BackgroundLayerType.DXF;
                imageFilter = 0;
            }

            ImageSize[] imageResolutions = null;
            int currentResolution = 0;

            //read the resolution data
            if (aiVersion >= 6)
            {
                // The version 6 block is a count, then width/height int pairs, then the selected
                // resolution. For example, count 2 followed by 800, 600, 1600, 1200 gives two
                // sizes, 800x600 and 1600x1200.
                int count = astream.ReadInt();
                imageResolutions = new ImageSize[count];
                for (int j = 0; j < count; j++)
                {
                    imageResolutions[j] = new ImageSize(astream.ReadInt(), astream.ReadInt());
                }


                currentResolution = astream.ReadInt();

                // Because the checks are nested, compression needs version 7 or later and the
                // raster mode flag needs version 9 or later. Version 8 data therefore carry the
                // compression flag but not the raster flag.
                if (aiVersion >= 7)
                {
                    useImageCompression = astream.ReadBoolean();

                    if (aiVersion >= 9)
                    {
                        useOptimalRasterMode = astream.ReadBoolean();
                    }
                }
            }

            // Notes came in with version 4, yet they sit last in the stream, after the version 6
            // block. Write keeps them in the same last position.
            string notes = string.Empty;
            if (aiVersion >= 4)
            {
                notes = astream.ReadString();
            }

            Add(layerDefinitionDataType, //data type
                    id,   //id
                    label,  //label
                    filename,  //filename
                    relativePath, // relative path
                    visible,    //visible
                    lineColor, //line color
                    lengthUnit, //length unit
                    transparency,     //transparency
                    symbolSize,//symbol size
                    lineWidth, //line width
                    fillColor, //fillcolor
                    symbol,   //symbol
                    defaultColor,  //default color
                    fillFigure,    //fill figure
                    parentBackgroundId, // parent id <- index of parent in list
                    index,        //index <- index of this in list
                    active,
                    notes,
                    imageFilter,
                    layerType,
                    layerImageManager,
                    imageResolutions,
                    currentResolution,
                    useImageCompression,
                    useOptimalRasterMode);


        }

        /// <summary>
        /// Parses one virtual map record, which has no version-dependent fields. The stream holds
        /// the id, label, visible flag, symbol size and line width as ints, a transparency flag,
        /// the layer type, then x, y, longitude and latitude as doubles. Ids are de-duplicated and
        /// the counter raised in the same way as for file records.
        /// </summary>
        private void ReadBackgroundLayerFileBingMapDefinitionData(IStorageBinaryReadStream astream, int aiVersion, EnumBackgoundLayerDefinitionDataType layerDefinitionDataType, int i, IDictionary idMap)
        {
            int id = astream.ReadInt();

            //check if we have this id already, if so, increment it
            if (!idMap.Contains(id))
            {
                idMap.Add(id, true);
            }
            else
            {
                id++;

                while (idMap.Contains(id))
                {
                    id++;
                }

                idMap.Add(id, true);
            }

            string label = astream.ReadString();
            if (id >= m_nextID)
            {
                m_nextID = id + 1;
            }
            bool visible = astream.ReadBoolean();

            int symbolSize = astream.ReadInt();
            int lineWidth = astream.ReadInt();
            bool transparent = astream.ReadBoolean();

            double x = 0;
            double y = 0;


            double longitude = 0;
            double latitude = 0;

            // The layer type sits between the flags and the coordinates, so it must be read here
            // to keep the stream aligned.
            BackgroundLayerType layerType = (BackgroundLayerType)astream.ReadInt();

            x = astream.ReadDouble();
            y = astream.ReadDouble();

            longitude = astream.ReadDouble();
            latitude = astream.ReadDouble();


            // Twelve arguments including the type tag, which matches the 12-length case of
            // CreateLayerDefinitionDataForVirtualMap. The doubles in the last four positions
            // satisfy its unboxing casts.
            Add(layerDefinitionDataType, //data type
                id,   //id
                label,  //label
                visible,    //visible
                symbolSize,//symbol size
                lineWidth, //line width
                transparent, //transparent
                layerType, //layer type
                x,     //x
                y,//y
                longitude, //longitude
                latitude);  //latitude
        }

        /// <summary>
        /// Emits one file record in the version 9 order that ReadBackgroundLayerFileDefinitionData
        /// reads. Adding, removing or reordering a write here breaks loading unless Read and
        /// Version change with it.
        /// </summary>
        private void WriteBackgroundLayerFileDefinitionData(IStorageBinaryWriteStream astream, BackgroundLayerFileDefinitionData definition)
        {
            astream.Write(definition.Id);     //id
            astream.Write(definition.Label);    //label
            astream.Write(definition.Filename);    //filename
            astream.Write(definition.RelativePath); //relative path
            astream.Write(definition.Visible);      //visible
            astream.Write(definition.LineColor);    //line color
            astream.Write(definition.LengthUnit);   //length unit
            astream.Write(definition.Transparency);   //transparency
            astream.Write(definition.SymbolSize);   //symbol size
            astream.Write(definition.LineWidth);   //line width
            astream.Write(definition.FillColor);    //fillcolor
            astream.Write((int)definition.Symbol);     //symbol
            astream.Write(definition.DefaultColor); //default color
            astream.Write(definition.FillFigure); //fill figure

            astream.Write(definition.ParentID);   //parent backgroundid
            astream.Write(definition.Index);      //index
            astream.Write(definition.Active);     //active

            astream.Write((int)definition.BackgroundLayerType);
            astream.Write((int)definition.ImageFilter);
            // Only image layers carry an image manager block, as on the read side. For such layers
            // BackgroundLayerImageManager must be set, because its Write is called directly.
            if (definition.BackgroundLayerType == BackgroundLayerType.Image)
            {
                definition.BackgroundLayerImageManager.Write(astream);
            }
            // A null resolution list is written as count 0, so it reads back as an empty array
            // rather than null.
            if (definition.ImageResolutions == null)
            {
                astream.Write(0);
            }
            else
            {
                astream.Write(definition.ImageResolutions.Length);
                for (int i = 0; i < definition.ImageResolutions.Length; i++)
                {
                    astream.Write(definition.ImageResolutions[i].Width);
                    astream.Write(definition.ImageResolutions[i].Height);
                }
            }
            // Written even when the list is empty, because the reader always expects this int
            // right after the pairs.
            astream.Write(definition.CurrentResolution);
            astream.Write(definition.UseImageCompression);
            astream.Write(definition.UseOptimalRasterMode);
            astream.Write(definition.Notes);
        }

        /// <summary>
        /// Post-increment: with the counter at 5 this returns 5 and leaves 6, so each call gives a
        /// distinct id within one manager.
        /// </summary>
        private int GetNextID()
        {
            return m_nextID++;
        }

        /// <summary>
        /// Each factory below pairs an attribute definition (key, value type, type name and, in the
        /// longer form, unit, validator, label key, category, an unused null slot and a default)
        /// with this manager and a member name. This one uses the short form, which has no category
        /// or default.
        /// </summary>
        private IField NewIdAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.Id",
                    typeof(int),
                    "id"
                    ),
                this,
                "Id");
        }

        private IField NewLabelAttributeModel()
        {
            // Empty-string default, in the general category like most of the models here.
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.Label",
                    typeof(string),
                    "string",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "label",
                    TextManager.Current["category_general"],
                    null,
                    string.Empty),
                this,
                "Label");
        }

        /// <summary>
        /// The key is unprefixed, unlike the IBackgroundLayerDefinitionData keys around it.
        /// </summary>
        private IField NewNotesAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Notes",
                    typeof(string),
                    "string",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "notes",
                    TextManager.Current["category_general"],
                    null,
                    string.Empty),
                this,
                "Notes");
        }

        /// <summary>
        /// The member name is "Visible" while the key ends in IsVisible. The two are separate
        /// strings and both are kept as they are. The default is true.
        /// </summary>
        private IField NewIsVisibleAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.IsVisible",
                    typeof(bool),
                    "bool",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "isVisible",
                    TextManager.Current["category_general"],
                    null,
                    true),
                this,
                "Visible");
        }

        /// <summary>
        /// The label key repeats the full definition key instead of a short name.
        /// </summary>
        private IField NewFilenameAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.Filename",
                    typeof(string),
                    "String",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "IBackgroundLayerDefinitionData.Filename",
                    TextManager.Current["category_general"],
                    null,
                    string.Empty),
                this,
                "Filename");
        }

        /// <summary>
        /// Unlike most of these models, it has no category and no default, and its validator comes
        /// from FromChoiceDelegate with a null delegate.
        /// </summary>
        private IField NewLengthUnitAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.LengthUnit",
                    typeof(Unit),
                    "unit",
                    Unit.None,
                    ChoiceValidaterFactory.Current.FromChoiceDelegate(null),
                    "unit",
                    null,
                    null,
                    null),
                this,
                "LengthUnit");
        }

        /// <summary>
        /// The declared type is int and the default is the enum value cast from 13; the symbol is
        /// likewise stored as an int.
        /// </summary>
        private IField NewSymbolAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.Symbol",
                    typeof(int),
                    "int",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "symbol",
                    TextManager.Current["category_general"],
                    null,
                    (DrawingSymbol)13),
                this,
                "Symbol");
        }

        /// <summary>
        /// The default is the int 0, although the type is double.
        /// </summary>
        private IField NewSymbolSizeAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.SymbolSize",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "size",
                    TextManager.Current["category_general"],
                    null,
                    0),
                this,
                "SymbolSize");
        }

        /// <summary>
        /// Default 0.0.
        /// </summary>
        private IField NewLineWidthAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.LineWidth",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "lineWidth",
                    TextManager.Current["category_general"],
                    null,
                    0.0),
                this,
                "LineWidth");
        }

        /// <summary>
        /// Declared bool with a default of the int 0.
        /// </summary>
        private IField NewFillFigureAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.FillFigure",
                    typeof(bool),
                    "bool",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "fillFigure",
                    TextManager.Current["category_general"],
                    null,
                    0),
                this,
                "FillFigure");
        }

        /// <summary>
        /// This is the only model whose validator is built from the string "positive". Default 0.0.
        /// </summary>
        private IField NewTransparencyAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.Transparency",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.FromString("positive"),
                    "transparency",
                    TextManager.Current["category_general"],
                    null,
                    0.0),
                this,
                "Transparency");
        }

        /// <summary>
        /// Declared bool with a default of the int 0.
        /// </summary>
        private IField NewDefaultColorAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.DefaultColor",
                    typeof(bool),
                    "bool",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "defaultColor",
                    TextManager.Current["category_general"],
                    null,
                    0),
                this,
                "DefaultColor");
        }

        /// <summary>
        /// The type is ImageFilter with type name "int", matching the int form in which the filter
        /// is stored. Default 0, the same filter value the reader uses before version 5.
        /// </summary>
        private IField NewImageFilterAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.ImageFilter",
                    typeof(ImageFilter),
                    "int",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "imageFilter",
                    TextManager.Current["category_general"],
                    null,
                    0),
                this,
                "ImageFilter");
        }

        /// <summary>
        /// Like the length unit model, it uses FromChoiceDelegate(null). Its default 0 equals the
        /// reader default for data older than version 6.
        /// </summary>
        private IField NewCurrentResolutionAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.CurrentResolution",
                    typeof(int),
                    "int",
                    Unit.None,
                    ChoiceValidaterFactory.Current.FromChoiceDelegate(null),
                    "currentResolution",
                    TextManager.Current["category_general"],
                    null,
                    0),
                this,
                "CurrentResolution");
        }

        /// <summary>
        /// Default false, which is also the value the reader assumes before version 7.
        /// </summary>
        private IField NewUseImageCompressionAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.UseImageCompression",
                    typeof(bool),
                    "bool",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "useImageCompression",
                    TextManager.Current["category_general"],
                    null,
                    false),
                this,
                "UseImageCompression");
        }

        /// <summary>
        /// Default false for the attribute model.
        /// </summary>
        private IField NewUseOptimalRasterModeAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "IBackgroundLayerDefinitionData.UseOptimalRasterMode",
                    typeof(bool),
                    "bool",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "useOptimalRasterMode",
                    TextManager.Current["category_general"],
                    null,
                    false),
                this,
                "UseOptimalRasterMode");
        }

        /// <summary>
        /// X, Y, Latitude and Longitude use short keys without the interface prefix, and all four
        /// default to 0d.
        /// </summary>
        private IField NewXValueAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "X",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "X",
                    TextManager.Current["category_general"],
                    null,
                    0d),
                this,
                "X");
        }

        /// <summary>
        /// The key "Y" is paired with the member name "Y".
        /// </summary>
        private IField NewYValueAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Y",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "Y",
                    TextManager.Current["category_general"],
                    null,
                    0d),
                this,
                "Y");
        }

        /// <summary>
        /// Key "Lat" with the member name "Latitude".
        /// </summary>
        private IField NewLatitudeAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Lat",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "latitude",
                    TextManager.Current["category_general"],
                    null,
                    0d),
                this,
                "Latitude");
        }

        /// <summary>
        /// Key "Long" with the member name "Longitude".
        /// </summary>
        private IField NewLongitudeAttributeModel()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Long",
                    typeof(double),
                    "double",
                    Unit.None,
                    ChoiceValidaterFactory.Current.None(),
                    "longitude",
                    TextManager.Current["category_general"],
                    null,
                    0d),
                this,
                "Longitude");
        }

        /// <summary>
        /// Private access to the cached collection; within this class only SupportedFields reads
        /// and sets it.
        /// </summary>
        private FieldCollection FieldCollection
        {
            get
            {
                return m_fieldcollection;
            }
            set
            {
                m_fieldcollection = value;
            }
        }

        #endregion

    }
}
