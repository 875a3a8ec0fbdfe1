/* Stands in for the Mingwah MTR350 contactless card reader library (mwrf_mtr350.dll) that
 * TorveTor.Core.Common's MWRFMTR350Native loads, with the reader's card in a file instead of a radio field.
 *
 * The card is a MIFARE Classic 1K: 16 sectors of 4 blocks of 16 bytes. The file holds it as 64
 * lines of 32 hex digits, block 0 first (block 0 = serial number, block 3 of each sector = its
 * trailer: key A, 4 access bytes, key B). No file = no card on the reader. The file is read on
 * every call and written back after every change, so the card keeps its balance between runs.
 * Path: $MWRF_CARD_FILE, else iccard.txt next to this library.
 *
 * What the program uses: open/close the reader, beep, status, load a key for a sector, select
 * the card, authenticate a sector with the loaded key A (mode 0-2) or B (mode 4-6), read a
 * block, and the value-block operations (init, read, increment, decrement) in the card's value
 * format (value, ~value, value, addr, ~addr, addr, ~addr). Access bits are not enforced.
 * Return codes are those of MoWiCode (TorveTor.Core.Common/src/CL/Hardware/ICCard/MoWiCode.cs).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum {
    MI_OK = 0, MI_NOTAGERR = 1, MI_OVERFLOW = 3, MI_AUTHERR = 4, MI_KEYERR = 10,
    MI_WRITEERR = 15, MI_READERR = 18,
    COMM_ERR = -0x10, OPENED_ERR = -0x21, ADDR_ERR = -0x30, DATANAG_ERR = -0x31,
    LENGTH_ERR = -0x32, CARDNOVALUE_ERR = -0x50,
};

#define BLOCKS 64
#define HANDLE 3

static int opened;                 /* the reader's port is open */
static int selected;               /* a card has been selected with rf_card; it stays selected while it
                                      stays on the reader, also when the port is closed and opened again */
static uint32_t selected_snr;
static int auth_sector = -1;       /* sector authenticated on the selected card */
static uint8_t keys[8][16][6];     /* keys loaded into the reader: [mode][sector] */
static uint8_t key_loaded[8][16];

static void card_path(char *path, size_t size)
{
    const char *env = getenv("MWRF_CARD_FILE");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)card_path, &info) && info.dli_fname) {
        const char *slash = strrchr(info.dli_fname, '/');
        int dir = slash ? (int)(slash - info.dli_fname) : 1;
        snprintf(path, size, "%.*s/iccard.txt", dir, slash ? info.dli_fname : ".");
    } else {
        snprintf(path, size, "iccard.txt");
    }
}

/* Reads the card on the reader; 0 when there is none or the file is not a card. */
static int load_card(uint8_t card[BLOCKS][16])
{
    char path[4096], line[256];
    int n = 0;
    card_path(path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    while (n < BLOCKS && fgets(line, sizeof line, f)) {
        char *p = line;
        while (*p == ' ' || *p == '\t') p++;
        if (*p == '\n' || *p == '\r' || *p == '\0') continue;
        for (int i = 0; i < 16; i++) {
            unsigned v;
            if (sscanf(p + 2 * i, "%2x", &v) != 1) { fclose(f); return 0; }
            card[n][i] = (uint8_t)v;
        }
        n++;
    }
    fclose(f);
    return n == BLOCKS;
}

static int save_card(uint8_t card[BLOCKS][16])
{
    char path[4096], tmp[4200];
    card_path(path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(tmp, "w");
    if (!f) return 0;
    for (int b = 0; b < BLOCKS; b++) {
        for (int i = 0; i < 16; i++) fprintf(f, "%02X", card[b][i]);
        fputc('\n', f);
    }
    if (fclose(f) != 0) return 0;
    return rename(tmp, path) == 0;
}

static uint32_t snr_of(uint8_t card[BLOCKS][16])
{
    return card[0][0] | card[0][1] << 8 | card[0][2] << 16 | (uint32_t)card[0][3] << 24;
}

/* The checks every card operation makes: reader open, the selected card still there, the
 * block's sector authenticated. */
static int ready(int icdev, int addr, uint8_t card[BLOCKS][16])
{
    if (!opened || icdev != HANDLE) return COMM_ERR;
    if (addr < 0 || addr >= BLOCKS) return ADDR_ERR;
    if (!selected || !load_card(card) || snr_of(card) != selected_snr) {
        selected = 0;
        auth_sector = -1;
        return MI_NOTAGERR;
    }
    if (auth_sector != addr / 4) return MI_AUTHERR;
    return MI_OK;
}

static int read_value(uint8_t *b, int32_t *val)
{
    int32_t v, inv, v2;
    memcpy(&v, b, 4);
    memcpy(&inv, b + 4, 4);
    memcpy(&v2, b + 8, 4);
    if (v != v2 || v != ~inv || b[12] != b[14] || b[13] != b[15] || b[12] != (uint8_t)~b[13])
        return 0;
    *val = v;
    return 1;
}

static void write_value(uint8_t *b, int32_t val, int addr)
{
    int32_t inv = ~val;
    memcpy(b, &val, 4);
    memcpy(b + 4, &inv, 4);
    memcpy(b + 8, &val, 4);
    b[12] = b[14] = (uint8_t)addr;
    b[13] = b[15] = (uint8_t)~addr;
}

static int is_data_block(int addr)
{
    return addr != 0 && addr % 4 != 3;
}

int rf_init(short port, int baud)
{
    (void)port; (void)baud;
    if (opened) return OPENED_ERR;
    opened = 1;
    auth_sector = -1;
    return HANDLE;
}

int rf_exit(int icdev)
{
    if (!opened || icdev != HANDLE) return COMM_ERR;
    opened = 0;
    auth_sector = -1;
    memset(key_loaded, 0, sizeof key_loaded);
    return MI_OK;
}

int rf_beep(int icdev, int time)
{
    (void)time;
    return opened && icdev == HANDLE ? MI_OK : COMM_ERR;
}

int rf_get_status(int icdev, unsigned char *status)
{
    if (!opened || icdev != HANDLE) return COMM_ERR;
    memset(status, 0, 18);
    memcpy(status, "MTR350 stand-in", 15);
    return MI_OK;
}

int16_t rf_load_key_hex(int icdev, int mode, int secnr, const char *keyhex)
{
    if (!opened || icdev != HANDLE) return COMM_ERR;
    if (mode < 0 || mode > 6 || mode == 3 || secnr < 0 || secnr > 15) return ADDR_ERR;
    for (int i = 0; i < 6; i++) {
        unsigned v;
        if (sscanf(keyhex + 2 * i, "%2x", &v) != 1) return LENGTH_ERR;
        keys[mode][secnr][i] = (uint8_t)v;
    }
    key_loaded[mode][secnr] = 1;
    return MI_OK;
}

int16_t rf_card(int icdev, int mode, uint32_t *snr)
{
    uint8_t card[BLOCKS][16];
    (void)mode;
    if (!opened || icdev != HANDLE) return COMM_ERR;
    selected = 0;
    auth_sector = -1;
    if (!load_card(card)) return MI_NOTAGERR;
    selected = 1;
    selected_snr = snr_of(card);
    *snr = selected_snr;
    return MI_OK;
}

int16_t rf_authentication(int icdev, int mode, int secnr)
{
    uint8_t card[BLOCKS][16];
    if (!opened || icdev != HANDLE) return COMM_ERR;
    if (mode < 0 || mode > 6 || mode == 3 || secnr < 0 || secnr > 15) return ADDR_ERR;
    auth_sector = -1;
    if (!selected || !load_card(card) || snr_of(card) != selected_snr) return MI_NOTAGERR;
    const uint8_t *cardkey = card[secnr * 4 + 3] + (mode >= 4 ? 10 : 0);
    if (!key_loaded[mode][secnr] || memcmp(keys[mode][secnr], cardkey, 6) != 0) return MI_KEYERR;
    auth_sector = secnr;
    return MI_OK;
}

int16_t rf_read(int icdev, int addr, char *data)
{
    uint8_t card[BLOCKS][16];
    int ret = ready(icdev, addr, card);
    if (ret != MI_OK) return ret;
    memcpy(data, card[addr], 16);
    data[16] = '\0';
    return MI_OK;
}

int16_t rf_initval(int icdev, int addr, uint32_t val)
{
    uint8_t card[BLOCKS][16];
    int ret = ready(icdev, addr, card);
    if (ret != MI_OK) return ret;
    if (!is_data_block(addr)) return ADDR_ERR;
    write_value(card[addr], (int32_t)val, addr);
    return save_card(card) ? MI_OK : MI_WRITEERR;
}

int16_t rf_readval(int icdev, int addr, uint32_t *val)
{
    uint8_t card[BLOCKS][16];
    int32_t v;
    int ret = ready(icdev, addr, card);
    if (ret != MI_OK) return ret;
    if (!read_value(card[addr], &v)) return DATANAG_ERR;
    *val = (uint32_t)v;
    return MI_OK;
}

static int16_t change_value(int icdev, int addr, int64_t delta)
{
    uint8_t card[BLOCKS][16];
    int32_t v;
    int ret = ready(icdev, addr, card);
    if (ret != MI_OK) return ret;
    if (!is_data_block(addr)) return ADDR_ERR;
    if (!read_value(card[addr], &v)) return DATANAG_ERR;
    int64_t result = (int64_t)(uint32_t)v + delta;
    if (result < 0) return CARDNOVALUE_ERR;
    if (result > UINT32_MAX) return MI_OVERFLOW;
    write_value(card[addr], (int32_t)(uint32_t)result, addr);
    return save_card(card) ? MI_OK : MI_WRITEERR;
}

int16_t rf_increment(int icdev, int addr, uint32_t val)
{
    return change_value(icdev, addr, (int64_t)val);
}

int16_t rf_decrement(int icdev, int addr, uint32_t val)
{
    return change_value(icdev, addr, -(int64_t)val);
}
