/*
 * Keeps the player sprite in step with its model. On creation and on each Moved event, SetProperty
 * places the control so its bottom centre sits at the model's position, mirrors it to face the
 * model's way, and sets its ZIndex from Y so characters lower on screen draw in front.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using YukkuriAttack.Model.Characters;

namespace YukkuriAttack.Sprite.Characters
{
	public partial class KimeMaru : UserControl
	{
		double drawPosY;
		double drawPosX;
		public KimeMaru(Kimemaru kimemaru)
		{
			InitializeComponent();
			kimemaru.Moved += this._model_moved;
			drawPosY = -this.Height;
			drawPosX = -0.5 * this.Width;
			SetProperty(kimemaru);
		}

		private void _model_moved(object sender, EventArgs args)
		{
			Kimemaru kimemaru = (Kimemaru)sender;
			SetProperty(kimemaru);
		}
		private void SetProperty(Kimemaru kimemaru)
		{
			System.Windows.Media.ScaleTransform damageTransform = new System.Windows.Media.ScaleTransform();
			System.Windows.Media.ScaleTransform wayTransform = new System.Windows.Media.ScaleTransform();
			// The head flips every 5 ticks of substatus: 0 to 4 normal, 5 to 9 mirrored, then
			// repeating.
			if (kimemaru.substatus % 10 < 5)
			{
				damageTransform.ScaleX = 1.0;
			}
			else
			{
				damageTransform.ScaleX = -1.0;
			}
			this.head.RenderTransform = damageTransform;
			switch (kimemaru.way)
			{
				case Kimemaru.Way.right:
					wayTransform.ScaleX = -1.0;
					break;
				case Kimemaru.Way.left:
					wayTransform.ScaleX = 1.0;
					break;
			}
			this.SetValue(Canvas.ZIndexProperty, Convert.ToInt32(kimemaru.position.Y));
			this.RenderTransform = wayTransform;
			this.SetValue(Canvas.LeftProperty, kimemaru.position.X + drawPosX);
			this.SetValue(Canvas.TopProperty, kimemaru.position.Y + drawPosY);
		}
	}
}
