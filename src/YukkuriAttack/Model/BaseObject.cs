/*
 * Base for game models: it holds motion state and the control that draws the model, and it raises
 * Moved so that control can redraw.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace YukkuriAttack.Model
{
    public abstract class BaseObject : GameHelper.Model.Object
    {
        public EventHandler Moved;

        public Point velocity;
        public double speed;
        public double radian;

        public UserControl usercontrol;
        public abstract void Remove();

        /// <summary>
        /// Subscribers receive the sender passed in. The shown models pass themselves.
        /// </summary>
        protected void OnMoved(object sender)
        {
            if (Moved != null)
            {
                Moved(sender, new EventArgs());
            }
        }
    }
}
