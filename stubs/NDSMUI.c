/*
 * Stand-in for the product's NDSMUI.dll (its localized user-interface strings), built for the
 * tests on Linux, where Mono loads it as libNDSMUI.so. Only the two calls the tests reach:
 * CFWRP_NdsGetMUIPath gives the language folder, named by the setting NDSMUI_STUB_MUIPATH and by
 * default stubs/mui/en-US; CFWRP_NdsLoadString looks stID up in the table NDSMUI.txt in that
 * folder, one ID=text a line, and returns FALSE for an id the table lacks.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* CFWRP_NLS as marshalled: two ints, then the ANSI id and the caller's buffer of Size + 1 characters. */
typedef struct {
    int Size;
    int Length;
    const char *stID;
    char *stBuff;
} CFWRP_NLS;

static const char *mui_path(void)
{
    const char *path = getenv("NDSMUI_STUB_MUIPATH");
    return (path != NULL && *path != '\0') ? path : STUB_DEFAULT_MUIPATH;
}

static int put_text(CFWRP_NLS *nls, const char *text)
{
    size_t length = strlen(text);
    if (nls == NULL || nls->stBuff == NULL)
        return 0;
    if (length > (size_t)nls->Size)
        length = (size_t)nls->Size;
    memcpy(nls->stBuff, text, length);
    nls->stBuff[length] = '\0';
    nls->Length = (int)length;
    return 1;
}

int CFWRP_NdsGetMUIPath(CFWRP_NLS *nls)
{
    return put_text(nls, mui_path());
}

int CFWRP_NdsLoadString(CFWRP_NLS *nls)
{
    char table[4096], line[2048];
    size_t idLength;
    int found = 0;
    FILE *file;

    if (nls == NULL || nls->stID == NULL)
        return 0;
    snprintf(table, sizeof table, "%s/NDSMUI.txt", mui_path());
    file = fopen(table, "r");
    if (file == NULL)
        return 0;
    idLength = strlen(nls->stID);
    while (!found && fgets(line, sizeof line, file) != NULL) {
        if (strncmp(line, nls->stID, idLength) == 0 && line[idLength] == '=') {
            char *text = line + idLength + 1;
            text[strcspn(text, "\r\n")] = '\0';
            found = put_text(nls, text);
        }
    }
    fclose(file);
    return found;
}
