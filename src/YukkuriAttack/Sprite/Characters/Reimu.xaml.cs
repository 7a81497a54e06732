/*
 * Draws a Reimu from its model on creation and on each Moved event. ShowOnly picks the image for
 * the status, the image bounces or pulses by substatus, and the control's bottom centre is put at
 * the model's position with ZIndex from Y.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using YukkuriAttack.Model.Characters;

namespace YukkuriAttack.Sprite.Characters
{
	public partial class Reimu : UserControl
	{
		double drawPosY;
		double drawPosX;
		public Reimu(Model.Characters.Reimu model)
		{
			InitializeComponent();
			model.Moved += this._model_moved;
			drawPosY = -this.Height;
			drawPosX = -0.5 * this.Width;
			// Lets RemoveObjects on the game screen take this sprite off its canvas.
			model.usercontrol = this;
			SetProperty(model);
		}

		private void _model_moved(object sender, EventArgs e)
		{
			Model.Characters.Reimu model = (Model.Characters.Reimu)sender;
			SetProperty(model);
		}

		/// <summary>
		/// Shows exactly the given image and collapses the other two.
		/// </summary>
		private void ShowOnly(Image visibleImage)
		{
			this.ImageMoving.Visibility = visibleImage == this.ImageMoving ? Visibility.Visible : Visibility.Collapsed;
			this.ImageEating.Visibility = visibleImage == this.ImageEating ? Visibility.Visible : Visibility.Collapsed;
			this.ImageDamaging.Visibility = visibleImage == this.ImageDamaging ? Visibility.Visible : Visibility.Collapsed;
		}

		private void SetProperty(Model.Characters.Reimu model)
		{
			switch (model.status)
			{
				case Yukkuri.Status.moving:
					// Bounce height is |cos(3 × substatus degrees)| × 25, so it peaks at 25 every
					// 60 ticks and touches 0 at 30.
					double bounce = Math.Abs(Math.Cos(model.substatus * 3 * Math.PI / 180) * 25);
					this.ImageMoving.SetValue(Canvas.TopProperty, -bounce);
					ShowOnly(this.ImageMoving);
					break;
				case Yukkuri.Status.eating:
					// One factor scales both axes, from 1.2 at substatus 0 down to 0.8 at 45.
					double factor = 1 + 0.2 * Math.Cos(model.substatus * 4 * Math.PI / 180);
					System.Windows.Media.ScaleTransform eatTransform = new System.Windows.Media.ScaleTransform();
					eatTransform.ScaleX = factor;
					eatTransform.ScaleY = factor;
					this.ImageEating.RenderTransform = eatTransform;
					ShowOnly(this.ImageEating);
					break;
				case Yukkuri.Status.damaging:
					ShowOnly(this.ImageDamaging);
					break;
			}
			System.Windows.Media.ScaleTransform directionTransform = new System.Windows.Media.ScaleTransform();
			// Facing right mirrors the whole sprite horizontally.
			if (model.direction == Yukkuri.Direction.right)
			{
				directionTransform.ScaleX = -1.0;
			}
			else if (model.direction == Yukkuri.Direction.left)
			{
				directionTransform.ScaleX = 1.0;
			}
			this.RenderTransform = directionTransform;
			this.SetValue(Canvas.ZIndexProperty, Convert.ToInt32(model.position.Y));
			this.SetValue(Canvas.LeftProperty, model.position.X + drawPosX);
			this.SetValue(Canvas.TopProperty, model.position.Y + drawPosY);
		}
	}
}
