/*
 * Stand-in for Windows' COM library (ole32), which can't be had here. A Mono built with COM
 * interop calls CoCreateInstance when the library creates a COM class by its CLSID; that Mono
 * aborts on any failure there, so no "class not registered" can be given back. Instead each call
 * makes an object that answers E_NOINTERFACE to every interface asked, so the cast that follows
 * fails as it would for a class that is not there. Built by .ci/run; found through LD_LIBRARY_PATH.
 */
#include <stdlib.h>

typedef struct Unknown
{
    void **vtable;
    unsigned int references;
} Unknown;

static int QueryInterface(Unknown *self, const void *iid, void **out)
{
    *out = 0;
    return (int)0x80004002;
}

static unsigned int AddRef(Unknown *self)
{
    return ++self->references;
}

static unsigned int Release(Unknown *self)
{
    unsigned int left = --self->references;
    if (left == 0)
        free(self);
    return left;
}

static void *vtable[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release };

int CoCreateInstance(const void *clsid, void *outer, unsigned int context, const void *iid, void **out)
{
    Unknown *unknown = malloc(sizeof(Unknown));
    unknown->vtable = vtable;
    unknown->references = 1;
    *out = unknown;
    return 0;
}
