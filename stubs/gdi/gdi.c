/* Stand-in for Windows GDI (not the real thing): the eight calls XBeeDisplay's DrawText/DrawBitmap make,
   user32 GetDC/ReleaseDC and gdi32 CreateCompatibleDC/SelectObject/CreateDIBSection/BitBlt/DeleteDC/
   DeleteObject, done on libgdiplus. Built to libgdi.so; Fentetor.ZigBee.dll.config maps "user32.dll" and
   "gdi32.dll" to it.
   - An HBITMAP is a libgdiplus GpBitmap* (what Mono's Bitmap.GetHbitmap gives and Image.FromHbitmap takes).
   - A DC is a small struct holding the selected bitmap; GetDC(NULL) gives a DC with none.
   - CreateDIBSection takes a 1 bpp BITMAPINFO only (as the caller passes): *bits gets the DIB's own bits
     in the Windows layout (rows padded to 4 bytes, MSB leftmost, bottom-up for a positive height), and the
     HBITMAP is a 32bpp ARGB GpBitmap that shows those bits as their palette colours (BitBlt updates it
     after writing the bits). Not a 1bpp-indexed GpBitmap: libgdiplus ignores an ImageAttributes colour key
     on indexed images (checked), and the callers' Transparent option is such a key.
   - BitBlt does SRCCOPY only, into a DIB section, clipped to both bitmaps. Rule for the 1-bit DIB: each
     source pixel becomes the palette entry nearer to it by squared RGB distance (alpha ignored, as GDI
     does); with the palette the caller gives (0 black, 1 white) that is the nearer of black and white,
     i.e. black when R+G+B < 382.5, white otherwise. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

/* The flat GDI+ API of libgdiplus (it ships no header). */
int GdipCreateBitmapFromScan0(int32_t width, int32_t height, int32_t stride, int32_t format, uint8_t *scan0, void **bitmap);
int GdipBitmapGetPixel(void *bitmap, int32_t x, int32_t y, uint32_t *argb);
int GdipBitmapSetPixel(void *bitmap, int32_t x, int32_t y, uint32_t argb);
int GdipGetImageWidth(void *image, uint32_t *width);
int GdipGetImageHeight(void *image, uint32_t *height);
int GdipDisposeImage(void *image);
#define PixelFormat32bppARGB 0x0026200A
#define SRCCOPY 0x00CC0020

typedef struct { void *bitmap; } DC;
typedef struct Dib { struct Dib *next; void *bitmap; uint8_t *bits; int32_t width, height, stride, bottomUp; uint32_t colors[2]; } Dib;

static Dib *dibs;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static Dib *find(void *bitmap)
{
    Dib *d;
    for (d = dibs; d != NULL && d->bitmap != bitmap; d = d->next) { }
    return d;
}

/* Row y (from the top) of the DIB's bits, in their Windows row order. */
static uint8_t *row(Dib *d, int32_t y)
{
    return d->bits + (d->bottomUp ? d->height - 1 - y : y) * d->stride;
}

/* Shows the DIB's bits in its GpBitmap as opaque palette colours. */
static void sync(Dib *d)
{
    int32_t x, y;
    for (y = 0; y < d->height; y++)
        for (x = 0; x < d->width; x++)
            GdipBitmapSetPixel(d->bitmap, x, y, 0xFF000000 | d->colors[(row(d, y)[x / 8] >> (7 - x % 8)) & 1]);
}

void *GetDC(void *hwnd)
{
    return calloc(1, sizeof(DC));
}

int ReleaseDC(void *hwnd, void *hdc)
{
    free(hdc);
    return 1;
}

void *CreateCompatibleDC(void *hdc)
{
    return calloc(1, sizeof(DC));
}

int DeleteDC(void *hdc)
{
    free(hdc);
    return 1;
}

void *SelectObject(void *hdc, void *obj)
{
    void *old = ((DC *)hdc)->bitmap;
    ((DC *)hdc)->bitmap = obj;
    return old;
}

/* bmi: BITMAPINFOHEADER (Width at 4, Height at 8, BitCount at 14, ClrUsed at 32) then RGBQUADs at 40. */
void *CreateDIBSection(void *hdc, const uint8_t *bmi, uint32_t usage, void **bits, void *section, uint32_t offset)
{
    Dib *d;
    int32_t width, height;
    memcpy(&width, bmi + 4, 4);
    memcpy(&height, bmi + 8, 4);
    *bits = NULL;
    if (*(const uint16_t *)(bmi + 14) != 1 || width <= 0 || height == 0) return NULL;
    d = calloc(1, sizeof(Dib));
    d->width = width;
    d->height = height > 0 ? height : -height;
    d->bottomUp = height > 0;
    d->stride = (width + 31) / 32 * 4;
    memcpy(d->colors, bmi + 40, 8);
    d->bits = calloc(d->height, d->stride);
    if (GdipCreateBitmapFromScan0(d->width, d->height, 0, PixelFormat32bppARGB, NULL, &d->bitmap) != 0) {
        free(d->bits);
        free(d);
        return NULL;
    }
    sync(d);
    pthread_mutex_lock(&lock);
    d->next = dibs;
    dibs = d;
    pthread_mutex_unlock(&lock);
    *bits = d->bits;
    return d->bitmap;
}

static int32_t distance(uint32_t a, uint32_t b)
{
    int32_t r = (int32_t)((a >> 16) & 0xFF) - (int32_t)((b >> 16) & 0xFF);
    int32_t g = (int32_t)((a >> 8) & 0xFF) - (int32_t)((b >> 8) & 0xFF);
    int32_t bl = (int32_t)(a & 0xFF) - (int32_t)(b & 0xFF);
    return r * r + g * g + bl * bl;
}

int BitBlt(void *hdcDst, int32_t xDst, int32_t yDst, int32_t w, int32_t h, void *hdcSrc, int32_t xSrc, int32_t ySrc, int32_t rop)
{
    Dib *d;
    uint32_t sw, sh, argb;
    int32_t x, y, dx, dy, sx, sy;
    uint8_t *p;
    pthread_mutex_lock(&lock);
    d = find(((DC *)hdcDst)->bitmap);
    pthread_mutex_unlock(&lock);
    if (rop != SRCCOPY || d == NULL || ((DC *)hdcSrc)->bitmap == NULL) return 0;
    GdipGetImageWidth(((DC *)hdcSrc)->bitmap, &sw);
    GdipGetImageHeight(((DC *)hdcSrc)->bitmap, &sh);
    for (y = 0; y < h; y++)
        for (x = 0; x < w; x++) {
            dx = xDst + x; dy = yDst + y; sx = xSrc + x; sy = ySrc + y;
            if (dx < 0 || dy < 0 || dx >= d->width || dy >= d->height || sx < 0 || sy < 0 || sx >= (int32_t)sw || sy >= (int32_t)sh) continue;
            GdipBitmapGetPixel(((DC *)hdcSrc)->bitmap, sx, sy, &argb);
            p = row(d, dy) + dx / 8;
            if (distance(argb, d->colors[1]) < distance(argb, d->colors[0])) *p |= 0x80 >> (dx % 8);
            else *p &= ~(0x80 >> (dx % 8));
        }
    sync(d);
    return 1;
}

int DeleteObject(void *obj)
{
    Dib *d, **link;
    pthread_mutex_lock(&lock);
    for (link = &dibs; *link != NULL && (*link)->bitmap != obj; link = &(*link)->next) { }
    d = *link;
    if (d != NULL) *link = d->next;
    pthread_mutex_unlock(&lock);
    if (d != NULL) {
        free(d->bits);
        free(d);
    }
    return GdipDisposeImage(obj) == 0;
}
