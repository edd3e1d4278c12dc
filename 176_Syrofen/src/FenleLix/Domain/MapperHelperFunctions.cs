/*
 * Static converters with the Func<object, object> shape that the Mapper field maps accept.
 */
using System;

namespace Syrofen.FenleLix.Domain {
    public static class MapperHelperFunctions {
        public static object IntToDouble(object intObject){
            return Convert.ToDouble(intObject);
        }

        /// <summary>
        /// Convert.ToInt32 rounds halves to even: 2.5 gives 2, 3.5 gives 4.
        /// </summary>
        public static object DoubleToInt(object doubleObject) {
            return Convert.ToInt32(doubleObject);
        }
    }
}
