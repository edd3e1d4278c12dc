/*
 * Abstract base for a named editor model that keeps a list of field definitions, finds them by
 * name and raises item, format and position events to listeners. On construction it subscribes to
 * the FormatChanged event of its NumericPresentationManager and re-raises each change as its own
 * FormatChanged; Dispose and SetNumericPresentationManager detach that handler. Field value
 * changes enter through NotifyValueSet and are handed back to the field by HandleValueSet.
 * Subclasses supply the position, label key and edit status.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public abstract class ElementEditorModelBase
	{
		public ElementEditorModelBase( string  astringName, NumericPresentationManager anpm)
		{
			m_stringName = astringName;
			m_numericpresentationmanager = anpm;
			m_arraylistFieldDefinition = new ArrayList();
			// Runs before any subclass constructor body; a null manager simply skips the
			// subscription.
			RegisterNumericPresentationManager();
		}

		public event ItemsChangedEventHandler ItemsChanged;
        public event FormatChangeHandler FormatChanged;
        public event PositionChangeHandler PositionChanged;

		public static readonly int NO_ID = -1;
		public static readonly int NO_POSITION = -1;

		public abstract int Position { get; set; }

		public virtual IList FieldDefinitions
		{
			get
			{
				return m_arraylistFieldDefinition;
			}
		}

		public virtual string Label
		{
		    // LabelKey is abstract, so each subclass decides which text entry the label shows.
		    get { return (TextManager.Current[LabelKey]); }
		}

		protected abstract void InitializeFieldDefinitions();
		protected abstract string LabelKey { get; }

        public virtual string Name
        {
            get
            {
                return m_stringName;
            }
        }

        public NumericFormatterEventChannel NumericFormatterEventChannel
        {
            get
            {
                return NumericPresentationManager;
            }
        }

        public virtual NumericPresentationManager NumericPresentationManager
        {
            get
            {
                return m_numericpresentationmanager;
            }
        }

        
		public virtual void Dispose()
		{
			UnregisterNumericPresentationManager();
		}

		/// <summary>
		/// Linear scan with exact Equals, so the match is case-sensitive and the first of any
		/// duplicate names wins; returns null when nothing matches.
		/// </summary>
		public virtual IFieldDefinition FieldDefinitionNamed( string  aname )
		{
			foreach (IFieldDefinition  fielddefinition in FieldDefinitions)
			{
				if (fielddefinition.Name.Equals(aname))
					return fielddefinition;
			}
			return null;
		}

		public IBindingFieldDefinition  BindingFieldDefinitionNamed( string  aname )
		{
			// Null here means either no field of that name or a field that is not a binding field.
			return FieldDefinitionNamed(aname) as IBindingFieldDefinition ;
		}

        public virtual string Validate()
        {
            return null;
        }

		protected abstract bool IsEditStatusModified();

		internal void  NotifyValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			HandleValueSet(afielddefinitionbase);
		}

		protected virtual void  HandleFormatChanged( object  aobject , FormatChangeEventArgs afea)
		{
            OnFormatChanged(afea);
		}

		/// <summary>
		/// Overriders that skip the base call stop the field from being told of its new value.
		/// </summary>
		protected virtual void  HandleValueSet( FieldDefinitionBase afielddefinitionbase)
		{
			afielddefinitionbase.NotifyValueSet();
		}

		/// <summary>
		/// The null check makes raising with no subscribers a no-op.
		/// </summary>
		protected virtual void OnItemsChanged(ItemsChangedEventArgs e)
		{
			if (ItemsChanged != null )
			{
				ItemsChanged(this, e);
			}
		}

		protected void  OnFormatChanged( FormatChangeEventArgs afea)
		{
			if (FormatChanged !=  null )
			{
				FormatChanged(this, afea);
			}
		}

		protected void  OnPositionChanged( int  aint)
		{
			if (PositionChanged !=  null )
			{
				PositionChanged(this,  new PositionEventArgs(aint));
			}
		}

		protected void  SetNumericPresentationManager( NumericPresentationManager  anpm)
		{
			// Detaching from the old manager first keeps it from still calling into this model
			// after the swap.
			UnregisterNumericPresentationManager();
			m_numericpresentationmanager = anpm;
			RegisterNumericPresentationManager();
		}

		private void RegisterNumericPresentationManager()
		{
			if (NumericPresentationManager != null)
			{
				NumericPresentationManager.FormatChanged += new FormatChangeHandler(HandleFormatChanged);
			}
		}

		private void UnregisterNumericPresentationManager()
		{
			if (NumericPresentationManager != null)
			{
				// Removing with a fresh delegate works because delegates compare by target and
				// method.
				NumericPresentationManager.FormatChanged -= new FormatChangeHandler(this.HandleFormatChanged);
			}
		}

        private string  m_stringName;
		private NumericPresentationManager  m_numericpresentationmanager;
		private IList  m_arraylistFieldDefinition;
	}

}
