/* Stand-in for the Windows Mobile device: helpers shared by the system DLL stand-ins.
 * Device state lives in plain files under the folder named by SMSSYNC_DEVICE
 * (default $HOME/.smssync-device). */
#ifndef DEVICE_H
#define DEVICE_H
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef uint16_t WCHAR16;
typedef int32_t HRESULT;

/* Writes the device folder (created when missing), followed by "/" and name, into path. */
static inline const char *device_path(char *path, size_t size, const char *name)
{
	const char *dir = getenv("SMSSYNC_DEVICE");
	char fallback[1024];
	if (dir == NULL || *dir == 0) {
		snprintf(fallback, sizeof fallback, "%s/.smssync-device", getenv("HOME") ? getenv("HOME") : "/tmp");
		dir = fallback;
	}
	mkdir(dir, 0755);
	snprintf(path, size, "%s/%s", dir, name);
	return path;
}

static inline size_t wlen16(const WCHAR16 *s)
{
	size_t n = 0;
	while (s && s[n])
		n++;
	return n;
}

/* Converts n UTF-16 units (up to the terminator when n is (size_t)-1) into a malloc'd UTF-8 string. */
static inline char *device_utf16_to_utf8(const WCHAR16 *s, size_t n)
{
	if (n == (size_t)-1)
		n = wlen16(s);
	unsigned char *out = malloc(n * 3 + 1), *o = out;
	for (size_t i = 0; i < n; i++) {
		uint32_t c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80)
			*o++ = c;
		else if (c < 0x800)
			*o++ = 0xC0 | c >> 6, *o++ = 0x80 | (c & 63);
		else if (c < 0x10000)
			*o++ = 0xE0 | c >> 12, *o++ = 0x80 | (c >> 6 & 63), *o++ = 0x80 | (c & 63);
		else
			*o++ = 0xF0 | c >> 18, *o++ = 0x80 | (c >> 12 & 63), *o++ = 0x80 | (c >> 6 & 63), *o++ = 0x80 | (c & 63);
	}
	*o = 0;
	return (char *)out;
}

/* Converts n bytes of UTF-8 into a malloc'd, terminated UTF-16 string; *units gets its length. */
static inline WCHAR16 *device_utf8_to_utf16(const char *str, size_t n, size_t *units)
{
	const unsigned char *s = (const unsigned char *)str;
	WCHAR16 *out = malloc((n + 1) * sizeof(WCHAR16));
	size_t u = 0;
	for (size_t i = 0; i < n;) {
		uint32_t c = s[i++];
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		if (more)
			c &= 0x3F >> more;
		while (more-- && i < n)
			c = c << 6 | (s[i++] & 63);
		if (c >= 0x10000)
			out[u++] = 0xD800 + ((c - 0x10000) >> 10), c = 0xDC00 + (c & 0x3FF);
		out[u++] = c;
	}
	out[u] = 0;
	if (units)
		*units = u;
	return out;
}
#endif
