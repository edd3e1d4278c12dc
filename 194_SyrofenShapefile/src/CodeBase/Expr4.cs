using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CodeBase
{
	/// <summary>
	/// Class: Expr4 -- Expression evaluation.
	/// </summary>
	/// <remarks>
	/// Class used to compile an expression given in string form
	/// into an Expr4 instance which is used to repeatedly
	/// evaluate the expression.  Each field name referenced by
	/// the expression is automatically bound to the record's 
	/// corresponding field value during evaluation.
	/// </remarks>
	public class Expr4
	{
		/// <summary>
		/// All native calls take the raw expression handle. Passing IntPtr.Zero, before parsing or
		/// after free(), is not checked here.
		/// </summary>
		[DllImport("c4dll.dll")]
		private static extern int expr4true(IntPtr expr);

		[DllImport("c4dll.dll")]
		private static extern IntPtr expr4parseLow(IntPtr data4, [MarshalAs (UnmanagedType.LPStr)] string expression, IntPtr tagFile);
		[DllImport("c4dll.dll")]
		private static extern double expr4double(IntPtr expr);
		[DllImport("c4dll.dll")]
		private static extern IntPtr expr4dataCB(IntPtr expr);
		[DllImport("c4dll.dll")]
		private static extern void expr4freeCB(IntPtr expr);
		[DllImport("c4dll.dll")]
		private static extern int expr4lenCB(IntPtr expr);
		[DllImport("c4dll.dll")]
		private static extern short expr4nullLow(IntPtr expr, [MarshalAs(UnmanagedType.I2)] short forAdd);
		[DllImport("c4dll.dll")]
		private static extern void expr4sourceW(IntPtr expr, StringBuilder buff);
		[DllImport("c4dll.dll")]
		private static extern void expr4strW(IntPtr expr, StringBuilder buff);
		[DllImport("c4dll.dll")]
		private static extern short expr4typeCB(IntPtr expr);

		/// <summary>
		/// Constructor:  Creates an empty Expr4.
		/// </summary>
		/// <remarks>
		/// You will need to subsequently call the parse() method
		/// before you can evaluate it.
		/// </remarks>
		public Expr4() 
		{
			this.expr = IntPtr.Zero;
		}

		/// <summary>
		/// Constructor:  Creates an Expr4 from the passed expression.
		/// </summary>
		/// <param name="ex">A valid pointer to an Expr4 memory structure.</param>
		public Expr4(IntPtr ex)
		{
			this.expr = ex;
		}

		/// <summary>
		/// Read only access to the member inside of the Expr4 structure.
		/// </summary>
		public IntPtr EXPR4
		{
			get { return expr; }
		}

		/// <summary>
		/// Constructor:  Creates an Expr4 from the passed expression.
		/// </summary>
		/// <param name="d">The Data file to use to attach the the field
		/// symbols in the expression.</param>
		/// <param name="expression">The expression to evaluate.</param>
		public Expr4(Data4 d, string expression)
		{
			// Field names are bound to d's fields at parse time; no error code is captured here,
			// unlike parse().
			expr = expr4parseLow(d.dat(), expression, IntPtr.Zero);
		}

		/// <summary>
		/// Converts this Expr4 into a double value.
		/// </summary>
		/// <param name="a">The Expr4 to convert.</param>
		/// <returns>The result of evaluating this Expr4.</returns>
		public static explicit operator double(Expr4 a)
		{
			return expr4double(a.expr);
		}

		/// <summary>
		/// Accesses the Data file which has provided field symbols for this Expr4.
		/// </summary>
		public Data4 data()
		{
			Data4 retVal = new Data4(expr4dataCB(this.expr));
			return retVal;
		}

		/// <summary>
		/// Frees the memory structures associated with this Expr4.  It
		/// is recommended to call this when you are finished with an Expr4.
		/// </summary>
		public void free()
		{
			// The handle is cleared after freeing so that isValid reports 0 and parse can be
			// called again.
			expr4freeCB(expr);
			expr = IntPtr.Zero;
		}

		/// <summary>
		/// Returns the calculated length of this Expr4.  Only valid after the
		/// parse() method has been successfully called.
		/// </summary>
		/// <returns>The calculated length of this Expr4, or a negative integer
		/// representing the error which occurred.</returns>
		public int len()
		{
			return expr4lenCB(expr);
		}

		/// <summary>
		/// Parses the passed expression into an Expr4.
		/// </summary>
		/// <param name="db">Database object representing the data file from
		/// which the expression's field symbols should be derived.  This must
		/// be a valid pointer.</param>
		/// <param name="expression">The expression in string format.  This is the
		/// expression which will ultimately be parsed.  Field names are recognized
		/// automatically.</param>
		/// <returns>0 if successful, or something else on failure.</returns>
		public int parse(Data4 db, string expression)
		{
			int retVal;
			// Parsing against a data handle of IntPtr.Zero is refused with an error code.
			if (db.dat() == IntPtr.Zero)
			{
				Error4 e = new Error4();
				retVal = e.throwError(-970, 60027);
			} 
			else if (expr != IntPtr.Zero) 
			{
				Error4 e = new Error4();
				retVal = e.throwError(-910, 60025);
			} 
			else 
			{
				expr = expr4parseLow(db.dat(), expression, IntPtr.Zero);
				// The result comes from db's error code, not from the returned pointer, so a
				// failed parse can still leave a handle of IntPtr.Zero.
				retVal = db.getErrorCode();
			}
			return retVal;
		}

		/// <summary>
		/// Checks whether an expression has been initialized and parsed.
		/// </summary>
		/// <returns>1 if this Expr4 instance has been initialized and
		/// parsed OK for evaluation.</returns>
		public int isValid()
		{
			if(expr != IntPtr.Zero)
				return 1;
			else
				return 0;
		}

		/// <summary>
		/// Determines whether this expression is NULL.
		/// </summary>
		public short isNull()
		{
			return (expr4nullLow(expr,1));
		}

		/// <summary>
		/// Returns the source string from which this Expr4 was initialized
		/// by the parse() method.
		/// </summary>
		/// <returns>The source string.</returns>
		public string source()
		{
			// A 512-character capacity is used, so the native side is expected to write no more
			// than that.
			const int len = 512;
			StringBuilder buff = new StringBuilder(len);
			expr4sourceW(expr, buff);
			return buff.ToString();
		}

		/// <summary>
		/// Evaluates this Expr4 and returns its value buffer.
		/// </summary>
		/// <returns>The Expr4's value buffer. This is simply its contents in string form.</returns>
		public string str()
		{
			int liLength = len();
			// The buffer is pre-filled to len() characters plus one, so the native call can write
			// the evaluated value into it. A negative len() error value makes the StringBuilder
			// constructor throw.
			StringBuilder buff = new StringBuilder(liLength + 1);
			buff.Append(' ',liLength);
			expr4strW(expr, buff);
			return (buff.ToString());
		}

		/// <summary>
		/// Evaluates this Expr4 and returns a double-precision floating point representation of the result.
		/// </summary>
		/// <returns>The value to which this Expr4 evaluates.</returns>
		public double toDouble()
		{
			return expr4double(this.expr);
		}

		/// <summary>
		/// Returns the type of this Expr4. Only valid after the parse() method has been successfully called.
		/// Return char determines whether the returned value from str is an number or &lt;space&gt;.
		/// </summary>
		/// <returns>'N' if this Expr4 is numeric. ' ' if this Expr4 is a character value.</returns>
		public char type()
		{
			// The native type code is cast straight to a char, so callers compare it with
			// character codes such as 'N'.
			return ((char)expr4typeCB(this.expr));
		}

		/// <summary>
		/// Evaluates whether the truth value of this Expr4 holds.
		/// </summary>
		/// <returns>An integer whose value is 1 if this Expr4 evaluates to
		/// true, or 0 if this Expr4 evaluates to false.</returns>
		public int isTrue()
		{
			return expr4true(this.expr);
		}

		#region Data Members
		private IntPtr expr;
		#endregion
	}
}
