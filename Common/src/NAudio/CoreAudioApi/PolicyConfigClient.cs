/*
 * Sets the system default audio endpoint for a role through the COM IPolicyConfig interface,
 * raising any failing HRESULT as an exception.
 */
using NAudio.CoreAudioApi.Interfaces;
using System.Runtime.InteropServices;

namespace NAudio.CoreAudioApi
{
    public class PolicyConfigClient
    {
        public void SetDefaultEndpoint(string devID, ERole eRole)
        {
            Marshal.ThrowExceptionForHR(_PolicyConfig.SetDefaultEndpoint(devID, eRole));
        }

        readonly IPolicyConfig _PolicyConfig = (new _PolicyConfigClient() as IPolicyConfig);
    }
}
