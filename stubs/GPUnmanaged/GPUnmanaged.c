/* Stand-in for GPUnmanaged, the vendor's native presence library, which can't be had here.
   It holds only the calls that GPConn makes. Its presence server is two files named by environment
   variables: GP_SERVER_INBOX holds the lines the server sends, GP_SERVER_LOG receives each line the
   connection sends. */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { GP_NO_ERROR, GP_MEMORY_ERROR, GP_PARAMETER_ERROR, GP_NETWORK_ERROR, GP_SERVER_ERROR };
enum { GP_INFO_CACHING = (1 << 8) + 0, GP_SIMULATION = (1 << 8) + 1 };
enum { GP_BIRTHDAY = (7 << 8) + 10, GP_SEX = (7 << 8) + 11, GP_MALE = (5 << 8) + 0, GP_PAT = (5 << 8) + 2 };
enum { GP_TRANSFER_SEND_REQUEST = (8 << 8) + 0, GP_FILE_SKIP = (8 << 8) + 14 };

/* The low bytes of the GPInfo items that take a number (group 7). */
static const int numberItems[] = { 6, 11, 12, 13, 14, 16, 18, 19, 20, 21, 24, 25, 26, 27, 28, 29, 30 };

/* The callback kinds, numbered as GPConn registers them, and the inbox line that raises each. */
enum { ERROR, BUDDY_REQUEST, BUDDY_STATUS, BUDDY_UTM, BUDDY_MESSAGE, BUDDY_AUTH, GAME_INVITE, TRANSFER, KINDS };
static const char *lineKinds[KINDS] = { "error", "request", "status", "utm", "message", "auth", "invite", "transfer" };

typedef void (*GPCallback)(void **connection, void *arg, void *param);

/* Each callback kind's arg, laid out as GPConn reads it. */
typedef struct { int result; int errorCode; const char *errorString; unsigned char fatal; } GPErrorArg;
typedef struct { int profile; long long date; const char *text; } GPBuddyTextArg; /* request, utm, message */
typedef struct { int profile; long long date; int index; } GPBuddyStatusArg;
typedef struct { int profile; long long date; } GPBuddyAuthArg;
typedef struct { int profile; int productID; } GPGameInviteArg;
typedef struct { int transfer; int type; int index; int num; const char *message; } GPTransferArg;

typedef struct
{
    int count;
    int *items;
} List;

typedef struct
{
    int id;
    int profile;
    int num;
    List skipped;
} Transfer;

typedef struct
{
    int connected;
    int states; /* a bit for each enabled GPState */
    char *inbox;
    char *log;
    long inboxRead; /* how far this connection has read the inbox */
    GPCallback callbacks[KINDS];
    void *params[KINDS];
    List buddies, requests, authorized;
    Transfer *transfers;
    int numTransfers, lastTransfer;
    GPTransferArg *skips; /* raised at the next gpProcess */
    int numSkips;
} Connection;

static int find(List *list, int item)
{
    for (int i = 0; i < list->count; i++)
        if (list->items[i] == item)
            return i;
    return -1;
}

static void add(List *list, int item)
{
    if (find(list, item) >= 0)
        return;
    list->items = realloc(list->items, (list->count + 1) * sizeof(int));
    list->items[list->count++] = item;
}

/* Takes item out of the list, keeping the order of the rest; 0 when it was not there. */
static int removeItem(List *list, int item)
{
    int i = find(list, item);
    if (i < 0)
        return 0;
    list->count--;
    memmove(list->items + i, list->items + i + 1, (list->count - i) * sizeof(int));
    return 1;
}

static Transfer *findTransfer(Connection *c, int transfer)
{
    for (int i = 0; i < c->numTransfers; i++)
        if (c->transfers[i].id == transfer)
            return &c->transfers[i];
    return NULL;
}

/* The slot's connection, created the first time the slot is found empty; NULL for a NULL slot. */
static Connection *connection(void **slot)
{
    if (!slot)
        return NULL;
    if (!*slot)
    {
        Connection *c = calloc(1, sizeof(Connection));
        const char *inbox = getenv("GP_SERVER_INBOX"), *log = getenv("GP_SERVER_LOG");
        c->connected = 1;
        c->inbox = inbox ? strdup(inbox) : NULL;
        c->log = log ? strdup(log) : NULL;
        *slot = c;
    }
    return *slot;
}

static int bit(int state)
{
    return 1 << (state - GP_INFO_CACHING);
}

/* The slot's connection while it is connected, else NULL. */
static Connection *connected(void **slot)
{
    Connection *c = connection(slot);
    return c && c->connected ? c : NULL;
}

/* Sends one line to the server, unless GP_SIMULATION is enabled. */
static void sendLine(Connection *c, const char *format, ...)
{
    FILE *f;
    va_list args;
    if ((c->states & bit(GP_SIMULATION)) || !c->log || !(f = fopen(c->log, "a")))
        return;
    va_start(args, format);
    vfprintf(f, format, args);
    va_end(args);
    fputc('\n', f);
    fclose(f);
}

void gpDestroy(void **slot)
{
    Connection *c = slot ? *slot : NULL;
    if (!c)
        return;
    for (int i = 0; i < c->numTransfers; i++)
        free(c->transfers[i].skipped.items);
    free(c->transfers);
    free(c->skips);
    free(c->buddies.items);
    free(c->requests.items);
    free(c->authorized.items);
    free(c->inbox);
    free(c->log);
    free(c);
    *slot = NULL;
}

static int setState(void **slot, int state, int on)
{
    Connection *c = connection(slot);
    if (!c || (state != GP_INFO_CACHING && state != GP_SIMULATION))
        return GP_PARAMETER_ERROR;
    if (on)
        c->states |= bit(state);
    else
        c->states &= ~bit(state);
    return GP_NO_ERROR;
}

int gpEnable(void **slot, int state)
{
    return setState(slot, state, 1);
}

int gpDisable(void **slot, int state)
{
    return setState(slot, state, 0);
}

int gpSetInfod(void **slot, int info, int day, int month, int year)
{
    Connection *c = connected(slot);
    if (!c || info != GP_BIRTHDAY || day < 1 || day > 31 || month < 1 || month > 12)
        return GP_PARAMETER_ERROR;
    sendLine(c, "setinfo %d %d %d %d", info, day, month, year);
    return GP_NO_ERROR;
}

int gpSetInfoi(void **slot, int info, int value)
{
    Connection *c = connected(slot);
    int number = 0;
    for (size_t i = 0; i < sizeof numberItems / sizeof *numberItems; i++)
        number |= info == (7 << 8) + numberItems[i];
    if (!c || !number || (info == GP_SEX && (value < GP_MALE || value > GP_PAT)))
        return GP_PARAMETER_ERROR;
    sendLine(c, "setinfo %d %d", info, value);
    return GP_NO_ERROR;
}

int gpSetInfoMask(void **slot, int mask)
{
    Connection *c = connected(slot);
    if (!c)
        return GP_PARAMETER_ERROR;
    sendLine(c, "setinfomask %d", mask);
    return GP_NO_ERROR;
}

void gpDisconnect(void **slot)
{
    Connection *c = connected(slot);
    if (!c)
        return;
    sendLine(c, "logout");
    c->connected = 0;
}

int gpSetCallback(void **slot, int kind, GPCallback callback, void *param)
{
    Connection *c = connection(slot);
    if (!c || kind < 0 || kind >= KINDS)
        return GP_PARAMETER_ERROR;
    c->callbacks[kind] = callback;
    c->params[kind] = param;
    return GP_NO_ERROR;
}

static void raiseEvent(void **slot, Connection *c, int kind, void *arg)
{
    if (c->callbacks[kind])
        c->callbacks[kind](slot, arg, c->params[kind]);
}

/* Reads the next field of *rest, up to a single space, as a whole number; *rest moves past it and is
   NULL when nothing follows. */
static int number(char **rest, long long *value)
{
    char *field = *rest, *space, *end;
    if (!field)
        return 0;
    space = strchr(field, ' ');
    *rest = space ? space + 1 : NULL;
    if (space)
        *space = 0;
    *value = strtoll(field, &end, 10);
    return *field && !*end;
}

/* Takes in one inbox line and raises its callback; a line of another form is skipped. */
static void receive(void **slot, Connection *c, char *line)
{
    char *rest = strchr(line, ' ');
    long long a, b;
    int kind = 0;
    if (!rest)
        return;
    *rest++ = 0;
    while (kind < KINDS && strcmp(line, lineKinds[kind]))
        kind++;
    if (kind == KINDS || !number(&rest, &a) || !number(&rest, &b))
        return;
    int hasText = kind != BUDDY_STATUS && kind != BUDDY_AUTH && kind != GAME_INVITE;
    if (!hasText && rest)
        return;
    const char *text = rest ? rest : "";
    GPBuddyTextArg buddyText = { (int)a, b, text };
    switch (kind)
    {
    case ERROR:
    {
        GPErrorArg arg = { GP_SERVER_ERROR, (int)a, text, b == 1 };
        if (b == 1)
            c->connected = 0;
        raiseEvent(slot, c, kind, &arg);
        break;
    }
    case BUDDY_REQUEST:
        add(&c->requests, (int)a);
        raiseEvent(slot, c, kind, &buddyText);
        break;
    case BUDDY_STATUS:
    {
        GPBuddyStatusArg arg = { (int)a, b, find(&c->buddies, (int)a) };
        if (arg.index >= 0)
            raiseEvent(slot, c, kind, &arg);
        break;
    }
    case BUDDY_AUTH:
    {
        GPBuddyAuthArg arg = { (int)a, b };
        add(&c->buddies, (int)a);
        raiseEvent(slot, c, kind, &arg);
        break;
    }
    case GAME_INVITE:
    {
        GPGameInviteArg arg = { (int)a, (int)b };
        raiseEvent(slot, c, kind, &arg);
        break;
    }
    case TRANSFER:
    {
        Transfer transfer = { ++c->lastTransfer, (int)a, (int)b, { 0, NULL } };
        GPTransferArg arg = { transfer.id, GP_TRANSFER_SEND_REQUEST, 0, transfer.num, text };
        c->transfers = realloc(c->transfers, (c->numTransfers + 1) * sizeof(Transfer));
        c->transfers[c->numTransfers++] = transfer;
        raiseEvent(slot, c, kind, &arg);
        break;
    }
    default: /* utm and message */
        raiseEvent(slot, c, kind, &buddyText);
    }
}

int gpProcess(void **slot)
{
    Connection *c = connection(slot);
    GPTransferArg *skips;
    int numSkips;
    FILE *f;
    char *line = NULL;
    size_t size = 0;
    ssize_t length;
    if (!c)
        return GP_PARAMETER_ERROR;
    skips = c->skips;
    numSkips = c->numSkips;
    c->skips = NULL;
    c->numSkips = 0;
    for (int i = 0; i < numSkips && c->connected; i++)
        raiseEvent(slot, c, TRANSFER, &skips[i]);
    free(skips);
    if (!c->connected || !c->inbox || !(f = fopen(c->inbox, "r")))
        return GP_NO_ERROR;
    fseek(f, c->inboxRead, SEEK_SET);
    while (c->connected && (length = getline(&line, &size, f)) > 0)
    {
        c->inboxRead = ftell(f);
        while (length > 0 && (line[length - 1] == '\n' || line[length - 1] == '\r'))
            line[--length] = 0;
        receive(slot, c, line);
    }
    free(line);
    fclose(f);
    return GP_NO_ERROR;
}

int gpAuthBuddyRequest(void **slot, int profile)
{
    Connection *c = connected(slot);
    if (!c || !removeItem(&c->requests, profile))
        return GP_PARAMETER_ERROR;
    add(&c->authorized, profile);
    sendLine(c, "authbuddy %d", profile);
    return GP_NO_ERROR;
}

int gpDenyBuddyRequest(void **slot, int profile)
{
    Connection *c = connected(slot);
    if (!c || !removeItem(&c->requests, profile))
        return GP_PARAMETER_ERROR;
    sendLine(c, "denybuddy %d", profile);
    return GP_NO_ERROR;
}

int gpDeleteBuddy(void **slot, int profile)
{
    Connection *c = connected(slot);
    if (!c || !removeItem(&c->buddies, profile))
        return GP_PARAMETER_ERROR;
    sendLine(c, "deletebuddy %d", profile);
    return GP_NO_ERROR;
}

int gpRevokeBuddyAuthorization(void **slot, int profile)
{
    Connection *c = connected(slot);
    if (!c || !removeItem(&c->authorized, profile))
        return GP_PARAMETER_ERROR;
    sendLine(c, "revoke %d", profile);
    return GP_NO_ERROR;
}

int gpGetNumBuddies(void **slot, int *numBuddies)
{
    Connection *c = connection(slot);
    if (!c)
        return GP_PARAMETER_ERROR;
    *numBuddies = c->buddies.count;
    return GP_NO_ERROR;
}

int gpIsBuddy(void **slot, int profile)
{
    Connection *c = connection(slot);
    return c && find(&c->buddies, profile) >= 0;
}

int gpIsBuddyConnectionOpen(void **slot, int profile)
{
    Connection *c = connection(slot);
    for (int i = 0; c && i < c->numTransfers; i++)
        if (c->transfers[i].profile == profile)
            return 1;
    return 0;
}

int gpSkipFile(void **slot, int transfer, int index)
{
    Connection *c = connected(slot);
    Transfer *t = c ? findTransfer(c, transfer) : NULL;
    if (!t || index < 0 || index >= t->num || find(&t->skipped, index) >= 0)
        return GP_PARAMETER_ERROR;
    add(&t->skipped, index);
    c->skips = realloc(c->skips, (c->numSkips + 1) * sizeof(GPTransferArg));
    c->skips[c->numSkips++] = (GPTransferArg){ transfer, GP_FILE_SKIP, index, t->num, NULL };
    sendLine(c, "skipfile %d %d", transfer, index);
    return GP_NO_ERROR;
}

int gpFreeTransfer(void **slot, int transfer)
{
    Connection *c = connected(slot);
    Transfer *t = c ? findTransfer(c, transfer) : NULL;
    if (!t)
        return GP_PARAMETER_ERROR;
    free(t->skipped.items);
    c->numTransfers--;
    memmove(t, t + 1, (c->transfers + c->numTransfers - t) * sizeof(Transfer));
    sendLine(c, "freetransfer %d", transfer);
    return GP_NO_ERROR;
}
