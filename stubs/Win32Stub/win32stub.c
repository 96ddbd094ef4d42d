/*
 * STAND-IN for the Windows API (user32, kernel32, gdi32, advapi32, avicap32), which does not exist
 * under Mono on Linux. Built with gcc as libwin32stub.so; Nordator.Utilities.dll.config (a Mono
 * dllmap) points those DLL names of Nordator.Utilities.dll at it. It exports each function that the
 * library's DllImport declarations name, with the same arguments. No real window exists here, so each
 * function does the least that lets its caller go on: handles and device contexts are empty,
 * rectangles are empty, hooks and timers are not installed, window text is empty, LoadLibrary finds
 * nothing, registry opens fail and no capture window is created.
 * The one exception is the two INI functions, which do the real work on the file as IniFile uses
 * them: read a key's value in a section or the default, write or replace a key, creating the file and
 * the section when needed. Strings are UTF-8 (Mono's default marshalling); names match ignoring case.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* ---- kernel32: INI files ---- */

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    char *text;
    long len;
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    len = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(len + 1);
    len = fread(text, 1, len, f);
    text[len] = 0;
    fclose(f);
    return text;
}

static int same(const char *a, const char *b, const char *name)
{
    return (size_t)(b - a) == strlen(name) && strncasecmp(a, name, b - a) == 0;
}

/*
 * Looks for key in section. Returns 2 with *line and *next at the key's line and the line after it;
 * 1 when only the section is there, both then at the point after its last entry, where a new key
 * goes; 0 when there is no such section.
 */
static int find_key(char *text, const char *section, const char *key, char **line, char **next)
{
    int in = 0, found = 0;
    char *p = text;
    while (*p) {
        char *nl = strchr(p, '\n');
        char *n = nl ? nl + 1 : p + strlen(p);
        char *a = p, *b = nl ? nl : n;
        while (a < b && isspace((unsigned char)*a))
            a++;
        while (b > a && isspace((unsigned char)b[-1]))
            b--;
        if (a < b && *a == '[') {
            if (in)
                break;
            in = b[-1] == ']' && same(a + 1, b - 1, section);
            if (in) {
                found = 1;
                *line = *next = n;
            }
        } else if (in && a < b) {
            char *eq = memchr(a, '=', b - a), *k = eq;
            if (eq) {
                while (k > a && isspace((unsigned char)k[-1]))
                    k--;
                if (same(a, k, key)) {
                    *line = p;
                    *next = n;
                    return 2;
                }
            }
            *line = *next = n;
        }
        p = n;
    }
    return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
    char *text = file ? read_file(file) : NULL, *line, *next;
    const char *v = def ? def : "", *e = v + strlen(v);
    int n;
    if (text && section && key && find_key(text, section, key, &line, &next) == 2) {
        v = strchr(line, '=') + 1;
        e = next;
        while (v < e && isspace((unsigned char)*v))
            v++;
        while (e > v && isspace((unsigned char)e[-1]))
            e--;
        if (e - v >= 2 && (*v == '"' || *v == '\'') && e[-1] == *v) {
            v++;
            e--;
        }
    }
    if (size <= 0) {
        free(text);
        return 0;
    }
    n = e - v < size - 1 ? (int)(e - v) : size - 1;
    memcpy(buf, v, n);
    buf[n] = 0;
    free(text);
    return n;
}

/* Writes key=val in section, replacing the key's line or adding it (and the section); a null val
   removes the key. Returns nonzero on success. */
int WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char *text, *line, *next, *add;
    const char *gap = "";
    int found, ok;
    FILE *f;
    if (!section || !key || !file)
        return 0;
    text = read_file(file);
    if (!text)
        text = calloc(1, 1);
    found = find_key(text, section, key, &line, &next);
    if (!found && !val) {
        free(text);
        return 1;
    }
    if (!found)
        line = next = text + strlen(text);
    if (line > text && line[-1] != '\n')
        gap = "\r\n";
    add = malloc(strlen(section) + strlen(key) + (val ? strlen(val) : 0) + 16);
    add[0] = 0;
    if (!val)
        gap = "";
    else if (found)
        sprintf(add, "%s=%s\r\n", key, val);
    else
        sprintf(add, "[%s]\r\n%s=%s\r\n", section, key, val);
    f = fopen(file, "wb");
    ok = f != NULL;
    if (f) {
        fwrite(text, 1, line - text, f);
        fputs(gap, f);
        fputs(add, f);
        fputs(next, f);
        ok = fclose(f) == 0;
    }
    free(add);
    free(text);
    return ok;
}

/* ---- kernel32, user32: resources and cursors ---- */

void *LoadLibrary(const char *lpFileName) { return NULL; }

int LoadString(void *hInstance, unsigned int uID, char *lpBuffer, int nBufferMax)
{
    if (lpBuffer && nBufferMax > 0)
        lpBuffer[0] = 0;
    return 0;
}

void *LoadCursorFromFileW(const uint16_t *lpFileName) { return NULL; }

void *CreateIconFromResource(uint8_t *presbits, int dwResSize, int fIcon, int dwVer) { return NULL; }

/* ---- user32: messages, hooks, timers, window text ---- */

intptr_t SendMessage(void *hWnd, int Msg, intptr_t wParam, intptr_t lParam) { return 0; }

uintptr_t SetTimer(void *hWnd, int nIDEvent, unsigned int uElapse, void *lpTimerFunc) { return 0; }

int KillTimer(void *hWnd, int nIDEvent) { return 1; }

void *SetWindowsHookEx(int idHook, void *lpfn, void *hInstance, int threadId) { return NULL; }

int UnhookWindowsHookEx(void *idHook) { return 1; }

intptr_t CallNextHookEx(void *idHook, int nCode, intptr_t wParam, intptr_t lParam) { return 0; }

int GetWindowTextLength(void *hWnd) { return 0; }

int GetWindowText(void *hWnd, char *text, int maxLength)
{
    if (text && maxLength > 0)
        text[0] = 0;
    return 0;
}

int SetWindowText(void *hWnd, const char *lpString) { return 1; }

int EndDialog(void *hDlg, intptr_t nResult) { return 1; }

int GetClassName(void *hWnd, char *lpClassName, int nMaxCount)
{
    if (lpClassName && nMaxCount > 0)
        lpClassName[0] = 0;
    return 0;
}

/* ---- user32: windows, rectangles, device contexts ---- */

typedef struct { int left, top, right, bottom; } RECT;

int EnableWindow(void *hWnd, int bEnable) { return 0; }

int SetForegroundWindow(void *hWnd) { return 1; }

int IsIconic(void *hWnd) { return 0; }

int ShowWindowAsync(void *hWnd, int nCmdShow) { return 1; }

void *GetDesktopWindow(void) { return NULL; }

void *GetForegroundWindow(void) { return NULL; }

int GetClientRect(void *hWnd, RECT *rect)
{
    memset(rect, 0, sizeof *rect);
    return 1;
}

int GetWindowRect(void *hWnd, RECT *rect)
{
    memset(rect, 0, sizeof *rect);
    return 1;
}

int InvalidateRect(void *hWnd, RECT *rect, int bErase) { return 1; }

void *GetDC(void *hWnd) { return NULL; }

void *GetWindowDC(void *hWnd) { return NULL; }

int ReleaseDC(void *hWnd, void *hDC) { return 1; }

intptr_t GetWindowLongPtr(void *hWnd, intptr_t nIndex) { return 0; }

int EnumThreadWindows(unsigned int dwThreadId, void *lpfn, intptr_t lParam) { return 1; }

/* ---- gdi32 ---- */

int BitBlt(void *hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, void *hdcSrc, int nXSrc, int nYSrc, unsigned int dwRop)
{
    return 1;
}

/* ---- avicap32 ---- */

int capCreateCaptureWindowA(const char *lpszWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, int hWndParent, int nID)
{
    return 0;
}

/* ---- advapi32: registry (no keys exist) ---- */

#define ERROR_FILE_NOT_FOUND 2

unsigned int RegOpenKeyEx(uintptr_t hKey, const char *lpSubKey, unsigned int ulOptions, int samDesired, int *phkResult)
{
    *phkResult = 0;
    return ERROR_FILE_NOT_FOUND;
}

unsigned int RegCloseKey(int hKey) { return 0; }

int RegQueryValueEx(int hKey, const char *lpValueName, int lpReserved, unsigned int *lpType, char *lpData, unsigned int *lpcbData)
{
    return ERROR_FILE_NOT_FOUND;
}
