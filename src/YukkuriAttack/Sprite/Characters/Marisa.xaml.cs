/*
 * Draws a Marisa from its model on creation and on each Moved event, showing the moving, eating or
 * damaging image for the model's status and placing the control's bottom centre at the model's
 * position, z-ordered by Y.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using YukkuriAttack.Model.Characters;

namespace YukkuriAttack.Sprite.Characters
{
	public partial class Marisa : UserControl
	{
		double drawPosY;
		double drawPosX;
		public Marisa(Model.Characters.Marisa model)
		{
			InitializeComponent();
			model.Moved += this._model_moved;
			// With these offsets, a 60 by 80 control at (100, 200) gets Left 70 and Top 120.
			drawPosY = -this.Height;
			drawPosX = -0.5 * this.Width;
			// Lets the game screen find this sprite when it removes the model.
			model.usercontrol = this;
			SetProperty(model);
		}

		private void _model_moved(object sender, EventArgs e)
		{
			Model.Characters.Marisa model = (Model.Characters.Marisa)sender;
			SetProperty(model);
		}

		private void SetProperty(Model.Characters.Marisa model)
		{
			switch (model.status)
			{
				case Yukkuri.Status.moving:
					// Bounce height is |cos(3 × substatus degrees)| × 25: 25 at substatus 0, 0 at
					// 30, and 25 again at 60.
					double diff = Math.Abs(Math.Cos(model.substatus * 3 * Math.PI / 180) * 25);
					this.ImageMoving.SetValue(Canvas.TopProperty, -diff);
					this.ImageMoving.Visibility = Visibility.Visible;
					this.ImageEating.Visibility = Visibility.Collapsed;
					this.ImageDamaging.Visibility = Visibility.Collapsed;
					break;
				case Yukkuri.Status.eating:
					System.Windows.Media.ScaleTransform scale = new System.Windows.Media.ScaleTransform();
					// Eating pulses the image between 0.8 and 1.2 times its size, with 1.2 at
					// substatus 0, 0.8 at 45 and back to 1.2 at 90.
					scale.ScaleX = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
					scale.ScaleY = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
					this.ImageEating.RenderTransform = scale;
					this.ImageMoving.Visibility = Visibility.Collapsed;
					this.ImageEating.Visibility = Visibility.Visible;
					this.ImageDamaging.Visibility = Visibility.Collapsed;
					break;
				case Yukkuri.Status.damaging:
					this.ImageMoving.Visibility = Visibility.Collapsed;
					this.ImageEating.Visibility = Visibility.Collapsed;
					this.ImageDamaging.Visibility = Visibility.Visible;
					break;
			}
			System.Windows.Media.ScaleTransform wayTransform = new System.Windows.Media.ScaleTransform();
			switch (model.direction)
			{
				case Yukkuri.Direction.right:
					wayTransform.ScaleX = -1.0;
					break;
				case Yukkuri.Direction.left:
					wayTransform.ScaleX = 1.0;
					break;
			}
			this.RenderTransform = wayTransform;
			this.SetValue(Canvas.ZIndexProperty, Convert.ToInt32(model.position.Y));
			this.SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
			this.SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
		}
	}
}
