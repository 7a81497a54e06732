/*
 * Abstract base for models that subclasses update every frame.
 */
using System.Windows;
using System.Windows.Controls;

namespace YukkuriAttack.Model
{
    public abstract class ForeGround : BaseObject
    {
        public abstract void Update();

    }
}
