/*
 * cbfsstorage.c: the plain stand-in for the CBFS Storage native library
 * (cbfsstorage), which cannot be had here. It exports exactly what the C#
 * wrapper calls (nsoftware.core.cbs200g for Cbvault, cbs200b for
 * CBFSStorageStream) and does the work for real on one host file.
 *
 * What it does: a vault is ONE file, a header (magic, body length, checksum)
 * and a body holding the vault's settings and every item (path, attributes,
 * times, modes, link target, tags, data), padded with zeros up to the vault's
 * size. OpenVault reads it all into memory; every change writes it all back
 * (a new file renamed over the old one); writes through a stream are written
 * when the stream is flushed or closed, at the next call, or when the vault
 * closes. It stores files and their data, directories, links, tags by id (raw
 * bytes) and by name (typed), attributes and times; it searches by mask,
 * copies to and from the host file system firing the Progress event, reports
 * the vault's size figures, and fails with the codes of Constants.cs and a
 * text.
 *
 * What it only records (stored and read back, not performed): encryption
 * (vault and file modes and passwords: data is stored plain, passwords are
 * compared), compression, journaling, callback mode and system cache use.
 * CompactVault only trims the free space at the end of the file;
 * CheckAndRepair keeps what can still be read.
 *
 * Strings: UTF-16 for the Unicode ids (10000 and up), UTF-8 as the "ANSI"
 * ones; times are FILETIME (100 ns ticks since 1601, UTC). Every call holds
 * its vault's lock, so one vault may be used from several threads.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define MAGIC "CBFSSTV1"
#define HDR 20 /* magic, body length (8), checksum (4) */

typedef int (*EventProc)(void *ctx, int id, int cparam, intptr_t *param, int *cbparam);

enum { E_INVALID_VAULT = -1, E_PAGE_SIZE = -2, E_CORRUPTED = -3, E_EXISTS = -5, E_NOT_FOUND = -8, E_PATH = -9,
       E_SHARING = -10, E_SEEK = -11, E_NO_MORE = -12, E_NAME = -13, E_ACTIVE = -14, E_NOT_ACTIVE = -15,
       E_PASSWORD = -16, E_READ_ONLY = -17, E_LINK_DEST = -20, E_NOT_LINK = -21, E_PARAM = -24, E_FULL = -25,
       E_STOPPED = -26, E_NO_TAG = -27, E_NOT_EMPTY = -28, E_CLOSED = -29, E_DENIED = -31, E_NOT_DIR = -38,
       E_TAG_TYPE = -39, E_NO_VAULT_FILE = -40, E_VAULT_FILE_EXISTS = -41, E_EXTERNAL = -43 };
static const char *texts[] = { "", "Invalid vault file", "Invalid page size", "The vault is corrupted",
    "Too many transactions", "The file or directory already exists", "Transactions are still active",
    "The tag already exists", "File or directory not found", "Path not found", "Sharing violation",
    "Seek beyond the end of the file", "No more files", "Invalid file name", "The vault is active",
    "The vault is not active", "Invalid password", "The vault is read-only", "No encryption handlers",
    "Out of memory", "The link destination was not found", "The file is not a link", "Buffer too small",
    "Bad compressed data", "Invalid parameter", "The vault is full", "Interrupted by the user", "Tag not found",
    "The directory is not empty", "The handle is closed", "Invalid stream handle", "Access denied",
    "No compression handlers", "Not implemented", "Error", "Driver not installed", "Error", "New vault version",
    "The item is not a directory", "Invalid tag data type", "The vault file does not exist",
    "The vault file already exists", "Callback mode failure", "External error" };

enum { A_FILE = 1, A_DIR = 2, A_COMPRESSED = 8, A_ENCRYPTED = 0x10, A_LINK = 0x20, A_READONLY = 0x40,
       A_FIXED = 0xF03F };                                      /* CBFSSTORAGE_FATTR_NO_USER_CHANGE */
enum { T_RAW, T_BOOL, T_STRING, T_DATETIME, T_NUMBER, T_ANSI }; /* CBFSSTORAGE_TDT_* */
enum { OM_CREATE_NEW, OM_CREATE_ALWAYS, OM_OPEN_EXISTING, OM_OPEN_ALWAYS };
enum { FF_RECURSIVE = 8192, FF_CASE_INSENSITIVE = 16384, CR_CHECK_ONLY = 1 };
enum { CFF_NEWER = 1, CFF_ALL = 2, CFF_SUBDIRS = 0x10000, CFF_SUBDIRS_EMPTY = 0x20000 };

typedef struct { int id; char *name; int type; uint8_t *data; int len; } Tag;
typedef struct {
  char *path;                 /* "/" for the root, "/dir/name" */
  int attr, enc, comp, level, ppb;
  int64_t ct, mt, at, len, cap;
  uint8_t *data;
  char *pwd, *link, *cached; /* password set, link destination as given, password cached */
  Tag *tags;
  int ntags, readers, writers, denyR, denyW;
} Entry;
typedef struct { int pageSize, enc, damaged; int64_t lastWrite; char *logo, *pwd; Entry **e; int n, cap; } Store;
typedef struct Stream { struct Vault *v; Entry *e; int64_t pos; int rd, wr, dr, dw; char err[600]; struct Stream *next; } Stream;
typedef struct { char *full, *name, *link; int attr; int64_t size, meta, ct, mt, at; } Item;
typedef struct Search { int64_t h; Item *it; int n, cur; struct Search *next; } Search;

typedef struct Vault {
  EventProc cb;
  void *ctx;
  pthread_mutex_t mu; /* recursive: event handlers may call back in */
  int active, corrupted, dirty, wide, code, evErr;
  int autoCompact, callbackMode, caseSens, defComp, defEnc, pageSize, sep, readOnly, useAccess, journal, sysCache, vaultEnc;
  int64_t tag, sizeMax, sizeMin, fsize, lastWrite, nextSearch;
  char *defPwd, *logo, *file, *vaultPwd, *key, *license;
  Store s;
  Stream *streams;
  Search *searches;
  char err[600], evText[600];
} Vault;

/* ---- small helpers ---- */

static int64_t ftime_of(struct timespec t) { return (int64_t)t.tv_sec * 10000000 + t.tv_nsec / 100 + 116444736000000000LL; }
static int64_t now(void) { struct timespec t; clock_gettime(CLOCK_REALTIME, &t); return ftime_of(t); }
static void setstr(char **d, const char *s) { free(*d); *d = strdup(s ? s : ""); }

static int fail(Vault *v, int code, const char *what) {
  const char *t = code <= -1 && code >= -43 ? texts[-code] : "Error";
  v->code = code;
  if (what && *what) snprintf(v->err, sizeof v->err, "%s: %s", t, what);
  else snprintf(v->err, sizeof v->err, "%s", t);
  return code;
}

static char *u8of16(const uint16_t *w, long n) {
  if (!w) return strdup("");
  if (n < 0) for (n = 0; w[n]; n++);
  char *s = malloc(n * 3 + 1), *o = s;
  for (long i = 0; i < n; i++) {
    uint32_t c = w[i];
    if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
      c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
    if (c < 0x80) *o++ = c;
    else if (c < 0x800) { *o++ = 0xC0 | c >> 6; *o++ = 0x80 | (c & 63); }
    else if (c < 0x10000) { *o++ = 0xE0 | c >> 12; *o++ = 0x80 | (c >> 6 & 63); *o++ = 0x80 | (c & 63); }
    else { *o++ = 0xF0 | c >> 18; *o++ = 0x80 | (c >> 12 & 63); *o++ = 0x80 | (c >> 6 & 63); *o++ = 0x80 | (c & 63); }
  }
  *o = 0;
  return s;
}

static uint16_t *u16of8(const char *s, int *units) {
  const unsigned char *p = (const unsigned char *)s;
  uint16_t *w = malloc((strlen(s) + 1) * 2);
  int k = 0;
  while (*p) {
    uint32_t c = *p++;
    int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
    if (more) c &= 0x3F >> more;
    while (more-- && (*p & 0xC0) == 0x80) c = c << 6 | (*p++ & 63);
    if (c >= 0x10000) { c -= 0x10000; w[k++] = 0xD800 + (c >> 10); w[k++] = 0xDC00 + (c & 0x3FF); }
    else w[k++] = c;
  }
  w[k] = 0;
  if (units) *units = k;
  return w;
}

/* what a call returns is kept until the same thread's next call (calls made from event handlers add to it) */
static __thread void **kept;
static __thread int nkept, ckept, depth;
static void *keep(void *p) {
  if (nkept == ckept) kept = realloc(kept, (ckept = ckept * 2 + 16) * sizeof(void *));
  return kept[nkept++] = p;
}
static Vault *enter(void *o) {
  Vault *v = o;
  pthread_mutex_lock(&v->mu);
  if (!depth++) while (nkept) free(kept[--nkept]);
  return v;
}
static intptr_t leave(Vault *v, intptr_t r) {
  depth--;
  pthread_mutex_unlock(&v->mu);
  return r;
}
/* a string argument, as UTF-8 */
static char *in(Vault *v, intptr_t p) {
  return keep(v->wide ? u8of16((const uint16_t *)p, -1) : strdup(p ? (const char *)p : ""));
}
/* a string result, in the form the call uses */
static intptr_t out(Vault *v, const char *s) { return (intptr_t)keep(v->wide ? (void *)u16of8(s, NULL) : strdup(s)); }

/* "/a/b" from any mix of '/' and '\' separators; *bad for characters no name may hold */
static char *norm(const char *s, int *bad) {
  char *o = malloc(strlen(s) + 2);
  size_t n = 0;
  *bad = 0;
  while (*s) {
    while (*s == '/' || *s == '\\') s++;
    const char *b = s;
    while (*s && *s != '/' && *s != '\\') s++;
    size_t l = s - b;
    if (!l || (l == 1 && *b == '.')) continue;
    if (l == 2 && b[0] == '.' && b[1] == '.') { while (n && o[--n] != '/'); continue; }
    for (const char *c = b; c < s; c++) if ((unsigned char)*c < 32 || strchr("<>:\"|?*", *c)) *bad = 1;
    o[n++] = '/';
    memcpy(o + n, b, l);
    n += l;
  }
  if (!n) o[n++] = '/';
  o[n] = 0;
  return o;
}

static char *join(const char *a, const char *b) {
  char *s = malloc(strlen(a) + strlen(b) + 2);
  sprintf(s, *a && a[strlen(a) - 1] == '/' ? "%s%s" : "%s/%s", a, b);
  return s;
}

static int match(const char *m, const char *s, int cs) {
  for (; *m; m++, s++) {
    if (*m == '*') {
      while (*m == '*') m++;
      if (!*m) return 1;
      for (; *s; s++) if (match(m, s, cs)) return 1;
      return 0;
    }
    if (!*s) return 0;
    if (*m != '?' && (cs ? *m != *s : tolower((unsigned char)*m) != tolower((unsigned char)*s))) return 0;
  }
  return !*s;
}
static const char *wild(const char *m) { return !*m || !strcmp(m, "*.*") ? "*" : m; }
static const char *base(const char *p) { const char *b = strrchr(p, '/'); return b ? b + 1 : p; }

/* ---- items ---- */

static int same(Vault *v, const char *a, const char *b) { return !(v->caseSens ? strcmp(a, b) : strcasecmp(a, b)); }
static Entry *lookup(Vault *v, const char *p) {
  for (int i = 0; i < v->s.n; i++) if (same(v, v->s.e[i]->path, p)) return v->s.e[i];
  return NULL;
}
/* p lies inside dir (directly if direct) */
static int under(Vault *v, const char *dir, const char *p, int direct) {
  size_t n = strlen(dir);
  if (n == 1) n = 0;
  if ((v->caseSens ? strncmp(dir, p, n) : strncasecmp(dir, p, n)) || p[n] != '/' || !p[n + 1]) return 0;
  return !direct || !strchr(p + n + 1, '/');
}
static int children(Vault *v, const char *dir) {
  for (int i = 0; i < v->s.n; i++) if (under(v, dir, v->s.e[i]->path, 1)) return 1;
  return 0;
}
static int attrof(Entry *e) { return e->attr | (e->enc ? A_ENCRYPTED : 0) | (e->comp ? A_COMPRESSED : 0); }

static Entry *add(Store *s, const char *path, int attr) {
  Entry *e = calloc(1, sizeof *e);
  e->path = strdup(path);
  e->attr = attr;
  e->ct = e->mt = e->at = now();
  e->pwd = strdup("");
  e->link = strdup("");
  if (s->n == s->cap) s->e = realloc(s->e, (s->cap = s->cap * 2 + 16) * sizeof *s->e);
  return s->e[s->n++] = e;
}
static void freeentry(Entry *e) {
  for (int i = 0; i < e->ntags; i++) { free(e->tags[i].name); free(e->tags[i].data); }
  free(e->tags); free(e->path); free(e->data); free(e->pwd); free(e->link); free(e->cached); free(e);
}
static void freestore(Store *s) {
  for (int i = 0; i < s->n; i++) freeentry(s->e[i]);
  free(s->e); free(s->logo); free(s->pwd);
  memset(s, 0, sizeof *s);
}
/* removes an item; streams open on it are closed */
static void drop(Vault *v, Entry *e) {
  int i = 0;
  for (Stream *s = v->streams; s; s = s->next) if (s->e == e) s->e = NULL;
  while (v->s.e[i] != e) i++;
  freeentry(e);
  memmove(&v->s.e[i], &v->s.e[i + 1], (--v->s.n - i) * sizeof(Entry *));
}
static void resize(Entry *e, int64_t n) {
  if (n > e->cap) {
    e->cap = e->cap * 2 > n ? e->cap * 2 : n;
    e->data = realloc(e->data, e->cap);
  }
  if (n > e->len) memset(e->data + e->len, 0, n - e->len);
  e->len = n;
}

static char *vpath(Vault *v, const char *raw, int *rc) {
  int bad;
  if (!v->active) { *rc = fail(v, E_NOT_ACTIVE, NULL); return NULL; }
  char *p = keep(norm(raw, &bad));
  if (bad) { *rc = fail(v, E_NAME, raw); return NULL; }
  return p;
}
static Entry *need(Vault *v, const char *raw, int *rc) {
  char *p = vpath(v, raw, rc);
  Entry *e = p ? lookup(v, p) : NULL;
  if (p && !e) *rc = fail(v, E_NOT_FOUND, raw);
  return e;
}
static int denied(Vault *v) { return !v->active ? fail(v, E_NOT_ACTIVE, NULL) : v->readOnly ? fail(v, E_READ_ONLY, NULL) : 0; }
static char *parentof(Vault *v, const char *p) {
  char *q = keep(strdup(p)), *s = strrchr(q, '/');
  s[s == q] = 0;
  return q;
}
static int needparent(Vault *v, const char *p) {
  Entry *d = lookup(v, parentof(v, p));
  return !d ? fail(v, E_PATH, p) : !(d->attr & A_DIR) ? fail(v, E_NOT_DIR, p) : 0;
}
/* the item a link leads to, through links to links */
static Entry *follow(Vault *v, Entry *e, int *rc) {
  for (int i = 0; e && (e->attr & A_LINK) && i < 32; i++) {
    int bad;
    const char *l = e->link;
    char *j = *l == '/' || *l == '\\' ? strdup(l) : join(parentof(v, e->path), l);
    char *p = keep(norm(j, &bad));
    free(j);
    if (!(e = lookup(v, p))) *rc = fail(v, E_LINK_DEST, l);
  }
  if (e && (e->attr & A_LINK)) { *rc = fail(v, E_LINK_DEST, "too many links"); e = NULL; }
  return e;
}
static char *shown(Vault *v, const char *p) {
  char *s = strdup(p);
  for (char *c = s; *c; c++) if (*c == '/') *c = (char)v->sep;
  return s;
}
static int pwok(Vault *v, Entry *e, const char *pwd) {
  return !e->enc || !strcmp(e->pwd, pwd) || (e->cached && !strcmp(e->pwd, e->cached)) || !strcmp(e->pwd, v->defPwd);
}
static int makedir(Vault *v, const char *p, int parents) {
  Entry *e = lookup(v, p);
  int r;
  if (e) return e->attr & A_DIR ? 0 : fail(v, E_NOT_DIR, p);
  if (parents) {
    char *q = keep(strdup(p)), *s = q;
    while ((s = strchr(s + 1, '/'))) { *s = 0; r = makedir(v, q, 0); *s = '/'; if (r) return r; }
  } else if ((r = needparent(v, p))) return r;
  add(&v->s, p, A_DIR);
  v->dirty = 1;
  return 0;
}

static Tag *tagof(Entry *e, int id, const char *name) {
  for (int i = 0; i < e->ntags; i++)
    if (id ? e->tags[i].id == id : !e->tags[i].id && *name && !strcmp(e->tags[i].name, name)) return &e->tags[i];
  return NULL;
}
static void settag(Entry *e, int id, const char *name, int type, const void *d, int len) {
  Tag *t = tagof(e, id, name);
  if (!t) {
    e->tags = realloc(e->tags, ++e->ntags * sizeof(Tag));
    t = &e->tags[e->ntags - 1];
    t->id = id;
    t->name = strdup(id ? "" : name);
    t->data = NULL;
  }
  free(t->data);
  t->data = malloc(len + 2);
  if (len) memcpy(t->data, d, len);
  t->data[len] = t->data[len + 1] = 0;
  t->len = len;
  t->type = type;
}

/* ---- the vault file ---- */

typedef struct { uint8_t *p; size_t n, cap; } Buf;
static void put(Buf *b, const void *d, size_t n) {
  if (b->n + n > b->cap) b->p = realloc(b->p, b->cap = (b->n + n) * 2 + 256);
  if (n) memcpy(b->p + b->n, d, n);
  b->n += n;
}
static void put32(Buf *b, int32_t x) { put(b, &x, 4); }
static void put64(Buf *b, int64_t x) { put(b, &x, 8); }
static void putstr(Buf *b, const char *s) { put32(b, strlen(s)); put(b, s, strlen(s)); }
static void putentry(Buf *b, Entry *e, int data) {
  putstr(b, e->path);
  put32(b, e->attr); put64(b, e->ct); put64(b, e->mt); put64(b, e->at);
  put32(b, e->enc); put32(b, e->comp); put32(b, e->level); put32(b, e->ppb);
  putstr(b, e->pwd); putstr(b, e->link);
  put32(b, e->ntags);
  for (int i = 0; i < e->ntags; i++) {
    put32(b, e->tags[i].id); putstr(b, e->tags[i].name); put32(b, e->tags[i].type);
    put32(b, e->tags[i].len); put(b, e->tags[i].data, e->tags[i].len);
  }
  put64(b, data ? e->len : 0);
  if (data) put(b, e->data, e->len);
}
static void putbody(Vault *v, Buf *b, int data) {
  put32(b, v->pageSize); put32(b, v->vaultEnc); put64(b, v->lastWrite);
  putstr(b, v->logo); putstr(b, v->s.pwd ? v->s.pwd : "");
  put32(b, v->s.n);
  for (int i = 0; i < v->s.n; i++) putentry(b, v->s.e[i], data);
}
static int64_t meta(Entry *e) { Buf b = {0}; putentry(&b, e, 0); free(b.p); return b.n; }
/* bytes the vault's contents take in its file */
static int64_t used(Vault *v) {
  Buf b = {0};
  int64_t n;
  putbody(v, &b, 0);
  n = HDR + b.n;
  free(b.p);
  for (int i = 0; i < v->s.n; i++) n += v->s.e[i]->len;
  return n;
}
static int64_t pages(Vault *v, int64_t n) { return (n + v->pageSize - 1) / v->pageSize * v->pageSize; }
static int64_t vsize(Vault *v) { int64_t u = pages(v, used(v)); return v->active ? (v->fsize > u ? v->fsize : u) : 0; }
static int64_t possible(Vault *v) {
  struct statvfs f;
  if (!v->active) return 0;
  if (v->sizeMax > 0) return v->sizeMax;
  return vsize(v) + (statvfs(v->file, &f) ? 0 : (int64_t)f.f_bavail * f.f_frsize);
}
static int room(Vault *v, int64_t more) { return v->sizeMax > 0 && used(v) + more > v->sizeMax ? fail(v, E_FULL, NULL) : 0; }
static uint32_t fnv(const uint8_t *p, size_t n) {
  uint32_t h = 2166136261u;
  while (n--) h = (h ^ *p++) * 16777619u;
  return h;
}

static int save(Vault *v) {
  Buf b = {0};
  int64_t body, size;
  uint32_t sum;
  v->lastWrite = now();
  put(&b, MAGIC, 8); put64(&b, 0); put32(&b, 0);
  putbody(v, &b, 1);
  body = b.n - HDR;
  sum = fnv(b.p + HDR, body);
  memcpy(b.p + 8, &body, 8);
  memcpy(b.p + 16, &sum, 4);
  size = pages(v, b.n);
  if (size < v->sizeMin) size = v->sizeMin;
  if (size < v->fsize) size = v->fsize;
  if (v->sizeMax > 0 && size > v->sizeMax) size = (int64_t)b.n > v->sizeMax ? (int64_t)b.n : v->sizeMax;
  char *tmp = malloc(strlen(v->file) + 6);
  sprintf(tmp, "%s.new~", v->file);
  int fd = open(tmp, O_WRONLY | O_CREAT | O_TRUNC, 0644), r = fd < 0;
  for (size_t at = 0; !r && at < b.n;) {
    ssize_t k = write(fd, b.p + at, b.n - at);
    if (k <= 0) r = 1; else at += k;
  }
  if (!r) r = ftruncate(fd, size) != 0;
  if (fd >= 0 && close(fd)) r = 1;
  if (!r) r = rename(tmp, v->file) != 0;
  if (r) { int en = errno; unlink(tmp); r = fail(v, E_EXTERNAL, strerror(en)); }
  else { v->fsize = size; v->dirty = 0; }
  free(tmp);
  free(b.p);
  return r;
}

static int slurp(const char *path, uint8_t **d, int64_t *n) {
  FILE *f = fopen(path, "rb");
  size_t cap = 65536, len = 0, k;
  if (!f) return -1;
  uint8_t *b = malloc(cap);
  while ((k = fread(b + len, 1, cap - len, f)) > 0)
    if ((len += k) == cap) b = realloc(b, cap *= 2);
  fclose(f);
  *d = b;
  *n = len;
  return 0;
}

typedef struct { const uint8_t *p; size_t n, at; int bad; } Rd;
static const uint8_t *take(Rd *r, uint64_t n) {
  if (r->bad || n > r->n - r->at) { r->bad = 1; return NULL; }
  r->at += n;
  return r->p + r->at - n;
}
static int32_t get32(Rd *r) { int32_t x = 0; const uint8_t *p = take(r, 4); if (p) memcpy(&x, p, 4); return x; }
static int64_t get64(Rd *r) { int64_t x = 0; const uint8_t *p = take(r, 8); if (p) memcpy(&x, p, 8); return x; }
static uint8_t *getbytes(Rd *r, uint64_t n) {
  const uint8_t *p = take(r, n);
  uint8_t *d = calloc(1, p ? n + 2 : 2);
  if (p) memcpy(d, p, n);
  return d;
}
static char *getstr(Rd *r) { return (char *)getbytes(r, (uint32_t)get32(r)); }
static Entry *getentry(Rd *r) {
  Entry *e = calloc(1, sizeof *e);
  e->path = getstr(r);
  e->attr = get32(r); e->ct = get64(r); e->mt = get64(r); e->at = get64(r);
  e->enc = get32(r); e->comp = get32(r); e->level = get32(r); e->ppb = get32(r);
  e->pwd = getstr(r); e->link = getstr(r);
  for (int i = 0, n = get32(r); i < n && !r->bad; i++) {
    Tag t;
    t.id = get32(r); t.name = getstr(r); t.type = get32(r); t.len = get32(r);
    t.data = getbytes(r, (uint32_t)t.len);
    e->tags = realloc(e->tags, ++e->ntags * sizeof(Tag));
    e->tags[e->ntags - 1] = t;
  }
  e->len = e->cap = get64(r);
  e->data = getbytes(r, e->len);
  if (r->bad || e->path[0] != '/') { freeentry(e); return NULL; }
  return e;
}

/* reads a vault file into s: 0, or E_NO_VAULT_FILE, E_INVALID_VAULT, E_CORRUPTED; repair keeps what can be read */
static int readvault(const char *file, Store *s, int repair, int64_t *fsize) {
  uint8_t *d;
  int64_t n, body;
  uint32_t sum;
  memset(s, 0, sizeof *s);
  if (slurp(file, &d, &n)) return errno == ENOENT ? E_NO_VAULT_FILE : E_EXTERNAL;
  if (n < HDR || memcmp(d, MAGIC, 8)) { free(d); return E_INVALID_VAULT; }
  memcpy(&body, d + 8, 8);
  memcpy(&sum, d + 16, 4);
  int bad = body < 0 || body > n - HDR || fnv(d + HDR, body) != sum;
  if (bad && !repair) { free(d); return E_CORRUPTED; }
  if (body < 0 || body > n - HDR) body = n - HDR;
  Rd r = { d + HDR, body, 0, 0 };
  s->pageSize = get32(&r); s->enc = get32(&r); s->lastWrite = get64(&r);
  s->logo = getstr(&r); s->pwd = getstr(&r);
  for (int i = 0, cnt = get32(&r); i < cnt && !r.bad; i++) {
    Entry *e = getentry(&r);
    if (!e) break;
    if (s->n == s->cap) s->e = realloc(s->e, (s->cap = s->cap * 2 + 16) * sizeof *s->e);
    s->e[s->n++] = e;
  }
  free(d);
  if (r.bad && !repair) { freestore(s); return E_CORRUPTED; }
  if (s->pageSize < 512 || (s->pageSize & (s->pageSize - 1))) s->pageSize = 4096;
  if (!s->n || strcmp(s->e[0]->path, "/")) {
    if (!repair) { freestore(s); return E_CORRUPTED; }
    bad = 1;
  }
  if (bad) { /* repair: keep a root first, then every item whose parent is kept */
    Vault tmp = { .caseSens = 1 };
    Entry *root;
    int dropped;
    tmp.s = *s;
    if (!(root = lookup(&tmp, "/"))) root = add(&tmp.s, "/", A_DIR);
    for (int i = 1; i < tmp.s.n; i++) if (tmp.s.e[i] == root) { tmp.s.e[i] = tmp.s.e[0]; tmp.s.e[0] = root; }
    root->attr = (root->attr & ~(A_FILE | A_LINK)) | A_DIR;
    do {
      dropped = 0;
      for (int i = tmp.s.n - 1; i > 0; i--) {
        Entry *e = tmp.s.e[i], *d;
        char *pp = strdup(e->path), *q = strrchr(pp, '/');
        q[q == pp] = 0;
        if (!strcmp(e->path, "/") || !(d = lookup(&tmp, pp)) || !(d->attr & A_DIR)) { drop(&tmp, e); dropped = 1; }
        free(pp);
      }
    } while (dropped);
    *s = tmp.s;
    s->damaged = 1;
  }
  *fsize = n;
  return 0;
}

static int openvault(Vault *v, int mode) {
  struct stat st;
  int r, exists;
  if (v->active) return fail(v, E_ACTIVE, NULL);
  if (!*v->file) return fail(v, E_PARAM, "VaultFile is not set");
  if (mode < OM_CREATE_NEW || mode > OM_OPEN_ALWAYS) return fail(v, E_PARAM, "open mode");
  exists = stat(v->file, &st) == 0;
  if (mode == OM_CREATE_NEW && exists) return fail(v, E_VAULT_FILE_EXISTS, v->file);
  if (mode == OM_OPEN_EXISTING && !exists) return fail(v, E_NO_VAULT_FILE, v->file);
  v->corrupted = 0;
  if (exists && mode != OM_CREATE_ALWAYS && mode != OM_CREATE_NEW) {
    if ((r = readvault(v->file, &v->s, 0, &v->fsize))) {
      v->corrupted = r == E_CORRUPTED;
      return fail(v, r, v->file);
    }
    if (v->s.enc && strcmp(v->s.pwd, v->vaultPwd)) { freestore(&v->s); return fail(v, E_PASSWORD, "the vault password"); }
    v->pageSize = v->s.pageSize;
    v->vaultEnc = v->s.enc;
    v->lastWrite = v->s.lastWrite;
    setstr(&v->logo, v->s.logo);
    v->active = 1;
    return 0;
  }
  if (v->readOnly) return fail(v, E_READ_ONLY, v->file);
  freestore(&v->s);
  v->s.pwd = strdup(v->vaultEnc ? v->vaultPwd : "");
  add(&v->s, "/", A_DIR);
  v->fsize = 0;
  v->active = 1;
  if ((r = save(v))) { freestore(&v->s); v->active = 0; }
  return r;
}

static int compact(Vault *v, int *done) {
  int64_t was = v->fsize;
  int r;
  v->fsize = 0;
  r = save(v);
  if (r) v->fsize = was;
  if (done) *done = !r && v->fsize < was;
  return r;
}

static void freesearch(Search *s) {
  for (int i = 0; i < s->n; i++) { free(s->it[i].full); free(s->it[i].link); }
  free(s->it);
  free(s);
}

static int closevault(Vault *v) {
  int r = 0;
  if (!v->active) return 0;
  if (!v->readOnly) {
    int64_t u = used(v), least = pages(v, u) > v->sizeMin ? pages(v, u) : v->sizeMin;
    if (v->autoCompact > 0 && least < v->fsize && (v->fsize - u) * 100 >= (int64_t)v->autoCompact * v->fsize) r = compact(v, NULL);
    else if (v->dirty) r = save(v);
  }
  for (Stream *s = v->streams; s; s = s->next) s->e = NULL;
  while (v->searches) { Search *s = v->searches; v->searches = s->next; freesearch(s); }
  freestore(&v->s);
  v->active = v->dirty = 0;
  v->fsize = 0;
  return r;
}

/* ---- events ---- */

static int progress(Vault *v, int op, int cur, int total) {
  intptr_t p[5] = { op, cur, total, 1, 0 };
  int cb[5] = { 0 }, r;
  if (!v->cb) return 0;
  v->evErr = 0;
  v->evText[0] = 0;
  if ((r = v->cb(v->ctx, 9, 5, p, cb))) {
    v->code = r;
    snprintf(v->err, sizeof v->err, "%s", *v->evText ? v->evText : "The Progress event failed");
    return r;
  }
  return p[4] ? fail(v, E_STOPPED, NULL) : 0;
}

/* ---- copying ---- */

typedef struct { char *src, *dst; int dir; } Job;
typedef struct { Job *j; int n, files; } Jobs;
static void job(Jobs *js, const char *src, char *dst, int dir) {
  js->j = realloc(js->j, (js->n + 1) * sizeof(Job));
  js->j[js->n++] = (Job){ strdup(src), dst, dir };
  js->files += !dir;
}
static void freejobs(Jobs *js) {
  for (int i = 0; i < js->n; i++) { free(js->j[i].src); free(js->j[i].dst); }
  free(js->j);
}
static void hostwalk(Jobs *js, const char *src, const char *dst, const char *mask, int flags, int cs, int top) {
  DIR *d = opendir(src);
  struct dirent *de;
  struct stat st;
  if (!d) return;
  while ((de = readdir(d))) {
    if (!strcmp(de->d_name, ".") || !strcmp(de->d_name, "..")) continue;
    char *s = join(src, de->d_name);
    if (!stat(s, &st)) {
      if (S_ISDIR(st.st_mode) && (flags & CFF_SUBDIRS || (flags & CFF_SUBDIRS_EMPTY && top))) {
        job(js, s, join(dst, de->d_name), 1);
        if (flags & CFF_SUBDIRS) hostwalk(js, s, js->j[js->n - 1].dst, mask, flags, cs, 0);
      } else if (S_ISREG(st.st_mode) && match(mask, de->d_name, cs)) job(js, s, join(dst, de->d_name), 0);
    }
    free(s);
  }
  closedir(d);
}
static void vaultwalk(Vault *v, Jobs *js, const char *src, const char *dst, const char *mask, int flags, int top) {
  for (int i = 0; i < v->s.n; i++) {
    Entry *e = v->s.e[i];
    if (!under(v, src, e->path, 1)) continue;
    if (e->attr & A_DIR) {
      if (flags & CFF_SUBDIRS || (flags & CFF_SUBDIRS_EMPTY && top)) {
        job(js, e->path, join(dst, base(e->path)), 1);
        if (flags & CFF_SUBDIRS) vaultwalk(v, js, e->path, js->j[js->n - 1].dst, mask, flags, 0);
      }
    } else if (!(e->attr & A_LINK) && match(mask, base(e->path), v->caseSens)) job(js, e->path, join(dst, base(e->path)), 0);
  }
}
static int hostdirs(const char *path) {
  char *p = strdup(path);
  for (char *s = p + 1; *s; s++) if (*s == '/') { *s = 0; mkdir(p, 0777); *s = '/'; }
  int r = mkdir(p, 0777) && errno != EEXIST;
  free(p);
  return r;
}

static int copyto(Vault *v, intptr_t *p) {
  const char *src = in(v, p[0]), *mask = wild(in(v, p[2])), *pwd = in(v, p[5]);
  int flags = (int)p[3], enc = (int)p[4], how = flags & 0xFFFF, done = 0, r = denied(v), s;
  char *dst = r ? NULL : vpath(v, in(v, p[1]), &r);
  struct stat st;
  Jobs js = {0};
  if (!dst) return r;
  if (stat(src, &st)) return fail(v, E_PATH, src);
  if ((r = makedir(v, dst, 1))) return r;
  if (S_ISDIR(st.st_mode)) hostwalk(&js, src, dst, mask, flags, v->caseSens, 1);
  else if (match(mask, base(src), v->caseSens)) job(&js, src, join(dst, base(src)), 0);
  for (int i = 0; i < js.n && !r; i++) {
    Job *j = &js.j[i];
    Entry *e = lookup(v, j->dst);
    if (j->dir) { r = makedir(v, j->dst, 0); continue; }
    if (e && (e->attr & A_DIR)) { r = fail(v, E_EXISTS, j->dst); break; }
    if (!stat(j->src, &st) && (!e || how == CFF_ALL || (how == CFF_NEWER && ftime_of(st.st_mtim) > e->mt))) {
      uint8_t *d;
      int64_t n;
      if (slurp(j->src, &d, &n)) { r = fail(v, E_EXTERNAL, j->src); break; }
      if ((r = room(v, n - (e ? e->len : 0)))) { free(d); break; }
      if (!e) e = add(&v->s, j->dst, A_FILE);
      free(e->data);
      e->data = d;
      e->len = e->cap = n;
      e->mt = ftime_of(st.st_mtim);
      e->enc = enc; e->comp = (int)p[6]; e->level = (int)p[7]; e->ppb = (int)p[8];
      setstr(&e->pwd, enc ? pwd : "");
      v->dirty = 1;
    }
    r = progress(v, 17, ++done, js.files);
  }
  freejobs(&js);
  s = save(v);
  return r ? r : s;
}

static int copyfrom(Vault *v, intptr_t *p) {
  const char *dst = in(v, p[1]), *mask = wild(in(v, p[2])), *pwd = in(v, p[4]);
  int flags = (int)p[3], how = flags & 0xFFFF, done = 0, r = 0;
  Entry *e = need(v, in(v, p[0]), &r);
  Jobs js = {0};
  struct stat st;
  if (!e) return r;
  if (hostdirs(dst)) return fail(v, E_EXTERNAL, dst);
  if (e->attr & A_DIR) vaultwalk(v, &js, e->path, dst, mask, flags, 1);
  else if (match(mask, base(e->path), v->caseSens)) job(&js, e->path, join(dst, base(e->path)), 0);
  for (int i = 0; i < js.n && !r; i++) {
    Job *j = &js.j[i];
    if (j->dir) { if (mkdir(j->dst, 0777) && errno != EEXIST) r = fail(v, E_EXTERNAL, j->dst); continue; }
    Entry *f = lookup(v, j->src);
    if (!f) continue;
    int exists = !stat(j->dst, &st);
    if (exists && S_ISDIR(st.st_mode)) { r = fail(v, E_EXISTS, j->dst); break; }
    if (!exists || how == CFF_ALL || (how == CFF_NEWER && f->mt > ftime_of(st.st_mtim))) {
      FILE *o;
      if (!pwok(v, f, pwd)) { r = fail(v, E_PASSWORD, j->src); break; }
      if (!(o = fopen(j->dst, "wb")) || fwrite(f->data, 1, f->len, o) != (size_t)f->len || fclose(o)) {
        r = fail(v, E_EXTERNAL, j->dst);
        break;
      }
      int64_t t = f->mt - 116444736000000000LL;
      struct timespec ts[2] = { { 0, UTIME_OMIT }, { t / 10000000, t % 10000000 * 100 } };
      utimensat(AT_FDCWD, j->dst, ts, 0);
    }
    r = progress(v, 18, ++done, js.files);
  }
  freejobs(&js);
  return r;
}

/* ---- searching ---- */

static int64_t search(Vault *v, const char *dirraw, const char *mask, int attrs, int flags, int *rc) {
  char *dir = vpath(v, dirraw, rc);
  Entry *d = dir ? lookup(v, dir) : NULL;
  int cs = v->caseSens && !(flags & FF_CASE_INSENSITIVE);
  if (!dir) return 0;
  if (!d || !(d->attr & A_DIR)) { *rc = fail(v, E_PATH, dirraw); return 0; }
  Search *s = calloc(1, sizeof *s);
  mask = wild(mask);
  for (int i = 0; i < v->s.n; i++) {
    Entry *e = v->s.e[i];
    if (!under(v, dir, e->path, !(flags & FF_RECURSIVE)) || !(attrof(e) & attrs) || !match(mask, base(e->path), cs)) continue;
    s->it = realloc(s->it, (s->n + 1) * sizeof(Item));
    Item *it = &s->it[s->n++];
    it->full = shown(v, e->path);
    it->name = strrchr(it->full, v->sep) + 1;
    it->link = strdup(e->link);
    it->attr = attrof(e);
    it->size = e->len; it->meta = meta(e); it->ct = e->ct; it->mt = e->mt; it->at = e->at;
  }
  if (!s->n) { freesearch(s); return -1; } /* nothing matches: no search is kept */
  s->h = v->nextSearch++;
  s->next = v->searches;
  v->searches = s;
  return s->h;
}
static Search *handle(Vault *v, intptr_t p, int *rc) {
  int64_t h = *(int64_t *)p;
  for (Search *s = v->searches; s; s = s->next) if (s->h == h) return s;
  *rc = fail(v, E_CLOSED, "the search handle");
  return NULL;
}
static Item *current(Vault *v, intptr_t p, int *rc) {
  Search *s = handle(v, p, rc);
  if (s && s->cur >= s->n) *rc = fail(v, E_NO_MORE, NULL);
  return s && s->cur < s->n ? &s->it[s->cur] : NULL;
}

/* ---- streams ---- */

static int openfile(Vault *v, intptr_t *p, int ex) {
  const char *raw = in(v, p[0]), *pwd = in(v, p[ex ? 7 : 4]);
  int mode = (int)p[1], rd = p[2] != 0, wr = p[3] != 0, r = 0;
  char *path = vpath(v, raw, &r);
  Entry *e = path ? lookup(v, path) : NULL;
  if (!path) return r;
  if (mode < OM_CREATE_NEW || mode > OM_OPEN_ALWAYS) return fail(v, E_PARAM, "open mode");
  if (e && (e->attr & A_LINK) && !(e = follow(v, e, &r))) return r;
  if (e && mode == OM_CREATE_NEW) return fail(v, E_EXISTS, raw);
  if (!e && mode == OM_OPEN_EXISTING) return fail(v, E_NOT_FOUND, raw);
  if (v->readOnly && (wr || !e || mode == OM_CREATE_ALWAYS)) return fail(v, E_READ_ONLY, raw);
  if (e && (e->attr & A_DIR || (wr && e->attr & A_READONLY))) return fail(v, E_DENIED, raw);
  if (e && !pwok(v, e, pwd)) return fail(v, E_PASSWORD, raw);
  if (e && ((rd && e->denyR) || (wr && e->denyW) || (ex && p[4] && e->readers) || (ex && p[5] && e->writers)))
    return fail(v, E_SHARING, raw);
  if (!e) {
    if ((r = needparent(v, path))) return r;
    e = add(&v->s, path, A_FILE);
    e->enc = ex ? (int)p[6] : v->defEnc;
    e->comp = ex ? (int)p[8] : v->defComp;
    e->level = ex ? (int)p[9] : 0;
    e->ppb = ex ? (int)p[10] : 0;
    setstr(&e->pwd, !e->enc ? "" : *pwd ? pwd : v->defPwd);
    v->dirty = 1;
  } else if (mode == OM_CREATE_ALWAYS) {
    resize(e, 0);
    e->mt = now();
    v->dirty = 1;
  }
  Stream *s = calloc(1, sizeof *s);
  s->v = v; s->e = e; s->rd = rd; s->wr = wr;
  s->dr = ex && p[4]; s->dw = ex && p[5];
  e->readers += rd; e->writers += wr; e->denyR += s->dr; e->denyW += s->dw;
  s->next = v->streams;
  v->streams = s;
  p[ex ? 11 : 5] = (intptr_t)s;
  return 0;
}

static int serr(Stream *s, int code, const char *what) {
  if (s) snprintf(s->err, sizeof s->err, "%s%s%s", texts[-code], what ? ": " : "", what ? what : "");
  return code;
}
static int alive(Stream *s) { return s && s->v && s->e && s->v->active; }
static int writable(Stream *s) { return !alive(s) ? serr(s, E_CLOSED, NULL) : !s->wr ? serr(s, E_DENIED, "the stream is not open for writing") : 0; }

static int sread(void *h, uint8_t *buf, int count) {
  Stream *s = h;
  if (!alive(s)) return serr(s, E_CLOSED, NULL);
  if (!s->rd) return serr(s, E_DENIED, "the stream is not open for reading");
  int64_t n = s->e->len - s->pos;
  if (n > count) n = count;
  if (n < 0) n = 0;
  memcpy(buf, s->e->data + s->pos, n);
  s->pos += n;
  if (s->v->useAccess && !s->v->readOnly) { s->e->at = now(); s->v->dirty = 1; }
  return (int)n;
}
static int swrite(void *h, uint8_t *buf, int count) {
  Stream *s = h;
  int r = writable(s);
  if (r) return r;
  int64_t end = s->pos + count;
  if (end > s->e->len && (r = room(s->v, end - s->e->len))) return serr(s, r, NULL);
  if (end > s->e->len) resize(s->e, end);
  memcpy(s->e->data + s->pos, buf, count);
  s->pos = end;
  s->e->mt = now();
  s->v->dirty = 1;
  return count;
}
static int sseek(void *h, int64_t off, int origin, int64_t *np) {
  Stream *s = h;
  if (!alive(s)) return serr(s, E_CLOSED, NULL);
  if (origin < 0 || origin > 2) return serr(s, E_PARAM, "origin");
  int64_t p = (origin == 0 ? 0 : origin == 1 ? s->pos : s->e->len) + off;
  if (p < 0) return serr(s, E_PARAM, "negative position");
  if (p > s->e->len) return serr(s, E_SEEK, NULL);
  s->pos = p;
  if (np) *np = p;
  return 0;
}
static int sgetlength(void *h, int64_t *n) {
  Stream *s = h;
  if (!alive(s)) return serr(s, E_CLOSED, NULL);
  *n = s->e->len;
  return 0;
}
static int ssetlength(void *h, int64_t n) {
  Stream *s = h;
  int r = writable(s);
  if (r) return r;
  if (n < 0) return serr(s, E_PARAM, "negative length");
  if (n > s->e->len && (r = room(s->v, n - s->e->len))) return serr(s, r, NULL);
  resize(s->e, n);
  s->e->mt = now();
  s->v->dirty = 1;
  return 0;
}
static int sflush(void *h) {
  Stream *s = h;
  if (!alive(s)) return serr(s, E_CLOSED, NULL);
  if (s->v->dirty && save(s->v)) { snprintf(s->err, sizeof s->err, "%s", s->v->err); return s->v->code; }
  return 0;
}
static int sclose(void *h) {
  Stream *s = h;
  int r = 0;
  if (!s) return 0;
  if (s->e) { s->e->readers -= s->rd; s->e->writers -= s->wr; s->e->denyR -= s->dr; s->e->denyW -= s->dw; }
  if (s->v) {
    if (alive(s) && s->v->dirty && save(s->v)) r = s->v->code;
    for (Stream **q = &s->v->streams; *q; q = &(*q)->next) if (*q == s) { *q = s->next; break; }
  }
  free(s);
  return r;
}
/* each stream call holds its vault's lock */
static Vault *lockv(Stream *s) {
  Vault *v = s ? s->v : NULL;
  if (v) pthread_mutex_lock(&v->mu);
  return v;
}
static int unlockv(Vault *v, int r) {
  if (v) pthread_mutex_unlock(&v->mu);
  return r;
}
EXPORT int CBFSStorage_Stream_Read(void *h, uint8_t *buf, int count) { Vault *v = lockv(h); return unlockv(v, sread(h, buf, count)); }
EXPORT int CBFSStorage_Stream_Write(void *h, uint8_t *buf, int count) { Vault *v = lockv(h); return unlockv(v, swrite(h, buf, count)); }
EXPORT int CBFSStorage_Stream_Seek(void *h, int64_t off, int origin, int64_t *np) { Vault *v = lockv(h); return unlockv(v, sseek(h, off, origin, np)); }
EXPORT int CBFSStorage_Stream_GetLength(void *h, int64_t *n) { Vault *v = lockv(h); return unlockv(v, sgetlength(h, n)); }
EXPORT int CBFSStorage_Stream_SetLength(void *h, int64_t n) { Vault *v = lockv(h); return unlockv(v, ssetlength(h, n)); }
EXPORT int CBFSStorage_Stream_Flush(void *h) { Vault *v = lockv(h); return unlockv(v, sflush(h)); }
EXPORT int CBFSStorage_Stream_Close(void *h) { Vault *v = lockv(h); return unlockv(v, sclose(h)); }
EXPORT const char *CBFSStorage_Stream_GetLastError(void *h) { return h ? ((Stream *)h)->err : ""; }

/* ---- the vault object ---- */

EXPORT void *CBFSStorage_CBVault_Create(EventProc cb, void *ctx, const char *key, int opts) {
  Vault *v = calloc(1, sizeof *v);
  pthread_mutexattr_t a;
  pthread_mutexattr_init(&a);
  pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
  pthread_mutex_init(&v->mu, &a);
  pthread_mutexattr_destroy(&a);
  v->cb = cb;
  v->ctx = ctx;
  v->autoCompact = 25;
  v->pageSize = 4096;
  v->sep = '\\';
  v->sysCache = 1;
  v->nextSearch = 1;
  v->defPwd = strdup(""); v->logo = strdup("CBFS Storage"); v->file = strdup(""); v->vaultPwd = strdup("");
  v->key = strdup(key ? key : ""); v->license = strdup("");
  return v;
}

EXPORT int CBFSStorage_CBVault_Destroy(void *o) {
  Vault *v = enter(o);
  closevault(v);
  for (Stream *s = v->streams; s; s = s->next) s->v = NULL;
  leave(v, 0);
  pthread_mutex_destroy(&v->mu);
  free(v->defPwd); free(v->logo); free(v->file); free(v->vaultPwd); free(v->key); free(v->license);
  free(v);
  return 0;
}

static int corrupted(Vault *v) {
  Store s;
  int64_t n;
  struct stat st;
  if (v->active || !*v->file || stat(v->file, &st)) return v->corrupted;
  int r = readvault(v->file, &s, 0, &n);
  freestore(&s);
  return r == E_CORRUPTED;
}
static int state(Vault *v) {
  int st = corrupted(v) ? 4 : 0;
  if (!v->active) return st;
  if (v->sizeMax > 0 && v->sizeMax == v->sizeMin) st |= 1;
  if (v->readOnly) st |= 2;
  if (v->journal) st |= 8;
  if (v->useAccess) st |= 0x10;
  if (v->vaultEnc) st |= 0x20 | (strcmp(v->vaultPwd, v->s.pwd) ? 0 : 0x40);
  return st;
}

EXPORT intptr_t CBFSStorage_CBVault_Get(void *o, int id, int idx, int cb, int64_t *res) {
  Vault *v = enter(o);
  int wide = id >= 10000;
  intptr_t x = 0;
  int64_t l = 0;
  const char *s = NULL;
  switch (id % 10000) {
  case 1: x = v->active; break;
  case 2: x = v->autoCompact; break;
  case 3: x = v->callbackMode; break;
  case 4: x = v->caseSens; break;
  case 5: x = v->defComp; break;
  case 6: x = v->defEnc; break;
  case 7: s = v->defPwd; break;
  case 8: x = corrupted(v); break;
  case 9: l = v->lastWrite; break;
  case 10: s = v->logo; break;
  case 11: x = v->pageSize; break;
  case 12: x = v->sep; break;
  case 13: l = v->active ? possible(v) - used(v) : 0; break;
  case 14: l = possible(v); break;
  case 15: x = v->readOnly; break;
  case 16: l = v->tag; break;
  case 17: x = v->useAccess; break;
  case 18: x = v->journal; break;
  case 19: x = v->sysCache; break;
  case 20: x = v->vaultEnc; break;
  case 21: s = v->file; break;
  case 22: l = v->active ? vsize(v) - used(v) : 0; break;
  case 23: s = v->vaultPwd; break;
  case 24: l = vsize(v); break;
  case 25: l = v->sizeMax; break;
  case 26: l = v->sizeMin; break;
  case 27: x = state(v); break;
  case 2010: x = 65001; break; /* the "ANSI" strings are UTF-8 */
  case 2011: s = v->license; break;
  }
  if (res) *res = l;
  if (s) x = (intptr_t)keep(wide ? (void *)u16of8(s, NULL) : strdup(s));
  return leave(v, x);
}

EXPORT int CBFSStorage_CBVault_Set(void *o, int id, int idx, intptr_t val, int cb) {
  Vault *v = enter(o);
  int p = id % 10000, x = (int)val, r = 0;
  char *str = NULL;
  int64_t l = 0;
  v->code = 0;
  v->err[0] = 0;
  if (p == 7 || p == 10 || p == 21 || p == 23 || id == 249 || id == 2011)
    str = id >= 10000 ? u8of16((const uint16_t *)val, -1) : strdup(val ? (const char *)val : "");
  if (p == 16 || (p >= 24 && p <= 26)) l = val ? *(int64_t *)val : 0;
  if (v->active && (p == 3 || p == 4 || p == 11 || p == 15 || p == 18 || p == 20 || p == 21)) r = fail(v, E_ACTIVE, NULL);
  else switch (p) {
  case 2: if (x < 0 || x > 100) r = fail(v, E_PARAM, "AutoCompactAt"); else v->autoCompact = x; break;
  case 3: v->callbackMode = x != 0; break;
  case 4: v->caseSens = x != 0; break;
  case 5: v->defComp = x; break;
  case 6: v->defEnc = x; break;
  case 7: setstr(&v->defPwd, str); break;
  case 10:
    if (v->active && (r = denied(v))) break;
    setstr(&v->logo, str);
    if (v->active) r = save(v);
    break;
  case 11: if (x < 512 || x > 65536 || (x & (x - 1))) r = fail(v, E_PAGE_SIZE, NULL); else v->pageSize = x; break;
  case 12: if (x != '\\' && x != '/') r = fail(v, E_PARAM, "PathSeparator"); else v->sep = x; break;
  case 15: v->readOnly = x != 0; break;
  case 16: v->tag = l; break;
  case 17: v->useAccess = x != 0; break;
  case 18: v->journal = x != 0; break;
  case 19: v->sysCache = x != 0; break;
  case 20: v->vaultEnc = x; break;
  case 21: setstr(&v->file, str); break;
  case 23: setstr(&v->vaultPwd, str); break;
  case 24:
    if ((r = denied(v))) break;
    if (v->sizeMax > 0 && l > v->sizeMax) { r = fail(v, E_FULL, NULL); break; }
    v->fsize = pages(v, l);
    r = save(v);
    break;
  case 25: v->sizeMax = l; break;
  case 26: v->sizeMin = l; break;
  case 249: setstr(&v->key, str); break;
  case 2011: setstr(&v->license, str); break;
  default: r = fail(v, E_PARAM, "the property cannot be set");
  }
  free(str);
  return leave(v, r);
}

EXPORT int CBFSStorage_CBVault_Do(void *o, int id, int cparam, intptr_t *p, int *cbs, int64_t *res) {
  Vault *v = enter(o);
  int m = id % 10000, r = 0, ok = 0;
  Entry *e = NULL;
  Tag *t;
  Item *it;
  Search *s;
  char *path;
  const char *a;
  int64_t l;
  v->code = 0;
  v->err[0] = 0;
  v->wide = id >= 10000;
  switch (m) {
  case 2: /* CacheFilePassword */
    if (!(e = need(v, in(v, p[0]), &r))) break;
    a = in(v, p[1]);
    if (e->enc && strcmp(e->pwd, a)) r = fail(v, E_PASSWORD, e->path);
    else setstr(&e->cached, a);
    break;
  case 3: { /* CheckAndRepair */
    if (v->active) { r = fail(v, E_ACTIVE, NULL); break; }
    if ((r = readvault(v->file, &v->s, !((int)p[0] & CR_CHECK_ONLY), &l))) {
      v->corrupted = r == E_CORRUPTED;
      fail(v, r, v->file);
      break;
    }
    if (v->s.damaged) {
      v->pageSize = v->s.pageSize;
      v->vaultEnc = v->s.enc;
      setstr(&v->logo, v->s.logo);
      v->fsize = l;
      r = save(v);
    }
    v->corrupted = 0;
    freestore(&v->s);
    v->fsize = 0;
    break;
  }
  case 4: /* CheckFilePassword */
    if ((e = need(v, in(v, p[0]), &r))) p[2] = !e->enc || !strcmp(e->pwd, in(v, p[1]));
    break;
  case 5: /* CheckVaultPassword */
    a = in(v, p[0]);
    if (v->active) p[1] = !v->vaultEnc || !strcmp(v->s.pwd, a);
    else {
      Store tmp;
      if ((r = readvault(v->file, &tmp, 0, &l))) { fail(v, r, v->file); break; }
      p[1] = !tmp.enc || !strcmp(tmp.pwd, a);
      freestore(&tmp);
    }
    break;
  case 6: r = closevault(v); break;
  case 7: /* CompactVault */
    if (!(r = denied(v))) { r = compact(v, &ok); p[0] = ok; }
    break;
  case 8: /* Config: no setting is kept here beyond what the wrapper answers itself */
    p[1] = (intptr_t)keep(strdup(""));
    break;
  case 9: r = copyfrom(v, p); break;
  case 10: r = copyto(v, p); break;
  case 11: /* CreateDirectory */
    if ((r = denied(v)) || !(path = vpath(v, in(v, p[0]), &r))) break;
    r = lookup(v, path) ? fail(v, E_EXISTS, path) : makedir(v, path, p[1] != 0);
    break;
  case 12: /* CreateLink */
    if ((r = denied(v)) || !(path = vpath(v, in(v, p[0]), &r))) break;
    a = in(v, p[1]);
    if (lookup(v, path)) r = fail(v, E_EXISTS, path);
    else if (!*a) r = fail(v, E_PARAM, "empty link destination");
    else if (!(r = needparent(v, path))) { setstr(&add(&v->s, path, A_LINK)->link, a); v->dirty = 1; }
    break;
  case 13: /* DeleteFile */
    if ((r = denied(v)) || !(e = need(v, in(v, p[0]), &r))) break;
    if (e == v->s.e[0]) r = fail(v, E_DENIED, "the root directory");
    else if (children(v, e->path)) r = fail(v, E_NOT_EMPTY, e->path);
    else { drop(v, e); v->dirty = 1; }
    break;
  case 14: /* DeleteFileTag */
    if ((r = denied(v)) || !(e = need(v, in(v, p[0]), &r))) break;
    if (!(t = tagof(e, (int)p[1], in(v, p[2])))) { r = fail(v, E_NO_TAG, NULL); break; }
    free(t->name);
    free(t->data);
    memmove(t, t + 1, (e->tags + --e->ntags - t) * sizeof(Tag));
    v->dirty = 1;
    break;
  case 15: /* FileExists */
    if ((path = vpath(v, in(v, p[0]), &r))) p[1] = lookup(v, path) != NULL;
    break;
  case 16: /* FileMatchesMask: the mask is matched to the name, or to the whole path if it names folders */
    a = in(v, p[0]);
    path = in(v, p[1]);
    if (strchr(a, '/') || strchr(a, '\\')) {
      int bad;
      p[3] = match(keep(norm(a, &bad)), keep(norm(path, &bad)), p[2] != 0);
    } else p[3] = match(wild(a), base(keep(norm(path, &ok))), p[2] != 0);
    break;
  case 17: /* FileTagExists */
    if ((e = need(v, in(v, p[0]), &r))) p[3] = tagof(e, (int)p[1], in(v, p[2])) != NULL;
    break;
  case 18: /* FindClose */
    if (*(int64_t *)p[0] == -1 || !(s = handle(v, p[0], &r))) break;
    for (Search **q = &v->searches; *q; q = &(*q)->next) if (*q == s) { *q = s->next; break; }
    freesearch(s);
    break;
  case 19: { /* FindFirst: the mask's folder part names where to look */
    char *mask = in(v, p[0]), *sep = strrchr(mask, '/'), *bs = strrchr(mask, '\\');
    if (bs > sep) sep = bs;
    if (sep) *sep = 0;
    l = search(v, sep ? mask : "/", sep ? sep + 1 : mask, (int)p[1], (int)p[2], &r);
    if (res) *res = l;
    break;
  }
  case 20: /* FindFirstByQuery: the query is taken as a name mask under the directory */
    l = search(v, in(v, p[0]), in(v, p[1]), 0x7FFFFFFF, (int)p[2], &r);
    if (res) *res = l;
    break;
  case 21: /* FindNext */
    if ((s = handle(v, p[0], &r))) { if (s->cur < s->n) s->cur++; p[1] = s->cur < s->n; }
    break;
  case 22: case 23: case 24: case 25: case 26: case 27: case 28: case 29:
    if (!(e = need(v, in(v, p[0]), &r))) break;
    if (m == 22) p[1] = attrof(e);
    if (m == 23) p[1] = e->comp;
    if (m == 25) p[1] = e->enc;
    l = m == 24 ? e->ct : m == 26 ? e->at : m == 27 ? meta(e) : m == 28 ? e->mt : e->len;
    if (res) *res = l;
    break;
  case 30: case 37: /* GetFileTag, GetFileTagSize (by id) */
    if (!(e = need(v, in(v, p[0]), &r))) break;
    if (!p[1]) { r = fail(v, E_PARAM, "tag id 0"); break; }
    if (!(t = tagof(e, (int)p[1], ""))) { r = fail(v, E_NO_TAG, NULL); break; }
    if (m == 37) { p[2] = t->len; break; }
    p[2] = (intptr_t)keep(memcpy(malloc(t->len + 1), t->data, t->len));
    cbs[2] = t->len;
    break;
  case 31: case 32: case 33: case 34: case 35: case 36: { /* GetFileTagAs..., GetFileTagDataType (by name) */
    static const int types[] = { T_ANSI, T_BOOL, T_DATETIME, T_NUMBER, T_STRING, -1 };
    if (!(e = need(v, in(v, p[0]), &r))) break;
    a = in(v, p[1]);
    if (!(t = tagof(e, 0, a))) { r = fail(v, E_NO_TAG, a); break; }
    if (types[m - 31] >= 0 && t->type != types[m - 31]) { r = fail(v, E_TAG_TYPE, a); break; }
    if (m == 31) p[2] = out(v, (char *)t->data);
    if (m == 32) p[2] = t->len && t->data[0];
    if ((m == 33 || m == 34) && res) memcpy(res, t->data, t->len < 8 ? t->len : 8);
    if (m == 35) p[2] = out(v, keep(u8of16((uint16_t *)t->data, t->len / 2)));
    if (m == 36) p[2] = t->type;
    break;
  }
  case 38: p[0] = getpid(); break;
  case 39: p[0] = out(v, program_invocation_short_name); break;
  case 40: p[0] = (int)syscall(SYS_gettid); break;
  case 41: if (res) *res = 0; break; /* no originator token: calls come straight from this process */
  case 42: case 43: case 44: case 45: case 46: case 47: case 48: case 49: case 50: /* GetSearchResult... */
    if (!(it = current(v, p[0], &r))) break;
    if (m == 42) p[1] = it->attr;
    if (m == 44) p[1] = out(v, it->full);
    if (m == 46) p[1] = out(v, it->link);
    if (m == 49) p[1] = out(v, it->name);
    l = m == 43 ? it->ct : m == 45 ? it->at : m == 47 ? it->meta : m == 48 ? it->mt : it->size;
    if (res) *res = l;
    break;
  case 51: { /* IsCBFSStorageVault: the VaultFile starts with the vault format's magic */
    char head[8] = {0};
    FILE *f = v->active ? NULL : fopen(v->file, "rb");
    if (f) { ok = fread(head, 1, 8, f) == 8; fclose(f); }
    p[0] = v->active || (f && ok && !memcmp(head, MAGIC, 8));
    break;
  }
  case 52: /* IsDirectoryEmpty */
    if (!(e = need(v, in(v, p[0]), &r))) break;
    if (!(e->attr & A_DIR)) r = fail(v, E_NOT_DIR, e->path);
    else p[1] = !children(v, e->path);
    break;
  case 53: { /* MoveFile */
    Entry *to;
    char *old;
    if ((r = denied(v)) || !(e = need(v, in(v, p[0]), &r)) || !(path = vpath(v, in(v, p[1]), &r))) break;
    to = lookup(v, path);
    if (e == v->s.e[0]) { r = fail(v, E_DENIED, "the root directory"); break; }
    if (under(v, e->path, path, 0)) { r = fail(v, E_PARAM, "a directory cannot move into itself"); break; }
    if (to && to != e && !p[2]) { r = fail(v, E_EXISTS, path); break; }
    if (to && to != e && children(v, to->path)) { r = fail(v, E_NOT_EMPTY, path); break; }
    if ((r = needparent(v, path))) break;
    if (to && to != e) drop(v, to);
    old = keep(strdup(e->path));
    for (int i = 0; i < v->s.n; i++) {
      Entry *c = v->s.e[i];
      if (c != e && !under(v, old, c->path, 0)) continue;
      char *np = malloc(strlen(path) + strlen(c->path) - strlen(old) + 1);
      sprintf(np, "%s%s", path, c->path + strlen(old));
      free(c->path);
      c->path = np;
    }
    v->dirty = 1;
    break;
  }
  case 54: r = openfile(v, p, 0); break;
  case 55: r = openfile(v, p, 1); break;
  case 56: { /* OpenRootData: the root directory's own data */
    if (!v->active) { r = fail(v, E_NOT_ACTIVE, NULL); break; }
    Stream *st = calloc(1, sizeof *st);
    st->v = v; st->e = v->s.e[0]; st->rd = 1; st->wr = !v->readOnly;
    st->e->readers++; st->e->writers += st->wr;
    st->next = v->streams;
    v->streams = st;
    p[0] = (intptr_t)st;
    break;
  }
  case 57: r = openvault(v, (int)p[0]); break;
  case 58: /* ResolveLink */
    if (!(e = need(v, in(v, p[0]), &r))) break;
    if (!(e->attr & A_LINK)) r = fail(v, E_NOT_LINK, e->path);
    else if (!p[1]) p[2] = out(v, e->link);
    else if ((e = follow(v, e, &r))) p[2] = out(v, keep(shown(v, e->path)));
    break;
  case 59: case 60: case 61: case 62: case 63: case 64: case 65: /* SetFile... */
    if ((r = denied(v)) || !(e = need(v, in(v, p[0]), &r))) break;
    if (m == 59) e->attr = (e->attr & A_FIXED) | ((int)p[1] & ~A_FIXED);
    if (m == 61) e->ct = *(int64_t *)p[1];
    if (m == 63) e->at = *(int64_t *)p[1];
    if (m == 64) e->mt = *(int64_t *)p[1];
    if (m == 60 || m == 62 || m == 65) {
      if (m == 65 && !(e = follow(v, e, &r))) break;
      if (e->attr & A_DIR) { r = fail(v, E_DENIED, e->path); break; }
      if (!pwok(v, e, in(v, p[m == 60 ? 4 : 2]))) { r = fail(v, E_PASSWORD, e->path); break; }
    }
    if (m == 60) { e->comp = (int)p[1]; e->level = (int)p[2]; e->ppb = (int)p[3]; }
    if (m == 62) { e->enc = (int)p[1]; setstr(&e->pwd, e->enc ? in(v, p[3]) : ""); }
    if (m == 65) {
      l = *(int64_t *)p[1];
      if (l < 0) { r = fail(v, E_PARAM, "negative size"); break; }
      if (l > e->len && (r = room(v, l - e->len))) break;
      resize(e, l);
      e->mt = now();
    }
    v->dirty = 1;
    break;
  case 66: case 67: case 68: case 69: case 70: case 71: { /* SetFileTag... */
    int type = m == 67 ? T_ANSI : m == 68 ? T_BOOL : m == 69 ? T_DATETIME : m == 70 ? T_NUMBER : T_STRING, id = 0, n = 8;
    const void *d = (const void *)p[2];
    char b;
    if ((r = denied(v)) || !(e = need(v, in(v, p[0]), &r))) break;
    a = m == 66 ? "" : in(v, p[1]);
    if (m == 66) { id = (int)p[1]; type = T_RAW; n = cbs[2]; if (!id) { r = fail(v, E_PARAM, "tag id 0"); break; } }
    else if (!*a) { r = fail(v, E_PARAM, "empty tag name"); break; }
    if (m == 67) { d = in(v, p[2]); n = strlen(d); }
    if (m == 68) { b = p[2] != 0; d = &b; n = 1; }
    if (m == 71) { d = keep(u16of8(in(v, p[2]), &n)); n *= 2; }
    if (!(r = room(v, n))) { settag(e, id, a, type, d, n); v->dirty = 1; }
    break;
  }
  case 72: /* UpdateVaultEncryption */
    if ((r = denied(v))) break;
    if (v->vaultEnc && strcmp(v->s.pwd, in(v, p[1]))) { r = fail(v, E_PASSWORD, "the old vault password"); break; }
    v->vaultEnc = (int)p[0];
    setstr(&v->s.pwd, v->vaultEnc ? in(v, p[2]) : "");
    setstr(&v->vaultPwd, v->s.pwd);
    v->dirty = 1;
    break;
  default: r = fail(v, E_PARAM, "unknown method");
  }
  if (v->dirty && v->active && !v->readOnly) {
    int w = save(v);
    if (!r) r = w;
  }
  return leave(v, r);
}

EXPORT int CBFSStorage_CBVault_GetLastErrorCode(void *o) { return ((Vault *)o)->code; }
EXPORT const char *CBFSStorage_CBVault_GetLastError(void *o) { return ((Vault *)o)->err; }
EXPORT int CBFSStorage_CBVault_GetEventErrorCode(void *o) { return ((Vault *)o)->evErr; }
EXPORT int CBFSStorage_CBVault_SetEventErrorAndCode(void *o, int code, const char *description) {
  Vault *v = o;
  v->evErr = code;
  snprintf(v->evText, sizeof v->evText, "%s", description ? description : "");
  return 0;
}
