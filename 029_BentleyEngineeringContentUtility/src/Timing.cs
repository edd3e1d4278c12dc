using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Bentley.EngineeringContent.Utility
    {
    /// <summary>
    /// Starts the named timer on construction and stops it on Dispose, so a using block times its
    /// body.
    /// </summary>
    public class TimerWrapper : IDisposable
    {
    // Member variables...
    private string m_timerName;

    public TimerWrapper( string timerName )
        {
        m_timerName     = timerName;
        Timing.StartTimer( timerName );
        }

    #region IDisposable Members
    public void Dispose()
        {
        Timing.StopTimer( m_timerName );
        }
    #endregion
    }

    public class Timing
    {
    /// <summary>
    /// Keyed by timer name, so DumpAllTimers writes the timers in sorted name order.
    /// </summary>
    private static SortedList sm_timers;

    /// <summary>
    /// Initializes a new instance of the Timing class
    /// </summary>
    public Timing()
        {
        }

    protected static SortedList Timers
        {
        get
            {
            if( sm_timers == null )
                {
                sm_timers   = new SortedList();
                }

            return sm_timers;
            }
        }

    /// <summary>
    /// Starts timing using IDisposable
    /// </summary>
    public static TimerWrapper StartTimerWithDisposableWrapper( string timerName )
        {
        TimerWrapper timerWrapper   = new TimerWrapper( timerName );
        return timerWrapper;
        }

    /// <summary>
    /// Starts timing the specified named code snippet.
    /// </summary>
    public static void StartTimer( string timerName )
        {
        if( (timerName == null) || (timerName == String.Empty)  )
            {
            string excText  = StringResourceManager.LocalizedString.GetString("EmptyStringArgument");
            throw new BadArgumentException (excText);
            }

        // A name that is already in use restarts that timer instead of adding a duplicate key,
        // which Add would reject.
        Timer timer = Timers[timerName] as Timer;
        if( timer == null )
            {
            timer           = new Timer( timerName );
            Timers.Add( timerName, timer );
            }

        timer.Start();
        }

    /// <summary>
    /// Stops timing the specified named code snippet.
    /// </summary>
    public static void StopTimer( string timerName )
        { 
        // Stopping, dumping or removing an unknown name does nothing and never throws. A null
        // name, however, is not allowed as a SortedList key and makes the lookup throw.
        Timer timer = Timers[timerName] as Timer;
        if( timer != null )
            {
            timer.Stop();
            }
        }
    /// <summary>
    /// Writes out aspects of the named timer to the TextWriter given.
    /// </summary>
    public static void DumpTimer( TextWriter writer, string prefix, string timerName )
        {
        Timer timer = Timers[timerName] as Timer;
        if( timer != null )
            {
            timer.Dump( writer, prefix );
            }
        }
    /// <summary>
    /// Writes out aspects of all timers to the TextWriter given.
    /// </summary>
    public static void DumpAllTimers( TextWriter writer, string prefix )
        {
        foreach( DictionaryEntry de in Timers )
            {
            Timer timer = de.Value as Timer;
            timer.Dump( writer, prefix + "    " );
            }
        }
    /// <summary>
    /// Removes the specified timer from internal storage.
    /// </summary>
    public static void RemoveTimer( string timerName )
        {
        Timer timer = Timers[timerName] as Timer;
        if( timer != null )
            {
            Timers.Remove( timerName );
            }
        }
    /// <summary>
    /// Removes all timers.
    /// </summary>
    public static void ClearAllTimers()
        {
        // The field is checked directly so clearing does not create the list when it has never
        // been used.
        if( sm_timers != null )
            {
            sm_timers.Clear();
            }
        }
    }
    }                                                                                       

// End of file
