/*
 * Stand-in for the product's CFWRPAR_CS.dll (the wireless switch, radio and link driver), built
 * for the tests on Linux, where Mono loads it as libCFWRPAR_CS.so. Only the calls the tests reach.
 * Each call reads the simulated state afresh from the file named by the setting
 * CFWRPAR_STUB_STATE, one key=value a line:
 *   switch=N          wireless communication switch (1 off, 2 on)
 *   rf=N              radio bits (2 WLAN, 8 Bluetooth, 32 WiMAX, 128 WWAN)
 *   fnf8=N            Fn+F8 radio bits
 *   linkspeed.ID=N    link speed of the adapter whose NetCfgInstanceId is ID
 * A missing file or value is an error: the status calls return nonzero, GetLinkSpeedEx 0.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    int iStatus;
} CFWRP_AR_Status;

static int read_state(const char *key, long *value)
{
    const char *path = getenv("CFWRPAR_STUB_STATE");
    char line[1024];
    size_t keyLength = strlen(key);
    int found = 0;
    FILE *file;

    if (path == NULL || (file = fopen(path, "r")) == NULL)
        return 0;
    while (!found && fgets(line, sizeof line, file) != NULL) {
        if (strncmp(line, key, keyLength) == 0 && line[keyLength] == '=') {
            char *end;
            *value = strtol(line + keyLength + 1, &end, 10);
            found = end != line + keyLength + 1;
        }
    }
    fclose(file);
    return found;
}

static int get_status(const char *key, CFWRP_AR_Status *status)
{
    long value;
    if (status == NULL || !read_state(key, &value))
        return 1;
    status->iStatus = (int)value;
    return 0;
}

int CFWRP_AR_GetWirelessCommunicationSwitchStatus(CFWRP_AR_Status *status)
{
    return get_status("switch", status);
}

int CFWRP_AR_GetRfStatus(CFWRP_AR_Status *status)
{
    return get_status("rf", status);
}

int CFWRP_AR_GetFnF8Status(CFWRP_AR_Status *status)
{
    return get_status("fnf8", status);
}

int GetLinkSpeedEx(const char *netCfgInstanceId)
{
    char key[512];
    long value;
    if (netCfgInstanceId == NULL)
        return 0;
    snprintf(key, sizeof key, "linkspeed.%s", netCfgInstanceId);
    return read_state(key, &value) ? (int)value : 0;
}
