/*
 * An axis-aligned rectangle value type stored as an origin plus a signed width and height. Left
 * and Top are the origin, and Right and Bottom add the size to it, so a negative size puts Right
 * before Left or Bottom above Top. Center, the vertical Contains test and Union handle either
 * vertical orientation. CreatePositiveCopy returns a copy with both sizes made non-negative.
 * Inflate and Offset change the struct in place, so calling them on a copy leaves the source
 * unchanged.
 */
namespace Syrofen.Support.Support
{
  public struct GeometryRectangle
  {
    public GeometryRectangle(double x, double y, double width, double height)
    {
      this.m_x=x;
      this.m_y=y;
      this.m_width=width;
      this.m_height=height;
    }

    public double X
    {
      get
      {
        return this.m_x;
      }
      set
      {
        this.m_x=value;
      }
    }

    public double Y
    {
      get
      {
        return this.m_y;
      }
      set
      {
        this.m_y=value;
      }
    }

    public double Width
    {
      get
      {
        return this.m_width;
      }
      set
      {
        this.m_width=value;
      }
    }

    public double Height
    {
      get
      {
        return this.m_height;
      }
      set
      {
        this.m_height=value;
      }
    }

    public double Left {get {return this.m_x;}}

    public double Right {get {return this.m_x+this.m_width;}}

    public double Top {get {return this.m_y;}}

    public double Bottom {get {return this.m_y+this.m_height;}}

    /// <summary>
    /// Empty means all four fields are zero, not zero area: a zero-width rectangle at (5,5) is not
    /// empty.
    /// </summary>
    public bool IsEmpty {get {return this.m_x==0 && this.m_y==0 && this.m_width==0 && this.m_height==0;}}

    public GeometryPoint Center
    {
      get
      {
        // Taking the smaller edge plus half the absolute size gives the midpoint for either sign
        // of Width. With X=10 and Width=-4, Right is 6, so x is 6+2=8.
        double x=(System.Math.Min(this.Left,this.Right)+System.Math.Abs(this.Width*0.5));
        double y=(System.Math.Min(this.Bottom,this.Top)+System.Math.Abs(this.Height*0.5));
        return new GeometryPoint(x,y);
      }
    }

    static public GeometryRectangle Empty {get {return new GeometryRectangle(0,0,0,0);}}

    public bool Contains(GeometryPoint point)
    {
      return this.Contains(point.X,point.Y);
    }

    public bool Contains(double x,double y)
    {
      // The vertical test accepts either orientation of Height; points on an edge count as inside.
      return (this.Left<=x) && (this.Right>=x) && (System.Math.Max(this.Top,this.Bottom)>=y) && (System.Math.Min(this.Top,this.Bottom)<=y);
    }

    /// <summary>
    /// Tests the four corners, and edges count as inside, so a rectangle touching this one's border
    /// is still contained.
    /// </summary>
    public bool Contains(GeometryRectangle rectangle)
    {
      return (this.Contains(rectangle.Left,rectangle.Top) &&
              this.Contains(rectangle.Left,rectangle.Bottom) &&
              this.Contains(rectangle.Right,rectangle.Bottom) &&
              this.Contains(rectangle.Right,rectangle.Top));
    }

    public override bool Equals(object obj)
    {
      if(!(obj is GeometryRectangle))
        return false;
			GeometryRectangle rectangle=(GeometryRectangle)obj;
      // Uses the field-wise == operator, so the fields must match exactly as doubles.
      return rectangle==this;
    }

    /// <summary>
    /// Moves each edge outward by x horizontally and y vertically, so (0,0,10,10) inflated by (1,2)
    /// becomes (-1,-2,12,14). Negative amounts shrink the rectangle.
    /// </summary>
    public void Inflate(double x,double y)
    {
      this.m_x-=x;
      this.m_y-=y;
      this.m_width+=2*x;
      this.m_height+=2*y;
    }

    public void Offset(double x,double y)
    {
      this.m_x+=x;
      this.m_y+=y;
    }

    public override string ToString()
    {
      return string.Format(System.Globalization.CultureInfo.CurrentCulture,"{{X={0}, Y={1}, Width={2}, Height={3}}}",this.X,this.Y,this.Width,this.Height);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public GeometryRectangle CreatePositiveCopy()
    {
      // Struct assignment copies, so this instance is never changed. X must take Right before
      // Width is made positive: X=10 with Width=-4 becomes X=6 with Width=4.
      GeometryRectangle rectangle=this;
      if(this.Width<0)
      {
        rectangle.X=rectangle.Right;
        rectangle.Width=System.Math.Abs(rectangle.Width);
      }
      if(this.Height<0)
      {
        rectangle.Y=rectangle.Bottom;
        rectangle.Height=System.Math.Abs(rectangle.Height);
      }
      return rectangle;
    }

		static public GeometryRectangle FromLTRB(double left,double top,double right,double bottom)
		{
			// Sizes are differences, so right<left or bottom<top produces a negative Width or
			// Height.
			return new GeometryRectangle(left,top,right-left,bottom-top);
		}

    static public GeometryRectangle Union(GeometryRectangle rectangle1,GeometryRectangle rectangle2)
    {
			// Orientation is read from rectangle1 only. When flipped, Top is the larger y, so the
			// union keeps the larger Top and the smaller Bottom; otherwise it keeps the smaller
			// Top and the larger Bottom.
			bool yFlip=(rectangle1.Top>rectangle1.Bottom);
      // Horizontally, the union keeps the smaller Left and the larger Right of the two rectangles.
      GeometryRectangle xMin=((rectangle1.Left<rectangle2.Left)?rectangle1:rectangle2);
			GeometryRectangle xMax=((rectangle1.Right>rectangle2.Right)?rectangle1:rectangle2);
			GeometryRectangle yMax=((yFlip)?((rectangle1.Top>rectangle2.Top)?rectangle1:rectangle2):((rectangle1.Top<rectangle2.Top)?rectangle1:rectangle2));
			GeometryRectangle yMin=((yFlip)?((rectangle1.Bottom<rectangle2.Bottom)?rectangle1:rectangle2):((rectangle1.Bottom>rectangle2.Bottom)?rectangle1:rectangle2));
      return GeometryRectangle.FromLTRB(xMin.Left,yMax.Top,xMax.Right,yMin.Bottom);
    }

    static public bool operator==(GeometryRectangle rectangle1,GeometryRectangle rectangle2)
    {
      // Exact double comparison of all four fields, so there is no tolerance for rounding
      // differences.
      if(rectangle1.m_x==rectangle2.m_x &&
        rectangle1.m_y==rectangle2.m_y &&
        rectangle1.m_width==rectangle2.m_width &&
        rectangle1.m_height==rectangle2.m_height)
        return true;
      return false;
    }

    static public bool operator!=(GeometryRectangle rectangle1,GeometryRectangle rectangle2)
    {
      return !(rectangle1==rectangle2);
    }

    private double m_x;
		private double m_y;
		private double m_width;
		private double m_height;
  }
}
