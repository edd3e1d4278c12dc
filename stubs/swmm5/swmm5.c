/* Stand-in for EPA SWMM 5's engine library (swmm5.dll) under Mono on Linux: the seven entry points
   that 108's SwmmPuterBentley declares (swmm_open, swmm_start, swmm_step, swmm_end, swmm_report,
   swmm_close, swmm_run). No registry serves the engine here, so this stand-in routes nothing: it
   opens the input file and reads the simulation period and routing step from its [OPTIONS]
   (START_DATE, START_TIME, END_DATE, END_TIME, ROUTING_STEP, with SWMM's default of a 20 s routing
   step), steps through that period one routing step at a time as the engine's clock does (the
   elapsed time in days, and 0 once the period is over), and writes a report that says what it read
   and that no hydrology or hydraulics were computed. It writes no binary results file. Error codes
   are SWMM's: 200 (errors in the input file: no period to simulate), 303 (cannot open the input
   file), 305 (cannot open the report file); a call out of order (a step before start, a start before
   open) gives 405, this stand-in's own code. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define ERR_INPUT 200
#define ERR_INP_FILE 303
#define ERR_RPT_FILE 305
#define ERR_NOT_OPEN 405

static FILE *rpt;
static char inpName[1024];
static int isOpen, isStarted;
static double durationDays, stepDays;
static long long durationMs, stepMs, elapsedMs; /* the engine's clock counts milliseconds */
static long stepsTaken;
static char startDate[32], startTime[32], endDate[32], endTime[32];

/* Days since 1 Jan 1970 of a Gregorian date (Hinnant's days_from_civil). */
static long daysFromCivil(long y, long m, long d)
{
    y -= m <= 2;
    long era = (y >= 0 ? y : y - 399) / 400;
    long yoe = y - era * 400;
    long doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    long doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + doe - 719468;
}

/* A date as SWMM writes it, MM/DD/YYYY, in days; -1 when it does not read. */
static double parseDate(const char *s)
{
    int m, d, y;
    if (sscanf(s, "%d/%d/%d", &m, &d, &y) != 3 || m < 1 || m > 12 || d < 1 || d > 31) return -1;
    return (double)daysFromCivil(y, m, d);
}

/* A time of day or a step, HH:MM[:SS] or plain seconds, in seconds; -1 when it does not read. */
static double parseClock(const char *s, int plainIsSeconds)
{
    int h = 0, mi = 0, se = 0;
    if (strchr(s, ':'))
    {
        int n = sscanf(s, "%d:%d:%d", &h, &mi, &se);
        if (n < 2) return -1;
        return h * 3600.0 + mi * 60.0 + se;
    }
    char *end;
    double v = strtod(s, &end);
    if (end == s) return -1;
    return plainIsSeconds ? v : v * 3600.0;
}

static void readOptions(FILE *inp)
{
    char line[1024], key[256], value[256];
    int inOptions = 0;
    strcpy(startDate, "01/01/2004"); strcpy(startTime, "00:00:00");
    endDate[0] = endTime[0] = 0;
    stepDays = 20.0 / 86400.0;
    while (fgets(line, sizeof line, inp))
    {
        char *p = line;
        while (isspace((unsigned char)*p)) p++;
        if (*p == ';' || *p == 0) continue;
        if (*p == '[') { inOptions = strncasecmp(p, "[OPTIONS]", 9) == 0; continue; }
        if (!inOptions || sscanf(p, "%255s %255s", key, value) != 2) continue;
        if (!strcasecmp(key, "START_DATE")) snprintf(startDate, sizeof startDate, "%s", value);
        else if (!strcasecmp(key, "START_TIME")) snprintf(startTime, sizeof startTime, "%s", value);
        else if (!strcasecmp(key, "END_DATE")) snprintf(endDate, sizeof endDate, "%s", value);
        else if (!strcasecmp(key, "END_TIME")) snprintf(endTime, sizeof endTime, "%s", value);
        else if (!strcasecmp(key, "ROUTING_STEP"))
        {
            double s = parseClock(value, 1);
            if (s > 0) stepDays = s / 86400.0;
        }
    }
    if (!endDate[0]) snprintf(endDate, sizeof endDate, "%s", startDate);
    if (!endTime[0]) snprintf(endTime, sizeof endTime, "%s", startTime);
    double sd = parseDate(startDate), ed = parseDate(endDate);
    double st = parseClock(startTime, 0), et = parseClock(endTime, 0);
    durationDays = (sd < 0 || ed < 0 || st < 0 || et < 0) ? -1 : (ed + et / 86400.0) - (sd + st / 86400.0);
}

int swmm_open(const char *f1, const char *f2, const char *f3)
{
    (void)f3;
    isOpen = isStarted = 0;
    if (rpt) { fclose(rpt); rpt = NULL; }
    FILE *inp = f1 ? fopen(f1, "r") : NULL;
    if (f2) rpt = fopen(f2, "w");
    if (!rpt) { if (inp) fclose(inp); return ERR_RPT_FILE; }
    fprintf(rpt, "  SWMM 5 engine stand-in: no hydrology or hydraulics are computed.\n");
    if (!inp)
    {
        fprintf(rpt, "  ERROR %d: cannot open input file %s.\n", ERR_INP_FILE, f1 ? f1 : "");
        return ERR_INP_FILE;
    }
    snprintf(inpName, sizeof inpName, "%s", f1);
    readOptions(inp);
    fclose(inp);
    if (!(durationDays > 0))
    {
        fprintf(rpt, "  ERROR %d: no simulation period (start %s %s, end %s %s).\n", ERR_INPUT,
                startDate, startTime, endDate, endTime);
        return ERR_INPUT;
    }
    durationMs = (long long)(durationDays * 86400000.0 + 0.5);
    stepMs = (long long)(stepDays * 86400000.0 + 0.5);
    if (stepMs < 1) stepMs = 1;
    isOpen = 1;
    return 0;
}

int swmm_start(int saveFlag)
{
    (void)saveFlag;
    if (!isOpen) return ERR_NOT_OPEN;
    elapsedMs = 0;
    stepsTaken = 0;
    isStarted = 1;
    return 0;
}

int swmm_step(double *elapsedTime)
{
    if (!isStarted) return ERR_NOT_OPEN;
    if (elapsedMs < durationMs)
    {
        elapsedMs += stepMs;
        stepsTaken++;
    }
    /* As the engine does: the elapsed time in days, and 0 once the period is over. */
    *elapsedTime = elapsedMs < durationMs ? elapsedMs / 86400000.0 : 0.0;
    return 0;
}

int swmm_end(void)
{
    if (!isOpen) return ERR_NOT_OPEN;
    isStarted = 0;
    return 0;
}

int swmm_report(void)
{
    if (!isOpen || !rpt) return ERR_NOT_OPEN;
    fprintf(rpt, "  Input file ........ %s\n", inpName);
    fprintf(rpt, "  Starting Date ..... %s %s\n", startDate, startTime);
    fprintf(rpt, "  Ending Date ....... %s %s\n", endDate, endTime);
    fprintf(rpt, "  Routing Step ...... %.2f sec\n", stepDays * 86400.0);
    fprintf(rpt, "  Routing steps taken %ld\n", stepsTaken);
    return 0;
}

int swmm_close(void)
{
    if (rpt) { fclose(rpt); rpt = NULL; }
    isOpen = isStarted = 0;
    return 0;
}

int swmm_run(const char *f1, const char *f2, const char *f3)
{
    int code = swmm_open(f1, f2, f3);
    if (code == 0) code = swmm_start(1);
    if (code == 0)
    {
        double t;
        do { code = swmm_step(&t); } while (code == 0 && t > 0);
    }
    if (code == 0) code = swmm_end();
    if (code == 0) code = swmm_report();
    swmm_close();
    return code;
}
