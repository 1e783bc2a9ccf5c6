/*
 * Tests three utilities outside any room, each inside a new game so that Scene.Frames moves time
 * between calls. Timer is checked for its tick and complete counts with a limit, with no limit and
 * after Stop. AnimatedSprite is checked for its frame steps under each play mode and for its
 * signals. SoundManager is checked for repeat and mid-fade music requests and a hard restart.
 * FirstElement reads the element of the first sprite under a node, which for an AnimatedSprite is
 * the frame it shows.
 */
using System;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;
using Xunit;

public class UtilityRuleTests
{
    [Fact]
    public void TimerTicksEachIntervalRaisesOnlyCompleteOnTheLastTickAndWithZeroTicksRunsUntilStopped()
    {
        using (Scene scene = Playing.NewGame())
        {
            Timer timer = new Timer();
            int ticks = 0;
            int completes = 0;
            timer.DispatchTick += (t, e) => ticks++;
            timer.DispatchComplete += (t, e) => completes++;

            // With a count of three, the first two intervals raise DispatchTick and the last
            // raises only DispatchComplete, so after all three the totals are two and one.
            timer.Start(100, 3);
            for (int frame = 0; frame < 5; frame++)
            {
                scene.Frames(1);
                timer.Update();
            }
            // Five frames are shorter than one interval, so nothing has fired yet.
            Assert.Equal(0, ticks);
            for (int frame = 0; frame < 30; frame++)
            {
                scene.Frames(1);
                timer.Update();
            }
            Assert.Equal(2, ticks);
            Assert.Equal(1, completes);
            Assert.True(timer.Complete);
            Assert.False(timer.Running);

            // A count of zero keeps ticking: 60 more frames add at least eight ticks to the two
            // already counted.
            timer.Start(100, 0);
            for (int frame = 0; frame < 60; frame++)
            {
                scene.Frames(1);
                timer.Update();
            }
            Assert.True(ticks >= 2 + 8);
            // After Stop, 30 frames and an Update add no tick, and complete is not raised again.
            timer.Stop();
            int stoppedAt = ticks;
            scene.Frames(30);
            timer.Update();
            Assert.Equal(stoppedAt, ticks);
            Assert.Equal(1, completes);
        }
    }

    [Fact]
    public void AnimatedSpritePlayModes()
    {
        using (Scene scene = Playing.NewGame())
        {
            // 60 fps: each frame lasts two ticks.
            AnimatedSprite sprite = new AnimatedSprite("test", "fish-swim-", 3, 60, false);
            int switches = 0;
            sprite.SwitchAnimationSignal += e => switches++;
            Action<int> animate = count => { for (int i = 0; i < count; i++) sprite.Animate(); };

            // Ten Animate calls before any play call leave the sprite on frame 1.
            animate(10);
            Assert.Equal(1, sprite.CurrentFrame);

            // Two calls per frame: four calls step from 1 to 3, two more wrap to 1, and two more
            // reach 2.
            sprite.PlayFromStart();
            animate(4);
            Assert.Equal(3, sprite.CurrentFrame);
            Assert.Equal("fish-swim-3.png", FirstElement(sprite));
            animate(2);
            Assert.Equal(1, sprite.CurrentFrame);
            animate(2);
            Assert.Equal(2, sprite.CurrentFrame);

            // One pass of three frames takes six calls and raises the switch signal once; a second
            // six calls do not raise it again.
            sprite.PlayOnceAndSwitch();
            animate(6);
            Assert.Equal(1, switches);
            animate(6);
            Assert.Equal(1, switches);

            // After one pass the sprite is back on frame 1, with no switch signal.
            sprite.PlayOnceAndReset();
            animate(6);
            Assert.Equal("fish-swim-1.png", FirstElement(sprite));
            Assert.Equal(1, switches);

            // Starting on frame 2, two calls reach frame 3, FrameToDoSomething, which raises the
            // mid signal once.
            sprite.PlayFrom(2, true);
            int mid = 0;
            sprite.FrameToDoSomething = 3;
            sprite.MidAnimationSignal += e => mid++;
            animate(2);
            Assert.Equal(1, mid);
            Assert.Equal("fish-swim-3.png", FirstElement(sprite));
            animate(2);
            // Whatever frame two more calls leave it on, six further calls don't change it or
            // repeat either signal.
            string stoppedOn = FirstElement(sprite);
            animate(6);
            Assert.Equal(stoppedOn, FirstElement(sprite));
            Assert.Equal(1, mid);
            Assert.Equal(1, switches);

            // Looping from frame 2 after the intro: frame 3 wraps back to 2, not to 1.
            sprite = new AnimatedSprite("test", "fish-swim-", 3, 60, false);
            // Six calls are three steps: 1 to 2, 2 to 3, then 3 back to 2.
            sprite.LoopFromFrame(2, true);
            animate(6);
            Assert.Equal(2, sprite.CurrentFrame);
            Assert.Equal("fish-swim-2.png", FirstElement(sprite));
        }
    }

    /// <summary>
    /// The first sprite in draw order is the node itself when it is a sprite; null when there is
    /// none.
    /// </summary>
    private static string FirstElement(FNode node)
    {
        foreach (FSprite sprite in Playing.Sprites(node))
        {
            return sprite.element.name;
        }
        return null;
    }

    [Fact]
    public void MusicAskedForAgainStaysAndMusicAskedForDuringAFadeWaitsForIt()
    {
        using (Scene scene = Playing.NewGame())
        {
            SoundManager sound = SoundManager.Instance;
            sound.PlayMusic("FunMusic_3", true, 0.4f);
            sound.musicSource.Stop();
            // Asking again for the track already set doesn't start it, though its source was
            // stopped.
            sound.PlayMusic("FunMusic_3", true, 0.4f);
            Assert.False(sound.musicSource.isPlaying);

            sound.musicSource.Play();
            // During a fade out the new request waits: 20 frames in, the old path remains with the
            // volume at 0.2, and after 25 more the new track plays at 0.2.
            sound.FadeMusicOut();
            sound.PlayMusic("PensiveMusic_1", true, 0.2f);
            Assert.Equal("FunMusic_3", sound.MusicPath);
            scene.Frames(20);
            Assert.Equal(0.2f, sound.musicSource.volume, 3);
            Assert.Equal("FunMusic_3", sound.MusicPath);

            scene.Frames(25);
            Assert.Equal("PensiveMusic_1", sound.MusicPath);
            // The clip's name includes the Audio/Music/ folder in front of the path.
            Assert.Equal("Audio/Music/PensiveMusic_1", sound.musicSource.clip.name);
            Assert.True(sound.musicSource.isPlaying);
            Assert.Equal(0.2f, sound.musicSource.volume, 3);

            // A restart in the middle of a fade ends the fade, so the next track keeps playing.
            sound.FadeMusicOut();
            sound.HardRestart();
            Assert.False(sound.musicSource.isPlaying);
            // Called with only a path; 50 frames later it is still playing.
            sound.PlayMusic("PensiveMusic_1");
            scene.Frames(50);
            Assert.True(sound.musicSource.isPlaying);
            Assert.Equal("PensiveMusic_1", sound.MusicPath);
        }
    }
}
