/*
 * Which corners GradientPainter rounds: None (0) fills a plain rectangle with highlight and glow;
 * the others name the rounded corners (All adds a plain rectangle path).
 */
namespace GradientRendering
{
    internal enum CornerStyle
    {
        None,
        All,
        Round,
        RoundLeft,
        RoundRight,
        RoundTop,
        RoundBottom
    }
}
