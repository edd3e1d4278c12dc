/*
 * Hands out one lazily created factory instance that builds fields for query parameters. It picks
 * the unitized subclass when a parameter carries a unit, and it gives every new field the
 * localized general category.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Support
{
	public class QueryParameterFieldFactory
	{
		#region Fields
		private static QueryParameterFieldFactory m_instance;
		#endregion Fields

		#region Constructor(s)
		private QueryParameterFieldFactory()
		{
		}
		#endregion Constructor(s)

		#region Methods

		#region Static Methods  

		public static QueryParameterFieldFactory Current
		{
			get
			{
				if ( m_instance == null ) {
					m_instance = new QueryParameterFieldFactory();
				}

				return m_instance;
			}
		}
		#endregion Static Methods  

		public QueryParameterField NewQueryParameterField(IQueryParameter parameter)
		{
            QueryParameterField queryParameterField = null;

            // Unit.None yields a plain field. Any other unit yields UnitizedQueryParameterField.
            if ( parameter.Unit == Unit.None ) {
                queryParameterField = new QueryParameterField(parameter);
            } else {
                queryParameterField = new UnitizedQueryParameterField(parameter);
            }

            // Overwrites the field's empty default category with the localized general category.
            queryParameterField.Category = TextManager.Current["category_general"];
            return queryParameterField;
		}
		#endregion Methods
	}
}
