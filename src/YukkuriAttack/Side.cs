/*
 * A two-valued choice between the left and right sides.
 */
namespace YukkuriAttack
{
    public enum Side
    {
        left,right
    }
}
