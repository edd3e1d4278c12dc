/*
 * Builds the editable field list for a pair of axis option objects and reports edits through an
 * event. The constructor hands the horizontal options to the base as its element, keeps the
 * vertical options in a field, and then calls InitializeFieldDefinitions. That method binds
 * sixteen fields, eight per axis, to named properties of the two objects. The two direction fields
 * draw their entries from the list builders, and each axis's minimum and maximum fields become
 * read-only through delegates that read that axis's AutomaticScaling. Each value set passes
 * through HandleValueSet, which raises DirtyChanged after the base handling.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{
	/// <summary>
	/// Provides access to axis options data.
	/// </summary>
	public class AxisOptionsEditorModel : SingleElementEditorModelBase
	{
        #region Fields

        /// <summary>
        /// Holds the vertical axis object. The horizontal one is not stored here; it is reached
        /// through the base's Element, so the two axes reach this class by different routes.
        /// </summary>
        private IAxisOptions m_verticalAxisOptions;

        #endregion Fields

	    #region Constructors (1) 

        /// <summary>
        /// The base receives the horizontal options as its single element. The vertical options
        /// must be assigned before InitializeFieldDefinitions runs, because that method returns at
        /// once while they are null.
        /// </summary>
        public AxisOptionsEditorModel( NumericPresentationManager anpm, 
                                       IAxisOptions horizontalAxisOptions, IAxisOptions verticalAxisOptions ) 
            : base( "AxisOptionsEditorModel", anpm, horizontalAxisOptions )
        {
            m_verticalAxisOptions = verticalAxisOptions;

            // Runs after the vertical options are set. If the base constructor also invokes this
            // override, that earlier call finds the vertical field still null and adds nothing.
            InitializeFieldDefinitions();
        }

	    #endregion Constructors 

        #region Operations (2) 

        /// <summary>
        /// Adds the fields in a fixed order, horizontal axis first. Each field is a detached
        /// attribute definition (name, value type, lowercased formatter name, unit, no-choice
        /// validator, label name, default value) wrapped in an ObjectAttributeModel that binds it
        /// to a property name on one options object.
        /// </summary>
        protected override void InitializeFieldDefinitions()
		{
            // A null vertical object means nothing at all is defined, not even the horizontal
            // fields, so the editor is left with an empty field list.
            if ( VerticalAxisOptions == null )
            {
                return;
            }

            // Scratch variables reused by every block; each block overwrites both of them before
            // it adds its field.
            IAttributeDefinition attX = null;
			IField attM = null;

            //
            //  Horizontal Axis
            //

			attX = new DisconnectedAttributeDefinition( "Horiz_MetricScale", typeof(double), 
                                                        StandardNumericFormatters.Scale.ToString().ToLowerInvariant(), Unit.Meters, 
                                                        ChoiceValidaterFactory.Current.None(), "ScaleLabelMetric", string.Empty, string.Empty, 
                                                        default(double) );
			// Binds the definition by name to the MetricScale property of the horizontal options
			// object.
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "MetricScale");

			// The new definition is read back as the last list item, which relies on Add appending
			// at the end. The cast throws if NewFieldDefinition returned something that is not a
			// BindingFieldDefinitionBase. Only the scale fields turn off the label terminator.
			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((BindingFieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).IncludeFormLabelTerminator =false;

			// The US scale uses Unit.Feet and the metric scale uses Unit.Meters; both share the
			// scale formatter.
			attX = new DisconnectedAttributeDefinition( "Horiz_USScale", typeof(double), 
                                                        StandardNumericFormatters.Scale.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "ScaleLabelUS", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel( attX, HorizontalAxisOptions, "USScale" );

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((BindingFieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).IncludeFormLabelTerminator =false;

			attX = new DisconnectedAttributeDefinition( "Horiz_DirectionType", typeof(int), 
                                                        string.Empty, Unit.None, 
                                                        ChoiceValidaterFactory.Current.None(), "Horiz_DirectionTypeLabel", string.Empty, string.Empty, 
                                                        default(int) );
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "DirectionType");

			// This field is a ChoiceFieldDefinition rather than a NewFieldDefinition result. Each
			// entry's Key is displayed and its Value is written to DirectionType. PickOnly is set,
			// and the entries come from GetHorizontalAxisDirectionType.
			this.FieldDefinitions.Add( new ChoiceFieldDefinition( this, attM, attM.Name ) );
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember  = "Value";
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate (GetHorizontalAxisDirectionType);

			// Automatic scaling defaults to true instead of the type default. This flag drives the
			// read-only state of the Minimum and Maximum fields below.
			attX = new DisconnectedAttributeDefinition( "Horiz_AutomaticScaling", typeof(bool), 
                                                        string.Empty, Unit.None, 
                                                        ChoiceValidaterFactory.Current.None(), "AutomaticScalingLabel", string.Empty, string.Empty, 
                                                        true );
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "AutomaticScaling");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );

			// The horizontal limits and increments use the station formatter, whereas the vertical
			// ones further down use the elevation formatter.
			attX = new DisconnectedAttributeDefinition( "Horiz_Minimum", typeof(double), 
                                                        StandardNumericFormatters.StationFormatter.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "MinimumScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "Minimum");

			// The delegate reads AutomaticScaling each time it is called instead of capturing the
			// value now, so the lock on the minimum follows later changes to the flag.
			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleHorizScaleReadOnly;

			attX = new DisconnectedAttributeDefinition( "Horiz_Maximum", typeof(double), 
                                                        StandardNumericFormatters.StationFormatter.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "MaximumScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "Maximum");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleHorizScaleReadOnly;

			// The increment fields get no read-only delegate, so they stay editable even while
			// automatic scaling is on.
			attX = new DisconnectedAttributeDefinition( "Horiz_MetricIncrement", typeof(double), 
                                                        StandardNumericFormatters.StationFormatter.ToString().ToLowerInvariant(), Unit.Meters, 
                                                        ChoiceValidaterFactory.Current.None(), "IncrementScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "MetricIncrement");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );

			attX = new DisconnectedAttributeDefinition( "Horiz_USIncrement", typeof(double), 
                                                        StandardNumericFormatters.StationFormatter.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "IncrementScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, HorizontalAxisOptions, "USIncrement");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );


            //
            //  Vertical Axis
            //

			attX = new DisconnectedAttributeDefinition( "Vert_MetricScale", typeof(double), 
                                                        StandardNumericFormatters.Scale.ToString().ToLowerInvariant(), Unit.Meters, 
                                                        ChoiceValidaterFactory.Current.None(), "ScaleLabelMetric", string.Empty, string.Empty, 
                                                        default(double) );
			// The vertical block mirrors the horizontal one field for field, using Vert_ names and
			// binding to VerticalAxisOptions.
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "MetricScale");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((BindingFieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).IncludeFormLabelTerminator = false;

			attX = new DisconnectedAttributeDefinition( "Vert_USScale", typeof(double), 
                                                        StandardNumericFormatters.Scale.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "ScaleLabelUS", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "USScale");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((BindingFieldDefinitionBase)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).IncludeFormLabelTerminator =false;

			attX = new DisconnectedAttributeDefinition( "Vert_DirectionType", typeof(int), 
                                                        string.Empty, Unit.None, 
                                                        ChoiceValidaterFactory.Current.None(), "Vert_DirectionTypeLabel", string.Empty, string.Empty, 
                                                        default(int) );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "DirectionType");

			// The vertical direction field takes its entries from GetVerticalLabelAlignment, so
			// its stored DirectionType can be 0, 1 or 2, where the horizontal one can only be 0 or
			// 1.
			this.FieldDefinitions.Add( new ChoiceFieldDefinition( this, attM, attM.Name ) );
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoiceValueMember  = "Value";
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate (GetVerticalLabelAlignment);

			attX = new DisconnectedAttributeDefinition( "Vert_AutomaticScaling", typeof(bool), 
                                                        string.Empty, Unit.None, 
                                                        ChoiceValidaterFactory.Current.None(), "AutomaticScalingLabel", string.Empty, string.Empty, 
                                                        true );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "AutomaticScaling");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );

			// The vertical limits use the elevation formatter, still with Unit.Feet.
			attX = new DisconnectedAttributeDefinition( "Vert_Minimum", typeof(double), 
                                                        StandardNumericFormatters.Elevation.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "MinimumScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "Minimum");

			// HandleVertScaleReadOnly reads the vertical object's own AutomaticScaling, so this
			// lock does not depend on the horizontal flag.
			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleVertScaleReadOnly;

			attX = new DisconnectedAttributeDefinition( "Vert_Maximum", typeof(double), 
                                                        StandardNumericFormatters.Elevation.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "MaximumScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "Maximum");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
			((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnlyDelegate = HandleVertScaleReadOnly;

			attX = new DisconnectedAttributeDefinition( "Vert_MetricIncrement", typeof(double), 
                                                        StandardNumericFormatters.Elevation.ToString().ToLowerInvariant(), Unit.Meters, 
                                                        ChoiceValidaterFactory.Current.None(), "IncrementScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "MetricIncrement");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );

			attX = new DisconnectedAttributeDefinition( "Vert_USIncrement", typeof(double), 
                                                        StandardNumericFormatters.Elevation.ToString().ToLowerInvariant(), Unit.Feet, 
                                                        ChoiceValidaterFactory.Current.None(), "IncrementScaleLabel", string.Empty, string.Empty, 
                                                        default(double) );
			attM = new ObjectAttributeModel(attX, VerticalAxisOptions, "USIncrement");

			this.FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, attM, attM.Name ) );
		}
        

        /// <summary>
        /// Builds a fresh two-entry list on every call, whatever field or id is passed. Each entry
        /// pairs text from TextManager, shown as the key, with an int value: the
        /// HorizDirection_LeftToRight entry maps to 0 and HorizDirection_RightToLeft maps to 1.
        /// </summary>
        private IList GetHorizontalAxisDirectionType( IFieldDefinition fd, int id )
        {
            IList choices = new ArrayList();
            choices.Add( new DictionaryEntryEx( TextManager.Current[ "HorizDirection_LeftToRight" ], 0, DictionaryEntryExStringType.Key ) );
            choices.Add( new DictionaryEntryEx( TextManager.Current[ "HorizDirection_RightToLeft" ], 1, DictionaryEntryExStringType.Key ) );
            return choices;
        }
        /// <summary>
        /// Follows the same pattern with three entries: VerticalLabeling_Right maps to 0,
        /// VerticalLabeling_Left to 1 and VerticalLabeling_Both to 2. The order of the Add calls
        /// sets the order in which the entries are listed.
        /// </summary>
        private IList GetVerticalLabelAlignment( IFieldDefinition fd, int id )
        {
            IList choices = new ArrayList();
            choices.Add( new DictionaryEntryEx( TextManager.Current[ "VerticalLabeling_Right" ], 0, DictionaryEntryExStringType.Key ) );
            choices.Add( new DictionaryEntryEx( TextManager.Current[ "VerticalLabeling_Left" ], 1, DictionaryEntryExStringType.Key ) );
            choices.Add( new DictionaryEntryEx( TextManager.Current[ "VerticalLabeling_Both" ], 2, DictionaryEntryExStringType.Key ) );
            return choices;
        }


        #endregion Operations 

        #region Delegates and Events (1) 

        // Events (1) 

        /// <summary>
        /// Occurs when the dirty flag changes.
        /// </summary>
        public event EventHandler DirtyChanged;

        #endregion Delegates and Events 
		#region Members from SingleElementEditorModelBase (1) 

        /// <summary>
        /// Reports no element property names to the base; every field here is built explicitly in
        /// InitializeFieldDefinitions.
        /// </summary>
        protected override string[] ElementProperties
        {
            get
            {
                return new string[ 0 ];
            }
        }

        #endregion Members from SingleElementEditorModelBase 
        #region Members from Properties (2) 

        /// <summary>
        /// Returns true, meaning read-only, while the horizontal axis scales automatically. The
        /// field and id arguments are not consulted.
        /// </summary>
        private bool HandleHorizScaleReadOnly( IFieldDefinition fd, int id )
        {
            return HorizontalAxisOptions.AutomaticScaling;
        }

        /// <summary>
        /// Reads VerticalAxisOptions, which is never null when fields exist, because
        /// InitializeFieldDefinitions returns before adding any fields if it is.
        /// </summary>
        private bool HandleVertScaleReadOnly( IFieldDefinition fd, int id )
        {
            return VerticalAxisOptions.AutomaticScaling;
        }

        #endregion Members from Properties 

        #region Members from Properties (2) 

        /// <summary>
        /// Casts the base element back to IAxisOptions. The cast throws if the element has any
        /// other type; an element passed through this constructor is already an IAxisOptions.
        /// </summary>
        private IAxisOptions HorizontalAxisOptions
        {
            get
            {
                return (IAxisOptions)Element;
            }
        }

        private IAxisOptions VerticalAxisOptions
        {
            get
            {
                return m_verticalAxisOptions;
            }
        }

        #endregion Members from Properties 

        #region Members from Editing (2) 

        /// <summary>
        /// Lets the base process the value first, then raises DirtyChanged with empty arguments on
        /// every value set. The null check covers the case where there are no subscribers.
        /// </summary>
        protected override void HandleValueSet( FieldDefinitionBase afielddefinitionbase )
        {
            base.HandleValueSet( afielddefinitionbase );

            if ( DirtyChanged != null )
            {
                DirtyChanged( this, EventArgs.Empty );
            }
        }

        #endregion Members from Editing 
	}
}
