/*
 * Shows energy pricing elements as a list with two columns, label and tariff type. Rows can be
 * renamed and sorted; check boxes and reordering are not supported. Row labels are read and
 * written through a cached Label field, keyed by the element id at each row position. Column
 * definitions are built after the base constructor has run.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Components;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class EnergyPricingListViewEditorModel : EnergyPricingEditorModel, IListViewEditorModel
	{
		private	IEditField	m_fieldLabel;
		private	IList		m_listColumnDefinitions;

		public EnergyPricingListViewEditorModel( IModelingElementManager	amanager,
												 NumericPresentationManager	anpm, 
												 DomainElementEventChannel	achannel, 
												 UndoManager				aundomanager,
												 IDomainProject				aprojectDomain )
			:	base(amanager,anpm,achannel,aundomanager,aprojectDomain)
		{
			// Runs after the base constructor so that FieldDefinitionNamed("Label") can find the
			// Label definition.
			InitializeColumnDefinitions();
		}

		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		public int GetIndexOfImageAt(int aposition)
		{
			return 0;
		}

		/// <summary>
		/// Writes the new label straight to the element at that row and always reports success,
		/// whatever text is given.
		/// </summary>
		public bool SetRowLabelAt(int aposition, string alabel)
		{
			LabelField.SetValue ( ElementIdAt ( aposition ), alabel );
			return true;
		}

		/// <summary>
		/// Check boxes are unsupported, so setting one always fails and GetCheckedAt always reports
		/// unchecked.
		/// </summary>
		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		public string GetRowLabelAt(int aindex)
		{
			return (string)LabelField.GetValue ( ElementIdAt ( aindex ) ) ;
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsCheckBoxes
		{
			get
			{
				return false; 
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
				return false; 
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false; 
			}
		}

		public bool SupportsSorting
		{
			get
			{
				return true; 
			}
		}

		public IList ColumnDefinitions
		{
			get
			{
				return m_listColumnDefinitions;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false; 
			} 
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false; 
			}
		}

		/// <summary>
		/// Builds an untitled label from a translated base text, passing the manager along with it.
		/// </summary>
		protected override string NextElementLabel()
		{
			return Syrofen.Domain.UntitledNameLibrary.NewElementLabel( TextManager.Current["H.I.E.S.NewEnergyPricingLabel"], Manager );
		}
		
		private void InitializeColumnDefinitions() 
		{
			m_listColumnDefinitions = new ArrayList(2);
			int columnWidth = 15;

			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Label" )  , columnWidth ) );

			IEditField dataField = ( IEditField ) ( ( ISupportElementManager ) Manager ).SupportElementField ( "TariffType" );
			// The tariff column uses its own enumerated definition over TariffType instead of the
			// choice definition in FieldDefinitions.
			ColumnDefinitions.Add( new ColumnDefinition( new EnumeratedChoiceDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, typeof( TariffType ), "tarifftype" ), columnWidth ) );
		}

		/// <summary>
		/// Fetched from the manager on first use and cached for all later row label reads and
		/// writes.
		/// </summary>
		private IEditField LabelField
		{
			get
			{
				if ( m_fieldLabel == null )
				{
					m_fieldLabel = ( IEditField ) Manager.ModelingElementField( "Label" );
				}
				return m_fieldLabel;
			}
		}
	}
}
