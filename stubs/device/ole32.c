/* Stand-in for ole32.dll, the Windows Mobile COM library: GUID creation, and object creation for a
 * device on which one COM class is registered: Pocket Outlook's CPOutlookApp, served by the
 * pimstore.dll stand-in (lib/libpimstore.so, loaded here). Mono's own COM interop calls
 * CoCreateInstance here too when a [ComImport] coclass is created with new. */
#include "device.h"
#include <dlfcn.h>

#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define E_FAIL ((HRESULT)0x80004005)

/* A random (version 4, RFC 4122 variant) GUID. */
HRESULT CoCreateGuid(uint8_t *pguid)
{
	FILE *f = fopen("/dev/urandom", "rb");
	size_t n = f ? fread(pguid, 1, 16, f) : 0;
	if (f)
		fclose(f);
	if (n != 16)
		return E_FAIL;
	pguid[7] = (pguid[7] & 0x0F) | 0x40; /* high byte of Data3, little-endian */
	pguid[8] = (pguid[8] & 0x3F) | 0x80;
	return 0;
}

HRESULT CoCreateInstance(const void *rclsid, void *pUnkOuter, uint32_t dwClsContext, const void *riid, void **ppv)
{
	static const uint8_t outlook_app[16] = { 0x23, 0x8F, 0x05, 0x05, 0xBE, 0x20, 0xD2, 0x11,
		0x8F, 0x18, 0x00, 0x00, 0xF8, 0x7A, 0x43, 0x35 };  /* 05058F23-20BE-11d2-8F18-0000F87A4335 */
	void *pimstore = memcmp(rclsid, outlook_app, 16) ? NULL : dlopen("libpimstore.so", RTLD_NOW);
	HRESULT (*create)(const void *, void **) = pimstore ? (HRESULT (*)(const void *, void **))dlsym(pimstore, "PimCreateApp") : NULL;
	*ppv = NULL;
	return create ? create(riid, ppv) : REGDB_E_CLASSNOTREG;
}
