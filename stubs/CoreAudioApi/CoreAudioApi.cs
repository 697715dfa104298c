/*
 * Replacement for the CoreAudioApi wrapper of the Windows Core Audio API, with only the members
 * that Classlib/Volume.cs calls. It hands each call on to NAudio.CoreAudioApi (package
 * NAudio.Wasapi), which does the real work on Windows. The enum values are those of the Windows
 * EDataFlow and ERole enumerations, which NAudio's DataFlow and Role share.
 */
using NAudio.CoreAudioApi;

namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender = 0
    }

    public enum ERole
    {
        eMultimedia = 1
    }

    public class MMDeviceEnumerator
    {
        private readonly NAudio.CoreAudioApi.MMDeviceEnumerator _enumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return new MMDevice(_enumerator.GetDefaultAudioEndpoint((DataFlow)dataFlow, (Role)role));
        }
    }

    public class MMDevice
    {
        private readonly NAudio.CoreAudioApi.MMDevice _device;

        internal MMDevice(NAudio.CoreAudioApi.MMDevice device)
        {
            _device = device;
        }

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return _device.AudioEndpointVolume; }
        }
    }
}
