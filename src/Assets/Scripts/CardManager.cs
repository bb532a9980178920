/*
 * Runs a four-player card game as Unity coroutines: it builds and shuffles 52 cards, deals 13 to
 * each player, then plays rounds until one player is left. All state lives in static lists that
 * the UI reads, and each ownership change goes through SetOwner, which repaints and, in auto mode,
 * pauses. Each round compares every player's first card in cardList order, and the lowest point
 * wins the table. Ties are broken by laying one extra card and comparing the next, and players
 * left with under five cards give theirs to the round winner and drop out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CardManager
{
    /// <summary>
    /// When true, rounds start without waiting for Next, and each step pauses for interval
    /// real-time seconds.
    /// </summary>
    public static bool auto = false;
    public static float interval = 1;

    public static int survivedNumber = 4;
    public static List<Card> cardList = new List<Card>();
    public static List<Card> tableList = new List<Card>();
    /// <summary>
    /// Per-player flags and card counts, indexed by Owner values 0 to 3; the table has no slot.
    /// </summary>
    public static List<bool> survived = new List<bool> { true, true, true, true };
    public static List<int> cardNumber = new List<int> { 13, 13, 13, 13 };
    public static CMP cmp = new CMP();
    /// <summary>
    /// Gate for manual mode: NextRound waits until a button sets it, then clears it after the
    /// round.
    /// </summary>
    public static bool selectControl = false;
    public static IEnumerator SetOwner(Card c, Owner target)
    {
        c.Owner = target;
        if (auto)
            yield return new WaitForSecondsRealtime(interval);
    }
    public static IEnumerator Init()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 13; j++)
            {
                // Points run 0 to 12 in each suit, so all 52 cards are distinct and start on the
                // table.
                cardList.Add(new Card(j, (Suit)i));
            }
        }
        yield return CardManager.Shuffle();
        for (int i = 0; i < 13; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Deals round-robin over the shuffled list: index 4i+j goes to player j, e.g.
                // index 9 (i = 2, j = 1) goes to player2, giving 13 each.
                yield return CardManager.SetOwner(cardList[4 * i + j], (Owner)j);
            }
        }
        yield return CardManager.NextRound();
    }
    public static IEnumerator Shuffle()
    {
        if (auto)
            yield return new WaitForSecondsRealtime(interval);
        for(int i = cardList.Count - 1; i > 0; i--)
        {
            // Fisher-Yates swap with j in 0..i; Range excludes its upper bound, so the raw value
            // is 0 to 999999 before the modulo.
            int j = UnityEngine.Random.Range(0, 1000000) % (i + 1);
            Card temp = cardList[i];
            cardList[i] = cardList[j];
            cardList[j] = temp;
        }
        UIManager.Refresh();
        if (auto)
            yield return new WaitForSecondsRealtime(interval);
    }
    public static IEnumerator NextRound()
    {
        if(!auto)
        {
            while (!selectControl)
            {
                yield return null;
            }
        }
        // List order alone picks each player's card, so a reshuffle changes who plays what; an
        // eliminated player owns no card and adds nothing.
        for (int i = 0; i < 4; i++)
        {
            foreach (Card c in cardList)
            {
                if (c.Owner == (Owner)i)
                {
                    tableList.Add(c);
                    break;
                }
            }
        }
        tableList.Sort(cmp);
        // Sends every card above the lowest point to the table, e.g. points 3,7,3,10 leave the two
        // 3s; kept cards stay with their owners, so a lone winner keeps its own card.
        while (tableList[tableList.Count - 1].point > tableList[0].point)
        {
            yield return CardManager.SetOwner(tableList[tableList.Count - 1], Owner.table);
            tableList.RemoveAt(tableList.Count - 1);
        }
        // Tie-break: each tied card goes to the table, Push2More lays one more card from that
        // player and adds the following one, and the lowest-point filter runs again.
        while (tableList.Count > 1)
        {
            List<Card> tmpList = new List<Card>();
            foreach (Card c in tableList)
            {
                Owner tmp = c.Owner;
                yield return CardManager.SetOwner(c, Owner.table);
                yield return CardManager.Push2More(tmp, tmpList);
            }
            tmpList.Sort(cmp);
            while (tmpList[tmpList.Count - 1].point > tmpList[0].point)
            {
                yield return CardManager.SetOwner(tmpList[tmpList.Count - 1], Owner.table);
                tmpList.RemoveAt(tmpList.Count - 1);
            }
            tableList = tmpList;
        }
        yield return CardManager.Count(tableList[0].Owner);
        if (CardManager.survivedNumber == 1)
        {
            CardManager.GameOver((int)tableList[0].Owner);
            yield break;
        }
        // Empties the list for the next round; the winning card is not moved here.
        tableList.RemoveAt(0);
        // Reshuffling reorders cardList only; every card keeps its owner.
        yield return CardManager.Shuffle();
        CardManager.RefreshCardNumber();
        selectControl = false;
        yield return NextRound();
    }
    /// <summary>
    /// Scans the player's cards in list order: the first goes to the table and the second is added
    /// to target; with no second card, target gets nothing from this player.
    /// </summary>
    public static IEnumerator Push2More(Owner playerId, List<Card> target)
    {
        bool firstLaid = false;
        foreach (Card c in cardList)
        {
            if (c.Owner == playerId)
            {
                if (firstLaid)
                {
                    target.Add(c);
                    break;
                }
                else
                {
                    firstLaid = true;
                    yield return SetOwner(c, Owner.table);
                }
            }
        }
    }
    /// <summary>
    /// Hands every table card to the winner, then eliminates each surviving player holding under
    /// five cards and moves their cards to the winner too.
    /// </summary>
    public static IEnumerator Count(Owner winner)
    {
        for (int i = 0; i < cardList.Count; i++)
        {
            if (cardList[i].Owner == Owner.table)
            {
                yield return SetOwner(cardList[i], winner);
            }
        }
        RefreshCardNumber();
        for (int i = 0; i < 4; i++)
        {
            // The survived check stops an eliminated player, who holds zero cards, from being
            // removed again.
            if (survived[i] && cardNumber[i] < 5)
            {
                yield return GetOut(i, (int)winner);
                RefreshCardNumber();
            }
        }
    }
    public static IEnumerator GetOut(int loser, int winner)
    {
        foreach (Card c in cardList)
        {
            if (c.Owner == (Owner)loser)
            {
                yield return SetOwner(c, (Owner)winner);
            }
        }
        survived[loser] = false;
        survivedNumber--;
    }
    /// <summary>
    /// Counts by Owner index, so it must run only when the table holds no card, since index 4 has
    /// no slot.
    /// </summary>
    public static void RefreshCardNumber()
    {
        cardNumber[0] = cardNumber[1] = cardNumber[2] = cardNumber[3] = 0;
        foreach (Card c in cardList)
        {
            cardNumber[(int)c.Owner]++;
        }
    }
    public static void GameOver(int finalwinner)
    {
        // finalwinner is the 0-based Owner value, so 0 prints player1.
        UIManager.player1.text = "Game Over, Final winner is player" + (finalwinner + 1);
        UIManager.player2.gameObject.SetActive(false);
        UIManager.player3.gameObject.SetActive(false);
        UIManager.player4.gameObject.SetActive(false);
        UIManager.table.gameObject.SetActive(false);
        UIManager.auto.gameObject.SetActive(false);
        UIManager.next.gameObject.SetActive(false);
        UIManager.x1.gameObject.SetActive(false);
        UIManager.x10.gameObject.SetActive(false);
        UIManager.x100.gameObject.SetActive(false);
        UIManager.exit.gameObject.SetActive(true);
    }
}
