/*
 * Builds a fixed table of seven SnowPackElement rows for a snow pack editor. Each row pairs the
 * plowable, impervious and pervious versions of one parameter. Load adds the rows from triples of
 * field names, and NewElement resolves each name through the editor model. The table exposes three
 * string columns that bind to the row properties of the same names. Add stops at seven rows, and
 * Delete, Insert and SetDefaultValues do nothing, so the rows Load creates are the whole table.
 */
using System;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewerProduct.EditorModel.Components.SWMM;

namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.SWMM
{
	public class SnowPackElementManager : ObjectListManagerBase
	{
        SnowPackElementEditorModel m_snowPackEditorModel;

      IDomainDataSet m_domainDataSet;

      /// <summary>
      /// Handed to every row so all rows read and write the same current element.
      /// </summary>
      ElementIdDelegate m_elementId;

      FieldCollection m_collectionFields;

		public SnowPackElementManager( SnowPackElementEditorModel snowPackEditorModel, IDomainDataSet domainDataSet, ElementIdDelegate elementId )
		{
            m_snowPackEditorModel = snowPackEditorModel;
			m_domainDataSet = domainDataSet;
            m_elementId = elementId;
			// Load must come last because NewElement reads the editor model and the id delegate
			// set above.
			Load();
		}

		#region Object Manager Interface

		public override int Add()
		{
			// Seven is the number of rows Load adds, so once construction finishes every further
			// Add returns -1 without adding a row.
			if ( Count == 7 )
				return -1;
			return base.Add();
		}

		public override object Add( object[] aarrayArgs )
		{
            // Same seven-row cap for the argument form, which signals refusal with null.
            if (Count == 7)
                return null;
            return base.Add(aarrayArgs);
		}

		public override void Delete( int aiIndex )
		{
		}

		public override object Insert( int position, object[] aarrayArgs )
		{
			return null;
		}

		public override FieldCollection SupportedFields()
		{
			if ( m_collectionFields == null )
			{
				// Built once on first request and then reused; the capacity of three matches the
				// three columns added below.
				m_collectionFields = new FieldCollection( 3 );

				// The third argument names the SnowPackElement property the column binds to, so it
				// must match Plowable, Impervious and Pervious exactly.
				FieldCollection.Add( new ObjectListAttributeModel( NewSnoaPackAttributeDefinition( "Plowable" ), this, "Plowable" ) );

				FieldCollection.Add( new ObjectListAttributeModel( NewSnoaPackAttributeDefinition( "Impervious" ), this, "Impervious" ) );

				FieldCollection.Add( new ObjectListAttributeModel( NewSnoaPackAttributeDefinition( "Pervious" ), this, "Pervious" ) );
			}
			return m_collectionFields;
		}

		public override Type ElementType
		{
			get { return typeof ( SnowPackElement ); }
		}

		#endregion

		protected override object NewElement( object[] aarrayArgs )
		{
			IFieldDefinition def;
			// The depth-at-full-cover row has no plowable field, so a null definition is passed
			// and that cell reads empty and ignores edits.
			if ( ( (string)aarrayArgs[0] ).Equals( "PlowableDepthAtFullCover" ) )
			{
				def = null;
			}
			else
			{
                def = m_snowPackEditorModel.FieldDefinitionNamed((string)aarrayArgs[0]);
			}
            // Arguments are the plowable, impervious and pervious field names in that order, as
            // Load supplies them.
            return new SnowPackElement(def, m_snowPackEditorModel.FieldDefinitionNamed((string)aarrayArgs[1]), m_snowPackEditorModel.FieldDefinitionNamed((string)aarrayArgs[2]), ElementIdDelegate);
		}

		protected override void SetDefaultValues( int aiPosition )
		{
		}

		private IAttributeDefinition NewSnoaPackAttributeDefinition( string areaType )
		{
			// The area type string is passed twice, once as the first argument and again in the
			// sixth position, and every column is typed as string with no unit.
			return new DisconnectedAttributeDefinition( areaType, typeof( string ), null, Unit.None, ChoiceValidaterFactory.Current.None(), areaType, "none", null, 0.0d );
		}

		private void Load()
		{
            Add(new object[] { "SnowPack_PlowableMinimumMeltCoefficient", "SnowPack_ImperviousMinimumMeltCoefficient", "SnowPack_PerviousMinimumMeltCoefficient" });
            Add(new object[] { "SnowPack_PlowableMaximumMeltCoefficient", "SnowPack_ImperviousMaximumMeltCoefficient", "SnowPack_PerviousMaximumMeltCoefficient" });
            Add(new object[] { "SnowPack_PlowableBaseTemperature", "SnowPack_ImperviousBaseTemperature", "SnowPack_PerviousBaseTemperature" });
            Add(new object[] { "SnowPack_PlowableFreeWaterCapacity", "SnowPack_ImperviousFreeWaterCapacity", "SnowPack_PerviousFreeWaterCapacity" });
            Add(new object[] { "SnowPack_PlowableInitialSnowDepth", "SnowPack_ImperviousInitialSnowDepth", "SnowPack_PerviousInitialSnowDepth" });
            Add(new object[] { "SnowPack_PlowableInitialFreeWater", "SnowPack_ImperviousInitialFreeWater", "SnowPack_PerviousInitialFreeWater" });
			// The first name here deliberately lacks the prefix of the other rows because
			// NewElement compares it literally to pick the null plowable definition.
			Add( new object[] { "PlowableDepthAtFullCover", "SnowPack_ImperviousDepthAtFullCover", "SnowPack_PerviousDepthAtFullCover" } );
		}

		FieldCollection FieldCollection
		{
			get { return m_collectionFields; }
		}

		IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

      ElementIdDelegate ElementIdDelegate
      {
         get { return m_elementId; }
      }
	}
}
