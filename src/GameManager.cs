/*
 * Keeps a single persistent GameManager across scenes and saves and loads pesos and experience
 * through PlayerPrefs. Awake registers LoadState on SceneManager.sceneLoaded, so saved values are
 * read back after every scene load. Escape quits the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
//This Manager will be used throughout the whole game
public class GameManager : MonoBehaviour
{
    //Singleton creation
    public static GameManager instance;
    public List<Sprite> playerSprites;
    public List<Sprite> weaponSprites;
    public List<int> weaponPrices;
    public List<int> xpTable;
    public Player player;

    //Logic
    public int pesos = 0;
    public int experience = 0;
    public int maxHealth = 3;

    public int health = 3;
    //Save and Load Data
    private void Awake()
    {
        // A second GameManager, for example from reloading a scene that contains one, destroys
        // itself so that the first instance remains.
        if (GameManager.instance != null)
        {
            Destroy(gameObject);
            return;
        }
        
        instance = this;
        // LoadState then runs on each scene load for as long as this object exists.
        SceneManager.sceneLoaded += LoadState;
        DontDestroyOnLoad(gameObject);
    }
    public void SaveState()
    {
        // The saved string has four '|'-separated fields, with unused zeros in slots 0 and 3. For
        // example, pesos 12 and experience 40 give "0|12|40|0".
        string s = "";
        s += "0" + "|";
        s += pesos.ToString() + "|";
        s += experience.ToString() + "|";
        s += "0";

        PlayerPrefs.SetString("SaveState", s);
        Debug.Log("SaveState");
    }
    public void LoadState(Scene s, LoadSceneMode mode)
    {
        if (!PlayerPrefs.HasKey("SaveState"))
        {
            return;
        }
        // Only fields 1 and 2 are read back, so the field order must match SaveState. Health is
        // not part of the save.
        string[] data = PlayerPrefs.GetString("SaveState").Split('|');

        //Pesos
        pesos = int.Parse(data[1]);

        //Experience
        experience = int.Parse(data[2]);

        Debug.Log("LoadState");
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
