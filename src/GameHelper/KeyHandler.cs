/*
 * Tracks which keys are held on the given element: the KeyDown handler adds a key to pressedKeys
 * at most once, even if KeyDown comes again before KeyUp, and the KeyUp handler takes it out
 * again.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GameHelper
{
    /// <summary>
    /// 与えられた要素の上で押されているキーを保持する
    /// </summary>
    public class KeyHandler
    {
        private List<Key> pressedKeys = new List<Key>();

        public KeyHandler(UIElement target)
        {
            target.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (!pressedKeys.Contains(e.Key))
                {
                    pressedKeys.Add(e.Key);
                }
            };
            target.KeyUp += delegate(object sender, KeyEventArgs e)
            {
                pressedKeys.Remove(e.Key);
            };
        }
    }
}
