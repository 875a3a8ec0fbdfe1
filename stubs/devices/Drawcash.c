/* Stands in for the cash drawer library (Drawcash.dll) that PosPrint's PrintSetting.OpenMony calls for a
 * drawer on a driver ("DRV") printer: OpenDriverCash2 sends the drawer-kick bytes it is given
 * (ESC p m t1 t2) to the named printer, which pulses the drawer.
 * Here the drawer is a file: each kick appends a line "<printer> <bytes in hex>".
 * Path: $DRAWCASH_FILE, else drawer.txt next to this library. No printer name = no drawer (false).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void drawer_path(char *path, size_t size)
{
    const char *env = getenv("DRAWCASH_FILE");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)drawer_path, &info) && info.dli_fname && strrchr(info.dli_fname, '/')) {
        snprintf(path, size, "%.*s/drawer.txt", (int)(strrchr(info.dli_fname, '/') - info.dli_fname), info.dli_fname);
    } else {
        snprintf(path, size, "drawer.txt");
    }
}

int OpenDriverCash2(int code1, int code2, int code3, int code4, int code5, const char *printerName)
{
    char path[4096];
    if (printerName == NULL || *printerName == '\0') return 0;
    drawer_path(path, sizeof path);
    FILE *f = fopen(path, "a");
    if (!f) return 0;
    fprintf(f, "%s %02X %02X %02X %02X %02X\n", printerName, code1 & 0xFF, code2 & 0xFF, code3 & 0xFF, code4 & 0xFF, code5 & 0xFF);
    return fclose(f) == 0;
}
