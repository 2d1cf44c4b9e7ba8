/*
 * Drives the shop's two modal panels, one to upgrade an owned team and one to buy a locked one.
 * Selection events from EventManager carry a team group index and a team index, which are stored
 * and used to fill the panel's stat bars and prices from ShopData and the team group data. The
 * panel's buttons then spend coins, advance the team's saved upgrade level, or start an in-app
 * purchase whose result comes back through InAppPurchaseFinished. Both panels share the strength,
 * time and accuracy toggle arrays and the stored indices, so each Init method must run before its
 * matching action.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class ShopMessages : MonoBehaviour
{
    // ------- VARIABLES PUBLICAS --------
    [Header("Messages Groups")]
    public GameObject upgradeMessagesGroup;
    public GameObject purchaseMessagesGroup;
    public Button btnUpgradeClose;
    public Button btnPurchaseClose;
    //OBJETOS PRIVADOS INSPECTOR Y OCULTOS
    //Mejoras
    [Header("Upgrade Images")]
    public Image teamImageLeft;
    public Image teamImageRight;
    [Header("Upgrade Elements")]
    public RectTransform strMainBar;
    public RectTransform timeMainBar;
    public RectTransform accMainBar;
    [Space]
    public RectTransform maxStrMainBar;
    public RectTransform maxTimeMainBar;
    public RectTransform maxAccMainBar;
    [Space]
    public Text upgradeText;
    public Button upgradeButton;
    [Space]
    public Text maxUpgradeText;
    public Button maxUpgradeButton;
    //Compra
    [Header("Purchase Team Element")]
    public Text buyTeamNameLabel;
    public Image buyTeamImage;
    public Text buyPriceLabel;
    public Image buyCoinIcon;
    public Button buyButton;
    [Space]
    public RectTransform buyStrMainBar;
    public RectTransform buyTimeMainBar;
    public RectTransform buyAccMainBar;
    //Coins
    [Header("Coins")]
    public Sprite scIcon;
    public Sprite hcIcon;
    //Toggle Sprites
    [Header("Toggle States")]
    public Sprite onIcon;
    public Sprite offIcon;
    public Sprite upIcon;

    // ------- VARIABLES PRIVADAS --------
    //Mejoras
    private Toggle[] strengthBar;
    private Toggle[] timeBar;
    private Toggle[] accuracyBar;
    private Toggle[] maxStrengthBar;
    private Toggle[] maxTimeBar;
    private Toggle[] maxAccuracyBar;
    private TeamData td;
    private bool areStatsLoaded = false;
    private int upgradeHcPrice;
    //Compra
    private TeamsGroup tg;
    /// <summary>
    /// Team index captured when a real-money team purchase starts, so the completion callback marks
    /// that team even if tIndex changes in the meantime.
    /// </summary>
    private int inAppTeamIndex = 0;
    //VALORES PASADOS DESDE LOS EVENTOS DE SELECCIÓN DE EQUIPO
    private int tgIndex = 0;
    private int tIndex = 0;

    // ------- TEXTOS PRIVADOS --------
    [TextArea(1, 3)]
    public string shopMessagesReadme = "Manager para todos los mensajes de los distintos paneles de Shop";


    void Awake()
    {
        // Caches the upgrade panel's bars; the Init methods later index the first ten toggles of
        // each, so every bar needs at least ten Toggle children.
        strengthBar = strMainBar.GetComponentsInChildren<Toggle>();
        timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = accMainBar.GetComponentsInChildren<Toggle>();
        maxStrengthBar = maxStrMainBar.GetComponentsInChildren<Toggle>();
        maxTimeBar = maxTimeMainBar.GetComponentsInChildren<Toggle>();
        maxAccuracyBar = maxAccMainBar.GetComponentsInChildren<Toggle>();
    }

    void OnEnable()
    {
        // Both panels start hidden until a selection event opens one of them.
        purchaseMessagesGroup.SetActive(false);
        upgradeMessagesGroup.SetActive(false);
        btnUpgradeClose.onClick.AddListener(ClosePanel);
        btnPurchaseClose.onClick.AddListener(ClosePanel);
        upgradeButton.onClick.AddListener(UpgradeAction);
        maxUpgradeButton.onClick.AddListener(MaxUpgradeAction);
        buyButton.onClick.AddListener(PurchaseAction);
        // Removing before adding keeps a single subscription of each handler for this instance
        // even if OnEnable runs again.
        EventManager.OnTeamUpgradeSelected -= InitUpgradeElements;
        EventManager.OnTeamUpgradeSelected += InitUpgradeElements;
        EventManager.OnTeamPurchaseSelected -= InitPurchaseElements;
        EventManager.OnTeamPurchaseSelected += InitPurchaseElements;
        // INAPP CALLBACKS
        InAppPurchaseManager.OnFinishedPurchase -= InAppPurchaseFinished;
        InAppPurchaseManager.OnFinishedPurchase += InAppPurchaseFinished;
    }

    void OnDisable()
    {
        btnUpgradeClose.onClick.RemoveListener(ClosePanel);
        btnPurchaseClose.onClick.RemoveListener(ClosePanel);
        upgradeButton.onClick.RemoveListener(UpgradeAction);
        maxUpgradeButton.onClick.RemoveListener(MaxUpgradeAction);
        buyButton.onClick.RemoveListener(PurchaseAction);
        EventManager.OnTeamUpgradeSelected -= InitUpgradeElements;
        EventManager.OnTeamPurchaseSelected -= InitPurchaseElements;
        // INAPP CALLBACKS
        InAppPurchaseManager.OnFinishedPurchase -= InAppPurchaseFinished;
    }

    #region UpdateTeamButtons
    private void InitUpgradeElements(int _tgIndex, int _tIndex)
    {
        // ASIGNO EL ÍNDICE DEL EQUIPO ACTUAL
        tgIndex = _tgIndex;
        tIndex = _tIndex;

        // Re-reads the upgrade bars because InitPurchaseElements points these same arrays at the
        // purchase bars.
        strengthBar = strMainBar.GetComponentsInChildren<Toggle>();
        timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = accMainBar.GetComponentsInChildren<Toggle>();

        // Clears every slot so no icon from a previously shown team remains before UpdateBars
        // repaints.
        for (int i = 0; i < 10; i++)
        {
            strengthBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            maxStrengthBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            timeBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            maxTimeBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            accuracyBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            maxAccuracyBar[i].graphic.GetComponent<Image>().sprite = offIcon;
        }
        teamImageLeft.sprite = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamShopImage;
        teamImageRight.sprite = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamShopImage;

        UpdateBars();

        upgradeMessagesGroup.SetActive(true);
        purchaseMessagesGroup.SetActive(false);
    }

    private void UpgradeAction()
    {
        Debug.Log("Upgrade Action");
        // matchsPlayed / 5 is integer division, counting completed blocks of five matches; each
        // block earns one upgrade, and lastUpgrade counts how many have been applied.
        td = FilesOperations.ReadTeamData(tgIndex, tIndex);
        //CONTROLES DE PARTIDOS JUGADOS, PARTIDOS QUE AUN PUEDEN MARCAR CAMBIOS, Y MEJORAS
        if (td.lastUpgrade == (td.matchsPlayed / 5))
        {//Ultima mejora es la esperada de momento
            // With no pending upgrade, the message shows the matches left until the next multiple
            // of five, e.g. 7 played gives (1 + 1) * 5 - 7 = 3.
            Debug.Log("No hay mejoras disponibles");
            //Mostrar un mensaje explicatorio
            EventManager.CallShowMessage(SentencesReader.instance.Translation(116), SentencesReader.instance.Translation(122).Replace("#VAR", (((td.matchsPlayed / 5 + 1) * 5) - td.matchsPlayed).ToString()));
        }
        else
        {//Si hay mejoras por ponerse en el equipo
            // Applies one pending upgrade per press; with 23 played and lastUpgrade 2 there are 4
            // - 2 = 2 pending, so a second press applies the other. If lastUpgrade is above the
            // earned count, nothing happens.
            if (td.lastUpgrade < (td.matchsPlayed / 5))
            {
                // This count is capped at five and only feeds the log line.
                int availableUpgrades = 0;
                if ((td.matchsPlayed / 5) - td.lastUpgrade > 5)
                {
                    availableUpgrades = 5;
                }
                else
                {
                    availableUpgrades = (td.matchsPlayed / 5) - td.lastUpgrade;
                }
                Debug.Log("Tiene " + availableUpgrades + " mejora(s) disponible(s).");
                // The stat evolution step and the applied-upgrade count advance together before td
                // is saved, and the price is then subtracted through the soft-coin event.
                td.currentStatsEvoIndex += 1;
                td.lastUpgrade += 1;
                ShopData.ModifyShopData(tgIndex, tIndex);
                // Guardo los cambios en las estadísticas del equipo
                FilesOperations.SaveTeamData(td, tgIndex, tIndex);
                //  COMPRA EXITOSA
                EventManager.CallAddSoftCoins(ShopData.upgradeHcPrice * -1);
                //  REGRESAMOS AL MENÚ DE TIENDA
                EventManager.CallLoadPanel(ShopMenuPanels.Teams);
            }
        }
    }

    private void MaxUpgradeAction()
    {
        Debug.Log("Max Upgrade Action");
        // Only starts the store flow; the result arrives in InAppPurchaseFinished, which sets the
        // team at tgIndex and tIndex to step 4.
        InAppPurchaseManager.instance.Purchase("maxupgrade_0");
    }

    /// <summary>
    /// Reads ShopData, which the team card fills through UpdateShopData before raising the
    /// selection event, and paints each bar in two passes.
    /// </summary>
    private void UpdateBars()
    {
        // First pass: slots below the floored current stat are on, e.g. 3.7 lights slots 0 to 2.
        for (int i = 0; i < 10; i++)
        {
            strengthBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.x) > i ? onIcon : offIcon;
            maxStrengthBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.x) > i ? onIcon : offIcon;
            timeBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.y) > i ? onIcon : offIcon;
            maxTimeBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.y) > i ? onIcon : offIcon;
            accuracyBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.z) > i ? onIcon : offIcon;
            maxAccuracyBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.z) > i ? onIcon : offIcon;
        }
        // Second pass starts at the first unlit slot: the normal bar marks slots below the
        // next-step stat with the up icon and the max bar those below maxStats, e.g. current 3.7
        // and next 5.2 mark slots 3 and 4; a current stat of 10 or more skips the loop.
        for (int i = Mathf.FloorToInt(ShopData.elementStats.x); i < 10; i++)
        {
            strengthBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.nextStepStats.x) > i ? upIcon : offIcon;
            maxStrengthBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.maxStats.x) > i ? upIcon : offIcon;
        }
        for (int i = Mathf.FloorToInt(ShopData.elementStats.y); i < 10; i++)
        {
            timeBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.nextStepStats.y) > i ? upIcon : offIcon;
            maxTimeBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.maxStats.y) > i ? upIcon : offIcon;
        }
        for (int i = Mathf.FloorToInt(ShopData.elementStats.z); i < 10; i++)
        {
            accuracyBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.nextStepStats.z) > i ? upIcon : offIcon;
            maxAccuracyBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.maxStats.z) > i ? upIcon : offIcon;
        }

        // N0 formats with group separators and no decimals.
        upgradeText.text = ShopData.upgradeHcPrice.ToString("N0");
        IAPProduct maxupgradeProduct = InAppPurchaseManager.instance.GetProductById("maxupgrade_0");
        // Shows the store's price string, or a fixed fallback when the product is not found.
        maxUpgradeText.text = maxupgradeProduct != null ? maxupgradeProduct.Price : "Not available";
    }

    private void ClosePanel()
    {
        // Both close buttons return to the teams panel without saving anything.
        EventManager.CallLoadPanel(ShopMenuPanels.Teams);
    }
    #endregion

    #region UpdatePurchaseData
    // CALLBACK DEL RESULTADO DE COMPRA DE IT
    private void InAppPurchaseFinished(bool isSuccess, string productIdx)
    {
        // Failed purchases are ignored, leaving the current panel open.
        if (isSuccess)
        {   // COMPRA EXITOSA
            // Step 4 is the level at which the team card shows its max-level text and hides its
            // upgrade button.
            if (productIdx == "maxupgrade_0")
            {
                TeamData td = FilesOperations.ReadTeamData(tgIndex, tIndex);
                td.currentStatsEvoIndex = 4;
                // Guardo los cambios en las estadísticas del equipo
                FilesOperations.SaveTeamData(td, tgIndex, tIndex);
                Debug.Log("FALTA PARAFERNALIA Y UN LOGRO!!!");
            }

            if (productIdx == "championsteams_0")
            {
                // Marks the team stored in inAppTeamIndex as purchased, passing the fixed group
                // index 14 rather than tgIndex.
                FilesOperations.SetTeamPurchased(14, inAppTeamIndex);
                Debug.Log("FALTA PARAFERNALIA Y UN LOGRO!!!");
            }

            //  REGRESAMOS AL MENÚ DE TIENDA
            EventManager.CallLoadPanel(ShopMenuPanels.Teams);
        }
    }

    private void InitPurchaseElements(int _tgIndex, int _tIndex)
    {
        // ASIGNO EL ÍNDICE DEL EQUIPO ACTUAL
        tgIndex = _tgIndex;
        tIndex = _tIndex;

        // Points the shared arrays at the purchase bars; InitUpgradeElements reloads the upgrade
        // bars when that panel opens again.
        strengthBar = buyStrMainBar.GetComponentsInChildren<Toggle>();
        timeBar = buyTimeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = buyAccMainBar.GetComponentsInChildren<Toggle>();

        for (int i = 0; i < 10; i++)
        {
            strengthBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            timeBar[i].graphic.GetComponent<Image>().sprite = offIcon;
            accuracyBar[i].graphic.GetComponent<Image>().sprite = offIcon;
        }

        // Fills labels, bars and price before the group is shown.
        UpdatePurchaseData();
        purchaseMessagesGroup.SetActive(true);
        upgradeMessagesGroup.SetActive(false);
    }

    /// <summary>
    /// Shows the team's current stats without up icons and picks the currency by the first positive
    /// component of teamShopPrice: x for soft coins, y for hard coins, z for a real-money price
    /// shown with two decimals and no coin icon.
    /// </summary>
    private void UpdatePurchaseData()
    {
        int price = 0;
        float price2 = 0.0f;

        buyTeamNameLabel.text = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamName;
        buyTeamImage.sprite = TeamsManager.GetTeamByIndex(tgIndex, tIndex).teamShopImage;

        for (int i = 0; i < 10; i++)
        {
            strengthBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.x) > i ? onIcon : offIcon;
            timeBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.y) > i ? onIcon : offIcon;
            accuracyBar[i].graphic.GetComponent<Image>().sprite = Mathf.FloorToInt(ShopData.elementStats.z) > i ? onIcon : offIcon;
        }

        // Caches tg for PurchaseAction, which reads its prices and so depends on this method
        // having run first.
        tg = TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex);
        // If no component is positive, the price label and coin icon keep whatever they showed
        // before.
        if (tg.teamShopPrice[tIndex].x > 0)
        {
            // Prices are floored, e.g. 1500.9 shows as 1,500 with the current culture's group
            // separator.
            price = Mathf.FloorToInt(tg.teamShopPrice[tIndex].x);
            buyCoinIcon.sprite = scIcon;
            buyPriceLabel.text = price.ToString("N0");
            buyCoinIcon.gameObject.SetActive(true);
        }
        else if (tg.teamShopPrice[tIndex].y > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[tIndex].y);
            buyCoinIcon.sprite = hcIcon;
            buyPriceLabel.text = price.ToString("N0");
            buyCoinIcon.gameObject.SetActive(true);
        }
        else if (tg.teamShopPrice[tIndex].z > 0)
        {
            price2 = tg.teamShopPrice[tIndex].z;
            buyCoinIcon.gameObject.SetActive(false);
            buyPriceLabel.text = price2.ToString("N2");
        }
    }

    private void PurchaseAction()
    {
        bool purchaseSuccess = false;
        SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();

        td = FilesOperations.ReadTeamData(tgIndex, tIndex);
        // A team with no saved record gets a default one written before the currency branches run.
        if (td == null)
        {
            td = new TeamData();
            FilesOperations.SaveTeamData(td, tgIndex, tIndex);
        }

        // The currency order matches UpdatePurchaseData, so a team priced in both soft and hard
        // coins is sold for soft coins only.
        if (tg.teamShopPrice[tIndex].x > 0)
        {
            // The balance is compared with the truncated price and the floored price is
            // subtracted; for positive prices both give the same whole number.
            if (spd.playerSoftCoins >= (int)tg.teamShopPrice[tIndex].x)
            {
                td.isPurchased = true;
                FilesOperations.SaveTeamData(td, tgIndex, tIndex);
                FilesOperations.SetTeamPurchased(tgIndex, tIndex);
                Debug.Log("Precio: " + Mathf.FloorToInt(tg.teamShopPrice[tIndex].x));
                //  COMPRA EXITOSA
                EventManager.CallAddSoftCoins(Mathf.FloorToInt(tg.teamShopPrice[tIndex].x) * -1);
            }
            else
            {
                // When coins are short, the message is shown and the method still falls through to
                // reload the teams panel.
                EventManager.CallShowMessage(SentencesReader.instance.Translation(105), SentencesReader.instance.Translation(120));
            }
        }
        else if (tg.teamShopPrice[tIndex].y > 0)
        {
            // Here the float price is compared directly; td is marked purchased in memory, and
            // ModifyShopData and SetTeamPurchased are called, but td itself is not saved in this
            // branch.
            if (spd.playerHardCoins >= tg.teamShopPrice[tIndex].y)
            {
                td.isPurchased = true;
                ShopData.ModifyShopData(tgIndex, tIndex);
                FilesOperations.SetTeamPurchased(tgIndex, tIndex);
                //  COMPRA EXITOSA
                EventManager.CallAddHardCoins(Mathf.FloorToInt(tg.teamShopPrice[tIndex].y) * -1);
            }
            else
            {
                EventManager.CallShowMessage(SentencesReader.instance.Translation(106), SentencesReader.instance.Translation(121));
            }
        }
        else if (tg.teamShopPrice[tIndex].z > 0)
        {
            // Real-money purchases return early so the panel stays open until
            // InAppPurchaseFinished reloads the teams panel on success.
            inAppTeamIndex = tIndex;
            InAppPurchaseManager.instance.Purchase("championsteams_0");
            return;
        }
        //  REGRESAMOS AL MENÚ DE TIENDA
        EventManager.CallLoadPanel(ShopMenuPanels.Teams);
    }
    #endregion
}
