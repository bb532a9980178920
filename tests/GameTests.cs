/*
 * Drives the card game through the player's scene. Each test resets CardManager's static state and
 * loads the scene, which deals at once, then fixes card points or owners. It then clicks buttons
 * by label and steps coroutines frame by frame. Results are checked on card owners, UI texts and
 * static flags, and card i starts as player i % 4's.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    // The game keeps its state in static fields: each test sets them as at start, then loads the player's scene.
    public GameTests()
    {
        CardManager.auto = false;
        CardManager.interval = 1;
        CardManager.survivedNumber = 4;
        CardManager.cardList = new List<Card>();
        CardManager.tableList = new List<Card>();
        CardManager.survived = new List<bool> { true, true, true, true };
        CardManager.selectControl = false;
        Application.quit = false;
        Scene.Load();
    }

    // Sets the points of the first dealt cards: card i is player (i % 4)'s, so the first four are the ones put forward.
    private static List<Card> Points(params int[] points)
    {
        // This is a copy, so its indexes keep the dealt order whatever CardManager later does to
        // cardList.
        List<Card> cards = CardManager.cardList.ToList();
        for (int i = 0; i < points.Length; i++)
            cards[i].point = points[i];
        return cards;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            MonoBehaviour.RunFrame();
            // The short sleep lets real time pass for WaitForSecondsRealtime waits.
            Thread.Sleep(1);
        }
    }

    private static void AssertWon(List<Card> cards, Owner winner, params int[] won)
    {
        // Listed indexes must belong to the winner and all others to their dealer: with winner
        // player2 and indexes 0 to 3, cards 0 to 3 and 5 go to player2 and card 4 stays with
        // player1.
        Assert.Equal(cards.Select((c, i) => won.Contains(i) ? winner : (Owner)(i % 4)), cards.Select(c => c.Owner));
    }

    [Fact]
    public void StartDealsThirteenCardsToEachPlayer()
    {
        List<Card> cards = CardManager.cardList;
        // Fifty-two distinct point and suit pairs make a full deck with no card twice.
        Assert.Equal(52, cards.Select(c => (c.point, c.suit)).Distinct().Count());
        for (int i = 0; i < 4; i++)
            Assert.Equal(13, cards.Count(c => c.Owner == (Owner)i));
        Assert.Equal("Player1 : " + string.Concat(cards.Where(c => c.Owner == Owner.player1).Select(c => UIManager.colorDic[c.suit] + c.point + "</color> ")), UIManager.player1.text);
        Assert.Equal("Table : ", UIManager.table.text);
        // A fair shuffle leaves some card in its place more often than not, so one at least of twenty shuffles does.
        bool kept = false;
        for (int n = 0; n < 20; n++)
        {
            List<Card> before = cards.ToList();
            for (IEnumerator shuffle = CardManager.Shuffle(); shuffle.MoveNext();)
            {
            }
            // Under a fair shuffle no card stays put about 37% of the time, so twenty such misses
            // in a row happen about twice in a billion.
            kept |= cards.Where((c, i) => c == before[i]).Any();
        }
        Assert.True(kept);
    }

    [Fact]
    public void NextPlaysOneRoundAndTheLowestCardTakesTheTable()
    {
        List<Card> cards = Points(5, 3, 9, 7);
        Frames(5);
        AssertWon(cards, Owner.player1);
        // With points 5, 3, 9 and 7, player2's 3 is lowest, so player2 takes cards 0 to 3 and the
        // table is cleared.
        Scene.Click("Next");
        Frames(1);
        AssertWon(cards, Owner.player2, 0, 1, 2, 3);
        Assert.False(CardManager.selectControl);
        Assert.Equal("Table : ", UIManager.table.text);
    }

    [Fact]
    public void TieGoesToWarAndTheLowestNextCardTakesAllThatWasLaid()
    {
        // Players 1 and 2 tie on 2, and the test expects each to lay two more: 0 and 12 don't
        // decide, then 4 beats 6. Player2 gets cards 0 to 5, 8 and 9, while cards 6 and 7 stay
        // put.
        List<Card> cards = Points(2, 2, 8, 9, 0, 12, 0, 0, 6, 4);
        Scene.Click("Next");
        Frames(1);
        AssertWon(cards, Owner.player2, 0, 1, 2, 3, 4, 5, 8, 9);
    }

    [Fact]
    public void PlayerLeftUnderFiveCardsIsOutAndHandsItsCardsToTheWinner()
    {
        List<Card> cards = Points(0, 5, 6, 7);
        // Indexes 23 to 51 in steps of 4 are eight of player4's cards, which leaves player4 five;
        // losing card 3, 7 against 0, drops it to four.
        for (int i = 23; i < 52; i += 4)
            cards[i].Owner = Owner.player1;
        Scene.Click("Next");
        Frames(1);
        Assert.All(cards.Where((c, i) => i % 4 == 3), c => Assert.Equal(Owner.player1, c.Owner));
        Assert.False(CardManager.survived[3]);
        Assert.Equal(3, CardManager.survivedNumber);
    }

    [Fact]
    public void AutoPlaysRoundsAtTheChosenSpeedUntilManual()
    {
        Text label = UIManager.auto.gameObject.GetComponentInChildren<Text>();
        Scene.Click("Auto");
        Assert.Equal("Manual", label.text);
        Assert.Equal(new[] { false, true, true, true }, new[] { UIManager.next, UIManager.x1, UIManager.x10, UIManager.x100 }.Select(b => b.gameObject.activeSelf));
        Scene.Click("X1");
        Assert.Equal(1f, CardManager.interval);
        Scene.Click("X10");
        Assert.Equal(0.1f, CardManager.interval);
        Scene.Click("X100");
        Assert.Equal(0.01f, CardManager.interval);
        int rounds = 0;
        // A round counts when the table goes from empty to laid, and the frame cap ends the loop
        // if auto play stalls.
        for (int frame = 0; frame < 3000 && rounds < 3; frame++)
        {
            string before = UIManager.table.text;
            Frames(1);
            if (before == "Table : " && UIManager.table.text != before)
                rounds++;
        }
        Assert.Equal(3, rounds);
        Scene.Click("Manual");
        Assert.Equal("Auto", label.text);
        Assert.Equal(new[] { true, false, false, false }, new[] { UIManager.next, UIManager.x1, UIManager.x10, UIManager.x100 }.Select(b => b.gameObject.activeSelf));
        // Back on manual, forty frames must leave the screen unchanged.
        Frames(20);
        string screen = Scene.Screen();
        Frames(20);
        Assert.Equal(screen, Scene.Screen());
    }

    [Fact]
    public void LastPlayerLeftWinsAndExitQuits()
    {
        List<Card> cards = Points(12, 12, 0, 12);
        // Player3 owns every card past the first four, so once its 0 wins, the others have none
        // left.
        foreach (Card c in cards.Skip(4))
            c.Owner = Owner.player3;
        Scene.Click("Next");
        Frames(1);
        Assert.Equal(new[] { "Game Over, Final winner is player3", "Exit" }, Scene.Screen().Split('\n'));
        Scene.Click("Exit");
        Assert.True(Application.quit);
    }
}
