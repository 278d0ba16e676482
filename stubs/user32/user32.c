/* Stand-in for Windows' user32.dll under Mono: only SetForegroundWindow, which EvroLix's
   "ask" calls before it asks a process to close. There is no window manager to bring a
   window forward, so it reports that no window was brought to the foreground. */
int SetForegroundWindow(void *hWnd)
{
    (void)hWnd;
    return 0;
}
