/* Stand-in for Windows Mobile's sms.dll: SmsOpen, SmsSendMessage and SmsClose of the text protocol.
 * Nothing goes over the air: each message sent is added to the device file "outgoing-sms" (under
 * $SMSSYNC_DEVICE, UTF-8), one record per recipient, records separated by an empty line:
 *   id 1                  the message id handed back, counting from 1
 *   to +15550001          the destination address
 *   class 1               the message class (0-3)
 *   report 1              1 when a status report was asked for, else 0
 *   text Hello\nthere     the text, with \n, \r, \t and \\ escapes
 * Parameters follow the library's declarations as Mono marshals them on x86_64. */
#include "device.h"

#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_FAIL ((HRESULT)0x80004005)
#define SMS_MODE_SEND 2
#define PS_MESSAGE_OPTION_STATUSREPORT 2

typedef struct { int32_t modes; } sms_handle;

HRESULT SmsOpen(const WCHAR16 *protocol, int32_t modes, sms_handle **handle, void *event)
{
	*handle = NULL;
	if (!protocol || !(modes & SMS_MODE_SEND))
		return E_INVALIDARG;
	*handle = calloc(1, sizeof(sms_handle));
	(*handle)->modes = modes;
	return 0;
}

/* destination: SMS_ADDRESS (address type, then 256 UTF-16 units); provider: TEXT_PROVIDER_SPECIFIC_DATA
 * (message options at 0, message class at 4); data: the text in UTF-16. */
HRESULT SmsSendMessage(sms_handle *h, void *smsc, const uint8_t *destination, void *validity,
	const uint8_t *data, int32_t size, const uint8_t *provider, int32_t providerSize,
	int32_t encoding, int32_t options, int32_t *id)
{
	char path[4096], *line = NULL, *to, *text;
	size_t cap = 0;
	int32_t opts, cls, last = 0;
	if (!h || !destination || !provider || providerSize < 8 || size < 0)
		return E_INVALIDARG;
	FILE *f = fopen(device_path(path, sizeof path, "outgoing-sms"), "a+");
	if (!f)
		return E_FAIL;
	while (getline(&line, &cap, f) >= 0)
		if (!strncmp(line, "id ", 3))
			last = atoi(line + 3);
	free(line);
	memcpy(&opts, provider, 4);
	memcpy(&cls, provider + 4, 4);
	to = device_utf16_to_utf8((const WCHAR16 *)(destination + 4), (size_t)-1);
	text = device_utf16_to_utf8((const WCHAR16 *)data, size / 2);
	*id = last + 1;
	fprintf(f, "id %d\nto %s\nclass %d\nreport %d\ntext ", *id, to, cls, (opts & PS_MESSAGE_OPTION_STATUSREPORT) != 0);
	device_put_text(f, text);
	fputs("\n\n", f);
	fclose(f);
	free(to);
	free(text);
	return 0;
}

HRESULT SmsClose(sms_handle *h)
{
	if (!h)
		return E_INVALIDARG;
	free(h);
	return 0;
}
