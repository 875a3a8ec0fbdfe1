/* Stands in for the RFID tray reader library (ReadRfid.dll) that FormEvents.ReadCard loads through
 * DllInvoke, with the tags on the tray in a file instead of a radio field.
 *
 * Each tag on a dish carries 24 characters: 16 of tag id, 6 of dish number, 2 of quantity. The
 * tray file lists the tags now on the reader, one a line; no file or no lines = empty tray.
 * Path: $RFID_TRAY_FILE, else rfidtray.txt next to this library.
 * InitRFIDConn opens the reader on its serial port (the program passes the Zpdev_Comport setting),
 * TryReadRFTag gives the tags read, joined by '@' (NULL when the reader is not open), Dis_pose
 * closes the reader.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static int opened;
static char tags[8192];

static void tray_path(char *path, size_t size)
{
    const char *env = getenv("RFID_TRAY_FILE");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)tray_path, &info) && info.dli_fname && strrchr(info.dli_fname, '/')) {
        snprintf(path, size, "%.*s/rfidtray.txt", (int)(strrchr(info.dli_fname, '/') - info.dli_fname), info.dli_fname);
    } else {
        snprintf(path, size, "rfidtray.txt");
    }
}

/* type 2 = serial port; returns 0 when the reader is open, -1 without a port, -2 on bad settings. */
int InitRFIDConn(int type, const char *ip, const char *ipPort, const char *comPort, const char *baud, const char *format)
{
    (void)ip; (void)ipPort;
    if (type != 2 || comPort == NULL || *comPort == '\0') return -1;
    if (baud == NULL || atoi(baud) <= 0 || format == NULL || strlen(format) != 3) return -2;
    opened = 1;
    return 0;
}

const char *TryReadRFTag(void)
{
    char path[4096], line[256];
    size_t len = 0;
    if (!opened) return NULL;
    tags[0] = '\0';
    tray_path(path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return tags;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = '\0';
        size_t n = strlen(line);
        if (n == 0 || len + n + 2 > sizeof tags) continue;
        if (len > 0) tags[len++] = '@';
        memcpy(tags + len, line, n + 1);
        len += n;
    }
    fclose(f);
    return tags;
}

int Dis_pose(void)
{
    opened = 0;
    return 0;
}
