/*
 * Adds nothing to SmartLinkWebDAO, whose "audio" Type branch sets its playback flags.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class SmartLinkAudioDAO : SmartLinkWebDAO
    {
    }
}
