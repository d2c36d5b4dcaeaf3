/*
 * Runs the menu scene. Awake numbers the level buttons, unlocks as many as the UnlockBtn
 * preference allows, shows their earned stars and points the scroll view at the last unlocked one.
 * Start shows ads and restores whichever panel was last visible. Btn hands the chosen level to the
 * game scene through PlayerPrefs. Escape toggles the quit panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    public Button[] unlockBtn;

    public ScrollRectEnsureVisible scroll;
    public GameObject MenuPanel;
    public GameObject LevelPanel;
    public GameObject QuitPanel;

    public GameObject parentmenu;


    void Awake()
    {
        // Buttons come back in child order and button i is labelled i+1, so the hierarchy order
        // decides the level numbers.
        unlockBtn = parentmenu.GetComponentsInChildren<Button>();

        for (int i = 0; i < unlockBtn.Length; i++)
        {
            unlockBtn[i].transform.GetComponentInChildren<Text>().text = (i + 1).ToString();
        }


        // On a first run only level 1 is unlocked.
        if (!PlayerPrefs.HasKey("UnlockBtn")) { PlayerPrefs.SetInt("UnlockBtn", 1); }


        // For each unlocked button, child 1 is hidden and children 2 to 4 show the stored star
        // count; a missing star key reads as 0 and shows none, while Level3Star = 2 shows children
        // 2 and 3.
        for (int i = 0; i < PlayerPrefs.GetInt("UnlockBtn"); i++)
        {

            unlockBtn[i].transform.GetChild(1).transform.gameObject.SetActive(false);
            unlockBtn[i].interactable = true;

            if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 3)

            {
                unlockBtn[i].transform.GetChild(2).transform.gameObject.SetActive(true);
                unlockBtn[i].transform.GetChild(3).transform.gameObject.SetActive(true);
                unlockBtn[i].transform.GetChild(4).transform.gameObject.SetActive(true);
            }

            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 2)

            {
                unlockBtn[i].transform.GetChild(2).transform.gameObject.SetActive(true);
                unlockBtn[i].transform.GetChild(3).transform.gameObject.SetActive(true);
            }


            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 1)  //for one star to display

            {
                unlockBtn[i].transform.GetChild(2).transform.gameObject.SetActive(true);

            }
        }
        // UnlockBtn = 4 targets index 3. Setting it in Awake matters because
        // ScrollRectEnsureVisible reads Target in its Start.
        scroll.Target = unlockBtn[PlayerPrefs.GetInt("UnlockBtn") - 1].GetComponent<RectTransform>();
    }

  
    void Start()
    {
    
        AdsManager.DisplayBanner();
        AdsManager.DisplayInt();

        // Puts time back to normal speed in case it was changed before this scene loaded.
        Time.timeScale = 1;

        // Without the key the panels stay as set in the scene; 1 shows the menu, any other value
        // the level panel.
        if (!PlayerPrefs.HasKey("MenuOn/Off"))
            return;
        if (PlayerPrefs.GetInt("MenuOn/Off") == 1)
            MainMenuStatus(1);
        else
            MainMenuStatus(2);




    }

    
    private void Update()
    {
        // The else belongs to the inner if, so Escape opens the quit panel when hidden and closes
        // it when shown.
        if (Input.GetKeyDown(KeyCode.Escape))
            if (!QuitPanel.activeInHierarchy)
                MainMenuStatus(3);
            else
                No();
    }

    public void Btn(int i)
    {
        // Read once by LEVELS.LevelSelected after build scene 1 loads.
        PlayerPrefs.SetInt("LevelBtn", i);
        SceneManager.LoadScene(1);
    }

    public void Play()
    {
        MainMenuStatus(2);
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=SolviLix");
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.juicyfruits");
    }

    public void Share()
    {
        Application.OpenURL("https://www.facebook.com/");
    }

    private void MainMenuStatus(int status)
    {
        // Cases 1 and 2 swap the two panels and remember the choice; case 3 only shows the quit
        // dialog; other values do nothing.
        switch (status)
        {
            case 1:
                {
                    MenuPanel.SetActive(true);
                    LevelPanel.SetActive(false);
                    PlayerPrefs.SetInt("MenuOn/Off", 1);
                    break;
                }
            case 2:
                {
                    LevelPanel.SetActive(true);
                    MenuPanel.SetActive(false);
                    PlayerPrefs.SetInt("MenuOn/Off", 0);
                    break;
                }

            case 3:
                {
                    QuitPanel.SetActive(true);
                    break;
                }
        }
    }

    public void Back()
    {
        MainMenuStatus(1);
    }

    private void OnApplicationQuit()
    {
        // Clearing the key means a new launch starts with the scene's own panel layout.
        PlayerPrefs.DeleteKey("MenuOn/Off");
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        QuitPanel.SetActive(false);
    }






}
