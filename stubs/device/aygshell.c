/* Stand-in for aygshell.dll, the Windows Mobile shell library: ActiveSync, power off and reset, the
 * device's sounds and the Configuration Manager. Nothing acts on this machine: ActiveSync start and
 * stop are appended to the device file "activesync" ("start", "stop"), power off and soft reset to
 * "power" ("poweroff", "reboot"). SndSetSound keeps each sound event in "sound", one a line:
 * "<event> <sound type> <file>|<display name>" (event 0 sets them all). DMProcessConfigXML keeps the
 * parm values of each characteristic in "config", one a line: "<characteristic path>\t<parm>\t<value>"
 * (nested characteristic types joined by "/"). Strings come as UTF-16. */
#define _GNU_SOURCE
#include "device.h"

#define E_FAIL ((HRESULT)0x80004005)
#define CFGFLAG_PROCESS 1

HRESULT ActiveSyncStart(void)
{
	return device_append_line("activesync", "start") ? 0 : E_FAIL;
}

HRESULT ActiveSyncStop(void)
{
	return device_append_line("activesync", "stop") ? 0 : E_FAIL;
}

#define EWX_REBOOT 2
#define EWX_POWEROFF 8

int32_t ExitWindowsEx(uint32_t uFlags, uint32_t dwReserved)
{
	if (uFlags != EWX_REBOOT && uFlags != EWX_POWEROFF)
		return 0;
	return device_append_line("power", "%s", uFlags == EWX_REBOOT ? "reboot" : "poweroff");
}

/* Reads a device file's lines; returns their count. */
static int read_lines(const char *name, char ***lines)
{
	char path[2048], *line = NULL;
	size_t size = 0;
	int count = 0;
	*lines = NULL;
	FILE *f = fopen(device_path(path, sizeof path, name), "r");
	while (f != NULL && getline(&line, &size, f) > 0) {
		line[strcspn(line, "\r\n")] = 0;
		*lines = realloc(*lines, (count + 1) * sizeof(char *));
		(*lines)[count++] = strdup(line);
	}
	free(line);
	if (f != NULL)
		fclose(f);
	return count;
}

/* Writes the lines that are not NULL back to the device file and frees them. */
static void write_lines(const char *name, char **lines, int count)
{
	char path[2048];
	FILE *f = fopen(device_path(path, sizeof path, name), "w");
	for (int i = 0; i < count; i++) {
		if (f != NULL && lines[i] != NULL)
			fprintf(f, "%s\n", lines[i]);
		free(lines[i]);
	}
	free(lines);
	if (f != NULL)
		fclose(f);
}

/* SNDFILEINFO with UTF-16 strings: szPathName[260] at 0, szDisplayName[260] at 520, sstType at 1040. */
HRESULT SndSetSound(uint32_t seSoundEvent, const uint8_t *pSoundFileInfo, int32_t fSuppressUI)
{
	char **lines, prefix[16], *text;
	int32_t type;
	int count = read_lines("sound", &lines), n = snprintf(prefix, sizeof prefix, "%u ", seSoundEvent);
	for (int i = 0; i < count; i++)
		if (seSoundEvent == 0 || strncmp(lines[i], prefix, n) == 0)
			free(lines[i]), lines[i] = NULL;
	memcpy(&type, pSoundFileInfo + 1040, 4);
	char *file = device_utf16_to_utf8((const WCHAR16 *)pSoundFileInfo, (size_t)-1);
	char *display = device_utf16_to_utf8((const WCHAR16 *)(pSoundFileInfo + 520), (size_t)-1);
	if (asprintf(&text, "%u %d %s|%s", seSoundEvent, type, file, display) < 0)
		text = NULL;
	free(file);
	free(display);
	lines = realloc(lines, (count + 1) * sizeof(char *));
	lines[count++] = text;
	write_lines("sound", lines, count);
	return 0;
}

/* Copies the value of attribute name (name="...") of the tag into value; 0 when it has none. */
static int attribute(const char *tag, const char *name, char *value, size_t size)
{
	char key[64];
	snprintf(key, sizeof key, " %s=\"", name);
	const char *start = strstr(tag, key), *end;
	if (start == NULL || (end = strchr(start + strlen(key), '"')) == NULL)
		return 0;
	start += strlen(key);
	snprintf(value, size, "%.*s", (int)(end - start), start);
	return 1;
}

/* The line index of the parm in the characteristic, or -1. */
static int find_parm(char **lines, int count, const char *key)
{
	for (int i = 0; i < count; i++)
		if (lines[i] != NULL && strncmp(lines[i], key, strlen(key)) == 0)
			return i;
	return -1;
}

/* With CFGFLAG_PROCESS each parm is kept and each parm-query is answered with the kept value (a
 * parm element in its place; an unknown parm's query stays as it came). Otherwise the document
 * comes back as it is: this device keeps no metadata. The answer is freed with LocalFree. */
HRESULT DMProcessConfigXML(const WCHAR16 *pszWXMLin, uint32_t dwFlags, WCHAR16 **ppszwXMLout)
{
	char *in = device_utf16_to_utf8(pszWXMLin, (size_t)-1), *out, *p = in, **lines;
	char path[1024] = "", name[256], value[512], key[1400];
	size_t size;
	FILE *answer = open_memstream(&out, &size);
	int count = read_lines("config", &lines);
	while (*p) {
		char *lt = strchr(p, '<'), *gt = lt != NULL ? strchr(lt, '>') : NULL;
		if (gt == NULL) {
			fputs(p, answer);
			break;
		}
		fwrite(p, 1, lt - p, answer);
		char *tag = strndup(lt, gt + 1 - lt);
		p = gt + 1;
		int done = 0;
		if (!(dwFlags & CFGFLAG_PROCESS)) {
		} else if (strncmp(tag, "<characteristic", 15) == 0 && gt[-1] != '/' && attribute(tag, "type", name, sizeof name)) {
			snprintf(path + strlen(path), sizeof path - strlen(path), "/%s", name);
		} else if (strncmp(tag, "</characteristic", 16) == 0 && strrchr(path, '/') != NULL) {
			*strrchr(path, '/') = 0;
		} else if (strncmp(tag, "<parm ", 6) == 0 && attribute(tag, "name", name, sizeof name)
				&& attribute(tag, "value", value, sizeof value)) {
			snprintf(key, sizeof key, "%s\t%s\t", path[0] ? path + 1 : "", name);
			int i = find_parm(lines, count, key);
			if (i < 0)
				lines = realloc(lines, (count + 1) * sizeof(char *)), i = count++;
			else
				free(lines[i]);
			if (asprintf(&lines[i], "%s%s", key, value) < 0)
				lines[i] = NULL;
		} else if (strncmp(tag, "<parm-query ", 12) == 0 && attribute(tag, "name", name, sizeof name)) {
			snprintf(key, sizeof key, "%s\t%s\t", path[0] ? path + 1 : "", name);
			int i = find_parm(lines, count, key);
			if (i >= 0) {
				fprintf(answer, "<parm name=\"%s\" value=\"%s\"/>", name, lines[i] + strlen(key));
				done = 1;
			}
		}
		if (!done)
			fputs(tag, answer);
		free(tag);
	}
	fclose(answer);
	if (dwFlags & CFGFLAG_PROCESS)
		write_lines("config", lines, count);
	else {
		for (int i = 0; i < count; i++)
			free(lines[i]);
		free(lines);
	}
	*ppszwXMLout = device_utf8_to_utf16(out, size, NULL);
	free(out);
	free(in);
	return 0;
}
