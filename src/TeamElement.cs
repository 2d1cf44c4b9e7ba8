using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

/// <summary>
/// One team card in the shop grid. The GameObject's name must be the team's index inside its group.
/// </summary>
public class TeamElement : MonoBehaviour
{

    // ------- VARIABLES PUBLICAS --------
    [Space]
    [Header("Main Elements")]
    public Text elementTitle;
    public Image elementImage;
    [Space]
    public RectTransform strMainBar;
    public RectTransform timeMainBar;
    public RectTransform accMainBar;
    [Header("Sell Group")]
    public GameObject sellGroup;
    public Text priceLabel;
    public Button sellBtn;
    public Image coinImage;
    public Sprite hcSprite;
    public Sprite scSprite;
    [Header("Upgrades Group")]
    public GameObject improveGroup;
    public Sprite nextStepCheck;
    public Text improveLabel;
    public Button improveBtn;
    //Toggle Sprites
    [Header("Toggle States")]
    public Sprite onIcon;
    public Sprite offIcon;
    public Sprite upIcon;

    // ------- VARIABLES PRIVADAS --------
    private int tgIndex;
    private int teamId;//Indice del equipo en el grupo
    private Toggle[] strengthBar;
    private Toggle[] timeBar;
    private Toggle[] accuracyBar;
    private bool areStatsLoaded = false;
    private bool isPurchased;
    private TeamsGroup tg;
    private Team t;
    private TeamData td;
    private SavedPlayerData spd;

    // ------- TEXTOS PRIVADOS --------
    [TextArea(2, 2)]
    public string myNote = "ATENCIÓN: El nombre de este objeto debe coincidir con\nel índice que tienen los equipos en los scriptables (Resources/TeamsGroups).";
    // ------- WORLD MANAGER --------
    private Vector3 elementStats = Vector3.zero;
    private Vector3 currentStats = Vector3.zero;
    private Vector3 nextStepsStats = Vector3.zero;

    #region BASE_METHODS
    void Awake()
    {
        // A name that does not parse leaves teamId at 0, so the card shows the group's first team.
        int.TryParse(this.name, out teamId);
        strengthBar = strMainBar.GetComponentsInChildren<Toggle>();
        timeBar = timeMainBar.GetComponentsInChildren<Toggle>();
        accuracyBar = accMainBar.GetComponentsInChildren<Toggle>();
        if (strengthBar == null || timeBar == null || accuracyBar == null)
        {
            Debug.LogWarning("(TeamElement.cs) -> Barras de stats de equipo incompletas o nulas");
            return;
        }
    }

    void OnEnable()
    {
        improveBtn.onClick.AddListener(LaunchTeamUpgrade);
        sellBtn.onClick.AddListener(PurchaseTeam);

        TeamElementInit();
    }

    void OnDisable()
    {
        improveBtn.onClick.RemoveListener(LaunchTeamUpgrade);
        sellBtn.onClick.RemoveListener(PurchaseTeam);
    }
    #endregion

    private void TeamElementInit()
    {
        // The group chosen in the shop is read from PlayerPrefs; when none is stored the card
        // keeps whatever it showed before.
        tgIndex = PlayerPrefs.GetInt("ShopTeamsGroupSelected", -1);
        if (tgIndex < 0) { return; }
        tg = TeamsGroupsManager.GetTeamsGroupByIndex(tgIndex);
        // VALIDACIÓN PARA NO CAER EN EXPECTION AL INTENTAR UN EQUIPO INEXISTENTE
        if (teamId >= tg.teams.Count)
        {
            gameObject.SetActive(false);
            this.enabled = false;
            return;
        }

        t = TeamsManager.GetTeamByIndex(tgIndex, teamId);
        elementTitle.text = t.teamName;
        elementImage.sprite = t.teamShopImage;
        elementStats = tg.teamBasicStats[teamId];
        // PASO 1 - CONSULTAR SI EL EQUIPO ESTÁ COMPRADO E INICIAR LOS TOGGLES DE BARRA
        TeamData auxTD = FilesOperations.ReadTeamData(tgIndex, teamId);
        currentStats = TeamsManager.GetCurrentStats(tgIndex, teamId);
        if (auxTD != null)
        {
            isPurchased = auxTD.isPurchased;
            // Next-step stars are only computed for teams with saved data; otherwise
            // nextStepsStats keeps its previous value.
            nextStepsStats = currentStats + TeamsManager.GetNextStat(auxTD.currentStatsEvoIndex);
        }
        else
        {
            isPurchased = false;
        }
        AdditionalInfo();
    }

    private void AdditionalInfo()
    {
        if (isPurchased)
        {
            sellGroup.SetActive(false);
            UpgradeInfo();
        }
        else
        {
            improveGroup.SetActive(false);
            SellInfo();
        }
        areStatsLoaded = true;
        UpdateBars();
    }

    // PASO 2 - SI NO ESTÁ COMPRADO, CONSULTAR QUÉ MONEDA TIENE UN PRECIO DEFINIDO
    private void SellInfo()
    {
        int price = 0;
        float price2 = 0.0f;

        if(tg.teamShopPrice[teamId].x > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[teamId].x);
            coinImage.sprite = scSprite;
            priceLabel.text = price.ToString("N0");
            coinImage.gameObject.SetActive(true);
        }
        else if(tg.teamShopPrice[teamId].y > 0)
        {
            price = Mathf.FloorToInt(tg.teamShopPrice[teamId].y);
            coinImage.sprite = hcSprite;
            priceLabel.text = price.ToString("N0");
            coinImage.gameObject.SetActive(true);
        }
        else if(tg.teamShopPrice[teamId].z > 0)
        {
            coinImage.gameObject.SetActive(false);
            priceLabel.text = InAppPurchasing.GetProductLocalizedData(InAppPurchaseManager.instance.GetProductById("championsteams_0").Name).localizedPriceString;
        }

        sellGroup.SetActive(true);
        improveGroup.SetActive(false);
    }

    // PASO 3 - SI YA ESTÁ COMPRADO, CONSULTAR LOS PARTIDOS JUGADOS DEL EQUIPO PARA DETERMINAR SI TIENE MEJORAS DISPONIBLES
    private void UpgradeInfo()
    {
        int nextCompleteUpgrade = 0;
        td = FilesOperations.ReadTeamData(tgIndex, teamId);
        if (td != null)
        {
            if (td.currentStatsEvoIndex < 4)
            {
                // Next milestone: 12 matches played gives (2+1)*5 = 15.
                nextCompleteUpgrade = ((td.matchsPlayed / 5) + 1) * 5;
            }
            else
            {//Si tiene el nivel máximo desactivo los objetos relacionados con mejoras
                improveLabel.text = SentencesReader.instance.Translation(123);
                improveBtn.gameObject.SetActive(false);
                improveGroup.SetActive(true);
                return;
            }
            //Mensaje sobre puntos acumulados y puntos que le faltan para que se efectúe la siguiente mejora
            improveLabel.text = SentencesReader.instance.Translation(113) + td.matchsPlayed.ToString("N0") + "/" + nextCompleteUpgrade.ToString("N0");
            // Pending upgrades are earned (matchsPlayed / 5) minus those already applied, with no
            // cap here.
            improveLabel.text += "\n" + SentencesReader.instance.Translation(115) + ((td.matchsPlayed / 5) - td.lastUpgrade).ToString("N0");
        }
        sellGroup.SetActive(td == null ? true : !td.isPurchased);
        improveGroup.SetActive(true);
    }

    /// <summary>
    /// ShopData must be filled before the event is raised, because ShopMessages reads it while
    /// building its bars.
    /// </summary>
    private void LaunchTeamUpgrade()
    {
        SaveShopData();
        EventManager.CallTeamUpgradeSelected(tgIndex, teamId);
    }

    private void PurchaseTeam()
    {
        SaveShopData();
        EventManager.CallTeamPurchaseSelected(tgIndex, teamId);
    }

    // PASO 5 - GUARDO TODOS LOS DATOS DE MEJORA ACTUALES ÚTILES

    private void SaveShopData()
    {
        ShopData.UpdateShopData(tgIndex, teamId);
    }
    // PASO 6 - ACTUALIZAR VISUALIZACIÓN DE LAS BARRAS DE ATRIBUTOS

    private void UpdateBars()
    {
        for (int i = 0; i < 10; i++)
        {
            if(Mathf.FloorToInt(currentStats.x) > i) { strengthBar[i].graphic.GetComponent<Image>().sprite = onIcon; }
            else{ strengthBar[i].graphic.GetComponent<Image>().sprite = offIcon; }
            if(Mathf.FloorToInt(currentStats.y) > i){ timeBar[i].graphic.GetComponent<Image>().sprite = onIcon; }
            else{ timeBar[i].graphic.GetComponent<Image>().sprite = offIcon; }
            if(Mathf.FloorToInt(currentStats.z) > i){ accuracyBar[i].graphic.GetComponent<Image>().sprite = onIcon; }
            else{ accuracyBar[i].graphic.GetComponent<Image>().sprite = offIcon; }
        }

        if (!isPurchased) { return; }
        if(td == null) { return; }
        // At the max level no "up" stars are drawn.
        if(td.currentStatsEvoIndex >= 4) { return; }

        for(int i = Mathf.FloorToInt(currentStats.x); i < 10; i++)
        {//Si cambia el next step, la estrella que indica la mejora pasa a la proxima posición
            if(Mathf.FloorToInt(nextStepsStats.x) > i) { strengthBar[i].graphic.GetComponent<Image>().sprite = upIcon; }
            else{ strengthBar[i].graphic.GetComponent<Image>().sprite = offIcon; }
        }
        for(int i = Mathf.FloorToInt(currentStats.y); i < 10; i++)
        {//Si cambia el next step, la estrella que indica la mejora pasa a la proxima posición
            if(Mathf.FloorToInt(nextStepsStats.y) > i) { timeBar[i].graphic.GetComponent<Image>().sprite = upIcon; }
            else{ timeBar[i].graphic.GetComponent<Image>().sprite = offIcon; }
        }
        for(int i = Mathf.FloorToInt(currentStats.z); i < 10; i++)
        {//Si cambia el next step, la estrella que indica la mejora pasa a la proxima posición
            if(Mathf.FloorToInt(nextStepsStats.z) > i) { accuracyBar[i].graphic.GetComponent<Image>().sprite = upIcon; }
            else{ accuracyBar[i].graphic.GetComponent<Image>().sprite = offIcon; }
        }
    }
}
