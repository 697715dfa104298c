/*
 * Mutes the default multimedia playback device through CoreAudioApi, then unmutes it later, but
 * only if this class did the muting. A device the user had already muted stays muted. Mute must
 * run before UnMute, because UnMute uses the device that Mute fetched.
 */
namespace CorporateScreenSaver.Classlib
{
    #region Using Directives
    using CoreAudioApi;
    #endregion

    internal class Volume
    {
        private readonly MMDeviceEnumerator _devEnum = new MMDeviceEnumerator();
        private MMDevice _defaultDevice;
        private bool _ssMuted;

        internal void Mute()
        {
            _defaultDevice =
                _devEnum.GetDefaultAudioEndpoint(EDataFlow.eRender,
                    ERole.eMultimedia);
            if (_defaultDevice.AudioEndpointVolume.Mute == false)
            {
                _defaultDevice.AudioEndpointVolume.Mute =
                    !_defaultDevice.AudioEndpointVolume.Mute;
                // This flag records that the mute came from here; UnMute checks it.
                _ssMuted = true;
            }
        }

        internal void UnMute()
        {
            if (_ssMuted == true)
            {
                _defaultDevice.AudioEndpointVolume.Mute = false;
                _ssMuted = false;
            }
        }
    }
}
