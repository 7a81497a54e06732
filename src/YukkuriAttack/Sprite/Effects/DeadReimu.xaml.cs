/*
 * Places an effect sprite once, bottom-centred on the effect's position, and starts Storyboard1;
 * it subscribes to no move event, and ef.usercontrol lets RemoveObjects on the game screen remove
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using YukkuriAttack.Model.Effect;

namespace YukkuriAttack.Sprite.Effects
{
	public partial class DeadReimu : UserControl
	{
		double drawPosY;
		double drawPosX;
		public DeadReimu(Effect ef)
		{
			InitializeComponent();
			drawPosY = -this.Height;
			drawPosX = -0.5 * this.Width;
			ef.usercontrol = this;
			SetProperty(ef);
			Storyboard1.Begin();

		}

		public void SetProperty(Effect ef)
		{
			this.SetValue(Canvas.LeftProperty, ef.position.X + drawPosX);
			this.SetValue(Canvas.TopProperty, ef.position.Y + drawPosY);
		}
	}
}
