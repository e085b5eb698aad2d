/*
 * Stand-in for the Windows shell32.dll, built as libshell32.so for Mono on Linux. Only the calls
 * that SevenDeskBar makes:
 * - SHAppBarMessage: a plain appbar list that takes the proposed rectangle as it is.
 * - SHGetFileInfoW: a plain square icon of the asked size, made as a GDI+ bitmap (an HICON is a
 *   GDI+ image under Mono); one colour for folders, another for files.
 * - SHGetDesktopFolder: a plain shell folder whose item ids hold paths, and a context menu with
 *   one command, Open, that runs an executable item and hands any other to xdg-open.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <spawn.h>
#include <unistd.h>
#include <sys/stat.h>
#include "wstr.h"

#define S_OK 0
#define E_NOINTERFACE ((int32_t)0x80004002)
#define E_NOTIMPL ((int32_t)0x80004001)
#define E_FAIL ((int32_t)0x80004005)
#define ABM_NEW 0
#define ABM_REMOVE 1
#define SHGFI_ICON 0x100
#define SHGFI_SMALLICON 0x1
#define MF_STRING 0
#define PATH_SIZE 4096

extern char **environ;
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipBitmapSetPixel(void *bitmap, int x, int y, uint32_t color);
extern int AppendMenuW(void *hMenu, unsigned int Flags, uintptr_t IdNewItem, const WCHAR *NewItem);

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { uint32_t cbSize; void *hWnd; uint32_t uCallbackMessage; uint32_t uEdge; RECT rc; intptr_t lParam; } APPBARDATA;
typedef struct { void *hIcon; int32_t iIcon; uint32_t dwAttributes; WCHAR szDisplayName[260]; WCHAR szTypeName[80]; } SHFILEINFOW;
typedef struct { uint8_t Data[16]; } GUID;
typedef struct { uint32_t cbSize, fMask; void *hwnd; const char *lpVerb, *lpParameters, *lpDirectory; int32_t nShow; uint32_t dwHotKey; void *hIcon; } CMINVOKECOMMANDINFO;

/* {00000000-0000-0000-C000-000000000046}, {000214E6-...}, {000214E4-...} in memory order */
static const GUID IID_IUnknown = { { 0, 0, 0, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IShellFolder = { { 0xE6, 0x14, 2, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IContextMenu = { { 0xE4, 0x14, 2, 0, 0, 0, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };


#define MAX_APPBARS 16

/* Every COM object here starts with these fields. */
typedef struct
{
    void **Vtbl;
    uint32_t Refs;
    const GUID *Iid;
} Object;

typedef struct
{
    Object Base;
    char Path[PATH_SIZE];
} Folder;

typedef struct
{
    Object Base;
    uint32_t Count;
    char Paths[][PATH_SIZE];
} ContextMenu;

static void *AppBars[MAX_APPBARS];
static void *FolderVtbl[];
static void *ContextMenuVtbl[];

unsigned int SHAppBarMessage(uint32_t dwMessage, APPBARDATA *pData)
{
    for (int n = 0; n < MAX_APPBARS; n++)
    {
        if (dwMessage == ABM_NEW && AppBars[n] == NULL)
        {
            AppBars[n] = pData->hWnd;
            return 1;
        }
        if (dwMessage == ABM_REMOVE && AppBars[n] == pData->hWnd)
        {
            AppBars[n] = NULL;
            return 1;
        }
    }
    /* ABM_QUERYPOS and ABM_SETPOS: the proposed rectangle is free as it is. */
    return dwMessage != ABM_NEW && dwMessage != ABM_REMOVE;
}

/* Whether the folder has an entry of this name. A link whose target is gone still has its own entry,
   and the shell shows it as a file. */
static int HasEntry(const char *Path, struct stat *St)
{
    return stat(Path, St) == 0 || lstat(Path, St) == 0;
}

void *SHGetFileInfoW(const WCHAR *pszPath, uint32_t dwFileAttributes, SHFILEINFOW *psfi, unsigned int cbFileInfo, unsigned int uFlags)
{
    char path[PATH_SIZE];
    struct stat st;
    void *bitmap = NULL;
    wstr_to_utf8(pszPath, path, sizeof(path));
    if (!HasEntry(path, &st))
    {
        return NULL;
    }
    if (uFlags & SHGFI_ICON)
    {
        int size = (uFlags & SHGFI_SMALLICON) ? 16 : 32;
        uint32_t fill = S_ISDIR(st.st_mode) ? 0xFFF0C040 : 0xFF5080D0;
        uint32_t border = S_ISDIR(st.st_mode) ? 0xFF906010 : 0xFF203060;
        /* 0x26200A is PixelFormat32bppARGB. */
        if (GdipCreateBitmapFromScan0(size, size, 0, 0x26200A, NULL, &bitmap) != 0)
        {
            return NULL;
        }
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                int edge = x == 0 || y == 0 || x == size - 1 || y == size - 1;
                GdipBitmapSetPixel(bitmap, x, y, edge ? border : fill);
            }
        }
        psfi->hIcon = bitmap;
    }
    return (void *)1;
}

static void JoinPath(const char *Folder, const char *Name, char *Result)
{
    if (Folder[0] == 0)
    {
        snprintf(Result, PATH_SIZE, "%s", Name);
    }
    else
    {
        snprintf(Result, PATH_SIZE, "%s/%s", Folder, Name);
    }
}

/* An item id holds the item's name as UTF-8: cb, the name with its NUL, and a zero cb to end. */
static const char *PidlName(const void *Pidl)
{
    return (const char *)Pidl + 2;
}

static void *Create(void **Vtbl, const GUID *Iid, size_t Size)
{
    Object *o = calloc(1, Size);
    o->Vtbl = Vtbl;
    o->Refs = 1;
    o->Iid = Iid;
    return o;
}

static int32_t QueryInterface(Object *This, const GUID *riid, void **ppv)
{
    if (memcmp(riid, &IID_IUnknown, sizeof(GUID)) == 0 || memcmp(riid, This->Iid, sizeof(GUID)) == 0)
    {
        This->Refs++;
        *ppv = This;
        return S_OK;
    }
    *ppv = NULL;
    return E_NOINTERFACE;
}

static uint32_t AddRef(Object *This)
{
    return ++This->Refs;
}

static uint32_t Release(Object *This)
{
    uint32_t refs = --This->Refs;
    if (refs == 0)
    {
        free(This);
    }
    return refs;
}

/* Hands a new object over as riid, or frees it. */
static int32_t HandOver(Object *New, const GUID *riid, void **ppv)
{
    int32_t hr = QueryInterface(New, riid, ppv);
    Release(New);
    return hr;
}

static int32_t NotImplemented(void)
{
    return E_NOTIMPL;
}

static int32_t Folder_ParseDisplayName(Folder *This, void *hwnd, void *pbc, const WCHAR *pszDisplayName, uint32_t *pchEaten, void **ppidl, uint32_t *pdwAttributes)
{
    char name[PATH_SIZE];
    char full[PATH_SIZE];
    struct stat st;
    size_t length;
    uint8_t *pidl;
    wstr_to_utf8(pszDisplayName, name, sizeof(name));
    JoinPath(This->Path, name, full);
    *ppidl = NULL;
    if (!HasEntry(full, &st))
    {
        /* HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND) */
        return (int32_t)0x80070002;
    }
    length = strlen(name) + 1;
    pidl = calloc(1, length + 4);
    pidl[0] = (uint8_t)((length + 2) & 0xFF);
    pidl[1] = (uint8_t)((length + 2) >> 8);
    memcpy(pidl + 2, name, length);
    *ppidl = pidl;
    if (pchEaten)
    {
        *pchEaten = 0;
        while (pszDisplayName[*pchEaten])
        {
            (*pchEaten)++;
        }
    }
    return S_OK;
}

static int32_t Folder_BindToObject(Folder *This, const void *pidl, void *pbc, const GUID *riid, void **ppv)
{
    Folder *child = Create(FolderVtbl, &IID_IShellFolder, sizeof(Folder));
    JoinPath(This->Path, PidlName(pidl), child->Path);
    return HandOver(&child->Base, riid, ppv);
}

static int32_t Folder_GetUIObjectOf(Folder *This, void *hwndOwner, uint32_t cidl, const void **apidl, const GUID *riid, uint32_t *rgfReserved, void **ppv)
{
    ContextMenu *menu = Create(ContextMenuVtbl, &IID_IContextMenu, sizeof(ContextMenu) + cidl * PATH_SIZE);
    menu->Count = cidl;
    for (uint32_t n = 0; n < cidl; n++)
    {
        JoinPath(This->Path, PidlName(apidl[n]), menu->Paths[n]);
    }
    return HandOver(&menu->Base, riid, ppv);
}

static int32_t ContextMenu_QueryContextMenu(ContextMenu *This, void *hmenu, unsigned int indexMenu, unsigned int idCmdFirst, unsigned int idCmdLast, unsigned int uFlags)
{
    static const WCHAR Open[] = { 'O', 'p', 'e', 'n', 0 };
    if (idCmdFirst > idCmdLast || !AppendMenuW(hmenu, MF_STRING, idCmdFirst, Open))
    {
        return E_FAIL;
    }
    /* The count of commands added. */
    return 1;
}

/* Open: an executable file runs, anything else goes to xdg-open where there is one. */
static int32_t ContextMenu_InvokeCommand(ContextMenu *This, const CMINVOKECOMMANDINFO *pici)
{
    uintptr_t verb = (uintptr_t)pici->lpVerb;
    if (verb > 0xFFFF ? strcmp(pici->lpVerb, "open") != 0 : verb != 0)
    {
        /* E_INVALIDARG */
        return (int32_t)0x80070057;
    }
    for (uint32_t n = 0; n < This->Count; n++)
    {
        struct stat st;
        pid_t pid;
        char *path = This->Paths[n];
        char *run[] = { path, NULL };
        char *xdg[] = { "xdg-open", path, NULL };
        int failed;
        if (stat(path, &st) == 0 && S_ISREG(st.st_mode) && access(path, X_OK) == 0)
        {
            failed = posix_spawn(&pid, path, NULL, NULL, run, environ);
        }
        else
        {
            failed = posix_spawnp(&pid, "xdg-open", NULL, NULL, xdg, environ);
        }
        if (failed)
        {
            fprintf(stderr, "shell32 stand-in: cannot open %s\n", path);
        }
    }
    return S_OK;
}

/* IShellFolder: the slots up to GetUIObjectOf. */
static void *FolderVtbl[] =
{
    QueryInterface, AddRef, Release, Folder_ParseDisplayName, NotImplemented, Folder_BindToObject,
    NotImplemented, NotImplemented, NotImplemented, NotImplemented, Folder_GetUIObjectOf
};

/* IContextMenu: the slots up to InvokeCommand. */
static void *ContextMenuVtbl[] =
{
    QueryInterface, AddRef, Release, ContextMenu_QueryContextMenu, ContextMenu_InvokeCommand
};

/* The desktop: a folder with no path, whose item ids hold whole paths. */
int32_t SHGetDesktopFolder(void **ppshf)
{
    Folder *desktop = Create(FolderVtbl, &IID_IShellFolder, sizeof(Folder));
    *ppshf = desktop;
    return S_OK;
}
