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

/* The low bytes of the GPInfo items that take a number (group 7). */
static const int numberItems[] = { 6, 11, 12, 13, 14, 16, 18, 19, 20, 21, 24, 25, 26, 27, 28, 29, 30 };

typedef struct
{
    int connected;
    int states; /* a bit for each enabled GPState */
    char *inbox;
    char *log;
} Connection;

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
