/*
 * Holds one symbol kind for a set of drawing objects, a table module chosen from that symbol, and
 * zoom-dependent visibility settings. Drawing queries are forwarded to the table module; when the
 * module lacks the matching interface, the query returns zero pointers and 0 instead. Maintenance
 * calls such as removing, restoring and showing objects are passed straight to the module.
 * Serialization writes the symbol, the zoom settings and then the module's own data; Read rebuilds
 * the module from the symbol it has just read before the module reads its data. Dispose releases
 * the module when it is disposable.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing
{
    public class DrawingObjectData : IDrawingObjectData, IDisposable
    {
        /// <summary>
        /// The font info, device context and text options are used only when the symbol selects a
        /// text table module.
        /// </summary>
        public DrawingObjectData(
            DrawingSymbol symbol,
            IFontInfo fontInfo,
            IntPtr hdc,
            ITextOptionsQuery textOptionsQuery)
        {
            m_symbol = symbol;

            InitializeTableModule(fontInfo, hdc, textOptionsQuery);
        }

        /// <summary>
        /// Leaves the table module null, so Read must run before any forwarding method, because
        /// Read is what creates the module.
        /// </summary>
        internal DrawingObjectData()
        {
            m_symbol = DrawingSymbol.Point;
            m_tableModule = null;
        }

        public DrawingSymbol Symbol { get { return m_symbol; } }

        // Draw Functions

        public int GetDrawingDataPointers(out IntPtr coordinates, out IntPtr colors, out IntPtr lengths,
                                          out IntPtr isActives, out IntPtr scales, 
                                          out IntPtr isSelecteds, out IntPtr indexGroups)
        {
            // Returns the table module's value unchanged; the pointers come straight from the
            // module.
            return TableModule.GetPointers(
                out coordinates, out colors, out lengths, out isActives, out scales,
                out isSelecteds, out indexGroups);
        }

        public int GetCharacterDrawingPointers(out IntPtr characters, out IntPtr rotations,
                                               out IntPtr translations, out IntPtr selectionOffsets)
        {
            // Only text table modules supply character data. Other modules get zero pointers and
            // 0, because C# requires every out parameter to be assigned on each path.
            if (TableModule is ITextDrawingObjectTableModule)
            {
                return ((ITextDrawingObjectTableModule)TableModule).GetCharacterDrawingPointers(
                    out characters, out rotations, out translations, out selectionOffsets);
            }
            else
            {
                characters = IntPtr.Zero;
                rotations = IntPtr.Zero;
                translations = IntPtr.Zero;
                selectionOffsets = IntPtr.Zero;

                return 0;
            }
        }

        public int GetReorderedCharacterDrawingPointers(out IntPtr reorderedCharacters)
        {
            if (TableModule is ITextDrawingObjectTableModule)
            {
                return ((ITextDrawingObjectTableModule)TableModule).GetReorderedCharacterDrawingPointers(out reorderedCharacters);
            }
            else
            {
                reorderedCharacters = IntPtr.Zero;

                return 0;
            }
        }

        public int GetSymbolDrawingPointers(out IntPtr rotations)
        {
            if (TableModule is IPointDrawingObjectTableModule)
            {
                return ((IPointDrawingObjectTableModule)TableModule).GetSymbolDrawingPointers(
                    out rotations);
            }
            else
            {
                rotations = IntPtr.Zero;

                return 0;
            }
        }

        public int GetSymbolDrawingPointers(out IntPtr rotations, out IntPtr symbols)
        {
            // Multi-style modules supply rotations and symbols. Otherwise symbols is zero and
            // rotations comes from the single-argument overload, which is itself zero unless the
            // module is a point module.
            if (TableModule is IMultiStyleDrawingObjectTableModule)
            {
                return ((IMultiStyleDrawingObjectTableModule)TableModule).GetSymbolDrawingPointers(
                    out rotations, out symbols);
            }
            else
            {
                symbols = IntPtr.Zero;

                return GetSymbolDrawingPointers(out rotations);
            }
        }

        // Maintenance Functions

        public void RemoveDrawingObject(int id)
        {
            TableModule.RemoveDrawingObject(id);
        }

        /// <summary>
        /// makeRestorable is passed through; RestoreDrawingObject, CanRestoreDrawingObject and
        /// ClearRestorableDrawingObjectData act on what the module kept.
        /// </summary>
        public void RemoveDrawingObject(int id, bool makeRestorable)
        {
            TableModule.RemoveDrawingObject(id, makeRestorable);
        }

        public void RemoveDrawingObjects(int[] ids)
        {
            TableModule.RemoveDrawingObjects(ids);
        }

        public void RemoveDrawingObjects(int[] ids, bool makeRestorable)
        {
            TableModule.RemoveDrawingObjects(ids, makeRestorable);
        }

        public void RemoveAllDrawingObjects()
        {
            TableModule.RemoveAllDrawingObjects();
        }

        public void RestoreDrawingObject(int id)
        {
            TableModule.RestoreDrawingObject(id);
        }

        public void ShowDrawingObjects(bool visible)
        {
            // Sets the active flag of every object in the module at once.
            TableModule.SetAllIsActivesTo(visible);
        }

        public bool CanRestoreDrawingObject(int id)
        {
            return TableModule.CanRestoreDrawingObject(id);
        }

        public void ClearRestorableDrawingObjectData()
        {
            TableModule.ClearRestorableDrawingObjectData();
        }

        /// <summary>
        /// With zoom dependence off, this returns true at any zoom. Both bounds are inclusive: with
        /// min 0 and max 10000, a zoom of 10000 is visible and 10000.5 is not.
        /// </summary>
        public bool IsVisibleAtZoom(double currentZoom)
        {
            if (ZoomDependentVisibilityEnabled)
            {
                if ((currentZoom < m_minimumZoomThreshold) || (currentZoom > m_maximumZoomThreshold))
                {
                    return false;
                }
            }

            return true;
        }

        // Serialization

        public void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream writeStream = astream as IStorageBinaryWriteStream;

            // Field order here must match Read: symbol as int, the zoom flag, min, max, then the
            // table module data.
            writeStream.Write((int)m_symbol);
            writeStream.Write(m_zoomDependentVisibilityEnabled);
            writeStream.Write(m_minimumZoomThreshold);
            writeStream.Write(m_maximumZoomThreshold);
            m_tableModule.Write(astream);
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream readStream = astream as IStorageBinaryReadStream;

            m_symbol = (DrawingSymbol)readStream.ReadInt();
            
            // Streams older than version 25 hold no zoom settings, so the fields keep their
            // current values, which on a new instance are false, 0 and 10000.
            if (aiVersion >= 25)
            {
                m_zoomDependentVisibilityEnabled = readStream.ReadBoolean();
                m_minimumZoomThreshold = readStream.ReadDouble();
                m_maximumZoomThreshold = readStream.ReadDouble();
            }

            // Must come after the symbol is read, because the module type depends on it; no font
            // info or device context is available while reading.
            InitializeTableModule(null, IntPtr.Zero, null);

            m_tableModule.Read(astream, aiVersion);
        }

        public string Name
        {
            get
            {
                return "DrawingObjectData";
            }
        }

        internal IDrawingObjectTableModule TableModule { get { return m_tableModule; } }

        //Zoom Dependent Visibility
        public bool ZoomDependentVisibilityEnabled
        {
            get { return m_zoomDependentVisibilityEnabled; }
            set { m_zoomDependentVisibilityEnabled = value; }
        }

        public double MinimumZoomThreshold
        {
            get { return m_minimumZoomThreshold; }
            set { m_minimumZoomThreshold = value; }
        }

        public double MaximumZoomThreshold
        {
            get { return m_maximumZoomThreshold; }
            set { m_maximumZoomThreshold = value; }
        }

        // Private Functions
        private void InitializeTableModule(IFontInfo fontInfo, IntPtr hdc,
                                           ITextOptionsQuery textOptionsQuery)
        {
            // Connection shares the polyline module, text and multi-line text share the text
            // module, control-structure decorations use the multi-style module, and the listed
            // point-like symbols use the point module with true. Any other symbol gets the default
            // point module.
            switch (Symbol)
            {
                case DrawingSymbol.Polyline:
                    m_tableModule = new PolylineDrawingObjectTableModule();
                    break;
                case DrawingSymbol.Polygon:
                    m_tableModule = new PolygonDrawingObjectTableModule();
                    break;
                case DrawingSymbol.Text:
                case DrawingSymbol.MultiLineText:
                    m_tableModule = new TextDrawingObjectTableModule(fontInfo, hdc, textOptionsQuery);
                    break;
                case DrawingSymbol.FlowArrow:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                case DrawingSymbol.Connection:
                    m_tableModule = new PolylineDrawingObjectTableModule();
                    break;
                case DrawingSymbol.ColorCodingLegend:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                case DrawingSymbol.ControlStructureDecoration:
                    m_tableModule = new MultiStyleDrawingObjectTableModule();
                    break;
                case DrawingSymbol.CheckValve:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                case DrawingSymbol.ControlledElementDecoration:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                case DrawingSymbol.ConstituentSourceDecoration:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                case DrawingSymbol.ClosedPipeDecoration:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                case DrawingSymbol.DiversionLinkDecoration:
                    m_tableModule = new PointDrawingObjectTableModule(true);
                    break;
                default:
                    m_tableModule = new PointDrawingObjectTableModule();
                    break;
            }
        }

        private void ReleaseResources()
        {
            // Only modules that implement IDisposable are released.
            IDisposable tableToDispose = m_tableModule as IDisposable;

            if (tableToDispose != null)
            {
                tableToDispose.Dispose();
            }
        }

        public virtual void Dispose()
        {
            ReleaseResources();

            GC.SuppressFinalize(this);
        }

        #region Member Variables

        private DrawingSymbol m_symbol;

        private IDrawingObjectTableModule m_tableModule;

        //Zoom Dependent Visibility
        private bool m_zoomDependentVisibilityEnabled;
        private double m_minimumZoomThreshold;
        /// <summary>
        /// Upper zoom bound used by IsVisibleAtZoom until it is set or read from a stream.
        /// </summary>
        private double m_maximumZoomThreshold = 10000;

        #endregion
    }
} //Namespace
