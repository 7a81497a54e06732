/*
 * Plays the game through the console plug-in host and checks what a player would meet: creature
 * arrivals, a catch with its score, effect and sound, a carrot being eaten, both game-over
 * outcomes, and play going on after an exception in a frame. Each test begins a new game with
 * Game.StartGame and drives it with host commands given to Run, whose printed output some tests
 * search. The tests also read and change GameScreen.Instance directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using YukkuriAttack.Model.Characters;
using Xunit;

namespace YukkuriAttack.Tests
{
    public class PlayTests
    {
        [Fact]
        public void CreaturesComeReimuFirstThenTheOtherKindsFromBothEdges()
        {
            var plugin = Game.StartGame();
            int frame = 0;
            // One frame at a time, for at most 590 frames, so the loop stops on the frame the
            // first creature appears and Single finds exactly one.
            while (GameScreen.Instance.InstancesYukkuri.Count == 0 && frame < 590)
            {
                plugin.Run("frames 1");
                frame++;
            }
            Yukkuri first = GameScreen.Instance.InstancesYukkuri.Single();
            Assert.IsType<Reimu>(first);
            // One whose direction is left must start at X -40 or less and any other at 680 or
            // more, so it starts beyond one side or the other.
            Assert.True(first.direction == Yukkuri.Direction.left ? first.position.X <= -40 : first.position.X >= 680);

            var kinds = new Dictionary<Type, int>();
            var directions = new HashSet<Yukkuri.Direction>();
            // Chunks short enough that nothing reaches the carrots; what came is then taken away.
            for (; frame < 3600; frame += 90)
            {
                plugin.Run("frames 90");
                foreach (Yukkuri y in GameScreen.Instance.InstancesYukkuri)
                {
                    if (!kinds.ContainsKey(y.GetType()))
                    {
                        // The value is the end of the chunk in which a kind was first seen; frame
                        // carries on from the first loop, so after a first arrival at 300 the
                        // chunks end at 390, 480 and onward.
                        kinds[y.GetType()] = frame + 90;
                    }
                    directions.Add(y.direction);
                    var sprite = y.usercontrol;
                    // The bottom centre of the sprite's box sits on the creature's position: Left
                    // is X minus half the width, Top is Y minus the whole height, to six decimal
                    // places.
                    Assert.Equal(y.position.X - sprite.Width / 2, Canvas.GetLeft(sprite), 6);
                    Assert.Equal(y.position.Y - sprite.Height, Canvas.GetTop(sprite), 6);
                    y.Remove();
                }
            }
            Assert.Equal(4, kinds.Count);
            Assert.True(kinds.Where(k => k.Key != typeof(Reimu)).All(k => k.Value > 600));
            Assert.Equal(2, directions.Count);
        }

        [Fact]
        public void CatchingScoresShowsTheDeathEffectAndPlaysASound()
        {
            var plugin = Game.StartGame();
            Reimu reimu = Game.AddReimu(200, 100, Yukkuri.Direction.left);
            Grid layoutRoot = (Grid)GameScreen.Instance.FindName("LayoutRoot");
            bool sounded = false;
            // Checked on every frame, because by the end the MediaElement must be gone from
            // LayoutRoot again.
            CompositionTarget.Rendering += (s, e) => sounded |= layoutRoot.Children.OfType<MediaElement>().Any();

            plugin.Run("mouse 200 100");
            int frames = 0;
            while (GameScreen.Instance.InstancesYukkuri.Contains(reimu) && frames++ < 60)
            {
                plugin.Run("frames 1");
            }
            Assert.DoesNotContain(reimu, GameScreen.Instance.InstancesYukkuri);
            // 100 plus 10 for each unit between X and 320, rounded up, plus one unit more: at X
            // 200 that is 100 + (120 + 1) × 10 = 1310, shown as "1,310".
            int expected = 100 + ((int)Math.Ceiling(Math.Abs(reimu.position.X - 320)) + 1) * 10;
            Assert.Equal(expected, GameScreen.Instance.score);
            Assert.Equal(expected.ToString("N0", System.Globalization.CultureInfo.InvariantCulture), Game.Text("ScoreText"));
            Assert.True(sounded);
            Assert.Empty(layoutRoot.Children.OfType<MediaElement>());

            var effects = ((Canvas)GameScreen.Instance.FindName("EffectCanvas")).Children;
            Assert.IsType<Sprite.Effects.DeadReimu>(Assert.Single(effects));
            // The death effect is the only child of EffectCanvas, stays through 41 more frames and
            // is gone on the 42nd.
            plugin.Run("frames 41");
            Assert.Single(effects);
            plugin.Run("frames 1");
            Assert.Empty(effects);
        }

        [Fact]
        public void ACreatureAtTheCentreEatsACarrotIn300Frames()
        {
            var plugin = Game.StartGame();
            Reimu reimu = Game.AddReimu(290, 40, Yukkuri.Direction.left);
            // Eating starts on the first frame; the count still reads 10 after 300 frames in all
            // and 9 after the 301st, with the sprite then gone from CharactersCanvas.
            plugin.Run("frames 1");
            Assert.Equal(Yukkuri.Status.eating, reimu.status);
            plugin.Run("frames 299");
            Assert.Equal("10", Game.Text("CarrotNumText"));
            plugin.Run("frames 1");
            Assert.Equal("9", Game.Text("CarrotNumText"));
            Assert.DoesNotContain(reimu.usercontrol, ((Canvas)GameScreen.Instance.FindName("CharactersCanvas")).Children);
        }

        [Fact]
        public void ANewHighScoreIsShownKeptAndOfferedForPosting()
        {
            var plugin = Game.StartGame();
            string score = Game.EatAllCarrots(plugin, 12345).ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            string shown = plugin.Run("show");
            // ScoreText must be the line right after the page name; TextBlockScore holds the same
            // number without commas, so "12,345" becomes "12345".
            Assert.Contains("page: GameOver\n  ScoreText: \"" + score + "\"", shown);
            Assert.Contains("TextBlockScore: \"" + score.Replace(",", "") + "\"\n", shown);

            plugin = Game.Start(emptyStore: false);
            Assert.Contains("TextBlockHighScore: \"" + score + "\"", plugin.Run("show"));
        }

        [Fact]
        public void ALowerScoreEndsWithoutTheFormAndGoesBackToTheTitle()
        {
            var plugin = Game.StartGame();
            int score = Game.EatAllCarrots(plugin, 0);
            Assert.InRange(score, 0, 9999);
            string shown = plugin.Run("show");
            Assert.Contains("page: GameOver\n  ScoreText: \"" + score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"", shown);
            Assert.Contains("TextBlockScore: \"\" (hidden)", shown);
            // The title's high score still reads 10,000, which this lower score did not replace.
            Assert.Contains("page: Title\n  TextBlockHighScore: \"10,000\"", plugin.Run("click BtnToTitle", "show"));

            plugin.Run("click StartButton");
            Game.EatAllCarrots(plugin, 0);
            Assert.Contains("page: Title", plugin.Run("mouse 10 10", "show"));
        }

        [Fact]
        public void AnExceptionInAFrameIsReportedToThePageAndTheGameGoesOn()
        {
            var plugin = Game.StartGame();
            // A null in the creature list makes the next frame fail; the message, which starts
            // like that of a NullReferenceException, must reach the page through Eval as a
            // JavaScript Error.
            GameScreen.Instance.InstancesYukkuri.Add(null);
            string printed = plugin.Run("frames 1");
            Assert.Contains("Eval: throw new Error(\"Unhandled Error in Silverlight 2 Application ", printed);
            Assert.Contains("Object reference not set", printed);

            GameScreen.Instance.InstancesYukkuri.Remove(null);
            Reimu reimu = Game.AddReimu(290, 40, Yukkuri.Direction.left);
            plugin.Run("frames 1");
            Assert.Equal(Yukkuri.Status.eating, reimu.status);
        }
    }
}
