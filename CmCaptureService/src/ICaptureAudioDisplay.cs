/*
 * Declares a single boolean operation, AudioDisplay, for implementing types.
 */
using CmCaptureService.Enum;
using CmCaptureService.Model;

namespace CmCaptureService
{
    public interface ICaptureAudioDisplay
    {
        bool AudioDisplay();
    }
}
