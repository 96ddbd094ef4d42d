/*
 * STAND-IN for the Windows API (user32, kernel32, gdi32, advapi32, avicap32), which does not exist
 * under Mono on Linux. Built with gcc as libwin32stub.so; Nordator.Utilities.dll.config (a Mono
 * dllmap) points those DLL names of Nordator.Utilities.dll at it. It exports each function that the
 * library's DllImport declarations name, with the same arguments. Most do the least that lets their
 * caller go on: hooks and timers are not installed, window text is empty, LoadLibrary finds nothing
 * and other messages go unanswered. These do the real work:
 * - the two INI functions, on the file as IniFile uses them: read a key's value in a section or the
 *   default, write or replace a key, creating the file and the section when needed;
 * - windows are X windows (a WinForms handle under Mono is one), reached through libX11 opened with
 *   dlopen: the desktop is the root window, the foreground window the one with the input focus, and
 *   their rectangles are real; a device context is a GDI+ Graphics (which libgdiplus takes as an
 *   HDC) on a blank bitmap of the window's size, as BitBlt copies no pixels;
 * - the registry is the one Mono keeps for Microsoft.Win32.Registry (a folder per key, lower-case,
 *   with a values.xml); both views read the same keys, and string values are read;
 * - a capture window is an unmapped X window whose driver connects at once and whose copy succeeds
 *   while connected; no frame is made.
 * Strings are UTF-8 (Mono's default marshalling); names match ignoring case.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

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

/* ---- libX11 and libgdiplus, opened on first use ---- */

typedef unsigned long XID;
typedef int (*XErrorHandler)(void *display, void *event);

static void *dpy;
static XID (*pXDefaultRootWindow)(void *);
static int (*pXGetInputFocus)(void *, XID *, int *);
static int (*pXGetGeometry)(void *, XID, XID *, int *, int *, unsigned int *, unsigned int *, unsigned int *, unsigned int *);
static int (*pXTranslateCoordinates)(void *, XID, XID, int, int, int *, int *, XID *);
static XID (*pXCreateSimpleWindow)(void *, XID, int, int, unsigned int, unsigned int, unsigned int, unsigned long, unsigned long);
static int (*pXSync)(void *, int);
static XErrorHandler (*pXSetErrorHandler)(XErrorHandler);

static int (*pGdipCreateBitmapFromScan0)(int, int, int, int, void *, void **);
static int (*pGdipGetImageGraphicsContext)(void *, void **);
static int (*pGdipDeleteGraphics)(void *);
static int (*pGdipDisposeImage)(void *);

/* The X display (DISPLAY), or NULL where there is none. */
static void *display(void)
{
    static int tried;
    void *x, *(*open)(const char *);
    if (tried)
        return dpy;
    tried = 1;
    x = dlopen("libX11.so.6", RTLD_NOW);
    if (!x)
        return NULL;
    open = (void *(*)(const char *))dlsym(x, "XOpenDisplay");
    *(void **)&pXDefaultRootWindow = dlsym(x, "XDefaultRootWindow");
    *(void **)&pXGetInputFocus = dlsym(x, "XGetInputFocus");
    *(void **)&pXGetGeometry = dlsym(x, "XGetGeometry");
    *(void **)&pXTranslateCoordinates = dlsym(x, "XTranslateCoordinates");
    *(void **)&pXCreateSimpleWindow = dlsym(x, "XCreateSimpleWindow");
    *(void **)&pXSync = dlsym(x, "XSync");
    *(void **)&pXSetErrorHandler = dlsym(x, "XSetErrorHandler");
    dpy = open(NULL);
    return dpy;
}

/* libgdiplus, the one Mono's System.Drawing has loaded; 0 where it cannot be opened. */
static int gdiplus(void)
{
    static void *g;
    if (!g && (g = dlopen("libgdiplus.so.0", RTLD_NOW))) {
        *(void **)&pGdipCreateBitmapFromScan0 = dlsym(g, "GdipCreateBitmapFromScan0");
        *(void **)&pGdipGetImageGraphicsContext = dlsym(g, "GdipGetImageGraphicsContext");
        *(void **)&pGdipDeleteGraphics = dlsym(g, "GdipDeleteGraphics");
        *(void **)&pGdipDisposeImage = dlsym(g, "GdipDisposeImage");
    }
    return g != NULL;
}

/* An X error (a handle that is no window) is noted here instead of ending the process. */
static int x_failed;

static int note_error(void *display, void *event)
{
    x_failed = 1;
    return 0;
}

/* Size of hWnd and its place on the screen; 0 when it is no window. */
static int geometry(void *hWnd, int *x, int *y, unsigned int *w, unsigned int *h)
{
    XID root, child;
    int gx, gy, ok;
    unsigned int border, depth;
    XErrorHandler old;
    if (!display())
        return 0;
    old = pXSetErrorHandler(note_error);
    ok = pXGetGeometry(dpy, (XID)(uintptr_t)hWnd, &root, &gx, &gy, w, h, &border, &depth)
        && pXTranslateCoordinates(dpy, (XID)(uintptr_t)hWnd, root, 0, 0, x, y, &child);
    pXSetErrorHandler(old);
    return ok;
}

/* ---- user32: windows, rectangles, device contexts ---- */

typedef struct { int left, top, right, bottom; } RECT;

int EnableWindow(void *hWnd, int bEnable) { return 0; }

int SetForegroundWindow(void *hWnd) { return 1; }

int IsIconic(void *hWnd) { return 0; }

int ShowWindowAsync(void *hWnd, int nCmdShow) { return 1; }

void *GetDesktopWindow(void)
{
    return display() ? (void *)(uintptr_t)pXDefaultRootWindow(dpy) : NULL;
}

void *GetForegroundWindow(void)
{
    XID focus = 0;
    int revert;
    if (!display())
        return NULL;
    pXGetInputFocus(dpy, &focus, &revert);
    /* None (0) and PointerRoot (1) name no window */
    return (void *)(uintptr_t)(focus > 1 ? focus : pXDefaultRootWindow(dpy));
}

int GetWindowRect(void *hWnd, RECT *rect)
{
    int x, y;
    unsigned int w, h;
    memset(rect, 0, sizeof *rect);
    if (!geometry(hWnd, &x, &y, &w, &h))
        return 0;
    rect->left = x;
    rect->top = y;
    rect->right = x + w;
    rect->bottom = y + h;
    return 1;
}

/* The window rectangle moved to 0,0. */
int GetClientRect(void *hWnd, RECT *rect)
{
    int ok = GetWindowRect(hWnd, rect);
    rect->right -= rect->left;
    rect->bottom -= rect->top;
    rect->left = rect->top = 0;
    return ok;
}

int InvalidateRect(void *hWnd, RECT *rect, int bErase) { return 1; }

/* Each device context handed out: a GDI+ Graphics on a bitmap of the window's size. */
struct dc { void *graphics, *bitmap; struct dc *next; };
static struct dc *dcs;

static void *device_context(void *hWnd)
{
    int x, y;
    unsigned int w, h;
    struct dc *dc;
    void *bitmap = NULL, *graphics = NULL;
    if (!gdiplus() || !geometry(hWnd, &x, &y, &w, &h))
        return NULL;
    if (pGdipCreateBitmapFromScan0(w, h, 0, 0x26200A /* 32bppArgb */, NULL, &bitmap) != 0)
        return NULL;
    if (pGdipGetImageGraphicsContext(bitmap, &graphics) != 0) {
        pGdipDisposeImage(bitmap);
        return NULL;
    }
    dc = malloc(sizeof *dc);
    dc->graphics = graphics;
    dc->bitmap = bitmap;
    dc->next = dcs;
    dcs = dc;
    return graphics;
}

void *GetDC(void *hWnd) { return device_context(hWnd); }

void *GetWindowDC(void *hWnd) { return device_context(hWnd); }

int ReleaseDC(void *hWnd, void *hDC)
{
    struct dc **p, *dc;
    for (p = &dcs; *p; p = &(*p)->next)
        if ((*p)->graphics == hDC) {
            dc = *p;
            *p = dc->next;
            pGdipDeleteGraphics(dc->graphics);
            pGdipDisposeImage(dc->bitmap);
            free(dc);
            return 1;
        }
    return 0;
}

intptr_t GetWindowLongPtr(void *hWnd, intptr_t nIndex) { return 0; }

int EnumThreadWindows(unsigned int dwThreadId, void *lpfn, intptr_t lParam) { return 1; }

/* ---- gdi32 ---- */

int BitBlt(void *hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, void *hdcSrc, int nXSrc, int nYSrc, unsigned int dwRop)
{
    return 1;
}

/* ---- avicap32, and the messages of its capture windows ---- */

#define WM_CAP_DRIVER_CONNECT (0x400 + 10)
#define WM_CAP_DRIVER_DISCONNECT (0x400 + 11)
#define WM_CAP_EDIT_COPY (0x400 + 30)
#define WM_CAP_GRAB_FRAME (0x400 + 60)

struct cap { XID window; int connected; struct cap *next; };
static struct cap *caps;

/* An unmapped X window in hWndParent (or on the desktop), as large as asked. */
int capCreateCaptureWindowA(const char *lpszWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, int hWndParent, int nID)
{
    struct cap *cap;
    XErrorHandler old;
    XID window;
    if (!display())
        return 0;
    x_failed = 0;
    old = pXSetErrorHandler(note_error);
    window = pXCreateSimpleWindow(dpy, hWndParent ? (XID)hWndParent : pXDefaultRootWindow(dpy), x, y,
        nWidth > 0 ? nWidth : 1, nHeight > 0 ? nHeight : 1, 0, 0, 0);
    pXSync(dpy, 0);
    pXSetErrorHandler(old);
    if (x_failed)
        return 0;
    cap = malloc(sizeof *cap);
    cap->window = window;
    cap->connected = 0;
    cap->next = caps;
    caps = cap;
    return (int)window;
}

/* Answers the capture messages for a capture window: the driver connects at once, and copy and grab
   succeed while it is connected. Any other message goes unanswered. */
intptr_t SendMessage(void *hWnd, int Msg, intptr_t wParam, intptr_t lParam)
{
    struct cap *cap;
    for (cap = caps; cap && cap->window != (XID)(uintptr_t)hWnd; cap = cap->next)
        ;
    if (!cap)
        return 0;
    switch (Msg) {
    case WM_CAP_DRIVER_CONNECT:
        cap->connected = 1;
        return 1;
    case WM_CAP_DRIVER_DISCONNECT:
        if (!cap->connected)
            return 0;
        cap->connected = 0;
        return 1;
    case WM_CAP_EDIT_COPY:
    case WM_CAP_GRAB_FRAME:
        return cap->connected;
    default:
        return 0;
    }
}

/* ---- advapi32: registry (Mono's store for Microsoft.Win32.Registry) ---- */

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define REG_SZ 1

/* The folder of each open key; a handle is its place here plus one. */
static char *keys[64];

unsigned int RegOpenKeyEx(uintptr_t hKey, const char *lpSubKey, unsigned int ulOptions, int samDesired, int *phkResult)
{
    const char *home = getenv("HOME"), *machine = getenv("MONO_REGISTRY_PATH");
    char path[4096], *p;
    struct stat st;
    int i, n;
    *phkResult = 0;
    if (hKey == 0x80000001u && home)
        n = snprintf(path, sizeof path, "%s/.mono/registry/CurrentUser/", home);
    else if (hKey == 0x80000002u)
        n = snprintf(path, sizeof path, "%s/LocalMachine/", machine ? machine : "/etc/mono/registry");
    else
        return ERROR_FILE_NOT_FOUND;
    snprintf(path + n, sizeof path - n, "%s", lpSubKey ? lpSubKey : "");
    for (p = path + n; *p; p++)
        *p = *p == '\\' ? '/' : tolower((unsigned char)*p);
    for (i = 0; i < 64 && keys[i]; i++)
        ;
    if (i == 64 || stat(path, &st) != 0 || !S_ISDIR(st.st_mode))
        return ERROR_FILE_NOT_FOUND;
    keys[i] = strdup(path);
    *phkResult = i + 1;
    return 0;
}

unsigned int RegCloseKey(int hKey)
{
    if (hKey < 1 || hKey > 64 || !keys[hKey - 1])
        return ERROR_INVALID_HANDLE;
    free(keys[hKey - 1]);
    keys[hKey - 1] = NULL;
    return 0;
}

/* Copies the XML text from a to b into out with its entities undone, at most size - 1 bytes and
   a NUL; returns the bytes copied. */
static unsigned int unescape(const char *a, const char *b, char *out, unsigned int size)
{
    static const char *names[] = { "&lt;", "&gt;", "&amp;", "&quot;", "&apos;" }, chars[] = "<>&\"'";
    unsigned int n = 0;
    int i;
    while (a < b && n + 1 < size) {
        for (i = 0; i < 5 && strncmp(a, names[i], strlen(names[i])) != 0; i++)
            ;
        if (i < 5) {
            out[n++] = chars[i];
            a += strlen(names[i]);
        } else
            out[n++] = *a++;
    }
    if (size > 0)
        out[n] = 0;
    return n;
}

/* Reads a string value of the key from its values.xml: <value name="N"\ntype="string">text</value>. */
int RegQueryValueEx(int hKey, const char *lpValueName, int lpReserved, unsigned int *lpType, char *lpData, unsigned int *lpcbData)
{
    char file[4200], name[1024], *text, *p, *q, *end;
    int found = 0;
    if (hKey < 1 || hKey > 64 || !keys[hKey - 1])
        return ERROR_INVALID_HANDLE;
    snprintf(file, sizeof file, "%s/values.xml", keys[hKey - 1]);
    text = read_file(file);
    for (p = text; p && !found && (p = strstr(p, "<value name=\"")) && (q = strchr(p += 13, '"')); p = q) {
        unescape(p, q, name, sizeof name);
        for (p = q + 1; isspace((unsigned char)*p); p++)
            ;
        if (strcasecmp(name, lpValueName ? lpValueName : "") == 0 && strncmp(p, "type=\"string\">", 14) == 0
            && (end = strstr(p, "</value>"))) {
            *lpcbData = unescape(p + 14, end, lpData, *lpcbData) + 1;
            *lpType = REG_SZ;
            found = 1;
        }
    }
    free(text);
    return found ? 0 : ERROR_FILE_NOT_FOUND;
}
