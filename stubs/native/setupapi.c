/*
 * Stand-in for the Windows setupapi.dll, as called by MeldeVex.Core's SetupAPI class under Mono.
 * It lists the USB devices present: one FTDI USB serial cable, whose friendly name is
 * "USB Serial Port (<port>)" with <port> taken from the environment variable FDP_STUB_PORT (the
 * stand-in logger's port), and whose manufacturer is "FTDI". Without FDP_STUB_PORT no device is
 * present. Strings are handed out as UTF-8, which is what Mono's CharSet.Auto reads on Linux.
 * Device-list handles are small numbers.
 *
 * Build: gcc -shared -fPIC -O2 -o libsetupapi.so setupapi.c
 * Mono finds it for DllImport("setupapi.dll") as libsetupapi.so on LD_LIBRARY_PATH.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SPDRP_DEVICEDESC 0x00
#define SPDRP_MFG 0x0B
#define SPDRP_FRIENDLYNAME 0x0C
#define REG_SZ 1
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_DATA 13
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define INVALID_HANDLE_VALUE ((intptr_t)-1)
#define MAX_LISTS 64

typedef struct
{
    uint32_t cbSize;
    uint8_t ClassGuid[16];
    uint32_t DevInst;
    intptr_t Reserved;
} SP_DEVINFO_DATA;

/* Open device lists: handle h is in use while list_open[h] is set; handle 0 is never given. */
static int list_open[MAX_LISTS];

/* Number of devices present: the FTDI cable when the logger's port is known. */
static int device_count(void)
{
    const char *port = getenv("FDP_STUB_PORT");
    return (port != NULL && port[0] != 0) ? 1 : 0;
}

static int valid_list(intptr_t h)
{
    if (h > 0 && h < MAX_LISTS && list_open[h])
        return 1;
    errno = ERROR_INVALID_HANDLE;
    return 0;
}

static intptr_t new_list(void)
{
    intptr_t h;
    for (h = 1; h < MAX_LISTS; h++)
    {
        if (!list_open[h])
        {
            list_open[h] = 1;
            return h;
        }
    }
    return INVALID_HANDLE_VALUE;
}

/* Both overloads of SetupDiGetClassDevs land here; the class and enumerator select the USB
 * devices, which are all the devices this stand-in knows. */
intptr_t SetupDiGetClassDevs(void *classGuid, const char *enumerator, void *hwndParent, int32_t flags)
{
    return new_list();
}

int32_t SetupDiEnumDeviceInfo(intptr_t list, int32_t memberIndex, SP_DEVINFO_DATA *data)
{
    if (!valid_list(list))
        return 0;
    if (memberIndex < 0 || memberIndex >= device_count())
    {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    memset(data->ClassGuid, 0, sizeof(data->ClassGuid));
    data->DevInst = memberIndex + 1;
    data->Reserved = 0;
    return 1;
}

int32_t SetupDiGetDeviceRegistryProperty(intptr_t list, SP_DEVINFO_DATA *data, int32_t property,
    int32_t *regDataType, char *buffer, int32_t bufferSize, int32_t *requiredSize)
{
    char text[2048];

    if (!valid_list(list))
        return 0;
    if (data->DevInst < 1 || data->DevInst > device_count())
    {
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    switch (property)
    {
    case SPDRP_MFG:
        snprintf(text, sizeof(text), "FTDI");
        break;
    case SPDRP_FRIENDLYNAME:
        snprintf(text, sizeof(text), "USB Serial Port (%s)", getenv("FDP_STUB_PORT"));
        break;
    case SPDRP_DEVICEDESC:
        snprintf(text, sizeof(text), "USB Serial Port");
        break;
    default:
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    if (regDataType != NULL)
        *regDataType = REG_SZ;
    if (requiredSize != NULL)
        *requiredSize = (int32_t)strlen(text) + 1;
    if (buffer == NULL || bufferSize < (int32_t)strlen(text) + 1)
    {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    strcpy(buffer, text);
    return 1;
}

int32_t SetupDiGetDeviceInstanceId(intptr_t list, SP_DEVINFO_DATA *data, char *instanceId,
    int32_t instanceIdSize, int32_t *requiredSize)
{
    char text[64];

    if (!valid_list(list))
        return 0;
    if (data->DevInst < 1 || data->DevInst > device_count())
    {
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    snprintf(text, sizeof(text), "FTDIBUS\\VID_0403+PID_6001+FDP%04d\\0000", (int)data->DevInst);
    if (requiredSize != NULL)
        *requiredSize = (int32_t)strlen(text) + 1;
    if (instanceId == NULL || instanceIdSize < (int32_t)strlen(text) + 1)
    {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    strcpy(instanceId, text);
    return 1;
}

/* Device interfaces are not listed by this stand-in. */
int32_t SetupDiGetDeviceInterfaceDetail(intptr_t list, void *interfaceData, void *detailData,
    int32_t detailDataSize, int32_t *requiredSize, SP_DEVINFO_DATA *data)
{
    if (valid_list(list))
        errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int32_t SetupDiDestroyDeviceInfoList(intptr_t list)
{
    if (!valid_list(list))
        return 0;
    list_open[list] = 0;
    return 1;
}
