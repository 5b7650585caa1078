/*
 * Loads the balance text from PlayerPrefs at start, defaulting to 0, and writes it back when
 * SaveData is called.
 */
using UnityEngine;
using TMPro;

public class Money : MonoBehaviour
{
    public TMP_Text text;
    public void Start(){
        LoadData();
    }
    public void SaveData()
    {
        PlayerPrefs.SetString("Money", this.text.text);
    }
    public void LoadData()
    {
        text.text = PlayerPrefs.GetString("Money", "0");
    }
}
