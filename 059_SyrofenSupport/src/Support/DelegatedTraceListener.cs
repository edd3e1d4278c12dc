namespace Syrofen.Support.Support
{
	#region using

	using System.Diagnostics;

	#endregion

	/// <summary>
	/// Delegation target.
	/// </summary>
	public delegate void TraceListenerDelegate( string astring );

	/// <summary>
	/// TraceListener derivative that delegates all output to a function.
	/// </summary>
	public class DelegatedTraceListener : TraceListener
	{
		private TraceListenerDelegate m_delegate = null;

		public DelegatedTraceListener( TraceListenerDelegate adelegate )
		{
			// Must not be null, since every write calls it directly.
			m_delegate = adelegate;
		}
		
		/// <summary>
		/// Directs Write output to delegate.
		/// </summary>
		public override void Write( string astring )
		{
			if ( m_boolNewline )
				WriteIndent();

			m_delegate( astring );
		}

		/// <summary>
		/// Directs WriteLine output to delegate.
		/// </summary>
		public override void WriteLine( string astring )
		{	
			if ( m_boolNewline )
				WriteIndent();

			m_delegate( astring );
			m_delegate( "\r\n" );
			m_boolNewline = true;
		}

		/// <summary>
		/// Starts true so the first output is indented; only WriteLine sets it again.
		/// </summary>
		private bool m_boolNewline = true;

		/// <summary>
		/// Overridden to output to delegate.
		/// </summary>
		protected override void WriteIndent()
		{
			// Width comes from the global Trace indent settings, not this listener's own; level 2
			// with size 4 gives 8 spaces.
			m_delegate( new string( ' ', ( Trace.IndentLevel * Trace.IndentSize ) ) );
			m_boolNewline = false; 
		}
	}

}
