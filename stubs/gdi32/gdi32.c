/* Stand-in for Windows' gdi32.dll where the parts run under Mono on Linux: the calls with which the
   profile-drawing window (115) draws its rubber bands (the XOR-drawn rectangles and lines of the
   zoom window, selection, border and line tools) on a window's device context. Mono's device
   contexts are no Windows GDI ones, so nothing is drawn: each call answers as gdi32 does when it
   succeeds (the previous mix mode, a pen and stock object handle, TRUE), and the tools go on with
   their interactions. The parts' other gdi32 calls are not here and fail as before. */

typedef struct { int x; int y; } POINT;

static int pen;
static int stock;

int SetROP2(void *hdc, int mode)
{
    (void)hdc;
    (void)mode;
    return 13; /* R2_COPYPEN, the default mix mode */
}

void *CreatePen(int style, int width, int color)
{
    (void)style;
    (void)width;
    (void)color;
    return &pen;
}

void *SelectObject(void *hdc, void *object)
{
    (void)hdc;
    (void)object;
    return &stock;
}

void *GetStockObject(int object)
{
    (void)object;
    return &stock;
}

int DeleteObject(void *object)
{
    (void)object;
    return 1;
}

int Rectangle(void *hdc, int left, int top, int right, int bottom)
{
    (void)hdc;
    (void)left;
    (void)top;
    (void)right;
    (void)bottom;
    return 1;
}

int MoveToEx(void *hdc, int x, int y, POINT *previous)
{
    (void)hdc;
    if (previous)
    {
        previous->x = x;
        previous->y = y;
    }
    return 1;
}

int LineTo(void *hdc, int x, int y)
{
    (void)hdc;
    (void)x;
    (void)y;
    return 1;
}
