using Microsoft.Win32.SafeHandles;

namespace UsbHid
{
    ///<summary>
    ///A class derived from system.Runtime.InteropServices.SafeHandles to manage releasing  
    ///the information set for use by the Win32 API.
    ///</summary>
    public class SafeInfoSetHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        ///<summary>
        ///A replacement for the default constructor that indicates whether the handle should be 
        ///released by the default ReleaseHandle method.
        ///</summary>
        public SafeInfoSetHandle(bool ownsHandle): base(ownsHandle)
        {}

        ///<summary>
        ///A private constructor to prevent instantiating the class without specifically setting the 
        ///ownsHandle parameter.
        ///</summary>
        private SafeInfoSetHandle(): base(true)
        {}
        
        ///<summary>
        ///Destroys the device information set and frees all associated memory.
        ///Calls the Win32 API SetupDiDestroyDeviceInfoList through platform invoke. 
        ///</summary>
        ///
        ///<returns>
        ///True if a valid handle is released.  False if not.
        ///</returns>
        
        protected override bool ReleaseHandle()
        {
            // Runs only for an owned handle that is not zero or minus one. A failed destroy makes
            // the release report failure.
            return NativeMethods.SetupDiDestroyDeviceInfoList(handle);
        }
    }
}
