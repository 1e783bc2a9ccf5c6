/*
 * Opens the settings page from the hallway and tries each of its buttons. While the page is open
 * the game takes no interaction. Mute toggles all four audio sources together, and restore
 * purchases leaves ads enabled. Back closes the page and turns interaction on again, and restart
 * returns to the title with the inventory cleared and the hallway gone.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Rooms;
using Assets.Scripts.Screens;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void MuteRestoreBackAndRestart()
    {
        using (Scene scene = Playing.InHallway())
        {
            // Bananas are added so that restart can be seen clearing the inventory.
            Inventory.Instance.AddItem("bananas");
            scene.Press("SettingsButtonUp.png");
            Assert.NotNull(Playing.Find<SettingsPage>());
            Assert.False(GameManager.Instance.InteractionEnabled);

            scene.Press("MuteButtonOff.png");
            Assert.True(scene.soundManager.musicSource.mute && scene.soundManager.roomLoopSource.mute);
            Assert.True(scene.soundManager.sfxSource.mute && scene.soundManager.sfxSourceTwo.mute);
            // Button finds buttons by element, so the second press looks for MuteButtonOn: after
            // the first press the button shows that element.
            scene.Press("MuteButtonOn.png");
            Assert.False(scene.soundManager.musicSource.mute || scene.soundManager.roomLoopSource.mute);
            Assert.False(scene.soundManager.sfxSource.mute || scene.soundManager.sfxSourceTwo.mute);

            scene.Press("RestorePurchasesButtonUp.png");
            scene.Frames(Scene.FramesAfterCommand);
            // Ads are still enabled after the restore has run for FramesAfterCommand frames.
            Assert.True(GameManager.Instance.AdsEnabled);

            scene.Press("BackButtonUp.png");
            Assert.Null(Playing.Find<SettingsPage>());
            Assert.True(GameManager.Instance.InteractionEnabled);

            scene.Press("SettingsButtonUp.png");
            // Restart is pressed from a freshly opened settings page.
            scene.Press("RestartButtonUp.png");
            Assert.Null(Playing.Find<SettingsPage>());
            Assert.NotNull(Playing.Find<TitleScreen>());
            Assert.False(Inventory.Instance.HasGotten("bananas"));
            Assert.Null(LongHallway.Instance.container);
        }
    }
}
