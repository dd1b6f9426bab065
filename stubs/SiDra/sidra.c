/* Stand-in for the native checkers engine "SiDra" that GameGUI calls: Russian draughts move
 * generation and an iterative-deepening alpha-beta search, writing its move to a file. */
#include <stdio.h>
#include <string.h>

/* The board is a 10x10 mailbox: square (x, y) of the game is index (y + 1) * 10 + x + 1 and the
 * frame around the 8x8 board holds OFF, so a diagonal step is one of -11, -9, +9, +11. Pieces are
 * 1 / 2 for a white man / king and -1 / -2 for black ones, 0 is empty. White men move up (toward
 * y = 0), black men down. */
#define OFF 50
#define MAXCAPS 16
#define MAXMOVES 256
#define MAXPLY 100
#define MAXDEPTH 60
#define INF 1000000
#define WIN 100000

typedef struct {
    unsigned char from, to, ncap;
    signed char orig, piece;            /* piece before the move and on 'to' after it */
    unsigned char cap[MAXCAPS];         /* captured squares in the order they are taken */
    signed char capval[MAXCAPS];
} Move;

static const int dirs[4] = { -11, -9, 9, 11 };
static signed char board[100];
static int square[32];                  /* slot 4 * y + x / 2 -> mailbox index */
static int to_move = 1;                 /* 1 white, -1 black */
static char out_path[4096];
static long budget = 10;
static long nodes;
static int may_stop, stopped;
static Move moves[MAXPLY][MAXMOVES];
static int value[5][32];                /* score for white of piece p on slot i: value[p + 2][i] */
static long history[100][100];          /* cutoffs by from and to square, for move ordering */

static int is_enemy(int p, int s)
{
    return p == -s || p == -2 * s;
}

static int far_row(int sq, int s)
{
    return s > 0 ? sq / 10 == 1 : sq / 10 == 8;
}

/* Whether a piece standing on sq could capture now. Captured pieces are marked with the mover's
 * sign times 10, so they block and are never taken twice. */
static int can_capture(int sq, int king, int s)
{
    int d, t;

    for (d = 0; d < 4; d++) {
        t = sq + dirs[d];
        if (king)
            while (board[t] == 0)
                t += dirs[d];
        if (is_enemy(board[t], s) && board[t + dirs[d]] == 0)
            return 1;
    }
    return 0;
}

static void add_move(Move *list, int *n, const Move *m)
{
    int i;

    for (i = 0; i < *n; i++)
        if (list[i].from == m->from && list[i].to == m->to && list[i].piece == m->piece &&
            list[i].ncap == m->ncap && memcmp(list[i].cap, m->cap, m->ncap) == 0)
            return;
    if (*n < MAXMOVES)
        list[(*n)++] = *m;
}

/* Extends the capture chain in m from sq, where the capturing piece now stands as piece. */
static void capture_chain(Move *list, int *n, Move *m, int sq, int piece, int s)
{
    int king = piece == 2 * s, found = 0;
    int d, t, l, i, nl, any, val;
    int land[8], cont[8];

    for (d = 0; d < 4; d++) {
        t = sq + dirs[d];
        if (king)
            while (board[t] == 0)
                t += dirs[d];
        if (!is_enemy(board[t], s) || board[t + dirs[d]] != 0 || m->ncap >= MAXCAPS)
            continue;
        found = 1;
        val = board[t];
        board[t] = 10 * s;
        m->cap[m->ncap] = t;
        m->capval[m->ncap++] = val;
        /* A man lands just behind the piece; a king on any empty square beyond it, but must pick
         * one that lets the chain go on when there is such a square. */
        nl = 0;
        any = 0;
        for (l = t + dirs[d]; board[l] == 0 && (king || nl == 0); l += dirs[d]) {
            cont[nl] = king ? can_capture(l, 1, s) : 1;
            any |= cont[nl];
            land[nl++] = l;
        }
        for (i = 0; i < nl; i++)
            if (cont[i] || !any)
                capture_chain(list, n, m, land[i], !king && far_row(land[i], s) ? 2 * s : piece, s);
        m->ncap--;
        board[t] = val;
    }
    if (!found && m->ncap > 0) {
        m->to = sq;
        m->piece = piece;
        add_move(list, n, m);
    }
}

static void add_step(Move *list, int *n, int from, int to, int piece, int s)
{
    Move *m;

    if (*n >= MAXMOVES)
        return;
    m = &list[(*n)++];
    m->from = from;
    m->to = to;
    m->ncap = 0;
    m->orig = piece;
    m->piece = piece == s && far_row(to, s) ? 2 * s : piece;
}

/* Fills list with the legal moves of side s and returns their number. Captures are forced. */
static int gen_moves(Move *list, int s)
{
    int n = 0, i, d, t, sq, p;
    Move m;

    for (i = 0; i < 32; i++) {
        sq = square[i];
        p = board[sq];
        if ((p != s && p != 2 * s) || !can_capture(sq, p == 2 * s, s))
            continue;
        m.from = sq;
        m.orig = p;
        m.ncap = 0;
        board[sq] = 0;
        capture_chain(list, &n, &m, sq, p, s);
        board[sq] = p;
    }
    if (n > 0)
        return n;
    for (i = 0; i < 32; i++) {
        sq = square[i];
        p = board[sq];
        if (p == 2 * s) {
            for (d = 0; d < 4; d++)
                for (t = sq + dirs[d]; board[t] == 0; t += dirs[d])
                    add_step(list, &n, sq, t, p, s);
        } else if (p == s) {
            for (d = s > 0 ? 0 : 2; d < (s > 0 ? 2 : 4); d++)
                if (board[sq + dirs[d]] == 0)
                    add_step(list, &n, sq, sq + dirs[d], p, s);
        }
    }
    return n;
}

/* At the horizon only these are needed: a pending capture means searching on, no move at all
 * means a loss. */
static int has_capture(int s)
{
    int i, p;

    for (i = 0; i < 32; i++) {
        p = board[square[i]];
        if ((p == s || p == 2 * s) && can_capture(square[i], p == 2 * s, s))
            return 1;
    }
    return 0;
}

static int has_step(int s)
{
    int i, d, p;

    for (i = 0; i < 32; i++) {
        p = board[square[i]];
        for (d = 0; d < 4 && (p == 2 * s || p == s); d++)
            if (board[square[i] + dirs[d]] == 0 && (p == 2 * s || (d < 2) == (s > 0)))
                return 1;
    }
    return 0;
}

static void make_move(const Move *m)
{
    int i;

    board[m->from] = 0;
    for (i = 0; i < m->ncap; i++)
        board[m->cap[i]] = 0;
    board[m->to] = m->piece;
}

static void unmake_move(const Move *m)
{
    int i;

    board[m->to] = 0;
    for (i = 0; i < m->ncap; i++)
        board[m->cap[i]] = m->capval[i];
    board[m->from] = m->orig;
}

/* Material and advance of the men (see value), from the view of side s. */
static int evaluate(int s)
{
    int i, score = 0;

    for (i = 0; i < 32; i++)
        score += value[board[square[i]] + 2][i];
    return score * s;
}

/* Brings the move with the best history score among i..n-1 to place i. */
static void pick_move(Move *list, int i, int n)
{
    int j, k = i;
    Move t;

    for (j = i + 1; j < n; j++)
        if (history[list[j].from][list[j].to] > history[list[k].from][list[k].to])
            k = j;
    if (k != i) {
        t = list[i];
        list[i] = list[k];
        list[k] = t;
    }
}

/* Negamax alpha-beta. Positions with a capture pending are searched on past depth 0. Moves are
 * tried in history order, except just above the horizon where sorting costs more than it saves. */
static int search(int depth, int alpha, int beta, int ply, int s)
{
    Move *list = moves[ply];
    int n, i, v, quiet, best = -INF;

    quiet = depth <= 0 && !has_capture(s);
    if (quiet || ply >= MAXPLY - 1)
        return quiet && !has_step(s) ? -WIN + ply : evaluate(s);
    n = gen_moves(list, s);
    if (n == 0)
        return -WIN + ply;
    for (i = 0; i < n; i++) {
        if (depth > 1)
            pick_move(list, i, n);
        if (++nodes >= budget && may_stop)
            stopped = 1;
        make_move(&list[i]);
        v = -search(depth - 1, -beta, -alpha, ply + 1, -s);
        unmake_move(&list[i]);
        if (stopped)
            return 0;
        if (v > best)
            best = v;
        if (v > alpha)
            alpha = v;
        if (alpha >= beta) {
            history[list[i].from][list[i].to] += depth * depth;
            break;
        }
    }
    return best;
}

static char *square_name(char *p, int sq)
{
    *p++ = (char)('a' + sq % 10 - 1);
    *p++ = (char)('9' - sq / 10);
    return p;
}

/* "c3d4" for a step, "c3:d4:f6:g7" (start, captured pieces, end) for a capture. */
static void write_move(FILE *f, const Move *m)
{
    char text[64], *p = square_name(text, m->from);
    int i;

    for (i = 0; i < m->ncap; i++) {
        *p++ = ':';
        p = square_name(p, m->cap[i]);
    }
    if (m->ncap > 0)
        *p++ = ':';
    p = square_name(p, m->to);
    *p = '\0';
    fprintf(f, "%s\n", text);
}

void SetPath(const char *path)
{
    snprintf(out_path, sizeof out_path, "%s", path ? path : "");
}

void EI_Set_interv(int n)
{
    budget = n > 0 ? n : 1;
}

void EI_SetupBoard(const char *text)
{
    size_t len = text ? strlen(text) : 0;
    int i, y, x;
    char c;

    memset(board, OFF, sizeof board);
    for (i = 0; i < 32; i++) {
        y = i / 4;
        x = 2 * (i % 4) + (y % 2 == 0);
        square[i] = (y + 1) * 10 + x + 1;
        c = (size_t)i < len ? text[i] : '.';
        board[square[i]] = c == 'w' ? 1 : c == 'W' ? 2 : c == 'b' ? -1 : c == 'B' ? -2 : 0;
        /* Scores for white: a man 100 plus 3 for each row it has advanced, a king 300. */
        value[0][i] = -300;
        value[1][i] = -100 - 3 * y;
        value[3][i] = 100 + 3 * (7 - y);
        value[4][i] = 300;
    }
    to_move = len > 32 && text[32] == 'b' ? -1 : 1;
}

void EI_Think(void)
{
    Move *list = moves[0], best_move;
    int n, i, depth, v, alpha, best;
    FILE *f = fopen(out_path, "w");

    if (f == NULL)
        return;
    n = gen_moves(list, to_move);
    if (n == 0) {
        fclose(f);
        return;
    }
    nodes = 0;
    stopped = 0;
    memset(history, 0, sizeof history);
    for (depth = 1; n > 1 && depth <= MAXDEPTH && nodes < budget; depth++) {
        may_stop = depth > 1;
        alpha = -INF;
        best = 0;
        for (i = 0; i < n && !stopped; i++) {
            nodes++;
            make_move(&list[i]);
            v = -search(depth - 1, -INF, -alpha, 1, -to_move);
            unmake_move(&list[i]);
            if (!stopped && v > alpha) {
                alpha = v;
                best = i;
            }
        }
        if (stopped)
            break;
        /* The best move of the completed depth goes first; the others keep their order. */
        best_move = list[best];
        memmove(&list[1], &list[0], best * sizeof *list);
        list[0] = best_move;
        if (alpha > WIN - 1000 || alpha < -WIN + 1000)
            break;
    }
    write_move(f, &list[0]);
    fclose(f);
}
