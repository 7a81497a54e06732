/*
 * Speed decay helper: once substatus passes 10, speed drops 0.5 per frame down to zero. For
 * example, speed 3 reaches 0 six frames later.
 */
using System.Windows;

namespace YukkuriAttack.Model.Characters
{
    class Movement
    {
        public double speed;    //移動する速度
        public double radian;   //現在移動している向き
        public int substatus;   //タイマ

        /// <summary>
        /// 毎フレームの処理を行います。(速度の減速化)
        /// </summary>
        public void Update()
        {
            //一定間隔後に速度初期化する
            if (substatus > 10)
            {
                speed -= 0.5;
                if (speed < 0.0)
                {
                    speed = 0.0;
                }
            }
            substatus++;
        }
    }
}
