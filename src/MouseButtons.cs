/*
 * Mouse button values are distinct bits, so they can be OR-ed together.
 */
namespace ZalveTix
{
    public enum MouseButtons
    {
        None = 0,
        Left = 1,
        Right = 2,
        Middle = 4,
    }
}
