/*
 * Stand-in for polysym32.dll (Handicom Polysym, a native Windows symbol renderer with licensed symbol
 * databases): the entry points SymbolPicker.SymbolPickerV2 calls through PolySim. This machine has no
 * Polysym licence and no symbol databases, so the registration queries answer 0 (no licence), the
 * database list is empty, and selecting, opening and drawing a symbol report failure.
 * Build: gcc -shared -fPIC -O2 -o libpolysym32.so polysym32.c   (Mono maps polysym32.dll to it)
 */
#include <stddef.h>
#include <stdint.h>

#define PS_OK 0u
#define PS_E_FAIL 0x80004005u

typedef struct
{
    int32_t x, y, width, height;
} PsRect;

static int16_t currentLanguage = 1043;

/* Number of licensed items of the kind asked (software or dongle registration): none. */
int32_t GetRegistrationInfo(int32_t regType, int32_t itemType, void *info, int32_t count)
{
    (void)regType; (void)itemType; (void)info; (void)count;
    return 0;
}

/* Number of installed databases; fills up to count records when info is given: none installed. */
int32_t GetDBInfo(void *info, int32_t count)
{
    (void)info; (void)count;
    return 0;
}

void InitDatabaseLanguage(int16_t languageId)
{
    currentLanguage = languageId;
}

/* Shows the symbol chooser; without databases there is nothing to choose from. */
uint32_t SelectSymbol(int32_t *id, int32_t *cc, int32_t *synNr, char *text, int32_t count)
{
    (void)id; (void)cc; (void)synNr;
    if (text != NULL && count > 0)
        text[0] = '\0';
    return PS_E_FAIL;
}

uint32_t OpenDatabase(int32_t databaseId, void **database)
{
    (void)databaseId;
    if (database != NULL)
        *database = NULL;
    return PS_E_FAIL;
}

uint32_t CloseDatabase(void *database)
{
    return database == NULL ? PS_OK : PS_E_FAIL;
}

int32_t GetName(void *database, int32_t cc, int32_t synNr, char *text, int32_t count)
{
    (void)database; (void)cc; (void)synNr;
    if (text != NULL && count > 0)
        text[0] = '\0';
    return 0;
}

uint32_t GetWHRatio(void *database, int32_t cc, int32_t synNr, float *ratio)
{
    (void)database; (void)cc; (void)synNr;
    if (ratio != NULL)
        *ratio = 0.0f;
    return PS_E_FAIL;
}

uint32_t Draw(void *database, void *dc, PsRect rect, int32_t cc, int32_t synNr, uint32_t flags)
{
    (void)database; (void)dc; (void)rect; (void)cc; (void)synNr; (void)flags;
    return PS_E_FAIL;
}
