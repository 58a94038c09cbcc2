using System.Runtime.InteropServices;

namespace NAudio.CoreAudioApi
{
    /// <summary>
    /// Device role of an audio endpoint (Windows ERole).
    /// </summary>
    public enum ERole
    {
        eConsole = 0,
        eMultimedia = 1,
        eCommunications = 2
    }
}

namespace NAudio.CoreAudioApi.Interfaces
{
    /// <summary>
    /// Windows' undocumented policy-config interface; only SetDefaultEndpoint is used, the ten
    /// methods before it in the vtable are left as a gap.
    /// </summary>
    [ComImport, Guid("f8679f50-850a-41cf-9c72-430f290290c8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPolicyConfig
    {
        void _VtblGap1_10();

        [PreserveSig]
        int SetDefaultEndpoint([MarshalAs(UnmanagedType.LPWStr)] string deviceIdArg, ERole roleArg);
    }

    /// <summary>
    /// The COM class that implements IPolicyConfig.
    /// </summary>
    [ComImport, Guid("870af99c-171d-4f9e-af0d-e63df40c2bc9")]
    internal class _PolicyConfigClient
    {
    }
}
