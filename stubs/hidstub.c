/*
 * Замена для Windows-библиотек hid.dll, setupapi.dll и функций RegisterDeviceNotification /
 * UnregisterDeviceNotification из user32.dll: запуск конфигуратора ЭНИП под Mono вне Windows.
 *
 * UsbHid.Hid (002_EnipConfigurator/src/UsbHid/UsbHid.cs) вызывает эти функции уже при
 * создании главного окна и панели дополнительных настроек. Стека HID Windows здесь нет, и библиотека
 * отвечает так, как отвечает Windows на компьютере без подключённых HID-устройств: в классе интерфейсов
 * HID нет ни одного устройства, уведомления регистрируются, но ни одно не приходит, а функции, которым
 * нужно открытое HID-устройство, завершаются с ошибкой ERROR_INVALID_HANDLE.
 *
 * Собирается EnipConfigurator.csproj (gcc, только вне Windows) в libhidstub.so рядом с программой;
 * подключается через App.config (<dllmap ... os="!windows"/>). Последнюю ошибку вызова с
 * SetLastError = true Mono берёт из errno, поэтому коды ошибок Windows записываются туда.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef struct { uint32_t Data1; uint16_t Data2; uint16_t Data3; uint8_t Data4[8]; } GUID;

#define TRUE 1
#define FALSE 0
#define INVALID_HANDLE_VALUE ((void *)(intptr_t)-1)

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NO_MORE_ITEMS 259

#define DIGCF_ALLCLASSES 0x00000004
#define DBT_DEVTYP_DEVICEINTERFACE 0x00000005
#define DBT_DEVTYP_HANDLE 0x00000006
#define HIDP_STATUS_INVALID_PREPARSED_DATA 0xC0110001u

/* GUID_DEVINTERFACE_HID {4D1E55B2-F16F-11CF-88CB-001111000030} */
static const GUID hid_guid = { 0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };

/* ---- hid.dll ---- */

void HidD_GetHidGuid(GUID *guid)
{
    *guid = hid_guid;
}

/* Открыть HID-устройство здесь нельзя, поэтому любой переданный описатель — не описатель HID-устройства. */
static BOOL no_device(void)
{
    errno = ERROR_INVALID_HANDLE;
    return FALSE;
}

BOOL HidD_GetAttributes(void *device, void *attributes) { (void)device; (void)attributes; return no_device(); }
BOOL HidD_GetPreparsedData(void *device, void **preparsed) { (void)device; *preparsed = NULL; return no_device(); }
BOOL HidD_GetProductString(void *device, void *buffer, DWORD length) { (void)device; (void)buffer; (void)length; return no_device(); }
BOOL HidD_GetSerialNumberString(void *device, void *buffer, DWORD length) { (void)device; (void)buffer; (void)length; return no_device(); }
uint32_t HidP_GetCaps(void *preparsed, void *caps) { (void)preparsed; (void)caps; return HIDP_STATUS_INVALID_PREPARSED_DATA; }

/* ---- setupapi.dll ---- */

/* Набор сведений об устройствах: класс интерфейсов, для которого он построен, и число найденных интерфейсов (ноль). */
typedef struct {
    GUID class_guid;
    DWORD flags;
    DWORD count;
} device_info_set;

void *SetupDiGetClassDevs(const GUID *class_guid, const void *enumerator, void *parent, DWORD flags)
{
    device_info_set *set;
    (void)enumerator; (void)parent;
    if (class_guid == NULL && !(flags & DIGCF_ALLCLASSES)) {
        errno = ERROR_INVALID_PARAMETER;
        return INVALID_HANDLE_VALUE;
    }
    set = calloc(1, sizeof *set);
    if (class_guid != NULL)
        set->class_guid = *class_guid;
    set->flags = flags;
    set->count = 0; /* HID-устройств не подключено */
    errno = 0;
    return set;
}

BOOL SetupDiEnumDeviceInterfaces(void *handle, void *device_info, const GUID *guid, DWORD index, void *interface_data)
{
    device_info_set *set = handle;
    (void)device_info; (void)guid; (void)interface_data;
    if (set == NULL || set == INVALID_HANDLE_VALUE) {
        errno = ERROR_INVALID_HANDLE;
        return FALSE;
    }
    if (index >= set->count) {
        errno = ERROR_NO_MORE_ITEMS;
        return FALSE;
    }
    errno = 0;
    return TRUE;
}

/* Подробности есть только у интерфейса, выданного SetupDiEnumDeviceInterfaces, а в наборе их нет. */
BOOL SetupDiGetDeviceInterfaceDetail(void *handle, void *interface_data, void *detail, DWORD detail_size, DWORD *required_size, void *device_info)
{
    (void)handle; (void)interface_data; (void)detail; (void)detail_size; (void)device_info;
    if (required_size != NULL)
        *required_size = 0;
    errno = ERROR_INVALID_PARAMETER;
    return FALSE;
}

BOOL SetupDiDestroyDeviceInfoList(void *handle)
{
    if (handle == NULL || handle == INVALID_HANDLE_VALUE) {
        errno = ERROR_INVALID_HANDLE;
        return FALSE;
    }
    free(handle);
    errno = 0;
    return TRUE;
}

/* ---- user32.dll ---- */

typedef struct { DWORD size; DWORD device_type; DWORD reserved; } broadcast_header;

/* Регистрация: окно-получатель и фильтр. Без HID-устройств уведомлений о подключении и отключении не бывает. */
typedef struct {
    void *recipient;
    DWORD device_type;
    DWORD flags;
} notification;

void *RegisterDeviceNotification(void *recipient, const broadcast_header *filter, DWORD flags)
{
    notification *n;
    if (filter == NULL || (filter->device_type != DBT_DEVTYP_DEVICEINTERFACE && filter->device_type != DBT_DEVTYP_HANDLE)) {
        errno = ERROR_INVALID_DATA;
        return NULL;
    }
    n = malloc(sizeof *n);
    n->recipient = recipient;
    n->device_type = filter->device_type;
    n->flags = flags;
    errno = 0;
    return n;
}

BOOL UnregisterDeviceNotification(void *handle)
{
    if (handle == NULL) {
        errno = ERROR_INVALID_HANDLE;
        return FALSE;
    }
    free(handle);
    errno = 0;
    return TRUE;
}
