/*
 * Short-lived effect model that queues itself for deletion once its frame counter passes 40.
 */
using System.Windows;

namespace YukkuriAttack.Model.Effect
{
    public class Effect : BaseObject
    {
        private int substatus;

        public void Update()
        {
            if (substatus > 40)
            {
                Remove();
            }
            substatus++;
        }

        public override void Remove()
        {
            GameScreen.Instance.InstancesEffect2Del.Add(this);
        }
    }
}
