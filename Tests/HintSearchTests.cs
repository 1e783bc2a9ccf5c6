/*
 * Checks the order in which HintManager gives hints. With nothing held, find hints come first,
 * then the next set, then none. With items held, their use hints come first, and a later hint
 * appears once the hook arrives. HintsGiven is shared, so each test clears it before and after.
 */
using System.Collections.Generic;
using Assets.Scripts.Entities;
using Assets.Scripts.Utilities;
using Xunit;

public class HintSearchTests
{
    /// <summary>
    /// Calls ShowHint the given number of times and returns HintsGiven, which holds every hint
    /// given since the list was last cleared; the index 9 check below relies on this.
    /// </summary>
    private static List<string> Search(int times)
    {
        for (int i = 0; i < times; i++)
        {
            HintManager.Instance.ShowHint();
        }
        return HintManager.Instance.HintsGiven;
    }

    [Fact]
    public void FindHintsComeFirstEachItemsFirstHintsBeforeSecondsThenTheNextSetThenNone()
    {
        using (Scene scene = Playing.NewGame())
        {
            HintManager.Instance.HintsGiven.Clear();
            HintManager.Instance.Enable();
            // Fifteen calls give fourteen hints: the fifteenth call finds none, so it shows "No
            // hints at this time" and adds nothing to the list.
            Assert.Equal(new[]
            {
                "That Gorilla looks hungry!",
                "A string, a string a marvelous thing.",
                "Slimy but satisfying.",
                "Maybe I should take a break and feed the birds.",
                "What do I look like, the maid?",
                "A good disguise would help me make a clean getaway!",
                "I think I saw some bananas in the food room.",
                "I saw some string in the empty animal room.",
                "Worms would make great bait.",
                "I saw some birdseed in the food room.",
                "I saw some cleaning supplies in the storage room.",
                "I always thought I would look cool with a hat.",
                "I wonder why the Gorilla likes to play that game so much?",
                "Beat 10 screens on the Gorilla game to get a special treat."
            }, Search(15));
            Assert.True(Playing.ShowsText("No hints at this time"));
            // The manager is closed and the list cleared, so that neither carries over into other
            // tests.
            GameManager.Instance.CloseHintManager();
            HintManager.Instance.HintsGiven.Clear();
        }
    }

    [Fact]
    public void HeldItemsGetUseHintsAndTheStringsSecondWaitsForTheHookAndWorm()
    {
        using (Scene scene = Playing.NewGame())
        {
            HintManager.Instance.HintsGiven.Clear();
            // Six items are taken before any search.
            foreach (string item in new[] { "bananas", "string", "wormFarm", "birdSeed", "cleaningSupplies", "oldHat" })
            {
                Inventory.Instance.AddItem(item);
            }
            // The first five hints are the first hints for bananas, string, worm farm, bird seed
            // and cleaning supplies, in the order those items were added, with none here for the
            // old hat. Next come second hints for bananas, bird seed and cleaning supplies, and
            // then a find hint. String and worm get no second hint yet.
            Assert.Equal(new[]
            {
                "I bet a tasty banana would lure that Gorilla out of his cave.",
                "String is not very useful on its own.",
                "This worm is not very useful on its own.",
                "This bird seed might lure the birds out of their nests.",
                "I guess I'll have to clean up all the mess around here.",
                "Putting the bananas in the Gorilla's bowl should lure him out of his cave.",
                "Put the bird seed in the bird food bowl.",
                "Clean the mess in the empty room.",
                "I wonder why the Gorilla likes to play that game so much?"
            }, Search(9));

            Inventory.Instance.AddItem("fishHook");
            // Once the hook is added, the tenth hint, at index 9, is the string's second hint,
            // which was waiting for both the hook and the worm.
            Assert.Equal("Combine the string with the hook and the worm.", Search(1)[9]);
            HintManager.Instance.HintsGiven.Clear();
        }
    }
}
