/*
 * Edits the drawing options list, with the element at `Position` 0 selected when the model is
 * built. It publishes seven properties as field definitions. "Scaled" is a pick-only choice
 * between two localized labels that map to true and false, and "Scale" and "ScaleSI" become
 * read-only while that choice shows the schematic label. Each edit becomes an undoable modify
 * action that carries the application event channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Options.Adapting
{
   public class DrawingOptionsEditorModel : DisconnectedObjectEditorModelBase
   {
      private ApplicationEventChannel m_ApplicationEventChannel;

      public DrawingOptionsEditorModel( string astringName, IObjectListManager amanager, NumericPresentationManager anpm, ApplicationEventChannel achannel )
         :
         base( astringName, amanager, anpm )
      {
         // Starts on the first element of the manager's list. The `DrawingOptions` getter returns
         // null only when `Position` is `NO_POSITION`.
         Position = 0;
         m_ApplicationEventChannel = achannel;
      }

      protected override string[] ElementProperties
      {
         // These names must be keys of `SupportedAttributeMap`, because
         // `InitializeFieldDefinitions` looks up each one by name and casts the result to
         // `IField`.
         get { return new string[] { "Scaled", "Scale", 
                                     "ScaleSI", "SymbolSizeMultiplier",
                                     "TextHeightMultiplier", 
                                     "AlignTextWithPipes",
                                     "ApplyColorCodingToText"}; }
      }

      protected override void InitializeFieldDefinitions()
      {
         IField lifield;
         System.Collections.IDictionary lidmap = SupportedAttributeMap();

         lifield = ( IField )lidmap["Scaled"];
         // The casts below assume that `NewFieldDefinition` returns a `ChoiceFieldDefinition` for
         // "Scaled". Any other type raises `InvalidCastException`.
         FieldDefinition lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         ( ( ChoiceFieldDefinition )lifd ).ChoiceMappingDelegate = GenerateChoiceMapping;
         ( ( ChoiceFieldDefinition )lifd ).PickOnly = true;
         FieldDefinitions.Add( lifd );

         lifield = ( IField )lidmap["Scale"];
         lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         // `Scale` and `ScaleSI` share this delegate, so both lock and unlock together as the
         // drawing mode changes.
         lifd.ReadOnlyDelegate = HandleScaleReadOnly;
         FieldDefinitions.Add( lifd );

         lifield = ( IField )lidmap["ScaleSI"];
         lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         lifd.ReadOnlyDelegate = HandleScaleReadOnly;
         FieldDefinitions.Add( lifd );

         lifield = ( IField )lidmap["SymbolSizeMultiplier"];
         lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         FieldDefinitions.Add( lifd );

         lifield = ( IField )lidmap["TextHeightMultiplier"];
         lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         FieldDefinitions.Add( lifd );

         lifield = ( IField )lidmap["AlignTextWithPipes"];
         lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         FieldDefinitions.Add( lifd );

         lifield = ( IField )lidmap["ApplyColorCodingToText"];
         lifd = FieldDefinition.NewFieldDefinition( this, lifield );
         FieldDefinitions.Add( lifd );
      }

      private ChoiceMapping GenerateChoiceMapping( IFieldDefinition aifd, int aintIdOrPosition )
      {
         // The two arrays pair by index: the "DrawingMode_Scaled" label maps to true and the
         // "DrawingMode_Schematic" label maps to false.
         return ( new ChoiceMapping( new object[]{ TextManager.Current["DrawingMode_Scaled"],
                                                         TextManager.Current["DrawingMode_Schematic"] },
                                     new object[]{ true,
                                                         false } ) );
      }

      protected override UndoableDisconnectedElementModifyAction NewModifyAction( PropertyMap apmAfter )
      {
         // `BeforePropertyMap` is the before-edit state and `apmAfter` the new one. Both apply to
         // the element at the current `Position`.
         return new UndoableGlobalUserOptionsModifyAction( ElementAt( Position ), BeforePropertyMap, apmAfter, m_ApplicationEventChannel );
      }

      private DrawingOptions DrawingOptions
      {
         get { return Position == ElementEditorModelBase.NO_POSITION ? null : ( DrawingOptions )ElementAt( Position ); }
      }

      /// <summary>
      /// Reads the displayed label of "Scaled", not its boolean. It returns true, meaning
      /// read-only, when that label equals the localized schematic text. `Value` must be a non-null
      /// string, or the cast or `CompareTo` throws.
      /// </summary>
      private bool HandleScaleReadOnly( IFieldDefinition fd, int id )
      {
         IBindingFieldDefinition lifd = BindingFieldDefinitionNamed( "Scaled" );
         string drawMode = TextManager.Current["DrawingMode_Schematic"];
         string fieldValue = ( string )lifd.Value;

         return (fieldValue.CompareTo( drawMode ) == 0);
      }
   }
}
