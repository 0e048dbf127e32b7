/* Stand-in for user32.dll under Mono (mapped in 278's App.config): the desktop settings that
   SystemParametersInfo changes on Windows do not exist here, so the call only reports success. */
int SystemParametersInfo(int uAction, int uParam, int lpvParam, int fuWinIni)
{
    (void)uAction; (void)uParam; (void)lpvParam; (void)fuWinIni;
    return 1;
}
