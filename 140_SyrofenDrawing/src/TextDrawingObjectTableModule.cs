/*
 * Stores text labels as a table of parallel per-object collections, adding characters,
 * translations, offsets and selection offsets to the point table it extends. Each object's
 * characters are one run inside a flat character collection: LengthCollection gives the run's
 * length and RelativeIndexList its start, kept as a running sum of the lengths. Every edit that
 * changes a length or adds or removes objects has to keep those starts in step. While the text
 * options query reports international text support, a second collection mirrors the flat
 * characters in reordered form from InternationalTextLibrary, and character edits update it as
 * well. Removals can stash an object's values by id so RestoreDrawingObject can add it back, and
 * Read and Write handle the text data after the base table's data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.DrawingStorage;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Every parallel collection holds one slot per object, at the same index the object has in
    /// IDCollection, and IDToIndexMap maps an id to that index. Any method that adds or removes
    /// objects touches every collection so that these indices stay aligned.
    /// </summary>
    internal class TextDrawingObjectTableModule : PointDrawingObjectTableModule, ITextDrawingObjectTableModule, IDrawingObjectTableModule
    {
        #region Protected members

        /// <summary>
        /// All objects' characters back to back in object order; an object's run starts at
        /// RelativeIndexList[index] and spans LengthCollection[index] entries.
        /// </summary>
        private GenericMemoryCollection<char> m_characterCollection = null;
        private GenericMemoryCollection<GeometryPoint> m_translationCollection = null;
        private GeometryPointCollection m_offsetCollection = null;
        /// <summary>
        /// One entry per object; Read and RestoreDrawingObject reset it to empty instead of loading
        /// or stashing it.
        /// </summary>
        private GenericMemoryCollection<GeometryPoint> m_selectionOffsetCollection = null;
        /// <summary>
        /// Null while international text support is off; otherwise it holds the reordered form of
        /// each object's run, at the same positions as in m_characterCollection.
        /// </summary>
        private GenericMemoryCollection<char> m_reorderedCharacterCollection = null;
        /// <summary>
        /// Character runs of removed objects, keyed by id, kept for RestoreDrawingObject.
        /// </summary>
        private IHmIDToObjectDictionary m_idToCharacterMap = new HmIDToObjectHashtable();
        /// <summary>
        /// Translations and offsets of removed objects, stashed by id in the same way as the
        /// character runs.
        /// </summary>
        private IHmIDToObjectDictionary m_idToTranslationMap = new HmIDToObjectHashtable();
        private IHmIDToObjectDictionary m_idToOffsetMap = new HmIDToObjectHashtable();
        /// <summary>
        /// Start of each object's run in the flat character collections, by object index.
        /// </summary>
        private IList<int> m_relativeIndexList = null;
        private IFontInfo m_fontInfo = null;
        /// <summary>
        /// Device context handed to the native reordering call in ReorderCharacters.
        /// </summary>
        private IntPtr m_hdc = IntPtr.Zero;
        /// <summary>
        /// Source of the international text setting that creates or drops
        /// m_reorderedCharacterCollection.
        /// </summary>
        private ITextOptionsQuery m_textOptionsQuery = null;

        protected GenericMemoryCollection<char> CharacterCollection
        {
            get { return m_characterCollection; }
        }

        protected GenericMemoryCollection<GeometryPoint> TranslationCollection
        {
            get { return m_translationCollection; }
        }

        protected GeometryPointCollection OffsetCollection
        {
            get { return m_offsetCollection; }
        }

        protected GenericMemoryCollection<GeometryPoint> SelectionOffsetCollection
        {
            get { return m_selectionOffsetCollection; }
        }

        protected GenericMemoryCollection<char> ReorderedCharacterCollection
        {
            get { return m_reorderedCharacterCollection; }
        }

        protected IHmIDToObjectDictionary IDToCharacterMap
        {
            get { return m_idToCharacterMap; }
        }

        protected IHmIDToObjectDictionary IDToTranslationMap
        {
            get { return m_idToTranslationMap; }
        }

        protected IHmIDToObjectDictionary IDToOffsetMap
        {
            get { return m_idToOffsetMap; }
        }

        /// <summary>
        /// Creates the list on first use, with capacity for the current object count when there are
        /// objects; after that it is only cleared and refilled, never replaced.
        /// </summary>
        private IList<int> RelativeIndexList
        {
            get
            {
                // This may be called while LengthCollection is not yet initialized, so guard against it.
                if (m_relativeIndexList == null)
                {
                    if (LengthCollection != null && LengthCollection.Count > 0)
                    {
                        m_relativeIndexList = new List<int>(LengthCollection.Count);
                    }
                    else
                    {
                        m_relativeIndexList = new List<int>();
                    }
                }

                return m_relativeIndexList;
            }
        }

        #endregion

        /// <summary>
        /// Initializes an instance of TextDrawingObjectTableModule.
        /// </summary>
        /// <param name="fontInfo">The font info associated with the object table.</param>
        /// <param name="hdc">The device context.</param>
        /// <param name="textOptionsQuery">The text options query associated with the object table.</param>
        public TextDrawingObjectTableModule(IFontInfo fontInfo, IntPtr hdc, ITextOptionsQuery textOptionsQuery)
        {
            // The reordered collection is not created here; InitializeTextOptionsQueryHandling
            // creates it below when international text support is on.
            m_characterCollection = new GenericMemoryCollection<char>();
            m_translationCollection = new GenericMemoryCollection<GeometryPoint>();
            m_offsetCollection = new GeometryPointCollection();
            m_selectionOffsetCollection = new GenericMemoryCollection<GeometryPoint>();

            m_fontInfo = fontInfo;
            m_hdc = hdc;
            m_textOptionsQuery = textOptionsQuery;

            // With an outline font this creates the outline for character 0, the placeholder that
            // new objects receive, before any text exists.
            UpdateFontForAllText(fontInfo);

            if (textOptionsQuery != null)
            {
                // Runs last, so that a reordered collection created here is built from the
                // characters already present.
                InitializeTextOptionsQueryHandling();
            }
        }

        #region Overrides

        /// <summary>
        /// Unsubscribes from the text options event so the query stops calling into this instance,
        /// then disposes the text collections.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (TextOptionsQuery != null)
            {
                DisableTextOptionsQueryHandling();
            }

            ReleaseResources();
            GC.SuppressFinalize(this);
        }

        #endregion

        #region ITextDrawingObjectTableModule Members

        /// <summary>
        /// The font info associated with the object table.
        /// </summary>
        public IFontInfo FontInfo
        {
            get { return m_fontInfo; }
            // Changing the font creates outlines for every stored character, so an outline font
            // has them before anything is drawn with it.
            set
            {
                m_fontInfo = value;
                UpdateFontForAllText(value);
            }
        }

        public ITextOptionsQuery TextOptionsQuery
        {
            get { return m_textOptionsQuery; }
            // Unsubscribes from the old query before switching, then applies the new query's
            // current setting and subscribes. Setting null only unsubscribes and leaves the
            // reordered collection as it is.
            set
            {
                if (m_textOptionsQuery != null)
                {
                    DisableTextOptionsQueryHandling();
                }

                m_textOptionsQuery = value;

                if (m_textOptionsQuery != null)
                {
                    InitializeTextOptionsQueryHandling();
                }
            }
        }

        public IntPtr Hdc
        {
            get { return m_hdc; }
            set { m_hdc = value; }
        }

        /// <summary>
        /// Returns null for an unknown id; otherwise returns a copy of the object's run. Example:
        /// lengths 2 and 3 give starts 0 and 2, so the second object reads characters 2 to 4.
        /// </summary>
        public char[] GetCharactersAt(int id)
        {
            if (!(IDToIndexMap).ContainsKey(id))
            {
                return null;
            }

            int index = IDToIndexMap[id];
            int length = LengthCollection[index];
            int relativeIndex = RelativeIndexList[index];
            char[] arOut = new char[length];

            for (int iChar = 0; iChar < length; iChar++)
            {
                arOut[iChar] = CharacterCollection[relativeIndex + iChar];
            }

            return arOut;
        }

        /// <summary>
        /// Same lookup as GetCharactersAt, but it reads the reordered copy, which exists only while
        /// international text support is on.
        /// </summary>
        public char[] GetReorderedCharactersAt(int id)
        {
            if (!(IDToIndexMap).ContainsKey(id))
            {
                return null;
            }

            int index = IDToIndexMap[id];
            int length = LengthCollection[index];
            int relativeIndex = RelativeIndexList[index];
            char[] arOut = new char[length];

            for (int iChar = 0; iChar < length; iChar++)
            {
                arOut[iChar] = ReorderedCharacterCollection[relativeIndex + iChar];
            }

            return arOut;
        }

        /// <summary>
        /// Unlike the character getters, these three getters do not check for an unknown id before
        /// indexing.
        /// </summary>
        public GeometryPoint GetTranslationAt(int id)
        {
            return TranslationCollection[IDToIndexMap[id]];
        }

        public GeometryPoint GetOffsetAt(int id)
        {
            return OffsetCollection[IDToIndexMap[id]];
        }

        public GeometryPoint GetSelectionOffsetAt(int id)
        {
            return SelectionOffsetCollection[IDToIndexMap[id]];
        }

        /// <summary>
        /// Updates an existing object. For an unknown id it appends a new object that carries this
        /// translation and has defaults in every other slot.
        /// </summary>
        public void SetTranslationAt(int id, GeometryPoint newVal)
        {
            if ((IDToIndexMap).ContainsKey(id))
            {
                TranslationCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                // Each parallel collection gains exactly one entry. The new object gets one
                // placeholder character 0 with length 1, so each character collection grows by one
                // as well.
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }

                RotationCollection.Add(0);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(newVal);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                // The new last run starts at the previous start plus the previous length, so a
                // previous run at 5 with length 3 gives 8; the first object starts at 0.
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public void SetTranslationsAt(int[] ids, GeometryPoint[] newVals)
        {
            // Only pairs present in both arrays are applied; surplus ids or values are ignored.
            int numToSet = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < numToSet; i++)
            {
                SetTranslationAt(ids[i], newVals[i]);
            }
        }

        /// <summary>
        /// Replaces the value for every object by clearing and refilling with the old count; an
        /// empty table stays empty.
        /// </summary>
        public virtual void SetAllTranslationsTo(GeometryPoint newVal)
        {
            int iCount = TranslationCollection.Count;

            if (iCount > 0)
            {
                TranslationCollection.Clear();
                TranslationCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// Same create-or-update pattern as SetTranslationAt, with the new value going to the
        /// offset slot.
        /// </summary>
        public void SetOffsetAt(int id, GeometryPoint newVal)
        {
            if ((IDToIndexMap).ContainsKey(id))
            {
                OffsetCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }
                RotationCollection.Add(0);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(newVal);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public void SetOffsetsAt(int[] ids, GeometryPoint[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < numToSet; i++)
            {
                SetOffsetAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllOffsetsTo(GeometryPoint newVal)
        {
            int iCount = OffsetCollection.Count;

            if (iCount > 0)
            {
                OffsetCollection.Clear();
                OffsetCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// Unlike SetTranslationAt and SetOffsetAt, an unknown id is ignored here rather than
        /// creating an object.
        /// </summary>
        public void SetSelectionOffsetAt(int id, GeometryPoint newVal)
        {
            if ((IDToIndexMap).ContainsKey(id))
            {
                SelectionOffsetCollection[IDToIndexMap[id]] = newVal;
            }
        }

        public void SetSelectionOffsetsAt(int[] ids, GeometryPoint[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < numToSet; i++)
            {
                SetSelectionOffsetAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllSelectionOffsetsTo(GeometryPoint newVal)
        {
            int iCount = SelectionOffsetCollection.Count;

            if (iCount > 0)
            {
                SelectionOffsetCollection.Clear();
                SelectionOffsetCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// A null array is ignored. Outlines for the new characters are created and their reordered
        /// form is computed once, before the table changes.
        /// </summary>
        public void SetCharactersAt(int id, char[] newVal)
        {
            if (newVal == null)
            {
                return;
            }

            UpdateFontForChars(FontInfo, newVal);

            char[] reorderedChars = null;

            if (ReorderedCharacterCollection != null)
            {
                reorderedChars = ReorderCharacters(newVal);
            }

            if ((IDToIndexMap).ContainsKey(id))
            {
                // adjust LengthCollection[iIndex], CharacterCollection and RelativeIndexList
                int index = IDToIndexMap[id];
                int iOldStringLength = LengthCollection[index];
                int iNewStringLength = newVal.Length;
                int iMyRelativeIndex = RelativeIndexList[index];

                // Same length: characters are overwritten in place and no other run moves.
                if (iOldStringLength == iNewStringLength)
                {
                    for (int i = 0; i < iNewStringLength; i++)
                    {
                        CharacterCollection[iMyRelativeIndex + i] = newVal[i];

                        if (ReorderedCharacterCollection != null)
                        {
                            ReorderedCharacterCollection[iMyRelativeIndex + i] = reorderedChars[i];
                        }
                    }
                }
                else if (iOldStringLength > newVal.Length)
                {
                    // Shorter: the new characters overwrite the start of the run, and the leftover
                    // tail is removed, which pulls later runs back.
                    for (int i = 0; i < newVal.Length; i++)
                    {
                        CharacterCollection[iMyRelativeIndex + i] = newVal[i];

                        if (ReorderedCharacterCollection != null)
                        {
                            ReorderedCharacterCollection[iMyRelativeIndex + i] = reorderedChars[i];
                        }
                    }

                    int iPos = iMyRelativeIndex + newVal.Length;
                    CharacterCollection.RemoveRange(iPos, iOldStringLength - newVal.Length);
                    
                    if (ReorderedCharacterCollection != null)
                    {
                        ReorderedCharacterCollection.RemoveRange(iPos, iOldStringLength - newVal.Length);
                    }
                }
                else
                {
                    // Longer: the old run is overwritten in full and the extra characters are
                    // inserted right after it, which pushes later runs forward.
                    for (int i = 0; i < iOldStringLength; i++)
                    {
                        CharacterCollection[iMyRelativeIndex + i] = newVal[i];

                        if (ReorderedCharacterCollection != null)
                        {
                            ReorderedCharacterCollection[iMyRelativeIndex + i] = reorderedChars[i];
                        }
                    }

                    char[] MarkForLargeHeap = new char[newVal.Length - iOldStringLength];
                    Array.Copy(newVal, iOldStringLength, MarkForLargeHeap, 0, MarkForLargeHeap.Length);
                    CharacterCollection.InsertRange(iMyRelativeIndex + iOldStringLength, MarkForLargeHeap);

                    if (ReorderedCharacterCollection != null)
                    {
                        // The reordered copy gets its own tail, taken from the reordered
                        // characters beyond the old length.
                        char[] MarkForLargeHeap2 = new char[reorderedChars.Length - iOldStringLength];
                        Array.Copy(reorderedChars, iOldStringLength, MarkForLargeHeap2, 0, MarkForLargeHeap2.Length);
                        ReorderedCharacterCollection.InsertRange(iMyRelativeIndex + iOldStringLength, MarkForLargeHeap2);
                    }
                }

                LengthCollection[index] = iNewStringLength;

                // Each object after this one moves by the change in length. Example: lengths 2, 3,
                // 1 start at 0, 2, 5; growing the first run to 4 adds 2 to the later starts,
                // giving 0, 4, 7.
                if (iNewStringLength != iOldStringLength)
                {
                    // The cast requires IDToIndexMap to be a Dictionary<int, int>; only its index
                    // values are read.
                    foreach (int iSomeIndex in ((IDToIndexMap) as Dictionary<int, int>).Values)
                    {
                        if (iSomeIndex > index)
                        {
                            RelativeIndexList[iSomeIndex] = RelativeIndexList[iSomeIndex] + (iNewStringLength - iOldStringLength);
                        }
                    }
                }
            }
            else
            {
                // A new id is appended: its characters go at the end of the flat collections and
                // every other slot gets its default.
                int iNewIndex = IDCollection.Add(id);

                for (int i = 0; i < newVal.Length; i++)
                {
                    CharacterCollection.Add(newVal[i]);
                    if (ReorderedCharacterCollection != null)
                    {
                        ReorderedCharacterCollection.Add(reorderedChars[i]);
                    }
                }

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);

                RotationCollection.Add(0.0);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        /// <summary>
        /// Rebuilds the whole table so that the requested objects come first, in the order given
        /// and each with its new run, followed by the other objects with their old runs and values.
        /// characters holds the new runs back to back, with lengths[i] characters for ids[i].
        /// </summary>
        public void SetCharactersAt(int[] ids, int[] lengths, char[] characters)
        {
            int numToSet = Math.Min(ids.Length, lengths.Length);

            int[] originalKeys = IDCollection.ToArray();

            // An empty table has nothing to keep, so the request becomes the whole table, with
            // default values.
            if (originalKeys.Length == 0)
            {
                SetTo(ids, null, null, lengths, null, characters, null, null, null, null);
                return;
            }

            GeometryPoint[] originalcoordinates = CoordinateCollection.ToArray();
            DrawingColor[] originalColors = ColorCollection.ToArray();
            bool[] originalIsActives = IsActiveCollection.ToArray();
            double[] originalRotations = RotationCollection.ToArray();
            GeometryPoint[] originalScales = ScaleCollection.ToArray();
            byte[] originalSelecteds = SelectedCollection.ToArray();
            byte[] originalIndexGroups = IndexGroupCollection.ToArray();
            GeometryPoint[] originalSelectionOffsets = SelectionOffsetCollection.ToArray();

            GeometryPoint[] originalTranslations = TranslationCollection.ToArray();
            GeometryPoint[] originalOffsets = OffsetCollection.ToArray();

            char[] originalCharacters = CharacterCollection.ToArray();
            char[] originalReorderedCharacters = null;
            if (ReorderedCharacterCollection != null)
            {
                originalReorderedCharacters = ReorderedCharacterCollection.ToArray();
            }

            int[] originalLengths = LengthCollection.ToArray();

            // When more ids are requested than the table holds, nothing changes.
            if (originalKeys.Length < numToSet)
            {
                return;
            }

            // The arrays are sized to the current object count, which fits the requested known ids
            // plus all the others.
            int[] keysToKeep = new int[originalKeys.Length];
            GeometryPoint[] coordinatesToKeep = new GeometryPoint[originalcoordinates.Length];
            DrawingColor[] colorsToKeep = new DrawingColor[originalColors.Length];
            bool[] isActivesToKeep = new bool[originalIsActives.Length];
            double[] rotationsToKeep = new double[originalRotations.Length];
            GeometryPoint[] scalesToKeep = new GeometryPoint[originalScales.Length];
            byte[] selectedsToKeep = new byte[originalSelecteds.Length];
            byte[] indexGroupsToKeep = new byte[originalIndexGroups.Length];
            GeometryPoint[] selectionOffsetsToKeep = new GeometryPoint[originalSelectionOffsets.Length];

            GeometryPoint[] translationsToKeep = new GeometryPoint[originalTranslations.Length];
            GeometryPoint[] offsetsToKeep = new GeometryPoint[originalOffsets.Length];

            int[] lengthsToKeep = new int[originalLengths.Length];
            IHmIDToObjectDictionary keysKept = new HmIDToObjectHashtable(numToSet);
            // Starts at the request count and drops by one for each unknown id, so it ends as the
            // number of requested objects that exist; the objects not requested are placed from
            // that slot on.
            int numKeysKept = numToSet;

            int iiKeyKept = 0;
            // First pass: copy the values of each requested, known id to the front, in request
            // order, and record the id in keysKept.
            for (int i = 0; i < numToSet; i++)
            {
                if ((IDToIndexMap).ContainsKey(ids[i]) == false)
                {
                    numKeysKept--;
                    continue;
                }

                int index = IDToIndexMap[ids[i]];

                keysToKeep[iiKeyKept] = ids[i];
                coordinatesToKeep[iiKeyKept] = originalcoordinates[index];
                colorsToKeep[iiKeyKept] = originalColors[index];
                isActivesToKeep[iiKeyKept] = originalIsActives[index];
                rotationsToKeep[iiKeyKept] = originalRotations[index];
                scalesToKeep[iiKeyKept] = originalScales[index];
                selectedsToKeep[iiKeyKept] = originalSelecteds[index];
                indexGroupsToKeep[iiKeyKept] = originalIndexGroups[index];
                selectionOffsetsToKeep[iiKeyKept] = originalSelectionOffsets[index];
                translationsToKeep[iiKeyKept] = originalTranslations[index];
                offsetsToKeep[iiKeyKept] = originalOffsets[index];
                keysKept.Add(ids[i], null);
                iiKeyKept++;
            }

            CharCollection charsKept = new CharCollection(characters.Length);
            int iRequestedCharPos = 0;
            iiKeyKept = 0;
            // Second pass: walk the packed characters. An unknown id's run is still skipped
            // through iRequestedCharPos, so later runs stay aligned. Example: ids 7 and 9 with
            // lengths 2 and 3 take characters 0-1 and 2-4; if 7 is unknown, only 2-4 are kept.
            for (int i = 0; i < numToSet; i++)
            {
                if ((IDToIndexMap).ContainsKey(ids[i]))
                {
                    lengthsToKeep[iiKeyKept++] = lengths[i];
                    char[] arRequested = new char[lengths[i]];
                    Array.Copy(characters, iRequestedCharPos, arRequested, 0, lengths[i]);
                    charsKept.AddRange(arRequested);
                }

                iRequestedCharPos += lengths[i];
            }

            iiKeyKept = numKeysKept;
            // Third pass: append each object that was not requested, with its old values and its
            // old run read from the snapshot at its run start.
            for (int i = 0; i < originalKeys.Length; i++)
            {
                int iKey = originalKeys[i];
                if (keysKept.Contains(iKey) || !((IDToIndexMap).ContainsKey(iKey)))
                {
                    continue;
                }

                int index = IDToIndexMap[iKey];
                if (index >= RelativeIndexList.Count || index < 0)
                {
                    continue;
                }

                int iRelativeIndex = RelativeIndexList[index];
                keysToKeep[iiKeyKept] = iKey;
                coordinatesToKeep[iiKeyKept] = originalcoordinates[index];
                colorsToKeep[iiKeyKept] = originalColors[index];
                isActivesToKeep[iiKeyKept] = originalIsActives[index];
                rotationsToKeep[iiKeyKept] = originalRotations[index];
                scalesToKeep[iiKeyKept] = originalScales[index];
                selectedsToKeep[iiKeyKept] = originalSelecteds[index];
                indexGroupsToKeep[iiKeyKept] = originalIndexGroups[index];
                selectionOffsetsToKeep[iiKeyKept] = originalSelectionOffsets[index];
                translationsToKeep[iiKeyKept] = originalTranslations[index];
                offsetsToKeep[iiKeyKept] = originalOffsets[index];
                int iThisLength = originalLengths[index];
                lengthsToKeep[iiKeyKept] = iThisLength;
                char[] arCharacters = new char[iThisLength];
                Array.Copy(originalCharacters, iRelativeIndex, arCharacters, 0, iThisLength);
                charsKept.AddRange(arCharacters);
                iiKeyKept++;
            }

            // The table is emptied and filled again from the kept arrays, so each object gets a
            // new index that matches its place in keysToKeep.
            RemoveAllDrawingObjects();
            char[] charactersToKeep = charsKept.ToArray();
            SetTo(keysToKeep, coordinatesToKeep, colorsToKeep, lengthsToKeep, isActivesToKeep, charactersToKeep, rotationsToKeep, scalesToKeep, translationsToKeep, offsetsToKeep, selectedsToKeep, indexGroupsToKeep, selectionOffsetsToKeep);
        }

        /// <summary>
        /// Sets every character of every run to newVal and keeps each length. The reordered copy
        /// gets the same character, not the result of ReorderCharacters.
        /// </summary>
        public virtual void SetAllCharactersTo(char newVal)
        {
            int iCount = CharacterCollection.Count;

            if (iCount > 0)
            {
                CharacterCollection.Clear();
                CharacterCollection.AddRange(newVal, iCount);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Clear();
                    ReorderedCharacterCollection.AddRange(newVal, iCount);
                }
            }
        }

        /// <summary>
        /// Hands out the storage pointers of four collections. The count returned is the number of
        /// characters, not of objects, while rotations, translations and selection offsets hold one
        /// entry per object.
        /// </summary>
        public int GetCharacterDrawingPointers(out IntPtr characters, out IntPtr rotations, out IntPtr translations, out IntPtr selectionOffsets)
        {
            characters = CharacterCollection.GetPointer();
            rotations = RotationCollection.GetPointer();
            translations = TranslationCollection.GetPointer();
            selectionOffsets = SelectionOffsetCollection.GetPointer();
            return CharacterCollection.Count;
        }

        /// <summary>
        /// Copies the offsets into a managed array instead of handing out a pointer.
        /// </summary>
        public int GetOffsetDrawingArray(out GeometryPoint[] offsets)
        {
            offsets = OffsetCollection.ToArray();
            return OffsetCollection.Count;
        }

        /// <summary>
        /// Returns a zero pointer and a count of 0 while international text support is off.
        /// </summary>
        public int GetReorderedCharacterDrawingPointers(out IntPtr reorderedCharacters)
        {
            reorderedCharacters = ReorderedCharacterCollection != null ? ReorderedCharacterCollection.GetPointer() : IntPtr.Zero;
            return ReorderedCharacterCollection == null ? 0 : ReorderedCharacterCollection.Count;
        }

        /// <summary>
        /// Overridden so that a new object created here also gets a character run and the
        /// text-specific slots; the pattern is the same as in SetTranslationAt.
        /// </summary>
        public override void SetCoordinateAt(int id, GeometryPoint newVal)
        {
            if ((IDToIndexMap).ContainsKey(id))
            {
                CoordinateCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(newVal);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }

                RotationCollection.Add(0);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public override void SetCoordinatesAt(int[] ids, GeometryPoint[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);

            for (int i = 0; i < numToSet; i++)
            {
                SetCoordinateAt(ids[i], newVals[i]);
            }
        }

        /// <summary>
        /// Create-or-update like SetCoordinateAt; a new object takes newVal as its color.
        /// </summary>
        public override void SetColorAt(int id, DrawingColor newVal)
        {
            if ((IDToIndexMap).ContainsKey(id) == true)
            {
                ColorCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(newVal);
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }

                RotationCollection.Add(0);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public override void SetColorsAt(int[] ids, DrawingColor[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);

            for (int i = 0; i < numToSet; i++)
            {
                SetColorAt(ids[i], newVals[i]);
            }
        }

        /// <summary>
        /// Create-or-update like SetCoordinateAt; a new object takes newVal as its active flag.
        /// </summary>
        public override void SetIsActiveAt(int id, bool newVal)
        {
            if ((IDToIndexMap).ContainsKey(id) == true)
            {
                IsActiveCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(newVal);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }

                RotationCollection.Add(0);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public override void SetIsActivesAt(int[] ids, bool[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);

            for (int i = 0; i < numToSet; i++)
            {
                SetIsActiveAt(ids[i], newVals[i]);
            }
        }

        /// <summary>
        /// Create-or-update like SetCoordinateAt; a new object takes newVal as its rotation.
        /// </summary>
        public override void SetRotationAt(int id, double newVal)
        {
            if ((IDToIndexMap).ContainsKey(id))
            {
                RotationCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }

                RotationCollection.Add(newVal);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public override void SetRotationsAt(int[] ids, double[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < numToSet; i++)
            {
                SetRotationAt(ids[i], newVals[i]);
            }
        }

        public override void SetAllRotationsTo(double newVal)
        {
            int iCount = RotationCollection.Count;

            if (iCount > 0)
            {
                RotationCollection.Clear();
                RotationCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// Create-or-update like SetCoordinateAt; a new object takes newVal as its scale.
        /// </summary>
        public override void SetScaleAt(int id, GeometryPoint newVal)
        {
            if ((IDToIndexMap).ContainsKey(id) == true)
            {
                ScaleCollection[IDToIndexMap[id]] = newVal;
            }
            else
            {
                int iNewIndex = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                CharacterCollection.Add((char)0);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.Add((char)0);
                }

                RotationCollection.Add(0.0);
                ScaleCollection.Add(newVal);
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add(GeometryPoint.Empty);
                OffsetCollection.Add(GeometryPoint.Empty);

                IDToIndexMap.Add(id, iNewIndex);
                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }
        }

        public override void SetScalesAt(int[] ids, GeometryPoint[] newVals)
        {
            int numToSet = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < numToSet; i++)
            {
                SetScaleAt(ids[i], newVals[i]);
            }
        }

        public override void SetAllScalesTo(GeometryPoint newVal)
        {
            int iCount = ScaleCollection.Count;

            if (iCount > 0)
            {
                ScaleCollection.Clear();
                ScaleCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// Ignores an unknown id; the group is stored as its byte value.
        /// </summary>
        public override void SetIndexGroupAt(int id, IndexGroup newVal)
        {
            if ((IDToIndexMap).ContainsKey(id))
            {
                IndexGroupCollection[IDToIndexMap[id]] = (byte)newVal;
            }
        }

        /// <summary>
        /// Removal through this overload can be restored.
        /// </summary>
        public override void RemoveDrawingObject(int id)
        {
            RemoveDrawingObject(id, true);
        }

        /// <summary>
        /// Drops an object's run and each of its per-object slots. With makeRestorable, its values
        /// and characters are stashed by id for RestoreDrawingObject.
        /// </summary>
        public override void RemoveDrawingObject(int id, bool makeRestorable)
        {
            if (!(IDToIndexMap).ContainsKey(id))
            {
                return;
            }

            int index = IDToIndexMap[id];
            int relativeIndex = RelativeIndexList[index];
            int length = LengthCollection[index];

            (IDToIndexMap).Remove(id);

            // Removing at the same position length times deletes the whole run, because each
            // removal moves the next character down; the characters are captured along the way.
            char[] arChars = new char[length];
            for (int i = 0; i < length; i++)
            {
                arChars[i] = CharacterCollection[relativeIndex];
                CharacterCollection.RemoveAt(relativeIndex);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.RemoveAt(relativeIndex);
                }
            }

            // Selection state, index group and selection offset are not stashed;
            // RestoreDrawingObject resets them.
            if (makeRestorable == true)
            {
                IDToCoordinateMap[id] = CoordinateCollection[index];
                IDToColorMap[id] = ColorCollection[index];
                IDToLengthMap[id] = length;
                IDToIsActiveMap[id] = IsActiveCollection[index];
                IDToRotationMap[id] = RotationCollection[index];
                IDToScaleMap[id] = ScaleCollection[index];

                IDToTranslationMap[id] = TranslationCollection[index];
                IDToOffsetMap[id] = OffsetCollection[index];

                IDToCharacterMap[id] = arChars;
            }

            IDCollection.RemoveAt(index);
            CoordinateCollection.RemoveAt(index);
            ColorCollection.RemoveAt(index);
            LengthCollection.RemoveAt(index);
            IsActiveCollection.RemoveAt(index);
            RotationCollection.RemoveAt(index);
            ScaleCollection.RemoveAt(index);

            SelectedCollection.RemoveAt(index);
            IndexGroupCollection.RemoveAt(index);
            SelectionOffsetCollection.RemoveAt(index);

            TranslationCollection.RemoveAt(index);
            OffsetCollection.RemoveAt(index);

            FixUpIDToIndexMapAfterRemove();

            // Run starts are recomputed from the remaining lengths; RebuildRelativeIndexMap
            // appends, so the list is cleared first.
            RelativeIndexList.Clear();
            RebuildRelativeIndexMap();
        }

        public override void RemoveDrawingObjects(int[] ids)
        {
            RemoveDrawingObjects(ids, true);
        }

        public override void RemoveDrawingObjects(int[] ids, bool makeRestorable)
        {
            if (ids == null)
            {
                return;
            }

            // Unknown ids are skipped through the map lookup, and repeated ids through the set of
            // indices seen. The indices are sorted so that both the character positions and the
            // label positions to remove come out in ascending order.
            List<int> indices = new List<int>(ids.Length);
            HashSet<int> indicesSeen = new HashSet<int>();
            for (int i = 0; i < ids.Length; i++)
            {
                if ((IDToIndexMap).ContainsKey(ids[i]) == true && indicesSeen.Add(IDToIndexMap[ids[i]]))
                {
                    indices.Add(IDToIndexMap[ids[i]]);
                }
            }
            indices.Sort();
            List<int> characterIndicesToRemove = new List<int>();

            // Each run is captured and, when restorable, the values are stashed before anything is
            // removed, while the indices still refer to the current layout.
            for (int i = 0; i < indices.Count; i++)
            {
                int iIndex = indices[i];
                int id = IDCollection[iIndex];
                int relativeIndex = RelativeIndexList[iIndex];
                int iLength = LengthCollection[iIndex];

                char[] arChars = new char[iLength];
                for (int iLetter = 0; iLetter < iLength; iLetter++)
                {
                    arChars[iLetter] = CharacterCollection[relativeIndex + iLetter];
                    characterIndicesToRemove.Add(relativeIndex + iLetter);
                }

                if (makeRestorable == true)
                {
                    IDToCoordinateMap[id] = CoordinateCollection[iIndex];
                    IDToColorMap[id] = ColorCollection[iIndex];
                    IDToLengthMap[id] = iLength;
                    IDToIsActiveMap[id] = IsActiveCollection[iIndex];
                    IDToRotationMap[id] = RotationCollection[iIndex];
                    IDToScaleMap[id] = ScaleCollection[iIndex];

                    IDToTranslationMap[id] = TranslationCollection[iIndex];
                    IDToOffsetMap[id] = OffsetCollection[iIndex];

                    IDToCharacterMap[id] = arChars;
                }
            }

            int[] indicesToRemove = indices.ToArray();
            int[] charactersIndicesToRemove = characterIndicesToRemove.ToArray();

            // The reordered copy shares the character layout, so the same positions are removed
            // from it.
            CharacterCollection.RemoveAtIndices(charactersIndicesToRemove, true);

            if (ReorderedCharacterCollection != null)
            {
                ReorderedCharacterCollection.RemoveAtIndices(charactersIndicesToRemove, true);
            }

            IDCollection.RemoveAtIndices(indicesToRemove, true);
            CoordinateCollection.RemoveAtIndices(indicesToRemove, true);
            ColorCollection.RemoveAtIndices(indicesToRemove, true);
            LengthCollection.RemoveAtIndices(indicesToRemove, true);
            IsActiveCollection.RemoveAtIndices(indicesToRemove, true);
            RotationCollection.RemoveAtIndices(indicesToRemove, true);
            ScaleCollection.RemoveAtIndices(indicesToRemove, true);

            SelectedCollection.RemoveAtIndices(indicesToRemove, true);
            IndexGroupCollection.RemoveAtIndices(indicesToRemove, true);
            SelectionOffsetCollection.RemoveAtIndices(indicesToRemove, true);

            TranslationCollection.RemoveAtIndices(indicesToRemove, true);

            // Offsets are removed one at a time from the highest index down, so earlier removals
            // do not shift the indices still to be removed.
            for (int i = indicesToRemove.Length - 1; i >= 0; i--)
            {
                OffsetCollection.RemoveAt(indicesToRemove[i]);
            }

            // Indices of the remaining objects may have changed, so the id map is rebuilt from
            // IDCollection.
            IDToIndexMap.Clear();
            for (int i = 0; i < IDCollection.Count; i++)
            {
                IDToIndexMap.Add(IDCollection[i], i);
            }

            RelativeIndexList.Clear();
            RebuildRelativeIndexMap();
        }

        /// <summary>
        /// Clears the text collections after the base has cleared its own; RelativeIndexList is
        /// emptied so that later appends start again from zero.
        /// </summary>
        public override void RemoveAllDrawingObjects()
        {
            base.RemoveAllDrawingObjects();

            CharacterCollection.Clear();

            if (ReorderedCharacterCollection != null)
            {
                ReorderedCharacterCollection.Clear();
            }

            TranslationCollection.Clear();
            OffsetCollection.Clear();
            SelectionOffsetCollection.Clear();
            RelativeIndexList.Clear();
        }

        /// <summary>
        /// If the id is already in the table, only its stashed data is dropped. Otherwise the
        /// object is appended at the end, not at its old index, using the stashed values. Its
        /// reordered characters are computed again rather than taken from the stash.
        /// </summary>
        public override void RestoreDrawingObject(int id)
        {
            bool bAlreadyHasThatID = (IDToIndexMap as Dictionary<int, int>).ContainsKey(id);

            if (bAlreadyHasThatID == false)
            {
                int iNewIndex = IDCollection.Add(id);
                (IDToIndexMap).Add(id, iNewIndex);
                CoordinateCollection.Add((GeometryPoint)IDToCoordinateMap[id]);
                ColorCollection.Add((DrawingColor)IDToColorMap[id]);

                int length = (int)IDToLengthMap[id];

                LengthCollection.Add(length);
                IsActiveCollection.Add((bool)IDToIsActiveMap[id]);
                RotationCollection.Add((double)IDToRotationMap[id]);
                ScaleCollection.Add((GeometryPoint)IDToScaleMap[id]);

                // Selection state, index group and selection offset were not stashed, so the
                // object starts unselected, in group 0 and with no selection offset.
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);
                SelectionOffsetCollection.Add(GeometryPoint.Empty);

                TranslationCollection.Add((GeometryPoint)IDToTranslationMap[id]);
                OffsetCollection.Add((GeometryPoint)IDToOffsetMap[id]);

                char[] arChars = (char[])IDToCharacterMap[id];
                for (int i = 0; i < arChars.Length; i++)
                {
                    CharacterCollection.Add(arChars[i]);
                }

                if (ReorderedCharacterCollection != null)
                {
                    char[] reorderedChars = ReorderCharacters(arChars);
                    for (int i = 0; i < reorderedChars.Length; i++)
                    {
                        ReorderedCharacterCollection.Add(reorderedChars[i]);
                    }
                }

                RelativeIndexList.Add(iNewIndex > 0 ? RelativeIndexList[iNewIndex - 1] + LengthCollection[iNewIndex - 1] : 0);
            }

            // The stash entries are removed in both cases, so a second restore of the same id
            // finds no stashed data.
            IDToCoordinateMap.Remove(id);
            IDToColorMap.Remove(id);
            IDToLengthMap.Remove(id);
            IDToIsActiveMap.Remove(id);
            IDToRotationMap.Remove(id);
            IDToScaleMap.Remove(id);

            IDToTranslationMap.Remove(id);
            IDToOffsetMap.Remove(id);

            IDToCharacterMap.Remove(id);
        }

        /// <summary>
        /// Drops the stashed text data of all removed objects after the base drops its own.
        /// </summary>
        public override void ClearRestorableDrawingObjectData()
        {
            base.ClearRestorableDrawingObjectData();

            IDToCharacterMap.Clear();

            IDToTranslationMap.Clear();
            IDToOffsetMap.Clear();
        }

        /// <summary>
        /// Forwards with no selection data, so every object starts unselected, in group 0 and with
        /// no selection offset.
        /// </summary>
        internal virtual void SetTo(int[] ids, GeometryPoint[] points, DrawingColor[] colors, int[] lengths,
                                    bool[] isActives, char[] characters, double[] rotations, GeometryPoint[] scales, GeometryPoint[] translations, GeometryPoint[] offsets)
        {
            SetTo(ids, points, colors, lengths, isActives, characters, rotations, scales, translations, offsets, null, null, null);
        }


        /// <summary>
        /// Replaces the whole table. ids is required, and each other array left null is filled with
        /// a default per id: empty point, black, length 1, active, rotation 0, scale 1 by 1,
        /// unselected, group 0. Object i in ids gets index i.
        /// </summary>
        internal virtual void SetTo(int[] ids, GeometryPoint[] points, DrawingColor[] colors, int[] lengths,
                                    bool[] isActives, char[] characters, double[] rotations, GeometryPoint[] scales, GeometryPoint[] translations, GeometryPoint[] offsets,
                                    byte[] isSelecteds, byte[] indexGroups, GeometryPoint[] selectionOffsets)
        {
            if (ids == null)
            {
                return;
            }

            if (IDCollection.Count > 0)
            {
                RemoveAllDrawingObjects();
            }

            // numChars only sizes the placeholder fill used when characters is null: the sum of
            // lengths if lengths is given, otherwise one per id.
            int numChars;
            if (characters != null)
            {
                numChars = characters.Length;
            }
            else if (lengths != null)
            {
                numChars = 0;
                for (int i = 0; i < lengths.Length; i++)
                {
                    numChars += lengths[i];
                }
            }
            else
            {
                numChars = ids.Length;
            }

            int numIDs = ids.Length;

            IDCollection.AddRange(ids);

            if (points != null)
            {
                CoordinateCollection.AddRange(points);
            }
            else
            {
                CoordinateCollection.AddRange(GeometryPoint.Empty, numIDs);
            }

            if (colors != null)
            {
                ColorCollection.AddRange(colors);
            }
            else
            {
                ColorCollection.AddRange(ColorLibrary.ToDrawingColor(Color.Black), numIDs);
            }

            if (lengths != null)
            {
                LengthCollection.AddRange(lengths);
            }
            else
            {
                LengthCollection.AddRange(1, numIDs);
            }

            if (isActives != null)
            {
                IsActiveCollection.AddRange(isActives);
            }
            else
            {
                IsActiveCollection.AddRange(true, numIDs);
            }

            if (characters != null)
            {
                // Outlines are created for all incoming characters before they are stored.
                UpdateFontForChars(FontInfo, characters);
                CharacterCollection.AddRange(characters);

                if (ReorderedCharacterCollection != null)
                {
                    char[] reorderedChars = ReorderCharacters(characters);
                    ReorderedCharacterCollection.AddRange(reorderedChars);
                }
            }
            else
            {
                CharacterCollection.AddRange((char)0, numChars);

                if (ReorderedCharacterCollection != null)
                {
                    ReorderedCharacterCollection.AddRange((char)0, numChars);
                }
            }

            if (rotations != null)
            {
                RotationCollection.AddRange(rotations);
            }
            else
            {
                RotationCollection.AddRange(0.0, numIDs);
            }

            if (scales != null)
            {
                ScaleCollection.AddRange(scales);
            }
            else
            {
                ScaleCollection.AddRange(new GeometryPoint(1, 1), numIDs);
            }

            if (translations != null)
            {
                TranslationCollection.AddRange(translations);
            }
            else
            {
                TranslationCollection.AddRange(GeometryPoint.Empty, numIDs);
            }

            if (offsets != null)
            {
                OffsetCollection.AddRange(offsets);
            }
            else
            {
                OffsetCollection.AddRange(GeometryPoint.Empty, numIDs);
            }

            if (isSelecteds != null)
            {
                SelectedCollection.AddRange(isSelecteds);
            }
            else
            {
                SelectedCollection.AddRange(0, numIDs);
            }

            if (indexGroups != null)
            {
                IndexGroupCollection.AddRange(indexGroups);
            }
            else
            {
                IndexGroupCollection.AddRange(0, numIDs);
            }

            if (selectionOffsets != null)
            {
                SelectionOffsetCollection.AddRange(selectionOffsets);
            }
            else
            {
                SelectionOffsetCollection.AddRange(GeometryPoint.Empty, numIDs);
            }

            for (int i = 0; i < numIDs; i++)
            {
                (IDToIndexMap).Add(ids[i], i);
            }

            // Run starts must exist before the reordered copy is rebuilt, because the rebuild
            // reads each run at its start. The rebuild then redoes the reordered copy object by
            // object from the final runs.
            RebuildRelativeIndexMap();
            RebuildReorderedCharactersIfApplicable();
        }

        /// <summary>
        /// Reads the text data after the base table's data; what is read, and in what form, depends
        /// on aiVersion. Stored counts are checked against counts already loaded, so a bad stream
        /// fails with InvalidDataException instead of allocating a huge array.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);

            IStorageBinaryReadStream bin = astream as IStorageBinaryReadStream;

            // The total of the per-object lengths loaded by the base is the upper bound for the
            // stored character count.
            int length = bin.ReadInt();
            long totalStoredLength = GetTotalStoredLength();

            int sizeOfChars;
            char[] chars;

            // Before version 40 the stored count is in characters, and each character is read on
            // its own.
            if (aiVersion < 40)
            {
                sizeOfChars = CheckStoredCount(length, totalStoredLength);
                chars = new char[sizeOfChars];
                for (int i = 0; i < sizeOfChars; i++)
                {
                    chars[i] = bin.ReadChar();
                }
            }
            else
            {
                // From version 40 on, the count is in bytes, two per character, and is checked
                // against twice the total. Example: lengths 2, 3, 1 total 6, which allows up to 12
                // bytes, giving 6 characters.
                int storedBytes = CheckStoredCount(length, totalStoredLength * sizeof(char));
                sizeOfChars = length / sizeof(char);
                byte[] arBytes = bin.ReadBytes(storedBytes);
                chars = new char[sizeOfChars];
                MemoryStream m = new MemoryStream(arBytes);
                using (BinaryReader reader = new BinaryReader(m))
                {
                    for (int i = 0; i < chars.Length; i++)
                    {
                        // BinaryReader reads each UInt16 little-endian, the same layout Write
                        // produces.
                        chars[i] = (char)reader.ReadUInt16();
                    }
                }
            }

            UpdateFontForChars(FontInfo, chars);
            // The character collection is replaced by a new one sized to the loaded characters.
            m_characterCollection = new GenericMemoryCollection<char>(sizeOfChars);
            m_characterCollection.AddRange(chars);

            // Versions before 9 store rotations and scales here, with at most one of each per
            // object.
            if (aiVersion < 9)
            {
                int numRotations = CheckStoredCount(bin.ReadInt(), IDCollection.Count);
                double[] arTemp = new double[numRotations];
                for (int i = 0; i < numRotations; i++)
                {
                    arTemp[i] = bin.ReadDouble();
                }

                RotationCollection.Clear();
                RotationCollection.AddRange(arTemp);

                int numScales = CheckStoredCount(bin.ReadInt(), IDCollection.Count);
                GeometryPoint[] arTemp2 = new GeometryPoint[numScales];
                for (int i = 0; i < numScales; i++)
                {
                    arTemp2[i] = new GeometryPoint(bin.ReadDouble(), bin.ReadDouble());
                }

                ScaleCollection.Clear();
                ScaleCollection.AddRange(arTemp2);
            }

            // Translations are stored from version 3 on; older data gets an empty translation per
            // object.
            if (aiVersion >= 3)
            {
                int numTranslations = CheckStoredCount(bin.ReadInt(), IDCollection.Count);
                m_translationCollection = new GenericMemoryCollection<GeometryPoint>(numTranslations, new GenericGetOneObjectEventHandler<GeometryPoint>(
                    delegate { return bin.ReadGeometryPoint(); }));
            }
            else
            {
                int numPoints = IDCollection.Count;
                GeometryPoint[] arTemp = new GeometryPoint[numPoints];
                for (int i = 0; i < numPoints; ++i)
                {
                    arTemp[i] = GeometryPoint.Empty;
                }
                m_translationCollection = new GenericMemoryCollection<GeometryPoint>(numPoints);
                m_translationCollection.AddRange(arTemp);
            }

            // Offsets are stored from version 11 on as X then Y doubles; older data gets an empty
            // offset per object.
            if (aiVersion >= 11)
            {
                int numOffsets = CheckStoredCount(bin.ReadInt(), IDCollection.Count);
                GeometryPoint[] arOffsets = new GeometryPoint[numOffsets];
                for (int i = 0; i < numOffsets; i++)
                {
                    arOffsets[i] = new GeometryPoint(bin.ReadDouble(), bin.ReadDouble());
                }

                m_offsetCollection = new GeometryPointCollection(numOffsets);
                m_offsetCollection.AddRange(arOffsets);
            }
            else
            {
                int numPoints = IDCollection.Count;
                GeometryPoint[] arTemp = new GeometryPoint[numPoints];
                for (int i = 0; i < numPoints; ++i)
                {
                    arTemp[i] = GeometryPoint.Empty;
                }
                m_offsetCollection = new GeometryPointCollection(numPoints);
                m_offsetCollection.AddRange(arTemp);
            }

            // Selection offsets are not stored, so every object starts with an empty one.
            m_selectionOffsetCollection = new GenericMemoryCollection<GeometryPoint>(IDCollection.Count);
            m_selectionOffsetCollection.AddRange(GeometryPoint.Empty, IDCollection.Count);

            // Colors from versions before 36 are made fully opaque by setting their alpha to 255.
            if (aiVersion < 36)
            {
                DrawingColor[] colors = ColorCollection.ToArray();
                if (colors != null)
                {
                    for (int i = 0; i < colors.Length; i++)
                    {
                        colors[i].Alpha = 255;
                    }
                    ColorCollection.Clear();
                    ColorCollection.AddRange(colors);
                }
            }

            // Run starts come first because the reordered rebuild reads them.
            RebuildRelativeIndexMap();
            RebuildReorderedCharactersIfApplicable();
        }

        /// <summary>
        /// Writes the text data after the base table's data: the character byte count and the
        /// UTF-16 code units, then the translation count and points, then the offset count and
        /// points. This is the layout Read expects from version 40 on.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);

            IStorageBinaryWriteStream bin = astream as IStorageBinaryWriteStream;

            char[] arCharacters = m_characterCollection.ToArray();
            // BinaryWriter writes each ushort little-endian in two bytes, so the length written is
            // twice the character count; 3 characters give 6.
            MemoryStream m = new MemoryStream(arCharacters.Length * sizeof(char));
            using (BinaryWriter writer = new BinaryWriter(m, Encoding.Unicode))
            {
                foreach (char character in arCharacters)
                {
                    writer.Write((ushort)character);
                }

                bin.Write((int)m.Length);
                bin.Write(m.ToArray());
            }

            GeometryPoint[] arTranslations = m_translationCollection.ToArray();
            bin.Write(arTranslations.Length);
            for (int i = 0; i < arTranslations.Length; i++)
            {
                bin.Write(arTranslations[i].X);
                bin.Write(arTranslations[i].Y);
            }

            GeometryPoint[] arOffsets = m_offsetCollection.ToArray();
            bin.Write(arOffsets.Length);
            for (int i = 0; i < arOffsets.Length; i++)
            {
                bin.Write(arOffsets[i].X);
                bin.Write(arOffsets[i].Y);
            }
        }

        #endregion

        private void ReleaseResources()
        {
            m_characterCollection.Dispose();
            m_translationCollection.Dispose();
            m_selectionOffsetCollection.Dispose();
        }

        /// <summary>
        /// Creates the reordered copy when support turns on and fills it from the current runs;
        /// disposes and drops it when support turns off. Receiving the state that is already in
        /// effect does nothing.
        /// </summary>
        private void TextOptionsQuery_InternationalTextSupportEnabledChanged(bool internationalTextSupportEnabled)
        {
            if (internationalTextSupportEnabled && ReorderedCharacterCollection == null)
            {
                m_reorderedCharacterCollection = new GenericMemoryCollection<char>(CharacterCollection.Count);
                RebuildReorderedCharactersIfApplicable();
            }
            else if (!internationalTextSupportEnabled && ReorderedCharacterCollection != null)
            {
                ReorderedCharacterCollection.Dispose();
                m_reorderedCharacterCollection = null;
            }
        }

        /// <summary>
        /// Summed as a long so that many long runs cannot wrap around int.
        /// </summary>
        private long GetTotalStoredLength()
        {
            long total = 0;
            for (int i = 0; i < LengthCollection.Count; i++)
            {
                total += LengthCollection[i];
            }

            return total;
        }

        /// <summary>
        /// Throws InvalidDataException for a negative count or one above maximum; otherwise returns
        /// the count unchanged.
        /// </summary>
        private static int CheckStoredCount(int count, long maximum)
        {
            if (count < 0 || count > maximum)
            {
                throw new InvalidDataException("The stored text data contains an invalid count.");
            }

            return count;
        }

        /// <summary>
        /// Appends the running sums of the lengths, so lengths 2, 3, 1 give starts 0, 2, 5. It does
        /// not clear the list, so callers clear it first when it may already hold entries.
        /// </summary>
        private void RebuildRelativeIndexMap()
        {
            int iCurrentIndex = 0;
            for (int ii = 0; ii < LengthCollection.Count; ii++)
            {
                RelativeIndexList.Add(iCurrentIndex);
                iCurrentIndex += LengthCollection[ii];
            }
        }

        /// <summary>
        /// Recomputes the reordered copy one run at a time, so each object's text is reordered on
        /// its own; it needs RelativeIndexList to be current.
        /// </summary>
        private void RebuildReorderedCharactersIfApplicable()
        {
            if (ReorderedCharacterCollection == null)
            {
                return;
            }

            ReorderedCharacterCollection.Clear();
            for (int ii = 0; ii < LengthCollection.Count; ii++)
            {
                int iLength = LengthCollection[ii];
                int iRelativeIndex = RelativeIndexList[ii];

                char[] charactersToReorder = new char[iLength];

                for (int iChar = 0; iChar < iLength; iChar++)
                {
                    charactersToReorder[iChar] = CharacterCollection[iRelativeIndex + iChar];
                }

                char[] reorderedChars = ReorderCharacters(charactersToReorder);
                ReorderedCharacterCollection.AddRange(reorderedChars);
            }
        }

        /// <summary>
        /// Passes the characters to the native reordering call and returns an array of the same
        /// length. The clone is only a starting value and is replaced by the converted result.
        /// </summary>
        private char[] ReorderCharacters(char[] characters)
        {
            char[] arReorderedChars = (char[])characters.Clone();

            int[] lengthArray = new int[] { characters.Length };

            // Both arrays are pinned so the addresses handed to native code stay fixed during the
            // call; the handles are freed even if the call throws.
            GCHandle charactersPtr = GCHandle.Alloc(characters, GCHandleType.Pinned);
            GCHandle lengthPtr = GCHandle.Alloc(lengthArray, GCHandleType.Pinned);

            try
            {
                IntPtr charactersIntPtr = Marshal.UnsafeAddrOfPinnedArrayElement(characters, 0);
                IntPtr lengthIntPtr = Marshal.UnsafeAddrOfPinnedArrayElement(lengthArray, 0);

                IntPtr reorderedCharsPtr = InternationalTextLibrary.GenerateReorderedCharacters(charactersIntPtr, lengthIntPtr, 1, FontInfo.Font, Hdc);

                // The native result is copied into a managed array, and its buffer is freed in the
                // finally block even when the copy fails.
                try
                {
                    arReorderedChars = InternationalTextLibrary.ConvertReorderCharactersPtrToArray(reorderedCharsPtr, characters.Length);
                }
                finally
                {
                    InternationalTextLibrary.FreeReorderedCharacters(reorderedCharsPtr);
                }
            }
            finally
            {
                charactersPtr.Free();
                lengthPtr.Free();
            }

            return arReorderedChars;
        }

        /// <summary>
        /// Only outline fonts need work here: outlines are created for the placeholder character 0
        /// and for every stored character.
        /// </summary>
        private void UpdateFontForAllText(IFontInfo fontInfo)
        {
            IOutlineFontInfo outlineFontInfo = fontInfo as IOutlineFontInfo;

            if (outlineFontInfo != null)
            {
                outlineFontInfo.CreateFontOutlineForChar((char)0);
                outlineFontInfo.CreateFontOutlineForChars(CharacterCollection.ToArray());
            }
        }

        /// <summary>
        /// Does nothing unless the font is an outline font.
        /// </summary>
        private void UpdateFontForChars(IFontInfo fontInfo, char[] characters)
        {
            IOutlineFontInfo outlineFontInfo = fontInfo as IOutlineFontInfo;

            if (outlineFontInfo != null)
            {
                outlineFontInfo.CreateFontOutlineForChars(characters);
            }
        }

        /// <summary>
        /// Applies the query's current setting first, so the reordered copy matches it before any
        /// change event arrives.
        /// </summary>
        private void InitializeTextOptionsQueryHandling()
        {
            TextOptionsQuery_InternationalTextSupportEnabledChanged(TextOptionsQuery.InternationalTextSupportEnabled);
            TextOptionsQuery.InternationalTextSupportEnabledChanged += TextOptionsQuery_InternationalTextSupportEnabledChanged;
        }

        private void DisableTextOptionsQueryHandling()
        {
            TextOptionsQuery.InternationalTextSupportEnabledChanged -= TextOptionsQuery_InternationalTextSupportEnabledChanged;
        }
    }
}
