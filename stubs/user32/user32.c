/* A stand-in for the Windows user32 call GetForegroundWindow, which the add-in's command bar makes
 * and which Mono's own user32 answers (libMonoSupportW) lack. It answers 0: no window is in front,
 * so the dialogs open without an owner. TELVILIO.dll.config sends this call alone here. */
void *GetForegroundWindow(void)
{
	return 0;
}
