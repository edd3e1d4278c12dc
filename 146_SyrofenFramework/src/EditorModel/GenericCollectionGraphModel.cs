/*
 * Graph model whose plotted fields are set from outside as an array. Assigning
 * GraphFieldDefinitions stores the array and passes it to SetFieldDefinitions in the base class.
 * The getter returns null until the array is first set. The constructor's flag controls whether
 * points are sorted.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;


namespace Syrofen.Framework.EditorModel
{
    public class GenericCollectionGraphModel : GraphModelBase
    {
        #region Private Fields
        private Syrofen.Framework.Adapting.IGraphFieldDefinition[] m_graphFieldDefinitions;
        #endregion

        #region Public Properties

        public Syrofen.Framework.Adapting.IGraphFieldDefinition[] GraphFieldDefinitions
        {
            get { return m_graphFieldDefinitions; }
            set
            {
                m_graphFieldDefinitions = value;
                // The array is handed on after it is stored, so the base model always works with
                // the most recently assigned definitions.
                SetFieldDefinitions(GraphFieldDefinitions);
            }
        }
        #endregion

        #region Public Constructor

        public GenericCollectionGraphModel(NumericPresentationManager anpm, bool aboolSort)
            : base(anpm)
        {
            this.SortPoints = aboolSort;
        }
        #endregion

    }
}
