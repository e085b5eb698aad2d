/*
 * Stand-in for the Windows dwmapi.dll (Desktop Window Manager), built as libdwmapi.so for Mono on
 * Linux: desktop composition is on, and blur-behind is accepted. Nothing is blurred here.
 */
int DwmIsCompositionEnabled(int *pfEnabled)
{
    *pfEnabled = 1;
    return 0;
}

int DwmEnableBlurBehindWindow(void *hWnd, const void *pBlurBehind)
{
    return 0;
}
