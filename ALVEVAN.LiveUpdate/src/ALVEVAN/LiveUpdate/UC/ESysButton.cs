/*
 * Which caption buttons FormEx shows: all three, close and minimize, or close alone.
 */
namespace ALVEVAN.LiveUpdate.UC
{
    public enum ESysButton
    {
        All,
        Close_Mini,
        Close
    }
}
