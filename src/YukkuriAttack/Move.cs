namespace YukkuriAttack
{
    /// <summary>
    /// Movement pattern read by the characters' UpdateMoving.
    /// </summary>
    public enum Move
    {
        /// <summary>
        /// まっすぐ
        /// </summary>
        straight,
        /// <summary>
        /// Ｚ字
        /// </summary>
        zigzag,
    }
}
