/*
 * Foreground scenery model whose frame update only raises the moved notification, and whose
 * removal does nothing.
 */
using System.Windows;
using YukkuriAttack;

namespace YukkuriAttack.Model
{
    public class Foreground01:ForeGround
    {
        private int substatus = 0;
        /// <summary>
        /// 毎フレームごとの処理
        /// </summary>
        public override void Update()
        {
            OnMoved(this);
        }

        public override void Remove()
        {
        }


    }
}
