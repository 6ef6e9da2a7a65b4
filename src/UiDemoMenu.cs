/*
 * Demo menu: resets the time scale, toggles the quit confirmation on Escape, and StartDemo loads
 * the museum scene through the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiDemoMenu : MonoBehaviour
{
    public Image demoImage;

    void Start()
    {
        // Ensures the menu runs at normal speed whatever time scale was set before.
        Time.timeScale = 1;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UiQuitConfirmManager quitMgr = FindObjectOfType<UiQuitConfirmManager>();
            // Escape closes the confirmation when it is showing and opens it otherwise.
            if (quitMgr.IsUiActive())
            {
                quitMgr.OnContinue();
            }
            else
            {
                quitMgr.ShowQuitConfirm();
            }
        }
        UpdateUI();
    }

    private void UpdateUI()
    {
    }

    public void StartDemo()
    {
        FindObjectOfType<UiLoading>().LoadLevel("museum",true);
    }
}
