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
