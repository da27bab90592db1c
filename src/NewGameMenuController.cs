/*
 * Lets the player step through character portraits on the new-game menu; each portrait sets the
 * room stake shown as its price, kept in a static field for MultiPlayerController and saved to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameMenuController : MonoBehaviour
{
    int currentCharacter = 0;
    public Sprite [] characterSprite;
    public Image characterImage;
    public Text challengePrice;
    /// <summary>
    /// Read by MultiPlayerController.Start; stays 100 until ChangeCharacter runs.
    /// </summary>
    public static int RoomZollarAmount = 100;
    int [] roomZolars = new int [5]{100,200,300,400,500};

    /// <summary>
    /// currentCharacter also indexes the five stakes, so characterSprite can hold at most five
    /// sprites.
    /// </summary>
    public void ChangeCharacter(bool right)
    {
        if (right && currentCharacter < characterSprite.Length-1)
        {
            currentCharacter++;   
        }else if(!right && currentCharacter > 0){
            currentCharacter --;
        }
        characterImage.sprite = characterSprite[currentCharacter];
        challengePrice.text = roomZolars[currentCharacter].ToString() + " Zollar";
        RoomZollarAmount = roomZolars[currentCharacter];
        PlayerPrefs.SetInt("zollarAmount", RoomZollarAmount);
    }

    public void Back()
    {
        Application.LoadLevel("MainMenu");
    }

    public void PlayScreen()
    {
        Application.LoadLevel("PlayScreen");
    }
}
