/*
 * Stand-in for SQLite.Interop.dll, the native half of System.Data.SQLite 1.0.111, which the package
 * ships only for Windows and linux-x64. Built with gcc against the system's libsqlite3 into
 * SQLite.Interop.dll beside the tests: the *_interop functions below hand on to the real sqlite3 calls,
 * and the plain sqlite3_* symbols that the provider also P/Invokes resolve through the linked
 * libsqlite3. Only what the program calls is here.
 *
 *   gcc -shared -fPIC -o SQLite.Interop.dll interop.c -lsqlite3
 */
#include <sqlite3.h>
#include <string.h>

static const char *text_len(const char *s, int *len)
{
    *len = s ? (int)strlen(s) : 0;
    return s;
}

/* last_rows_affected(): rows changed by the last statement, read back by the EF6 provider. */
static void last_rows_affected(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    sqlite3_result_int(ctx, sqlite3_changes(sqlite3_context_db_handle(ctx)));
}

/* charindex(needle, haystack): 1-based position of needle in haystack, 0 when absent. */
static void charindex(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const char *needle = (const char *)sqlite3_value_text(argv[0]);
    const char *haystack = (const char *)sqlite3_value_text(argv[1]);
    const char *found;
    if (needle == 0 || haystack == 0) {
        sqlite3_result_null(ctx);
        return;
    }
    found = strstr(haystack, needle);
    sqlite3_result_int(ctx, found ? (int)(found - haystack) + 1 : 0);
}

int sqlite3_open_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    int rc = sqlite3_open_v2(filename, db, flags, vfs);
    if (rc == SQLITE_OK) {
        sqlite3_create_function(*db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
        sqlite3_create_function(*db, "charindex", 2, SQLITE_UTF8, 0, charindex, 0, 0);
    }
    return rc;
}

int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }

int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int n, sqlite3_stmt **stmt, const char **tail, int *remaining)
{
    int rc = sqlite3_prepare_v2(db, sql, n, stmt, tail);
    *remaining = (*tail != 0) ? n - (int)(*tail - sql) : 0;
    return rc;
}

int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }

const char *sqlite3_errmsg_interop(sqlite3 *db, int *len) { return text_len(sqlite3_errmsg(db), len); }

const char *sqlite3_bind_parameter_name_interop(sqlite3_stmt *stmt, int i, int *len)
{
    return text_len(sqlite3_bind_parameter_name(stmt, i), len);
}

const char *sqlite3_column_name_interop(sqlite3_stmt *stmt, int i, int *len)
{
    return text_len(sqlite3_column_name(stmt, i), len);
}

const char *sqlite3_column_decltype_interop(sqlite3_stmt *stmt, int i, int *len)
{
    return text_len(sqlite3_column_decltype(stmt, i), len);
}

const char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *len)
{
    const char *s = (const char *)sqlite3_column_text(stmt, i);
    *len = sqlite3_column_bytes(stmt, i);
    return s;
}

const char *sqlite3_value_text_interop(sqlite3_value *val, int *len)
{
    const char *s = (const char *)sqlite3_value_text(val);
    *len = sqlite3_value_bytes(val);
    return s;
}
