/* Stand-in for EPA SWMM 5's engine library (swmm5.dll) under Mono on Linux: the seven entry points
   that 108's SwmmPuterBentley declares (swmm_open, swmm_start, swmm_step, swmm_end, swmm_report,
   swmm_close, swmm_run). No registry serves the engine here, so no run can be made: swmm_open opens
   the input and report files as the engine does (SWMM's 303, cannot open input file, and 305, cannot
   open report file), and swmm_start answers with SWMM's 401 (general system error), written to the
   report in the engine's words, with a line saying that the engine is not present. It computes no
   hydrology or hydraulics and writes no results file. A call out of order (a step before a start
   that succeeded, a start or end before open) answers with SWMM's 403 (project not open or last run
   not ended). */
#include <stdio.h>

#define ERR_INP_FILE 303
#define ERR_RPT_FILE 305
#define ERR_SYSTEM 401
#define ERR_NOT_OPEN 403

static FILE *rpt;
static int isOpen;

int swmm_open(const char *f1, const char *f2, const char *f3)
{
    (void)f3;
    isOpen = 0;
    if (rpt) { fclose(rpt); rpt = NULL; }
    FILE *inp = f1 ? fopen(f1, "r") : NULL;
    if (f2) rpt = fopen(f2, "w");
    if (!rpt) { if (inp) fclose(inp); return ERR_RPT_FILE; }
    if (!inp)
    {
        fprintf(rpt, "\n  ERROR %d: cannot open input file.\n", ERR_INP_FILE);
        return ERR_INP_FILE;
    }
    fclose(inp);
    isOpen = 1;
    return 0;
}

int swmm_start(int saveFlag)
{
    (void)saveFlag;
    if (!isOpen) return ERR_NOT_OPEN;
    if (rpt)
    {
        fprintf(rpt, "\n  ERROR %d: general system error.\n", ERR_SYSTEM);
        fprintf(rpt, "  (SWMM 5 engine stand-in: the engine is not present, so no run was made.)\n");
        fflush(rpt);
    }
    return ERR_SYSTEM;
}

/* No start succeeds, so a step is always out of order. */
int swmm_step(double *elapsedTime)
{
    if (elapsedTime) *elapsedTime = 0.0;
    return ERR_NOT_OPEN;
}

int swmm_end(void)
{
    return isOpen ? 0 : ERR_NOT_OPEN;
}

int swmm_report(void)
{
    return isOpen ? 0 : ERR_NOT_OPEN;
}

int swmm_close(void)
{
    if (rpt) { fclose(rpt); rpt = NULL; }
    isOpen = 0;
    return 0;
}

int swmm_run(const char *f1, const char *f2, const char *f3)
{
    int code = swmm_open(f1, f2, f3);
    if (code == 0) code = swmm_start(1);
    swmm_close();
    return code;
}
