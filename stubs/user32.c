/*
 * Stand-in for the Windows user32.dll, built as libuser32.so for Mono on Linux.
 * Only the calls that SevenDeskBar makes: window long values kept per window, icons (GDI+ images
 * under Mono), and popup menus. No menu can be drawn here: TrackPopupMenuEx writes the menu and
 * its point to standard error and takes the first item, as a user would.
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include "wstr.h"

#define MAX_VALUES 256
#define MAX_ITEMS 64

struct WindowValue
{
    void *hWnd;
    int Index;
    int32_t Value;
};

struct Menu
{
    int Count;
    unsigned int Ids[MAX_ITEMS];
    char Texts[MAX_ITEMS][128];
};

static struct WindowValue Values[MAX_VALUES];
static int ValueCount = 0;

extern int GdipDisposeImage(void *image);

static struct WindowValue *FindValue(void *hWnd, int Index, int Create)
{
    for (int n = 0; n < ValueCount; n++)
    {
        if (Values[n].hWnd == hWnd && Values[n].Index == Index)
        {
            return &Values[n];
        }
    }
    if (!Create || ValueCount == MAX_VALUES)
    {
        return NULL;
    }
    Values[ValueCount].hWnd = hWnd;
    Values[ValueCount].Index = Index;
    Values[ValueCount].Value = 0;
    return &Values[ValueCount++];
}

int32_t GetWindowLongW(void *hWnd, int Index)
{
    struct WindowValue *v = FindValue(hWnd, Index, 0);
    return v ? v->Value : 0;
}

/* Returns the previous value, as Windows does. */
int32_t SetWindowLongW(void *hWnd, int Index, int32_t NewLong)
{
    struct WindowValue *v = FindValue(hWnd, Index, 1);
    int32_t old = 0;
    if (v)
    {
        old = v->Value;
        v->Value = NewLong;
    }
    return old;
}

int DestroyIcon(void *hIcon)
{
    return hIcon != NULL && GdipDisposeImage(hIcon) == 0;
}

void *CreatePopupMenu(void)
{
    return calloc(1, sizeof(struct Menu));
}

int AppendMenuW(void *hMenu, unsigned int Flags, uintptr_t IdNewItem, const WCHAR *NewItem)
{
    struct Menu *m = hMenu;
    if (m == NULL || m->Count == MAX_ITEMS)
    {
        return 0;
    }
    m->Ids[m->Count] = (unsigned int)IdNewItem;
    wstr_to_utf8(NewItem, m->Texts[m->Count], sizeof(m->Texts[0]));
    m->Count++;
    return 1;
}

int DestroyMenu(void *hMenu)
{
    free(hMenu);
    return 1;
}

unsigned int TrackPopupMenuEx(void *hMenu, unsigned int Flags, int X, int Y, void *hWnd, void *Params)
{
    struct Menu *m = hMenu;
    if (m == NULL || m->Count == 0)
    {
        return 0;
    }
    fprintf(stderr, "TrackPopupMenuEx at %d,%d:", X, Y);
    for (int n = 0; n < m->Count; n++)
    {
        fprintf(stderr, " [%u %s]", m->Ids[n], m->Texts[n]);
    }
    fprintf(stderr, " -> %u\n", m->Ids[0]);
    return m->Ids[0];
}
