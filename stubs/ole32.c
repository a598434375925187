/*
 * Stand-in for the native COM runtime (ole32.dll) under Mono on Linux: a class-object table for
 * CoRegisterClassObject and CoCreateInstance, and the connection-point forwarding proxy that lets
 * the engine stand-in hand out a real RCW (DESIGN.md, facts 1, 2 and 5). Built as libole32.so.
 */
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef int32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct Unknown { void **vtbl; } Unknown;
typedef HRESULT (*QueryFn)(Unknown *, const GUID *, void **);
typedef uint32_t (*RefFn)(Unknown *);
typedef HRESULT (*CreateFn)(Unknown *, Unknown *, const GUID *, void **);

#define REGDB_E_CLASSNOTREG ((HRESULT) 0x80040154)
#define E_NOINTERFACE ((HRESULT) 0x80004002)
#define MAX_CLASSES 16

static const GUID IID_IUnknown = { 0, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IClassFactory = { 1, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IConnectionPoint = { 0xB196B286, 0xBAB4, 0x101A, { 0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07 } };

static struct { GUID clsid; Unknown *factory; } classes[MAX_CLASSES];
static int class_count;

#define CALL(obj, type, slot) ((type) (obj)->vtbl[slot])

HRESULT CoRegisterClassObject(const GUID *clsid, Unknown *factory, uint32_t context, uint32_t flags, uint32_t *cookie)
{
    if (class_count == MAX_CLASSES)
        return (HRESULT) 0x80004005;
    CALL(factory, RefFn, 1)(factory);
    classes[class_count].clsid = *clsid;
    classes[class_count].factory = factory;
    *cookie = ++class_count;
    return 0;
}

HRESULT CoCreateInstance(const GUID *clsid, Unknown *outer, uint32_t context, const GUID *iid, void **result)
{
    *result = NULL;
    for (int i = 0; i < class_count; i++) {
        if (memcmp(&classes[i].clsid, clsid, sizeof(GUID)) != 0)
            continue;
        Unknown *factory, *object;
        HRESULT hr = CALL(classes[i].factory, QueryFn, 0)(classes[i].factory, &IID_IClassFactory, (void **) &factory);
        if (hr < 0)
            return hr;
        hr = CALL(factory, CreateFn, 3)(factory, outer, &IID_IUnknown, (void **) &object);
        CALL(factory, RefFn, 2)(factory);
        if (hr < 0)
            return hr;
        hr = CALL(object, QueryFn, 0)(object, iid, result);
        CALL(object, RefFn, 2)(object);
        return hr;
    }
    return REGDB_E_CLASSNOTREG;
}

/* The proxy: answers IUnknown and IConnectionPoint itself, forwards slots 3..7 to the target. */
typedef struct Proxy { void **vtbl; int32_t count; Unknown *target; } Proxy;

static HRESULT proxy_query(Proxy *self, const GUID *iid, void **result)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) && memcmp(iid, &IID_IConnectionPoint, sizeof(GUID))) {
        *result = NULL;
        return E_NOINTERFACE;
    }
    __atomic_add_fetch(&self->count, 1, __ATOMIC_SEQ_CST);
    *result = self;
    return 0;
}

static uint32_t proxy_add_ref(Proxy *self)
{
    return __atomic_add_fetch(&self->count, 1, __ATOMIC_SEQ_CST);
}

static uint32_t proxy_release(Proxy *self)
{
    int32_t count = __atomic_sub_fetch(&self->count, 1, __ATOMIC_SEQ_CST);
    if (count == 0) {
        CALL(self->target, RefFn, 2)(self->target);
        free(self);
    }
    return count;
}

typedef HRESULT (*PtrFn)(Unknown *, void *);
typedef HRESULT (*AdviseFn)(Unknown *, void *, uint32_t *);
typedef HRESULT (*CookieFn)(Unknown *, uint32_t);

static HRESULT proxy_get_interface(Proxy *self, GUID *iid) { return CALL(self->target, PtrFn, 3)(self->target, iid); }
static HRESULT proxy_get_container(Proxy *self, void **container) { return CALL(self->target, PtrFn, 4)(self->target, container); }
static HRESULT proxy_advise(Proxy *self, void *sink, uint32_t *cookie) { return CALL(self->target, AdviseFn, 5)(self->target, sink, cookie); }
static HRESULT proxy_unadvise(Proxy *self, uint32_t cookie) { return CALL(self->target, CookieFn, 6)(self->target, cookie); }
static HRESULT proxy_enum(Proxy *self, void **connections) { return CALL(self->target, PtrFn, 7)(self->target, connections); }

static void *proxy_vtbl[] = {
    proxy_query, proxy_add_ref, proxy_release,
    proxy_get_interface, proxy_get_container, proxy_advise, proxy_unadvise, proxy_enum
};

/* Takes a reference on target (an IConnectionPoint pointer) and returns the proxy with count 1. */
Proxy *CreateConnectionPointProxy(Unknown *target)
{
    Proxy *proxy = malloc(sizeof(Proxy));
    proxy->vtbl = proxy_vtbl;
    proxy->count = 1;
    proxy->target = target;
    CALL(target, RefFn, 1)(target);
    return proxy;
}
