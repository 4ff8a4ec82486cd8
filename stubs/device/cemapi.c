/* Stand-in for Windows Mobile's cemapi.dll (MAPI): MAPIInitialize, MAPILogonEx, the MAPI buffer
 * functions and the COM objects IMAPISession, IMAPITable, IMsgStore, IMAPIFolder, IMessage, IAttach
 * and IStream, as C structs whose first member is the vtable (Windows SDK order, mapidefs.h).
 *
 * State: message stores kept as plain files under the device folder ($SMSSYNC_DEVICE, default
 * $HOME/.smssync-device), read again on every access and written on SaveChanges, moves and
 * deletes, so what one run stores the next run finds. Each store is a folder: "SMS" is sms/ (always
 * there), "MMS" is mms/ (listed when that folder exists) and each e-mail account is mail/<name>/
 * (listed when its file mail/<name>/account names its transport, e.g. "transport IMAP4").
 *   <store>/                    the store's root folder (PR_IPM_SUBTREE_ENTRYID)
 *   <store>/account             the store's own properties (GetProps/SetProps), in the message format
 *   <store>/<Folder>/           a folder; "Inbox", "Outbox", "Deleted Items", "Sent Items" and
 *                               "Drafts" are made at logon; CreateFolder adds subdirectories
 *   <store>/<Folder>/<id>.msg   a message; <id> names it uniquely across the store's folders (new
 *                               messages get the next free number) and gives its entry id, which
 *                               therefore stays the same when the message moves to another folder
 *                               of its store; moved into another store, it takes a free number there
 *   outgoing-email              SubmitMessage's record of each e-mail sent: "account <name>",
 *                               "id <id>", then the message's lines; an empty line ends it. The
 *                               message itself moves to its store's Sent Items.
 * A .msg file is UTF-8 text, one property per line: "<tag> <value>". <tag> is the MAPI property
 * tag as 8 hex digits (e.g. 0037001F) or one of these names:
 *   subject 0037001F (an SMS's text)   class 001A001F (e.g. IPM.SMSText)   body 1000001F
 *   from 0C1F001F (sender's number)    sender 0C1A001F (sender's name)     status 0E170003
 *   time 0E060040 (delivery time)      flags 0E070003 (1 = read)           name 3001001F
 *   address 3003001F   addrtype 3002001F   type 0C150003 (recipient type: 1 To, 2 Cc, 3 Bcc)
 *   transport 8117001F (an account's)  filename 3704001F  data 37010102 (an attachment's)
 * <value> by the tag's type (its last 4 hex digits): 001F/001E text with \n, \r, \t and \\
 * escapes; 0040 a UTC time "YYYY-MM-DD HH:MM:SS" (optionally ".fffffff") or a FILETIME in
 * decimal; 0102 hex bytes; 0003/000B integers. A line "recipient" starts a recipient and a line
 * "attachment" an attachment; the lines after it are its properties. Empty lines and lines
 * starting with # are skipped. A received and read SMS, sms/Inbox/1.msg:
 *   class IPM.SMSText
 *   subject See you at 8\nBring the map
 *   from +15550001
 *   time 2024-05-01 18:30:00
 *   flags 1
 * A sent one, sms/Sent Items/2.msg, names its recipient instead of "from":
 *   subject Sure
 *   time 2024-05-01 18:31:00
 *   flags 1
 *   recipient
 *   address +15550001
 *   addrtype SMS
 *   type 1
 * Entry ids: 4 zero flag bytes, "SMS", then 'S' + the store's folder (e.g. "mail/Work"), 'F' + the
 * folder's path below the device folder (e.g. "sms/Inbox") or 'M' + "<store's folder>/<id>", in
 * UTF-8. */
#define _GNU_SOURCE
#include "device.h"
#include <dirent.h>
#include <ftw.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t ULONG;
#define S_OK 0
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_OUTOFMEMORY ((HRESULT)0x8007000E)
#define MAPI_E_NO_SUPPORT ((HRESULT)0x80040102)
#define MAPI_E_INVALID_ENTRYID ((HRESULT)0x80040107)
#define MAPI_E_NOT_FOUND ((HRESULT)0x8004010F)
#define MAPI_E_COLLISION ((HRESULT)0x80040604)
#define MAPI_E_CALL_FAILED ((HRESULT)0x80004005)
#define MAPI_W_ERRORS_RETURNED ((HRESULT)0x00040380)
#define MAPI_W_PARTIAL_COMPLETION ((HRESULT)0x00040680)

#define PROP_TYPE(t) ((t) & 0xFFFF)
#define PROP_ID(t) ((t) >> 16)
#define IS_STR(t) (PROP_TYPE(t) == 0x1E || PROP_TYPE(t) == 0x1F)
#define PR_ENTRYID 0x0FFF0102
#define PR_PARENT_ENTRYID 0x0E090102
#define PR_DISPLAY_NAME 0x3001001F
#define PR_CONTENT_COUNT 0x36020003
#define PR_SUBFOLDERS 0x360A000B
#define PR_ATTACH_NUM 0x0E210003
#define PR_ATTACH_SIZE 0x0E200003
#define PR_ATTACH_DATA_BIN 0x37010102
#define PR_HASATTACH 0x0E1B000B
#define PR_TRANSPORT_NAME 0x8117001F

/* 64-bit layouts agreed with the library: SPropValue keeps the 16 bytes of the 32-bit device, so a
 * binary's count sits in its pad. */
typedef struct { ULONG tag, cb; union { int16_t i; int32_t l; uint64_t u; void *p; } v; } SPropValue;
typedef struct { ULONG pad, n; SPropValue *props; } SRow;  /* also ADRENTRY */
typedef struct { ULONG n, pad; SRow rows[]; } SRowSet;     /* also ADRLIST */
typedef struct { ULONG cb, pad; uint8_t *lpb; } SBinary;
typedef struct { ULONG n, pad; SBinary *bins; } ENTRYLIST;

/* ---- MAPI buffers: each block has a header; children hang on their root's chain. ---- */
typedef struct blk { struct blk *root, *next; } blk;  /* 16 bytes keep the data 16-aligned */

HRESULT MAPIAllocateBuffer(ULONG size, void **out)
{
	blk *b = calloc(1, sizeof(blk) + size);
	if (!b)
		return E_OUTOFMEMORY;
	b->root = b;
	*out = b + 1;
	return S_OK;
}

HRESULT MAPIAllocateMore(ULONG size, void *parent, void **out)
{
	blk *r = ((blk *)parent - 1)->root, *b = calloc(1, sizeof(blk) + size);
	if (!b)
		return E_OUTOFMEMORY;
	b->root = r;
	b->next = r->next;
	r->next = b;
	*out = b + 1;
	return S_OK;
}

ULONG MAPIFreeBuffer(void *p)
{
	blk *b = p ? (blk *)p - 1 : NULL;
	if (b && b->root == b)  /* a child goes with its root */
		while (b) {
			blk *n = b->next;
			free(b);
			b = n;
		}
	return 0;
}

HRESULT MAPIInitialize(void *init) { return S_OK; }

/* ---- Property lists: strings and binaries keep their bytes (cb) plus two zero bytes. ---- */
typedef struct { ULONG tag, cb; uint64_t u; uint8_t *p; } prop;
typedef struct { int n; prop *v; } plist;

static prop mkbin(ULONG tag, const void *data, size_t cb)
{
	prop p = { tag, cb, 0, calloc(1, cb + 2) };
	memcpy(p.p, data, cb);
	return p;
}

/* A string property from UTF-8 text, held as UTF-16 for PT_UNICODE. */
static prop mkstr(ULONG tag, const char *s, size_t n)
{
	if (PROP_TYPE(tag) == 0x1E)
		return mkbin(tag, s, n);
	size_t u;
	WCHAR16 *w = device_utf8_to_utf16(s, n, &u);
	prop p = { tag, u * 2, 0, (uint8_t *)w };
	return p;
}

/* A copy of p as the type of tag (0 = as stored); strings convert between UTF-16 and UTF-8. */
static prop as_type(const prop *p, ULONG tag)
{
	ULONG t = PROP_TYPE(tag) ? PROP_TYPE(tag) : PROP_TYPE(p->tag), to = (p->tag & 0xFFFF0000) | t;
	if (t == 0x1E && PROP_TYPE(p->tag) == 0x1F) {
		char *s = device_utf16_to_utf8((WCHAR16 *)p->p, p->cb / 2);
		prop r = mkbin(to, s, strlen(s));
		free(s);
		return r;
	}
	if (t == 0x1F && PROP_TYPE(p->tag) == 0x1E)
		return mkstr(to, (char *)p->p, p->cb);
	prop r = *p;
	if (p->p)
		r = mkbin(p->tag, p->p, p->cb);
	return r;
}

static prop *pl_find(plist *l, ULONG tag)
{
	for (int i = 0; i < l->n; i++) {
		ULONG a = PROP_TYPE(l->v[i].tag), b = PROP_TYPE(tag);
		if (PROP_ID(l->v[i].tag) == PROP_ID(tag) && (a == b || !b || (IS_STR(a) && IS_STR(b))))
			return &l->v[i];
	}
	return NULL;
}

/* Sets p (taking its bytes), replacing a property of the same id. */
static void pl_put(plist *l, prop p)
{
	for (int i = 0; i < l->n; i++)
		if (PROP_ID(l->v[i].tag) == PROP_ID(p.tag)) {
			free(l->v[i].p);
			l->v[i] = p;
			return;
		}
	l->v = realloc(l->v, (l->n + 1) * sizeof(prop));
	l->v[l->n++] = p;
}

static void pl_del(plist *l, ULONG tag)
{
	for (int i = 0; i < l->n; i++)
		if (PROP_ID(l->v[i].tag) == PROP_ID(tag)) {
			free(l->v[i].p);
			l->v[i--] = l->v[--l->n];
		}
}

static void pl_free(plist *l)
{
	for (int i = 0; i < l->n; i++)
		free(l->v[i].p);
	free(l->v);
	*l = (plist){ 0 };
}

static void free_rows(plist *rows, int n)
{
	while (n > 0)
		pl_free(&rows[--n]);
	free(rows);
}

static plist pl_dup(const plist *l)
{
	plist r = { 0 };
	for (int i = 0; i < l->n; i++)
		pl_put(&r, as_type(&l->v[i], 0));
	return r;
}

/* Reads a caller's SPropValue; 0 for types this store does not keep. */
static int sv_get(const SPropValue *s, prop *d)
{
	*d = (prop){ s->tag, 0, 0, NULL };
	switch (PROP_TYPE(s->tag)) {
	case 0x0B: d->u = s->v.i; return 1;
	case 0x03: d->u = s->v.l; return 1;
	case 0x40: d->u = s->v.u; return 1;
	case 0x1E: *d = mkbin(s->tag, s->v.p, strlen(s->v.p)); return 1;
	case 0x1F: *d = mkbin(s->tag, s->v.p, 2 * wlen16(s->v.p)); return 1;
	case 0x102: *d = mkbin(s->tag, s->v.p, s->cb); return 1;
	}
	return 0;
}

/* A new MAPI buffer with the values of tags (count first; NULL = all of l), missing ones as
 * PT_ERROR MAPI_E_NOT_FOUND; pointers go into MAPIAllocateMore blocks of the same buffer. */
static HRESULT props_out(plist *l, const ULONG *tags, ULONG *count, SPropValue **out)
{
	int n = tags ? (int)tags[0] : l->n;
	HRESULT hr = S_OK;
	SPropValue *v;
	if (MAPIAllocateBuffer(sizeof(SPropValue) * (n ? n : 1), (void **)&v))
		return E_OUTOFMEMORY;
	for (int i = 0; i < n; i++) {
		prop *s = tags ? pl_find(l, tags[i + 1]) : &l->v[i];
		if (!s) {
			v[i].tag = (tags[i + 1] & 0xFFFF0000) | 0x0A;
			v[i].v.l = MAPI_E_NOT_FOUND;
			hr = MAPI_W_ERRORS_RETURNED;
			continue;
		}
		prop c = as_type(s, tags ? tags[i + 1] : 0);
		v[i].tag = c.tag;
		switch (PROP_TYPE(c.tag)) {
		case 0x0B: v[i].v.i = c.u; break;
		case 0x03: v[i].v.l = c.u; break;
		case 0x1E: case 0x1F: case 0x102:
			MAPIAllocateMore(c.cb + 2, v, &v[i].v.p);
			memcpy(v[i].v.p, c.p, c.cb);
			if (PROP_TYPE(c.tag) == 0x102)
				v[i].cb = c.cb;
			break;
		default: v[i].v.u = c.u;
		}
		free(c.p);
	}
	*count = n;
	*out = v;
	return hr;
}

/* ---- The message file format (see the top of this file). ---- */
static const struct { const char *name; ULONG tag; } names[] = {
	{ "subject", 0x0037001F }, { "class", 0x001A001F }, { "body", 0x1000001F },
	{ "from", 0x0C1F001F }, { "sender", 0x0C1A001F }, { "time", 0x0E060040 }, { "status", 0x0E170003 },
	{ "flags", 0x0E070003 }, { "name", 0x3001001F }, { "address", 0x3003001F },
	{ "addrtype", 0x3002001F }, { "type", 0x0C150003 }, { "transport", PR_TRANSPORT_NAME },
	{ "filename", 0x3704001F }, { "data", PR_ATTACH_DATA_BIN },
};

static int parse_line(char *line, prop *p)
{
	char *val = strchr(line, ' ');
	ULONG tag = 0;
	if (val)
		*val++ = 0;
	else
		val = line + strlen(line);
	for (size_t i = 0; i < sizeof names / sizeof *names; i++)
		if (!strcasecmp(line, names[i].name))
			tag = names[i].tag;
	if (!tag)
		tag = strtoul(line, NULL, 16);
	*p = (prop){ tag, 0, 0, NULL };
	switch (PROP_TYPE(tag)) {
	case 0x1E: case 0x1F:
		*p = mkstr(tag, val, device_unescape(val));
		return 1;
	case 0x102:
		*p = mkbin(tag, "", 0);
		p->p = realloc(p->p, strlen(val) / 2 + 2);
		p->cb = device_parse_hex(val, p->p);
		p->p[p->cb] = p->p[p->cb + 1] = 0;
		return 1;
	case 0x40:
		if (!strchr(val, '-'))
			p->u = strtoull(val, NULL, 10);
		else
			device_parse_time(val, &p->u);
		return 1;
	case 0x03: case 0x0B:
		p->u = strtoll(val, NULL, 0);
		return 1;
	}
	return 0;
}

static void put_line(FILE *f, const prop *p)
{
	const char *name = NULL;
	for (size_t i = 0; i < sizeof names / sizeof *names; i++)
		if (names[i].tag == p->tag)
			name = names[i].name;
	if (name)
		fprintf(f, "%s ", name);
	else
		fprintf(f, "%08X ", p->tag);
	switch (PROP_TYPE(p->tag)) {
	case 0x1E: case 0x1F: {
		char *s = PROP_TYPE(p->tag) == 0x1F ? device_utf16_to_utf8((WCHAR16 *)p->p, p->cb / 2) : strdup((char *)p->p);
		device_put_text(f, s);
		free(s);
		break;
	}
	case 0x102:
		device_put_hex(f, p->p, p->cb);
		break;
	case 0x40:
		device_put_time(f, p->u);
		break;
	case 0x03: fprintf(f, "%d", (int32_t)p->u); break;
	default: fprintf(f, "%lld", (long long)p->u);
	}
	fputc('\n', f);
}

/* ---- Folders and message files. rel = folder path below the device folder, e.g. "sms/Inbox". ---- */
static char *fpath(char *buf, const char *rel, const char *file)
{
	size_t n = strlen(device_path(buf, 4096, rel));
	snprintf(buf + n, 4096 - n, "%s%s", file ? "/" : "", file ? file : "");
	return buf;
}

/* The store whose folder rel is: "sms", "mms" or "mail/<account>". */
static char *store_root(char *root, const char *rel)
{
	const char *end = strchr(rel, '/');
	if (end && !strncmp(rel, "mail/", 5))
		end = strchr(end + 1, '/');
	snprintf(root, 1024, "%.*s", end ? (int)(end - rel) : (int)strlen(rel), rel);
	return root;
}

static void join(char *out, const char *rel, const char *name)
{
	snprintf(out, 1024, "%s%s%s", rel, *rel ? "/" : "", name);
}

static int cmp_names(const void *a, const void *b)
{
	return strverscmp(*(char **)a, *(char **)b);
}

/* Sorted ids of the messages (dirs == 0) or names of the subfolders (dirs == 1) of folder rel. */
static int list(const char *rel, int dirs, char ***out)
{
	char path[4096], full[8192];
	DIR *d = opendir(fpath(path, rel, NULL));
	struct dirent *e;
	int n = 0;
	*out = NULL;
	while (d && (e = readdir(d))) {
		size_t l = strlen(e->d_name);
		int msg = l > 4 && !strcmp(e->d_name + l - 4, ".msg");
		struct stat st;
		if (e->d_name[0] == '.' || msg == dirs)
			continue;
		snprintf(full, sizeof full, "%s/%s", path, e->d_name);
		if (dirs && e->d_type != DT_DIR && (stat(full, &st) || !S_ISDIR(st.st_mode)))
			continue;
		*out = realloc(*out, (n + 1) * sizeof(char *));
		(*out)[n++] = strndup(e->d_name, dirs ? l : l - 4);
	}
	if (d)
		closedir(d);
	qsort(*out, n, sizeof(char *), cmp_names);
	return n;
}

static void freelist(char **v, int n)
{
	while (n--)
		free(v[n]);
	free(v);
}

/* Finds the folder holding message id in rel or below it. */
static int find_msg(const char *rel, const char *id, char *found)
{
	char path[4096], file[1100], sub[1024], **dirs;
	snprintf(file, sizeof file, "%s.msg", id);
	if (!access(fpath(path, rel, file), F_OK)) {
		strcpy(found, rel);
		return 1;
	}
	int n = list(rel, 1, &dirs), ok = 0;
	for (int i = 0; i < n && !ok; i++) {
		join(sub, rel, dirs[i]);
		ok = find_msg(sub, id, found);
	}
	freelist(dirs, n);
	return ok;
}

static uint64_t max_id(const char *rel)
{
	char **v, sub[1024], *end;
	uint64_t m = 0;
	int n = list(rel, 0, &v);
	for (int i = 0; i < n; i++) {
		uint64_t x = strtoull(v[i], &end, 10);
		if (!*end && x > m)
			m = x;
	}
	freelist(v, n);
	n = list(rel, 1, &v);
	for (int i = 0; i < n; i++) {
		join(sub, rel, v[i]);
		uint64_t x = max_id(sub);
		if (x > m)
			m = x;
	}
	freelist(v, n);
	return m;
}

#define ACCOUNT "account"  /* a store's own properties: <store>/account, in the message format */

/* recs and atts (recipients, attachments) each start at a line "recipient" or "attachment". */
static int msg_load(const char *rel, const char *id, plist *props, plist **recs, int *nrec, plist **atts, int *natt)
{
	char path[4096], file[1100], *line = NULL;
	size_t cap = 0;
	ssize_t len;
	snprintf(file, sizeof file, "%s%s", id, strcmp(id, ACCOUNT) ? ".msg" : "");
	FILE *f = fopen(fpath(path, rel, file), "r");
	plist *cur = props;
	if (!f)
		return 0;
	while ((len = getline(&line, &cap, f)) >= 0) {
		prop p;
		while (len && (line[len - 1] == '\n' || line[len - 1] == '\r'))
			line[--len] = 0;
		if (!*line || *line == '#')
			continue;
		if (!strcmp(line, "recipient") || !strcmp(line, "attachment")) {
			plist **v = *line == 'r' ? recs : atts;
			int *n = *line == 'r' ? nrec : natt;
			*v = realloc(*v, (*n + 1) * sizeof(plist));
			cur = &(*v)[(*n)++];
			*cur = (plist){ 0 };
		} else if (parse_line(line, &p))
			pl_put(cur, p);
	}
	free(line);
	fclose(f);
	return 1;
}

static HRESULT msg_write(const char *rel, const char *id, plist *props, plist *recs, int nrec, plist *atts, int natt)
{
	char path[4096], tmp[4096], file[1100];
	snprintf(file, sizeof file, ".%s.tmp", id);
	FILE *f = fopen(fpath(tmp, rel, file), "w");
	if (!f)
		return MAPI_E_CALL_FAILED;
	for (int i = 0; i < props->n; i++)
		put_line(f, &props->v[i]);
	for (int r = 0; r < nrec; r++) {
		fputs("recipient\n", f);
		for (int i = 0; i < recs[r].n; i++)
			put_line(f, &recs[r].v[i]);
	}
	for (int a = 0; a < natt; a++) {
		fputs("attachment\n", f);
		for (int i = 0; i < atts[a].n; i++)
			put_line(f, &atts[a].v[i]);
	}
	fclose(f);
	snprintf(file, sizeof file, "%s%s", id, strcmp(id, ACCOUNT) ? ".msg" : "");
	return rename(tmp, fpath(path, rel, file)) ? MAPI_E_CALL_FAILED : S_OK;
}

/* ---- Entry ids. ---- */
static prop eid_prop(ULONG tag, char kind, const char *name)
{
	char e[1100] = { 0, 0, 0, 0, 'S', 'M', 'S', kind };
	size_t n = strlen(name);
	memcpy(e + 8, name, n);
	return mkbin(tag, e, 8 + n);
}

/* The kind ('S', 'F', 'M') of an entry id of this stand-in, its name into name; 0 when not ours. */
static char eid_parse(ULONG cb, const uint8_t *e, char *name)
{
	if (!e || cb < 8 || cb > 1000 || memcmp(e, "\0\0\0\0SMS", 7))
		return 0;
	memcpy(name, e + 8, cb - 8);
	name[cb - 8] = 0;
	return e[7];
}

/* ---- COM objects: one struct for every kind, the vtable first. ---- */
enum { K_SESSION, K_TABLE, K_STORE, K_FOLDER, K_MESSAGE, K_STREAM, K_ATTACH };
typedef struct obj {
	void **vt;
	int refs, kind;
	char name[1024];            /* store, folder: path below the device folder; message: its id */
	char home[1024];            /* message: the folder it was last seen in */
	plist props;                /* message, attachment: its own properties */
	plist *rows;                /* message: recipients; table: rows */
	int nrows, pos;             /* attachment: pos is its number */
	plist *atts;                /* message: attachments as last saved */
	int natt;
	ULONG *cols;                /* table: columns, count first */
	struct obj *parent;         /* stream: the object whose property it is; attachment: its message */
	ULONG tag;
	uint8_t *buf;
	size_t len, at;
} obj;

static void *session_vt[], *table_vt[], *store_vt[], *folder_vt[], *message_vt[], *stream_vt[], *attach_vt[];

static obj *new_obj(int kind)
{
	static void **vts[] = { session_vt, table_vt, store_vt, folder_vt, message_vt, stream_vt, attach_vt };
	obj *o = calloc(1, sizeof(obj));
	o->vt = vts[kind];
	o->kind = kind;
	o->refs = 1;
	return o;
}

/* Unimplemented methods: MAPI_E_NO_SUPPORT whatever the parameters (x86_64 callers clean up). */
static HRESULT nosup(void) { return MAPI_E_NO_SUPPORT; }
#define NS ((void *)nosup)

static HRESULT QueryInterface(obj *o, const uint8_t *iid, void **out)
{
	static const ULONG known[][3] = { [K_SESSION] = { 0x00020300 }, [K_TABLE] = { 0x00020301 },
		[K_STORE] = { 0x00020303, 0x00020306 }, [K_FOLDER] = { 0x00020303, 0x0002030B, 0x0002030C },
		[K_MESSAGE] = { 0x00020303, 0x00020307 }, [K_STREAM] = { 0x0000000C, 0x0C733A30 },
		[K_ATTACH] = { 0x00020303, 0x00020308 } };
	ULONG d1;
	memcpy(&d1, iid, 4);
	int ole = !memcmp(iid + 4, "\0\0\0\0\xC0\0\0\0\0\0\0\x46", 12), hit = ole && !d1;  /* IUnknown */
	for (int i = 0; i < 3; i++)  /* ISequentialStream 0C733A30-2A1C-11CE-ADE5-00AA0044773D by its first part */
		hit |= known[o->kind][i] && d1 == known[o->kind][i] && (ole || d1 == 0x0C733A30);
	*out = hit ? o : NULL;
	if (!hit)
		return E_NOINTERFACE;
	__atomic_add_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
	return S_OK;
}

static ULONG AddRef(obj *o)
{
	return __atomic_add_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
}

static ULONG Release(obj *o)
{
	int r = __atomic_sub_fetch(&o->refs, 1, __ATOMIC_SEQ_CST);
	if (r)
		return r;
	pl_free(&o->props);
	free_rows(o->rows, o->nrows);
	free_rows(o->atts, o->natt);
	free(o->cols);
	free(o->buf);
	if (o->parent)
		Release(o->parent);
	free(o);
	return 0;
}

/* ---- Property views: a message's own properties plus the computed ones. ---- */
static const struct { ULONG tag; const char *name; } std_folders[] = {
	{ 0x81030102, "Inbox" }, { 0x35E20102, "Outbox" }, { 0x35E30102, "Deleted Items" },
	{ 0x35E40102, "Sent Items" }, { 0x81040102, "Drafts" },
};

/* The folder where message m is now (it may have been moved through another object). */
static const char *where(obj *m)
{
	char path[4096], file[1100], found[1024], root[1024];
	snprintf(file, sizeof file, "%s.msg", m->name);
	if (access(fpath(path, m->home, file), F_OK) && find_msg(store_root(root, m->home), m->name, found))
		strcpy(m->home, found);
	return m->home;
}

static void folder_view(const char *rel, plist *l)
{
	char parent[1024], root[1024], **v;
	const char *slash = strrchr(rel, '/'), *name = !strcmp(store_root(root, rel), rel) ? "Root" : slash + 1;
	pl_put(l, eid_prop(PR_ENTRYID, 'F', rel));
	pl_put(l, mkstr(PR_DISPLAY_NAME, name, strlen(name)));
	if (strcmp(root, rel)) {
		snprintf(parent, sizeof parent, "%.*s", (int)(slash - rel), rel);
		pl_put(l, eid_prop(PR_PARENT_ENTRYID, 'F', parent));
	}
	int n = list(rel, 0, &v);
	freelist(v, n);
	pl_put(l, (prop){ PR_CONTENT_COUNT, 0, n, NULL });
	n = list(rel, 1, &v);
	freelist(v, n);
	pl_put(l, (prop){ PR_SUBFOLDERS, 0, n > 0, NULL });
}

static void load_account(const char *root, plist *l)
{
	plist *recs = NULL, *atts = NULL;
	int nrec = 0, natt = 0;
	msg_load(root, ACCOUNT, l, &recs, &nrec, &atts, &natt);
	free_rows(recs, nrec);
	free_rows(atts, natt);
}

/* The account file's properties, then the store's name ("SMS", "MMS" or the account's folder
 * name), entry ids and special folders. */
static void store_view(const char *root, plist *l)
{
	const char *slash = strrchr(root, '/');
	char name[1024], rel[1024];
	load_account(root, l);
	snprintf(name, sizeof name, "%s", slash ? slash + 1 : !strcmp(root, "sms") ? "SMS" : "MMS");
	pl_put(l, eid_prop(PR_ENTRYID, 'S', root));
	pl_put(l, mkstr(PR_DISPLAY_NAME, name, strlen(name)));
	pl_put(l, eid_prop(0x35E00102, 'F', root));  /* PR_IPM_SUBTREE_ENTRYID */
	for (size_t i = 0; i < sizeof std_folders / sizeof *std_folders; i++) {
		join(rel, root, std_folders[i].name);
		pl_put(l, eid_prop(std_folders[i].tag, 'F', rel));
	}
}

/* A message's entry id names its store and id: 'M' + "<store>/<id>". */
static void msg_ids(plist *l, const char *id, const char *rel)
{
	char root[1024], name[2100];
	snprintf(name, sizeof name, "%s/%s", store_root(root, rel), id);
	pl_put(l, eid_prop(PR_ENTRYID, 'M', name));
	pl_put(l, eid_prop(PR_PARENT_ENTRYID, 'F', rel));
}

/* Splits a message's entry id name into its store and id. */
static void msg_name(char *name, char *root, char **id)
{
	char *slash = strrchr(name, '/');
	*id = slash ? slash + 1 : name;
	snprintf(root, 1024, "%.*s", slash ? (int)(slash - name) : 0, name);
}

static plist view(obj *o)
{
	plist l = { 0 };
	if (o->kind == K_STORE)
		store_view(o->name, &l);
	else if (o->kind == K_FOLDER)
		folder_view(o->name, &l);
	else if (o->kind == K_ATTACH) {
		prop *data = pl_find(&o->props, PR_ATTACH_DATA_BIN);
		l = pl_dup(&o->props);
		pl_put(&l, (prop){ PR_ATTACH_NUM, 0, o->pos, NULL });
		pl_put(&l, (prop){ PR_ATTACH_SIZE, 0, data ? data->cb : 0, NULL });
	} else {
		l = pl_dup(&o->props);
		msg_ids(&l, o->name, where(o));
		pl_put(&l, (prop){ PR_HASATTACH, 0, o->natt > 0, NULL });
	}
	return l;
}

/* ---- IMAPIProp (shared by IMsgStore, IMAPIFolder and IMessage). ---- */
/* A message is written to its file; an attachment into its message, which keeps it once saved. */
static HRESULT SaveChanges(obj *o, ULONG flags)
{
	if (o->kind == K_ATTACH) {
		pl_free(&o->parent->atts[o->pos]);
		o->parent->atts[o->pos] = pl_dup(&o->props);
	}
	return o->kind == K_MESSAGE ? msg_write(where(o), o->name, &o->props, o->rows, o->nrows, o->atts, o->natt) : S_OK;
}

static HRESULT GetProps(obj *o, const ULONG *tags, ULONG flags, ULONG *count, SPropValue **out)
{
	plist l = view(o);
	HRESULT hr = props_out(&l, tags, count, out);
	pl_free(&l);
	return hr;
}

static HRESULT SetProps(obj *o, ULONG n, const SPropValue *v, void **problems)
{
	prop p;
	plist account = { 0 };
	if (problems)
		*problems = NULL;
	if (o->kind == K_FOLDER)
		return MAPI_E_NO_SUPPORT;
	if (o->kind == K_STORE)
		load_account(o->name, &account);
	for (ULONG i = 0; i < n; i++)
		if (sv_get(&v[i], &p))
			pl_put(o->kind == K_STORE ? &account : &o->props, p);
	if (o->kind != K_STORE)
		return S_OK;
	/* A store's properties go to its account file at once. */
	HRESULT hr = msg_write(o->name, ACCOUNT, &account, NULL, 0, NULL, 0);
	pl_free(&account);
	return hr;
}

static HRESULT DeleteProps(obj *o, const ULONG *tags, void **problems)
{
	if (problems)
		*problems = NULL;
	if (o->kind != K_MESSAGE && o->kind != K_ATTACH)
		return MAPI_E_NO_SUPPORT;
	for (ULONG i = 0; i < tags[0]; i++)
		pl_del(&o->props, tags[i + 1]);
	return S_OK;
}

/* A stream over a string or binary property; flags MAPI_CREATE (2) starts a missing one empty. */
static HRESULT OpenProperty(obj *o, ULONG tag, const void *iid, ULONG options, ULONG flags, obj **out)
{
	*out = NULL;
	if (!IS_STR(tag) && PROP_TYPE(tag) != 0x102)
		return MAPI_E_NO_SUPPORT;
	plist l = view(o);
	prop *p = pl_find(&l, tag), c = p ? as_type(p, tag) : mkbin(tag, "", 0);
	pl_free(&l);
	if (!p && !(flags & 2)) {
		free(c.p);
		return MAPI_E_NOT_FOUND;
	}
	obj *s = new_obj(K_STREAM);
	s->parent = o;
	AddRef(o);
	s->tag = tag;
	s->buf = c.p;
	s->len = c.cb;
	*out = s;
	return S_OK;
}

#define PROP_SLOTS (void *)QueryInterface, (void *)AddRef, (void *)Release, NS, (void *)SaveChanges, \
	(void *)GetProps, NS /* GetPropList */, (void *)OpenProperty, (void *)SetProps, (void *)DeleteProps, \
	NS, NS, NS, NS  /* CopyTo, CopyProps, GetNamesFromIDs, GetIDsFromNames */

/* ---- IStream. ---- */
static HRESULT Read(obj *s, void *pv, ULONG cb, ULONG *done)
{
	size_t n = s->at < s->len ? s->len - s->at : 0;
	if (n > cb)
		n = cb;
	memcpy(pv, s->buf + s->at, n);
	s->at += n;
	if (done)
		*done = n;
	return S_OK;
}

static void stream_size(obj *s, size_t size)
{
	s->buf = realloc(s->buf, size + 2);
	if (size > s->len)
		memset(s->buf + s->len, 0, size - s->len);
	s->buf[size] = s->buf[size + 1] = 0;
	s->len = size;
}

static HRESULT Write(obj *s, const void *pv, ULONG cb, ULONG *done)
{
	if (s->at + cb > s->len)
		stream_size(s, s->at + cb);
	memcpy(s->buf + s->at, pv, cb);
	s->at += cb;
	if (done)
		*done = cb;
	return S_OK;
}

static HRESULT Seek(obj *s, int64_t move, ULONG origin, uint64_t *pos)
{
	s->at = (origin == 0 ? 0 : origin == 1 ? s->at : s->len) + move;
	if (pos)
		*pos = s->at;
	return S_OK;
}

static HRESULT SetSize(obj *s, uint64_t size)
{
	stream_size(s, size);
	return S_OK;
}

/* Writes the bytes back to the property (trailing NULs of a string dropped). */
static HRESULT Commit(obj *s, ULONG flags)
{
	size_t n = s->len, w = PROP_TYPE(s->tag) == 0x1F ? 2 : 1;
	while (IS_STR(s->tag) && n >= w && !s->buf[n - 1] && !s->buf[n - w])
		n -= w;
	if (s->parent->kind != K_MESSAGE && s->parent->kind != K_ATTACH)
		return MAPI_E_NO_SUPPORT;
	pl_put(&s->parent->props, mkbin(s->tag, s->buf, n));
	return S_OK;
}

static void *stream_vt[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release, (void *)Read,
	(void *)Write, (void *)Seek, (void *)SetSize, NS /* CopyTo */, (void *)Commit };

/* ---- IMAPITable: rows taken when the table is made. ---- */
static ULONG *dup_cols(const ULONG *cols)
{
	ULONG *c = malloc(4 * (cols[0] + 1));
	memcpy(c, cols, 4 * (cols[0] + 1));
	return c;
}

static obj *new_table(const ULONG *cols)
{
	obj *t = new_obj(K_TABLE);
	t->cols = dup_cols(cols);
	return t;
}

static plist *add_row(obj *t)
{
	t->rows = realloc(t->rows, (t->nrows + 1) * sizeof(plist));
	t->rows[t->nrows] = (plist){ 0 };
	return &t->rows[t->nrows++];
}

static HRESULT SetColumns(obj *t, const ULONG *cols, ULONG flags)
{
	free(t->cols);
	t->cols = dup_cols(cols);
	return S_OK;
}

static HRESULT GetRowCount(obj *t, ULONG flags, ULONG *n)
{
	*n = t->nrows;
	return S_OK;
}

/* bookmark (pointer-sized): only BOOKMARK_BEGINNING (0), the one the library uses. */
static HRESULT SeekRow(obj *t, uintptr_t bookmark, int32_t rows, int32_t *sought)
{
	if (bookmark)
		return MAPI_E_NO_SUPPORT;
	t->pos = rows < 0 ? 0 : rows > t->nrows ? t->nrows : rows;
	if (sought)
		*sought = t->pos;
	return S_OK;
}

/* Reads up to count (> 0) rows forward from the position, which moves past them. */
static HRESULT QueryRows(obj *t, int32_t count, ULONG flags, SRowSet **out)
{
	int n = count < t->nrows - t->pos ? count : t->nrows - t->pos;
	SRowSet *rs;
	if (MAPIAllocateBuffer(sizeof(SRowSet) + n * sizeof(SRow), (void **)&rs))
		return E_OUTOFMEMORY;
	rs->n = n;
	for (int i = 0; i < n; i++)
		props_out(&t->rows[t->pos + i], t->cols, &rs->rows[i].n, &rs->rows[i].props);
	t->pos += n;
	*out = rs;
	return S_OK;
}

static void *table_vt[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release,
	NS, NS, NS, NS,  /* GetLastError, Advise, Unadvise, GetStatus */
	(void *)SetColumns, NS /* QueryColumns */, (void *)GetRowCount, (void *)SeekRow,
	NS, NS, /* SeekRowApprox, QueryPosition */
	NS, NS, NS, NS, NS, NS,  /* FindRow, Restrict, CreateBookmark, FreeBookmark, SortTable, QuerySortOrder */
	(void *)QueryRows };

/* ---- Opening entries (IMAPISession, IMsgStore and IMAPIFolder OpenEntry). ---- */
static obj *open_msg(const char *rel, const char *id)
{
	obj *m = new_obj(K_MESSAGE);
	strcpy(m->name, id);
	strcpy(m->home, rel);
	msg_load(rel, id, &m->props, &m->rows, &m->nrows, &m->atts, &m->natt);
	return m;
}

/* objType: MAPI_STORE 1, MAPI_FOLDER 3, MAPI_MESSAGE 5. An empty entry id is the root folder of
 * the object's store (the SMS store's for the session). */
static HRESULT OpenEntry(obj *self, ULONG cb, const uint8_t *eid, const void *iid, ULONG flags, ULONG *type, obj **out)
{
	char name[1024] = "", path[4096], rel[1024], root[1024], *id;
	char kind = cb ? eid_parse(cb, eid, name) : 'F';
	struct stat st;
	*out = NULL;
	if (!cb)
		store_root(name, *self->name ? self->name : "sms");
	if (kind == 'S') {
		*out = new_obj(K_STORE);
		strcpy((*out)->name, name);
	} else if (kind == 'F') {
		if (stat(fpath(path, name, NULL), &st) || !S_ISDIR(st.st_mode))
			return MAPI_E_NOT_FOUND;
		*out = new_obj(K_FOLDER);
		strcpy((*out)->name, name);
	} else if (kind == 'M') {
		msg_name(name, root, &id);
		if (!find_msg(root, id, rel))
			return MAPI_E_NOT_FOUND;
		*out = open_msg(rel, id);
	} else
		return MAPI_E_INVALID_ENTRYID;
	if (type)
		*type = kind == 'S' ? 1 : kind == 'F' ? 3 : 5;
	return S_OK;
}

/* ---- IMsgStore. ---- */
static void *store_vt[] = { PROP_SLOTS, NS, NS, NS, /* Advise, Unadvise, CompareEntryIDs */
	(void *)OpenEntry };

/* ---- IMAPIFolder. ---- */
static HRESULT GetContentsTable(obj *f, ULONG flags, obj **out)
{
	static const ULONG cols[] = { 1, PR_ENTRYID };
	obj *t = new_table(cols);
	char **ids;
	int n = list(f->name, 0, &ids);
	for (int i = 0; i < n; i++) {
		plist *row = add_row(t), *recs = NULL, *atts = NULL;
		int nrec = 0, natt = 0;
		msg_load(f->name, ids[i], row, &recs, &nrec, &atts, &natt);
		msg_ids(row, ids[i], f->name);
		free_rows(recs, nrec);
		free_rows(atts, natt);
	}
	freelist(ids, n);
	*out = t;
	return S_OK;
}

static HRESULT GetHierarchyTable(obj *f, ULONG flags, obj **out)
{
	static const ULONG cols[] = { 2, PR_ENTRYID, PR_DISPLAY_NAME };
	obj *t = new_table(cols);
	char **v, rel[1024];
	int n = list(f->name, 1, &v);
	for (int i = 0; i < n; i++) {
		join(rel, f->name, v[i]);
		folder_view(rel, add_row(t));
	}
	freelist(v, n);
	*out = t;
	return S_OK;
}

/* A number free in the store of folder rel: above its messages' and those handed out before. */
static uint64_t next_id(const char *rel)
{
	static uint64_t last;
	char root[1024];
	uint64_t m = max_id(store_root(root, rel));
	last = m > last ? m : last;
	return ++last;
}

/* The new message gets its id now and exists in the folder once SaveChanges is called. */
static HRESULT CreateMessage(obj *f, const void *iid, ULONG flags, obj **out)
{
	obj *msg = new_obj(K_MESSAGE);
	snprintf(msg->name, sizeof msg->name, "%llu", (unsigned long long)next_id(f->name));
	strcpy(msg->home, f->name);
	*out = msg;
	return S_OK;
}

static HRESULT outcome(ULONG failed, ULONG n)
{
	return !failed ? S_OK : failed == n ? MAPI_E_NOT_FOUND : MAPI_W_PARTIAL_COMPLETION;
}

/* The folder (rel) and file name of the message that entry id b names; 0 when there is none. */
static int locate(const SBinary *b, char *rel, char *file)
{
	char name[1024], root[1024], *id;
	if (eid_parse(b->cb, b->lpb, name) != 'M')
		return 0;
	msg_name(name, root, &id);
	snprintf(file, 1100, "%s.msg", id);
	return find_msg(root, id, rel);
}

/* Moves messages into dest (the library always passes MESSAGE_MOVE), keeping their ids within a
 * store; a message moved into another store takes a number free there. */
static HRESULT CopyMessages(obj *f, const ENTRYLIST *l, const void *iid, obj *dest, uintptr_t ui, void *progress, ULONG flags)
{
	char rel[1024], from[4096], to[4096], file[1100], moved[1100], root[1024], dest_root[1024];
	ULONG failed = 0;
	for (ULONG i = 0; i < l->n; i++) {
		if (!locate(&l->bins[i], rel, file)) {
			failed++;
			continue;
		}
		strcpy(moved, file);
		if (strcmp(store_root(root, rel), store_root(dest_root, dest->name)))
			snprintf(moved, sizeof moved, "%llu.msg", (unsigned long long)next_id(dest->name));
		failed += rename(fpath(from, rel, file), fpath(to, dest->name, moved)) != 0;
	}
	return outcome(failed, l->n);
}

static HRESULT DeleteMessages(obj *f, const ENTRYLIST *l, uintptr_t ui, void *progress, ULONG flags)
{
	char rel[1024], path[4096], file[1100];
	ULONG failed = 0;
	for (ULONG i = 0; i < l->n; i++) {
		if (!locate(&l->bins[i], rel, file)) {
			failed++;
			continue;
		}
		failed += unlink(fpath(path, rel, file)) != 0;
	}
	return outcome(failed, l->n);
}

/* name is UTF-16 (the library passes MAPI_UNICODE); an existing folder is a collision. */
static HRESULT CreateFolder(obj *f, ULONG type, const void *name, const void *comment, const void *iid, ULONG flags, obj **out)
{
	char *n = device_utf16_to_utf8(name, (size_t)-1), rel[1024], path[4096];
	join(rel, f->name, n);
	free(n);
	*out = NULL;
	if (mkdir(fpath(path, rel, NULL), 0755))
		return MAPI_E_COLLISION;
	*out = new_obj(K_FOLDER);
	strcpy((*out)->name, rel);
	return S_OK;
}

static int remove_one(const char *path, const struct stat *st, int type, struct FTW *ftw)
{
	return remove(path);
}

/* Removes the folder with its messages and subfolders. */
static HRESULT DeleteFolder(obj *f, ULONG cb, const uint8_t *eid, uintptr_t ui, void *progress, ULONG flags)
{
	char rel[1024], path[4096], root[1024];
	if (eid_parse(cb, eid, rel) != 'F' || !strcmp(store_root(root, rel), rel))
		return MAPI_E_INVALID_ENTRYID;
	return nftw(fpath(path, rel, NULL), remove_one, 16, FTW_DEPTH | FTW_PHYS) ? MAPI_E_NOT_FOUND : S_OK;
}

static void *folder_vt[] = { PROP_SLOTS,
	(void *)GetContentsTable, (void *)GetHierarchyTable, (void *)OpenEntry, NS, NS, /* Set/GetSearchCriteria */
	(void *)CreateMessage, (void *)CopyMessages, (void *)DeleteMessages, (void *)CreateFolder,
	NS /* CopyFolder */, (void *)DeleteFolder };

/* ---- IMessage. ---- */
static HRESULT GetAttachmentTable(obj *m, ULONG flags, obj **out)
{
	static const ULONG cols[] = { 1, PR_ATTACH_NUM };
	obj *t = new_table(cols);
	for (int i = 0; i < m->natt; i++)
		pl_put(add_row(t), (prop){ PR_ATTACH_NUM, 0, i, NULL });
	*out = t;
	return S_OK;
}

/* An attachment object works on a copy of the attachment's properties until its SaveChanges. */
static obj *new_attach(obj *m, int num)
{
	obj *a = new_obj(K_ATTACH);
	a->parent = m;
	AddRef(m);
	a->pos = num;
	a->props = pl_dup(&m->atts[num]);
	return a;
}

static HRESULT OpenAttach(obj *m, ULONG num, const void *iid, ULONG flags, obj **out)
{
	*out = num < (ULONG)m->natt ? new_attach(m, num) : NULL;
	return *out ? S_OK : MAPI_E_NOT_FOUND;
}

static HRESULT CreateAttach(obj *m, const void *iid, ULONG flags, ULONG *num, obj **out)
{
	m->atts = realloc(m->atts, (m->natt + 1) * sizeof(plist));
	m->atts[m->natt] = (plist){ 0 };
	*num = m->natt++;
	*out = new_attach(m, *num);
	return S_OK;
}

static HRESULT GetRecipientTable(obj *m, ULONG flags, obj **out)
{
	static const ULONG cols[] = { 4, PR_DISPLAY_NAME, 0x3002001F, 0x3003001F, 0x0C150003 };
	obj *t = new_table(cols);
	for (int i = 0; i < m->nrows; i++)
		*add_row(t) = pl_dup(&m->rows[i]);
	*out = t;
	return S_OK;
}

/* Replaces all recipients (flags 0, all the library passes) with those of list. */
static HRESULT ModifyRecipients(obj *m, ULONG flags, const SRowSet *list)
{
	prop p;
	while (m->nrows)
		pl_free(&m->rows[--m->nrows]);
	for (ULONG e = 0; e < list->n; e++) {
		plist in = { 0 };
		for (ULONG i = 0; i < list->rows[e].n; i++)
			if (sv_get(&list->rows[e].props[i], &p))
				pl_put(&in, p);
		m->rows = realloc(m->rows, (m->nrows + 1) * sizeof(plist));
		m->rows[m->nrows++] = in;
	}
	return S_OK;
}

/* Sends at once: the message goes to its store's Sent Items and is added to outgoing-email. */
static HRESULT SubmitMessage(obj *m, ULONG flags)
{
	char root[1024], sent[1024], path[4096], file[1100];
	const char *slash;
	snprintf(file, sizeof file, "%s.msg", m->name);
	fpath(path, where(m), file);
	join(sent, store_root(root, m->home), "Sent Items");
	if (msg_write(sent, m->name, &m->props, m->rows, m->nrows, m->atts, m->natt))
		return MAPI_E_CALL_FAILED;
	if (strcmp(sent, m->home))
		unlink(path);
	strcpy(m->home, sent);
	FILE *f = fopen(device_path(path, sizeof path, "outgoing-email"), "a");
	if (!f)
		return MAPI_E_CALL_FAILED;
	slash = strrchr(root, '/');
	fprintf(f, "account %s\nid %s\n", slash ? slash + 1 : root, m->name);
	for (int i = 0; i < m->props.n; i++)
		put_line(f, &m->props.v[i]);
	for (int r = 0; r < m->nrows; r++) {
		fputs("recipient\n", f);
		for (int i = 0; i < m->rows[r].n; i++)
			put_line(f, &m->rows[r].v[i]);
	}
	fputs("\n", f);
	fclose(f);
	return S_OK;
}

static void *message_vt[] = { PROP_SLOTS,
	(void *)GetAttachmentTable, (void *)OpenAttach, (void *)CreateAttach, NS, /* DeleteAttach */
	(void *)GetRecipientTable, (void *)ModifyRecipients, (void *)SubmitMessage };

static void *attach_vt[] = { PROP_SLOTS };

/* ---- IMAPISession and logon. ---- */
/* The stores' folders: "sms"; "mms" when that folder exists; "mail/<account>" for each account
 * whose account file names its transport. */
static int stores(char ***out)
{
	char **v, rel[1024], path[4096];
	struct stat st;
	int n = list("mail", 1, &v), k = 0;
	*out = malloc((n + 2) * sizeof(char *));
	(*out)[k++] = strdup("sms");
	if (!stat(fpath(path, "mms", NULL), &st) && S_ISDIR(st.st_mode))
		(*out)[k++] = strdup("mms");
	for (int i = 0; i < n; i++) {
		plist account = { 0 };
		join(rel, "mail", v[i]);
		load_account(rel, &account);
		if (pl_find(&account, PR_TRANSPORT_NAME))
			(*out)[k++] = strdup(rel);
		pl_free(&account);
	}
	freelist(v, n);
	return k;
}

static HRESULT GetMsgStoresTable(obj *s, ULONG flags, obj **out)
{
	static const ULONG cols[] = { 2, PR_ENTRYID, PR_DISPLAY_NAME };
	obj *t = new_table(cols);
	char **v;
	int n = stores(&v);
	for (int i = 0; i < n; i++)
		store_view(v[i], add_row(t));
	freelist(v, n);
	*out = t;
	return S_OK;
}

static HRESULT OpenMsgStore(obj *s, uintptr_t ui, ULONG cb, const uint8_t *eid, const void *iid, ULONG flags, obj **out)
{
	char name[1024];
	*out = NULL;
	if (eid_parse(cb, eid, name) != 'S')
		return MAPI_E_NOT_FOUND;
	*out = new_obj(K_STORE);
	strcpy((*out)->name, name);
	return S_OK;
}

static void *session_vt[] = { (void *)QueryInterface, (void *)AddRef, (void *)Release,
	NS /* GetLastError */, (void *)GetMsgStoresTable, (void *)OpenMsgStore,
	NS, NS, NS, /* OpenAddressBook, OpenProfileSection, GetStatusTable */
	(void *)OpenEntry };

/* Makes the stores' folders when missing and returns a session. */
HRESULT MAPILogonEx(uintptr_t ui, WCHAR16 *profile, WCHAR16 *password, ULONG flags, obj **out)
{
	char path[4096], rel[1024], **v;
	int n = stores(&v);
	for (int s = 0; s < n; s++) {
		mkdir(fpath(path, v[s], NULL), 0755);
		for (size_t i = 0; i < sizeof std_folders / sizeof *std_folders; i++) {
			join(rel, v[s], std_folders[i].name);
			mkdir(fpath(path, rel, NULL), 0755);
		}
	}
	freelist(v, n);
	*out = new_obj(K_SESSION);
	return S_OK;
}
