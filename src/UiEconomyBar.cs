/*
 * Top-bar HUD redrawn every frame from Economy: XP level and fill, cash, diamonds, life icons and
 * the regeneration timer. It detects level increases by comparing against the level remembered at
 * Start and shows the level-up UI once per increase. The public methods open the shop on the cash,
 * lives or diamonds tab and do nothing when no shop exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiEconomyBar : MonoBehaviour
{
    public Text txtXpLevel;
    public Text txtCash;
    public Text txtDiamonds;
    public Image imgXpPercentage;
    public Text txtRegenLiveTime;
    public Image[] imgLives;

    public void OpenShopUiCash()
    {
        UiShop shop = FindObjectOfType<UiShop>();
        if (shop)
        {
            shop.OpenShopUi(UiShop.ShopUiTab.Cash);
        }
    }

    public void OpenShopUiLives()
    {
        UiShop shop = FindObjectOfType<UiShop>();
        if (shop)
        {
            shop.OpenShopUi(UiShop.ShopUiTab.Lives);
        }
    }

    public void OpenShopUiDiamonds()
    {
        UiShop shop = FindObjectOfType<UiShop>();
        if (shop)
        {
            shop.OpenShopUi(UiShop.ShopUiTab.Diamonds);
        }
    }

    /// <summary>
    /// Last XP level seen; it only ever moves up.
    /// </summary>
    private int _xpmem;

    private void Start()
    {
        _xpmem = Economy.GetXpLevel();
    }

    void Update()
    {
        UpdateUI();
    }
    
    void UpdateUI()
    {
        int xpnow = Economy.GetXpLevel();
        // A jump of several levels at once shows the level-up UI a single time; a UiLevelUp must
        // exist in the scene.
        if (xpnow > _xpmem)
        {
            FindObjectOfType<UiLevelUp>().ShowLevelUpUI();
            _xpmem = xpnow;
        }
        txtXpLevel.text = string.Empty + xpnow;
        txtCash.text = string.Empty + Economy.GetCash();
        txtDiamonds.text = string.Empty + Economy.GetDiamonds();
        imgXpPercentage.fillAmount = Economy.GetXpPercentage() ;
        int cur = Economy.GetLives();
        int max = Economy.GetMaxLives();

        int i = 0;
        // Icon index against the counts: with 2 lives, max 4 and 5 icons, two are red, two are
        // gray and the fifth is hidden.
        foreach(Image l in imgLives)
        {
            if(i < cur)
            {
                l.gameObject.SetActive(true);
                l.color = Color.red;
            }
            else if(i < max)
            {
                l.gameObject.SetActive(true);
                l.color = Color.gray;
            }
            else
            {
                l.gameObject.SetActive(false);
            }
            i++;
        }
        txtRegenLiveTime.gameObject.SetActive(!Economy.HasMaxLives());

        // The regeneration timer is shown and updated only while lives are below maximum.
        if (!Economy.HasMaxLives())
        {
            txtRegenLiveTime.text = Economy.GetLiveRegenRamainingString();   
        }
    }
}
