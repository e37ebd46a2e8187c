/* Stand-in for the Windows print spooler (winspool.Drv), for CALLAZA_RawPrinterHelper under Mono.
 * No device: OpenPrinterA opens "<printer name>.prn" for appending in the folder named by the
 * environment variable MAJETOK_SPOOL_DIR (default: the current directory; '/' in the printer
 * name becomes '_'), WritePrinter appends the bytes it is sent, ClosePrinter closes the file.
 * The document and page calls only check the handle. A failure returns 0 (FALSE) with errno set,
 * which Mono hands to Marshal.GetLastWin32Error. Mapped in by dllmap.config (see BUILD). */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { char *pDocName; char *pOutputFile; char *pDataType; } DOCINFOA;

int OpenPrinterA(const char *szPrinter, void **hPrinter, void *pDefault)
{
    const char *dir = getenv("MAJETOK_SPOOL_DIR");
    char *path, *name;
    FILE *file;
    (void)pDefault;
    if (szPrinter == NULL || *szPrinter == '\0' || hPrinter == NULL) { errno = EINVAL; return 0; }
    if (dir == NULL || *dir == '\0') dir = ".";
    path = malloc(strlen(dir) + strlen(szPrinter) + 6);
    if (path == NULL) return 0;
    sprintf(path, "%s/", dir);
    name = path + strlen(path);
    strcat(path, szPrinter);
    for (; *name; name++) if (*name == '/') *name = '_';
    strcat(path, ".prn");
    file = fopen(path, "ab");
    free(path);
    *hPrinter = file;
    return file != NULL;
}

static int check(void *hPrinter)
{
    if (hPrinter == NULL) { errno = EBADF; return 0; }
    return 1;
}

int StartDocPrinterA(void *hPrinter, int level, DOCINFOA *di) { (void)level; (void)di; return check(hPrinter); }
int StartPagePrinter(void *hPrinter) { return check(hPrinter); }
int EndPagePrinter(void *hPrinter) { return check(hPrinter) && fflush((FILE *)hPrinter) == 0; }
int EndDocPrinter(void *hPrinter) { return check(hPrinter) && fflush((FILE *)hPrinter) == 0; }

int WritePrinter(void *hPrinter, const void *pBytes, int dwCount, int *dwWritten)
{
    size_t written;
    if (!check(hPrinter)) return 0;
    if (dwCount < 0 || dwWritten == NULL) { errno = EINVAL; return 0; }
    written = fwrite(pBytes, 1, (size_t)dwCount, (FILE *)hPrinter);
    *dwWritten = (int)written;
    return written == (size_t)dwCount;
}

int ClosePrinter(void *hPrinter)
{
    return check(hPrinter) && fclose((FILE *)hPrinter) == 0;
}
