/*
 * A deserialization filter that accepts every schema and every property; for classes, it checks
 * the name against an optional list, and with no list every class passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.ECObjects.XML;

namespace Bentley.IModelToolkit.DgnUtilities
{
	internal class TestFilter : IECDeserializationFilter
	{

		#region Member variables		

		private IList<string> mAcceptableClasses;//Acceptable classes
		
		#endregion

		#region CTORs and DTOR
		#region ---- Constructors ----
		public TestFilter()
		{
			this.mAcceptableClasses = null;
		}

        /// <summary>
        /// Wraps the one name in a single-item list, so only that exact class name is accepted.
        /// </summary>
        public TestFilter(string acceptableClass)
        {
            IList<string> acceptableClasses = new List<string>(1);
            this.mAcceptableClasses = acceptableClasses;
            this.mAcceptableClasses.Add(acceptableClass);
        }

        /// <summary>
        /// The list is kept by reference, not copied, so later changes by the caller change what is
        /// accepted; an empty list rejects every class.
        /// </summary>
        public TestFilter(IList<string> acceptableClasses)
		{
		
			this.mAcceptableClasses = acceptableClasses;
		}
		#endregion
		#endregion

		#region IECDeserializationFilter Members

		public virtual bool AcceptableSchema(IECSchema schema)
		{
			return true;
		}

		public virtual bool AcceptableClass(IECSchema schema, string className)
		{
			if (null == this.mAcceptableClasses)
			{
				return true;
			}

			return this.mAcceptableClasses.Contains(className);
		}

		public virtual bool AcceptableProperty(IECNamedValueContainer container, string propertyName)
		{
			return true;
		}

		#endregion
    }//class TestFilter
}//namespace Bentley.IModelToolkit.DgnUtilities
