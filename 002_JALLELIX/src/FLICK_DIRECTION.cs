/*
 * Four flick directions: UP 0, DOWN 1, LEFT 2, RIGHT 3.
 */
namespace JALLELIX
{
    public enum FLICK_DIRECTION
    {
        UP,
        DOWN,
        LEFT,
        RIGHT,

    }
}
