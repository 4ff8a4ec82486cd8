/* Stand-in for ossvcs.dll, the Windows Mobile OS services library: the speakerphone and the radios.
 * The speakerphone mode (0 off, 1 on) is the device file "speaker"; the library imports its two
 * functions by ordinal (#217 GetSpeakerMode, #218 SetSpeakerMode), which SmsSyncLib.dll.config maps
 * to these names. The radios are the device file "radios", UTF-8, one a line:
 * "<type> <state> <name>|<display name>", type 1 WiFi, 2 Phone, 3 Bluetooth, state 0 off, 1 on,
 * 2 discoverable. RDD on x86_64: name 0, display name 8, state 16, desired 20, type 24, next 32. */
#define _GNU_SOURCE
#include "device.h"

#define E_FAIL ((HRESULT)0x80004005)

HRESULT GetSpeakerMode(int32_t *mode)
{
	*mode = device_read_number("speaker", 0);
	return 0;
}

HRESULT SetSpeakerMode(int32_t mode)
{
	return device_write_number("speaker", mode) ? 0 : E_FAIL;
}

struct rdd {
	WCHAR16 *pszDeviceName, *pszDisplayName;
	int32_t dwState, dwDesired, DeviceType;
	struct rdd *pNext;
};

/* The list of the device's radios, in the order of the file; freed with FreeDeviceList. */
HRESULT GetWirelessDevices(struct rdd **pDevices, uint32_t dwFlags)
{
	char path[2048], line[1024], *names;
	struct rdd **next = pDevices;
	int type, state, at;
	FILE *f = fopen(device_path(path, sizeof path, "radios"), "r");
	*pDevices = NULL;
	while (f != NULL && fgets(line, sizeof line, f) != NULL) {
		line[strcspn(line, "\r\n")] = 0;
		if (sscanf(line, "%d %d %n", &type, &state, &at) != 2)
			continue;
		names = line + at;
		char *bar = strchr(names, '|');
		struct rdd *dev = calloc(1, sizeof *dev);
		dev->pszDeviceName = device_utf8_to_utf16(names, bar != NULL ? (size_t)(bar - names) : strlen(names), NULL);
		dev->pszDisplayName = device_utf8_to_utf16(bar != NULL ? bar + 1 : "", bar != NULL ? strlen(bar + 1) : 0, NULL);
		dev->dwState = dev->dwDesired = state;
		dev->DeviceType = type;
		*next = dev;
		next = &dev->pNext;
	}
	if (f != NULL)
		fclose(f);
	return 0;
}

/* Switches the radio named by pDev and keeps its new state in the device file. */
HRESULT ChangeRadioState(struct rdd *pDev, int32_t dwState, int32_t sa)
{
	char path[2048], line[1024], *name = device_utf16_to_utf8(pDev->pszDeviceName, (size_t)-1), *text = NULL;
	size_t size = 0;
	int type, state, at, found = 0;
	FILE *f = fopen(device_path(path, sizeof path, "radios"), "r"), *out = open_memstream(&text, &size);
	while (f != NULL && fgets(line, sizeof line, f) != NULL) {
		size_t n = strlen(name);
		if (!found && sscanf(line, "%d %d %n", &type, &state, &at) == 2 && strncmp(line + at, name, n) == 0
				&& strchr("|\r\n", line[at + n]) != NULL) {
			fprintf(out, "%d %d %s", type, dwState, line + at);
			found = 1;
		} else
			fputs(line, out);
	}
	if (f != NULL)
		fclose(f);
	fclose(out);
	if (found && (f = fopen(path, "w")) != NULL) {
		fwrite(text, 1, size, f);
		fclose(f);
		pDev->dwState = pDev->dwDesired = dwState;
	}
	free(text);
	free(name);
	return found && f != NULL ? 0 : E_FAIL;
}

HRESULT FreeDeviceList(struct rdd *pRoot)
{
	while (pRoot != NULL) {
		struct rdd *next = pRoot->pNext;
		free(pRoot->pszDeviceName);
		free(pRoot->pszDisplayName);
		free(pRoot);
		pRoot = next;
	}
	return 0;
}
