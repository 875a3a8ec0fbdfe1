/* Stands in for the two INI-file functions of the Windows kernel32 library that TorveTor.Core.Common's ValvovanConfigure
 * imports (GetPrivateProfileString, WritePrivateProfileString); Mono finds this libkernel32.so next to
 * the program. The file is plain text: "[section]" lines, then "key=value" lines.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads the whole file into a malloc'd, NUL-terminated buffer ("" when there is no file). */
static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    long n = 0;
    char *text;
    if (f && fseek(f, 0, SEEK_END) == 0) { n = ftell(f); rewind(f); }
    text = malloc(n + 1);
    if (f) { n = (long)fread(text, 1, n, f); fclose(f); }
    text[n > 0 ? n : 0] = 0;
    return text;
}

/* Finds the line "key=..." inside "[section]": *value points at its value, *end at the end of the line;
 * *insert is where a new key of the section goes (after its last line), or NULL with no such section. */
static int find_key(char *text, const char *section, const char *key, char **line, char **value, char **end, char **insert)
{
    int in_section = 0;
    char *p = text;
    *insert = NULL;
    while (*p) {
        char *eol = p + strcspn(p, "\r\n");
        char *next = eol + strspn(eol, "\r\n");
        size_t klen = strlen(key);
        if (*p == '[') {
            char *close = memchr(p, ']', eol - p);
            in_section = close && (size_t)(close - p - 1) == strlen(section) && strncasecmp(p + 1, section, close - p - 1) == 0;
            if (in_section) *insert = next;
        } else if (in_section) {
            if (strncasecmp(p, key, klen) == 0 && p[klen] == '=') {
                *line = p; *value = p + klen + 1; *end = eol;
                return 1;
            }
            if (eol > p) *insert = next;
        }
        p = next;
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    char *text = read_all(path), *line, *value, *end, *insert;
    const char *src = def ? def : "";
    size_t n;
    if (find_key(text, section, key, &line, &value, &end, &insert)) { *end = 0; src = value; }
    n = strlen(src);
    if (size <= 0) { free(text); return 0; }
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(ret, src, n);
    ret[n] = 0;
    free(text);
    return (int)n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char *text = read_all(path), *line, *value, *end, *insert, *head, *tail;
    int new_section = 0;
    FILE *f;
    if (find_key(text, section, key, &line, &value, &end, &insert)) {
        head = line;                       /* the old line gives way to the new one */
        tail = end + strspn(end, "\r\n");
    } else if (insert) {
        head = tail = insert;              /* after the section's last line */
    } else {
        head = tail = text + strlen(text); /* a new section at the end */
        new_section = 1;
    }
    f = fopen(path, "wb");
    if (!f) { free(text); return 0; }
    fwrite(text, 1, head - text, f);
    if (head > text && head[-1] != '\n') fputs("\r\n", f);
    if (new_section) fprintf(f, "[%s]\r\n", section);
    fprintf(f, "%s=%s\r\n", key, val ? val : "");
    fputs(tail, f);
    fclose(f);
    free(text);
    return 1;
}
