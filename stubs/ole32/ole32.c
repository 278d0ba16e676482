/* Stand-in for Windows' ole32.dll under Mono: only CoRegisterMessageFilter, which the add-in
   calls to register its COM message filter. There is no COM here, so no call can ever be
   rejected as busy: the filter is accepted (S_OK) and there was no previous one. */
int CoRegisterMessageFilter(void *lpMessageFilter, void **lplpMessageFilter)
{
    (void)lpMessageFilter;
    if (lplpMessageFilter)
    {
        *lplpMessageFilter = 0;
    }
    return 0;
}
