using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Framework.Support {
   /// <summary>
   /// ChoiceMapping provides a means of mapping internal values (model) to display values (view)
   /// via Associations, where a displayMember maps to a valueMember. If no ModelChoices are supplied
   /// it is assumed that the display values map directly.
   /// </summary>
   public class ChoiceMapping {
      #region Fields (2) 

      private object[] m_rgoModel;
      private object[] m_rgoView;

      #endregion Fields 

      #region Constructors (2) 

      /// <summary>
      /// Constructor accepting an argoView array of user displayable objects, that if ModelChoices runs into
      /// null, user-entered value gets returned.
      /// </summary>
      /// <param name="argoView"> argoView array of user displayable objects.</param>
      /// <param name="argoModel"> Used for late-bound cast conversion to use binary fieldtypes for storage and display.</param>
      public ChoiceMapping( object[] argoView, object[] argoModel ) {
         m_rgoView = argoView; m_rgoModel = argoModel;
      }

      /// <summary>
      /// Assumes the display and the value are identical, that value maps to the model.
      /// </summary>
      /// <param name="argo"> argo array of user displayable objects.</param>
      public ChoiceMapping( object[] argo )
         : this( argo, null ) {
      }

      #endregion Constructors 

      #region Properties (5) 

      /// <summary>
      /// Associations gets an IList of object arrays, [DisplayMemberName][ValueMemberName], for use in
      /// binding to ties and combo boxes DisplayMemberName and ValueMemberName.
      /// </summary>
      public IList Associations {
         // A new list is built on every read, so callers get fresh Association objects each time.
         get {
            ArrayList oAssociation = new ArrayList();
            for( int i = 0; i < m_rgoView.Length; i++ ) {
               oAssociation.Add( new ChoiceMapping.Association( m_rgoView[i], IsIdentity() ? m_rgoView[i] : m_rgoModel[i] ) );
            }

            return oAssociation;
         }
      }

      /// <summary>
      /// Length returns length of ViewChoices.
      /// </summary>
      public int Length {
         get { return ViewChoices.Length; }
      }

      /// <summary>
      /// ModelChoices gets the model's object array mapping. If no ModelChoices are defined viewchoices is returned.
      /// </summary>
      public object[] ModelChoices {
         // When the mapping is an identity, model and view share the same array.
         get { return IsIdentity() ? ViewChoices : m_rgoModel; }
      }

      public static ChoiceMapping Empty {
         get {
            return new ChoiceMapping(new object []{});
         }
      }

      /// <summary>
      /// ViewChoices gets ViewChoices.
      /// </summary>
      public object[] ViewChoices {
         get { return m_rgoView; }
      }

      #endregion Properties 

      #region Methods (9) 

      // Public Methods (8) 

      /// <summary>
      /// AssociationFromModel returns a ChoiceMapping.Association from a given model object, useful for binding to
      /// listboxids where we want to maintain the model entity.
      /// </summary>
      /// <param name="aobject"> The model object to lookup.</param>
      /// <returns> Returns the association that maps the model object to the display member.</returns>
      public ChoiceMapping.Association AssociationFromModel( object aobject ) {
         // Matches on value, not display text, and returns the first match or null.
         foreach( ChoiceMapping.Association oAssociation in this.Associations ) {
            if( oAssociation.ValueMember.Equals( aobject ) ) {
               return oAssociation;               
            }
         }
         return null;
      }

      /// <summary>
      /// Equals is an implementation of the Equals members functional equivalency.
      /// </summary>
      /// <param name="aobject"> Object to check for equivalency.</param>
      /// <returns>Whether this object and aobject are equivalent.</returns>
      public override bool Equals( object aobject ) {
         // Two mappings are equal only when their model and view arrays hold equal elements in the
         // same order.
         if( null == aobject || GetType() != aobject.GetType() ) { return false; }  

         ChoiceMapping oChoiceMapping = (ChoiceMapping)aobject;

         // These trace lines run on every comparison, whatever the outcome.
         TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "Equals", "" + ModelChoices.Length + " != " + oChoiceMapping.ModelChoices.Length );
         TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "Equals", "" + ViewChoices.Length + " != " + oChoiceMapping.ViewChoices.Length );

         if( ModelChoices.Length != oChoiceMapping.ModelChoices.Length ) { return false; }
         if( ViewChoices.Length != oChoiceMapping.ViewChoices.Length ) { return false; }

         for( int i = 0; i < ModelChoices.Length; i++ ) {
            if( ! ModelChoices.GetValue( i ).Equals( oChoiceMapping.ModelChoices.GetValue( i ) ) ) {
               return false;
            }
         }

         for( int i = 0; i < ViewChoices.Length; i++ ) {
            if( !ViewChoices.GetValue( i ).Equals( oChoiceMapping.ViewChoices.GetValue( i ) ) ) {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Combines the element hashes of ModelChoices and ViewChoices, consistent with Equals, to provide an id for a mapping.
      /// </summary>
      /// <returns>Returns the hash.</returns>
      public override int GetHashCode() {
         int iHash = 17;
         foreach( object o in ModelChoices ) { iHash = iHash * 31 + ( o == null ? 0 : o.GetHashCode() ); }
         foreach( object o in ViewChoices ) { iHash = iHash * 31 + ( o == null ? 0 : o.GetHashCode() ); }
         return iHash;
      }

      /// <summary>
      /// IsIdentity returns true if m_rgoModel's array is null.
      /// </summary>
      /// <returns>Returns whether there is an identity association.</returns>
      public bool IsIdentity() {
         return m_rgoModel == null;
      }

      /// <summary>
      /// ModelFromAssociation returns the model matching the value object from a binding association. This is useful for UI listbox usage
      /// where the model object sets are complex objects.
      /// </summary>
      /// <param name="aobject"> ChoiceMapping.Association object from where the model should be derived from.</param>
      /// <returns>The associated model value.</returns>
      public object ModelFromAssociation( object aobject ) {
         return ((ChoiceMapping.Association)aobject).ValueMember;
      }

      /// <summary>
      /// ModelFromView returns the appropriated model, what is contained in m_rgoModel based on distance into the view array
      /// given that the model's primitive binary type may be unreadable within a UI control (CheckBox).
      /// </summary>
      /// <param name="aobject"> The view object to transform into the model</param>
      /// <returns> The model object of the given view.</returns>
      public object ModelFromView( object aobject ) {
         // A view value that is not in the list gives index -1 and an out-of-range exception here,
         // whereas ViewFromModel returns null in that case.
         return IsIdentity() ? aobject :
            m_rgoModel[ArrayLibrary.IndexOf( m_rgoView, aobject )];
      }

      /// <summary>
      /// ViewFromModel returns the appropriated view, a public face of an object in m_rgoView based on distance into the model array
      /// given that the model's primitive binary type may be unreadable within a UI control (CheckBox).
      /// </summary>
      /// <param name="aobject"> The model whose view we are trying to get.</param>
      /// <returns>The view value that is associated with the given model object</returns>
      public object ViewFromModel( object aobject ) {
         if( IsIdentity() ) { return aobject; }
         int iIndex = ArrayLibrary.IndexOf( m_rgoModel, aobject );
         return iIndex == -1 ? null : this.m_rgoView[iIndex];
      }
      #endregion Methods 

      #region Classes

      /// <summary>
      /// Display and value pair for list binding; DisplayAccessor and ValueAccessor give the
      /// property names for binding members.
      /// </summary>
      public class Association
      {

         #region Fields (2) 

         private object m_objectDisplay;
         private object m_objectValue;

         #endregion Fields 

         #region Constructors (1) 

         public Association( object aoDisplay, object aoValue )
         {
            m_objectDisplay = aoDisplay; m_objectValue = aoValue;
         }

         #endregion Constructors

         #region Properties (4) 

         public static string DisplayAccessor
         {
            get { return "DisplayMember"; }
         }

         public object DisplayMember
         {
            get { return m_objectDisplay; }
         }

         public object ValueMember
         {
            get { return m_objectValue; }
         }

         public static string ValueAccessor
         {
            get { return "ValueMember"; }
         }

         #endregion Properties 

         #region Methods (2) 

         /// <summary>
         /// Throws if either member is null, because Equals is called on this instance's members.
         /// </summary>
         public override bool Equals( object aobject )
         {
            return aobject != null && aobject.GetType() == this.GetType() &&
               ( (ChoiceMapping.Association)aobject ).DisplayMember.Equals( this.DisplayMember ) &&
               ((ChoiceMapping.Association)aobject).ValueMember.Equals(this.ValueMember);
         }

         public override int GetHashCode()
         {
            return DisplayMember.GetHashCode() + ValueMember.GetHashCode();
         }

         #endregion Methods

      }

      #endregion Classes
   }
}
