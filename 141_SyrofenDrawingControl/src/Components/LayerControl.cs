/*
 * Manages a list of drawing layers in a user control made of a toolbar and a list view. Each layer
 * is kept in three parallel stores: the LayerDefinitions array, the list view items, and the rows
 * of the form model's LayerDefinitionEditorModel. All three use the same position, and each layer
 * also stores that position as its Index. LoadLayerControl must run before anything else: it
 * creates the array, fills the image lists, hooks up the toolbar and list view events, and
 * subscribes to a new element event channel on the editor model. A toolbar click first raises a
 * ...Clicked event so the host can supply a result, then calls the matching public method, which
 * updates the stores and raises a LayerDefinition... event. Edits made in the model come back
 * through ElementEventChannel_ElementsChanged, which copies changed field values onto the layer
 * objects and list items and raises one event per changed property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Properties;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Components
{
    public partial class LayerControl : UserControl, ILayerControl
    {
        #region Private Members
        /// <summary>
        /// Holds ILayerDefinition objects in display order. Only InitializeFields creates it, so
        /// LayerCount and every method that reads LayerDefinitions needs LoadLayerControl to have
        /// run first.
        /// </summary>
        private ArrayList                       m_layerDefinitions;

        /// <summary>
        /// Supplies the LayerDefinitionEditorModel whose field rows mirror the layers. It is set
        /// only by LoadLayerControl and can be null if that call was passed null.
        /// </summary>
        private LayerDefinitionFormModel        m_formModel;

        /// <summary>
        /// True only while a shift method rewrites model rows. During that time
        /// ElementEventChannel_ElementsChanged ignores ElementsModified notifications, so a
        /// half-moved row is never copied back onto a layer.
        /// </summary>
        private bool                            m_shiftingPosition;
        #endregion

        #region Constructors
        /// <summary>
        /// Only builds the designer controls. The layer array, image lists and event wiring wait
        /// for LoadLayerControl.
        /// </summary>
        public LayerControl()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Runs only if Dispose was never called, because Dispose suppresses finalization. It
		/// detaches the event handlers through ReleaseResources.
		/// </summary>
		~LayerControl()
        {
            ReleaseResources();
        }
        #endregion
        
        #region Public Overrides
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose. Event release runs on both
        /// paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				if (components != null) 
				{
					components.Dispose();
				}
			}

            // Detaches the toolbar, list view and element channel handlers so the models no longer
            // call back into this control.
            ReleaseResources();
            
            base.Dispose(disposing);

            // The finalizer would only repeat ReleaseResources, so it is skipped once Dispose has
            // run.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Each of these is raised before the matching action runs, and its argument object carries
        /// a result slot for the handler to fill: a new layer, an edited layer, or a new label.
        /// </summary>
        public event  InsertLayerEventHandler                   InsertLayerClicked;
        public event  EditLayerEventHandler                     EditLayerClicked;
        public event  RenameLayerEventHandler                   RenameLayerClicked;

        /// <summary>
        /// These three give no way to change the outcome. They are raised before the selected row
        /// is deleted or shifted.
        /// </summary>
        public event  EventHandler                              DeleteLayerClicked;
        public event  EventHandler                              ShiftUpClicked;
        public event  EventHandler                              ShiftDownClicked;

        /// <summary>
        /// Raised after the change has been applied to the array, the list view and the model.
        /// </summary>
        public event  LayerEventHandler                         LayerDefinitionAdded;
        public event  LayerEventHandler                         LayerDefinitionEdited;
        public event  LayerEventHandler                         LayerDefinitionRenamed;
        public event  LayerEventHandler                         LayerDefinitionDeleted;
        public event  LayerEventHandler                         LayerDefinitionShiftedUp;
        public event  LayerEventHandler                         LayerDefinitionShiftedDown;
        public event  EventHandler                              AllLayerDefinitionsDeleted;
        
        /// <summary>
        /// Raised from ElementEventChannel_ElementsChanged when a model field differs from the
        /// layer object. The size event can fire up to four times for one row, once for each of
        /// width, height, pixel width and pixel height.
        /// </summary>
        public event  LayerEventHandler                         LayerDefinitionVisibilityChanged;
        public event  LayerEventHandler                         LayerDefinitionSymbolChanged;
        public event  LayerEventHandler                         LayerDefinitionLabelChanged;
        public event  LayerEventHandler                         LayerDefinitionSymbolStyleChanged;
        public event  LayerEventHandler                         LayerDefinitionSymbolSizeChanged;
        
        /// <summary>
        /// Raised on every selection change. The layer is null when nothing is selected.
        /// </summary>
        public event  LayerEventHandler                         LayerDefinitionSelected;
        
        #endregion
        
        #region Public Properties
        /// <summary>
        /// Returns the model passed to LoadLayerControl. Most public methods dereference it without
        /// a null check.
        /// </summary>
        public LayerDefinitionFormModel FormModel
        {
            get { return m_formModel; }
        }
        #endregion
        
        #region Public Methods
        /// <summary>
        /// Resets the control and binds it to a form model. It can be called again to rebind: the
        /// steps run in this order, so the list and items are cleared before the new model's
        /// channel is attached.
        /// </summary>
        public void LoadLayerControl(LayerDefinitionFormModel formmodel) 
        {
            // Clears the list view items, makes an empty layer array and sets m_formModel to null
            // and the shift flag to false.
            InitializeFields();
            InitializeImageLists();
            InitializeToolbar();
            InitializeListView();
            InitializeEvents();

            if (m_formModel != null) 
            {
                m_formModel.LayerDefinitionEditorModel.ElementEventChannel.ElementsChanged -= 
                    new Syrofen.Framework.Support.ElementsChangeHandler(ElementEventChannel_ElementsChanged);

            }
            // From here on FormModel returns this model, and listViewLayers_Load reads it when the
            // list view loads.
            m_formModel = formmodel;

            if (m_formModel != null) 
            {
                // Gives the editor model a new event channel each time, so only this control's
                // handler is on it. ItemCheck later notifies through this same channel.
                m_formModel.LayerDefinitionEditorModel.ElementEventChannel =
                    new Syrofen.Framework.Support.ElementEventChannel();
                m_formModel.LayerDefinitionEditorModel.ElementEventChannel.ElementsChanged += 
                    new Syrofen.Framework.Support.ElementsChangeHandler(ElementEventChannel_ElementsChanged);
            }
            

		}

        /// <summary>
        /// Appends a layer to the end of all three stores and returns its position, or -1 for a
        /// null layer. For example, with two layers already loaded, the new layer gets index 2,
        /// Index is set to 2, and 2 is returned.
        /// </summary>
        public int AddLayerDefinition(ILayerDefinition layerDefinition)
        {
            if (layerDefinition == null)
                return -1;

            // ArrayList.Add returns the new element's position. Storing it on the layer keeps
            // Index equal to the layer's slot.
            int index = LayerDefinitions.Add(layerDefinition);
            layerDefinition.Index = index;

            // The symbol's numeric value is used directly as an image index into
            // imageListLayerSymbols. Because of that, the order of the Add calls in
            // InitializeLayerSymbolsImageList must match the DrawingSymbol values.
            ListViewItem listviewitem = new ListViewItem(layerDefinition.Label, (int)layerDefinition.Symbol);
            listviewitem.Checked = layerDefinition.IsVisible;

            // Adds an empty row through the list view's model. listViewLayers_Load sets that model
            // to the editor model, so it must have been bound before a layer is added.
            listViewLayers.ListViewModel.AddNew();
            
            // The fields below are written at lemModel.Position, the model's current row after
            // AddNew, not at the array index computed above.
            Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel lemModel = this.FormModel.LayerDefinitionEditorModel;
            FieldDefinition fd1 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Label") as FieldDefinition;
            FieldDefinition fd2 = lemModel.FieldDefinitionNamed("LayerDefinitionData.IsVisible") as FieldDefinition;
            FieldDefinition fd3 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Symbol") as FieldDefinition;
            FieldDefinition fd4 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolStyle") as FieldDefinition;
            FieldDefinition fd5 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolWidth") as FieldDefinition;
            FieldDefinition fd6 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolHeight") as FieldDefinition;
            FieldDefinition fd7 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelWidth") as FieldDefinition;
            FieldDefinition fd8 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelHeight") as FieldDefinition;
            
            // Symbol and SymbolStyle are stored as enum names. ElementEventChannel_ElementsChanged
            // parses them back with Enum.Parse, so the two sides must keep using names. Field
            // lookups that return null are skipped.
            if (fd1 != null)
                fd1.SetValueAt(lemModel.Position, layerDefinition.Label);

            if (fd2 != null)
                fd2.SetValueAt(lemModel.Position, layerDefinition.IsVisible);
            
            if (fd3 != null)
                fd3.SetValueAt(lemModel.Position, layerDefinition.Symbol.ToString());

            if (fd4 != null)
                fd4.SetValueAt(lemModel.Position, layerDefinition.SymbolStyle.ToString());
            
            if (fd5 != null)
                fd5.SetValueAt(lemModel.Position, layerDefinition.SymbolWidth);
            
            if (fd6 != null)
                fd6.SetValueAt(lemModel.Position, layerDefinition.SymbolHeight);
            
            if (fd7 != null)
                fd7.SetValueAt(lemModel.Position, layerDefinition.SymbolPixelWidth);
            
            if (fd8 != null)
                fd8.SetValueAt(lemModel.Position, layerDefinition.SymbolPixelHeight);
                        
            // The list view item is added after the model row is filled, so its position matches
            // index.
            listViewLayers.ListView.Items.Add(listviewitem);

            // Raised only after all three stores hold the new layer.
            OnLayerDefinitionAdded(new LayerEventArgs(layerDefinition));

            return index;
        }

        /// <summary>
        /// Replaces the layer stored at layerDefinition.Index and refreshes its list view item and
        /// model fields. A null layer, or an index outside 0..Count-1, does nothing. The model
        /// fields are written at the layer's index.
        /// </summary>
        public void EditLayerDefinition(ILayerDefinition layerDefinition) 
        {
            if (layerDefinition == null)
                return;

            int index = layerDefinition.Index;

            if (index < 0 || index >= LayerDefinitions.Count)
                return;

            // The object passed in takes the slot, so it can be a different instance from the one
            // stored before. Its Index decides which slot and which model row are overwritten.
            LayerDefinitions[index] = layerDefinition;

            ListViewItem listviewitem = listViewLayers.ListView.Items[index];
            listviewitem.Text = layerDefinition.Label;
            listviewitem.ImageIndex = (int)(layerDefinition.Symbol);

            Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel lemModel = this.FormModel.LayerDefinitionEditorModel;
            FieldDefinition fd1 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Label") as FieldDefinition;
            FieldDefinition fd2 = lemModel.FieldDefinitionNamed("LayerDefinitionData.IsVisible") as FieldDefinition;
            FieldDefinition fd3 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Symbol") as FieldDefinition;
            FieldDefinition fd4 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolStyle") as FieldDefinition;
            FieldDefinition fd5 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolWidth") as FieldDefinition;
            FieldDefinition fd6 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolHeight") as FieldDefinition;
            FieldDefinition fd7 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelWidth") as FieldDefinition;
            FieldDefinition fd8 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelHeight") as FieldDefinition;
            
            if (fd1 != null)
                fd1.SetValueAt(index, layerDefinition.Label);

            if (fd2 != null)
                fd2.SetValueAt(index, layerDefinition.IsVisible);
            
            if (fd3 != null)
                fd3.SetValueAt(index, layerDefinition.Symbol.ToString());

            if (fd4 != null)
                fd4.SetValueAt(index, layerDefinition.SymbolStyle.ToString());
            
            if (fd5 != null)
                fd5.SetValueAt(index, layerDefinition.SymbolWidth);
            
            if (fd6 != null)
                fd6.SetValueAt(index, layerDefinition.SymbolHeight);
            
            if (fd7 != null)
                fd7.SetValueAt(index, layerDefinition.SymbolPixelWidth);
            
            if (fd8 != null)
                fd8.SetValueAt(index, layerDefinition.SymbolPixelHeight);

            // The checked state is set last, so the ItemCheck round trip reads a model row that
            // already holds the new values.
            listviewitem.Checked = layerDefinition.IsVisible;

            OnLayerDefinitionEdited(new LayerEventArgs(layerDefinition));
        }
        
        /// <summary>
        /// Sets the layer's label, the list item text and the model's Label cell at
        /// layerDefinition.Index. A null layer or a null new name does nothing, so a rename dialog
        /// that leaves LabelResult null cancels the rename.
        /// </summary>
        public void RenameLayerDefinition(ILayerDefinition layerDefinition, string newName) 
        {
            if (layerDefinition == null || newName == null)
                return;
            
            // The layer object is renamed before the model write. When ElementsChanged later
            // compares the two labels, they already match and no LabelChanged event fires.
            layerDefinition.Label = newName;        

            ListViewItem listviewitem = listViewLayers.ListView.Items[layerDefinition.Index];
            listviewitem.Text = newName;

            Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel lemModel = this.FormModel.LayerDefinitionEditorModel;
            FieldDefinition fd1 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Label") as FieldDefinition;
            if (fd1 != null)
                fd1.SetValueAt(layerDefinition.Index, layerDefinition.Label);

            OnLayerDefinitionRenamed(new LayerEventArgs(layerDefinition));


        }
        
        /// <summary>
        /// Checks the position against the layer count and then renames the layer stored there. An
        /// out-of-range position does nothing.
        /// </summary>
        public void RenameLayerDefinitionAt(int index, string newName)
        {
            if (index >= 0 && index < LayerDefinitions.Count) 
            {
                ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;
                RenameLayerDefinition(layerDefinition, newName);
            }
        }

        /// <summary>
        /// Removes by the layer's stored Index, so that Index must still match its slot in the
        /// array.
        /// </summary>
        public void RemoveLayerDefinition(ILayerDefinition layerDefinition)
        {
            if (layerDefinition == null)
                return;

            int index = layerDefinition.Index;
            RemoveLayerDefinitionAt(index);            
        }
        
        /// <summary>
        /// Removes one layer from all three stores if the position is in range and the layer allows
        /// deletion. Otherwise nothing changes and no event is raised.
        /// </summary>
        public void RemoveLayerDefinitionAt(int index) 
        {
            if (index >= 0 && index < LayerDefinitions.Count) 
            {
                ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;

                // A layer whose CanDelete is false stays in place. The toolbar's
                // DeleteLayerClicked has already fired by then.
                if (layerDefinition.CanDelete) 
                {
                    LayerDefinitions.RemoveAt(index);

                    // Every later layer moves up one slot, so its Index drops by one. For example,
                    // removing position 1 of four layers changes the Index values of the old
                    // positions 2 and 3 to 1 and 2.
                    for (int i = index; i < LayerDefinitions.Count; i++) 
                    {
                        ILayerDefinition ldTemp = LayerDefinitions[i] as ILayerDefinition;
                        ldTemp.Index--;
                    }

                    // The list item and the model row are removed at the same position, which
                    // keeps the three stores aligned.
                    listViewLayers.ListView.Items.RemoveAt(index);
                    
                    
                    Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel ledModel = this.FormModel.LayerDefinitionEditorModel;
                    // RemoveIndices takes the positions to drop. Here that is the single removed
                    // row.
                    ledModel.RemoveIndices(new int[] { index });

                    OnLayerDefinitionDeleted(new LayerEventArgs(layerDefinition));
                }
            }
        }

        /// <summary>
        /// Empties all three stores without checking CanDelete, then raises
        /// AllLayerDefinitionsDeleted once instead of one event per layer.
        /// </summary>
        public void RemoveAllLayerDefinitions() 
        {
            LayerDefinitions.Clear();
            listViewLayers.ListView.Items.Clear();

            Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel ledModel = this.FormModel.LayerDefinitionEditorModel;

            // Collects every row position from 0 to Count-1 so that the editor model drops all its
            // rows in one call.
            ArrayList listIndicesToRemove = new ArrayList(ledModel.Count);
            for (int i = 0; i < ledModel.Count; i++)
            {
                listIndicesToRemove.Add(i);
            }

            ledModel.RemoveIndices(listIndicesToRemove);

            this.OnAllLayerDefinitionsDeleted(EventArgs.Empty);
            
        }
        
        /// <summary>
        /// Moves a layer toward position 0 by amount slots. A negative amount shifts it down
        /// instead, and a target outside 0..Count-1 does nothing. An amount of 0 passes the check,
        /// changes nothing, and still raises LayerDefinitionShiftedUp.
        /// </summary>
        public void ShiftLayerDefinitionUp(ILayerDefinition layerDefinition, int amount) 
        {
            if (layerDefinition == null)
                return;

            // Delegates to the opposite direction with a positive amount, so only non-negative
            // amounts reach the code below.
            if (amount < 0)
            {
                ShiftLayerDefinitionDown(layerDefinition, -amount);
                return;
            }

            // Example: a layer at Index 3 shifted up by 2 goes from fromIndex 3 to toIndex 1.
            int fromIndex = layerDefinition.Index;
            int toIndex = fromIndex - amount;

            // Only the target is checked. fromIndex comes from the layer's Index, which must
            // already be a valid slot.
            if (toIndex < 0 || toIndex >= LayerDefinitions.Count)
                return;

            // Blocks ElementsChanged handling until the model rows have all been rewritten below.
            m_shiftingPosition = true;

            // After the remove and insert in the example, the layer sits at slot 1, and the layers
            // that were at 1 and 2 are now at 2 and 3.
            LayerDefinitions.RemoveAt(fromIndex);
            LayerDefinitions.Insert(toIndex, layerDefinition);
            layerDefinition.Index = toIndex;

            // Raises the Index of each layer that was pushed down one slot, from toIndex+1 through
            // fromIndex. In the example these are slots 2 and 3.
            for (int i = toIndex + 1; i <= fromIndex; i++)
            { 
                ILayerDefinition ldTemp = LayerDefinitions[i] as ILayerDefinition;
                ldTemp.Index++;
            }

            // Moves the same ListViewItem object, so its check state and image move with it.
            ListViewItem item = listViewLayers.ListView.Items[fromIndex];
            listViewLayers.ListView.Items.RemoveAt(fromIndex);
            listViewLayers.ListView.Items.Insert(toIndex, item);

            Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel lemModel = this.FormModel.LayerDefinitionEditorModel;
            FieldDefinition fd1 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Label") as FieldDefinition;
            FieldDefinition fd2 = lemModel.FieldDefinitionNamed("LayerDefinitionData.IsVisible") as FieldDefinition;
            FieldDefinition fd3 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Symbol") as FieldDefinition;
            FieldDefinition fd4 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolStyle") as FieldDefinition;
            FieldDefinition fd5 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolWidth") as FieldDefinition;
            FieldDefinition fd6 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolHeight") as FieldDefinition;
            FieldDefinition fd7 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelWidth") as FieldDefinition;
            FieldDefinition fd8 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelHeight") as FieldDefinition;
            
            // Saves the moving row's eight cells before the loop below overwrites that row. Unlike
            // Add and Edit, these lookups are not null-checked, so all eight fields must exist.
            object label            = fd1.GetValueAt(fromIndex);
            object isVisible        = fd2.GetValueAt(fromIndex);
            object symbol           = fd3.GetValueAt(fromIndex);
            object symbolStyle      = fd4.GetValueAt(fromIndex);
            object symbolWidth      = fd5.GetValueAt(fromIndex);
            object symbolHeight     = fd6.GetValueAt(fromIndex);
            object symbolPixelWidth = fd7.GetValueAt(fromIndex);
            object symbolPixelHeight= fd8.GetValueAt(fromIndex);
            
            // Copies each row down one step, working from the bottom up so that no source is
            // overwritten before it is read. In the example, row 3 takes row 2's values, then row
            // 2 takes row 1's values.
            for (int i = fromIndex; i > toIndex; i--) 
            {
                fd1.SetValueAt(i, fd1.GetValueAt(i - 1));
                fd2.SetValueAt(i, fd2.GetValueAt(i - 1));
                fd3.SetValueAt(i, fd3.GetValueAt(i - 1));
                fd4.SetValueAt(i, fd4.GetValueAt(i - 1));
                fd5.SetValueAt(i, fd5.GetValueAt(i - 1));
                fd6.SetValueAt(i, fd6.GetValueAt(i - 1));
                fd7.SetValueAt(i, fd7.GetValueAt(i - 1));
                fd8.SetValueAt(i, fd8.GetValueAt(i - 1));
            }

            // Writes the saved cells into the target row. In the example, row 1 now holds the
            // moved layer's values.
            fd1.SetValueAt(toIndex, label);
            fd2.SetValueAt(toIndex, isVisible);
            fd3.SetValueAt(toIndex, symbol);
            fd4.SetValueAt(toIndex, symbolStyle);
            fd5.SetValueAt(toIndex, symbolWidth);
            fd6.SetValueAt(toIndex, symbolHeight);
            fd7.SetValueAt(toIndex, symbolPixelWidth);
            fd8.SetValueAt(toIndex, symbolPixelHeight);

            // Cleared before the event so that handlers see normal ElementsChanged processing.
            // Nothing here sends a modification notice for the rewritten rows.
            m_shiftingPosition = false;

            OnLayerDefinitionShiftedUp(new LayerEventArgs(layerDefinition));
        }

        /// <summary>
        /// Checks the position against the layer count and shifts the layer stored there. The
        /// toolbar uses this with amount 1.
        /// </summary>
        public void ShiftLayerDefinitionUpAt(int index, int amount) 
        {
            if (index >= 0 && index < LayerDefinitions.Count) 
            {
                ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;
                ShiftLayerDefinitionUp(layerDefinition, amount);
            }
        }
        
        /// <summary>
        /// Mirror of ShiftLayerDefinitionUp that moves a layer toward the end. A negative amount
        /// delegates upward, and a target past the last slot does nothing.
        /// </summary>
        public void ShiftLayerDefinitionDown(ILayerDefinition layerDefinition, int amount) 
        {
            if (layerDefinition == null)
                return;

            if (amount < 0)
            {
                ShiftLayerDefinitionUp(layerDefinition, -amount);
                return;
            }

            // Example: a layer at Index 1 shifted down by 2 goes from fromIndex 1 to toIndex 3.
            int fromIndex = layerDefinition.Index;
            int toIndex = fromIndex + amount;

            if (toIndex < 0 || toIndex >= LayerDefinitions.Count)
                return;
            
            m_shiftingPosition = true;

            // In the example, after the remove and insert, the layers that were at 2 and 3 now sit
            // at 1 and 2, and the moved layer is at 3.
            LayerDefinitions.RemoveAt(fromIndex);
            LayerDefinitions.Insert(toIndex, layerDefinition);
            layerDefinition.Index = toIndex;

            // Lowers the Index of each layer that moved up one slot, from fromIndex through
            // toIndex-1. In the example these are slots 1 and 2.
            for (int i = fromIndex; i <= toIndex - 1; i++) 
            { 
                ILayerDefinition ldTemp = LayerDefinitions[i] as ILayerDefinition;
                ldTemp.Index--;
            }

            // Moves the same item object in the list view to the target position.
            ListViewItem item = listViewLayers.ListView.Items[fromIndex];
            listViewLayers.ListView.Items.RemoveAt(fromIndex);
            listViewLayers.ListView.Items.Insert(toIndex, item);

            Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel lemModel = this.FormModel.LayerDefinitionEditorModel;
            FieldDefinition fd1 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Label") as FieldDefinition;
            FieldDefinition fd2 = lemModel.FieldDefinitionNamed("LayerDefinitionData.IsVisible") as FieldDefinition;
            FieldDefinition fd3 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Symbol") as FieldDefinition;
            FieldDefinition fd4 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolStyle") as FieldDefinition;
            FieldDefinition fd5 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolWidth") as FieldDefinition;
            FieldDefinition fd6 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolHeight") as FieldDefinition;
            FieldDefinition fd7 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelWidth") as FieldDefinition;
            FieldDefinition fd8 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelHeight") as FieldDefinition;
            
            // Saves the moving row before the loop shifts the rows after it upward.
            object label            = fd1.GetValueAt(fromIndex);
            object isVisible        = fd2.GetValueAt(fromIndex);
            object symbol           = fd3.GetValueAt(fromIndex);
            object symbolStyle      = fd4.GetValueAt(fromIndex);
            object symbolWidth      = fd5.GetValueAt(fromIndex);
            object symbolHeight     = fd6.GetValueAt(fromIndex);
            object symbolPixelWidth = fd7.GetValueAt(fromIndex);
            object symbolPixelHeight= fd8.GetValueAt(fromIndex);
            
            // Copies each row up one step, from the top down. In the example, row 1 takes row 2's
            // values, then row 2 takes row 3's values, and row 3 receives the saved values below.
            for (int i = fromIndex; i < toIndex; i++) 
            {
                fd1.SetValueAt(i, fd1.GetValueAt(i + 1));
                fd2.SetValueAt(i, fd2.GetValueAt(i + 1));
                fd3.SetValueAt(i, fd3.GetValueAt(i + 1));
                fd4.SetValueAt(i, fd4.GetValueAt(i + 1));
                fd5.SetValueAt(i, fd5.GetValueAt(i + 1));
                fd6.SetValueAt(i, fd6.GetValueAt(i + 1));
                fd7.SetValueAt(i, fd7.GetValueAt(i + 1));
                fd8.SetValueAt(i, fd8.GetValueAt(i + 1));
            }

            fd1.SetValueAt(toIndex, label);
            fd2.SetValueAt(toIndex, isVisible);
            fd3.SetValueAt(toIndex, symbol);
            fd4.SetValueAt(toIndex, symbolStyle);
            fd5.SetValueAt(toIndex, symbolWidth);
            fd6.SetValueAt(toIndex, symbolHeight);
            fd7.SetValueAt(toIndex, symbolPixelWidth);
            fd8.SetValueAt(toIndex, symbolPixelHeight);
            
            m_shiftingPosition = false;

            OnLayerDefinitionShiftedDown(new LayerEventArgs(layerDefinition));
        }

        /// <summary>
        /// Checks the position against the layer count and shifts the layer stored there down by
        /// amount.
        /// </summary>
        public void ShiftLayerDefinitionDownAt(int index, int amount) 
        {
            if (index >= 0 && index < LayerDefinitions.Count) 
            {
                ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;
                ShiftLayerDefinitionDown(layerDefinition, amount);
            }
        }
        #endregion
        
        #region Private Event Handlers
        /// <summary>
        /// Dispatches on the clicked button. Every branch except Insert needs exactly one selected
        /// row and otherwise returns without raising anything.
        /// </summary>
        private void toolBarLayers_ButtonClick(object sender, ToolBarButtonClickEventArgs e) 
        {
            if (e.Button == toolBarButtonInsert) 
            {
                InsertLayerEventArgs insertargs = new InsertLayerEventArgs();
                OnInsertLayerClicked(insertargs);
                // The insert handler is expected to put the new layer in LayerDefinitionResult. If
                // it leaves it null, AddLayerDefinition returns -1 and nothing is added.
                AddLayerDefinition(insertargs.LayerDefinitionResult);
                
                

            }
            else if (e.Button == toolBarButtonEdit) 
            {
                if (listViewLayers.ListView.SelectedIndices.Count != 1)
                    return;

                int index = listViewLayers.ListView.SelectedIndices[0];
                ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;
                

                EditLayerEventArgs editargs = new EditLayerEventArgs(layerDefinition);
                OnEditLayerClicked(editargs);
                // Whatever the handler puts in LayerDefinitionResult is stored at that object's
                // Index. A null result leaves the layers unchanged.
                EditLayerDefinition(editargs.LayerDefinitionResult);
            }
            else if (e.Button == toolBarButtonRename) 
            {
                if (listViewLayers.ListView.SelectedIndices.Count != 1)
                    return;

                int index = listViewLayers.ListView.SelectedIndices[0];
                ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;
                
                RenameLayerEventArgs renameargs = new RenameLayerEventArgs(layerDefinition);
                OnRenameLayerClicked(renameargs);
                // Renames the selected layer with the handler's LabelResult. A null label means no
                // change.
                RenameLayerDefinition(layerDefinition, renameargs.LabelResult);

            }
            else if (e.Button == toolBarButtonDelete)  
            {
                if (listViewLayers.ListView.SelectedIndices.Count != 1)
                    return;

                int index = listViewLayers.ListView.SelectedIndices[0];

                // The event fires before removal. RemoveLayerDefinitionAt can still refuse the
                // delete if CanDelete is false.
                OnDeleteLayerClicked(EventArgs.Empty);
                RemoveLayerDefinitionAt(index);
            }
            else if (e.Button == toolBarButtonShiftUp) 
            {
                if (listViewLayers.ListView.SelectedIndices.Count != 1)
                    return;

                int index = listViewLayers.ListView.SelectedIndices[0];

                OnShiftUpClicked(EventArgs.Empty);
                // The shift methods do not move the list view selection.
                ShiftLayerDefinitionUpAt(index, 1);
            }
            else if (e.Button == toolBarButtonShiftDown) 
            {
                if (listViewLayers.ListView.SelectedIndices.Count != 1)
                    return;

                int index = listViewLayers.ListView.SelectedIndices[0];

                OnShiftDownClicked(EventArgs.Empty);
                ShiftLayerDefinitionDownAt(index, 1);
            }
        }

        /// <summary>
        /// Writes the new check state into the IsVisible cell and sends an ElementsModified notice
        /// for that row. ElementEventChannel_ElementsChanged then updates the layer object and
        /// raises VisibilityChanged. ItemCheck fires before the item's Checked value changes, which
        /// is why e.NewValue is read.
        /// </summary>
        private void listViewLayers_ItemCheck(object sender, ItemCheckEventArgs e)
        {

            FieldDefinition fd2 = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.IsVisible");
            fd2.SetValueAt(e.Index, (e.NewValue == CheckState.Checked));
            // This notice is what carries the checkbox change to the layer object. Without it,
            // only the model cell would change.
            FormModel.LayerDefinitionEditorModel.ElementEventChannel.NotifyElementsModified(new int[] { e.Index });
        }

        /// <summary>
        /// Binds the list view to the editor model when the control loads. If FormModel is still
        /// null at that moment, the list view stays unbound and AddLayerDefinition's AddNew call
        /// has no model to use.
        /// </summary>
        private void listViewLayers_Load(object sender, EventArgs e) 
        {
            if (FormModel != null)
                listViewLayers.ListViewModel = FormModel.LayerDefinitionEditorModel;
        }

        /// <summary>
        /// Moves the editor model to the first selected row and sets which symbol fields are
        /// editable for that layer. It then raises LayerDefinitionSelected, passing null when
        /// nothing valid is selected.
        /// </summary>
        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ILayerDefinition layerDefinition = null;

            // The count check guards against a selection whose position is past the layer array,
            // for example while the array and the list view are being changed separately.
            if (listViewLayers.ListView.SelectedIndices.Count > 0 && LayerDefinitions.Count > listViewLayers.ListView.SelectedIndices[0]) 
            {
                layerDefinition = LayerDefinitions[listViewLayers.ListView.SelectedIndices[0]] as ILayerDefinition;
                // Setting Position points the editor model at the row that later edits apply to.
                FormModel.LayerDefinitionEditorModel.Position = listViewLayers.ListView.SelectedIndices[0];

                FieldDefinition fdS = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.Symbol");
                FieldDefinition fdSS = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.SymbolStyle");
                FieldDefinition fdSW = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.SymbolWidth");
                FieldDefinition fdSH = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.SymbolHeight");
                FieldDefinition fdSPW = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelWidth");
                FieldDefinition fdSPH = (FieldDefinition)FormModel.LayerDefinitionEditorModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelHeight");
                // Symbol and style cells follow the layer's own permissions.
                fdS.ReadOnly = !layerDefinition.CanChangeSymbol;
                fdSS.ReadOnly = !layerDefinition.CanChangeSymbolStyle;
                // Only one pair of size fields is editable at a time. A PixelDefined layer edits
                // the pixel width and height, and any other style edits the plain width and
                // height.
                bool readOnlySize = layerDefinition.SymbolStyle == SymbolStyle.PixelDefined;
                fdSW.ReadOnly = readOnlySize;
                fdSH.ReadOnly = readOnlySize;
                fdSPW.ReadOnly = !readOnlySize;
                fdSPH.ReadOnly = !readOnlySize;

            }
            else 
            {
                // With no selection, the model is told it has no current row.
                this.FormModel.LayerDefinitionEditorModel.Position = ElementEditorModelBase.NO_POSITION;
            }

            // Raised in both branches, so subscribers also hear when the selection is cleared.
            OnLayerDefinitionSelected(new LayerEventArgs(layerDefinition));
        }
            
        /// <summary>
        /// Copies model edits back onto the layer objects and list items for each modified row that
        /// lies inside the layer array. It skips other change types and any change that happens
        /// while a shift is in progress.
        /// </summary>
        private void ElementEventChannel_ElementsChanged(object sender, ElementsChangedEventArgs e)
        {
            if (e.ElementChangeType == ElementChangeType.ElementsModified && !m_shiftingPosition)
            {
                Syrofen.Drawing.Control.Adapting.LayerDefinitionEditorModel lemModel = this.FormModel.LayerDefinitionEditorModel;
                FieldDefinition fd1 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Label") as FieldDefinition;
                FieldDefinition fd2 = lemModel.FieldDefinitionNamed("LayerDefinitionData.IsVisible") as FieldDefinition;
                FieldDefinition fd3 = lemModel.FieldDefinitionNamed("LayerDefinitionData.Symbol") as FieldDefinition;
                FieldDefinition fd4 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolStyle") as FieldDefinition;
                FieldDefinition fd5 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolWidth") as FieldDefinition;
                FieldDefinition fd6 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolHeight") as FieldDefinition;
                FieldDefinition fd7 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelWidth") as FieldDefinition;
                FieldDefinition fd8 = lemModel.FieldDefinitionNamed("LayerDefinitionData.SymbolPixelHeight") as FieldDefinition;

                // ElementPositions can list several rows. Each row is compared field by field, and
                // an event is raised only for a value that actually differs.
                for (int i = 0; i < e.ElementPositions.Count; i++)
                {
                    int index = e.ElementPositions[i];
                    
                    // Positions outside the layer array are ignored instead of throwing.
                    if (index < 0 || index >= LayerDefinitions.Count)
                        continue;

                    ILayerDefinition layerDefinition = LayerDefinitions[index] as ILayerDefinition;
                    ListViewItem listviewitem = listViewLayers.ListView.Items[index];
                    
                    // A matching label raises nothing, so the write-back from
                    // RenameLayerDefinition causes no second event.
                    string label = fd1.GetValueAt(index) as string;
                    if (layerDefinition.Label.CompareTo(label) != 0) 
                    {
                        layerDefinition.Label = label;
                        listviewitem.Text = layerDefinition.Label;

                        OnLayerDefinitionLabelChanged(new LayerEventArgs(layerDefinition));
                    }

                    bool isVisible = (bool)fd2.GetValueAt(index);
                    if (layerDefinition.IsVisible != isVisible) 
                    {
                        layerDefinition.IsVisible = isVisible;
                        listviewitem.Checked = layerDefinition.IsVisible;

                        OnLayerDefinitionVisibilityChanged(new LayerEventArgs(layerDefinition));
                    }

                    // The cell holds the enum's name as text, as AddLayerDefinition wrote it. A
                    // name that is not a DrawingSymbol member makes Enum.Parse throw.
                    DrawingSymbol symbol = 
                        (DrawingSymbol)Enum.Parse(typeof(DrawingSymbol), fd3.GetValueAt(index) as string);
                    if (!layerDefinition.Symbol.Equals(symbol)) 
                    {
                        layerDefinition.Symbol = symbol;
                        listviewitem.ImageIndex = (int)layerDefinition.Symbol;

                        OnLayerDefinitionSymbolChanged(new LayerEventArgs(layerDefinition));
                    }

                    SymbolStyle symbolStyle =
                        (SymbolStyle) Enum.Parse(typeof(SymbolStyle), fd4.GetValueAt(index) as string);
                    if (!layerDefinition.SymbolStyle.Equals(symbolStyle)) 
                    {
                        layerDefinition.SymbolStyle = symbolStyle;
                        // When the style changes, the editable size pair switches with it, using
                        // the same rule as ListView_SelectedIndexChanged.
                        bool readOnlySize = (layerDefinition.SymbolStyle == SymbolStyle.PixelDefined);
                        fd5.ReadOnly = readOnlySize;
                        fd6.ReadOnly = readOnlySize;
                        fd7.ReadOnly = !readOnlySize;
                        fd8.ReadOnly = !readOnlySize;
                                                
                        OnLayerDefinitionSymbolStyleChanged(new LayerEventArgs(layerDefinition));
                    }

                    // Width and height may come back from the model as text or as numbers. Text is
                    // parsed with the current culture; text in another culture's number format
                    // parses differently or throws.
                    double symbolWidth = Convert.ToDouble(fd5.GetValueAt(index), System.Globalization.CultureInfo.CurrentCulture);
                    if (!layerDefinition.SymbolWidth.Equals(symbolWidth)) 
                    {
                        layerDefinition.SymbolWidth = symbolWidth;
                        OnLayerDefinitionSymbolSizeChanged(new LayerEventArgs(layerDefinition));
                    }
                    
                    double symbolHeight = Convert.ToDouble(fd6.GetValueAt(index), System.Globalization.CultureInfo.CurrentCulture);
                    if (!layerDefinition.SymbolHeight.Equals(symbolHeight)) 
                    {
                        layerDefinition.SymbolHeight = symbolHeight;
                        OnLayerDefinitionSymbolSizeChanged(new LayerEventArgs(layerDefinition));
                    }

                    // Unboxing with (int) needs the cell to hold a boxed int. Any other boxed type
                    // throws InvalidCastException.
                    int symbolPixelWidth = (int)fd7.GetValueAt(index);
                    if (!layerDefinition.SymbolPixelWidth.Equals(symbolPixelWidth))
                    {
                        layerDefinition.SymbolPixelWidth = symbolPixelWidth;
                        OnLayerDefinitionSymbolSizeChanged(new LayerEventArgs(layerDefinition));
                    }

                    int symbolPixelHeight = (int)fd8.GetValueAt(index);
                    if (!layerDefinition.SymbolPixelHeight.Equals(symbolPixelHeight))
                    {
                        layerDefinition.SymbolPixelHeight = symbolPixelHeight;
                        OnLayerDefinitionSymbolSizeChanged(new LayerEventArgs(layerDefinition));
                    }
                }
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Returns the number of layers in the array. It needs LoadLayerControl to have created the
        /// array.
        /// </summary>
        public int LayerCount 
        {
            get { return m_layerDefinitions.Count; }
        }

        /// <summary>
        /// Exposes the live array, so a subclass that changes it directly must also keep the list
        /// view, the model rows and each layer's Index in step.
        /// </summary>
        protected ArrayList LayerDefinitions
        {
            get { return m_layerDefinitions; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Each On... method raises its event only if there is at least one subscriber, passing
        /// this control as the sender.
        /// </summary>
        protected void OnInsertLayerClicked(InsertLayerEventArgs e) 
        {
            if (InsertLayerClicked != null)
                InsertLayerClicked(this, e);
        }

        protected void OnEditLayerClicked(EditLayerEventArgs e) 
        {
            if (EditLayerClicked != null)
                EditLayerClicked(this, e);
        }

        protected void OnRenameLayerClicked(RenameLayerEventArgs e) 
        {
            if (RenameLayerClicked != null)
                RenameLayerClicked(this, e);
        }

        protected void OnDeleteLayerClicked(EventArgs e) 
        {
            if (DeleteLayerClicked != null)
                DeleteLayerClicked(this, e);
        }

        protected void OnShiftUpClicked(EventArgs e) 
        {
            if (ShiftUpClicked != null)
                ShiftUpClicked(this, e);
        }

        protected void OnShiftDownClicked(EventArgs e) 
        {
            if (ShiftDownClicked != null)
                ShiftDownClicked(this, e);
        }

        /// <summary>
        /// The LayerDefinition... raisers below are called only after the change has been applied.
        /// </summary>
        protected void OnLayerDefinitionAdded(LayerEventArgs e) 
        {
            if (LayerDefinitionAdded != null)
                LayerDefinitionAdded(this, e);
        }

        protected void OnLayerDefinitionEdited(LayerEventArgs e) 
        {
            if (LayerDefinitionEdited != null)
                LayerDefinitionEdited(this, e);
        }

        protected void OnLayerDefinitionRenamed(LayerEventArgs e) 
        {
            if (LayerDefinitionRenamed != null)
                LayerDefinitionRenamed(this, e);
        }

        protected void OnLayerDefinitionDeleted(LayerEventArgs e) 
        {
            if (LayerDefinitionDeleted != null)
                LayerDefinitionDeleted(this, e);
        }

        protected void OnLayerDefinitionShiftedUp(LayerEventArgs e) 
        {
            if (LayerDefinitionShiftedUp != null)
                LayerDefinitionShiftedUp(this, e);
        }

        protected void OnLayerDefinitionShiftedDown(LayerEventArgs e) 
        {
            if (LayerDefinitionShiftedDown != null)
                LayerDefinitionShiftedDown(this, e);
        }

        /// <summary>
        /// Raised once by RemoveAllLayerDefinitions, with no layer argument.
        /// </summary>
        protected void OnAllLayerDefinitionsDeleted(EventArgs e) 
        {
            if (AllLayerDefinitionsDeleted != null)
                AllLayerDefinitionsDeleted(this, e);
        }

        /// <summary>
        /// The ...Changed raisers below are used only by ElementEventChannel_ElementsChanged.
        /// </summary>
        protected void OnLayerDefinitionVisibilityChanged(LayerEventArgs e) 
        {
            if (LayerDefinitionVisibilityChanged != null)
                LayerDefinitionVisibilityChanged(this, e);
        }

        protected void OnLayerDefinitionSymbolChanged(LayerEventArgs e) 
        {
            if (LayerDefinitionSymbolChanged != null)
                LayerDefinitionSymbolChanged(this, e);
        }

        protected void OnLayerDefinitionLabelChanged(LayerEventArgs e) 
        {
            if (LayerDefinitionLabelChanged != null)
                LayerDefinitionLabelChanged(this, e);
        }

        protected void OnLayerDefinitionSymbolStyleChanged(LayerEventArgs e) 
        {
            if (LayerDefinitionSymbolStyleChanged != null)
                LayerDefinitionSymbolStyleChanged(this, e);
        }

        /// <summary>
        /// Shared by all four size fields, so one edit to a single row can raise this event more
        /// than once.
        /// </summary>
        protected void OnLayerDefinitionSymbolSizeChanged(LayerEventArgs e) 
        {
            if (LayerDefinitionSymbolSizeChanged != null)
                LayerDefinitionSymbolSizeChanged(this, e);
        }

        /// <summary>
        /// The argument's layer can be null when the selection is cleared.
        /// </summary>
        protected void OnLayerDefinitionSelected(LayerEventArgs e) 
        {
            if (LayerDefinitionSelected != null)
                LayerDefinitionSelected(this, e);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Resets the state that belongs to one binding. It is called first in LoadLayerControl,
        /// before the new model is stored.
        /// </summary>
        private void InitializeFields() 
        {
            listViewLayers.ListView.Items.Clear();
            m_layerDefinitions = new ArrayList();
            // The model reference is cleared here, and LoadLayerControl assigns the new one
            // afterward.
            m_formModel = null;
            m_shiftingPosition = false;
        }

        /// <summary>
        /// Toolbar icons come first, then the symbol icons that list items select by image index.
        /// </summary>
        private void InitializeImageLists() 
        {
            InitializeToolbarImageList();
            InitializeLayerSymbolsImageList();
        }

        /// <summary>
        /// The order of Add calls fixes the image indices 0 to 5 that InitializeToolbar assigns.
        /// Inserting an image here shifts every later button icon. The graphic resources are icons
        /// (as the other panels read them): each is added as its bitmap.
        /// </summary>
        private void InitializeToolbarImageList() 
        {
            Image image;

            image = ((Icon)GraphicResourceManager.Current["new"]).ToBitmap();
            imageListToolbarButtons.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["edit"]).ToBitmap();
            imageListToolbarButtons.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["rename"]).ToBitmap();
            imageListToolbarButtons.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["delete"]).ToBitmap();
            imageListToolbarButtons.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["shiftup"]).ToBitmap();
            imageListToolbarButtons.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["shiftdown"]).ToBitmap();
            imageListToolbarButtons.Images.Add(image);
        }

        /// <summary>
        /// Each symbol image's position in this list is the image index used by
        /// (int)layerDefinition.Symbol in Add, Edit and ElementsChanged. Changing the order changes
        /// which picture each symbol shows.
        /// </summary>
        private void InitializeLayerSymbolsImageList() 
        {
            Image image = null;

            image = ((Icon)GraphicResourceManager.Current["pointSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["polylineSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["polygonSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["annotate"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["squareSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["triangleSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["twoConcentricCirclesSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["circleInSquareSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);

            image = ((Icon)GraphicResourceManager.Current["crossWithSmallCircleSymbol"]).ToBitmap();
            imageListLayerSymbols.Images.Add(image);
        }

        /// <summary>
        /// These indices match the Add order in InitializeToolbarImageList: new, edit, rename,
        /// delete, shiftup and shiftdown. The separator button gets no image.
        /// </summary>
        private void InitializeToolbar() 
        {
            toolBarLayers.ImageList = imageListToolbarButtons;
            toolBarButtonInsert.ImageIndex = 0;
            toolBarButtonEdit.ImageIndex = 1;
            toolBarButtonRename.ImageIndex = 2;
            toolBarButtonDelete.ImageIndex = 3;
            toolBarButtonShiftUp.ImageIndex = 4;
            toolBarButtonShiftDown.ImageIndex = 5;
        }

        /// <summary>
        /// Gives list items their symbol pictures, selected by each item's ImageIndex.
        /// </summary>
        private void InitializeListView() 
        {
            listViewLayers.ListView.SmallImageList = imageListLayerSymbols;
        }

        /// <summary>
        /// These handlers are added on every call to LoadLayerControl. Any earlier subscription is
        /// removed first, so only one of each stays attached.
        /// </summary>
        private void InitializeEvents() 
        {
            ReleaseEvents();
            toolBarLayers.ButtonClick += new ToolBarButtonClickEventHandler(toolBarLayers_ButtonClick);
            listViewLayers.ListView.ItemCheck += new ItemCheckEventHandler(listViewLayers_ItemCheck);
            listViewLayers.ListView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
        }

        /// <summary>
        /// Removing a handler that was never attached does nothing, so this is safe to call before
        /// anything has been wired up. The element channel handler is removed only while a form
        /// model is set.
        /// </summary>
        private void ReleaseEvents() 
        {
            toolBarLayers.ButtonClick -= new ToolBarButtonClickEventHandler(toolBarLayers_ButtonClick);
            listViewLayers.ListView.ItemCheck -= new ItemCheckEventHandler(listViewLayers_ItemCheck);
            listViewLayers.ListView.SelectedIndexChanged -= new EventHandler(ListView_SelectedIndexChanged);

            // Detaches from the channel of the model currently stored in m_formModel.
            if (m_formModel != null) 
            {
                m_formModel.LayerDefinitionEditorModel.ElementEventChannel.ElementsChanged -= 
                    new ElementsChangeHandler(ElementEventChannel_ElementsChanged);
            }
        }

        /// <summary>
        /// Shared by Dispose and the finalizer. It currently only detaches event handlers.
        /// </summary>
        private void ReleaseResources() 
        {
            ReleaseEvents();
        }
        #endregion
    }
}
