/*
 * Stand-in for the native gateway library the managed agents bind to (imported as
 * "ServiceGateway.dll" by 005_ApplicationGateway and as "ServiceAgentProxies.dll" by
 * 003_ServiceAgents; one library under both names, so the bound agents are shared).
 * Not shipped code: it does the native host's routing so the agents run under Mono.
 *
 * Bind(agent, callback)          keeps the callback per agent name.
 * InvokeMessage(agent, type, xml) takes an agent's reply and prints "agent type xml" to stdout.
 * GetDiscoveryData(data)          fills the discovery data from the environment:
 *     PATIENTSERVER_IP (127.0.0.1), PATIENTSERVER_PORT (8732),
 *     SERVICEGATEWAY_AUTOMODE (0), SERVICEGATEWAY_MCAST_IP (""), SERVICEGATEWAY_MCAST_PORT (0),
 *     SERVICEGATEWAY_TIMEOUT (3000 ms).
 * Serve()                         reads request lines "AgentName Verb Payload" from the file named by
 *     SERVICEGATEWAY_REQUESTS, or from standard input, and hands each to the agent's callback
 *     (Dispatch), as the native host would. Returns the number of lines dispatched.
 * Dispatch, InvokeCount, LastAgent, LastType, LastMessage: hooks for tests.
 * All strings are UTF-16 (char16_t); lines read and printed are UTF-8.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <uchar.h>

typedef int (*Receiver)(const char16_t *type, const char16_t *message);

typedef struct
{
    char16_t ServerIp[20];
    char16_t McastAddr[20];
    int AutoMode;
    int ServerPort;
    int McastPort;
    int Timeout;
} DiscoveryData;

#define MAX_AGENTS 64

static struct { char16_t *name; Receiver receiver; } agents[MAX_AGENTS];
static int agentCount;
static int invokeCount;
static char16_t *lastAgent, *lastType, *lastMessage;

static size_t Length16(const char16_t *s)
{
    size_t n = 0;
    while (s && s[n]) n++;
    return n;
}

static char16_t *Copy16(const char16_t *s)
{
    size_t n = Length16(s);
    char16_t *copy = malloc((n + 1) * sizeof(char16_t));
    if (n) memcpy(copy, s, n * sizeof(char16_t));
    copy[n] = 0;
    return copy;
}

static int Equal16(const char16_t *a, const char16_t *b)
{
    size_t n = Length16(a);
    return n == Length16(b) && memcmp(a, b, n * sizeof(char16_t)) == 0;
}

/* UTF-16 to UTF-8 written to a stream. */
static void Put16(FILE *out, const char16_t *s)
{
    for (size_t i = 0; s && s[i]; i++)
    {
        unsigned int c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) fputc(c, out);
        else if (c < 0x800) fprintf(out, "%c%c", 0xC0 | (c >> 6), 0x80 | (c & 0x3F));
        else if (c < 0x10000) fprintf(out, "%c%c%c", 0xE0 | (c >> 12), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
        else fprintf(out, "%c%c%c%c", 0xF0 | (c >> 18), 0x80 | ((c >> 12) & 0x3F), 0x80 | ((c >> 6) & 0x3F), 0x80 | (c & 0x3F));
    }
}

/* UTF-8 (n bytes) to a new UTF-16 string. */
static char16_t *From8(const char *s, size_t n)
{
    char16_t *out = malloc((n + 1) * sizeof(char16_t));
    size_t o = 0;
    for (size_t i = 0; i < n;)
    {
        unsigned char b = s[i];
        unsigned int c;
        int more = b >= 0xF0 ? 3 : b >= 0xE0 ? 2 : b >= 0xC0 ? 1 : 0;
        c = more == 3 ? b & 0x07 : more == 2 ? b & 0x0F : more == 1 ? b & 0x1F : b;
        for (i++; more-- > 0 && i < n; i++) c = (c << 6) | (s[i] & 0x3F);
        if (c >= 0x10000)
        {
            c -= 0x10000;
            out[o++] = 0xD800 + (c >> 10);
            c = 0xDC00 + (c & 0x3FF);
        }
        out[o++] = c;
    }
    out[o] = 0;
    return out;
}

static Receiver Find(const char16_t *agent)
{
    for (int i = 0; i < agentCount; i++)
        if (Equal16(agents[i].name, agent)) return agents[i].receiver;
    return NULL;
}

int Bind(const char16_t *agent, Receiver receiver)
{
    for (int i = 0; i < agentCount; i++)
        if (Equal16(agents[i].name, agent)) { agents[i].receiver = receiver; return 1; }
    if (agentCount == MAX_AGENTS || Length16(agent) == 0) return 0;
    agents[agentCount].name = Copy16(agent);
    agents[agentCount++].receiver = receiver;
    return 1;
}

int InvokeMessage(const char16_t *agent, const char16_t *type, const char16_t *message)
{
    free(lastAgent); free(lastType); free(lastMessage);
    lastAgent = Copy16(agent); lastType = Copy16(type); lastMessage = Copy16(message);
    invokeCount++;
    Put16(stdout, agent); fputc(' ', stdout);
    Put16(stdout, type); fputc(' ', stdout);
    Put16(stdout, message); fputc('\n', stdout);
    fflush(stdout);
    return Find(agent) != NULL;
}

static const char *Setting(const char *name, const char *fallback)
{
    const char *value = getenv(name);
    return value && *value ? value : fallback;
}

static void SetAddress(char16_t *target, const char *address)
{
    size_t i = 0;
    for (; address[i] && i < 19; i++) target[i] = (unsigned char)address[i];
    target[i] = 0;
}

int GetDiscoveryData(DiscoveryData *data)
{
    memset(data, 0, sizeof *data);
    SetAddress(data->ServerIp, Setting("PATIENTSERVER_IP", "127.0.0.1"));
    SetAddress(data->McastAddr, Setting("SERVICEGATEWAY_MCAST_IP", ""));
    data->AutoMode = atoi(Setting("SERVICEGATEWAY_AUTOMODE", "0")) != 0;
    data->ServerPort = atoi(Setting("PATIENTSERVER_PORT", "8732"));
    data->McastPort = atoi(Setting("SERVICEGATEWAY_MCAST_PORT", "0"));
    data->Timeout = atoi(Setting("SERVICEGATEWAY_TIMEOUT", "3000"));
    return 1;
}

/* Hands a request to the bound agent: -1 when no agent of that name is bound, else the callback's
   answer (1: a subscriber took it). The callback may call InvokeMessage before it returns. */
int Dispatch(const char16_t *agent, const char16_t *verb, const char16_t *payload)
{
    Receiver receiver = Find(agent);
    return receiver ? receiver(verb, payload ? payload : u"") : -1;
}

int Serve(void)
{
    const char *path = getenv("SERVICEGATEWAY_REQUESTS");
    FILE *in = path && *path ? fopen(path, "r") : stdin;
    char *line = NULL;
    size_t size = 0;
    ssize_t n;
    int count = 0;
    if (!in) { fprintf(stderr, "ServiceGateway: cannot read %s\n", path); return 0; }
    while ((n = getline(&line, &size, in)) != -1)
    {
        while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r')) n--;
        line[n] = 0;
        char *agent = strtok(line, " ");
        char *verb = agent ? strtok(NULL, " ") : NULL;
        if (!verb) continue;
        char *payload = verb + strlen(verb) + (verb + strlen(verb) < line + n ? 1 : 0);
        char16_t *agent16 = From8(agent, strlen(agent)), *verb16 = From8(verb, strlen(verb));
        char16_t *payload16 = From8(payload, strlen(payload));
        if (Dispatch(agent16, verb16, payload16) < 0)
            fprintf(stderr, "ServiceGateway: no agent %s bound\n", agent);
        free(agent16); free(verb16); free(payload16);
        count++;
    }
    free(line);
    if (in != stdin) fclose(in);
    return count;
}

int InvokeCount(void) { return invokeCount; }
const char16_t *LastAgent(void) { return lastAgent; }
const char16_t *LastType(void) { return lastType; }
const char16_t *LastMessage(void) { return lastMessage; }
