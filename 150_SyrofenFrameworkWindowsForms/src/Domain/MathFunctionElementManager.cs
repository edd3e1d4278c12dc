/*
 * Builds a list of System.Math functions for an object-list editor. The constructor loads one
 * MathFunctionElement per function, holding a localized label, a method-name template, a localized
 * description and a parameter count. The string constants name the four fields and their notes
 * keys, and InitializeFields turns them into a FieldCollection plus a name-to-field map describing
 * the element's columns. Both are built lazily on the first call to SupportedFields or Field, and
 * one InitializeFields call fills both. Elements enter the list through the base class Add with a
 * four-value array whose order NewElement expects.
 */
using System;
using System.Collections.Generic;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Domain
{
    /// <summary>
    /// Each ...FieldName constant is the key used by Field and the attribute name, each unsuffixed
    /// constant equals a MathFunctionElement property name, and each ...Notes constant is the notes
    /// key handed to the attribute definition.
    /// </summary>
    public static class MathExpressionFieldNames
    {
        public static string MathFunctionFunctionLabelFieldName = "MathFunctionFunctionLabelFieldName";

        public static string MathFunctionMethodNameFieldName = "MathFunctionMethodNameFieldName";

        public static string MathFunctionDescriptionFieldName = "MathFunctionDescriptionFieldName";

        public static string MathFunctionParameterCountFieldName = "MathFunctionParameterCountFieldName";

        public static string MathFunctionFunctionLabelNotes = "FunctionLabelNotes";

        public static string MathFunctionMethodNameNotes = "MethodNameNotes";

        public static string MathFunctionDescriptionNotes = "DescriptionNotes";

        public static string MathFunctionParameterCountNotes = "ParameterCountNotes";

        public static string MathFunctionFunctionLabel = "FunctionLabel";

        public static string MathFunctionMethodName = "MethodName";

        public static string MathFunctionDescription = "Description";

        public static string MathFunctionParameterCount = "ParameterCount";
    }

    /// <summary>
    /// Plain data holder for one function entry; the parameterless constructor leaves the three
    /// strings null and ParameterCount zero.
    /// </summary>
    public class MathFunctionElement
    {
        #region Private Members

        private string m_stringFunctionLabel;

        private string m_stringMethodName;

        private string m_stringDescription;

        private int m_intParameterCount;

        #endregion Private Members

        #region Constructors / Destructors

        public MathFunctionElement() { }

        public MathFunctionElement( string functionLabel, string methodName, string description, int parameterCount )
        {
            m_stringFunctionLabel = functionLabel;
            m_stringMethodName = methodName;
            m_stringDescription = description;
            m_intParameterCount = parameterCount;
        }

        #endregion Constructors / Destructors

        #region Properties

        public string FunctionLabel
        {
            get
            {
                return m_stringFunctionLabel;
            }
            set
            {
                m_stringFunctionLabel = value;
            }
        }

        public string MethodName
        {
            get
            {
                return m_stringMethodName;
            }
            set
            {
                m_stringMethodName = value;
            }
        }

        public string Description
        {
            get
            {
                return m_stringDescription;
            }
            set
            {
                m_stringDescription = value;
            }
        }

        /// <summary>
        /// Number of arguments the function takes; zero marks a constant such as PI or E, whose
        /// method name carries no parentheses.
        /// </summary>
        public int ParameterCount
        {
            get
            {
                return m_intParameterCount;
            }
            set
            {
                m_intParameterCount = value;
            }
        }

        #endregion Properties
    }

    public class MathFunctionElementManager : ObjectListManagerBase
    {
        /// <summary>
        /// Maps each ...FieldName constant to the same IField instance stored in m_fields; null
        /// until InitializeFields runs.
        /// </summary>
        private IDictionary<string, IField> m_fieldMap;
        private FieldCollection m_fields;

        /// <summary>
        /// Loads every function during construction, so the list is already full when the manager
        /// is first used.
        /// </summary>
        public MathFunctionElementManager()
        {
            LoadFunctions();
        }

        /// <summary>
        /// Builds the four field models on the first call; later calls return the same collection.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            if ( m_fields == null )
            {
                InitializeFields();
            }

            return m_fields;
        }

        /// <summary>
        /// Returns the field registered under a ...FieldName constant, or null for an unknown name.
        /// Going through FieldMap creates the fields if needed, and a null name makes ContainsKey
        /// throw ArgumentNullException.
        /// </summary>
        public IField Field( string name )
        {
            if ( FieldMap.ContainsKey( name ) )
            {
                return FieldMap[ name ];
            }
            else
            {
                return null;
            }
        }

        public override Type ElementType
        {
            get
            {
                return typeof( MathFunctionElement );
            }
        }

        /// <summary>
        /// Expects AddFunction's order: label, method name, description, parameter count. Any other
        /// length yields an empty element, and values of the wrong type make the casts throw.
        /// </summary>
        protected override object NewElement( object[] aarrayArgs )
        {
            if ( aarrayArgs.Length == 4 )
            {
                return new MathFunctionElement( (string) aarrayArgs[ 0 ], (string) aarrayArgs[ 1 ], (string) aarrayArgs[ 2 ], (int) aarrayArgs[ 3 ] );
            }
            
            return new MathFunctionElement();
        }

        protected override void SetDefaultValues( int aiPosition )
        {
            //no op
        }

        /// <summary>
        /// Sets both m_fields and m_fieldMap, so whichever of SupportedFields or FieldMap runs
        /// first also initializes the other.
        /// </summary>
        private void InitializeFields()
        {
            m_fields = new FieldCollection( 4 );
            m_fieldMap = new Dictionary<string, IField>( 4 );

            AddField( MathExpressionFieldNames.MathFunctionFunctionLabelFieldName, MathExpressionFieldNames.MathFunctionFunctionLabel, MathExpressionFieldNames.MathFunctionFunctionLabelNotes );
            AddField( MathExpressionFieldNames.MathFunctionMethodNameFieldName, MathExpressionFieldNames.MathFunctionMethodName, MathExpressionFieldNames.MathFunctionMethodNameNotes );
            AddField( MathExpressionFieldNames.MathFunctionDescriptionFieldName, MathExpressionFieldNames.MathFunctionDescription, MathExpressionFieldNames.MathFunctionDescriptionNotes );
            AddField( MathExpressionFieldNames.MathFunctionParameterCountFieldName, MathExpressionFieldNames.MathFunctionParameterCount, MathExpressionFieldNames.MathFunctionParameterCountNotes );
        }

        /// <summary>
        /// Every field is described as a string attribute with no unit and no choice validation.
        /// propertyName names the MathFunctionElement property the model is created for.
        /// </summary>
        private void AddField( string fieldName, string propertyName, string notesKey )
        {
            IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition(
                fieldName, typeof( string ), string.Empty,
                Unit.None,
                ChoiceValidaterFactory.Current.None(),
                fieldName,
                string.Empty,
                notesKey, string.Empty );

            m_fields.Add( new ObjectListAttributeModel( attributeDefinition, this, propertyName ) );
            // The model just appended is the last item, so the map and the collection share one
            // instance per field.
            m_fieldMap.Add( fieldName, m_fields[ m_fields.Count - 1 ] );
        }

        /// <summary>
        /// Pairs each function with its argument count, then adds one element per pair; a repeated
        /// key would make Dictionary.Add throw ArgumentException.
        /// </summary>
        private void LoadFunctions()
        {
            IDictionary<MathFunctionType, int> mathFunctions = new Dictionary<MathFunctionType, int>();

            mathFunctions.Add( MathFunctionType.Abs, 1 );
            mathFunctions.Add( MathFunctionType.Acos, 1 );
            mathFunctions.Add( MathFunctionType.Asin, 1 );
            mathFunctions.Add( MathFunctionType.Atan, 1 );
            mathFunctions.Add( MathFunctionType.Atan2, 2 );
            mathFunctions.Add( MathFunctionType.Ceiling, 1 );
            mathFunctions.Add( MathFunctionType.Cos, 1 );
            mathFunctions.Add( MathFunctionType.Cosh, 1 );
            mathFunctions.Add( MathFunctionType.E, 0 );
            mathFunctions.Add( MathFunctionType.Exp, 1 );
            mathFunctions.Add( MathFunctionType.Floor, 1 );
            mathFunctions.Add( MathFunctionType.IEEERemainder, 2 );
            mathFunctions.Add( MathFunctionType.Log, 1 );
            mathFunctions.Add( MathFunctionType.Log10, 1 );
            mathFunctions.Add( MathFunctionType.Max, 2 );
            mathFunctions.Add( MathFunctionType.Min, 2 );
            mathFunctions.Add( MathFunctionType.PI, 0 );
            mathFunctions.Add( MathFunctionType.Pow, 2 );
            mathFunctions.Add( MathFunctionType.Round, 2 );
            mathFunctions.Add( MathFunctionType.Sin, 1 );
            mathFunctions.Add( MathFunctionType.Sinh, 1 );
            mathFunctions.Add( MathFunctionType.Sqrt, 1 );
            mathFunctions.Add( MathFunctionType.Tan, 1 );
            mathFunctions.Add( MathFunctionType.Tanh, 1 );

            foreach ( KeyValuePair<MathFunctionType, int> entry in mathFunctions )
            {
                // Label and description are resource keys built from the enum name. For example,
                // Atan2 with 2 gives Atan2_Label, Atan2_Description and the method name
                // System.Math.Atan2(,).
                AddFunction( entry.Key.ToString() + "_Label", GetMethodName( entry.Key.ToString(), entry.Value ), entry.Key.ToString() + "_Description", entry.Value );
            }
        }

        /// <summary>
        /// Builds an insertion template. Two or more arguments get count minus one commas inside
        /// the parentheses, one argument gets empty parentheses, and zero or fewer gets none. So
        /// Pow (2) gives System.Math.Pow(,), Sqrt (1) gives System.Math.Sqrt() and PI (0) gives
        /// System.Math.PI.
        /// </summary>
        private string GetMethodName( string methodName, int parameterCount )
        {
            if ( parameterCount > 1 )
            {
                string extraParameterCommas = string.Empty;

                for ( int index = 1; index < parameterCount; index++ )
                {
                    extraParameterCommas += ",";
                }

                return "System.Math." + methodName + "(" + extraParameterCommas + ")";
            }
            else if ( parameterCount == 1 )
            {
                return "System.Math." + methodName + "()";
            }
            else
            {
                return "System.Math." + methodName;
            }
        }

        /// <summary>
        /// Label and description are looked up in TextManager.Current at load time, so elements
        /// hold the resolved text rather than the keys.
        /// </summary>
        private void AddFunction( string labelKey, string functionName, string descriptionKey, int parameterCount )
        {
            Add( new object[] { TextManager.Current[ labelKey ],
                                functionName,
                                TextManager.Current[ descriptionKey ],
                                parameterCount } );
        }

        /// <summary>
        /// Lazy accessor; m_fieldMap stays null until InitializeFields runs, which SupportedFields
        /// may already have done.
        /// </summary>
        private IDictionary<string, IField> FieldMap
        {
            get
            {
                if ( m_fieldMap == null )
                {
                    InitializeFields();
                }

                return m_fieldMap;
            }
        }
    }
}
