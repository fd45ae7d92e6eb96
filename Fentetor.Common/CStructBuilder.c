/* Native half of Fentetor.Common.StructBuilder: zero-filled memory blocks addressed by handle.
   Built to libCStructBuilder.so (DllImport "CStructBuilder.dll"). Handles are kept in a list of
   live blocks, so a second Delete of the same handle (Destroy called twice) does nothing. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

typedef struct Block { struct Block *next; int32_t size; uint8_t data[]; } Block;

static Block *live;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static Block *find(void *h)
{
    Block *b;
    for (b = live; b != NULL && b != h; b = b->next) { }
    return b;
}

/* Clamps [start, start+len) to the block; returns the bytes that fit. */
static int32_t fit(Block *b, int32_t start, int32_t len)
{
    if (b == NULL || start < 0 || len <= 0 || start >= b->size) return 0;
    return len < b->size - start ? len : b->size - start;
}

void *Create(int32_t size)
{
    Block *b = calloc(1, sizeof(Block) + (size > 0 ? size : 0));
    if (b == NULL) return NULL;
    b->size = size > 0 ? size : 0;
    pthread_mutex_lock(&lock);
    b->next = live;
    live = b;
    pthread_mutex_unlock(&lock);
    return b;
}

void Delete(void *h)
{
    Block **p;
    pthread_mutex_lock(&lock);
    for (p = &live; *p != NULL; p = &(*p)->next)
        if (*p == h) { Block *b = *p; *p = b->next; free(b); break; }
    pthread_mutex_unlock(&lock);
}

void Set(void *h, int32_t start, const uint8_t *data, int32_t len)
{
    pthread_mutex_lock(&lock);
    Block *b = find(h);
    int32_t n = fit(b, start, len);
    if (n > 0) memcpy(b->data + start, data, n);
    pthread_mutex_unlock(&lock);
}

void Get(void *h, int32_t start, int32_t len, uint8_t *dst)
{
    pthread_mutex_lock(&lock);
    Block *b = find(h);
    int32_t n = fit(b, start, len);
    if (n > 0) memcpy(dst, b->data + start, n);
    pthread_mutex_unlock(&lock);
}

/* Stores the address of the other block's bytes (pointer width of this machine, clamped). */
void Set_Pointer(void *h, int32_t start, void *other)
{
    pthread_mutex_lock(&lock);
    Block *b = find(h), *o = find(other);
    void *addr = o != NULL ? (void *)o->data : NULL;
    int32_t n = fit(b, start, (int32_t)sizeof(void *));
    if (n > 0) memcpy(b->data + start, &addr, n);
    pthread_mutex_unlock(&lock);
}

void *Get_Pointer(void *h, int32_t start)
{
    void *addr = NULL;
    pthread_mutex_lock(&lock);
    Block *b = find(h);
    int32_t n = fit(b, start, (int32_t)sizeof(void *));
    if (n > 0) memcpy(&addr, b->data + start, n);
    pthread_mutex_unlock(&lock);
    return addr;
}
