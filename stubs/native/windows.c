/*
 * Stand-in for the few Windows API functions the program imports from
 * kernel32.dll, setupapi.dll and User32.dll (Windows_DLL.cs, MainForm.cs).
 * The program's config maps those DLL names onto this library with Mono
 * dllmap entries.
 *
 * kernel32: LoadLibrary, GetProcAddress and FreeLibrary over dlopen, and the
 *   performance counter over CLOCK_MONOTONIC.
 * setupapi: a simulated list of present devices, holding the eight Bt878
 *   video functions of the simulated capture cards and a few other devices.
 * user32:   SendMessage, handed through the embedding API that the mono
 *   executable exports to the DirectShow stand-in assembly
 *   (StandIn.User32.SendMessage, stubs/DirectShowLib/User32.cs), which
 *   delivers it through Mono's own window layer on the window's thread.
 *
 * Win32 BOOL results are ints; failing setupapi calls leave the Win32 error
 * code in errno, which Mono saves for Marshal.GetLastWin32Error().
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define TRUE 1
#define FALSE 0

/* ---- the program's folder ---- */

/* Returns, in a new string, the path of the file name in the folder this
   library was loaded from, which is the program's folder; NULL if that
   folder is not known. */
static char *in_own_folder(const char *name)
{
    Dl_info self;
    const char *slash;
    size_t dir;
    char *path;

    if (dladdr((void *)in_own_folder, &self) == 0 || self.dli_fname == NULL)
        return NULL;
    slash = strrchr(self.dli_fname, '/');
    if (slash == NULL)
        return NULL;
    dir = (size_t)(slash - self.dli_fname) + 1;
    path = malloc(dir + strlen(name) + 1);
    if (path == NULL)
        return NULL;
    memcpy(path, self.dli_fname, dir);
    strcpy(path + dir, name);
    return path;
}

/* ---- kernel32: libraries ---- */

/* Opens a library as Windows' LoadLibrary finds it: a bare name is looked
   for first in the program's folder, then as given. */
void *LoadLibrary(const char *name)
{
    void *lib;

    if (name == NULL)
        return NULL;
    if (strchr(name, '/') == NULL) {
        char *path = in_own_folder(name);
        lib = path != NULL ? dlopen(path, RTLD_NOW) : NULL;
        free(path);
        if (lib != NULL)
            return lib;
    }
    return dlopen(name, RTLD_NOW);
}

void *GetProcAddress(void *lib, const char *name)
{
    if (lib == NULL || name == NULL)
        return NULL;
    return dlsym(lib, name);
}

int FreeLibrary(void *lib)
{
    if (lib == NULL)
        return FALSE;
    return dlclose(lib) == 0;
}

/* ---- kernel32: performance counter ---- */

/* Ticks of 100 ns, as on Windows. The program receives the 64-bit integers
   in doubles and only subtracts and divides them; the bit patterns keep
   those ratios while the count stays below 2^52 (14 years of uptime). */
#define TICKS_PER_SECOND 10000000

int QueryPerformanceCounter(int64_t *count)
{
    struct timespec now;

    clock_gettime(CLOCK_MONOTONIC, &now);
    *count = (int64_t)now.tv_sec * TICKS_PER_SECOND + now.tv_nsec / 100;
    return TRUE;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = TICKS_PER_SECOND;
    return TRUE;
}

/* ---- setupapi: simulated device list ---- */

#define ERROR_INVALID_HANDLE       6
#define ERROR_INVALID_DATA         13
#define ERROR_INVALID_PARAMETER    87
#define ERROR_INSUFFICIENT_BUFFER  122
#define ERROR_NO_MORE_ITEMS        259
#define ERROR_INVALID_USER_BUFFER  1784

#define SPDRP_HARDWAREID  1
#define REG_MULTI_SZ      7

struct sp_devinfo_data {
    uint32_t cbSize;
    unsigned char ClassGuid[16];
    uint32_t DevInst;               /* member index + 1 */
    uintptr_t Reserved;
};

/* Each hardware id list is a multi-sz: every string ends in '\0' in the
   literal, and the literal's own terminating '\0' ends the list, so sizeof
   is the size of the whole list.

   GetDevicePortCount (RTV_WDM.cs) counts a device whose FIRST hardware id
   matches. For any other list it reads on from the first string's length
   plus 2; the lists below have two strings or more, so those reads stay
   inside the list. */
#define BT878_VIDEO "PCI\\VEN_109E&DEV_036E&SUBSYS_00000000&REV_11\0" \
                    "PCI\\VEN_109E&DEV_036E\0"
#define BT878_AUDIO "PCI\\VEN_109E&DEV_0878&SUBSYS_00000000&REV_11\0" \
                    "PCI\\VEN_109E&DEV_0878\0"
#define HOST_BRIDGE "PCI\\VEN_8086&DEV_1237&SUBSYS_00000000&REV_02\0" \
                    "PCI\\VEN_8086&DEV_1237\0"
#define PCI_BUS     "ACPI\\PNP0A03\0" "*PNP0A03\0"
#define DEVICE(ids) { ids, sizeof(ids) }
#define NO_IDS      { NULL, 0 }

static const struct device {
    const char *ids;                /* NULL: the device has no hardware id */
    uint32_t size;
} devices[] = {
    DEVICE(PCI_BUS),
    DEVICE(HOST_BRIDGE),
    NO_IDS,
    /* the DirectShow card: four Bt878 chips, video and audio function */
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    /* the driver (WDM) card: the same */
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
    DEVICE(BT878_VIDEO), DEVICE(BT878_AUDIO),
};

#define DEVICE_COUNT (sizeof(devices) / sizeof(devices[0]))

/* The handle of every device list: any token that is neither NULL nor -1. */
static const char device_list_token;
#define DEVICE_LIST ((void *)&device_list_token)

static int fail(int error)
{
    errno = error;
    return FALSE;
}

void *SetupDiGetClassDevs(const void *class_guid, uint32_t enumerator,
                          void *parent, uint32_t flags)
{
    (void)class_guid;
    (void)enumerator;
    (void)parent;
    (void)flags;
    return DEVICE_LIST;
}

int SetupDiEnumDeviceInfo(void *list, uint32_t index,
                          struct sp_devinfo_data *data)
{
    if (list != DEVICE_LIST)
        return fail(ERROR_INVALID_HANDLE);
    if (data == NULL || data->cbSize != sizeof(*data))
        return fail(ERROR_INVALID_USER_BUFFER);
    if (index >= DEVICE_COUNT)
        return fail(ERROR_NO_MORE_ITEMS);
    memset(data->ClassGuid, 0, sizeof(data->ClassGuid));
    data->DevInst = index + 1;
    data->Reserved = 0;
    return TRUE;
}

int SetupDiGetDeviceRegistryProperty(void *list, struct sp_devinfo_data *data,
                                     uint32_t property, uint32_t *type,
                                     void *buffer, uint32_t size,
                                     uint32_t *required)
{
    const struct device *dev;

    if (list != DEVICE_LIST)
        return fail(ERROR_INVALID_HANDLE);
    if (data == NULL || data->cbSize != sizeof(*data))
        return fail(ERROR_INVALID_USER_BUFFER);
    if (data->DevInst == 0 || data->DevInst > DEVICE_COUNT)
        return fail(ERROR_INVALID_PARAMETER);
    dev = &devices[data->DevInst - 1];

    if (property != SPDRP_HARDWAREID || dev->ids == NULL) {
        /* Windows leaves the buffer alone here; an empty list keeps a
           caller that reads it anyway from running past its end. */
        if (buffer != NULL && size > 0)
            *(char *)buffer = '\0';
        return fail(ERROR_INVALID_DATA);
    }
    if (type != NULL)
        *type = REG_MULTI_SZ;
    if (required != NULL)
        *required = dev->size;
    if (buffer == NULL || size < dev->size)
        return fail(ERROR_INSUFFICIENT_BUFFER);
    memcpy(buffer, dev->ids, dev->size);
    return TRUE;
}

int SetupDiDestroyDeviceInfoList(void *list)
{
    if (list != DEVICE_LIST)
        return fail(ERROR_INVALID_HANDLE);
    return TRUE;
}

/* ---- user32: SendMessage through the stand-in assembly ---- */

/* The few parts of Mono's embedding API used here; the mono executable
   exports them. */
typedef struct MonoAssembly MonoAssembly;
typedef struct MonoImage MonoImage;
typedef struct MonoClass MonoClass;
typedef struct MonoMethod MonoMethod;
typedef struct MonoObject MonoObject;
typedef struct MonoDomain MonoDomain;

MonoAssembly *mono_assembly_load_with_partial_name(const char *name,
                                                   int *status);
MonoImage *mono_assembly_get_image(MonoAssembly *assembly);
MonoClass *mono_class_from_name(MonoImage *image, const char *name_space,
                                const char *name);
MonoMethod *mono_class_get_method_from_name(MonoClass *klass,
                                            const char *name, int params);
MonoObject *mono_runtime_invoke(MonoMethod *method, void *obj, void **params,
                                MonoObject **exc);
void *mono_object_unbox(MonoObject *obj);
MonoDomain *mono_domain_get(void);
MonoDomain *mono_get_root_domain(void);
void *mono_thread_attach(MonoDomain *domain);

/* static IntPtr StandIn.User32.SendMessage(IntPtr hWnd, int msg,
   IntPtr wParam, IntPtr lParam), in DirectShowLib.dll, which the program
   has loaded by then. */
static MonoMethod *standin_send;
static pthread_once_t standin_once = PTHREAD_ONCE_INIT;

static void find_standin_send(void)
{
    MonoAssembly *standin;
    MonoClass *user32;

    standin = mono_assembly_load_with_partial_name("DirectShowLib", NULL);
    if (standin == NULL)
        return;
    user32 = mono_class_from_name(mono_assembly_get_image(standin),
                                  "StandIn", "User32");
    if (user32 == NULL)
        return;
    standin_send = mono_class_get_method_from_name(user32, "SendMessage", 4);
}

/* On the window's own thread the window procedure runs at once and its
   result comes back. From any other thread the message is handled on the
   window's thread while the sender waits for the result, as on Windows, but
   for a second at most: then it returns 0 and the message is dropped, since
   a UI thread blocked in Thread.Join on the sender handles no messages under
   Mono. */
int SendMessage(void *hwnd, int msg, int wparam, int lparam)
{
    intptr_t wp = wparam, lp = lparam;
    void *args[4] = { &hwnd, &msg, &wp, &lp };
    MonoObject *result, *exc = NULL;

    if (mono_domain_get() == NULL)
        mono_thread_attach(mono_get_root_domain());
    pthread_once(&standin_once, find_standin_send);
    if (standin_send == NULL)
        return 0;
    result = mono_runtime_invoke(standin_send, NULL, args, &exc);
    if (exc != NULL || result == NULL)
        return 0;
    return (int)*(intptr_t *)mono_object_unbox(result);
}
