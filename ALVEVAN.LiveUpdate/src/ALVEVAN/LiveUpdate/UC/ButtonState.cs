/*
 * The mouse state of a skinned button, which picks the image it is drawn with.
 */
namespace ALVEVAN.LiveUpdate.UC
{
    public enum ButtonState
    {
        Normal,
        Hover,
        Pressed,
        Selected,
        Focused
    }
}
