/*
 * Searches the installed, present USB devices through SetupAPI for the first one whose friendly
 * name contains a given text or whose manufacturer equals a given name. GetByPartialFriendlyName
 * does all the work: it builds a device list for the USB enumerator, walks it by index, reads each
 * device's manufacturer and friendly name into one unmanaged buffer, and stops at the first match.
 * The three public wrappers call it and return the friendly name, the manufacturer, or whether
 * anything matched; all return null or false when nothing matches or the list cannot be built.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace MeldeVex.Core.WinAPI
{
    public class SetupAPI
    {
        #region Constants
        /// <summary>
        /// Enumerator name passed to SetupDiGetClassDevs so the list holds only devices under USB.
        /// </summary>
        private const string REGSTR_KEY_USB = "USB";
        private const int SPDRP_DRIVER = 0x00000009; // driver key name (R/W)
        private const int SPDRP_MFG = 0x0000000B; // manufacturer name (R/W)
        private const int SPDRP_FRIENDLYNAME = 0x0000000C; // friendly name (R/W)
        private const int SPDRP_DEVICEDESC = 0x00000000; // device description (R/W)
        private const int REG_SZ = 1;
        private const int INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// Size in bytes of the one buffer that both property reads share.
        /// </summary>
        private const int BUFFER_SIZE = 2048;

        [Flags]
        public enum DIGCF : int
        {
            DIGCF_DEFAULT = 0x00000001, // only valid with DIGCF_DEVICEINTERFACE
            DIGCF_PRESENT = 0x00000002,
            DIGCF_ALLCLASSES = 0x00000004,
            DIGCF_PROFILE = 0x00000008,
            DIGCF_DEVICEINTERFACE = 0x00000010,
        }
        #endregion

        #region API Declarations

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, out int RequiredSize);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(
        ref Guid ClassGuid, // selects the device information set to be built by SetupDiGetClassDevs(which Class of devices to return)
        Int32 Enumerator,//identifies the PnP enumerator that may be needed to guide the search.
        IntPtr hwndParent, // identifies the top-level window that the caller of SetupDiGetClassDevs may optionally provide.
        Int32 Flags // bit flags that specify characteristics of the returned device information set.
        );

        /// <summary>
        /// Taking ClassGuid as int lets 0 be passed as a null pointer, so no class filter applies
        /// and only the Enumerator string narrows the list.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(
        int ClassGuid, // selects the device information set to be built  - OR NULL
        string Enumerator, // identifies the PnP enumerator that may be needed to guide the search.
        IntPtr hwndParent, // identifies the top-level window that the caller of SetupDiGetClassDevs may optionally provide.
        Int32 Flags // bit flags that specify characteristics of the returned device information set.
        );

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiEnumDeviceInfo(
        IntPtr DeviceInfoSet, // handle to the device information set that SetupDiEnumDeviceInfo is to enumerate
        Int32 MemberIndex, // specifies the zero-based index of the device to retrieve information about.
        ref SP_DEVINFO_DATA DeviceInfoData // pointer to a buffer that receives identifying information (class, class GUID, and device instance handle) for the device information element specified by MemberIndex.
        );

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceRegistryProperty(
        IntPtr DeviceInfoSet, // handle to a device information set that contains the device representing the device
        ref SP_DEVINFO_DATA DeviceInfoData, // specifies an SP_DEVINFO_DATA structure that specifies the device
        Int32 iProperty, // specifies the REGISTRY PROPERTIES value that is to be retrieved
        ref Int32 PropertyRegDataType, // specifies address of the variable to receive the data type of the registry property
        IntPtr PropertyBuffer, // specifies the address of the buffer to receive the property value
        Int32 PropertyBufferSize, // specifies the size, in bytes, of the buffer pointed to by PropertyBuffer
        ref Int32 RequiredSize // specifies the address of a DWORD variable to receive the required buffer size
        );

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceInterfaceDetail(
        IntPtr DeviceInfoSet, // Wildcard
        ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
        ref SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData, // Wildcard
        Int32 DeviceInterfaceDetailDataSize,
        ref Int32 RequiredSize,
        ref SP_DEVINFO_DATA DeviceInfoData // Wildcard
        );
        #endregion

        #region Records

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVICE_INTERFACE_DATA
        {
            public Int32 cbSize;
            public Guid InterfaceClassGuid;
            public Int32 Flags;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            public Int32 cbSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string DevicePath;
        }

        /// <summary>
        /// C# structs default to sequential layout, which the API needs; cbSize must be set to
        /// Marshal.SizeOf before each call.
        /// </summary>
        private struct SP_DEVINFO_DATA
        {
            public Int32 cbSize;
            public Guid ClassGuid;

            public Int32 DevInst;
            public IntPtr Reserved;
        }

        #endregion

        // Returns the friendly name of the device with a specified string in its friendly name, null if not found
        public static string GetFriendlyNameByPartialMatch(string partial)
        {
            // The search stops at the first match in enumeration order, so when several devices
            // match only the first is reported.
            string friendlyName;

            string mfg = null;
            if (GetByPartialFriendlyName(partial, out friendlyName, ref mfg))
            {
                return friendlyName;
            }

            return null;
        }

        // Returns the device manufacturer of the device with a specified string in its friendly name, null if not found
        public static string GetMFGByPartialFriendlyName(string partial)
        {
            string friendlyName;

            string mfg = null;
            if (GetByPartialFriendlyName(partial, out friendlyName, ref mfg))
            {
                return mfg;
            }
            return null;
        }

        // Returns a value to indicate whether the device manufacturer specified can be found
        public static bool MFGExists(string mfg)
        {
            // With partial null, only exact equality with the manufacturer name decides a match;
            // the ref argument changes this method's own copy, not the caller's string.
            string friendlyName;

            return GetByPartialFriendlyName(null, out friendlyName, ref mfg);
        }

        // Returns a value to indicate whether the device with a specified string in its friendly name is installed
        public static bool GetByPartialFriendlyName(string partial, out string friendlyName, ref string mfg)
        {
            friendlyName = null;

            // With a text to search for, mfg is cleared so the manufacturer test cannot match: the
            // manufacturer read always leaves a non-null string, and null never equals it. Only
            // the friendly name then decides.
            if (partial != null)
            {
                mfg = null;
            }

            //get the handle to the device information set for all installed USB devices. 
            IntPtr hDevInfo = SetupDiGetClassDevs(0,
            REGSTR_KEY_USB,
            IntPtr.Zero,
            (int)(DIGCF.DIGCF_ALLCLASSES | DIGCF.DIGCF_PRESENT));

            // SetupDiGetClassDevs returns INVALID_HANDLE_VALUE on failure; then nothing is
            // allocated and the method falls through to return false.
            if (hDevInfo.ToInt64() != INVALID_HANDLE_VALUE) //if the returned value is valid
            {

                // One buffer is reused for every read and freed on both the match exit and the
                // no-match exit.
                IntPtr propertyBuffer = Marshal.AllocHGlobal(BUFFER_SIZE);
                string propertyString;

                bool more = true;
                int i = 0;

                // SetupDiEnumDeviceInfo returns false once the index passes the last device, which
                // ends the loop.
                while (more)
                {
                    SP_DEVINFO_DATA da = new SP_DEVINFO_DATA();
                    // cbSize must be set before each call, and a fresh struct is built for each
                    // index.
                    da.cbSize = Marshal.SizeOf(da);

                    more = SetupDiEnumDeviceInfo(hDevInfo, i, ref da);

                    if (more)
                    {
                        int requiredSize = 0;
                        // The API writes the property's actual type here, but the value is never
                        // checked afterwards, so both reads are treated as text.
                        int type = REG_SZ;

                        // Empty defaults stand in when a property cannot be read. Because every
                        // string contains the empty string, an empty partial matches the first
                        // device enumerated.
                        string deviceFriendlyName = "";
                        propertyString = "";

                        // Get the mfg in case we need it later
                        if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref da, SPDRP_MFG, ref type, propertyBuffer, BUFFER_SIZE, ref requiredSize))
                        {
                            propertyString = Marshal.PtrToStringAuto(propertyBuffer);
                        }

                        if (SetupDiGetDeviceRegistryProperty(hDevInfo, ref da, SPDRP_FRIENDLYNAME, ref type, propertyBuffer, BUFFER_SIZE, ref requiredSize))
                        {
                            deviceFriendlyName = Marshal.PtrToStringAuto(propertyBuffer);
                        }

                        // Example: partial "COM" matches a device named "USB Serial Port (COM3)",
                        // while MFGExists matches only a manufacturer string equal to its argument
                        // character for character, since == compares case-sensitively.
                        if (propertyString == mfg || (partial != null && deviceFriendlyName.Contains(partial)))
                        {
                            friendlyName = deviceFriendlyName;
                            mfg = propertyString;
                            // Both the buffer and the device list are released before the early
                            // return.
                            Marshal.FreeHGlobal(propertyBuffer);
                            SetupDiDestroyDeviceInfoList(hDevInfo);
                            return true;
                        }
                    }

                    i++;
                }

                Marshal.FreeHGlobal(propertyBuffer);

                SetupDiDestroyDeviceInfoList(hDevInfo);
            }

            // Cleared on failure so a caller's ref variable ends up null.
            mfg = null;
            return false;
        }



    } // class SetupAPI

} // namespace MeldeVex.Core.WinAPI
