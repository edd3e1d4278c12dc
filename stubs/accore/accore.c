/* Stand-in for the CAD host's (AutoCAD's) native accore.dll under Mono on Linux: the one entry
   point 201's loader calls, ads_queueexpr, which queues an AutoLISP expression for the host to
   evaluate when it is next idle. The host's LISP evaluator is not here: queued expressions wait, in
   order, until the host takes them (acStandIn_TakeQueuedExpr, the host's side of the queue, which a
   host example calls as the host's idle loop would). Expressions are UTF-16 strings. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define RTNORM 5100
#define RTERROR (-5001)

typedef struct Entry { uint16_t *text; int32_t length; struct Entry *next; } Entry;
static Entry *head, *tail;

int ads_queueexpr(const uint16_t *expr)
{
    if (!expr) return RTERROR;
    int32_t n = 0;
    while (expr[n]) n++;
    Entry *e = malloc(sizeof(Entry));
    e->text = malloc((n + 1) * 2);
    memcpy(e->text, expr, (n + 1) * 2);
    e->length = n;
    e->next = NULL;
    if (tail) tail->next = e; else head = e;
    tail = e;
    return RTNORM;
}

/* Takes the oldest queued expression into buffer (capacity in UTF-16 units, with room for the
   terminator) and answers its length; -1 when nothing is queued, or the length needed (negated,
   minus 2) when the buffer is too small, leaving it queued. */
int32_t acStandIn_TakeQueuedExpr(uint16_t *buffer, int32_t capacity)
{
    if (!head) return -1;
    if (capacity < head->length + 1) return -2 - head->length;
    Entry *e = head;
    memcpy(buffer, e->text, (e->length + 1) * 2);
    int32_t n = e->length;
    head = e->next;
    if (!head) tail = NULL;
    free(e->text);
    free(e);
    return n;
}
