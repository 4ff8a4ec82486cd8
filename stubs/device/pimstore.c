/* Stand-in for Windows Mobile's pimstore.dll, the Pocket Outlook object model: the application
 * (IPOutlookApp), folders (IFolder, with IItem for their settings), item collections
 * (IPOutlookItemCollection), contacts (IContact), appointments (IAppointment) with their attendees
 * (IRecipients, IRecipient) and recurrence (IRecurrencePattern), tasks (ITask), each item with
 * IItem, and property streams (IStream), as C structs whose first member is the vtable, slots in
 * the order of the library's declarations (dual interfaces: the four IDispatch slots come before
 * the first member, which is slot 7). Built into lib/libpimstore.so; ole32.c's
 * CoCreateInstance loads it (dlopen) for the CPOutlookApp class and calls PimCreateApp.
 *
 * State: plain files under the device folder ($SMSSYNC_DEVICE), in the volume pim.vol:
 *   pim.vol/Contacts/<oid>.item   a contact; <oid> (a number unique across the folders) is its
 *   pim.vol/Calendar/<oid>.item   ItemId; a new item gets, when first saved, the number after
 *   pim.vol/Tasks/<oid>.item      the highest held or ever given, so no oid is given twice
 *   pim.vol/last-oid              the last oid given
 *   pim.vol/names                 named properties (GetIDsFromNames): "<tag> <name>" a line
 * An item file is UTF-8 text, one property a line, "<tag> <value>", as in cemapi.c: <tag> is the
 * property id of pimstore.h as 8 hex digits (the library's ContactProperty gives them), e.g.
 * 0082001F first name, 0084001F last name, 0096001F mobile phone, 0090001F e-mail. <value> by the
 * tag's type (last 4 hex digits): 001F text with \n, \r, \t and \\ escapes; 0040 a UTC time
 * "YYYY-MM-DD HH:MM:SS" (an appointment's start and end: the time the calendar shows); 0041 and
 * 0064 hex bytes; 0005 a number; other types integers.
 * Each item keeps one property store keyed by tag: the dedicated accessors (get_FirstName ...) and
 * IItem::GetProps/SetProps read and write the same values. An appointment keeps its recurrence
 * there (the Recurring* tags, 10300013 ...; of Occurrences and PatternEndDate the one set last is
 * kept and the other worked out from the pattern) and its attendees: attendee i (from 0) as name
 * 7000001F, address 7001001F, type 70020013 and status 70030013, each id plus 4 * i.
 * A folder's settings (its notifications, 10010013) last while the program runs. With the Local
 * bit (2) set, saving a new item, saving a changed one and deleting one post 0x8100, 0x8102 and
 * 0x8101 (item oid, folder 9, 10 or 13) to the window that each logged-on session gave to Logon,
 * through the poster that the Microsoft.WindowsCE.Forms stand-in registers (PimSetPoster).
 *
 * The device's own UI is recorded: dialogs (Display, Edit) as lines "display|edit <type> <oid>"
 * in $SMSSYNC_DEVICE/dialogs; items beamed (AddItemToInfraredFolder, SendToInfrared) in
 * $SMSSYNC_DEVICE/infrared, each as "beam <type> <oid>" followed by its item file's lines. Meeting
 * requests and cancellations (Send, Cancel) are appended to $SMSSYNC_DEVICE/meetings as the
 * outgoing mail carries them: a To: line of the attendees, the subject, and the iCalendar text;
 * a cancelled meeting leaves the calendar. A contact saved without File As is filed under its
 * names, "Last, First" or the one that is set.
 *
 * Accessors: a table of rows (interface, slot, tag, kind) says what each accessor slot reads or
 * writes; slot_fn[n] is a generated function for vtable slot n that looks its row up, and fill()
 * puts it into the vtables of the interfaces that have a row for n. An item interface has its
 * rows and a vtable filled in make_vtables() with its own methods (Save, Delete, Copy ... are
 * shared), set in vt_typed[] for its item type; another object (IRecipient, IRecurrencePattern)
 * also a kind, its interface in own_iface(), and an owner when its fields live in its
 * appointment (child(), props()). */
#include "device.h"
#include <dirent.h>
#include <stddef.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t ULONG;
#define S_OK 0
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_FAIL ((HRESULT)0x80004005)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define PROP_TYPE(t) ((t) & 0xFFFF)
#define CEDB_PROPNOTFOUND 0x0400
#define CEDB_PROPDELETE 0x0800
#define PIM_CREATE 0x10000
#define TAG_CATEGORIES 0x101D001F
#define TAG_FILE_AS 0x0080001F
#define TAG_NOTIFICATION 0x10010013  /* a folder's: which changes it posts */
#define TAG_START 0x10420040
#define TAG_END 0x10430040
#define TAG_MEETING 0x00500013       /* meeting status */
#define TAG_RECURRING 0x0022000B     /* IsRecurring; the pattern is 1030xxxx-103Cxxxx */
#define TAG_RECTYPE 0x10300013
#define TAG_PATTERN_START 0x10310040
#define TAG_PATTERN_END 0x10320040
#define TAG_OCCURRENCES 0x10360013
#define TAG_ATTENDEE 0x7000001F      /* attendee 0's name; its address, type, status follow */
#define FT_MINUTE 600000000LL
#define NO_DATE 949998.0             /* DATE of 1 January 4501, the store's "no date" */
#define FT_DAY 864000000000LL

/* ---- Property stores: values keyed by tag; strings (UTF-16) and bytes in p, the rest in u. ---- */
typedef struct { ULONG tag, cb; uint64_t u; uint8_t *p; } prop;
typedef struct { int n; prop *v; } plist;

static prop *pl_find(plist *l, ULONG tag)
{
	for (int i = 0; i < l->n; i++)
		if (l->v[i].tag == tag)
			return &l->v[i];
	return NULL;
}

static void pl_del(plist *l, ULONG tag)
{
	prop *p = pl_find(l, tag);
	if (p) {
		free(p->p);
		*p = l->v[--l->n];
	}
}

/* Sets p, taking its bytes. */
static void pl_put(plist *l, prop p)
{
	pl_del(l, p.tag);
	l->v = realloc(l->v, (l->n + 1) * sizeof(prop));
	l->v[l->n++] = p;
}

static prop mkbytes(ULONG tag, const void *data, size_t cb)
{
	prop p = { tag, cb, 0, calloc(1, cb + 2) };
	if (cb)
		memcpy(p.p, data, cb);
	return p;
}

static prop mkstr(ULONG tag, const WCHAR16 *s)
{
	return mkbytes(tag, s, 2 * wlen16(s));
}

static void pl_free(plist *l)
{
	for (int i = 0; i < l->n; i++)
		free(l->v[i].p);
	free(l->v);
	*l = (plist){ 0 };
}

static void pl_copy(plist *to, const plist *from)
{
	for (int i = 0; i < from->n; i++) {
		prop p = from->v[i];
		if (p.p)
			p = mkbytes(p.tag, p.p, p.cb);
		pl_put(to, p);
	}
}

static int is_bytes(ULONG tag)
{
	ULONG t = PROP_TYPE(tag);
	return t == 0x1F || t == 0x41 || t == 0x64;
}

/* ---- Files. ---- */
static const char *folder_dir(int itemtype)
{
	return itemtype == 1 ? "Calendar" : itemtype == 2 ? "Contacts" : itemtype == 3 ? "Tasks" : NULL;
}

static const char *type_name(int itemtype)
{
	return itemtype == 1 ? "appointment" : itemtype == 2 ? "contact" : "task";
}

static char *vol_path(char *buf, const char *dir, const char *file)
{
	char name[512];
	snprintf(name, sizeof name, "pim.vol%s%s%s%s", dir ? "/" : "", dir ? dir : "", file ? "/" : "", file ? file : "");
	return (char *)device_path(buf, 4096, name);
}

static void make_dirs(void)
{
	char path[4096];
	mkdir(vol_path(path, NULL, NULL), 0755);
	for (int t = 1; t <= 3; t++)
		mkdir(vol_path(path, folder_dir(t), NULL), 0755);
}

static int cmp_int(const void *a, const void *b)
{
	return *(const int *)a - *(const int *)b;
}

/* The sorted oids of the items of a folder. */
static int list_oids(int itemtype, int **out)
{
	char path[4096], *end;
	DIR *d = opendir(vol_path(path, folder_dir(itemtype), NULL));
	struct dirent *e;
	int n = 0;
	*out = NULL;
	while (d && (e = readdir(d))) {
		long oid = strtol(e->d_name, &end, 10);
		if (oid > 0 && !strcmp(end, ".item")) {
			*out = realloc(*out, (n + 1) * sizeof(int));
			(*out)[n++] = oid;
		}
	}
	if (d)
		closedir(d);
	qsort(*out, n, sizeof(int), cmp_int);
	return n;
}

static void put_value(FILE *f, const prop *p)
{
	fprintf(f, "%08X ", p->tag);
	switch (PROP_TYPE(p->tag)) {
	case 0x1F: {
		char *s = device_utf16_to_utf8((WCHAR16 *)p->p, p->cb / 2);
		device_put_text(f, s);
		free(s);
		break;
	}
	case 0x41: case 0x64:
		device_put_hex(f, p->p, p->cb);
		break;
	case 0x40:
		device_put_time(f, p->u);
		break;
	case 0x05: {
		double d;
		memcpy(&d, &p->u, 8);
		fprintf(f, "%.17g", d);
		break;
	}
	default: fprintf(f, "%lld", (long long)(int32_t)p->u);
	}
	fputc('\n', f);
}

static int parse_value(char *line, prop *p)
{
	char *val = strchr(line, ' ');
	ULONG tag = strtoul(line, NULL, 16);
	val = val ? val + 1 : line + strlen(line);
	*p = (prop){ tag, 0, 0, NULL };
	if (!tag)
		return 0;
	switch (PROP_TYPE(tag)) {
	case 0x1F: {
		size_t u;
		WCHAR16 *w = device_utf8_to_utf16(val, device_unescape(val), &u);
		*p = (prop){ tag, u * 2, 0, (uint8_t *)w };
		break;
	}
	case 0x41: case 0x64:
		*p = (prop){ tag, 0, 0, calloc(1, strlen(val) / 2 + 2) };
		p->cb = device_parse_hex(val, p->p);
		break;
	case 0x40:
		device_parse_time(val, &p->u);
		break;
	case 0x05: {
		double d = strtod(val, NULL);
		memcpy(&p->u, &d, 8);
		break;
	}
	default: p->u = (uint32_t)strtoll(val, NULL, 0);
	}
	return 1;
}

static void read_file(const char *path, plist *l)
{
	FILE *f = fopen(path, "r");
	char *line = NULL;
	size_t cap = 0;
	ssize_t len;
	prop p;
	while (f && (len = getline(&line, &cap, f)) >= 0) {
		while (len && (line[len - 1] == '\n' || line[len - 1] == '\r'))
			line[--len] = 0;
		if (*line != '#' && parse_value(line, &p))
			pl_put(l, p);
	}
	free(line);
	if (f)
		fclose(f);
}

static void write_props(FILE *f, const plist *l)
{
	for (int i = 0; i < l->n; i++)
		put_value(f, &l->v[i]);
}

/* Appends a line (and an item's properties when l is given) to a record file of the device. */
static void record(const char *file, const char *what, int itemtype, int oid, const plist *l)
{
	char path[4096];
	FILE *f = fopen(device_path(path, sizeof path, file), "a");
	if (!f)
		return;
	fprintf(f, "%s %s %d\n", what, type_name(itemtype), oid);
	if (l)
		write_props(f, l);
	fclose(f);
}

/* ---- COM objects: one struct for every kind; vt first, vt_item (IItem) second. ---- */
enum { K_APP, K_FOLDER, K_ITEMS, K_ITEM, K_STREAM, K_RECIPIENTS, K_RECIPIENT, K_RECURRENCE };
typedef struct obj {
	void **vt;
	void **vt_item;             /* item: its IItem face */
	int refs, kind;
	int type;                   /* folder, collection and item: the item type (1, 2, 3; 0 infrared) */
	int oid;                    /* item: 0 until first saved */
	plist props;                /* item: its property store */
	struct obj *owner;          /* stream, attendees, recurrence: the item whose fields they are */
	ULONG tag;                  /* stream: the property */
	size_t at;                  /* stream: position (its bytes are in props); attendee: index */
	struct obj **queue;         /* infrared folder: items to beam */
	int nqueue;
} obj;

#define ITEM(p) ((obj *)((char *)(p) - offsetof(obj, vt_item)))
static void **vt_of[8], **vt_typed[4], *vt_item[17];  /* by kind; items by type */
static void make_vtables(void);

static obj *new_obj(int kind, int type)
{
	obj *o = calloc(1, sizeof(obj));
	make_vtables();
	o->vt = kind == K_ITEM ? vt_typed[type] : vt_of[kind];
	o->vt_item = vt_item;
	o->kind = kind;
	o->type = type;
	o->refs = 1;
	return o;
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
	if (o->owner)
		Release(o->owner);
	while (o->nqueue)
		Release(o->queue[--o->nqueue]);
	free(o->queue);
	free(o);
	return 0;
}

/* Interfaces by IID; which of them each kind answers, and with which face. */
enum { I_UNKNOWN, I_DISPATCH, I_APP, I_FOLDER, I_ITEMS, I_ITEM, I_STREAM, I_APPOINTMENT, I_CONTACT, I_TASK,
	I_RECIPIENTS, I_RECIPIENT, I_RECURRENCE };
static const char *iids[] = {
	"00000000-0000-0000-C000-000000000046", "00020400-0000-0000-C000-000000000046",
	"203CF477-20BE-11D2-8F18-0000F87A4335", "05058F20-20BE-11D2-8F18-0000F87A4335",
	"F06748C0-21A5-11D2-8F18-0000F87A4335", "FB8998D0-38F0-4D12-AC56-4EC8FCE9F3D5",
	"0000000C-0000-0000-C000-000000000046", "5B43F691-202C-11D2-8F18-0000F87A4335",
	"7F804E40-2010-11D2-8F18-0000F87A4335", "37C78CE0-202C-11D2-8F18-0000F87A4335",
	"76065AE0-2347-11D2-8F18-0000F87A4335", "7E136BE0-5240-11D2-8F1B-0000F87A4335",
	"38F47300-270F-11D2-8F18-0000F87A4335",
};

/* The typed interface of an item (I_APPOINTMENT + type - 1) or of another kind. */
static int own_iface(obj *o)
{
	static const int by_kind[] = { I_APP, I_FOLDER, I_ITEMS, 0, I_STREAM, I_RECIPIENTS, I_RECIPIENT, I_RECURRENCE };
	return o->kind == K_ITEM ? I_APPOINTMENT + o->type - 1 : by_kind[o->kind];
}

static HRESULT QueryInterface(obj *o, const uint8_t *g, void **out)
{
	char s[40];
	int i = 0;
	snprintf(s, sizeof s, "%02X%02X%02X%02X-%02X%02X-%02X%02X-%02X%02X-%02X%02X%02X%02X%02X%02X",
		g[3], g[2], g[1], g[0], g[5], g[4], g[7], g[6], g[8], g[9], g[10], g[11], g[12], g[13], g[14], g[15]);
	while (i < (int)(sizeof iids / sizeof *iids) && strcmp(s, iids[i]))
		i++;
	*out = NULL;
	if (i == I_UNKNOWN || i == own_iface(o) || (i == I_DISPATCH && o->kind != K_APP && o->kind != K_STREAM))
		*out = o;
	else if (i == I_ITEM && (o->kind == K_ITEM || o->kind == K_FOLDER))
		*out = &o->vt_item;
	if (!*out)
		return E_NOINTERFACE;
	AddRef(o);
	return S_OK;
}

static HRESULT notimpl(void) { return E_NOTIMPL; }
#define NI ((void *)notimpl)

/* ---- Items. ---- */
static plist folder_props[4];  /* the folders' settings, by item type */

/* The store that accessors and GetProps/SetProps work on: the object's own, its folder's, or, for
 * an object that keeps its fields in another (attendees, recurrence), its owner's. */
static plist *props(obj *o)
{
	return o->owner ? &o->owner->props : o->kind == K_FOLDER ? &folder_props[o->type] : &o->props;
}

/* A new object whose fields live in o. */
static obj *child(obj *o, int kind, size_t at)
{
	obj *c = new_obj(kind, o->type);
	c->owner = o;
	c->at = at;
	AddRef(o);
	return c;
}

/* Posts an item change to each session's Logon window when the folder asks for local changes. */
static void (*poster)(uintptr_t hwnd, int32_t msg, uintptr_t wparam, uintptr_t lparam);
static struct { obj *app; uintptr_t hwnd; } sessions[16];

void PimSetPoster(void *f)
{
	poster = f;
}

static void notify(int itemtype, int msg, int oid)
{
	static const int folder_type[] = { 0, 9, 10, 13 };
	prop *p = pl_find(&folder_props[itemtype], TAG_NOTIFICATION);
	for (int i = 0; i < 16; i++)
		if (poster && sessions[i].hwnd && p && (p->u & 2))
			poster(sessions[i].hwnd, msg, oid, folder_type[itemtype]);
}

static obj *load_item(int itemtype, int oid)
{
	char path[4096], file[32];
	snprintf(file, sizeof file, "%d.item", oid);
	if (!vt_typed[itemtype] || access(vol_path(path, folder_dir(itemtype), file), R_OK))
		return NULL;
	obj *o = new_obj(K_ITEM, itemtype);
	o->oid = oid;
	read_file(path, &o->props);
	return o;
}

/* "Last, First", or the one of them that is set, as the File As of a contact that has none. */
static void file_as(plist *l)
{
	prop *as = pl_find(l, TAG_FILE_AS), *first = pl_find(l, 0x0082001F), *last = pl_find(l, 0x0084001F);
	size_t nf = first ? first->cb / 2 : 0, nl = last ? last->cb / 2 : 0;
	if ((as && as->cb) || !(nf + nl))
		return;
	WCHAR16 *w = calloc(nf + nl + 3, 2);
	if (nl)
		memcpy(w, last->p, 2 * nl);
	if (nl && nf)
		w[nl++] = ',', w[nl++] = ' ';
	if (nf)
		memcpy(w + nl, first->p, 2 * nf);
	pl_put(l, (prop){ TAG_FILE_AS, 2 * (nl + nf), 0, (uint8_t *)w });
}

/* Writes the item's file; a new item first gets the next oid. A contact without File As is filed
 * under its names. */
static HRESULT Save(obj *o)
{
	char path[4096], tmp[4096], file[32];
	int created = !o->oid;
	make_dirs();
	if (o->type == 2)
		file_as(&o->props);
	if (created) {  /* the number after the highest oid ever given (pim.vol/last-oid) or held */
		int top = device_read_number("pim.vol/last-oid", 0);
		for (int t = 1; t <= 3; t++) {
			int *v, n = list_oids(t, &v);
			top = n && v[n - 1] > top ? v[n - 1] : top;
			free(v);
		}
		o->oid = top + 1;
		device_write_number("pim.vol/last-oid", o->oid);
	}
	snprintf(file, sizeof file, ".%d.tmp", o->oid);
	FILE *f = fopen(vol_path(tmp, folder_dir(o->type), file), "w");
	if (!f)
		return E_FAIL;
	write_props(f, &o->props);
	fclose(f);
	snprintf(file, sizeof file, "%d.item", o->oid);
	if (rename(tmp, vol_path(path, folder_dir(o->type), file)))
		return E_FAIL;
	notify(o->type, created ? 0x8100 : 0x8102, o->oid);
	return S_OK;
}

static HRESULT Delete(obj *o)
{
	char path[4096], file[32];
	snprintf(file, sizeof file, "%d.item", o->oid);
	if (!o->oid || unlink(vol_path(path, folder_dir(o->type), file)))
		return E_FAIL;
	notify(o->type, 0x8101, o->oid);
	return S_OK;
}

/* The copy is a new item of the same folder, saved at once. */
static obj *copy_item(obj *o)
{
	obj *c = new_obj(K_ITEM, o->type);
	pl_copy(&c->props, &o->props);
	Save(c);
	return c;
}

static HRESULT Copy(obj *o, obj **out)
{
	*out = copy_item(o);
	return S_OK;
}

static HRESULT get_Oid(obj *o, int32_t *oid)
{
	*oid = o->oid;
	return S_OK;
}

static HRESULT Display(obj *o)
{
	record("dialogs", "display", o->type, o->oid, NULL);
	return S_OK;
}

/* CEBLOB on x86_64: count @0, pointer @8; an empty one clears the ink. */
static HRESULT put_BodyInk(obj *o, const uint8_t *blob)
{
	int32_t n;
	memcpy(&n, blob, 4);
	pl_del(&o->props, 0x001E0064);
	if (n > 0)
		pl_put(&o->props, mkbytes(0x001E0064, *(void **)(blob + 8), n));
	return S_OK;
}

static HRESULT get_BodyInk(obj *o, uint8_t *blob)
{
	prop *p = pl_find(&o->props, 0x001E0064);
	void *data = p ? malloc(p->cb + 1) : NULL;
	int32_t n = p ? p->cb : 0;
	if (p)
		memcpy(data, p->p, p->cb);
	memset(blob, 0, 16);
	memcpy(blob, &n, 4);
	memcpy(blob + 8, &data, sizeof data);
	return S_OK;
}

/* ---- IItem (its methods get the IItem face). ---- */
/* CEPROPVALs of 24 bytes (propid @0, wLenData @4, wFlags @6, value @8; a blob's count @8 and
 * pointer @16), their strings and bytes after them, in one malloc'd block the caller frees. */
static HRESULT GetProps(void *face, const int32_t *ids, ULONG flags, uint16_t n, uint8_t **vals, int32_t *cb, void *heap)
{
	plist *l = props(ITEM(face));
	size_t size = 24 * n;
	for (int i = 0; i < n; i++) {
		prop *p = pl_find(l, ids[i]);
		size += p && is_bytes(p->tag) ? p->cb + 2 : 0;
	}
	uint8_t *b = calloc(1, size), *data = b + 24 * n;
	for (int i = 0; i < n; i++) {
		uint8_t *v = b + 24 * i;
		prop *p = pl_find(l, ids[i]);
		uint16_t f = p ? 0 : CEDB_PROPNOTFOUND, len = p ? p->cb : 0;
		memcpy(v, &ids[i], 4);
		memcpy(v + 4, &len, 2);
		memcpy(v + 6, &f, 2);
		if (p && is_bytes(p->tag)) {
			memcpy(data, p->p, p->cb);
			memcpy(v + (PROP_TYPE(p->tag) == 0x1F ? 8 : 16), &data, sizeof data);
			if (PROP_TYPE(p->tag) != 0x1F)
				memcpy(v + 8, &p->cb, 4);
			data += p->cb + 2;
		} else if (p)
			memcpy(v + 8, &p->u, 8);
	}
	*vals = b;
	*cb = size;
	return S_OK;
}

static HRESULT SetProps(void *face, ULONG flags, uint16_t n, const uint8_t *vals)
{
	plist *l = props(ITEM(face));
	for (int i = 0; i < n; i++) {
		const uint8_t *v = vals + 24 * i;
		ULONG tag;
		int32_t count;
		uint64_t u;
		memcpy(&tag, v, 4);
		memcpy(&u, v + 8, 8);
		memcpy(&count, v + 8, 4);
		switch (PROP_TYPE(tag)) {
		case 0x1F: pl_put(l, mkstr(tag, *(WCHAR16 **)(v + 8))); break;
		case 0x41: case 0x64: pl_put(l, mkbytes(tag, *(void **)(v + 16), count)); break;
		case 0x02: pl_put(l, (prop){ tag, 0, (uint32_t)(int16_t)u, NULL }); break;
		case 0x12: pl_put(l, (prop){ tag, 0, (uint16_t)u, NULL }); break;
		case 0x0B: pl_put(l, (prop){ tag, 0, (int16_t)u != 0, NULL }); break;
		case 0x05: case 0x40: pl_put(l, (prop){ tag, 0, u, NULL }); break;
		default: pl_put(l, (prop){ tag, 0, (uint32_t)u, NULL });
		}
	}
	return S_OK;
}

static HRESULT i_QueryInterface(void *face, const uint8_t *iid, void **out) { return QueryInterface(ITEM(face), iid, out); }
static ULONG i_AddRef(void *face) { return AddRef(ITEM(face)); }
static ULONG i_Release(void *face) { return Release(ITEM(face)); }
static HRESULT i_Save(void *face) { return Save(ITEM(face)); }
static HRESULT i_Delete(void *face) { return Delete(ITEM(face)); }
static HRESULT i_Display(void *face, uintptr_t hwnd) { return Display(ITEM(face)); }
static HRESULT i_get_Oid(void *face, int32_t *oid) { return get_Oid(ITEM(face), oid); }

static HRESULT i_Edit(void *face, uintptr_t hwnd)
{
	record("dialogs", "edit", ITEM(face)->type, ITEM(face)->oid, NULL);
	return S_OK;
}

static HRESULT i_Copy(void *face, void **out)
{
	*out = &copy_item(ITEM(face))->vt_item;
	return S_OK;
}

/* A stream over one property's bytes; write mode (0x40000000) starts it empty. Commit stores
 * the bytes in the item, which its next Save writes. */
static HRESULT i_OpenProperty(void *face, int32_t tag, ULONG mode, obj **out)
{
	obj *o = ITEM(face), *s = new_obj(K_STREAM, o->type);
	prop *p = pl_find(&o->props, tag);
	s->owner = o;
	AddRef(o);
	s->tag = tag;
	pl_put(&s->props, p && !(mode & 0x40000000) ? mkbytes(tag, p->p, p->cb) : mkbytes(tag, "", 0));
	*out = s;
	return S_OK;
}

/* Categories are one comma-separated string, as get_Categories gives it. */
static HRESULT set_category(obj *o, const WCHAR16 *category, int add)
{
	prop *p = pl_find(&o->props, TAG_CATEGORIES);
	char *old = p ? device_utf16_to_utf8((WCHAR16 *)p->p, p->cb / 2) : strdup("");
	char *c = device_utf16_to_utf8(category, (size_t)-1), *save, *tok;
	char *out = calloc(1, 2 * strlen(old) + strlen(c) + 3);
	for (tok = strtok_r(old, ",", &save); tok; tok = strtok_r(NULL, ",", &save)) {
		while (*tok == ' ')
			tok++;
		if (*tok && strcmp(tok, c))
			strcat(strcat(out, *out ? ", " : ""), tok);
	}
	if (add)
		strcat(strcat(out, *out ? ", " : ""), c);
	size_t u;
	WCHAR16 *w = device_utf8_to_utf16(out, strlen(out), &u);
	pl_put(&o->props, (prop){ TAG_CATEGORIES, u * 2, 0, (uint8_t *)w });
	free(old);
	free(c);
	free(out);
	return S_OK;
}

static HRESULT i_AddCategory(void *face, const WCHAR16 *c) { return set_category(ITEM(face), c, 1); }
static HRESULT i_RemoveCategory(void *face, const WCHAR16 *c) { return set_category(ITEM(face), c, 0); }

/* ---- IStream. ---- */
static HRESULT s_Read(obj *s, void *pv, ULONG cb, ULONG *done)
{
	prop *p = &s->props.v[0];
	size_t n = s->at < p->cb ? p->cb - s->at : 0;
	n = n < cb ? n : cb;
	memcpy(pv, p->p + s->at, n);
	s->at += n;
	if (done)
		*done = n;
	return S_OK;
}

static HRESULT s_SetSize(obj *s, uint64_t size)
{
	prop *p = &s->props.v[0];
	p->p = realloc(p->p, size + 2);
	if (size > p->cb)
		memset(p->p + p->cb, 0, size - p->cb + 2);
	p->cb = size;
	return S_OK;
}

static HRESULT s_Write(obj *s, const void *pv, ULONG cb, ULONG *done)
{
	if (s->at + cb > s->props.v[0].cb)
		s_SetSize(s, s->at + cb);
	memcpy(s->props.v[0].p + s->at, pv, cb);
	s->at += cb;
	if (done)
		*done = cb;
	return S_OK;
}

static HRESULT s_Seek(obj *s, int64_t move, ULONG origin, uint64_t *pos)
{
	s->at = (origin == 0 ? 0 : origin == 1 ? s->at : s->props.v[0].cb) + move;
	if (pos)
		*pos = s->at;
	return S_OK;
}

static HRESULT s_Commit(obj *s, ULONG flags)
{
	pl_put(&s->owner->props, mkbytes(s->tag, s->props.v[0].p, s->props.v[0].cb));
	return S_OK;
}

/* ---- Accessors: rows of (interface, slot, tag, kind) behind generated per-slot functions. ---- */
/* get/put of a string (BSTR), DATE, int, VARIANT_BOOL; minutes from the tag's time to the End */
enum { GS, PS, GD, PD, GI, PI, GB, PB, GM, PM };
typedef struct { int iface, slot; ULONG tag; int kind; } row;
/* IContact: 50 getters from slot 7, then the 50 setters in the same order. */
#define C(n, tag, k) { I_CONTACT, 7 + n, tag, G##k }, { I_CONTACT, 57 + n, tag, P##k }
#define AP(g, p, tag, k) { I_APPOINTMENT, g, tag, G##k }, { I_APPOINTMENT, p, tag, P##k }
#define RP(n, tag, k) { I_RECURRENCE, 7 + n, tag, G##k }, { I_RECURRENCE, 20 + n, tag, P##k }
static const row rows[] = {
	C(0, 0x00F00040, D), /* Birthday */ C(1, 0x00F10040, D), /* Anniversary */
	C(2, 0x009B001F, S), /* BusinessFaxNumber */ C(3, 0x008A001F, S), /* CompanyName */
	C(4, 0x008B001F, S), /* Department */ C(5, 0x0090001F, S), /* Email1Address */
	C(6, 0x0096001F, S), /* MobileTelephoneNumber */ C(7, 0x008E001F, S), /* OfficeLocation */
	C(8, 0x009D001F, S), /* PagerNumber */ C(9, 0x0097001F, S), /* BusinessTelephoneNumber */
	C(10, 0x008C001F, S), /* JobTitle */ C(11, 0x0099001F, S), /* HomeTelephoneNumber */
	C(12, 0x0091001F, S), /* Email2Address */ C(13, 0x00A5001F, S), /* Spouse */
	C(14, 0x0092001F, S), /* Email3Address */ C(15, 0x009A001F, S), /* Home2TelephoneNumber */
	C(16, 0x009C001F, S), /* HomeFaxNumber */ C(17, 0x009E001F, S), /* CarTelephoneNumber */
	C(18, 0x008F001F, S), /* AssistantName */ C(19, 0x00A1001F, S), /* AssistantTelephoneNumber */
	C(20, 0x00A6001F, S), /* Children */ C(21, 0x101D001F, S), /* Categories */
	C(22, 0x00A7001F, S), /* WebPage */ C(23, 0x0098001F, S), /* Business2TelephoneNumber */
	C(24, 0x0081001F, S), /* Title */ C(25, 0x0082001F, S), /* FirstName */
	C(26, 0x0083001F, S), /* MiddleName */ C(27, 0x0084001F, S), /* LastName */
	C(28, 0x0085001F, S), /* Suffix */ C(29, 0x00D1001F, S), /* HomeAddressStreet */
	C(30, 0x00D2001F, S), /* HomeAddressCity */ C(31, 0x00D3001F, S), /* HomeAddressState */
	C(32, 0x00D4001F, S), /* HomeAddressPostalCode */ C(33, 0x00D5001F, S), /* HomeAddressCountry */
	C(34, 0x00E1001F, S), /* OtherAddressStreet */ C(35, 0x00E2001F, S), /* OtherAddressCity */
	C(36, 0x00E3001F, S), /* OtherAddressState */ C(37, 0x00E4001F, S), /* OtherAddressPostalCode */
	C(38, 0x00E5001F, S), /* OtherAddressCountry */ C(39, 0x00C1001F, S), /* BusinessAddressStreet */
	C(40, 0x00C2001F, S), /* BusinessAddressCity */ C(41, 0x00C3001F, S), /* BusinessAddressState */
	C(42, 0x00C4001F, S), /* BusinessAddressPostalCode */
	C(43, 0x00C5001F, S), /* BusinessAddressCountry */ C(44, 0x009F001F, S), /* RadioTelephoneNumber */
	C(45, TAG_FILE_AS, S), /* FileAs */ C(46, 0x101F001F, S), /* Body */
	C(47, 0x0089001F, S), /* YomiCompanyName */ C(48, 0x0087001F, S), /* YomiFirstName */
	C(49, 0x0088001F, S), /* YomiLastName */
	/* IAppointment: getters from slot 9, setters from 26 */
	{ I_APPOINTMENT, 9, TAG_RECURRING, GB }, { I_APPOINTMENT, 21, TAG_MEETING, GI },
	AP(10, 26, 0x0020001F, S), /* Subject */ AP(11, 27, 0x0041001F, S), /* Location */
	AP(12, 28, 0x101D001F, S), /* Categories */ AP(13, 29, TAG_START, D),
	AP(14, 30, TAG_START, M), /* Duration */ AP(15, 31, TAG_END, D),
	AP(16, 32, 0x0044000B, B), /* AllDayEvent */ AP(17, 33, 0x00450013, I), /* BusyStatus */
	AP(18, 34, 0x00210013, I), /* Sensitivity */ AP(19, 35, 0x101F001F, S), /* Body */
	AP(22, 36, 0x0028000B, B), /* ReminderSet */ AP(23, 37, 0x0029001F, S), /* ReminderSoundFile */
	AP(24, 38, 0x00460013, I), /* ReminderMinutesBeforeStart */
	AP(25, 39, 0x002A0013, I), /* ReminderOptions */
	/* IRecurrencePattern: 13 getters from slot 7, then the setters in the same order */
	RP(0, TAG_RECTYPE, I), RP(1, TAG_PATTERN_START, D), /* PatternStartDate */
	RP(2, 0x10330040, D), /* StartTime */ RP(3, 0x10340040, D), /* EndTime */
	RP(4, TAG_PATTERN_END, D), RP(5, 0x1035000B, B), /* NoEndDate */
	RP(6, TAG_OCCURRENCES, I), RP(7, 0x10370013, I), /* Interval */
	RP(8, 0x10380013, I), /* DayOfWeekMask */ RP(9, 0x10390013, I), /* DayOfMonth */
	RP(10, 0x103A0013, I), /* Instance */ RP(11, 0x103B0013, I), /* Duration */
	RP(12, 0x103C0013, I), /* MonthOfYear */
	/* IRecipient (tags of attendee 0) */
	{ I_RECIPIENT, 7, TAG_ATTENDEE + 0x10000, PS }, { I_RECIPIENT, 8, TAG_ATTENDEE + 0x10000, GS },
	{ I_RECIPIENT, 9, TAG_ATTENDEE, GS }, { I_RECIPIENT, 12, 0x70020013, PI },
	{ I_RECIPIENT, 13, 0x70030013, PI }, { I_RECIPIENT, 14, 0x70020013, GI },
	{ I_RECIPIENT, 15, 0x70030013, GI },
};

/* ---- Recurrence: the days a pattern falls on, from its start (PatternStartDate, else the
 * appointment's Start); days count from 1 January 1601. ---- */
static int pattern_value(plist *l, ULONG tag, int unset)
{
	prop *p = pl_find(l, tag);
	return p && p->u ? (int32_t)p->u : unset;
}

static struct tm day_tm(int64_t day)
{
	time_t t = (time_t)(day - DEVICE_FT_UNIX / 86400) * 86400;
	struct tm tm;
	gmtime_r(&t, &tm);
	return tm;
}

/* Whether the pattern of l, starting on day start, falls on day. Fields not set follow the start
 * (its weekday, day of the month, month); Interval and Instance default to 1. */
static int occurs(plist *l, int64_t start, int64_t day)
{
	static const int month_days[] = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
	struct tm s = day_tm(start), d = day_tm(day);
	int year = d.tm_year + 1900, interval = pattern_value(l, 0x10370013, 1), instance = pattern_value(l, 0x103A0013, 1);
	int on_weekday = pattern_value(l, 0x10380013, 1 << s.tm_wday) >> d.tm_wday & 1;
	int months = (d.tm_year - s.tm_year) * 12 + d.tm_mon - s.tm_mon, mday = pattern_value(l, 0x10390013, s.tm_mday);
	int dim = month_days[d.tm_mon] + (d.tm_mon == 1 && year % 4 == 0 && (year % 100 || year % 400 == 0));
	int on_mday = d.tm_mday == (mday < dim ? mday : dim), in_month = d.tm_mon + 1 == pattern_value(l, 0x103C0013, s.tm_mon + 1);
	int nth = instance == 5 ? d.tm_mday + 7 > dim : (d.tm_mday - 1) / 7 + 1 == instance;
	switch (pattern_value(l, TAG_RECTYPE, 0)) {
	case 0: return (day - start) % interval == 0;
	case 1: return on_weekday && (day - d.tm_wday - (start - s.tm_wday)) / 7 % interval == 0;
	case 2: return on_mday && months % interval == 0;
	case 3: return on_weekday && nth && months % interval == 0;
	case 5: return on_mday && in_month;
	case 6: return on_weekday && nth && in_month;
	}
	return 0;
}

/* Walks the pattern's days up to until, or until its n-th occurrence when n is given: gives the
 * number of occurrences met and returns the last day walked. */
static int64_t walk(plist *l, int64_t until, int32_t n, int32_t *count)
{
	prop *p = pl_find(l, TAG_PATTERN_START);
	if (!p)
		p = pl_find(l, TAG_START);
	int64_t start = p ? (int64_t)p->u / FT_DAY : 0, day;
	*count = 0;
	for (day = start; day <= until && (!n || *count < n); day++)
		*count += occurs(l, start, day);
	return day - 1;
}

/* A BSTR: the length in the 4 bytes before the characters (Mono frees p - 4). */
static WCHAR16 *bstr(const prop *p)
{
	uint32_t n = p ? p->cb : 0, *b = calloc(1, 4 + n + 2);
	b[0] = n;
	if (n)
		memcpy(b + 1, p->p, n);
	return (WCHAR16 *)(b + 1);
}

/* Slot slot of object o: its row's get or put. Integer arguments arrive in a, a DATE in d. */
static HRESULT accessor(obj *o, int slot, uintptr_t a, double d)
{
	int iface = own_iface(o);
	for (size_t i = 0; i < sizeof rows / sizeof *rows; i++) {
		if (rows[i].iface != iface || rows[i].slot != slot)
			continue;
		ULONG tag = rows[i].tag + (o->kind == K_RECIPIENT ? (ULONG)o->at << 18 : 0);
		plist *l = props(o);
		prop *p = pl_find(l, tag), *end = pl_find(l, TAG_END), *occurrences = pl_find(l, TAG_OCCURRENCES);
		prop *until = pl_find(l, TAG_PATTERN_END);
		int32_t n;
		switch (rows[i].kind) {
		case GS: *(WCHAR16 **)a = bstr(p); break;
		case PS: pl_put(l, mkstr(tag, (const WCHAR16 *)a)); break;
		case GD:  /* a pattern's end after its Occurrences is the day of the last one */
			if (tag == TAG_PATTERN_END && !p && occurrences)
				*(double *)a = walk(l, (int64_t)(NO_DATE + 109205.0), occurrences->u, &n) - 109205.0;
			else
				*(double *)a = p ? (double)(int64_t)p->u / FT_DAY - 109205.0 : NO_DATE;
			break;
		case PD:  /* whole milliseconds, as a DATE holds them; the end set replaces Occurrences */
			pl_put(l, (prop){ tag, 0, (uint64_t)((d + 109205.0) * 86400000.0 + 0.5) * 10000, NULL });
			if (tag == TAG_PATTERN_END)
				pl_del(l, TAG_OCCURRENCES);
			break;
		case GI:  /* no pattern type is NoRecurrence; Occurrences after an end are counted to it */
			*(int32_t *)a = p ? (int32_t)p->u : tag == TAG_RECTYPE ? -1 : 0;
			if (tag == TAG_OCCURRENCES && !p && until)
				walk(l, (int64_t)until->u / FT_DAY, 0, (int32_t *)a);
			break;
		case PI:
			pl_put(l, (prop){ tag, 0, (uint32_t)a, NULL });
			if (tag == TAG_RECTYPE)
				pl_put(l, (prop){ TAG_RECURRING, 0, 1, NULL });
			if (tag == TAG_OCCURRENCES)
				pl_del(l, TAG_PATTERN_END);
			break;
		case GB: *(int16_t *)a = p && p->u ? -1 : 0; break;
		case PB: pl_put(l, (prop){ tag, 0, (int16_t)a != 0, NULL }); break;
		case GM: *(int32_t *)a = p && end ? (int32_t)(((int64_t)end->u - (int64_t)p->u) / FT_MINUTE) : 0; break;
		case PM:
			if (p)
				pl_put(l, (prop){ TAG_END, 0, p->u + (int64_t)(int32_t)a * FT_MINUTE, NULL });
			break;
		}
		return S_OK;
	}
	return E_NOTIMPL;
}

#define F(n) static HRESULT f##n(obj *o, uintptr_t a, double d) { return accessor(o, n, a, d); }
#define F10(n) F(n##0) F(n##1) F(n##2) F(n##3) F(n##4) F(n##5) F(n##6) F(n##7) F(n##8) F(n##9)
F10() F10(1) F10(2) F10(3) F10(4) F10(5) F10(6) F10(7) F10(8) F10(9) F10(10) F10(11)
#define A(n) (void *)f##n
#define A10(n) A(n##0), A(n##1), A(n##2), A(n##3), A(n##4), A(n##5), A(n##6), A(n##7), A(n##8), A(n##9)
static void *slot_fn[] = { A10(), A10(1), A10(2), A10(3), A10(4), A10(5), A10(6), A10(7), A10(8), A10(9), A10(10), A10(11) };

/* ---- Appointments: recurrence, attendees, meeting requests. ---- */
static HRESULT ClearRecurrencePattern(obj *o)
{
	for (int i = o->props.n - 1; i >= 0; i--)
		if (o->props.v[i].tag >> 16 >= 0x1030 && o->props.v[i].tag >> 16 <= 0x103C)
			pl_del(&o->props, o->props.v[i].tag);
	pl_del(&o->props, TAG_RECURRING);
	return S_OK;
}

static HRESULT GetRecurrencePattern(obj *o, obj **out)
{
	*out = child(o, K_RECURRENCE, 0);
	return S_OK;
}

static HRESULT get_Recipients(obj *o, obj **out)
{
	*out = child(o, K_RECIPIENTS, 0);
	return S_OK;
}

static int attendees(obj *o)
{
	int n = 0;
	while (pl_find(&o->props, TAG_ATTENDEE + (n << 18)))
		n++;
	return n;
}

static HRESULT r_Add(obj *c, const WCHAR16 *name, obj **out)
{
	static const WCHAR16 none[1];
	int n = attendees(c->owner);
	pl_put(&c->owner->props, mkstr(TAG_ATTENDEE + (n << 18), name ? name : none));
	*out = child(c->owner, K_RECIPIENT, n);
	return S_OK;
}

static HRESULT r_Item(obj *c, int32_t index, obj **out)
{
	*out = index >= 1 && index <= attendees(c->owner) ? child(c->owner, K_RECIPIENT, index - 1) : NULL;
	return *out ? S_OK : E_INVALIDARG;
}

static HRESULT r_get_Count(obj *c, int32_t *count)
{
	*count = attendees(c->owner);
	return S_OK;
}

/* A string property as UTF-8 ("" when absent), for the mail text. */
static char *text(obj *o, ULONG tag)
{
	prop *p = pl_find(&o->props, tag);
	return p ? device_utf16_to_utf8((WCHAR16 *)p->p, p->cb / 2) : strdup("");
}

static void ical_time(FILE *f, const char *name, obj *o, ULONG tag)
{
	prop *p = pl_find(&o->props, tag);
	time_t t = p ? (int64_t)(p->u / 10000000) - DEVICE_FT_UNIX : 0;
	struct tm tm;
	gmtime_r(&t, &tm);
	fprintf(f, "%s:%04d%02d%02dT%02d%02d%02d\n", name, tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec);
}

/* Saves the meeting with its new status and appends the mail to its attendees to the device's
 * meetings file: a To: line, the subject, and the iCalendar request or cancellation. */
static HRESULT mail_meeting(obj *o, int status, const char *method)
{
	static const char *roles[] = { "REQ-PARTICIPANT", "REQ-PARTICIPANT", "OPT-PARTICIPANT", "NON-PARTICIPANT" };
	char path[4096];
	int n = attendees(o);
	pl_put(&o->props, (prop){ TAG_MEETING, 0, status, NULL });
	FILE *f = Save(o) ? NULL : fopen(device_path(path, sizeof path, "meetings"), "a");
	if (!f)
		return E_FAIL;
	char *s[2 + 2 * n];  /* subject, location, then each attendee's name and address */
	s[0] = text(o, 0x0020001F);
	s[1] = text(o, 0x0041001F);
	for (int j = 0; j < 2 * n; j++)
		s[2 + j] = text(o, TAG_ATTENDEE + (j % 2) * 0x10000 + (j / 2 << 18));
	fputs("To:", f);
	for (int j = 0; j < n; j++)
		fprintf(f, "%s \"%s\" <%s>", j ? "," : "", s[2 + 2 * j], s[3 + 2 * j]);
	fprintf(f, "\nSubject: %s\nContent-Type: text/calendar; method=%s\n\n", s[0], method);
	fprintf(f, "BEGIN:VCALENDAR\nMETHOD:%s\nBEGIN:VEVENT\nUID:%d\nSUMMARY:%s\nLOCATION:%s\n", method, o->oid, s[0], s[1]);
	ical_time(f, "DTSTART", o, TAG_START);
	ical_time(f, "DTEND", o, TAG_END);
	for (int j = 0; j < n; j++) {
		prop *type = pl_find(&o->props, 0x70020013 + (j << 18));
		fprintf(f, "ATTENDEE;CN=%s;ROLE=%s:MAILTO:%s\n", s[2 + 2 * j], roles[type && type->u < 4 ? type->u : 0], s[3 + 2 * j]);
	}
	fputs("END:VEVENT\nEND:VCALENDAR\n\n", f);
	fclose(f);
	for (int j = 0; j < 2 + 2 * n; j++)
		free(s[j]);
	return S_OK;
}

static HRESULT Send(obj *o) { return mail_meeting(o, 1, "REQUEST"); }
/* The cancelled meeting leaves the calendar. */
static HRESULT Cancel(obj *o) { return mail_meeting(o, 7, "CANCEL") ? E_FAIL : Delete(o); }

/* ---- Folders and item collections. ---- */
static obj *load_any(int oid)
{
	obj *o = NULL;
	for (int t = 1; t <= 3 && !o; t++)
		o = load_item(t, oid);
	return o;
}

static HRESULT get_Items(obj *f, obj **out)
{
	*out = f->type ? new_obj(K_ITEMS, f->type) : NULL;
	return *out ? S_OK : E_NOTIMPL;
}

static HRESULT AddItemToInfraredFolder(obj *f, int32_t type, obj *item)
{
	AddRef(item);
	f->queue = realloc(f->queue, (f->nqueue + 1) * sizeof(obj *));
	f->queue[f->nqueue++] = item;
	return S_OK;
}

static HRESULT SendToInfrared(obj *f)
{
	for (int i = 0; i < f->nqueue; i++) {
		record("infrared", "beam", f->queue[i]->type, f->queue[i]->oid, &f->queue[i]->props);
		Release(f->queue[i]);
	}
	f->nqueue = 0;
	return S_OK;
}

static HRESULT get_Count(obj *c, int32_t *count)
{
	int *v;
	*count = list_oids(c->type, &v);
	free(v);
	return S_OK;
}

/* Items count from 1, in the order of their oids. */
static HRESULT Item(obj *c, int32_t index, obj **out)
{
	int *v, n = list_oids(c->type, &v);
	*out = index >= 1 && index <= n ? load_item(c->type, v[index - 1]) : NULL;
	free(v);
	return *out ? S_OK : E_INVALIDARG;
}

/* ---- IPOutlookApp. ---- */
/* A VARIANT holding an item as VT_DISPATCH (9), or VT_EMPTY when there is none. */
static void put_variant(uint8_t *v, obj *o)
{
	uint16_t vt = o ? 9 : 0;
	memset(v, 0, 24);
	memcpy(v, &vt, 2);
	memcpy(v + 8, &o, sizeof o);
}

static HRESULT CreateItem(obj *app, int32_t type, uint8_t *v)
{
	put_variant(v, NULL);
	if (type < 1 || type > 3 || !vt_typed[type])
		return E_INVALIDARG;
	put_variant(v, new_obj(K_ITEM, type));
	return S_OK;
}

static HRESULT GetDefaultFolder(obj *app, int16_t type, obj **out)
{
	int t = type == 9 ? 1 : type == 10 ? 2 : type == 13 ? 3 : 0;
	*out = t || type == 102 ? new_obj(K_FOLDER, t) : NULL;
	return *out ? S_OK : E_INVALIDARG;
}

/* Named properties get ids from 0x8000 up, kept with their types in pim.vol/names. */
static HRESULT GetIDsFromNames(obj *app, int32_t n, const WCHAR16 *const *names, int32_t flags, int32_t *id)
{
	char path[4096], line[1024], *s = device_utf16_to_utf8(names[0], (size_t)-1);
	ULONG next = 0x8000, tag;
	make_dirs();
	FILE *f = fopen(vol_path(path, NULL, "names"), "a+");
	*id = 0;
	while (f && fgets(line, sizeof line, f)) {
		line[strcspn(line, "\n")] = 0;
		tag = strtoul(line, NULL, 16);
		next = tag >> 16 >= next ? (tag >> 16) + 1 : next;
		if (strchr(line, ' ') && !strcmp(strchr(line, ' ') + 1, s))
			*id = tag;
	}
	if (!*id && (flags & PIM_CREATE) && f) {
		*id = next << 16 | (flags & 0xFFFF);
		fprintf(f, "%08X %s\n", *id, s);
	}
	if (f)
		fclose(f);
	free(s);
	return *id && (!(flags & PIM_CREATE) || PROP_TYPE(*id) == (flags & 0xFFFF)) ? S_OK : E_INVALIDARG;
}

static HRESULT GetItemFromOid(obj *app, int32_t oid, uint8_t *v)
{
	put_variant(v, load_any(oid));
	return S_OK;
}

/* The session's window gets no more notifications; the other sessions' windows still do. */
static HRESULT Logoff(obj *app)
{
	for (int i = 0; i < 16; i++)
		if (sessions[i].app == app)
			sessions[i].app = NULL, sessions[i].hwnd = 0;
	return S_OK;
}

static HRESULT Logon(obj *app, uintptr_t hwnd)
{
	int i = 0;
	Logoff(app);
	while (i < 15 && sessions[i].app)
		i++;
	sessions[i].app = app;
	sessions[i].hwnd = hwnd;
	return S_OK;
}

/* ---- Vtables. ---- */
static void *vt_app[28], *vt_folder[13], *vt_items[19], *vt_contact[115], *vt_stream[14], *vt_appointment[50],
	*vt_task[46], *vt_recipients[13], *vt_recipient[16], *vt_recurrence[36];

/* Unknown slots E_NOTIMPL, IUnknown's three, and the accessor slots of iface from rows. */
static void fill(void **vt, int n, int iface, void *qi, void *addref, void *release)
{
	for (int i = 0; i < n; i++)
		vt[i] = NI;
	vt[0] = qi;
	vt[1] = addref;
	vt[2] = release;
	for (size_t i = 0; i < sizeof rows / sizeof *rows; i++)
		if (rows[i].iface == iface)
			vt[rows[i].slot] = slot_fn[rows[i].slot];
}

static void make_vtables(void)
{
	void *qi = (void *)QueryInterface, *addref = (void *)AddRef, *release = (void *)Release;
	if (vt_of[K_APP])
		return;
	fill(vt_app, 28, I_APP, qi, addref, release);  /* dual: IDispatch's four slots from 3 */
	vt_app[7] = (void *)Logon;
	vt_app[8] = (void *)Logoff;
	vt_app[10] = (void *)GetDefaultFolder;
	vt_app[11] = (void *)CreateItem;
	vt_app[12] = (void *)GetItemFromOid;
	vt_app[27] = (void *)GetIDsFromNames;  /* IPOutlookApp2's first */
	fill(vt_folder, 13, I_FOLDER, qi, addref, release);
	vt_folder[7] = (void *)get_Items;
	vt_folder[10] = (void *)AddItemToInfraredFolder;
	vt_folder[11] = (void *)SendToInfrared;
	fill(vt_items, 19, I_ITEMS, qi, addref, release);
	vt_items[8] = (void *)get_Count;
	vt_items[11] = (void *)Item;
	fill(vt_contact, 115, I_CONTACT, qi, addref, release);
	vt_contact[107] = (void *)Save;
	vt_contact[108] = (void *)Delete;
	vt_contact[109] = (void *)Copy;
	vt_contact[110] = (void *)Display;
	vt_contact[111] = (void *)get_Oid;
	vt_contact[112] = (void *)put_BodyInk;
	vt_contact[113] = (void *)get_BodyInk;
	fill(vt_appointment, 50, I_APPOINTMENT, qi, addref, release);
	void *appointment_fns[] = { Save, Send, Delete, Cancel, Copy, Display, get_Oid, put_BodyInk, get_BodyInk };
	memcpy(vt_appointment + 40, appointment_fns, sizeof appointment_fns);  /* from slot 40 */
	vt_appointment[7] = (void *)ClearRecurrencePattern;
	vt_appointment[8] = (void *)GetRecurrencePattern;
	vt_appointment[20] = (void *)get_Recipients;
	fill(vt_recurrence, 36, I_RECURRENCE, qi, addref, release);
	fill(vt_recipients, 13, I_RECIPIENTS, qi, addref, release);
	vt_recipients[7] = (void *)r_Add;
	vt_recipients[8] = (void *)r_Item;
	vt_recipients[10] = (void *)r_get_Count;
	fill(vt_recipient, 16, I_RECIPIENT, qi, addref, release);
	fill(vt_task, 46, I_TASK, qi, addref, release);
	vt_task[37] = (void *)Save;
	vt_task[38] = (void *)Delete;
	vt_task[41] = (void *)Display;
	vt_task[42] = (void *)get_Oid;
	fill(vt_stream, 14, I_STREAM, qi, addref, release);
	vt_stream[3] = (void *)s_Read;
	vt_stream[4] = (void *)s_Write;
	vt_stream[5] = (void *)s_Seek;
	vt_stream[6] = (void *)s_SetSize;
	vt_stream[8] = (void *)s_Commit;
	fill(vt_item, 17, I_ITEM, (void *)i_QueryInterface, (void *)i_AddRef, (void *)i_Release);
	void *item_fns[] = { GetProps, SetProps, i_Save, i_Delete, i_Display, i_Edit, i_Copy, i_get_Oid,
		i_OpenProperty, NI, NI, NI, i_AddCategory, i_RemoveCategory };  /* from slot 3 */
	memcpy(vt_item + 3, item_fns, sizeof item_fns);
	vt_of[K_FOLDER] = vt_folder;
	vt_of[K_ITEMS] = vt_items;
	vt_of[K_STREAM] = vt_stream;
	vt_of[K_RECIPIENTS] = vt_recipients;
	vt_of[K_RECIPIENT] = vt_recipient;
	vt_of[K_RECURRENCE] = vt_recurrence;
	vt_typed[1] = vt_appointment;
	vt_typed[2] = vt_contact;
	vt_typed[3] = vt_task;
	vt_of[K_APP] = vt_app;
}

/* Called by ole32's CoCreateInstance for CPOutlookApp. */
HRESULT PimCreateApp(const uint8_t *iid, void **out)
{
	obj *app = new_obj(K_APP, 0);
	HRESULT hr = QueryInterface(app, iid, out);
	make_dirs();
	Release(app);
	return hr;
}
