/* Stand-in for ole32.dll, the Windows Mobile COM library: GUID creation, and object creation for a
 * device on which no COM class (Pocket Outlook included) is registered. Mono's own COM interop
 * calls CoCreateInstance here too when a [ComImport] coclass is created with new. */
#include "device.h"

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
	*ppv = NULL;
	return REGDB_E_CLASSNOTREG;
}
