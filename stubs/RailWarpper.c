/*
 * Stand-in for RailWarpper, the native wrapper of the WeGame R.A.I.L. client that
 * src/RailSDK/RailNativeEntryPoints.cs binds with DllImport("RailWarpper").
 * A signed-in client: one player, an achievement table and a stat table in memory.
 * The "server" values are what the host defines (rail_stub_define) and reads back;
 * the achievement/stats objects work on a client copy that AsyncRequest* loads and
 * AsyncStore* uploads. Async calls queue events; RailFireEvents delivers them to the
 * registered wrappers. Every entry point of RailNativeEntryPoints is exported.
 * Marshalling (default .NET rules): bool -> int, ref bool -> int*, enums -> int,
 * strings and StringBuilder -> char* (UTF-8). Handles are never freed (a few bytes
 * each), so a stale handle only answers kErrorInvalidParam.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <time.h>
#include <pthread.h>

/* ERailResult, ERailEventID, ERailSystemState: same values as the enums in stubs/RailSDK */
enum { kSuccess = 0, kFailure = 1, kErrorInvalidParam = 2, kErrorNotReady = 3, kErrorFileNotExist = 4 };
enum {
	kRailEventSystemStateChanged = 1,
	kRailEventAchievementPlayerAchievementReceived = 2,
	kRailEventAchievementPlayerAchievementStored = 3,
	kRailEventStatsPlayerStatsReceived = 4,
	kRailEventStatsPlayerStatsStored = 5
};

/* event payloads, laid out as the C# structs (sequential, 4-byte fields) */
typedef struct { int32_t uResult; } RailEventBase;
typedef struct { RailEventBase base_event; int32_t state; } RailSystemStateChanged;

typedef void (*RailEventCallBack)(int32_t event_id, void *param);

/* buffer sizes of the callers' StringBuilders (no size is passed in) */
#define PLAYER_NAME_MAX 15	/* new StringBuilder(): capacity 16 */
#define ACH_NAME_MAX 127	/* StringBuilder(128) */
#define ACH_INFO_MAX 1023	/* StringBuilder(1024) */
#define NAME_LEN 128

enum { H_PLAYER = 1, H_ACHIEVEMENT, H_STATS, H_STORAGE };

typedef struct handle {
	int kind;
	int released;
	int received;	/* the request's received event has been delivered */
	uint64_t rail_id;
	struct handle *next;
} handle;

typedef struct wrapper {
	RailEventCallBack fun;
	int released;
	struct wrapper *next;
} wrapper;

typedef struct {
	char name[NAME_LEN];
	int32_t server, client;
} stat_entry;

typedef struct {
	char name[NAME_LEN];
	int server, client;	/* achieved */
	uint32_t achieved_time;
	int is_process;
	uint32_t cur_value, unlock_value;
} ach_entry;

typedef struct {
	int32_t id;
	handle *h;	/* for the received events: the object that becomes ready */
	RailSystemStateChanged data;	/* large enough for every payload */
} event_entry;

typedef struct { int32_t id; wrapper *w; } registration;

static pthread_mutex_t g_lock;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;

static int g_initial_ok = 1;
static int g_initialized = 0;
static char g_player_name[NAME_LEN] = "RailPlayer";
static uint64_t g_player_id = 10001;

static stat_entry *g_stats; static int g_stat_cnt, g_stat_cap;
static ach_entry *g_achs; static int g_ach_cnt, g_ach_cap;
static event_entry *g_events; static int g_event_cnt, g_event_cap;
static registration *g_regs; static int g_reg_cnt, g_reg_cap;
static handle *g_handles;
static wrapper *g_wrappers;
static handle g_player = { H_PLAYER, 0, 1, 0, NULL };
static handle g_storage = { H_STORAGE, 0, 1, 0, NULL };

static void init_lock(void)
{
	pthread_mutexattr_t attr;
	pthread_mutexattr_init(&attr);
	pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
	pthread_mutex_init(&g_lock, &attr);
}
/* recursive: callbacks run under the lock and call back in; GC finalizers may call from another thread */
static void lock(void) { pthread_once(&g_once, init_lock); pthread_mutex_lock(&g_lock); }
static void unlock(void) { pthread_mutex_unlock(&g_lock); }

static void *grow(void *arr, int cnt, int *cap, size_t size)
{
	if (cnt < *cap) return arr;
	*cap = *cap ? *cap * 2 : 16;
	return realloc(arr, (size_t)*cap * size);
}

static void copy_name(char *dst, const char *src, size_t max)
{
	size_t n = src ? strlen(src) : 0;
	if (n > max) n = max;
	if (n) memcpy(dst, src, n);
	dst[n] = '\0';
}

static stat_entry *find_stat(const char *name)
{
	int i;
	if (!name) return NULL;
	for (i = 0; i < g_stat_cnt; i++)
		if (strcmp(g_stats[i].name, name) == 0) return &g_stats[i];
	return NULL;
}

static ach_entry *find_ach(const char *name)
{
	int i;
	if (!name) return NULL;
	for (i = 0; i < g_ach_cnt; i++)
		if (strcmp(g_achs[i].name, name) == 0) return &g_achs[i];
	return NULL;
}

static void queue_event(int32_t id, handle *h, int32_t result, int32_t state)
{
	event_entry *e;
	g_events = grow(g_events, g_event_cnt, &g_event_cap, sizeof(event_entry));
	e = &g_events[g_event_cnt++];
	memset(e, 0, sizeof(*e));
	e->id = id;
	e->h = h;
	e->data.base_event.uResult = result;
	e->data.state = state;
}

static handle *new_handle(int kind, uint64_t rail_id)
{
	handle *h = calloc(1, sizeof(handle));
	h->kind = kind;
	h->rail_id = rail_id;
	h->next = g_handles;
	g_handles = h;
	return h;
}

static int valid(void *p, int kind)
{
	handle *h = p;
	return h && h->kind == kind && !h->released && g_initialized;
}

/* ---- system ---- */

int Initial(void)
{
	int ok;
	lock();
	if (g_initial_ok) g_initialized = 1;
	ok = g_initialized;
	unlock();
	return ok;
}

void RailRegisterEvent(int32_t event_id, void *event_handler)
{
	wrapper *w = event_handler;
	int i;
	if (!w || w->released) return;
	lock();
	for (i = 0; i < g_reg_cnt; i++)
		if (g_regs[i].id == event_id && g_regs[i].w == w) { unlock(); return; }
	g_regs = grow(g_regs, g_reg_cnt, &g_reg_cap, sizeof(registration));
	g_regs[g_reg_cnt].id = event_id;
	g_regs[g_reg_cnt].w = w;
	g_reg_cnt++;
	unlock();
}

static void unregister(int32_t event_id, wrapper *w, int all_ids)
{
	int i, j = 0;
	for (i = 0; i < g_reg_cnt; i++)
		if (!(g_regs[i].w == w && (all_ids || g_regs[i].id == event_id)))
			g_regs[j++] = g_regs[i];
	g_reg_cnt = j;
}

void RailUnregisterEvent(int32_t event_id, void *event_handler)
{
	lock();
	unregister(event_id, event_handler, 0);
	unlock();
}

static int is_registered(int32_t id, wrapper *w)
{
	int i;
	for (i = 0; i < g_reg_cnt; i++)
		if (g_regs[i].id == id && g_regs[i].w == w) return 1;
	return 0;
}

/* delivers the events queued before this call, in order */
void RailFireEvents(void)
{
	int n, i, k, cnt;
	lock();
	n = g_event_cnt;
	while (n-- > 0 && g_event_cnt > 0 && g_initialized) {
		event_entry ev = g_events[0];
		wrapper *targets[64];
		memmove(g_events, g_events + 1, (size_t)(g_event_cnt - 1) * sizeof(event_entry));
		g_event_cnt--;

		/* a received event makes its object's data readable: load the server values */
		if (ev.h && !ev.h->released && ev.data.base_event.uResult == kSuccess) {
			if (ev.id == kRailEventAchievementPlayerAchievementReceived) {
				for (k = 0; k < g_ach_cnt; k++) g_achs[k].client = g_achs[k].server;
				ev.h->received = 1;
			} else if (ev.id == kRailEventStatsPlayerStatsReceived) {
				for (k = 0; k < g_stat_cnt; k++) g_stats[k].client = g_stats[k].server;
				ev.h->received = 1;
			}
		}

		cnt = 0;
		for (i = 0; i < g_reg_cnt && cnt < 64; i++)
			if (g_regs[i].id == ev.id) targets[cnt++] = g_regs[i].w;
		for (i = 0; i < cnt; i++) {
			/* a callback may have unregistered or released a later target */
			if (!targets[i]->released && is_registered(ev.id, targets[i]))
				targets[i]->fun(ev.id, &ev.data);
		}
	}
	unlock();
}

void RailFinalize(void)
{
	lock();
	g_initialized = 0;
	g_event_cnt = 0;
	g_reg_cnt = 0;
	unlock();
}

void *NewRailEventWrapper(RailEventCallBack fun)
{
	wrapper *w = calloc(1, sizeof(wrapper));
	w->fun = fun;
	lock();
	w->next = g_wrappers;
	g_wrappers = w;
	unlock();
	return w;
}

void ReleaseRailEventWrapper(void *ptr)
{
	wrapper *w = ptr;
	if (!w) return;
	lock();
	unregister(0, w, 1);
	w->released = 1;
	unlock();
}

/* ---- player ---- */

void *GetRailPlayer(void)
{
	void *p;
	lock();
	p = g_initialized ? &g_player : NULL;
	unlock();
	return p;
}

int IRailPlayer_AlreadyLoggedIn(void *instance_ptr)
{
	int r;
	lock();
	r = valid(instance_ptr, H_PLAYER);
	unlock();
	return r;
}

uint64_t IRailPlayer_GetRailID(void *instance_ptr)
{
	uint64_t id;
	lock();
	id = valid(instance_ptr, H_PLAYER) ? g_player_id : 0;
	unlock();
	return id;
}

int32_t IRailPlyaer_GetPlayerName(void *instance_ptr, char *name)
{
	int32_t r = kErrorInvalidParam;
	lock();
	if (valid(instance_ptr, H_PLAYER) && name) {
		copy_name(name, g_player_name, PLAYER_NAME_MAX);
		r = kSuccess;
	}
	unlock();
	return r;
}

/* ---- achievements ---- */

void *CreatePlayerAchievement(uint64_t player_rail_id)
{
	void *h = NULL;
	lock();
	if (g_initialized && player_rail_id == g_player_id) h = new_handle(H_ACHIEVEMENT, player_rail_id);
	unlock();
	return h;
}

void ReleasePlayerAchievement(void *instance_ptr)
{
	handle *h = instance_ptr;
	lock();
	if (h && h->kind == H_ACHIEVEMENT) h->released = 1;
	unlock();
}

/* checks the object and its received data; *e gets the named achievement when name is given */
static int32_t ach_check(void *instance_ptr, const char *name, ach_entry **e)
{
	if (!valid(instance_ptr, H_ACHIEVEMENT)) return kErrorInvalidParam;
	if (!((handle *)instance_ptr)->received) return kErrorNotReady;
	if (e) {
		*e = find_ach(name);
		if (!*e) return kErrorInvalidParam;
	}
	return kSuccess;
}

int32_t GetAllAchievementsName(void *instance_ptr, char **names, uint32_t *num)
{
	int32_t r;
	int i;
	lock();
	r = ach_check(instance_ptr, NULL, NULL);
	if (r == kSuccess && !num) r = kErrorInvalidParam;
	if (r == kSuccess) {
		if (!names || *num < (uint32_t)g_ach_cnt) {
			r = kErrorInvalidParam;	/* too small: num returns the size needed */
		} else {
			/* the marshaller frees the returned strings (CoTaskMemFree = free) */
			for (i = 0; i < g_ach_cnt; i++) names[i] = strdup(g_achs[i].name);
		}
		*num = (uint32_t)g_ach_cnt;
	}
	unlock();
	return r;
}

int32_t GetAllAchievementsCount(void *instance_ptr, uint32_t *num)
{
	int32_t r;
	lock();
	r = ach_check(instance_ptr, NULL, NULL);
	if (r == kSuccess && !num) r = kErrorInvalidParam;
	if (r == kSuccess) *num = (uint32_t)g_ach_cnt;
	unlock();
	return r;
}

int32_t GetAchievementNameByIndex(void *instance_ptr, uint32_t num, char *name)
{
	int32_t r;
	lock();
	r = ach_check(instance_ptr, NULL, NULL);
	if (r == kSuccess && (!name || num >= (uint32_t)g_ach_cnt)) r = kErrorInvalidParam;
	if (r == kSuccess) copy_name(name, g_achs[num].name, ACH_NAME_MAX);
	unlock();
	return r;
}

int32_t AsyncRequestAchievement(void *instance_ptr, const char *user_name)
{
	int32_t r = kErrorInvalidParam;
	(void)user_name;
	lock();
	if (valid(instance_ptr, H_ACHIEVEMENT)) {
		queue_event(kRailEventAchievementPlayerAchievementReceived, instance_ptr, kSuccess, 0);
		r = kSuccess;
	}
	unlock();
	return r;
}

int32_t AsyncStoreAchievement(void *instance_ptr, const char *user_name)
{
	int32_t r;
	int i;
	(void)user_name;
	lock();
	r = ach_check(instance_ptr, NULL, NULL);
	if (r == kSuccess) {
		for (i = 0; i < g_ach_cnt; i++) g_achs[i].server = g_achs[i].client;
		queue_event(kRailEventAchievementPlayerAchievementStored, NULL, kSuccess, 0);
	}
	unlock();
	return r;
}

int32_t MakeAchievement(void *instance_ptr, const char *name)
{
	ach_entry *e;
	int32_t r;
	lock();
	r = ach_check(instance_ptr, name, &e);
	if (r == kSuccess && !e->client) {
		e->client = 1;
		e->achieved_time = (uint32_t)time(NULL);
	}
	unlock();
	return r;
}

/* progress is kept by the platform at once (an async server call); it answers with a stored event */
int32_t AsyncTriggerAchievementProgress(void *instance_ptr, const char *name, uint32_t current_value, uint32_t max_value, const char *user_name)
{
	ach_entry *e;
	int32_t r;
	(void)user_name;
	lock();
	r = ach_check(instance_ptr, name, &e);
	if (r == kSuccess) {
		e->is_process = 1;
		e->cur_value = current_value;
		e->unlock_value = max_value;
		queue_event(kRailEventAchievementPlayerAchievementStored, NULL, kSuccess, 0);
	}
	unlock();
	return r;
}

int32_t HasAchieved(void *instance_ptr, const char *name, int *achieved)
{
	ach_entry *e;
	int32_t r;
	lock();
	r = ach_check(instance_ptr, name, &e);
	if (r == kSuccess && !achieved) r = kErrorInvalidParam;
	if (r == kSuccess) *achieved = e->client;
	unlock();
	return r;
}

/* JSON with the fields of RailAchievementInfo (src/AchievementData.cs) */
int32_t GetAchievementInfo(void *instance_ptr, const char *name, char *achievement_info)
{
	ach_entry *e;
	int32_t r;
	lock();
	r = ach_check(instance_ptr, name, &e);
	if (r == kSuccess && !achievement_info) r = kErrorInvalidParam;
	if (r == kSuccess)
		snprintf(achievement_info, ACH_INFO_MAX + 1,
			"{\"name\":\"%s\",\"display_name\":\"%s\",\"achieved\":%d,\"achieved_time\":%u,"
			"\"is_process\":%s,\"cur_value\":%u,\"unlock_value\":%u}",
			e->name, e->name, e->client, e->achieved_time,
			e->is_process ? "true" : "false", e->cur_value, e->unlock_value);
	unlock();
	return r;
}

int32_t CancelAchievement(void *instance_ptr, const char *name)
{
	ach_entry *e;
	int32_t r;
	lock();
	r = ach_check(instance_ptr, name, &e);
	if (r == kSuccess) {
		e->client = 0;
		e->achieved_time = 0;
	}
	unlock();
	return r;
}

/* a reset acts on the platform's record too */
int32_t ResetAllAchievements(void *instance_ptr)
{
	int32_t r;
	int i;
	lock();
	r = ach_check(instance_ptr, NULL, NULL);
	if (r == kSuccess) {
		for (i = 0; i < g_ach_cnt; i++) {
			g_achs[i].server = g_achs[i].client = 0;
			g_achs[i].achieved_time = 0;
			g_achs[i].cur_value = 0;
		}
	}
	unlock();
	return r;
}

/* ---- storage: the stand-in has no cloud files ---- */

void *GetRailStorageHelper(void)
{
	void *p;
	lock();
	p = g_initialized ? &g_storage : NULL;
	unlock();
	return p;
}

int32_t RemoveFile(void *instance_ptr, const char *name)
{
	int32_t r;
	lock();
	r = valid(instance_ptr, H_STORAGE) && name ? kErrorFileNotExist : kErrorInvalidParam;
	unlock();
	return r;
}

/* ---- stats ---- */

void *CreatePlayerStats(uint64_t player_rail_id)
{
	void *h = NULL;
	lock();
	if (g_initialized && player_rail_id == g_player_id) h = new_handle(H_STATS, player_rail_id);
	unlock();
	return h;
}

static int32_t stats_check(void *instance_ptr, const char *name, stat_entry **e)
{
	if (!valid(instance_ptr, H_STATS)) return kErrorInvalidParam;
	if (!((handle *)instance_ptr)->received) return kErrorNotReady;
	if (e) {
		*e = find_stat(name);
		if (!*e) return kErrorInvalidParam;
	}
	return kSuccess;
}

int32_t AsyncRequestStats(void *instance_ptr, const char *user_name)
{
	int32_t r = kErrorInvalidParam;
	(void)user_name;
	lock();
	if (valid(instance_ptr, H_STATS)) {
		queue_event(kRailEventStatsPlayerStatsReceived, instance_ptr, kSuccess, 0);
		r = kSuccess;
	}
	unlock();
	return r;
}

int32_t GetStatValue(void *instance_ptr, const char *name, int32_t *value)
{
	stat_entry *e;
	int32_t r;
	lock();
	r = stats_check(instance_ptr, name, &e);
	if (r == kSuccess && !value) r = kErrorInvalidParam;
	if (r == kSuccess) *value = e->client;
	unlock();
	return r;
}

int32_t SetStatValue(void *instance_ptr, const char *name, int32_t value)
{
	stat_entry *e;
	int32_t r;
	lock();
	r = stats_check(instance_ptr, name, &e);
	if (r == kSuccess) e->client = value;
	unlock();
	return r;
}

int32_t AsyncStoreStats(void *instance_ptr, const char *user_name)
{
	int32_t r;
	int i;
	(void)user_name;
	lock();
	r = stats_check(instance_ptr, NULL, NULL);
	if (r == kSuccess) {
		for (i = 0; i < g_stat_cnt; i++) g_stats[i].server = g_stats[i].client;
		queue_event(kRailEventStatsPlayerStatsStored, NULL, kSuccess, 0);
	}
	unlock();
	return r;
}

void ReleasePlayerStats(void *instance_ptr)
{
	handle *h = instance_ptr;
	lock();
	if (h && h->kind == H_STATS) h->released = 1;
	unlock();
}

/* ---- host API of the stand-in (not Rail's) ---- */

/* back to a fresh signed-in client: no tables, no events, no registrations, not initialised */
void rail_stub_reset(void)
{
	handle *h;
	wrapper *w;
	lock();
	g_initial_ok = 1;
	g_initialized = 0;
	copy_name(g_player_name, "RailPlayer", NAME_LEN - 1);
	g_player_id = 10001;
	g_stat_cnt = g_ach_cnt = g_event_cnt = g_reg_cnt = 0;
	for (h = g_handles; h; h = h->next) h->released = 1;
	for (w = g_wrappers; w; w = w->next) w->released = 1;
	unlock();
}

/*
 * What the platform's backend defines, by kind:
 *   "stat":        name, value = stored value
 *   "achievement": name, value = achieved (0/1), cur_value/unlock_value = progress
 *                  (unlock_value > 0 makes it a progress achievement)
 *   "initial":     value = 0 makes Initial fail (no client running), 1 succeed
 * A name defined again is updated. Returns 1, or 0 for an unknown kind or a missing name.
 */
int rail_stub_define(const char *kind, const char *name, int64_t value, uint32_t cur_value, uint32_t unlock_value)
{
	int ok = 1;
	if (!kind) return 0;
	lock();
	if (strcmp(kind, "stat") == 0 && name) {
		stat_entry *e = find_stat(name);
		if (!e) {
			g_stats = grow(g_stats, g_stat_cnt, &g_stat_cap, sizeof(stat_entry));
			e = &g_stats[g_stat_cnt++];
			memset(e, 0, sizeof(*e));
			copy_name(e->name, name, NAME_LEN - 1);
		}
		e->server = e->client = (int32_t)value;
	} else if (strcmp(kind, "achievement") == 0 && name) {
		ach_entry *e = find_ach(name);
		if (!e) {
			g_achs = grow(g_achs, g_ach_cnt, &g_ach_cap, sizeof(ach_entry));
			e = &g_achs[g_ach_cnt++];
			memset(e, 0, sizeof(*e));
			copy_name(e->name, name, NAME_LEN - 1);
		}
		e->server = e->client = value != 0;
		e->is_process = unlock_value > 0;
		e->cur_value = cur_value;
		e->unlock_value = unlock_value;
	} else if (strcmp(kind, "initial") == 0) {
		g_initial_ok = value != 0;
	} else {
		ok = 0;
	}
	unlock();
	return ok;
}

/* the platform changes state (ERailSystemState): queues kRailEventSystemStateChanged */
void rail_stub_post_state(int32_t state)
{
	lock();
	queue_event(kRailEventSystemStateChanged, NULL, kSuccess, state);
	unlock();
}

/* stored (server) value of a stat; 0 when the stat is not defined */
int rail_stub_get_stat(const char *name, int32_t *value)
{
	stat_entry *e;
	int ok = 0;
	lock();
	e = find_stat(name);
	if (e && value) {
		*value = e->server;
		ok = 1;
	}
	unlock();
	return ok;
}

/* stored (server) state of an achievement and its progress; 0 when not defined */
int rail_stub_get_achievement(const char *name, int *achieved, uint32_t *cur_value, uint32_t *unlock_value)
{
	ach_entry *e;
	int ok = 0;
	lock();
	e = find_ach(name);
	if (e) {
		if (achieved) *achieved = e->server;
		if (cur_value) *cur_value = e->cur_value;
		if (unlock_value) *unlock_value = e->unlock_value;
		ok = 1;
	}
	unlock();
	return ok;
}

/* 1 between a successful Initial and RailFinalize */
int rail_stub_initialized(void)
{
	int r;
	lock();
	r = g_initialized;
	unlock();
	return r;
}
