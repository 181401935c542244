/*
 * Enumerates seven drawable shape kinds as int codes.
 */
namespace peltevo
{
    namespace SportPro2
    {
        public enum enShapeType : int
        {
            /// <summary>
            /// Rectangle is 0 and each later member counts up by one, so Curve is 6.
            /// </summary>
            Rectangle,
            RoundRectangle,
            Ellipse,
            Arc,
            Line,
            Chord,
            Curve
        }
    }
}
