/* Stand-in for the three Windows API functions the wizard calls from user32.dll and shell32.dll,
   for Mono on Linux (app.config maps both libraries here). */
#include <stdio.h>
#include <stdint.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;

/* Mono reports no window handle for another process, so there is nothing to bring forward. */
void SetForegroundWindow(void *hwnd)
{
    (void)hwnd;
}

/* dwTime: milliseconds of CLOCK_MONOTONIC (Environment.TickCount under Mono) at the last input,
   that is now less the X server's idle time. False where no X display opens. */
int GetLastInputInfo(LASTINPUTINFO *plii)
{
    static Display *display; /* kept open: the X server counts a new connection as input */
    int event_base, error_base, ok = 0;
    struct timespec now;
    if (display == NULL && (display = XOpenDisplay(NULL)) == NULL)
        return 0;
    if (XScreenSaverQueryExtension(display, &event_base, &error_base))
    {
        XScreenSaverInfo *info = XScreenSaverAllocInfo();
        if (info != NULL && XScreenSaverQueryInfo(display, DefaultRootWindow(display), info))
        {
            clock_gettime(CLOCK_MONOTONIC, &now);
            plii->dwTime = (uint32_t)((uint64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000 - info->idle);
            ok = 1;
        }
        XFree(info);
    }
    return ok;
}

/* Never restarts this machine: prints what would be run and reports success (over 32). */
void *ShellExecute(void *hwnd, const char *operation, const char *file, const char *parameters,
                   const char *directory, int show_cmd)
{
    (void)hwnd; (void)directory; (void)show_cmd;
    printf("%s %s %s\n", operation, file, parameters);
    fflush(stdout);
    return (void *)42;
}
