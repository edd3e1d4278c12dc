/* Stand-in for Windows' user32.dll where the parts run under Mono on Linux: the window calls that
   the parts make through DllImport("user32.dll"). Mono's windows belong to no Windows window
   manager, so a call that would tie a window to a host program's window does nothing and
   answers 0, as user32 does for a window with no previous value. */

int SetWindowLong(void *hWnd, int nIndex, int dwNewLong)
{
    (void)hWnd;
    (void)nIndex;
    (void)dwNewLong;
    return 0;
}

/* A message sent to a window (a list view's extended style, a text box's tab stops) reaches no Windows
   window procedure here: it is not handled, and answers 0, as user32 does for a message a window
   does not handle. */
long SendMessage(void *hWnd, unsigned int msg, void *wParam, void *lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
