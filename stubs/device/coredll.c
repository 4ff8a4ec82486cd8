/* Stand-in for coredll.dll, the Windows Mobile core system library: the TAPI line functions with one
 * line, "Cellular Line", whose address is the device's own number (device file "phone-number", UTF-8,
 * one line); performance counter; module file name; local memory; key input; system parameters (device
 * file "platform"); the device's unique id; and the message functions of a device that has no windows.
 * Parameters follow the library's declarations as Mono marshals them on x86_64: int is 32 bits,
 * IntPtr 64 bits. */
#define _GNU_SOURCE
#include "device.h"
#include <time.h>
#include <unistd.h>
#include <strings.h>

#define LINEERR_STRUCTURETOOSMALL ((int32_t)0x8000004D)
#define STRINGFORMAT_UNICODE 3
#define TAPI_VERSION 0x00020000
#define LINEDEVCAPS_FIXED 252     /* LINEDEVCAPS up to dwDeviceClassesOffset (TAPI 2.0) */
#define LINEADDRESSCAPS_FIXED 228 /* LINEADDRESSCAPS up to dwAvailableMediaModes (TAPI 2.0) */

/* Converts UTF-8 to at most max - 1 UTF-16 units plus a terminator; returns the units written. */
static size_t utf8_to_16(const char *s, WCHAR16 *out, size_t max)
{
	const unsigned char *p = (const unsigned char *)s;
	size_t n = 0;
	while (*p && n + 1 < max) {
		uint32_t c = *p++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		if (more)
			c &= 0x3F >> more;
		for (; more && (*p & 0xC0) == 0x80; more--)
			c = (c << 6) | (*p++ & 0x3F);
		if (c >= 0x10000) {
			if (n + 2 >= max)
				break;
			c -= 0x10000;
			out[n++] = 0xD800 | (c >> 10);
			c = 0xDC00 | (c & 0x3FF);
		}
		out[n++] = (WCHAR16)c;
	}
	out[n] = 0;
	return n;
}

static void put32(uint8_t *buf, size_t offset, uint32_t value)
{
	memcpy(buf + offset, &value, 4);
}

/* Fills a TAPI variable-length structure: the fixed part, then the UTF-16 string (with its
 * terminator) whose size and offset go at sizeField, when dwTotalSize leaves room for it. */
static int32_t fill_caps(uint8_t *buf, uint32_t fixed, size_t sizeField, const WCHAR16 *text)
{
	uint32_t total, bytes = (uint32_t)(wlen16(text) + 1) * 2;
	memcpy(&total, buf, 4);
	put32(buf, 4, fixed + bytes);
	if (total < fixed)
		return LINEERR_STRUCTURETOOSMALL;
	memset(buf + 8, 0, fixed - 8);
	put32(buf, 8, fixed);
	if (total >= fixed + bytes) {
		memcpy(buf + fixed, text, bytes);
		put32(buf, sizeField, bytes);
		put32(buf, sizeField + 4, fixed);
		put32(buf, 8, fixed + bytes);
	}
	return 0;
}

static intptr_t lineApps;

int32_t lineInitializeEx(intptr_t *lphLineApp, void *hInstance, void *lpfnCallback, void *lpszFriendlyAppName,
	uint32_t *lpdwNumDevs, uint32_t *lpdwAPIVersion, void *lpLineInitializeExParams)
{
	*lphLineApp = __sync_add_and_fetch(&lineApps, 1);
	*lpdwNumDevs = 1;
	*lpdwAPIVersion = TAPI_VERSION;
	return 0;
}

int32_t lineShutdown(intptr_t hLineApp)
{
	return 0;
}

int32_t lineGetDevCaps(intptr_t hLineApp, uint32_t dwDeviceID, uint32_t dwAPIVersion, uint32_t dwExtVersion,
	uint8_t *lpLineDevCaps)
{
	static const WCHAR16 name[] = { 'C', 'e', 'l', 'l', 'u', 'l', 'a', 'r', ' ', 'L', 'i', 'n', 'e', 0 };
	int32_t res = fill_caps(lpLineDevCaps, LINEDEVCAPS_FIXED, 32, name);
	if (res == 0) {
		put32(lpLineDevCaps, 28, dwDeviceID); /* dwPermanentLineID */
		put32(lpLineDevCaps, 40, STRINGFORMAT_UNICODE);
		put32(lpLineDevCaps, 48, 1); /* dwNumAddresses */
	}
	return res;
}

int32_t lineGetAddressCaps(intptr_t hLineApp, uint32_t dwDeviceID, uint32_t dwAddressID, uint32_t dwAPIVersion,
	uint32_t dwExtVersion, uint8_t *lpAddressCaps)
{
	char path[2048], line[256] = "";
	WCHAR16 address[256];
	FILE *f = fopen(device_path(path, sizeof path, "phone-number"), "r");
	if (f != NULL) {
		if (fgets(line, sizeof line, f) == NULL)
			line[0] = 0;
		fclose(f);
	}
	line[strcspn(line, "\r\n")] = 0;
	utf8_to_16(line, address, 256);
	int32_t res = fill_caps(lpAddressCaps, LINEADDRESSCAPS_FIXED, 16, address);
	if (res == 0)
		put32(lpAddressCaps, 12, dwDeviceID); /* dwLineDeviceID */
	return res;
}

int32_t QueryPerformanceFrequency(int64_t *lpFrequency)
{
	*lpFrequency = 1000000000;
	return 1;
}

int32_t QueryPerformanceCounter(int64_t *lpPerformanceCount)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	*lpPerformanceCount = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
	return 1;
}

/* The program's module is its .exe, which Mono (or a test host) takes as an argument: the first
 * argument ending in ".exe", made absolute; otherwise the process's own binary. */
int32_t GetModuleFileName(void *hModule, WCHAR16 *lpFilename, uint32_t nSize)
{
	char args[8192], path[4096 + 8192] = "", cwd[4096];
	size_t len = 0;
	FILE *f = fopen("/proc/self/cmdline", "r");
	if (f != NULL) {
		len = fread(args, 1, sizeof args - 1, f);
		fclose(f);
	}
	args[len] = 0;
	/* SMSSYNC_PROGRAM names the running program where the process is a host that runs the
	 * program's classes (a test runner); otherwise it is the first .exe argument given to mono. */
	if (getenv("SMSSYNC_PROGRAM") != NULL)
		snprintf(path, sizeof path, "%s", getenv("SMSSYNC_PROGRAM"));
	for (char *arg = args; path[0] == 0 && arg < args + len; arg += strlen(arg) + 1) {
		size_t n = strlen(arg);
		if (n >= 4 && strcasecmp(arg + n - 4, ".exe") == 0) {
			if (arg[0] == '/' || getcwd(cwd, sizeof cwd) == NULL)
				snprintf(path, sizeof path, "%s", arg);
			else
				snprintf(path, sizeof path, "%s/%s", cwd, arg);
			break;
		}
	}
	if (path[0] == 0) {
		ssize_t n = readlink("/proc/self/exe", path, 4095);
		path[n > 0 ? n : 0] = 0;
	}
	if (nSize == 0)
		return 0;
	WCHAR16 name[4096 + 8192];
	size_t n = utf8_to_16(path, name, sizeof name / 2);
	/* As on Windows: a name that does not fit is cut to nSize - 1 characters and nSize returned. */
	size_t copy = n < nSize ? n : nSize - 1;
	memcpy(lpFilename, name, copy * 2);
	lpFilename[copy] = 0;
	return (int32_t)(n < nSize ? n : nSize);
}

int32_t CloseHandle(intptr_t hObject)
{
	return 1;
}

#define LMEM_ZEROINIT 0x40

void *LocalAlloc(uint32_t uFlags, uint32_t uBytes)
{
	return (uFlags & LMEM_ZEROINIT) ? calloc(1, uBytes) : malloc(uBytes);
}

void *LocalFree(void *hMem)
{
	free(hMem);
	return NULL;
}

/* The device's key input queue: each event is appended to the device file "key-events" as the
 * decimal virtual key, scan code and flags (KEYEVENTF_KEYUP 2 for a release), one event a line. */
void keybd_event(uint8_t bVk, uint8_t bScan, uint32_t dwFlags, uint32_t dwExtraInfo)
{
	device_append_line("key-events", "%u %u %u", bVk, bScan, dwFlags);
}

#define SPI_GETPLATFORMVERSION 224
#define SPI_GETPLATFORMTYPE 257
#define SPI_GETOEMINFO 258

/* Writes a UTF-16 string into a buffer of size bytes; false when it does not fit. */
static int32_t put_text(const char *text, void *buf, uint32_t size)
{
	WCHAR16 value[128];
	size_t n = utf8_to_16(text, value, 128);
	if ((n + 1) * 2 > size)
		return 0;
	memcpy(buf, value, (n + 1) * 2);
	return 1;
}

/* Reads the value of the line "<key> <value>" of the device file "platform" into value (UTF-8). */
static int read_platform(const char *key, char *value, size_t size)
{
	char path[2048], line[512];
	size_t n = strlen(key);
	int found = 0;
	FILE *f = fopen(device_path(path, sizeof path, "platform"), "r");
	while (f != NULL && !found && fgets(line, sizeof line, f) != NULL) {
		line[strcspn(line, "\r\n")] = 0;
		if (strncmp(line, key, n) == 0 && line[n] == ' ') {
			snprintf(value, size, "%s", line + n + 1);
			found = 1;
		}
	}
	if (f != NULL)
		fclose(f);
	return found;
}

/* Answers from the device file "platform": lines "type PocketPC" (or SmartPhone), "version 5.2"
 * and "oem <vendor text>". A missing line fails the call, as on a device without that answer. */
int32_t SystemParametersInfo(uint32_t uiAction, uint32_t uiParam, void *pvParam, uint32_t fWinIni)
{
	char value[256];
	int32_t major, minor;
	switch (uiAction) {
	case SPI_GETPLATFORMTYPE:
		return read_platform("type", value, sizeof value) && put_text(value, pvParam, uiParam);
	case SPI_GETOEMINFO:
		return read_platform("oem", value, sizeof value) && put_text(value, pvParam, uiParam);
	case SPI_GETPLATFORMVERSION:
		if (uiParam < 8 || !read_platform("version", value, sizeof value) || sscanf(value, "%d.%d", &major, &minor) != 2)
			return 0;
		put32(pvParam, 0, major);
		put32(pvParam, 4, minor);
		return 1;
	}
	return 0;
}

#define ROL(x, n) (((x) << (n)) | ((x) >> (32 - (n))))

/* SHA-1 of n bytes into 20 bytes. */
static void sha1(const uint8_t *data, size_t n, uint8_t *out)
{
	uint32_t h[5] = { 0x67452301, 0xEFCDAB89, 0x98BADCFE, 0x10325476, 0xC3D2E1F0 }, w[80], a, b, c, d, e, f, k, t;
	size_t size = (n + 8) / 64 * 64 + 64;
	uint8_t *msg = calloc(1, size), *block;
	memcpy(msg, data, n);
	msg[n] = 0x80;
	for (int i = 0; i < 8; i++)
		msg[size - 1 - i] = (uint8_t)((uint64_t)n * 8 >> 8 * i);
	for (block = msg; block < msg + size; block += 64) {
		for (int i = 0; i < 80; i++)
			w[i] = i < 16 ? (uint32_t)block[4 * i] << 24 | block[4 * i + 1] << 16 | block[4 * i + 2] << 8 | block[4 * i + 3]
				: ROL(w[i - 3] ^ w[i - 8] ^ w[i - 14] ^ w[i - 16], 1);
		a = h[0], b = h[1], c = h[2], d = h[3], e = h[4];
		for (int i = 0; i < 80; i++) {
			if (i < 20)
				f = (b & c) | (~b & d), k = 0x5A827999;
			else if (i < 40)
				f = b ^ c ^ d, k = 0x6ED9EBA1;
			else if (i < 60)
				f = (b & c) | (b & d) | (c & d), k = 0x8F1BBCDC;
			else
				f = b ^ c ^ d, k = 0xCA62C1D6;
			t = ROL(a, 5) + f + e + k + w[i];
			e = d, d = c, c = ROL(b, 30), b = a, a = t;
		}
		h[0] += a, h[1] += b, h[2] += c, h[3] += d, h[4] += e;
	}
	free(msg);
	for (int i = 0; i < 20; i++)
		out[i] = (uint8_t)(h[i / 4] >> (24 - 8 * (i % 4)));
}

#define E_INVALIDARG ((int32_t)0x80070057)
#define E_INSUFFICIENT_BUFFER ((int32_t)0x8007007A)

/* The SHA-1 hash of the device's own identity (16 bytes, kept in the device file "device-id" and
 * made at random on first use) followed by the application data (8 bytes or more). */
int32_t GetDeviceUniqueID(const uint8_t *pbApplicationData, uint32_t cbApplicationData, uint32_t dwDeviceIDVersion,
	uint8_t *pbDeviceIDOutput, uint32_t *pcbDeviceIDOutput)
{
	char path[2048];
	uint8_t data[16];
	size_t n = 0;
	if (cbApplicationData < 8 || dwDeviceIDVersion != 1)
		return E_INVALIDARG;
	FILE *f = fopen(device_path(path, sizeof path, "device-id"), "rb");
	if (f != NULL) {
		n = fread(data, 1, 16, f);
		fclose(f);
	}
	if (n != 16) {
		f = fopen("/dev/urandom", "rb");
		n = f != NULL ? fread(data, 1, 16, f) : 0;
		if (f != NULL)
			fclose(f);
		f = n == 16 ? fopen(path, "wb") : NULL;
		if (f == NULL || fwrite(data, 1, 16, f) != 16)
			n = 0;
		if (f != NULL)
			fclose(f);
		if (n != 16)
			return (int32_t)0x80004005;
	}
	if (*pcbDeviceIDOutput < 20) {
		*pcbDeviceIDOutput = 20;
		return E_INSUFFICIENT_BUFFER;
	}
	uint8_t *all = malloc(16 + cbApplicationData);
	memcpy(all, data, 16);
	memcpy(all + 16, pbApplicationData, cbApplicationData);
	sha1(all, 16 + cbApplicationData, pbDeviceIDOutput);
	free(all);
	*pcbDeviceIDOutput = 20;
	return 0;
}

#define WM_QUIT 0x0012

/* No window exists on this device, so the queue holds only WM_QUIT. MSG on x86_64: hwnd @0,
 * message @8, wParam @16, lParam @24, time @32, pt @36; 44 bytes. */
int32_t GetMessage(uint8_t *lpMsg, intptr_t hWnd, uint32_t wMsgFilterMin, uint32_t wMsgFilterMax)
{
	memset(lpMsg, 0, 44);
	put32(lpMsg, 8, WM_QUIT);
	return 0;
}

intptr_t DispatchMessage(const void *lpMsg)
{
	return 0;
}

intptr_t FindWindow(const void *lpClassName, const void *lpWindowName)
{
	return 0;
}

int32_t SetForegroundWindow(intptr_t hWnd)
{
	return 0;
}

/* ---- Database volumes and the process heap, for the Pocket Outlook store. ---- */
#include <errno.h>

/* A volume is a folder of the device folder, named by the last part of the path; flags 1, 2
 * and 4 (CREATE_NEW, CREATE_ALWAYS, OPEN_ALWAYS) make it, others need it to exist. The GUID
 * names the folder by its inode. */
int32_t CeMountDBVol(uint32_t *pceguid, const WCHAR16 *lpszVol, uint32_t dwFlags)
{
	char *vol = device_utf16_to_utf8(lpszVol, (size_t)-1), path[4096], *name = vol;
	struct stat st;
	for (char *c = vol; *c; c++)
		if (*c == '\\' || *c == '/')
			name = c + 1;
	device_path(path, sizeof path, name);
	free(vol);
	uint32_t how = dwFlags & 0xFF;
	if (how == 1 || how == 2 || how == 4)
		mkdir(path, 0755);
	if (stat(path, &st) || !S_ISDIR(st.st_mode)) {
		errno = 2;  /* ERROR_FILE_NOT_FOUND */
		return 0;
	}
	pceguid[0] = (uint32_t)st.st_ino;
	pceguid[1] = (uint32_t)((uint64_t)st.st_ino >> 32);
	pceguid[2] = (uint32_t)st.st_dev;
	pceguid[3] = 0;
	return 1;
}

int32_t CeUnmountDBVol(const uint32_t *pceguid)
{
	return 1;
}

/* One heap: GetProps blocks are plain malloc memory that the library frees with free. */
static int process_heap;

void *GetProcessHeap(void)
{
	return &process_heap;
}
