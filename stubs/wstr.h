/* Helpers shared by the stand-ins: Windows wide strings (UTF-16) to and from UTF-8 paths. */
#ifndef WSTR_H
#define WSTR_H
#include <stdint.h>
#include <stddef.h>

typedef uint16_t WCHAR;

/* UTF-16 to UTF-8, at most Size bytes with the NUL. */
static inline void wstr_to_utf8(const WCHAR *Src, char *Dst, size_t Size)
{
    size_t n = 0;
    for (; Src && *Src && n + 4 < Size; Src++)
    {
        uint32_t c = *Src;
        if (c >= 0xD800 && c < 0xDC00 && Src[1] >= 0xDC00 && Src[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++Src - 0xDC00);
        }
        if (c < 0x80) { Dst[n++] = (char)c; }
        else if (c < 0x800) { Dst[n++] = 0xC0 | (c >> 6); Dst[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { Dst[n++] = 0xE0 | (c >> 12); Dst[n++] = 0x80 | ((c >> 6) & 0x3F); Dst[n++] = 0x80 | (c & 0x3F); }
        else { Dst[n++] = 0xF0 | (c >> 18); Dst[n++] = 0x80 | ((c >> 12) & 0x3F); Dst[n++] = 0x80 | ((c >> 6) & 0x3F); Dst[n++] = 0x80 | (c & 0x3F); }
    }
    Dst[n] = 0;
}

/* UTF-8 to UTF-16, at most Count characters with the NUL. */
static inline void utf8_to_wstr(const char *Src, WCHAR *Dst, size_t Count)
{
    const unsigned char *s = (const unsigned char *)Src;
    size_t n = 0;
    while (*s && n + 2 < Count)
    {
        uint32_t c;
        if (*s < 0x80) { c = *s++; }
        else if ((*s & 0xE0) == 0xC0) { c = (*s++ & 0x1F) << 6; c |= (*s ? *s++ & 0x3F : 0); }
        else if ((*s & 0xF0) == 0xE0) { c = (*s++ & 0x0F) << 12; if (*s) c |= (*s++ & 0x3F) << 6; if (*s) c |= *s++ & 0x3F; }
        else { c = (*s++ & 0x07) << 18; if (*s) c |= (*s++ & 0x3F) << 12; if (*s) c |= (*s++ & 0x3F) << 6; if (*s) c |= *s++ & 0x3F; }
        if (c >= 0x10000)
        {
            c -= 0x10000;
            Dst[n++] = 0xD800 + (c >> 10);
            c = 0xDC00 + (c & 0x3FF);
        }
        Dst[n++] = (WCHAR)c;
    }
    Dst[n] = 0;
}
#endif
