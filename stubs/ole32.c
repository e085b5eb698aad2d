/*
 * Stand-in for the Windows ole32.dll, built as libole32.so for Mono on Linux: CoCreateInstance
 * knows one class, the shell's ShellLink, whose IPersistFile::Load reads a .lnk file in its real
 * format (the 76-byte header, the item-id list skipped, the LinkInfo's LocalBasePath followed by
 * its CommonPathSuffix) and whose IShellLinkW::GetPath returns that target.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include "wstr.h"

#define S_OK 0
#define E_NOINTERFACE ((int32_t)0x80004002)
#define E_NOTIMPL ((int32_t)0x80004001)
#define E_FAIL ((int32_t)0x80004005)
#define REGDB_E_CLASSNOTREG ((int32_t)0x80040154)
#define LINK_HEADER_SIZE 0x4C
#define HAS_LINK_TARGET_ID_LIST 0x1
#define HAS_LINK_INFO 0x2
#define VOLUME_ID_AND_LOCAL_BASE_PATH 0x1
#define PATH_SIZE 4096

typedef struct { uint8_t Data[16]; } GUID;

/* {00021401-0000-0000-C000-000000000046}, {000214F9-...}, {0000010B-...}, IUnknown, in memory order */
static const GUID CLSID_ShellLink = { { 0x01, 0x14, 2, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IShellLinkW = { { 0xF9, 0x14, 2, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IPersistFile = { { 0x0B, 0x01, 0, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IUnknown = { { 0, 0, 0, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

/* One object, seen through two interfaces: each pointer is the address of its vtable field. */
typedef struct
{
    void **LinkVtbl;
    void **PersistVtbl;
    uint32_t Refs;
    char Target[PATH_SIZE];
} ShellLink;

static void *LinkVtbl[];
static void *PersistVtbl[];

static ShellLink *FromLink(void *This)
{
    return (ShellLink *)This;
}

static ShellLink *FromPersist(void *This)
{
    return (ShellLink *)((char *)This - offsetof(ShellLink, PersistVtbl));
}

static int32_t QueryInterface(ShellLink *Link, const GUID *riid, void **ppv)
{
    if (memcmp(riid, &IID_IUnknown, sizeof(GUID)) == 0 || memcmp(riid, &IID_IShellLinkW, sizeof(GUID)) == 0)
    {
        *ppv = &Link->LinkVtbl;
    }
    else if (memcmp(riid, &IID_IPersistFile, sizeof(GUID)) == 0)
    {
        *ppv = &Link->PersistVtbl;
    }
    else
    {
        *ppv = NULL;
        return E_NOINTERFACE;
    }
    Link->Refs++;
    return S_OK;
}

static uint32_t Release(ShellLink *Link)
{
    uint32_t refs = --Link->Refs;
    if (refs == 0)
    {
        free(Link);
    }
    return refs;
}

static int32_t Link_QueryInterface(void *This, const GUID *riid, void **ppv) { return QueryInterface(FromLink(This), riid, ppv); }
static uint32_t Link_AddRef(void *This) { return ++FromLink(This)->Refs; }
static uint32_t Link_Release(void *This) { return Release(FromLink(This)); }
static int32_t Persist_QueryInterface(void *This, const GUID *riid, void **ppv) { return QueryInterface(FromPersist(This), riid, ppv); }
static uint32_t Persist_AddRef(void *This) { return ++FromPersist(This)->Refs; }
static uint32_t Persist_Release(void *This) { return Release(FromPersist(This)); }

static int32_t NotImplemented(void)
{
    return E_NOTIMPL;
}

static uint32_t ReadUInt32(const uint8_t *Data)
{
    return Data[0] | (Data[1] << 8) | (Data[2] << 16) | ((uint32_t)Data[3] << 24);
}

/* Copies the NUL-ended string at Offset of a block of Size bytes; 0 when it runs past the block. */
static int CopyString(const uint8_t *Block, uint32_t Size, uint32_t Offset, char *Dst, size_t DstSize)
{
    size_t n = 0;
    for (; Offset + n < Size && Block[Offset + n]; n++)
    {
        if (n + 1 >= DstSize)
        {
            return 0;
        }
        Dst[n] = (char)Block[Offset + n];
    }
    Dst[n] = 0;
    return Offset + n < Size;
}

static int32_t Link_GetPath(void *This, WCHAR *pszFile, int cch, void *pfd, uint32_t fFlags)
{
    ShellLink *link = FromLink(This);
    if (cch <= 0)
    {
        return E_FAIL;
    }
    utf8_to_wstr(link->Target, pszFile, (size_t)cch);
    return link->Target[0] ? S_OK : 1;
}

static int32_t Persist_Load(void *This, const WCHAR *pszFileName, uint32_t dwMode)
{
    ShellLink *link = FromPersist(This);
    char path[PATH_SIZE];
    char base[PATH_SIZE];
    char suffix[PATH_SIZE];
    uint8_t header[LINK_HEADER_SIZE];
    uint8_t *info = NULL;
    int32_t hr = E_FAIL;
    FILE *file;

    wstr_to_utf8(pszFileName, path, sizeof(path));
    file = fopen(path, "rb");
    if (file == NULL)
    {
        /* HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND) */
        return (int32_t)0x80070002;
    }
    if (fread(header, 1, sizeof(header), file) == sizeof(header)
        && ReadUInt32(header) == LINK_HEADER_SIZE
        && memcmp(header + 4, &CLSID_ShellLink, sizeof(GUID)) == 0)
    {
        uint32_t flags = ReadUInt32(header + 20);
        uint8_t size[4] = { 0 };
        int ok = 1;
        if (flags & HAS_LINK_TARGET_ID_LIST)
        {
            ok = fread(size, 1, 2, file) == 2 && fseek(file, size[0] | (size[1] << 8), SEEK_CUR) == 0;
        }
        if (ok && (flags & HAS_LINK_INFO) && fread(size, 1, 4, file) == 4 && ReadUInt32(size) >= 28)
        {
            uint32_t infoSize = ReadUInt32(size);
            info = malloc(infoSize);
            memcpy(info, size, 4);
            if (fread(info + 4, 1, infoSize - 4, file) == infoSize - 4
                && (ReadUInt32(info + 8) & VOLUME_ID_AND_LOCAL_BASE_PATH)
                && CopyString(info, infoSize, ReadUInt32(info + 16), base, sizeof(base))
                && CopyString(info, infoSize, ReadUInt32(info + 24), suffix, sizeof(suffix)))
            {
                snprintf(link->Target, sizeof(link->Target), "%s%s", base, suffix);
                hr = S_OK;
            }
        }
    }
    free(info);
    fclose(file);
    return hr;
}

/* IShellLinkW: the slots up to GetPath. */
static void *LinkVtbl[] = { Link_QueryInterface, Link_AddRef, Link_Release, Link_GetPath };

/* IPersistFile: the slots up to Load. */
static void *PersistVtbl[] = { Persist_QueryInterface, Persist_AddRef, Persist_Release, NotImplemented, NotImplemented, Persist_Load };

int32_t CoCreateInstance(const GUID *rclsid, void *pUnkOuter, uint32_t dwClsContext, const GUID *riid, void **ppv)
{
    ShellLink *link;
    int32_t hr;
    *ppv = NULL;
    if (memcmp(rclsid, &CLSID_ShellLink, sizeof(GUID)) != 0)
    {
        return REGDB_E_CLASSNOTREG;
    }
    link = calloc(1, sizeof(ShellLink));
    link->LinkVtbl = LinkVtbl;
    link->PersistVtbl = PersistVtbl;
    link->Refs = 1;
    hr = QueryInterface(link, riid, ppv);
    Release(link);
    return hr;
}
