/* A stand-in for the Windows CE kernel (coredll.dll), not the real thing. Built to libcoredll.so
   (DllImport "coredll.dll"). It exports only the entry points the code imports: watchdog timers
   (on expiry: action 0 nothing, 1 kill the process that started the timer, 2 "device reset" =
   logged on stderr, then the process ends), events, and device files with one device, the i.MX51
   GPIO driver "PIO1:". All handles live in one table; every wait shares one lock and condition. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <signal.h>
#include <time.h>
#include <unistd.h>
#include <pthread.h>

#define MAXOBJ 256
#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu

enum { K_FREE, K_EVENT, K_WDT, K_FILE };
enum { WD_IDLE, WD_RUNNING, WD_EXPIRED };

typedef struct {
    int kind;
    int manual, signalled;                  /* events; a watchdog is signalled when it expires */
    char name[64];
    uint32_t period, wait, action, param;   /* watchdog */
    int state; pid_t pid; uint64_t due;     /* deadline (running) or action time (expired) */
} Obj;

static Obj objs[MAXOBJ];
static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t cv;
static pthread_once_t once = PTHREAD_ONCE_INIT;

static uint64_t now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (uint64_t)t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

/* Waits on cv until the monotonic time at (ms); returns nonzero on timeout. */
static int wait_until(uint64_t at)
{
    struct timespec t;
    t.tv_sec = at / 1000;
    t.tv_nsec = (at % 1000) * 1000000;
    return pthread_cond_timedwait(&cv, &mu, &t) != 0;
}

static void *watchdog_thread(void *arg);

static void init(void)
{
    pthread_condattr_t a;
    pthread_t th;
    pthread_condattr_init(&a);
    pthread_condattr_setclock(&a, CLOCK_MONOTONIC);
    pthread_cond_init(&cv, &a);
    pthread_create(&th, NULL, watchdog_thread, NULL);
    pthread_detach(th);
}

static void *new_handle(int kind, Obj **o)
{
    int i;
    for (i = 0; i < MAXOBJ; i++)
        if (objs[i].kind == K_FREE) {
            memset(&objs[i], 0, sizeof objs[i]);
            objs[i].kind = kind;
            *o = &objs[i];
            return (void *)(intptr_t)(i + 1);
        }
    return NULL;
}

static Obj *get(void *h, int kind)
{
    intptr_t i = (intptr_t)h - 1;
    if (i < 0 || i >= MAXOBJ || objs[i].kind == K_FREE) return NULL;
    return (kind == 0 || objs[i].kind == kind) ? &objs[i] : NULL;
}

/* ---- watchdog timers ---- */

static void *watchdog_thread(void *arg)
{
    (void)arg;
    pthread_mutex_lock(&mu);
    for (;;) {
        uint64_t now = now_ms(), next = UINT64_MAX;
        int i;
        for (i = 0; i < MAXOBJ; i++) {
            Obj *w = &objs[i];
            if (w->kind != K_WDT || w->state == WD_IDLE) continue;
            if (w->state == WD_RUNNING && now >= w->due) {
                w->state = WD_EXPIRED;
                w->signalled = 1;
                w->due = now + w->wait;
                pthread_cond_broadcast(&cv);
            }
            if (w->state == WD_EXPIRED && now >= w->due) {
                w->state = WD_IDLE;
                if (w->action == 0)
                    fprintf(stderr, "coredll stand-in: watchdog expired: no default action\n");
                else if (w->action == 1) {
                    fprintf(stderr, "coredll stand-in: watchdog expired: killing process %d\n", (int)w->pid);
                    kill(w->pid, SIGKILL);
                } else if (w->action == 2) {
                    fprintf(stderr, "coredll stand-in: watchdog expired: device reset (reboot param %u), ending process %d\n", w->param, (int)w->pid);
                    fflush(stderr);
                    kill(w->pid, SIGKILL);
                }
            }
            if (w->state != WD_IDLE && w->due < next) next = w->due;
        }
        if (next == UINT64_MAX) pthread_cond_wait(&cv, &mu);
        else wait_until(next);
    }
    return NULL;
}

void *CreateWatchDogTimer(const char *name, uint32_t period, uint32_t wait, uint32_t action, uint32_t param, uint32_t flags)
{
    Obj *w;
    void *h;
    (void)flags;
    pthread_once(&once, init);
    pthread_mutex_lock(&mu);
    h = new_handle(K_WDT, &w);
    if (h != NULL) {
        snprintf(w->name, sizeof w->name, "%s", name ? name : "");
        w->period = period; w->wait = wait; w->action = action; w->param = param;
        w->manual = 1;
    }
    pthread_mutex_unlock(&mu);
    return h;
}

/* Arms (start), re-arms (refresh, only while armed) or disarms (stop) a timer. */
static int32_t wdt_set(void *h, int op)
{
    Obj *w;
    pthread_mutex_lock(&mu);
    w = get(h, K_WDT);
    if (w != NULL) {
        if (op == 0) w->pid = getpid();
        if (op == 2) w->state = WD_IDLE;
        else if (op == 0 || w->state != WD_IDLE) {
            w->state = WD_RUNNING;
            w->signalled = 0;
            w->due = now_ms() + w->period;
        }
        pthread_cond_broadcast(&cv);
    }
    pthread_mutex_unlock(&mu);
    return w != NULL;
}

int32_t StartWatchDogTimer(void *h, uint32_t flags) { (void)flags; return wdt_set(h, 0); }
int32_t RefreshWatchDogTimer(void *h, uint32_t flags) { (void)flags; return wdt_set(h, 1); }
int32_t StopWatchDogTimer(void *h, uint32_t flags) { (void)flags; return wdt_set(h, 2); }

/* ---- events ---- */

void *CreateEvent(void *sa, int32_t manual, int32_t initial, const char *name)
{
    Obj *e = NULL;
    void *h = NULL;
    int i;
    (void)sa;
    pthread_once(&once, init);
    pthread_mutex_lock(&mu);
    if (name != NULL && name[0] != 0)
        for (i = 0; i < MAXOBJ; i++)
            if (objs[i].kind == K_EVENT && strncmp(objs[i].name, name, sizeof objs[i].name - 1) == 0)
                h = (void *)(intptr_t)(i + 1);
    if (h == NULL && (h = new_handle(K_EVENT, &e)) != NULL) {
        snprintf(e->name, sizeof e->name, "%s", name ? name : "");
        e->manual = manual != 0;
        e->signalled = initial != 0;
    }
    pthread_mutex_unlock(&mu);
    return h;
}

int32_t ResetEvent(void *h)
{
    Obj *e;
    pthread_mutex_lock(&mu);
    e = get(h, K_EVENT);
    if (e != NULL) e->signalled = 0;
    pthread_mutex_unlock(&mu);
    return e != NULL;
}

uint32_t WaitForSingleObject(void *h, uint32_t ms)
{
    Obj *o;
    uint32_t r = WAIT_FAILED;
    uint64_t end = now_ms() + ms;
    pthread_once(&once, init);
    pthread_mutex_lock(&mu);
    while ((o = get(h, 0)) != NULL && (o->kind == K_EVENT || o->kind == K_WDT)) {
        if (o->signalled) {
            if (!o->manual) o->signalled = 0;
            r = WAIT_OBJECT_0;
            break;
        }
        if (ms != INFINITE && now_ms() >= end) { r = WAIT_TIMEOUT; break; }
        if (ms == INFINITE) pthread_cond_wait(&cv, &mu);
        else wait_until(end);
    }
    pthread_mutex_unlock(&mu);
    return r;
}

/* ---- device files: one device, "PIO1:", the i.MX51 GPIO driver ----
   Its message is seven little-endian uint32: pin, port (0..3), mode (0 unconfigured, 1 input,
   2 output, 3 irq), block, flags, value (level), irq timeout (ms, 0 = none). State is kept per
   (port, pin). A pad group left out of the CONFIG flags gets this driver's default for it: pull-up
   100K, drive normal, open drain off, slew slow, hysteresis off, CMOS input, high output voltage.
   Input levels come from outside through PIO1_SetInputLevel (0 until set). */

#define PORTS 4
#define PINS 32
#define MSG 28
#define IOCTL_GPIO_CONFIG 0x00042008u
#define IOCTL_GPIO_WAIT_FOR_IRQ 0x0004200Cu
#define IOCTL_GPIO_RELEASE 0x00042010u
#define GPIO_OUTPUT 2
#define GPIO_IRQ 3
#define INTR_LEVEL 0x1u
#define INTR_INVER 0x2u
#define INTR_BOTH 0x10u

typedef struct { uint32_t mode, block, flags, latch, input, timeout; int pending; } Pin;
static Pin pins[PORTS][PINS];

static const uint32_t pad_groups[][2] = {   /* group bits, default bit */
    { 0x1ECu, 1u << 2 }, { 0x1E00u, 1u << 9 }, { 0x6000u, 1u << 13 }, { 0x18000u, 1u << 15 },
    { 0x60000u, 1u << 17 }, { 0x180000u, 1u << 19 }, { 0x600000u, 1u << 22 } };

static uint32_t u32(const uint8_t *b, int at) { return b[at] | b[at + 1] << 8 | b[at + 2] << 16 | (uint32_t)b[at + 3] << 24; }
static void put32(uint8_t *b, int at, uint32_t v) { int i; for (i = 0; i < 4; i++) b[at + i] = (uint8_t)(v >> 8 * i); }

/* The pin a message names, if the handle is an open "PIO1:" and the message is whole. */
static Pin *pin_of(void *h, const uint8_t *msg, uint32_t n)
{
    uint32_t pin, port;
    if (get(h, K_FILE) == NULL || msg == NULL || n < MSG) return NULL;
    pin = u32(msg, 0);
    port = u32(msg, 4);
    return port < PORTS && pin < PINS ? &pins[port][pin] : NULL;
}

static void report(Pin *p, uint8_t *msg)
{
    put32(msg, 8, p->mode);
    put32(msg, 12, p->block);
    put32(msg, 16, p->flags);
    put32(msg, 20, p->mode == GPIO_OUTPUT ? p->latch : p->input);
    put32(msg, 24, p->timeout);
}

void *CreateFile(const char *name, uint32_t access, uint32_t share, uint32_t sa, uint32_t disp, uint32_t flags, uint32_t tmpl)
{
    Obj *f;
    void *h = NULL;
    (void)access; (void)share; (void)sa; (void)disp; (void)flags; (void)tmpl;
    pthread_once(&once, init);
    pthread_mutex_lock(&mu);
    if (name != NULL && strcmp(name, "PIO1:") == 0) h = new_handle(K_FILE, &f);
    pthread_mutex_unlock(&mu);
    return h != NULL ? h : (void *)(intptr_t)-1;
}

int32_t ReadFile(void *h, uint8_t *buf, uint32_t n, uint32_t *read, uint32_t ov)
{
    Pin *p;
    (void)ov;
    pthread_mutex_lock(&mu);
    if ((p = pin_of(h, buf, n)) != NULL) {
        report(p, buf);
        *read = MSG;
    }
    pthread_mutex_unlock(&mu);
    return p != NULL;
}

int32_t WriteFile(void *h, const uint8_t *buf, uint32_t n, uint32_t *written, uint32_t ov)
{
    Pin *p;
    (void)ov;
    pthread_mutex_lock(&mu);
    if ((p = pin_of(h, buf, n)) != NULL) {
        p->latch = u32(buf, 20);
        *written = MSG;
    }
    pthread_mutex_unlock(&mu);
    return p != NULL;
}

/* Level interrupts are due while the input is at the level; edges are latched in pending. */
static int irq_due(Pin *p)
{
    if (!(p->flags & INTR_BOTH) && (p->flags & INTR_LEVEL))
        return p->input == ((p->flags & INTR_INVER) ? 0u : 1u);
    return p->pending;
}

int32_t DeviceIoControl(void *h, uint32_t code, uint8_t *in, uint32_t nin, uint8_t *out, uint32_t nout, uint32_t *ret, uint32_t ov)
{
    Pin *p;
    int32_t ok = 0;
    uint32_t i;
    (void)ov;
    pthread_mutex_lock(&mu);
    p = pin_of(h, in, nin);
    *ret = 0;
    if (p != NULL && code == IOCTL_GPIO_RELEASE) {
        p->mode = 0;
        p->pending = 0;
        ok = 1;
    } else if (p != NULL && code == IOCTL_GPIO_CONFIG && u32(in, 8) <= GPIO_IRQ) {
        p->mode = u32(in, 8);
        p->block = u32(in, 12);
        p->flags = u32(in, 16);
        for (i = 0; i < sizeof pad_groups / sizeof pad_groups[0]; i++)
            if (!(p->flags & pad_groups[i][0])) p->flags |= pad_groups[i][1];
        if (p->mode == GPIO_OUTPUT) p->latch = u32(in, 20);
        p->timeout = u32(in, 24);
        p->pending = 0;
        ok = 1;
    } else if (p != NULL && code == IOCTL_GPIO_WAIT_FOR_IRQ) {
        uint64_t end = now_ms() + p->timeout;
        while (p->mode == GPIO_IRQ && !irq_due(p) && (p->timeout == 0 || now_ms() < end)) {
            if (p->timeout == 0) pthread_cond_wait(&cv, &mu);
            else wait_until(end);
        }
        if ((ok = p->mode == GPIO_IRQ && irq_due(p))) {
            p->pending = 0;
            if (out != NULL && nout >= MSG) {
                memmove(out, in, 8);
                report(p, out);
                *ret = MSG;
            }
        }
    }
    pthread_cond_broadcast(&cv);
    pthread_mutex_unlock(&mu);
    return ok;
}

/* The stand-in's own export: sets what an input pin sees from outside; a configured edge latches
   an interrupt. */
int32_t PIO1_SetInputLevel(uint32_t port, uint32_t pin, uint32_t level)
{
    Pin *p;
    uint32_t old;
    if (port >= PORTS || pin >= PINS) return 0;
    pthread_once(&once, init);
    pthread_mutex_lock(&mu);
    p = &pins[port][pin];
    old = p->input;
    p->input = level != 0;
    if (p->mode == GPIO_IRQ && old != p->input && ((p->flags & INTR_BOTH) ||
            (!(p->flags & INTR_LEVEL) && p->input == ((p->flags & INTR_INVER) ? 0u : 1u))))
        p->pending = 1;
    pthread_cond_broadcast(&cv);
    pthread_mutex_unlock(&mu);
    return 1;
}

int32_t CloseHandle(void *h)
{
    Obj *o;
    pthread_mutex_lock(&mu);
    o = get(h, 0);
    if (o != NULL) o->kind = K_FREE;
    pthread_cond_broadcast(&cv);
    pthread_mutex_unlock(&mu);
    return o != NULL;
}
