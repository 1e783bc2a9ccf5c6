/*
 * Backquote toggles the cheat sheet. While it is open, game touch is off, and a tap at stage point
 * (-140, 70) adds bananas.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;
using UnityEngine;
using Xunit;

public class CheatTests
{
    [Fact]
    public void BackquoteOpensTheCheatSheetWhereATapAddsThatItemAndBackquoteClosesIt()
    {
        using (Scene scene = Playing.InHallway())
        {
            CheatScreen cheatScreen = Playing.Find<CheatScreen>();
            Assert.False(cheatScreen.isVisible);

            // Key holds the key down for only one frame, so each call toggles the sheet once.
            scene.Key(KeyCode.BackQuote);
            Assert.True(cheatScreen.isVisible);
            Assert.False(GameManager.Instance.InteractionEnabled);

            scene.Tap(-140f, 70f);
            Assert.True(Playing.Holds("bananas"));

            scene.Key(KeyCode.BackQuote);
            Assert.False(cheatScreen.isVisible);
            Assert.True(GameManager.Instance.InteractionEnabled);
        }
    }
}
