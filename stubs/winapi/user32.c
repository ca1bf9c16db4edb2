/*
 * Stand-in for the Windows API calls of WinAPI (ALVEVAN.LiveUpdate, used by FormEx and the error
 * reporter's TextBoxEx), built into libuser32.so for Mono on Linux/X11. Under Mono's X11 driver a
 * window handle is an X window id; this library works on it through its own X connection.
 *   CreateRoundRectRgn/SetWindowRgn: shape the window's top-level X window (X Shape extension).
 *   ReleaseCapture: ungrabs the pointer (of this connection).
 *   SendMessage: WM_SYSCOMMAND with SC_MOVE (or 0xF009, as FormEx sends) moves the top-level window with the pointer until
 *     the left button is up (the caption drag); other messages are not handled (0).
 *   GetWindowDC/ReleaseDC: a libgdiplus graphics on the X window, which Graphics.FromHdc takes.
 */
#include <X11/Xlib.h>
#include <X11/extensions/shape.h>
#include <math.h>
#include <stdlib.h>
#include <unistd.h>

extern int GdipCreateFromXDrawable_linux(Drawable drawable, Display *display, void **graphics);
extern int GdipDeleteGraphics(void *graphics);

#define WM_SYSCOMMAND 0x0112
#define SC_MOVE 0xF010
#define SC_DRAGMOVE 0xF009 /* SC_SIZE with 9: moves the window with the mouse, like SC_MOVE */
#define MAX_REGIONS 64

typedef struct { int x1, y1, x2, y2, w, h; } Region_;

static Display *display;
static Region_ regions[MAX_REGIONS];
static int region_count;

static Display *dpy(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

/* The ancestor of a window that is a child of the root (the window the user sees and moves). */
static Window toplevel(Display *d, Window w)
{
    Window root, parent, *children;
    unsigned int n;
    for (;;) {
        if (!XQueryTree(d, w, &root, &parent, &children, &n))
            return w;
        if (children)
            XFree(children);
        if (parent == root || parent == 0)
            return w;
        w = parent;
    }
}

int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int w, int h)
{
    int handle = region_count++ % MAX_REGIONS;
    Region_ r = { x1, y1, x2, y2, w, h };
    regions[handle] = r;
    return handle + 1;
}

int SetWindowRgn(Window hwnd, int hrgn, int redraw)
{
    Display *d = dpy();
    if (!d || hrgn < 1 || hrgn > MAX_REGIONS)
        return 0;
    Region_ *r = &regions[hrgn - 1];
    /* A GDI round rectangle leaves out its right and bottom edge; the corners are quarter
       ellipses of w x h. One rectangle per corner row, one for the middle. */
    int width = r->x2 - r->x1 - 1, height = r->y2 - r->y1 - 1, ry = r->h / 2, rx = r->w / 2, n = 0;
    if (width <= 0 || height <= 0)
        return 0;
    XRectangle *rects = calloc(2 * ry + 1, sizeof(XRectangle));
    for (int y = 0; y < ry; y++) {
        double dy = (ry - y - 0.5) / ry;
        int inset = (int)lround(rx - rx * sqrt(1 - dy * dy));
        XRectangle top = { r->x1 + inset, r->y1 + y, width - 2 * inset, 1 };
        XRectangle bottom = { r->x1 + inset, r->y1 + height - 1 - y, width - 2 * inset, 1 };
        rects[n++] = top;
        rects[n++] = bottom;
    }
    XRectangle middle = { r->x1, r->y1 + ry, width, height - 2 * ry };
    rects[n++] = middle;
    XShapeCombineRectangles(d, toplevel(d, hwnd), ShapeBounding, 0, 0, rects, n, ShapeSet, Unsorted);
    XFlush(d);
    free(rects);
    return 1;
}

int ReleaseCapture(void)
{
    Display *d = dpy();
    if (!d)
        return 0;
    XUngrabPointer(d, CurrentTime);
    XFlush(d);
    return 1;
}

int SendMessage(Window hwnd, int msg, int wparam, int lparam)
{
    Display *d = dpy();
    if (!d || msg != WM_SYSCOMMAND || ((wparam & 0xFFF0) != SC_MOVE && wparam != SC_DRAGMOVE))
        return 0;
    Window top = toplevel(d, hwnd), root, child;
    int sx, sy, x, y, wx, wy;
    unsigned int mask;
    XWindowAttributes attributes;
    XGetWindowAttributes(d, top, &attributes);
    XQueryPointer(d, DefaultRootWindow(d), &root, &child, &sx, &sy, &wx, &wy, &mask);
    x = sx;
    y = sy;
    while (mask & Button1Mask) {
        XMoveWindow(d, top, attributes.x + x - sx, attributes.y + y - sy);
        XFlush(d);
        usleep(10000);
        XQueryPointer(d, DefaultRootWindow(d), &root, &child, &x, &y, &wx, &wy, &mask);
    }
    return 0;
}

void *GetWindowDC(Window hwnd)
{
    void *graphics = NULL;
    Display *d = dpy();
    if (!d || GdipCreateFromXDrawable_linux(hwnd, d, &graphics) != 0)
        return NULL;
    return graphics;
}

int ReleaseDC(Window hwnd, void *hdc)
{
    if (!hdc)
        return 0;
    GdipDeleteGraphics(hdc);
    XFlush(dpy());
    return 1;
}
