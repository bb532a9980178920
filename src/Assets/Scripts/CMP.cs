/*
 * Orders cards by point only, for sorting each round's played cards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMP : IComparer<Card>
{
    public int Compare(Card x, Card y)
    {
        return x.CompareTo(y);
    }
}
