/* Stand-in for the native ClientInner.DLL (AutoRun, SetLggName) and for User32.dll's FlashWindow,
   as the client's [DllImport]s declare them. AutoRun starts nothing: it reports what it was asked to
   start on stdout and, when CLIENTINNER_LOG names a file, appends the same line to it. */
#include <stdio.h>
#include <stdlib.h>

static char lggName[256] = "";

static void report(const char *line)
{
    const char *log = getenv("CLIENTINNER_LOG");
    printf("%s\n", line);
    fflush(stdout);
    if (log != NULL && log[0] != '\0')
    {
        FILE *f = fopen(log, "a");
        if (f != NULL)
        {
            fprintf(f, "%s\n", line);
            fclose(f);
        }
    }
}

void *AutoRun(void *hwnd, const char *mainProductID, const char *productID, long long nExe, const char *para)
{
    char line[1024];
    snprintf(line, sizeof line, "AutoRun main=%s product=%s nExe=%lld para=%s lgg=%s",
             mainProductID ? mainProductID : "", productID ? productID : "", nExe, para ? para : "", lggName);
    report(line);
    return hwnd;
}

void SetLggName(const char *title)
{
    snprintf(lggName, sizeof lggName, "%s", title ? title : "");
}

int FlashWindow(void *handle, int bInvert)
{
    return handle != NULL;
}
