/* Stand-in for Windows' user32.dll under Mono: only the calls that EvroLix and the add-in make.
   There is no window manager to ask, so each call reports that nothing was done:
   - SetForegroundWindow (EvroLix "ask"): no window was brought forward;
   - SetParent, SetWindowLongW (the add-in docking a form into a Visio window): no previous
     parent or value;
   - CloseWindow (the add-in closing a pane's window): failure;
   - GetWindowLong, SetWindowLong, SetFocus (the accelerators' drag window): no style, no
     previous value or focus. */
#include <stdint.h>

int SetForegroundWindow(void *hWnd)
{
    (void)hWnd;
    return 0;
}

void *SetParent(void *hWndChild, void *hWndNewParent)
{
    (void)hWndChild;
    (void)hWndNewParent;
    return 0;
}

int32_t SetWindowLongW(void *hWnd, int32_t nIndex, int32_t dwNewLong)
{
    (void)hWnd;
    (void)nIndex;
    (void)dwNewLong;
    return 0;
}

int CloseWindow(void *hWnd)
{
    (void)hWnd;
    return 0;
}

int32_t GetWindowLong(void *hWnd, int32_t nIndex)
{
    (void)hWnd;
    (void)nIndex;
    return 0;
}

int32_t SetWindowLong(void *hWnd, int32_t nIndex, int32_t dwNewLong)
{
    return SetWindowLongW(hWnd, nIndex, dwNewLong);
}

void *SetFocus(void *hWnd)
{
    (void)hWnd;
    return 0;
}
