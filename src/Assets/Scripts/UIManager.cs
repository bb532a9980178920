/*
 * Binds the scene's text labels and buttons by hierarchy path and redraws each hand from
 * CardManager's list. Init must run before any card changes owner, since the Card.Owner setter
 * calls Refresh. Buttons affect the game only through CardManager's static fields: Auto and Next
 * open the round gate, and the speed buttons set the pause length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UIManager
{
    public static Text player1;
    public static Text player2;
    public static Text player3;
    public static Text player4;
    public static Text table;
    public static Button auto;
    public static Button exit;
    public static Button next;
    public static Button x1;
    public static Button x10;
    public static Button x100;
    /// <summary>
    /// Unity rich-text colour tags per suit; Refresh wraps each point in one and closes it with
    /// &lt;/color&gt;.
    /// </summary>
    public static Dictionary<Suit, string> colorDic = new Dictionary<Suit, string>
    {
        { Suit.Spear  ,  "<color=#000000ff>"},
        { Suit.Heart  ,  "<color=#ff0000ff>"},
        { Suit.Clubs  ,  "<color=#0000ffff>"},
        { Suit.Diamonds, "<color=#ff00ffff>"}
    };
    public static void Init()
    {
        player1 = GameObject.Find("Canvas/Player1/Text").GetComponent<Text>();
        player2 = GameObject.Find("Canvas/Player2/Text").GetComponent<Text>();
        player3 = GameObject.Find("Canvas/Player3/Text").GetComponent<Text>();
        player4 = GameObject.Find("Canvas/Player4/Text").GetComponent<Text>();
        table = GameObject.Find("Canvas/Table/Text").GetComponent<Text>();
        auto = GameObject.Find("Canvas/ButtonBar/Auto").GetComponent<Button>();
        next = GameObject.Find("Canvas/ButtonBar/Next").GetComponent<Button>();
        exit = GameObject.Find("Canvas/ButtonBar/Exit").GetComponent<Button>();
        x1 = GameObject.Find("Canvas/ButtonBar/X1").GetComponent<Button>();
        x10 = GameObject.Find("Canvas/ButtonBar/X10").GetComponent<Button>();
        x100 = GameObject.Find("Canvas/ButtonBar/X100").GetComponent<Button>();
        // Toggles between modes. Switching on also opens the round gate so a round waiting for
        // Next starts; switching off leaves the gate as is, and NextRound closes it when the round
        // ends.
        auto.onClick.AddListener(()=>
        {
            if(!CardManager.auto)
            {
                CardManager.auto = true;
                auto.gameObject.GetComponentInChildren<Text>().text = "Manual";
                x1.gameObject.SetActive(true);
                x10.gameObject.SetActive(true);
                x100.gameObject.SetActive(true);
                next.gameObject.SetActive(false);
                CardManager.selectControl = true;
            }
            else
            {
                CardManager.auto = false;
                auto.gameObject.GetComponentInChildren<Text>().text = "Auto";
                x1.gameObject.SetActive(false);
                x10.gameObject.SetActive(false);
                x100.gameObject.SetActive(false);
                next.gameObject.SetActive(true);
            }
        });
        // Manual mode: lets the waiting NextRound proceed for one round.
        next.onClick.AddListener(()=>
        {
            CardManager.selectControl = true;
        });
        exit.onClick.AddListener(() =>
        {
            Application.Quit();
        });
        // Pause per step in seconds, 1, 0.1 or 0.01, read at the next SetOwner or Shuffle wait.
        x1.onClick.AddListener(() =>
        {
            CardManager.interval = 1;
        });
        x10.onClick.AddListener(() =>
        {
            CardManager.interval = 0.1f;
        });
        x100.onClick.AddListener(() =>
        {
            CardManager.interval = 0.01f;
        });
    }
    /// <summary>
    /// Rebuilds all five labels from scratch on each call, appending each card in cardList order,
    /// so a hand shows in the current shuffled order rather than sorted; suits show only as colour
    /// and points as 0 to 12.
    /// </summary>
    public static void Refresh()
    {
        player1.text = "Player1 : ";
        player2.text = "Player2 : ";
        player3.text = "Player3 : ";
        player4.text = "Player4 : ";
        table.text = "Table : ";
        foreach (Card c in CardManager.cardList)
        {
            switch (c.Owner)
            {
                case Owner.player1:
                    player1.text += colorDic[c.suit] + c.ToString() + "</color>" + " ";
                    break;
                case Owner.player2:
                    player2.text += colorDic[c.suit] + c.ToString() + "</color>" + " ";
                    break;
                case Owner.player3:
                    player3.text += colorDic[c.suit] + c.ToString() + "</color>" + " ";
                    break;
                case Owner.player4:
                    player4.text += colorDic[c.suit] + c.ToString() + "</color>" + " ";
                    break;
                case Owner.table:
                    table.text += colorDic[c.suit] + c.ToString() + "</color>" + " ";
                    break;
            }
        }
    }
}
