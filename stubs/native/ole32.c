/*
 * Stand-in for ole32.dll, the COM runtime, as far as Mono needs it for the
 * managed DirectShow stand-in.
 *
 * Mono creates an object of a class that derives from a [ComImport] class
 * (StandIn.ComBase) as a COM object: it calls CoCreateInstance for the base
 * class and keeps the IUnknown it gets. Everything else about such an object
 * is managed. CoCreateInstance here hands out a bare reference-counted
 * IUnknown for any class. (Mono 6.8 calls its Release only when the process
 * ends, if at all, not on Marshal.ReleaseComObject nor when the object is
 * collected, so the 16 bytes of each object stay allocated.)
 *
 * When this library loads, it also registers the constructor of
 * StandIn.ComBase as a no-op internal call, so that Mono does not warn that
 * it cannot resolve it.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;

#define S_OK                   ((HRESULT)0)
#define E_NOINTERFACE          ((HRESULT)0x80004002)
#define E_POINTER              ((HRESULT)0x80004003)
#define E_OUTOFMEMORY          ((HRESULT)0x8007000E)
#define CLASS_E_NOAGGREGATION  ((HRESULT)0x80040110)

typedef struct {
    uint32_t data1;
    uint16_t data2, data3;
    uint8_t data4[8];
} GUID;

/* {00000000-0000-0000-C000-000000000046} */
static const GUID IID_IUnknown = {
    0x00000000, 0x0000, 0x0000, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 }
};

/* ---- a bare IUnknown ---- */

struct object;

struct unknown_vtbl {
    HRESULT (*QueryInterface)(struct object *self, const GUID *iid,
                              void **out);
    uint32_t (*AddRef)(struct object *self);
    uint32_t (*Release)(struct object *self);
};

struct object {
    const struct unknown_vtbl *vtbl;
    uint32_t refs;
};

static uint32_t add_ref(struct object *self)
{
    return __atomic_add_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);
}

/* Mono may release from any thread (its finalizer thread, at the end), so
   the count is changed atomically. */
static uint32_t release(struct object *self)
{
    uint32_t refs = __atomic_sub_fetch(&self->refs, 1, __ATOMIC_SEQ_CST);

    if (refs == 0)
        free(self);
    return refs;
}

/* Only IUnknown is answered: Mono asks through QueryInterface whether the
   object can be cast to a type it does not implement in managed code, and
   that must fail. */
static HRESULT query_interface(struct object *self, const GUID *iid,
                               void **out)
{
    if (out == NULL || iid == NULL)
        return E_POINTER;
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) != 0) {
        *out = NULL;
        return E_NOINTERFACE;
    }
    add_ref(self);
    *out = self;
    return S_OK;
}

static const struct unknown_vtbl unknown_vtbl = {
    query_interface, add_ref, release
};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context,
                         const GUID *iid, void **out)
{
    struct object *obj;
    HRESULT hr;

    (void)clsid;
    (void)context;
    if (out == NULL)
        return E_POINTER;
    *out = NULL;
    if (outer != NULL)
        return CLASS_E_NOAGGREGATION;
    obj = malloc(sizeof(*obj));
    if (obj == NULL)
        return E_OUTOFMEMORY;
    obj->vtbl = &unknown_vtbl;
    obj->refs = 1;
    hr = query_interface(obj, iid, out);
    release(obj);
    return hr;
}

/* ---- the constructor of StandIn.ComBase ---- */

/* Exported by the mono executable; weak, so that loading this library
   outside Mono does nothing. */
void mono_add_internal_call(const char *name, const void *method)
    __attribute__((weak));

static void combase_ctor(void *self)
{
    (void)self;
}

__attribute__((constructor))
static void register_combase_ctor(void)
{
    if (mono_add_internal_call != NULL)
        mono_add_internal_call("StandIn.ComBase::.ctor",
                               (const void *)combase_ctor);
}
