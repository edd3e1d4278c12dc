using System;
using System.Collections;
using System.ComponentModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Support.Units;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Dialogs;

namespace Syrofen.Drawing.Control.Adapting
{
    #region BackgroundLayerDefinitionEditorModelBase
    /// <summary>
    /// Shared editor model for background layer definitions: it sets up the fields every layer type
    /// shows and keeps Position in step with moves, inserts and deletes in the layer list.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class BackgroundLayerDefinitionEditorModelBase : DisconnectedObjectEditorModelBase
    {
        #region Constructors

        public BackgroundLayerDefinitionEditorModelBase(
            string astringName, IObjectListManager amanager, NumericPresentationManager anpm,
            NumericFormatter backgroundLayerUnit, IApplicationModel applicationModel)
            : base(astringName, amanager, anpm)
        {
            m_backgroundLayerUnit = backgroundLayerUnit;
            m_applicationModel = applicationModel;
        }

        protected NumericFormatter BackgroundLayerUnit
        {
            get { return m_backgroundLayerUnit; }
        }
        #endregion

        private NumericFormatter m_backgroundLayerUnit;
        object[] arguments = null;
        IApplicationModel m_applicationModel = null;

        protected IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        /// <summary>
        /// The stored arguments are handed back by NewElementArguments whenever the base class adds
        /// a new element, so set them before adding.
        /// </summary>
        public void SetAddArguments(object[] arguments)
        {
            this.arguments = arguments;
        }

        /// <summary>
        /// Position moves to the inserted element, so CurrentElement points at the new layer.
        /// </summary>
        public object Insert(int position, object[] aarrayArgs)
        {
            object element = BackgroundLayerDefinitionManager.Insert(position, aarrayArgs);
            this.Position = position;
            return element;
        }

        /// <summary>
        /// The list order is the layer order. An element at index 0, or a single-element list, is
        /// left where it is. Example: Position 2 of 4 swaps with index 1 and Position becomes 1.
        /// </summary>
        public void ShiftUpElement()
        {
            if (this.Position > 0 && BackgroundLayerDefinitionManager.Elements().Count > 1)
            {
                IList elements = BackgroundLayerDefinitionManager.Elements();
                IBackgroundLayerDefinitionData element = (IBackgroundLayerDefinitionData)elements[this.Position];
                elements.RemoveAt(this.Position);
                elements.Insert(this.Position - 1, element);
                this.Position = this.Position - 1;
            }
        }

        public void ShiftDownElement()
        {
            // The element must not be last and Position must be non-negative; with 4 elements,
            // Position 3 stays unchanged.
            if (this.Position < BackgroundLayerDefinitionManager.Elements().Count - 1 &&
                BackgroundLayerDefinitionManager.Elements().Count > 1 &&
                this.Position >= 0)
            {
                IList elements = BackgroundLayerDefinitionManager.Elements();
                IBackgroundLayerDefinitionData element = (IBackgroundLayerDefinitionData)elements[this.Position];
                elements.RemoveAt(this.Position);
                elements.Insert(this.Position + 1, element);
                this.Position = this.Position + 1;
            }
        }

        public void Delete(int position)
        {
            BackgroundLayerDefinitionManager.Delete(position);
            // When the last element is deleted, Count equals the old index and Position moves back
            // by one; for example, deleting index 3 of 4 leaves Count 3 and moves Position to 2.
            // When only one element is deleted, Position becomes -1.
            if (BackgroundLayerDefinitionManager.Count == position)
                this.Position = this.Position - 1;
        }

        public void NotifyResetItemsChanged()
        {
            // A Reset change with an empty list tells bound views to reload all items rather than
            // apply individual changes.
            this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.Reset, new ArrayList()));
        }

        #region properties
        public BackgroundLayerDefinitionManager BackgroundLayerDefinitionManager
        {
            get
            {
                // The cast throws if the element manager passed to the constructor is not a
                // BackgroundLayerDefinitionManager.
                return ((BackgroundLayerDefinitionManager)base.ElementManager);
            }
        }

        public IBackgroundLayerDefinitionData CurrentElement
        {
            get
            {
                // With an empty list, or Position at -1, what ElementAt returns is decided by the
                // base class.
                return ((IBackgroundLayerDefinitionData)(base.ElementAt(this.Position)));
            }
        }
        #endregion


        #region Protected methods

        protected override object[] NewElementArguments()
        {
            return arguments;
        }

        protected override object AddNewElement(object[] aarrayArgs)
        {
            return base.AddNewElement(aarrayArgs);

        }

        protected override void InitializeFieldDefinitions()
        {
            // The list is cleared first so that a repeated call does not add duplicate columns;
            // subclasses call this and then append their own fields, so these base fields always
            // come first.
            FieldDefinitions.Clear();

            Hashtable hashtable = base.SupportedAttributeMap();
            IField field;

            //// filelabel
            field = (IField)(hashtable.HashGet("IBackgroundLayerDefinitionData.Label"));
            FieldDefinition fdLabel =
                FieldDefinition.NewFieldDefinition(this, field);
            // Label and filename are shown read-only; they can be seen but not edited in the grid.
            fdLabel.ReadOnly = true;
            this.FieldDefinitions.Add(fdLabel);

            //NotesFieldDefinition
            field = (IField)(hashtable.HashGet("Notes"));
            FieldDefinition fdNotes =
                FieldDefinition.NewFieldDefinition(this, field);
            // The Notes field gets an extra command that opens the notes dialog through EditNotes.
            fdNotes.ExtraEditCommands.Add(new CommandItem("Notes",
                                                          new SimpleCommand(EditNotes)));
            this.FieldDefinitions.Add(fdNotes);

            // filename
            field = (IField)(hashtable.HashGet("IBackgroundLayerDefinitionData.Filename"));
            FieldDefinition fd =
                FieldDefinition.NewFieldDefinition(this, field);
            fd.ReadOnly = true;
            this.FieldDefinitions.Add(fd);

            // Show/Hide            
            field = (IField)(hashtable.HashGet("IBackgroundLayerDefinitionData.IsVisible"));
            fd = FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fd);

            // Length unit
            field = (IField)(hashtable.HashGet("IBackgroundLayerDefinitionData.LengthUnit"));

            // Length unit is a choice list of length-dimension units rather than a free-form
            // field.
            IChoiceFieldDefinition labelDefinition = ChoiceFieldDefinitionFactory.New(field.Name, this, (IAttributeDefinition)field, Dimension.Length);
            this.FieldDefinitions.Add(labelDefinition);

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.Transparency");
            fd = FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fd);      

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.DefaultColor");
            fd = FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fd);                        

        }

        private IList AvailableColors(IFieldDefinition fd, int id)
        {
            return Dimension.Length.AvailableUnitsSorted;
        }

        #endregion

        #region Private methods

        private void EditNotes()
        {
            NotesFieldEditorFormModel editorModel = new NotesFieldEditorFormModel( m_applicationModel, this);
            NotesFieldEditorForm form = new NotesFieldEditorForm(editorModel);
            FormLibrary.ShowDialog(form, this.ApplicationModel.UserInterface.OwnerWindow, true);

        }
        #endregion
    }
    #endregion

    #region BackgroundLayerInputDXFEditorModel
    public class BackgroundLayerInputDXFEditorModel : BackgroundLayerDefinitionEditorModelBase
    {
        #region Constructors

        public BackgroundLayerInputDXFEditorModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm,
            NumericFormatter backgroundLayerUnit, IApplicationModel applicationModel)
            : base(astringName, amanager, anpm, backgroundLayerUnit, applicationModel)
        { }

        #endregion

        #region Protected methods

        /// <summary>
        /// Shows the base fields plus symbol size and a symbol picker limited to the symbols that
        /// GetSymbolsList allows.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();

            Hashtable hashtable = base.SupportedAttributeMap();
            IField field;

            // Symbol Size            
            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.SymbolSize");
            FieldDefinition fdSymbolSize =
                FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fdSymbolSize);

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.Symbol");
            ChoiceFieldDefinition symbolDef = new ChoiceFieldDefinition(this, field, field.Name);
            // DoMapping is turned off and an explicit mapping is supplied: the grid shows the
            // translated name (Key) and stores the DrawingSymbol value (Value).
            symbolDef.DoMapping = false;
            symbolDef.ChoiceMapping = GetSymbolsMapping();
            symbolDef.Choices = GetSymbolsList();
            symbolDef.ChoiceDisplayMember = "Key";
            symbolDef.ChoiceValueMember = "Value";
            // PickOnly restricts input to the listed symbols, so typed text cannot be stored.
            symbolDef.PickOnly = true;
            this.FieldDefinitions.Add(symbolDef);

        }

        private ChoiceMapping GetSymbolsMapping()
        {
            IList symbols = GetSymbolsList();
            object[] values = new object[symbols.Count];
            object[] keys = new object[symbols.Count];
            int i = 0;
            foreach (Pair p in symbols)
            {
                keys[i] = p.Key;
                // keys and values share the same index, so the display name and the symbol stay
                // paired.
                values[i] = (DrawingSymbol)p.Value;
                i++;
            }

            return new Syrofen.Framework.Support.ChoiceMapping(values, keys);
        }

        private IList GetSymbolsList()
        {
            IList symbols = new ArrayList(20);
            // GetNames and GetValues return entries in the same order, so names[i] belongs to
            // vals[i]. The int[] cast requires DrawingSymbol to have an int underlying type.
            string[] names = System.Enum.GetNames(typeof(DrawingSymbol));
            int[] vals = (int[])System.Enum.GetValues(typeof(DrawingSymbol));

            for (int i = 0; i < vals.Length; i++)
            {
                // Symbols listed here are left out of the picker; every enum value not listed
                // here, including ones added later, is offered.
                switch ((DrawingSymbol)vals[i])
                {
                    case DrawingSymbol.NoSymbol:
                    case DrawingSymbol.Pie:
                    case DrawingSymbol.HalfBox:
                    case DrawingSymbol.Square:
                    case DrawingSymbol.VArrow:
                    case DrawingSymbol.ConeUp:
                    case DrawingSymbol.ConeDown:
                    case DrawingSymbol.StarFour:
                    case DrawingSymbol.StarFive:
                    case DrawingSymbol.StarSix:
                    case DrawingSymbol.StarSixDotted:
                    case DrawingSymbol.SeaPhone:
                    case DrawingSymbol.BoatMotor:
                    case DrawingSymbol.BoltBlue:
                    case DrawingSymbol.SyringeX:
                    case DrawingSymbol.Syringe:
                    case DrawingSymbol.MenPeople:
                    case DrawingSymbol.DoctorDrF:
                    case DrawingSymbol.Rx1Red:
                    case DrawingSymbol.FemaleVenus:
                    case DrawingSymbol.Gym:
                    case DrawingSymbol.RestRoom:
                    case DrawingSymbol.Waiter:
                    case DrawingSymbol.GlassBar:
                    case DrawingSymbol.Cross:
                    case DrawingSymbol.Rx1:
                    case DrawingSymbol.Rx2:
                    case DrawingSymbol.Rx3:
                    case DrawingSymbol.Twelve:
                    case DrawingSymbol.Thirteen:
                    case DrawingSymbol.Fourteen:
                    case DrawingSymbol.Fifteen:
                    case DrawingSymbol.Sixteen:
                    case DrawingSymbol.Seventeen:
                    case DrawingSymbol.Eighteen:
                    case DrawingSymbol.Eighteen2:
                    case DrawingSymbol.EighteenX:
                    case DrawingSymbol.Pound:
                    case DrawingSymbol.GV:
                    case DrawingSymbol.PublicBathGV:
                    case DrawingSymbol.MaleBlue:
                    case DrawingSymbol.SmileMarker:
                    case DrawingSymbol.ManWoman:
                        break;
                    default:
                        // The enum name is used as the TextManager key to get the displayed label.
                        symbols.Add(new Pair(TextManager.Current[names[i]], (DrawingSymbol)vals[i]));
                        break;
                }
            }

            return symbols;
        }
        #endregion
    }
    #endregion

    #region BackgroundLayerInputShpEditorModel

    /// <summary>
    /// Polygon shapefile layers add line width and fill to the base fields.
    /// </summary>
    public class BackGroundLayerInputShpPolygonEditorModel : BackgroundLayerDefinitionEditorModelBase
    {
        #region Constructors

        public BackGroundLayerInputShpPolygonEditorModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm,
            NumericFormatter backgroundLayerUnit, IApplicationModel applicationModel)
            : base(astringName, amanager, anpm, backgroundLayerUnit, applicationModel)
        { }

        #endregion

        #region Protected methods

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            Hashtable hashtable = base.SupportedAttributeMap();
            IField field;

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.LineWidth");
            FieldDefinition fdLineWidth =
                FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fdLineWidth);

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.FillFigure");
            FieldDefinition fd =
                FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fd);
        }

        #endregion
    }
    #endregion

    #region ShpLine
    /// <summary>
    /// Line shapefile layers add only line width to the base fields.
    /// </summary>
    public class BackGroundLayerInputShpLineEditorModel : BackgroundLayerDefinitionEditorModelBase
    {
        #region Constructors

        public BackGroundLayerInputShpLineEditorModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm,
            NumericFormatter backgroundLayerUnit, IApplicationModel applicationModel)
            : base(astringName, amanager, anpm, backgroundLayerUnit, applicationModel)
        { }

        #endregion

        #region Protected methods

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            Hashtable hashtable = base.SupportedAttributeMap();
            IField field;

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.LineWidth");
            FieldDefinition fdLineWidth =
                FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fdLineWidth);
        }


        #endregion
    }
    #endregion

    #region ShpPoint

    /// <summary>
    /// Point shapefile layers add symbol size and a symbol choice built from AvailableSymbols.
    /// </summary>
    public class BackGroundLayerInputShpPointEditorModel : BackgroundLayerDefinitionEditorModelBase
    {
        #region Constructors

        public BackGroundLayerInputShpPointEditorModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm,
            NumericFormatter backgroundLayerUnit, IApplicationModel applicationModel)
            : base(astringName, amanager, anpm, backgroundLayerUnit, applicationModel)
        { }

        #endregion

        #region Protected methods

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            Hashtable hashtable = base.SupportedAttributeMap();
            IField field;

            // Symbol Size            
            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.SymbolSize");
            FieldDefinition fdSymbolSize =
                FieldDefinition.NewFieldDefinition(this, field);
            this.FieldDefinitions.Add(fdSymbolSize);

            field = (IField)hashtable.HashGet("IBackgroundLayerDefinitionData.Symbol");
            ChoiceFieldDefinition symbolDef = (ChoiceFieldDefinition)ChoiceFieldDefinitionFactory.New(field.Name, this, field, AvailableSymbols, true);
            symbolDef.ChoiceDisplayMember = "Key";
            symbolDef.ChoiceValueMember = "Value";
            this.FieldDefinitions.Add(symbolDef);
        }

        private IList AvailableSymbols(IFieldDefinition fd, int position)
        {
            // This exclusion list must be kept in step with the switch in the DXF model's
            // GetSymbolsList so that both pickers offer the same symbols.
            ArrayList symbolNames = new ArrayList(System.Enum.GetNames(typeof(DrawingSymbol)));
            symbolNames.Remove(DrawingSymbol.NoSymbol.ToString());
            symbolNames.Remove(DrawingSymbol.Pie.ToString());
            symbolNames.Remove(DrawingSymbol.HalfBox.ToString());
            symbolNames.Remove(DrawingSymbol.StarSix.ToString());
            symbolNames.Remove(DrawingSymbol.Square.ToString());
            symbolNames.Remove(DrawingSymbol.VArrow.ToString());
            symbolNames.Remove(DrawingSymbol.ConeUp.ToString());
            symbolNames.Remove(DrawingSymbol.ConeDown.ToString());
            symbolNames.Remove(DrawingSymbol.StarFour.ToString());
            symbolNames.Remove(DrawingSymbol.StarFive.ToString());
            symbolNames.Remove(DrawingSymbol.StarSixDotted.ToString());
            symbolNames.Remove(DrawingSymbol.SeaPhone.ToString());
            symbolNames.Remove(DrawingSymbol.BoatMotor.ToString());

            symbolNames.Remove(DrawingSymbol.BoltBlue.ToString());
            symbolNames.Remove(DrawingSymbol.SyringeX.ToString());
            symbolNames.Remove(DrawingSymbol.Syringe.ToString());
            symbolNames.Remove(DrawingSymbol.MenPeople.ToString());
            symbolNames.Remove(DrawingSymbol.DoctorDrF.ToString());

            symbolNames.Remove(DrawingSymbol.Rx1.ToString());
            symbolNames.Remove(DrawingSymbol.Rx2.ToString());
            symbolNames.Remove(DrawingSymbol.Rx3.ToString());
            symbolNames.Remove(DrawingSymbol.Rx1Red.ToString());
            symbolNames.Remove(DrawingSymbol.FemaleVenus.ToString());

            symbolNames.Remove(DrawingSymbol.GlassBar.ToString());
            symbolNames.Remove(DrawingSymbol.Cross.ToString());
            symbolNames.Remove(DrawingSymbol.Gym.ToString());
            symbolNames.Remove(DrawingSymbol.RestRoom.ToString());
            symbolNames.Remove(DrawingSymbol.Waiter.ToString());

            symbolNames.Remove(DrawingSymbol.Twelve.ToString());
            symbolNames.Remove(DrawingSymbol.Thirteen.ToString());
            symbolNames.Remove(DrawingSymbol.Fourteen.ToString());
            symbolNames.Remove(DrawingSymbol.Fifteen.ToString());
            symbolNames.Remove(DrawingSymbol.Sixteen.ToString());
            symbolNames.Remove(DrawingSymbol.Seventeen.ToString());
            symbolNames.Remove(DrawingSymbol.Eighteen.ToString());
            symbolNames.Remove(DrawingSymbol.Eighteen2.ToString());
            symbolNames.Remove(DrawingSymbol.EighteenX.ToString());
            symbolNames.Remove(DrawingSymbol.Pound.ToString());

            symbolNames.Remove(DrawingSymbol.GV.ToString());
            symbolNames.Remove(DrawingSymbol.PublicBathGV.ToString());

            symbolNames.Remove(DrawingSymbol.MaleBlue.ToString());
            symbolNames.Remove(DrawingSymbol.ManWoman.ToString());


            symbolNames.Remove(DrawingSymbol.SmileMarker.ToString());

            ArrayList symbols = new ArrayList(symbolNames.Count);
            for (int i = 0; i < symbolNames.Count; i++)
                symbols.Add(new DictionaryEntryEx(TextManager.Current[(string)symbolNames[i]], System.Enum.Parse(typeof(DrawingSymbol), (string)symbolNames[i]), DictionaryEntryExStringType.HasBeenTranslated));
            return symbols;
        }

        #endregion
    }
    #endregion
}
