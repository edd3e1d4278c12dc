namespace Syrofen.DrawingStorage
{
internal class MovingIndexRange
{
    private int m_distance;
    //  These are the center points, where the indices exist, including.
    private int m_startIndex;
    private int m_stopIndex;
	
	/// <summary>
    /// Constructor for the class.  Initializes the start index.
	/// </summary>
	public MovingIndexRange( int startIndex )
	{
        m_startIndex = startIndex;
        m_stopIndex = startIndex;
	}

    /// <summary>
    /// Property assigns a new value to the start index.  Also updates the internal values to maintain an ordered range.
    /// </summary>
    public int StartIndex
    {
        get { return m_startIndex; }

        set
        {
            m_startIndex = value;
            // Moving the start past the stop pulls the stop along, so setting 10 on a 2..5 range
            // gives 10..10 and Count stays at least 1.
            if ( value > m_stopIndex ) m_stopIndex = value;
        }
    }

    /// <summary>
    /// Property assigns a new value to the stop index.  Also updates the internal values to maintain an ordered range.
    /// </summary>
    public int StopIndex
    {
        get { return m_stopIndex; }

        set 
        {
            m_stopIndex = value;
            // Lowering the stop below the start drags the start down with it, so setting 3 on a
            // 5..8 range gives 3..3, not 5..3.
            if ( value < m_startIndex ) m_startIndex = value;
        }
    }

    /// <summary>
    /// READ ONLY.
    /// Gets the distance, including, between the start and stop indices.
    /// </summary>
    public int Count
    {
        // Both ends are included, so a range of 4..7 counts 4 and a fresh range counts 1.
        get { return m_stopIndex - m_startIndex + 1; }
    }

    /// <summary>
    /// Gets and assigns the internal distance value.
    /// </summary>
    public int Distance
    {
        // Distance is never checked against or changed by the indices.
        get { return m_distance; }
        set { m_distance = value; }
    }


}

}
