/*
 * Checks collision geometry and creature rules. At builds a bare object at a point, and each shape
 * takes its position from the object it is attached to. Moving that object between assertions
 * therefore moves the shape, so each boundary can be probed one pixel at a time. The later tests
 * call Game.StartGame first so that GameScreen.Instance exists for the creatures, effects and
 * click point they use. The last test checks that HighScore writes its value to storage and reads
 * it back.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GameHelper.Collisions;
using YukkuriAttack.Model.Characters;
using Xunit;

namespace YukkuriAttack.Tests
{
    public class RulesTests
    {
        private static GameHelper.Model.Object At(double x, double y)
        {
            return new GameHelper.Model.Object { position = new Point(x, y) };
        }

        [Fact]
        public void IsHitComparesCirclesRectanglesAndSegmentsInEitherOrder()
        {
            var a = At(0, 0);
            var b = At(-50, 0);
            var circle = new CollisionCircle(a) { radius = 25 };
            var other = new CollisionCircle(b) { radius = 25 };
            // The centres are 50 apart and the radii sum to 50, so touching counts as a hit; at 51
            // it does not.
            Assert.True(CollisionHelper.IsHit(circle, other));
            b.position = new Point(-51, 0);
            Assert.False(CollisionHelper.IsHit(circle, other));
            // Within the radii on each axis, but 50.9 apart.
            b.position = new Point(36, 36);
            Assert.False(CollisionHelper.IsHit(circle, other));

            var rect = new CollisionRect(a) { width = 10, height = 10 };
            // With rect fixed at the origin, moving the other object's x from 14 to 15 crosses the
            // line between overlapping and not.
            var otherRect = new CollisionRect(b) { indexX = -5, width = 10, height = 10 };
            b.position = new Point(14, 5);
            Assert.True(CollisionHelper.IsHit(rect, otherRect));
            b.position = new Point(15, 5);
            Assert.False(CollisionHelper.IsHit(rect, otherRect));

            // From (50, 0) to (-50, 0), 5 wide, against a circle of 25.
            var segment = new CollisionSegment(a) { length = 100, width = 5 };
            // The segment lies along the x axis through the origin. A circle of radius 25 at y 30
            // is exactly 25 + 5 away and hits, while 31 below misses.
            b.position = new Point(0, 30);
            Assert.True(CollisionHelper.IsHit(other, segment));
            // The segment and circle test gives the same answer whichever shape is passed first.
            Assert.True(CollisionHelper.IsHit(segment, other));
            b.position = new Point(0, -31);
            Assert.False(CollisionHelper.IsHit(segment, other));
            // Past the segment's end at x 50, the reach is also radius plus width: 30 from the end
            // hits, 31 misses.
            b.position = new Point(80, 0);
            Assert.True(CollisionHelper.IsHit(other, segment));
            b.position = new Point(81, 0);
            Assert.False(CollisionHelper.IsHit(other, segment));
            // A circle and a rectangle are never compared.
            Assert.False(CollisionHelper.IsHit(circle, new CollisionRect(b) { indexX = -100, width = 200, height = 200 }));
        }

        [Fact]
        public void IsHitFollowsChainsAndSkipsShapesOffOrMissing()
        {
            var a = At(0, 0);
            var b = At(100, 0);
            var near = new CollisionCircle(a) { radius = 10 };
            var far = new CollisionCircle(b) { radius = 10 };
            var reaching = new CollisionCircle(b) { radius = 95 };
            Assert.False(CollisionHelper.IsHit(near, far));
            // Chaining `reaching` through next means a radius of 95 + 10 = 105 covers the 100 gap,
            // so either shape in the chain can register a hit.
            far.next = reaching;
            Assert.True(CollisionHelper.IsHit(near, far));
            Assert.True(CollisionHelper.IsHit(far, near));

            // A chained shape with IsToCheck false is skipped, and the first shape being off
            // removes every hit; a null on either side also reads as no hit.
            reaching.IsToCheck = false;
            Assert.False(CollisionHelper.IsHit(near, far));
            reaching.IsToCheck = true;
            near.IsToCheck = false;
            Assert.False(CollisionHelper.IsHit(near, far));
            Assert.False(CollisionHelper.IsHit(null, far));
            Assert.False(CollisionHelper.IsHit(far, null));
        }

        [Fact]
        public void CreaturesDieOnlyPastTheirLivesAndNeverEatWhileDamaged()
        {
            Game.StartGame();
            var effects = ((Canvas)GameScreen.Instance.FindName("EffectCanvas")).Children;
            var marisa = new Marisa { direction = Yukkuri.Direction.left };
            // GetDamage returns whether the creature died; a first hit only starts damaging.
            Assert.False(marisa.GetDamage());
            Assert.Equal(Yukkuri.Status.damaging, marisa.status);
            // ToEating is ignored while the creature is damaging.
            marisa.ToEating();
            Assert.Equal(Yukkuri.Status.damaging, marisa.status);
            // Pushed back one pixel an update, then moving again and free to eat.
            for (int i = 0; i < 61; i++)
            {
                marisa.Update();
            }
            Assert.Equal(Yukkuri.Status.moving, marisa.status);
            Assert.Equal(-61, marisa.position.X);
            marisa.ToEating();
            Assert.Equal(Yukkuri.Status.eating, marisa.status);
            Assert.False(marisa.GetDamage());
            // The second hit kills a Marisa: it is queued in InstancesYukkuri2Del and a DeadMarisa
            // effect is added last to EffectCanvas.
            Assert.True(marisa.GetDamage());
            Assert.Contains(marisa, GameScreen.Instance.InstancesYukkuri2Del);
            Assert.IsType<Sprite.Effects.DeadMarisa>(effects.Last());

            var dosMarisa = new DosMarisa();
            // A DosMarisa survives four hits and dies on the fifth, leaving a DeadDosMarisa
            // effect.
            for (int i = 0; i < 4; i++)
            {
                Assert.False(dosMarisa.GetDamage());
            }
            Assert.True(dosMarisa.GetDamage());
            Assert.IsType<Sprite.Effects.DeadDosMarisa>(effects.Last());
        }

        [Fact]
        public void KimemaruSpeedsUpToTenSlowsNearTheTargetAndStaysOnScreen()
        {
            Game.StartGame();
            var kimemaru = new Kimemaru();
            kimemaru.position = new Point(100, 100);
            GameScreen.Instance.ClickPoint = new Point(400, 100);
            for (int i = 0; i < 14; i++)
            {
                kimemaru.Update();
            }
            // After 14 updates the speed is 9.8 and the 15th brings it to 10, which is where it
            // stops rising.
            Assert.Equal(9.8, kimemaru.speed, 6);
            kimemaru.Update();
            Assert.Equal(10, kimemaru.speed);

            // Starting 8 short of the target, the speed drops to 5 and then 3, and the position
            // lands exactly on x 400.
            kimemaru.position = new Point(392, 100);
            kimemaru.Update();
            Assert.Equal(5, kimemaru.speed);
            kimemaru.Update();
            Assert.Equal(3, kimemaru.speed, 6);
            Assert.Equal(400, kimemaru.position.X, 6);

            // The click point lies below and left of the screen, so one step from (1, 479) is held
            // at x 0 and y 480.
            GameScreen.Instance.ClickPoint = new Point(-100, 600);
            kimemaru.position = new Point(1, 479);
            kimemaru.Update();
            Assert.Equal(new Point(0, 480), kimemaru.position);
        }

        [Fact]
        public void AMissingOrEmptyHighScoreFileReadsAsTheDefaultAndAWrittenOneIsReadBack()
        {
            Game.EmptyStore();
            Assert.Equal("10,000", HighScore.ReadHighScore());
            // A second read returns the same default, so the first read leaves the value
            // unchanged.
            Assert.Equal("10,000", HighScore.ReadHighScore());
            HighScore._highestScore = "20,000";
            HighScore.WriteOutHighScore();
            // Clearing the cached value makes the next read come from what WriteOutHighScore
            // stored.
            HighScore._highestScore = null;
            Assert.Equal("20,000", HighScore.ReadHighScore());
        }
    }
}
