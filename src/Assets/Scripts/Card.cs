/*
 * A card with point, suit and holder; setting Owner repaints the whole UI, and cards compare and
 * print by point alone, ignoring suit.
 */
using UnityEngine;

public class Card
{
    public int point;
    public Suit suit;
    private Owner owner;
    /// <summary>
    /// New cards default to the table as their holder.
    /// </summary>
    public Card(int point, Suit suit,Owner owner = Owner.table)
    {
        this.point = point;
        this.suit = suit;
        this.owner = owner;
    }
    public Owner Owner
    {
        get
        {
            return owner;
        }
        set
        {
            owner = value;
            UIManager.Refresh();
        }
    }
    public int CompareTo(Card that)
    {
        return point.CompareTo(that.point);
    }
    public override string ToString()
    {
        return point.ToString();
    }
}
public enum Suit
{
    Spear,
    Heart,
    Clubs,
    Diamonds
}
public enum Owner
{
    player1,
    player2,
    player3,
    player4,
    table
}
