/*
 * Checks the opening sequence by elapsed time: the logo at one second, then the title with its
 * music by 4.9 seconds. The title's start button appears only at 6.1 seconds, once its fade is
 * done. The start button leads to the long hallway under the opening comic, which blocks
 * interaction until a tap closes it.
 */
using Assets.Scripts.Rooms;
using Assets.Scripts.Screens;
using Assets.Scripts.Utilities;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoHandsOverToTitleWhoseStartButtonComesAfterItsFade()
    {
        using (Scene scene = Playing.NewGame())
        {
            scene.Wait(1f);
            Assert.True(Playing.Shows("TalneVoLogo.png"));

            // At 4.9 seconds the title is up but its start button is still hidden; by 6.1 seconds
            // it shows.
            scene.Wait(3.9f);
            Assert.NotEmpty(Playing.Nodes<TitleScreen>(Futile.stage));
            Assert.Equal("FunMusic_3", SoundManager.Instance.MusicPath);
            Assert.False(Playing.Shows("StartButtonUp.png"));

            scene.Wait(1.2f);
            Assert.True(Playing.Shows("StartButtonUp.png"));
        }
    }

    [Fact]
    public void StartButtonOpensHallwayUnderTheOpeningComicWhichATapCloses()
    {
        using (Scene scene = Playing.NewGame())
        {
            scene.Wait(6f);
            scene.Press("StartButtonUp.png");
            scene.Wait(1f);
            Assert.NotNull(LongHallway.Instance.container);
            Assert.True(Playing.Shows("YourRoom_Comic.png"));
            Assert.False(GameManager.Instance.InteractionEnabled);

            // The tap is well off the centre, and the comic still closes.
            scene.Tap(300f, -200f);
            Assert.Empty(Playing.Nodes<Comic>(Futile.stage));
            Assert.True(GameManager.Instance.InteractionEnabled);
        }
    }
}
