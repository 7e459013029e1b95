/* Stand-in for the scanner driver CmTWAINGrabber.dll (a device that cannot be had here): the exports that
 * TwainService calls. Scanner names come from IXLARIX_TWAIN_SCANNERS (separated by ';', default one
 * "Stand-in Scanner"). StartScan writes one page into the save path, named <prefix><index>: a copy of the file
 * in IXLARIX_TWAIN_PAGE with its extension, or a blank white page as .bmp. Strings are UTF-8 char* (Mono). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NAME_SIZE 260

static char scanners[16][NAME_SIZE];
static int scanner_count = -1;
static int current = -1;
static int image_type = 0, image_property = 0;
static char prefix[NAME_SIZE] = "IMG_";
static char name_index[NAME_SIZE] = "0";
static char save_path[4096] = "";

static void load_scanners(void)
{
    if (scanner_count >= 0) return;
    const char *list = getenv("IXLARIX_TWAIN_SCANNERS");
    if (list == NULL) list = "Stand-in Scanner";
    scanner_count = 0;
    while (*list && scanner_count < 16) {
        const char *end = strchr(list, ';');
        size_t length = end ? (size_t)(end - list) : strlen(list);
        if (length >= NAME_SIZE) length = NAME_SIZE - 1;
        if (length > 0) {
            memcpy(scanners[scanner_count], list, length);
            scanners[scanner_count][length] = 0;
            scanner_count++;
        }
        list += end ? (size_t)(end - list) + 1 : strlen(list);
    }
}

static void copy_text(char *to, const char *from, size_t size)
{
    strncpy(to, from ? from : "", size - 1);
    to[size - 1] = 0;
}

int GetDSCount(void) { load_scanners(); return scanner_count; }

int GetDSAt(int index, char *buffer)
{
    load_scanners();
    if (index < 0 || index >= scanner_count) return 0;
    copy_text(buffer, scanners[index], NAME_SIZE);
    return 1;
}

int GetCurDS(void) { return current; }

int SetCurDS(int index)
{
    load_scanners();
    if (index < 0 || index >= scanner_count) { current = -1; return 0; }
    current = index;
    return 1;
}

int GetImageTypeCount(void) { return 1; }
int GetImageTypeAt(int index, char *buffer) { if (index != 0) return 0; copy_text(buffer, "Color", NAME_SIZE); return 1; }
int GetCurImageType(void) { return image_type; }
int SetCurImageType(int index) { if (index != 0) return 0; image_type = index; return 1; }
int GetCurImageTypePropertyEnable(int index) { return index == 0; }
int GetImageTypePropertyCount(void) { return 1; }
int GetImageTypePropertyAt(int index, char *buffer) { if (index != 0) return 0; copy_text(buffer, "Default", NAME_SIZE); return 1; }
int GetCurImageTypeProperty(void) { return image_property; }
int SetCurImageTypeProperty(int index) { if (index != 0) return 0; image_property = index; return 1; }
void GetNamePrefix(char *buffer) { copy_text(buffer, prefix, NAME_SIZE); }
void SetNamePrefix(const char *text) { copy_text(prefix, text, NAME_SIZE); }
void GetNameIndex(char *buffer) { copy_text(buffer, name_index, NAME_SIZE); }
void SetNameIndex(const char *text) { copy_text(name_index, text, NAME_SIZE); }

int SetSavePath(const char *path)
{
    if (path == NULL || *path == 0) return 0;
    copy_text(save_path, path, sizeof save_path);
    return 1;
}

static void put32(FILE *file, unsigned value) { for (int i = 0; i < 4; i++) fputc((value >> (8 * i)) & 0xff, file); }

/* A blank white 24-bit page of 850 x 550 pixels. */
static int write_blank(const char *file_name)
{
    const unsigned width = 850, height = 550, row = (width * 3 + 3) & ~3u;
    FILE *file = fopen(file_name, "wb");
    if (file == NULL) return -1;
    fputc('B', file); fputc('M', file);
    put32(file, 54 + row * height); put32(file, 0); put32(file, 54);
    put32(file, 40); put32(file, width); put32(file, height);
    fputc(1, file); fputc(0, file); fputc(24, file); fputc(0, file);
    put32(file, 0); put32(file, row * height); put32(file, 2835); put32(file, 2835); put32(file, 0); put32(file, 0);
    for (unsigned y = 0; y < height; y++) for (unsigned x = 0; x < row; x++) fputc(0xff, file);
    return fclose(file) == 0 ? 0 : -1;
}

static int copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb"), *out;
    if (in == NULL) return -1;
    out = fopen(to, "wb");
    if (out == NULL) { fclose(in); return -1; }
    char buffer[8192];
    size_t count;
    while ((count = fread(buffer, 1, sizeof buffer, in)) > 0) fwrite(buffer, 1, count, out);
    fclose(in);
    return fclose(out) == 0 ? 0 : -1;
}

/* Scans one page; -1 when no scanner is selected, no save path is set or the page cannot be written. */
int StartScan(void)
{
    if (current < 0 || save_path[0] == 0) return -1;
    const char *page = getenv("IXLARIX_TWAIN_PAGE");
    const char *dot = page ? strrchr(page, '.') : NULL;
    char file_name[4096 + 2 * NAME_SIZE + 16];
    snprintf(file_name, sizeof file_name, "%s/%s%s%s", save_path, prefix, name_index, page ? (dot ? dot : "") : ".bmp");
    int result = page ? copy_file(page, file_name) : write_blank(file_name);
    if (result == 0) snprintf(name_index, sizeof name_index, "%d", atoi(name_index) + 1);
    return result;
}
