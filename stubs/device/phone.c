/* Stand-in for phone.dll, the Windows Mobile phone library: the call log and its screen.
 * The device's calls are the device file "calls", UTF-8, one call a line, oldest first, fields
 * separated by "|": start and end (UTC, YYYY-MM-DD HH:MM:SS), IOM (0 missed, 1 incoming,
 * 2 outgoing), flags (sum of 1 outgoing, 2 connected, 4 ended, 8 roaming), caller id type
 * (0 unavailable, 1 blocked, 2 available), number, name, name type, note. Showing the call log
 * screen appends its filter (1 all, 2 missed, 3 incoming, 4 outgoing) to "call-log-screen".
 * CALLLOGENTRY on x86_64: cbSize 0, start 4, end 12, iom 20, flags 24, cidt 28, strings 32..56. */
#define _GNU_SOURCE
#include "device.h"
#include <time.h>

#define E_FAIL ((HRESULT)0x80004005)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define CEDB_SEEK_BEGINNING 2
#define CEDB_SEEK_END 4
#define MAX_LOGS 16

struct call_log {
	int open;
	char **lines;
	int count, cursor;
};

static struct call_log logs[MAX_LOGS];

static struct call_log *get_log(int32_t handle)
{
	return handle > 0 && handle <= MAX_LOGS && logs[handle - 1].open ? &logs[handle - 1] : NULL;
}

/* Reads the device's calls as they are when the log is opened. */
HRESULT PhoneOpenCallLog(int32_t *ph)
{
	int i;
	for (i = 0; i < MAX_LOGS && logs[i].open; i++)
		;
	if (i == MAX_LOGS)
		return E_FAIL;
	struct call_log *log = &logs[i];
	char path[2048], *line = NULL;
	size_t size = 0;
	memset(log, 0, sizeof *log);
	FILE *f = fopen(device_path(path, sizeof path, "calls"), "r");
	while (f != NULL && getline(&line, &size, f) > 0) {
		line[strcspn(line, "\r\n")] = 0;
		if (line[0] == 0)
			continue;
		log->lines = realloc(log->lines, (log->count + 1) * sizeof(char *));
		log->lines[log->count++] = strdup(line);
	}
	free(line);
	if (f != NULL)
		fclose(f);
	log->open = 1;
	*ph = i + 1;
	return 0;
}

HRESULT PhoneCloseCallLog(int32_t h)
{
	struct call_log *log = get_log(h);
	if (log == NULL)
		return E_INVALIDARG;
	for (int i = 0; i < log->count; i++)
		free(log->lines[i]);
	free(log->lines);
	log->open = 0;
	return 0;
}

/* Moves the cursor; a record outside the log leaves it where it was. */
HRESULT PhoneSeekCallLog(int32_t h, uint32_t seek, int32_t iRecord, int32_t *piRecord)
{
	struct call_log *log = get_log(h);
	if (log == NULL)
		return E_INVALIDARG;
	int to = seek == CEDB_SEEK_BEGINNING ? iRecord : seek == CEDB_SEEK_END ? log->count - 1 - iRecord : -1;
	HRESULT res = E_FAIL;
	if (to >= 0 && to < log->count) {
		log->cursor = to;
		res = 0;
	}
	*piRecord = log->cursor;
	return res;
}

static void put_time(uint8_t *entry, size_t offset, const char *text)
{
	uint64_t ft = 0;
	if (text != NULL && device_parse_time(text, &ft) != 6)
		ft = 0;
	memcpy(entry + offset, &ft, 8);
}

/* A string the reader frees with LocalFree (free), or NULL for an empty field. */
static void put_string(uint8_t *entry, size_t offset, const char *text)
{
	WCHAR16 *value = text != NULL && *text ? device_utf8_to_utf16(text, strlen(text), NULL) : NULL;
	memcpy(entry + offset, &value, sizeof value);
}

/* Fills the entry at the cursor and moves past it; E_FAIL past the last call. */
HRESULT PhoneGetCallLogEntry(int32_t h, uint8_t *entry)
{
	struct call_log *log = get_log(h);
	int32_t cbSize, number;
	if (log == NULL)
		return E_INVALIDARG;
	memcpy(&cbSize, entry, 4);
	if (cbSize < 64)
		return E_INVALIDARG;
	if (log->cursor >= log->count)
		return E_FAIL;
	char *copy = strdup(log->lines[log->cursor++]), *rest = copy, *field[9];
	for (int i = 0; i < 9; i++)
		field[i] = strsep(&rest, "|");
	put_time(entry, 4, field[0]);
	put_time(entry, 12, field[1]);
	for (int i = 0; i < 3; i++) {
		number = field[2 + i] != NULL ? atoi(field[2 + i]) : 0;
		memcpy(entry + 20 + 4 * i, &number, 4);
	}
	for (int i = 0; i < 4; i++)
		put_string(entry, 32 + 8 * i, field[5 + i]);
	free(copy);
	return 0;
}

HRESULT PhoneShowCallLog(int32_t filter)
{
	return device_append_line("call-log-screen", "%d", filter) ? 0 : E_FAIL;
}
