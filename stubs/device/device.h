/* Stand-in for the Windows Mobile device: helpers shared by the system DLL stand-ins.
 * Device state lives in plain files under the folder named by SMSSYNC_DEVICE
 * (default $HOME/.smssync-device). */
#ifndef DEVICE_H
#define DEVICE_H
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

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

/* Appends a line, formatted as printf formats it, to the device file name; 0 when it can't be
 * opened. */
static inline int device_append_line(const char *name, const char *format, ...)
{
	char path[2048];
	va_list args;
	FILE *f = fopen(device_path(path, sizeof path, name), "a");
	if (f == NULL)
		return 0;
	va_start(args, format);
	vfprintf(f, format, args);
	va_end(args);
	fputc('\n', f);
	fclose(f);
	return 1;
}

/* The number the device file name starts with; fallback when the file is missing or holds none. */
static inline int device_read_number(const char *name, int fallback)
{
	char path[2048];
	int n;
	FILE *f = fopen(device_path(path, sizeof path, name), "r");
	if (f == NULL)
		return fallback;
	if (fscanf(f, "%d", &n) != 1)
		n = fallback;
	fclose(f);
	return n;
}

/* Writes n as the one line of the device file name; 0 when it can't be opened. */
static inline int device_write_number(const char *name, int n)
{
	char path[2048];
	FILE *f = fopen(device_path(path, sizeof path, name), "w");
	if (f == NULL)
		return 0;
	fprintf(f, "%d\n", n);
	fclose(f);
	return 1;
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

/* ---- The plain text of the device files, shared by the stand-ins that keep values in them. ---- */

/* Writes UTF-8 text with backslash, line feed, carriage return and tab escaped as \\, \n, \r, \t. */
static inline void device_put_text(FILE *f, const char *s)
{
	for (; *s; s++)
		if (*s == '\\' || *s == '\n' || *s == '\r' || *s == '\t')
			fprintf(f, "\\%c", *s == '\\' ? '\\' : *s == '\n' ? 'n' : *s == '\r' ? 'r' : 't');
		else
			fputc(*s, f);
}

/* Undoes device_put_text's escapes in place; returns the text's new length. */
static inline size_t device_unescape(char *val)
{
	char *o = val;
	for (char *s = val; *s; s++)
		*o++ = *s != '\\' || !s[1] ? *s : *++s == 'n' ? '\n' : *s == 'r' ? '\r' : *s == 't' ? '\t' : *s;
	return o - val;
}

/* Writes bytes as hex digits. */
static inline void device_put_hex(FILE *f, const uint8_t *p, size_t n)
{
	for (size_t i = 0; i < n; i++)
		fprintf(f, "%02x", p[i]);
}

/* Reads hex digits into out, which has room for strlen(val) / 2 bytes; returns the count. */
static inline size_t device_parse_hex(const char *val, uint8_t *out)
{
	size_t n = 0;
	for (int b, used; sscanf(val, " %2x%n", &b, &used) == 1; val += used)
		out[n++] = b;
	return n;
}

#define DEVICE_FT_UNIX 11644473600LL  /* seconds from 1601-01-01, where FILETIMEs start, to 1970 */

/* Writes a FILETIME as the UTC time "YYYY-MM-DD HH:MM:SS", with ".fffffff" when it has a fraction. */
static inline void device_put_time(FILE *f, uint64_t ft)
{
	time_t t = (int64_t)(ft / 10000000) - DEVICE_FT_UNIX;
	struct tm tm;
	gmtime_r(&t, &tm);
	fprintf(f, "%04d-%02d-%02d %02d:%02d:%02d", tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec);
	if (ft % 10000000)
		fprintf(f, ".%07u", (unsigned)(ft % 10000000));
}

/* Reads the UTC time that device_put_time writes into *ft as a FILETIME; returns how many of the
 * six date and time fields were there. */
static inline int device_parse_time(const char *val, uint64_t *ft)
{
	struct tm tm = { 0 };
	const char *frac = strchr(val, '.');
	int fields = sscanf(val, "%d-%d-%d %d:%d:%d", &tm.tm_year, &tm.tm_mon, &tm.tm_mday, &tm.tm_hour, &tm.tm_min, &tm.tm_sec);
	tm.tm_year -= 1900;
	tm.tm_mon -= 1;
	*ft = (uint64_t)((int64_t)timegm(&tm) + DEVICE_FT_UNIX) * 10000000;
	for (int i = 0, d = 1000000; frac && i < 7 && frac[i + 1] >= '0' && frac[i + 1] <= '9'; i++, d /= 10)
		*ft += (frac[i + 1] - '0') * d;
	return fields;
}
#endif
