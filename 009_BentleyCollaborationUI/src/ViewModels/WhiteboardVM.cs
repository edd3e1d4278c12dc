/*
 * Runs a shared whiteboard on a WPF InkCanvas: it sends each local drawing action to one contact
 * and applies that contact's actions back onto the same canvas. Local tool changes and canvas
 * events update the canvas's default drawing attributes and the Selected* properties. Each change
 * is then sent as a typed item with a text payload through WhiteboardManager. Incoming items
 * arrive through a WhiteboardManager event, are kept only if they come from the subject contact,
 * and go by type to handlers that change the remote settings or add and remove strokes, text
 * annotations and pointer markers. Strokes and text annotations carry string IDs so both sides can
 * refer to the same object later. SubjectContact must be set and Initialize called before the
 * tools or the event handlers are used.
 */
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Bentley.Collaboration.UI.Common;
using Bentley.Collaboration.UI.Controls;
using Bentley.Collaboration.UI.EventModels;
using Bentley.Collaboration.UI.Globals;
using Bentley.Collaboration.UI.Managers;
using Bentley.Collaboration.UI.Models;
using Bentley.Collaboration.UI.Properties;
using Bentley.Collaboration.UI.Utilities;
using Bentley.Collaboration.UI.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace Bentley.Collaboration.UI.ViewModels
{
    /// <summary>
    /// Holds the canvas state for one whiteboard session. There are two sets of drawing settings:
    /// the local selection, exposed as bindable properties, and the peer's settings, kept in
    /// private fields. Two dictionaries map annotation IDs and user names to the controls placed on
    /// the canvas.
    /// </summary>
    public class WhiteboardVM : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Starts at 1 and is raised to 2 or 3 by Initialize(DiscoItemEventArgs) when the contact's
        /// discovery result lists the matching feature.
        /// </summary>
        private int m_WhiteboardingSupportedVersion = 1;

        /// <summary>
        /// The settings the peer last announced. Every incoming stroke gets a clone of these
        /// attributes, and incoming text annotations take their colour from them.
        /// </summary>
        private DrawingAttributes m_RemoteDrawingAttributes;
        /// <summary>
        /// Written by the peer's pen size messages and set back to 1 by Initialize.
        /// </summary>
        private int m_RemotePenSize;
        /// <summary>
        /// Written by the peer's highlight size messages and set back to 3 by Initialize.
        /// </summary>
        private int m_RemoteHighlightSize;
        /// <summary>
        /// Font family and size given to text annotations the peer creates; changed only by
        /// incoming font messages and by Initialize.
        /// </summary>
        private FontFamily m_RemoteFont;
        private double m_RemoteFontSize;

        /// <summary>
        /// The canvas that holds all strokes and annotation controls; positions sent to the peer
        /// are measured relative to it.
        /// </summary>
        private InkCanvas m_InkCanvas;

        /// <summary>
        /// Every outgoing item is addressed to this contact's Jid, and incoming items are accepted
        /// only when the sender's bare Jid equals this contact's bare Jid.
        /// </summary>
        private ContactItem m_SubjectContact;

        private WhiteboardFeatureType m_SelectedFeature;
        private SolidColorBrush m_SelectedColor;
        /// <summary>
        /// Null while a tool other than the pen is active; PenClicked puts back 1 when it finds
        /// null.
        /// </summary>
        private int? m_SelectedPenSize;
        /// <summary>
        /// Null while a tool other than the highlighter is active; HighlightClicked puts back 3
        /// when it finds null.
        /// </summary>
        private int? m_SelectedHighlightSize;
        private FontFamily m_SelectedFont;
        private double m_SelectedFontSize;
        private ObservableCollection<int> m_PenSizes;
        private ObservableCollection<int> m_HighlightSizes;
        private ObservableCollection<double> m_FontSizes;
        private ObservableCollection<SolidColorBrush> m_DefaultColors;

        /// <summary>
        /// Starting colour for both the local and the remote settings, and the colour
        /// DeSerializeColor returns when a colour payload cannot be read.
        /// </summary>
        private SolidColorBrush m_DefaultColor = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF000103");
        /// <summary>
        /// Text annotation controls keyed by their ID, a GUID string made by whichever side placed
        /// the annotation. The key routes remote edits and deletes and resolves clicks on a
        /// TextBlock.
        /// </summary>
        private Dictionary<string, WhiteboardTextControl> m_WhiteboardTextAnnotations = new Dictionary<string, WhiteboardTextControl>();
        /// <summary>
        /// Pointer markers keyed by the user part of the pointing person's Jid, so each participant
        /// has at most one marker, which is moved rather than recreated.
        /// </summary>
        private Dictionary<string, WhiteboardPointerControl> m_WhiteboardPointerAnnotations = new Dictionary<string, WhiteboardPointerControl>();

        /// <summary>
        /// Set when a click opens a text annotation for editing or creates a new one. While it is
        /// set, the next click on empty canvas in text mode only clears it and does not create
        /// another annotation.
        /// </summary>
        private bool m_IsTextAnnotationFocused;

        /// <summary>
        /// This setter and the other bindable setters below store the value and raise
        /// PropertyChanged with the property's name, even when the value has not changed.
        /// </summary>
        public int WhiteboardingSupportedVersion
        {
            get { return m_WhiteboardingSupportedVersion; }
            set
            {
                m_WhiteboardingSupportedVersion = value;
                RaisePropertyChanged("WhiteboardingSupportedVersion");
            }
        }

        public ContactItem SubjectContact
        {
            get { return m_SubjectContact; }
            set
            {
                m_SubjectContact = value;
                RaisePropertyChanged("SubjectContact");
            }
        }

        public WhiteboardFeatureType SelectedFeature
        {
            get { return m_SelectedFeature; }
            set
            {
                m_SelectedFeature = value;
                RaisePropertyChanged("SelectedFeature");
            }
        }

        public SolidColorBrush SelectedColor
        {
            get { return m_SelectedColor; }
            set
            {
                m_SelectedColor = value;
                RaisePropertyChanged("SelectedColor");
            }
        }

        public int? SelectedPenSize
        {
            get { return m_SelectedPenSize; }
            set
            {
                m_SelectedPenSize = value;
                RaisePropertyChanged("SelectedPenSize");
            }
        }

        public int? SelectedHighlightSize
        {
            get { return m_SelectedHighlightSize; }
            set
            {
                m_SelectedHighlightSize = value;
                RaisePropertyChanged("SelectedHighlightSize");
            }
        }

        public FontFamily SelectedFont
        {
            get { return m_SelectedFont; }
            set
            {
                m_SelectedFont = value;
                RaisePropertyChanged("SelectedFont");
            }
        }

        public double SelectedFontSize
        {
            get { return m_SelectedFontSize; }
            set
            {
                m_SelectedFontSize = value;
                RaisePropertyChanged("SelectedFontSize");
            }
        }

        /// <summary>
        /// The four option lists are filled once in the constructor and are not changed anywhere
        /// else in this class.
        /// </summary>
        public ObservableCollection<int> PenSizes
        {
            get { return m_PenSizes; }
            set
            {
                m_PenSizes = value;
                RaisePropertyChanged("PenSizes");
            }
        }

        public ObservableCollection<int> HighlightSizes
        {
            get { return m_HighlightSizes; }
            set
            {
                m_HighlightSizes = value;
                RaisePropertyChanged("HighlightSizes");
            }
        }

        public ObservableCollection<double> FontSizes
        {
            get { return m_FontSizes; }
            set
            {
                m_FontSizes = value;
                RaisePropertyChanged("FontSizes");
            }
        }

        public ObservableCollection<SolidColorBrush> DefaultColors
        {
            get { return m_DefaultColors; }
            set
            {
                m_DefaultColors = value;
                RaisePropertyChanged("DefaultColors");
            }
        }

        /// <summary>
        /// Subscribes to incoming whiteboard items and fills the fixed option lists. The selected
        /// tool, colour and font stay unset until Initialize runs, so Initialize must come before
        /// any tool command or canvas event.
        /// </summary>
        public WhiteboardVM(InkCanvas inkCanvas)
        {
            m_InkCanvas = inkCanvas;
            // The handler stays attached until Dispose removes it.
            WhiteboardManager.OnWhiteboardItemReceivedEvent += WhiteboardManager_OnWhiteboardItemReceivedEvent;
            PenSizes = new ObservableCollection<int>();
            // Pen sizes include 1 and highlight sizes include 3, the defaults that Initialize and
            // the tool clicks fall back to.
            PenSizes.Add(1);
            PenSizes.Add(3);
            PenSizes.Add(6);
            PenSizes.Add(10);
            HighlightSizes = new ObservableCollection<int>();
            HighlightSizes.Add(3);
            HighlightSizes.Add(5);
            HighlightSizes.Add(7);
            HighlightSizes.Add(10);

            // Each palette brush is parsed from a fixed ARGB string. The first string equals
            // m_DefaultColor's, but it produces a separate brush instance.
            DefaultColors = new ObservableCollection<SolidColorBrush>();
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FF000103"));
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FFC10D00"));
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FF066C00"));
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FF004885"));
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FFEAF33A"));
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FF4C268A"));
            DefaultColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FFF6AB24"));

            FontSizes = new ObservableCollection<double>();
            FontSizes.Add(6);
            FontSizes.Add(8);
            FontSizes.Add(10);
            FontSizes.Add(12);
            FontSizes.Add(14);
            FontSizes.Add(18);
            FontSizes.Add(24);
            FontSizes.Add(36);
            FontSizes.Add(48);
            FontSizes.Add(56);
        }

        /// <summary>
        /// Each read of a command property returns a new RelayCommand. The command ignores its
        /// parameter and calls the matching method on this instance.
        /// </summary>
        public ICommand PenClickedCommand
        {
            get { return new RelayCommand<object>(obj => PenClicked()); }
        }

        public ICommand HighlightClickedCommand
        {
            get { return new RelayCommand<object>(obj => HighlightClicked()); }
        }

        public ICommand EraserClickedCommand
        {
            get { return new RelayCommand<object>(obj => EraserClicked()); }
        }

        public ICommand CustomColorClickedCommand
        {
            get { return new RelayCommand<object>(obj => CustomColorClicked()); }
        }

        public ICommand TextClickedCommand
        {
            get { return new RelayCommand<object>(obj => TextClicked()); }
        }

        public ICommand PointerClickedCommand
        {
            get { return new RelayCommand<object>(obj => PointerClicked()); }
        }

        public ICommand SaveAsClickedCommand
        {
            get { return new RelayCommand<object>(obj => SaveAsClicked()); }
        }

        /// <summary>
        /// Removes the handler added in the constructor, so incoming items no longer reach this
        /// instance. A failure is logged, not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                WhiteboardManager.OnWhiteboardItemReceivedEvent -= WhiteboardManager_OnWhiteboardItemReceivedEvent;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method Dispose () in {0}", nameof(WhiteboardVM)), ex);
            }
        }

        public async Task Initialize(DiscoItemEventArgs discoInformation)
        {
            // Finds which whiteboard version the contact supports, then resets the board. When no
            // discovery result is passed in, one is requested for SubjectContact's Jid, so
            // SubjectContact must already be set. Any failure, including a null contact, is logged
            // and ends the method before the reset.
            try
            {
                if (discoInformation == null)
                {
                    discoInformation = await DiscoManager.DiscoverInformation(m_SubjectContact.Jid);
                }

                if (discoInformation != null)
                {
                    // The checks run in order, so a contact listing both v2 and v3 ends at 3. With
                    // neither feature, or a null result, the version keeps its current value.
                    if (discoInformation.HasFeature(Constants.Disco_Whiteboarding_v2))
                    {
                        WhiteboardingSupportedVersion = 2;
                    }
                    if (discoInformation.HasFeature(Constants.Disco_Whiteboarding_v3))
                    {
                        WhiteboardingSupportedVersion = 3;
                    }
                }

                // NaN makes the canvas width automatic instead of fixed.
                m_InkCanvas.Width = Double.NaN;
                Initialize();
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method Initialize (DiscoItemEventArgs) in {0}", nameof(WhiteboardVM)), ex);
            }
        }

        public void Initialize()
        {
            // Clears every stroke and child control plus both annotation dictionaries. It then
            // sets local and remote settings to the same defaults: pen size 1, highlight size 3,
            // the default colour, and the font family and size of a new TextBox. A peer that has
            // sent no settings is therefore drawn like a fresh local session. When it finishes,
            // the pen is active in Ink mode.
            try
            {
                // A throwaway TextBox supplies the platform's default font family and size, so
                // they are not hard-coded.
                var textBox = new TextBox();
                m_InkCanvas.Strokes.Clear();
                m_InkCanvas.Children.Clear();
                m_WhiteboardTextAnnotations.Clear();
                // Clearing Children has already taken the controls off the canvas; clearing the
                // dictionaries stops old IDs from matching controls that are no longer shown.
                m_WhiteboardPointerAnnotations.Clear();

                // remote default values
                m_RemotePenSize = 1;
                m_RemoteHighlightSize = 3;
                m_RemoteFont = textBox.FontFamily;
                m_RemoteFontSize = textBox.FontSize;

                // New attributes are created rather than edited, because strokes received earlier
                // hold their own clones and stay as they are.
                m_RemoteDrawingAttributes = new DrawingAttributes();
                m_RemoteDrawingAttributes.Color = m_DefaultColor.Color;
                m_RemoteDrawingAttributes.Height = m_RemotePenSize;
                m_RemoteDrawingAttributes.Width = m_RemotePenSize;
                m_RemoteDrawingAttributes.IsHighlighter = false;

                // local selected values
                SelectedColor = m_DefaultColor;
                SelectedPenSize = 1;
                SelectedHighlightSize = 3;
                SelectedFeature = WhiteboardFeatureType.Pen;
                SelectedFont = textBox.FontFamily;
                SelectedFontSize = textBox.FontSize;

                // The canvas defaults mirror the Selected* values just set. SelectedPenSize was
                // set to 1 above, so reading .Value here cannot fail.
                m_InkCanvas.EditingMode = InkCanvasEditingMode.Ink;
                m_InkCanvas.DefaultDrawingAttributes.Color = SelectedColor.Color;
                m_InkCanvas.DefaultDrawingAttributes.Height = SelectedPenSize.Value;
                m_InkCanvas.DefaultDrawingAttributes.Width = SelectedPenSize.Value;
                m_InkCanvas.DefaultDrawingAttributes.IsHighlighter = false;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method Initialize () in {0}", nameof(WhiteboardVM)), ex);
            }
        }

        private string SerializeObject(object serializableObject)
        {
            // Turns a Point into XAML text with XamlWriter for sending to the peer. On failure it
            // logs and returns an empty string.
            try
            {
                return XamlWriter.Save(serializableObject);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method SerializeObject () in {0}", nameof(WhiteboardVM)), ex);
                return String.Empty;
            }
        }

        private static XmlReader CreateXamlReader(string xaml, Type rootType)
        {
            // The reader makes two passes over the same text. The first pass reads every node and
            // throws XmlException on any element whose local name is not the root type's name,
            // Array, Point, or a property element such as RootType.Member. For rootType
            // SerializableStroke, elements named SerializableStroke, SerializableStroke.Stroke,
            // Array and Point pass; any other name throws. Callers catch the exception, log it and
            // fall back to null or the default colour.
            var allowedElements = new HashSet<string> { rootType.Name, nameof(Array), nameof(Point) };
            using (var checkReader = XmlReader.Create(new StringReader(xaml)))
            {
                while (checkReader.Read())
                {
                    if (checkReader.NodeType == XmlNodeType.Element &&
                        !allowedElements.Contains(checkReader.LocalName) &&
                        !checkReader.LocalName.StartsWith(rootType.Name + ".", StringComparison.Ordinal))
                    {
                        throw new XmlException(String.Format("Unexpected element '{0}' in {1} data", checkReader.LocalName, rootType.Name));
                    }
                }
            }
            // The first reader has been read to its end, so a second reader over the same text is
            // returned for XamlReader to parse from the start.
            return XmlReader.Create(new StringReader(xaml));
        }

        private object DeSerializeObject(string serializedString)
        {
            // Reads a Point sent by the peer, with Point as the root type allowed by the element
            // check. Any check or parse failure is logged and gives null, which both callers test
            // before casting.
            try
            {
                XmlReader xmlReader = CreateXamlReader(serializedString, typeof(Point));
                var objectItem = XamlReader.Load(xmlReader);
                return objectItem;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method DeSerializeObject () in {0}", nameof(WhiteboardVM)), ex);
                return null;
            }
        }

        private string SerializeStroke(Stroke stroke)
        {
            // Copies only the X and Y of each stylus point, plus the stroke's ID, into a
            // SerializableStroke and saves it as XAML. Colour, size and pressure are left out; the
            // receiver applies its own remote attributes instead. The ID must already be attached,
            // which InkCanvas_StrokeCollected does first. If any step fails, the error is logged
            // and an empty string is returned.
            try
            {
                var stroketo = new SerializableStroke();
                stroketo.ID = stroke.GetPropertyData(Guid.Parse(Constants.StrokeIdGuid)).ToString();
                // The array has one Point per stylus point, so a stroke of 5 points fills
                // Stroke[0] to Stroke[4].
                stroketo.Stroke = new Point[stroke.StylusPoints.Count];
                for (int i = 0; i < stroke.StylusPoints.Count; i++)
                {
                    stroketo.Stroke[i] = new Point();
                    stroketo.Stroke[i].X = stroke.StylusPoints[i].X;
                    stroketo.Stroke[i].Y = stroke.StylusPoints[i].Y;
                }
                return XamlWriter.Save(stroketo);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method SerializeStroke () in {0}", nameof(WhiteboardVM)), ex);
                return String.Empty;
            }
        }

        private Stroke DeSerializeStroke(string strokeString)
        {
            // Rebuilds a stroke from the received point array and attaches the sender's ID under
            // the same GUID key, so a later erase message can find it. The stroke is styled with
            // the current remote attributes. Any failure is logged and gives null, which the
            // caller skips.
            try
            {
                XmlReader xmlReader = CreateXamlReader(strokeString, typeof(SerializableStroke));
                var stroketo = (SerializableStroke)XamlReader.Load(xmlReader);
                var stylusPointCollection = new StylusPointCollection(stroketo.Stroke);
                var stroke = new Stroke(stylusPointCollection);
                stroke.AddPropertyData(Guid.Parse(Constants.StrokeIdGuid), stroketo.ID);
                // The clone fixes the stroke's look when it arrives. A later colour or size
                // message changes m_RemoteDrawingAttributes but not strokes already on the canvas.
                stroke.DrawingAttributes = m_RemoteDrawingAttributes.Clone();
                return stroke;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method DeSerializeStroke () in {0}", nameof(WhiteboardVM)), ex);
                return null;
            }
        }

        private string SerializeColor(Color color)
        {
            // Wraps the colour's channels in a SerializableColor and saves it as XAML; an empty
            // string is returned on failure.
            try
            {
                var colorTo = new SerializableColor(color);
                return XamlWriter.Save(colorTo);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method SerializeColor () in {0}", nameof(WhiteboardVM)), ex);
                return String.Empty;
            }
        }

        private Color DeSerializeColor(string colorString)
        {
            // Rebuilds an ARGB colour from the four received channels. If the text fails the
            // element check or cannot be parsed, the default colour is returned, so an unreadable
            // colour message sets the remote colour back to the default.
            try
            {
                XmlReader xmlReader = CreateXamlReader(colorString, typeof(SerializableColor));
                var color = (SerializableColor)XamlReader.Load(xmlReader);
                // Channels are taken in the order A, R, G, B; for example A=255, R=16, G=32, B=48
                // gives an opaque colour with those three components.
                var color32Bits = Color.FromArgb(color.A, color.R, color.G, color.B);
                return color32Bits;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method DeSerializeColor () in {0}", nameof(WhiteboardVM)), ex);
                return m_DefaultColor.Color;
            }
        }

        public T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Searches the visual tree depth first: each child is tested for type T, and if it is
            // not a T its own subtree is searched before the next sibling. The first match ends
            // the loop. The result is null when nothing of type T lies below parent; parent itself
            // is never tested.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        public void PointerClicked()
        {
            // Switches to the pointer tool. Both size selections are cleared and the canvas stops
            // collecting ink (EditingMode None), so a drag only moves the pointer marker through
            // the mouse handlers below. Nothing is sent here; the peer learns of the pointer when
            // it first moves.
            try
            {
                SelectedHighlightSize = null;
                SelectedPenSize = null;
                SelectedFeature = WhiteboardFeatureType.Pointer;

                m_InkCanvas.EditingMode = InkCanvasEditingMode.None;

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.PointerClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(PointerClicked), nameof(WhiteboardVM)), ex);
            }
        }

        private void DrawPointerAnnotation(Point point, ContactItem subjectContact, SolidColorBrush foreground = null, SolidColorBrush border = null)
        {
            // Creates or moves the marker for one user. Brushes are set only when the marker is
            // first created, so later calls with other colours do not restyle an existing marker.
            // When no brushes are given, as for the local pointer, the default brushes are used.
            try
            {
                // The key is the user part of the Jid, the same key DeletePointerAnnotation gets
                // from both local and remote callers.
                string key = subjectContact.Jid.User;

                WhiteboardPointerControl pointerControl = null;
                if (m_WhiteboardPointerAnnotations.ContainsKey(key))
                {
                    pointerControl = m_WhiteboardPointerAnnotations[key];
                }
                else
                {
                    pointerControl = new WhiteboardPointerControl(subjectContact);
                    if (foreground == null)
                    {
                        pointerControl.Foreground = new SolidColorBrush(Colors.DeepSkyBlue);
                    }
                    else
                    {
                        pointerControl.Foreground = foreground;
                    }
                    if (border == null)
                    {
                        pointerControl.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF03726C");
                    }
                    else
                    {
                        pointerControl.BorderBrush = border;
                    }
                    m_WhiteboardPointerAnnotations.Add(key, pointerControl);

                    FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.PointerAnnotationDrawn);
                }

                // The offsets put the point near the marker's left edge and vertical middle.
                // Before layout ActualHeight is 0, so 12 is used: point (100, 50) gives margin
                // (94, 38) at first, then (94, 35) once the marker measures 30 high.
                double yOffSet = 12;
                if (pointerControl.ActualHeight != 0)
                {
                    yOffSet = pointerControl.ActualHeight / 2;
                }
                double left = point.X - 6;
                double top = point.Y - yOffSet;

                pointerControl.Margin = new Thickness(left, top, 0, 0);
                // A marker being moved is already on the canvas; adding a child twice would throw,
                // so it is added only when absent.
                if (!m_InkCanvas.Children.Contains(pointerControl))
                {
                    m_InkCanvas.Children.Add(pointerControl);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(DrawPointerAnnotation), nameof(WhiteboardVM)), ex);
            }
        }

        private void DeletePointerAnnotation(string userId)
        {
            // Takes the user's marker off the canvas and drops it from the dictionary, so the next
            // draw creates a new marker with fresh brushes. Unknown users are ignored.
            try
            {
                if (m_WhiteboardPointerAnnotations.ContainsKey(userId))
                {
                    WhiteboardPointerControl pointerControl = m_WhiteboardPointerAnnotations[userId];
                    if (m_InkCanvas.Children.Contains(pointerControl))
                    {
                        m_InkCanvas.Children.Remove(pointerControl);
                    }
                    m_WhiteboardPointerAnnotations.Remove(userId);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(DeletePointerAnnotation), nameof(WhiteboardVM)), ex);
            }
        }

        private void SetPenSize(DrawingAttributes attributes, int penSize)
        {
            // Makes the attributes a round pen tip, with width and height both set to penSize and
            // the highlighter turned off; the colour is kept. It is used on both the local canvas
            // defaults and the remote attributes.
            try
            {
                attributes.Width = penSize;
                attributes.Height = penSize;
                attributes.Color = attributes.Color;
                attributes.IsHighlighter = false;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method SetPenSize () in {0}", nameof(WhiteboardVM)), ex);
            }
        }

        public void PenClicked()
        {
            // Selects the pen and puts back the last pen size, then applies that size to the
            // canvas and tells the peer with SetPenSizeWhiteboardItem. The receiving side treats
            // this and SetPenSizeWhiteboardItem2 the same way.
            try
            {
                SelectedHighlightSize = null;
                // After HighlightClicked the pen size is null, so it becomes 1; after
                // PenSizeChanged(6) with the pen still active, it stays 6.
                SelectedPenSize = SelectedPenSize == null ? 1 : SelectedPenSize;
                SelectedFeature = WhiteboardFeatureType.Pen;

                m_InkCanvas.EditingMode = InkCanvasEditingMode.Ink;

                SetPenSize(m_InkCanvas.DefaultDrawingAttributes, SelectedPenSize.Value);

                WhiteboardManager.Send(SelectedPenSize.Value.ToString(), m_SubjectContact.Jid, WhiteboardItemType.SetPenSizeWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.PenClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(PenClicked), nameof(WhiteboardVM)), ex);
            }
        }

        public void PenSizeChanged(int penSize)
        {
            // Has the same effect as choosing the pen with the given size, but is sent as
            // SetPenSizeWhiteboardItem2, and SelectedFeature is set only after the message has
            // gone out.
            try
            {
                SelectedHighlightSize = null;
                SelectedPenSize = penSize;

                SetPenSize(m_InkCanvas.DefaultDrawingAttributes, penSize);
                m_InkCanvas.EditingMode = InkCanvasEditingMode.Ink;

                WhiteboardManager.Send(penSize.ToString(), m_SubjectContact.Jid, WhiteboardItemType.SetPenSizeWhiteboardItem2);

                SelectedFeature = WhiteboardFeatureType.Pen;

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.PenSizeChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", "PenSizesChanged", nameof(WhiteboardVM)), ex);
            }
        }

        private void SetHighlightSize(DrawingAttributes attributes, int hightlightSize)
        {
            // A highlighter tip is 1 unit wide and hightlightSize tall, with IsHighlighter on. For
            // example, size 7 gives width 1 and height 7. WPF draws highlighter strokes
            // see-through and beneath normal ink.
            try
            {
                attributes.Width = 1;
                attributes.Height = hightlightSize;
                attributes.Color = attributes.Color;
                attributes.IsHighlighter = true;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method SetHighlightSize () in {0}", nameof(WhiteboardVM)), ex);
            }
        }

        public void HighlightClicked()
        {
            // Selects the highlighter and puts back the last highlight size, or 3 if another tool
            // cleared it. It applies the size to the canvas and sends
            // SetHighlightSizeWhiteboardItem, which the peer treats like the …Item2 type.
            try
            {
                SelectedPenSize = null;
                SelectedHighlightSize = SelectedHighlightSize == null ? 3 : SelectedHighlightSize;
                SelectedFeature = WhiteboardFeatureType.Highlight;

                m_InkCanvas.EditingMode = InkCanvasEditingMode.Ink;

                SetHighlightSize(m_InkCanvas.DefaultDrawingAttributes, SelectedHighlightSize.Value);

                WhiteboardManager.Send(SelectedHighlightSize.Value.ToString(), m_SubjectContact.Jid, WhiteboardItemType.SetHighlightSizeWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.HighlightClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(HighlightClicked), nameof(WhiteboardVM)), ex);
            }
        }

        public void HightlightSizeChanged(int hightlightSize)
        {
            // Has the same effect as choosing the highlighter with the given size, sent as
            // SetHighlightSizeWhiteboardItem2; SelectedFeature is set after the send.
            try
            {
                SelectedPenSize = null;
                SelectedHighlightSize = hightlightSize;

                SetHighlightSize(m_InkCanvas.DefaultDrawingAttributes, hightlightSize);
                m_InkCanvas.EditingMode = InkCanvasEditingMode.Ink;

                WhiteboardManager.Send(hightlightSize.ToString(), m_SubjectContact.Jid, WhiteboardItemType.SetHighlightSizeWhiteboardItem2);

                SelectedFeature = WhiteboardFeatureType.Highlight;

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.HightlightSizeChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(HightlightSizeChanged), nameof(WhiteboardVM)), ex);
            }
        }

        public void TextClicked()
        {
            // Enters text mode with ink collection off. Annotations are created or opened for
            // editing by the left-button handler below, not here.
            try
            {
                SelectedHighlightSize = null;
                SelectedPenSize = null;
                SelectedFeature = WhiteboardFeatureType.Text;

                m_InkCanvas.EditingMode = InkCanvasEditingMode.None;

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.TextClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(TextClicked), nameof(WhiteboardVM)), ex);
            }
        }

        private WhiteboardTextControl DrawTextAnnotation(Point point, string id)
        {
            // Places a new text control with its top-left margin at the point, using the local
            // font, colour and size. It hooks the control's change and delete events and registers
            // it under id. It is used for both local and remote annotations; the remote handler
            // changes the style afterwards. If anything throws, for example a dictionary Add with
            // an id already present, the error is logged and null is returned.
            try
            {
                var whiteboardTextControl = new WhiteboardTextControl();
                whiteboardTextControl.Margin = new Thickness(point.X, point.Y, 0, 0);
                whiteboardTextControl.ID = id;
                whiteboardTextControl.FontFamily = SelectedFont;
                whiteboardTextControl.Foreground = SelectedColor;
                whiteboardTextControl.FontSize = SelectedFontSize;
                whiteboardTextControl.OnTextChangedEvent += WhiteboardTextControl_OnTextChangedEvent;
                whiteboardTextControl.OnDeleteRequestedEvent += WhiteboardTextControl_OnDeleteRequestedEvent;
                m_InkCanvas.Children.Add(whiteboardTextControl);
                m_WhiteboardTextAnnotations.Add(whiteboardTextControl.ID, whiteboardTextControl);

                return whiteboardTextControl;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(DrawTextAnnotation), nameof(WhiteboardVM)), ex);
                return null;
            }
        }

        public void SelectFontChanged(FontFamily fontFamily)
        {
            // Changes the local font used for annotations created after this point and sends the
            // first of the font's family names. Existing annotations and the ink attributes are
            // not touched. The receiver ignores a null name.
            try
            {
                SelectedFont = fontFamily;
                WhiteboardManager.Send(fontFamily.FamilyNames.FirstOrDefault().Value, m_SubjectContact.Jid, WhiteboardItemType.SetFontWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SelectFontChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(SelectFontChanged), nameof(WhiteboardVM)), ex);
            }
        }

        public void SelectFontSizeChanged(double fontSize)
        {
            try
            {
                SelectedFontSize = fontSize;
                WhiteboardManager.Send(fontSize.ToString(), m_SubjectContact.Jid, WhiteboardItemType.SetFontSizeWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SelectFontSizeChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(SelectFontSizeChanged), nameof(WhiteboardVM)), ex);
            }
        }

        public void EraserClicked()
        {
            // EraseByStroke removes whole strokes. The canvas raises StrokeErasing for each one,
            // and InkCanvas_StrokeErasing sends its ID. Text annotations are erased through the
            // left-button handler instead.
            try
            {
                SelectedHighlightSize = null;
                SelectedPenSize = null;
                SelectedFeature = WhiteboardFeatureType.Eraser;

                m_InkCanvas.EditingMode = InkCanvasEditingMode.EraseByStroke;

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.EraserClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(EraserClicked), nameof(WhiteboardVM)), ex);
            }
        }

        private void SetColor(DrawingAttributes attributes, Color color)
        {
            // Changes only the colour; width, height and the highlighter flag stay as they were.
            try
            {
                attributes.Width = attributes.Width;
                attributes.Height = attributes.Height;
                attributes.Color = color;
                attributes.IsHighlighter = attributes.IsHighlighter;
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute method SetPenSize () in {0}", nameof(WhiteboardVM)), ex);
            }
        }

        public void SelectColorChanged(SolidColorBrush solidColorBrush)
        {
            // Applies the colour to the local ink defaults, and to text annotations created later
            // through SelectedColor, then sends it. The peer applies it to strokes and text it
            // receives from then on.
            try
            {
                SelectedColor = solidColorBrush;
                SetColor(m_InkCanvas.DefaultDrawingAttributes, solidColorBrush.Color);

                var serializableColor = SerializeColor(solidColorBrush.Color);
                WhiteboardManager.Send(serializableColor, m_SubjectContact.Jid, WhiteboardItemType.SetColorWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SelectColorChanged);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(SelectColorChanged), nameof(WhiteboardVM)), ex);
            }
        }

        private void CustomColorClicked()
        {
            // Opens the colour picker as a modal child of the canvas's window, starting from the
            // current colour. Each colour the picker reports goes through SelectColorChanged, so
            // it is applied and sent like a palette choice.
            try
            {
                var colorPickerWindow = new ColorPickerWindow();
                colorPickerWindow.Owner = Window.GetWindow(m_InkCanvas);
                var helper = new System.Windows.Interop.WindowInteropHelper(colorPickerWindow);
                // Creates the picker's native window handle before the window is shown.
                helper.EnsureHandle();

                colorPickerWindow.SelectedColor = SelectedColor.Color;
                colorPickerWindow.OnColorSelectedEvent += (sender, e) => SelectColorChanged(new SolidColorBrush(e));
                colorPickerWindow.ShowDialog();

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.CustomColorClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(CustomColorClicked), nameof(WhiteboardVM)), ex);
            }
        }

        public void SaveAsClicked()
        {
            // Asks for a file, draws the canvas's parent Grid into a bitmap the size of the
            // canvas, and writes it as PNG. A cancelled dialog returns null and nothing is
            // written. The image includes everything the Grid shows, stretched to the canvas size.
            try
            {
                var fileInfo = Dialogs.OpenSaveFileDialog(Constants.WhiteboardSaveFilename);
                if (fileInfo == null)
                {
                    return;
                }

                double actualHeight = m_InkCanvas.RenderSize.Height;
                double actualWidth = m_InkCanvas.RenderSize.Width;

                // Sizes are cut down to whole pixels at 96 DPI, so a canvas of 800.7 by 600.2
                // units gives an 800 by 600 image.
                var rtb = new RenderTargetBitmap((int)actualWidth, (int)actualHeight, 96d, 96d, PixelFormats.Pbgra32);

                // The Grid is painted through a VisualBrush into a separate DrawingVisual, so its
                // content is drawn from the bitmap's origin rather than from its place in the
                // window.
                var vBrush = new VisualBrush(m_InkCanvas.Parent as Grid);
                var drawingVisual = new DrawingVisual();
                using (DrawingContext dc = drawingVisual.RenderOpen())
                {
                    dc.DrawRectangle(vBrush, null, new Rect(new Point(0, 0), new Point(actualWidth, actualHeight)));
                }

                rtb.Render(drawingVisual);

                var pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(rtb));

                // File.Create replaces any existing file at the chosen path.
                using (var fileStream = File.Create(fileInfo.FullName))
                {
                    pngEncoder.Save(fileStream);
                }

                var messageWindow = new MessageWindow(string.Format(Resources.WhiteboardImageSavedFormat, fileInfo.FullName), Resources.Success)
                {
                    Owner = Window.GetWindow(m_InkCanvas),
                    IconString = "\uf00c",
                    IconColor = new SolidColorBrush(Colors.LimeGreen)
                };
                messageWindow.ShowDialog();

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.SaveAsClicked);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute {0} () in {1}", nameof(SaveAsClicked), nameof(WhiteboardVM)), ex);
            }
        }

        private void ProcessWhiteboardCreateStrokeReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // This receive handler and the others below have no try/catch of their own. An
            // exception, such as a non-numeric size or a missing separator, goes up to the catch
            // in WhiteboardManager_OnWhiteboardItemReceivedEvent and is logged there. The stroke
            // is added only if it was rebuilt.
            var stroke = DeSerializeStroke(conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data);
            if (stroke != null)
            {
                m_InkCanvas.Strokes.Add(stroke);
            }
        }

        private void ProcessWhiteboardEraseStrokeReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // The stroke is matched by ID. Every stroke this class puts on the canvas has one:
            // local strokes get it in InkCanvas_StrokeCollected and remote ones in
            // DeSerializeStroke. An unknown ID removes nothing.
            string strokeId = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data;
            var stroke = m_InkCanvas.Strokes.Where(item => strokeId.Equals(item.GetPropertyData(Guid.Parse(Constants.StrokeIdGuid)).ToString())).FirstOrDefault();
            if (stroke != null)
            {
                m_InkCanvas.Strokes.Remove(stroke);
            }
        }

        private void ProcessWhiteboardSetPenSizeReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // For example, "6" sets the remote pen to width and height 6 with the highlighter off.
            // Text that is not a number throws FormatException, which the dispatcher logs.
            m_RemotePenSize = Convert.ToInt32(conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data);
            SetPenSize(m_RemoteDrawingAttributes, m_RemotePenSize);
        }

        private void ProcessWhiteboardSetHighlightSizeReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // After this message, remote strokes are drawn as highlighter until a pen size message
            // arrives.
            m_RemoteHighlightSize = Convert.ToInt32(conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data);
            SetHighlightSize(m_RemoteDrawingAttributes, m_RemoteHighlightSize);
        }

        private void ProcessWhiteboardSetColorReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // An unreadable colour yields the default colour; only the colour of the remote
            // attributes changes.
            var color = DeSerializeColor(conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data);
            SetColor(m_RemoteDrawingAttributes, color);
        }

        private void ProcessWhiteboardDrawTextAnnotationReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // The payload is "id:pointXaml". Splitting into at most two parts keeps any colons
            // inside the XAML, such as those in namespace URIs, in the second part. A payload with
            // no colon throws when part 1 is read.
            var dataParts = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data.Split(new char[] { ':' }, 2);
            var objectItem = DeSerializeObject(dataParts[1]);
            if (objectItem != null)
            {
                var point = (Point)objectItem;
                var whiteboardTextControl = DrawTextAnnotation(point, dataParts[0]);
                // The control was created with the local selection. These lines give it the peer's
                // font, colour and size and leave it out of edit mode, so it can be edited only
                // after a click in text mode.
                whiteboardTextControl.FontFamily = m_RemoteFont;
                whiteboardTextControl.Foreground = new SolidColorBrush(m_RemoteDrawingAttributes.Color);
                whiteboardTextControl.FontSize = m_RemoteFontSize;
                whiteboardTextControl.IsInEditMode = false;
            }
        }

        private void ProcessWhiteboardSetTextAnnotationReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // The payload is "id:content", split at the first colon only, so "a1:Hello: world"
            // gives ID "a1" and content "Hello: world". Updates for IDs not in the dictionary,
            // such as an annotation already deleted, are ignored.
            var dataParts = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data.Split(new char[] { ':' }, 2);
            if (m_WhiteboardTextAnnotations.ContainsKey(dataParts[0]))
            {
                m_WhiteboardTextAnnotations[dataParts[0]].Content = dataParts[1];
            }
        }

        private void ProcessWhiteboardDeleteTextAnnotationReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // Only the control's Delete is called here. This class takes the control off the
            // canvas and out of the dictionary in WhiteboardTextControl_OnDeleteRequestedEvent.
            string id = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data;
            if (m_WhiteboardTextAnnotations.ContainsKey(id))
            {
                m_WhiteboardTextAnnotations[id].Delete();
            }
        }

        private void ProcessWhiteboardSetFontReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // A null name leaves the remote font as it was; any other string becomes a FontFamily,
            // which affects only annotations the peer creates afterwards.
            string fontFamilyString = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data;
            if (fontFamilyString != null)
            {
                m_RemoteFont = new FontFamily(fontFamilyString);
            }
        }

        private void ProcessWhiteboardSetFontSizeReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // A null value is ignored. Otherwise the text is parsed with the current culture, and
            // a value that cannot be parsed is logged by the dispatcher.
            string fontSizeString = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data;
            if (fontSizeString != null)
            {
                m_RemoteFontSize = Convert.ToDouble(fontSizeString);
            }
        }

        private void ProcessWhiteboardDrawPointerAnnotationReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // The marker is keyed by the sender's user name. The colour pair used here sets remote
            // markers apart from the local default, and applies only when the marker is first
            // created.
            var data = conversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Data;
            var objectItem = DeSerializeObject(data);
            if (objectItem != null)
            {
                var point = (Point)objectItem;
                var subjectContact = conversationWhiteboardItem.Sender;
                DrawPointerAnnotation(point, subjectContact, new SolidColorBrush(Colors.YellowGreen), new SolidColorBrush(Colors.DarkOliveGreen));
            }
        }

        private void ProcessWhiteboardDeletePointerAnnotationReceived(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            // The payload is not read; the sender alone decides which marker to remove.
            DeletePointerAnnotation(conversationWhiteboardItem.Sender.Jid.User);
        }

        // public event handlers
        public void InkCanvas_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            // Runs after the canvas has added a finished stroke. It tags the stroke with a new
            // GUID ID and sends its points. The ID must be attached before SerializeStroke runs,
            // because that method reads it.
            try
            {
                e.Stroke.AddPropertyData(Guid.Parse(Constants.StrokeIdGuid), Guid.NewGuid().ToString());

                var serializableStroke = SerializeStroke(e.Stroke);
                WhiteboardManager.Send(serializableStroke, m_SubjectContact.Jid, WhiteboardItemType.CreateStrokeWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.StrokeCollected);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_StrokeCollected), nameof(WhiteboardVM)), ex);
            }
        }

        public void InkCanvas_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            // Sends the ID of each stroke the eraser removes. The erase is not cancelled, so the
            // canvas also removes the stroke locally as usual.
            try
            {
                string strokeId = e.Stroke.GetPropertyData(Guid.Parse(Constants.StrokeIdGuid)).ToString();
                WhiteboardManager.Send(strokeId, m_SubjectContact.Jid, WhiteboardItemType.EraseStrokeWhiteboardItem);

                FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.StrokeErasing);
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_StrokeErasing), nameof(WhiteboardVM)), ex);
            }
        }

        public void InkCanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // In pointer mode with the left button held, each move places the local user's marker
            // at the mouse and sends the position, relative to the canvas, to the peer. Moves with
            // the button up do nothing.
            try
            {
                if (SelectedFeature == WhiteboardFeatureType.Pointer && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    var mousePoint = e.GetPosition(m_InkCanvas);
                    DrawPointerAnnotation(mousePoint, ExpertAdvisorInformation.CurrentUser);

                    var serializableMouse = SerializeObject(mousePoint);
                    WhiteboardManager.Send(serializableMouse, m_SubjectContact.Jid, WhiteboardItemType.DrawPointerAnnotation);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_PreviewMouseMove), nameof(WhiteboardControl)), ex);
            }
        }

        public void InkCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests the click inside the canvas's InkPresenter. A TextBlock hit counts as a
            // click on the text annotation whose ID is the TextBlock's Tag: in eraser mode it is
            // deleted locally and on the peer, and in text mode it opens for editing. A hit on the
            // canvas's inner canvas in text mode creates a new annotation, or only ends the focus
            // if one was being edited.
            try
            {
                // The hit test uses the position relative to sender; a new annotation uses the
                // position relative to m_InkCanvas.
                var mousePoint = e.GetPosition((UIElement)sender);
                var inkPresenter = GetVisualChild<InkPresenter>(m_InkCanvas);
                var result = VisualTreeHelper.HitTest(inkPresenter, mousePoint);

                if (result.VisualHit is TextBlock)
                {
                    var textBlock = result.VisualHit as TextBlock;
                    string id = textBlock.Tag.ToString();

                    if (m_WhiteboardTextAnnotations.ContainsKey(id))
                    {
                        if (SelectedFeature == WhiteboardFeatureType.Eraser)
                        {
                            m_WhiteboardTextAnnotations[id].Delete();
                            m_IsTextAnnotationFocused = false;

                            WhiteboardManager.Send(id, m_SubjectContact.Jid, WhiteboardItemType.DeleteTextAnnotationWhiteboardItem);
                        }
                        else if (SelectedFeature == WhiteboardFeatureType.Text)
                        {
                            m_WhiteboardTextAnnotations[id].IsInEditMode = true;
                            m_IsTextAnnotationFocused = true;
                        }
                    }
                }
                else
                {
                    // The inner canvas is recognised by its full type name string, because that
                    // type is internal to WPF and cannot be referenced directly.
                    if (result.VisualHit.GetType().FullName.Equals("MS.Internal.Controls.InkCanvasInnerCanvas") &&
                        SelectedFeature == WhiteboardFeatureType.Text)
                    {
                        // Clicks on empty canvas alternate. The first creates annotation A and
                        // sets the flag, the next only clears the flag, and the third creates
                        // annotation B.
                        if (!m_IsTextAnnotationFocused)
                        {
                            m_IsTextAnnotationFocused = true;

                            var position = e.GetPosition(m_InkCanvas);
                            var whiteboardTextControl = DrawTextAnnotation(position, Guid.NewGuid().ToString());

                            var serializablePosition = SerializeObject(position);
                            // The payload is "id:pointXaml"; the receiver splits it at the first
                            // colon.
                            WhiteboardManager.Send(whiteboardTextControl.ID + ":" + serializablePosition, m_SubjectContact.Jid, WhiteboardItemType.DrawTextAnnotationWhiteboardItem);

                            FeatureTrackingAPI.MarkFeature(FeatureTrackingAPI.TextAnnotationDrawn);
                        }
                        else
                        {
                            m_IsTextAnnotationFocused = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_PreviewMouseLeftButtonDown), nameof(WhiteboardControl)), ex);
            }
        }

        public void InkCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button in pointer mode removes the local marker and tells the peer to
            // remove it. The payload is empty because the receiver finds the marker by sender.
            try
            {
                if (SelectedFeature == WhiteboardFeatureType.Pointer)
                {
                    DeletePointerAnnotation(ExpertAdvisorInformation.CurrentUser.Jid.User);
                    WhiteboardManager.Send(String.Empty, m_SubjectContact.Jid, WhiteboardItemType.DeletePointerAnnotation);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_MouseLeftButtonUp), nameof(WhiteboardControl)), ex);
            }
        }

        public void InkCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            // Coming back onto the canvas with the button still held in pointer mode shows the
            // marker again at the entry point and sends that position.
            try
            {
                if (SelectedFeature == WhiteboardFeatureType.Pointer && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    var mousePoint = e.GetPosition(m_InkCanvas);
                    DrawPointerAnnotation(mousePoint, ExpertAdvisorInformation.CurrentUser);

                    var serializableMouse = SerializeObject(mousePoint);
                    WhiteboardManager.Send(serializableMouse, m_SubjectContact.Jid, WhiteboardItemType.DrawPointerAnnotation);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_MouseEnter), nameof(WhiteboardControl)), ex);
            }
        }

        public void InkCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the canvas with the button held in pointer mode hides the marker on both
            // sides; it comes back on MouseEnter or the next move.
            try
            {
                if (SelectedFeature == WhiteboardFeatureType.Pointer && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    DeletePointerAnnotation(ExpertAdvisorInformation.CurrentUser.Jid.User);
                    WhiteboardManager.Send(String.Empty, m_SubjectContact.Jid, WhiteboardItemType.DeletePointerAnnotation);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(InkCanvas_MouseLeave), nameof(WhiteboardControl)), ex);
            }
        }

        // text annotation events
        private void WhiteboardTextControl_OnTextChangedEvent(object sender, TextChangedEventArgs e)
        {
            // Sends the annotation's ID and its full current content after each change, so the
            // peer replaces the text rather than appending to it.
            try
            {
                if (sender != null)
                {
                    var whiteboardTextControl = sender as WhiteboardTextControl;
                    WhiteboardManager.Send(whiteboardTextControl.ID + ":" + whiteboardTextControl.Content, m_SubjectContact.Jid, WhiteboardItemType.SetTextAnnotationWhiteboardItem);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(WhiteboardTextControl_OnTextChangedEvent), nameof(WhiteboardVM)), ex);
            }
        }

        private void WhiteboardTextControl_OnDeleteRequestedEvent(object sender, WhiteboardTextControl e)
        {
            // Takes the control off the canvas and out of the dictionary. Both steps are checked
            // first, so a repeated request does nothing. Nothing is sent to the peer from here.
            try
            {
                if (m_InkCanvas.Children.Contains(e))
                {
                    m_InkCanvas.Children.Remove(e);
                }
                if (m_WhiteboardTextAnnotations.ContainsKey(e.ID))
                {
                    m_WhiteboardTextAnnotations.Remove(e.ID);
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(WhiteboardTextControl_OnDeleteRequestedEvent), nameof(WhiteboardVM)), ex);
            }
        }

        private void WhiteboardManager_OnWhiteboardItemReceivedEvent(object sender, ConversationWhiteboardEventArgs e)
        {
            // Ignores items already marked as handled and items whose sender's bare Jid differs
            // from the subject contact's. Each instance therefore applies only its own contact's
            // items; it never sets Handled itself. Item types not listed in the switch are
            // ignored.
            try
            {
                if (e.Handled || !e.ConversationWhiteboardItem.Sender.Jid.Bare.Equals(m_SubjectContact.Jid.Bare))
                {
                    return;
                }

                switch (e.ConversationWhiteboardItem.WhiteboardArguments.WhiteboardItem.Type)
                {
                    case WhiteboardItemType.CreateStrokeWhiteboardItem:
                        ProcessWhiteboardCreateStrokeReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.EraseStrokeWhiteboardItem:
                        ProcessWhiteboardEraseStrokeReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetPenSizeWhiteboardItem:
                        ProcessWhiteboardSetPenSizeReceived(e.ConversationWhiteboardItem);
                        break;
                    // The two pen size types are handled alike, and so are the two highlight size
                    // types below.
                    case WhiteboardItemType.SetPenSizeWhiteboardItem2:
                        ProcessWhiteboardSetPenSizeReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetHighlightSizeWhiteboardItem:
                        ProcessWhiteboardSetHighlightSizeReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetHighlightSizeWhiteboardItem2:
                        ProcessWhiteboardSetHighlightSizeReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetColorWhiteboardItem:
                        ProcessWhiteboardSetColorReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.DrawTextAnnotationWhiteboardItem:
                        ProcessWhiteboardDrawTextAnnotationReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetTextAnnotationWhiteboardItem:
                        ProcessWhiteboardSetTextAnnotationReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.DeleteTextAnnotationWhiteboardItem:
                        ProcessWhiteboardDeleteTextAnnotationReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetFontWhiteboardItem:
                        ProcessWhiteboardSetFontReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.SetFontSizeWhiteboardItem:
                        ProcessWhiteboardSetFontSizeReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.DrawPointerAnnotation:
                        ProcessWhiteboardDrawPointerAnnotationReceived(e.ConversationWhiteboardItem);
                        break;
                    case WhiteboardItemType.DeletePointerAnnotation:
                        ProcessWhiteboardDeletePointerAnnotationReceived(e.ConversationWhiteboardItem);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError(String.Format("execute event {0} () in {1}", nameof(WhiteboardManager_OnWhiteboardItemReceivedEvent), nameof(WhiteboardVM)), ex);
            }
        }
    }
}
