/* Stand-in for ole32.dll's CoCreateInstance under Mono, written for this project: there is no COM
   here, so Mono's activation of a COM class (266 creates Word by its CLSID) ends in this function,
   which asks the managed Word stand-in beside it (Microsoft.Office.Interop.Word.dll, its
   ComServer class) for the object, through Mono's embedding API of the running process. A class
   the stand-in does not know is not registered (REGDB_E_CLASSNOTREG), as on a machine without it. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct _MonoDomain MonoDomain;
typedef struct _MonoAssembly MonoAssembly;
typedef struct _MonoImage MonoImage;
typedef struct _MonoClass MonoClass;
typedef struct _MonoMethod MonoMethod;
typedef struct _MonoObject MonoObject;

extern MonoDomain *mono_domain_get(void);
extern void *mono_thread_attach(MonoDomain *domain);
extern MonoAssembly *mono_domain_assembly_open(MonoDomain *domain, const char *name);
extern MonoImage *mono_assembly_get_image(MonoAssembly *assembly);
extern MonoClass *mono_class_from_name(MonoImage *image, const char *name_space, const char *name);
extern MonoMethod *mono_class_get_method_from_name(MonoClass *klass, const char *name, int param_count);
extern MonoObject *mono_runtime_invoke(MonoMethod *method, void *obj, void **params, MonoObject **exc);
extern void *mono_object_unbox(MonoObject *obj);

#define REGDB_E_CLASSNOTREG ((int32_t)0x80040154)
#define E_FAIL ((int32_t)0x80004005)

int32_t CoCreateInstance(const void *clsid, void *outer, uint32_t context, const void *iid, void **result)
{
    Dl_info info;
    char path[4096];
    MonoDomain *domain = mono_domain_get();
    MonoAssembly *assembly;
    MonoClass *server;
    MonoMethod *create;
    MonoObject *exception = NULL;
    MonoObject *created;
    void *args[2];
    char *slash;

    (void)outer;
    (void)context;
    *result = NULL;
    if (domain == NULL || dladdr((void *)CoCreateInstance, &info) == 0 || strlen(info.dli_fname) >= sizeof(path) - 40)
    {
        return REGDB_E_CLASSNOTREG;
    }

    strcpy(path, info.dli_fname);
    slash = strrchr(path, '/');
    strcpy(slash == NULL ? path : slash + 1, "Microsoft.Office.Interop.Word.dll");
    mono_thread_attach(domain);
    assembly = mono_domain_assembly_open(domain, path);
    server = assembly == NULL ? NULL : mono_class_from_name(mono_assembly_get_image(assembly), "Microsoft.Office.Interop.Word", "ComServer");
    create = server == NULL ? NULL : mono_class_get_method_from_name(server, "CreateInstance", 2);
    if (create == NULL)
    {
        return REGDB_E_CLASSNOTREG;
    }

    args[0] = (void *)clsid;
    args[1] = (void *)iid;
    created = mono_runtime_invoke(create, NULL, args, &exception);
    if (exception != NULL || created == NULL)
    {
        return E_FAIL;
    }

    *result = *(void **)mono_object_unbox(created);
    return *result == NULL ? REGDB_E_CLASSNOTREG : 0;
}
