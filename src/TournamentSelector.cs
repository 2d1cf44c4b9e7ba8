using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Tournament panel of the menu: the leagues as tiles (chosen, not chosen or locked), the five rules
/// of the chosen league with their prices, and the team pack purchase of a locked league.
/// </summary>
public class TournamentSelector : MonoBehaviour {
    [Header("Leagues")]
    public List<TeamGroupSelector> teamGroups;
    public BuyPanelConfig buyPanelConfig;

    [Header("Rules")]
    public GameObject rulesGroup;
    public List<Button> btnRules;
    public List<Text> rulePriceLabels;
    public List<Image> ruleCoinIcons;
    public Sprite scIcon;
    public Sprite hcIcon;

    private int groupSelected;
    private int ruleSelected;

    private void OnEnable()
    {
        // Each tile carries the Button that chooses its league; each rule button its rule, in
        // GameRules order.
        for (int i = 0; i < teamGroups.Count; i++)
        {
            int idx = teamGroups[i].idx;
            teamGroups[i].GetComponent<Button>().onClick.AddListener(() => GroupClicked(idx));
        }
        for (int i = 0; i < btnRules.Count; i++)
        {
            int rule = i;
            btnRules[i].onClick.AddListener(() => RuleClicked(rule));
        }
        EventManager.OnCanvasPanelClosed -= BuyPanelClosed;
        EventManager.OnCanvasPanelClosed += BuyPanelClosed;
        SetMenuElements();
    }
	
	private void OnDisable()
    {
        // The listeners are lambdas, so they are removed all at once.
        for (int i = 0; i < teamGroups.Count; i++)
        {
            teamGroups[i].GetComponent<Button>().onClick.RemoveAllListeners();
        }
        for (int i = 0; i < btnRules.Count; i++)
        {
            btnRules[i].onClick.RemoveAllListeners();
        }
        EventManager.OnCanvasPanelClosed -= BuyPanelClosed;
    }

    public void SetMenuElements()
    {
        groupSelected = PlayerPrefs.GetInt("GroupSelected", 0);
        TeamsGroup tg = TeamsGroupsManager.GetTeamsGroupByIndex(groupSelected);

        // The rules are offered only for a league whose tournaments are unlocked.
        rulesGroup.SetActive(GlobalConfiguration.IsTournamentUnlocked(groupSelected));

        // Prices: x soft coins, y hard coins, z money; the first one above zero is shown.
        for (int i = 0; i < btnRules.Count; i++)
        {
            Vector3 price = tg.teamsGroupsTournPrices[i];
            if (price.x > 0f)
            {
                rulePriceLabels[i].text = Mathf.FloorToInt(price.x).ToString("N0");
                ruleCoinIcons[i].sprite = scIcon;
                ruleCoinIcons[i].enabled = true;
            }
            else if (price.y > 0f)
            {
                rulePriceLabels[i].text = Mathf.FloorToInt(price.y).ToString("N0");
                ruleCoinIcons[i].sprite = hcIcon;
                ruleCoinIcons[i].enabled = true;
            }
            else
            {
                rulePriceLabels[i].text = price.z > 0f ? Mathf.FloorToInt(price.z).ToString("N0") : SentencesReader.instance.Translation(134, -1);
                ruleCoinIcons[i].enabled = false;
            }
        }

        // The tiles listen only while the panel is shown, and the menu shows it after this call, so
        // the chosen tile is told a frame later.
        StartCoroutine(ShowGroupSelected());
    }

    IEnumerator ShowGroupSelected()
    {
        yield return null;
        for (int i = 0; i < teamGroups.Count; i++)
        {
            if (teamGroups[i].idx == groupSelected)
            {
                EventManager.CallTeamGroupSelected(teamGroups[i].gameObject.name);
            }
        }
    }

    private void GroupClicked(int idx)
    {
        TeamsGroup tg = TeamsGroupsManager.GetTeamsGroupByIndex(idx);
        if (GlobalConfiguration.IsTournamentUnlocked(idx))
        {
            PlayerPrefs.SetInt("GroupSelected", idx);
            SetMenuElements();
        }
        else if (GlobalConfiguration.isTeamPackOfferActive)
        {
            buyPanelConfig.PanelSpecialValues(tg.teamsGroupName, "TeamsPack");
        }
        else
        {
            buyPanelConfig.PanelValues(tg.teamsGroupName, Mathf.FloorToInt(tg.teamsLeagueShopPrice.x), "TeamsPack", idx);
        }
    }

    private void BuyPanelClosed(GameObject go)
    {
        if (go != buyPanelConfig.gameObject)
        {
            return;
        }
        // A tile reads its lock state when enabled, so a league just bought is shown open.
        for (int i = 0; i < teamGroups.Count; i++)
        {
            teamGroups[i].enabled = false;
            teamGroups[i].enabled = true;
        }
        SetMenuElements();
    }

    private void RuleClicked(int rule)
    {
        ruleSelected = rule;
        TournamentSelected();
    }

	public void TournamentSelected()
    {
        Vector3 price = TeamsGroupsManager.GetTeamsGroupByIndex(groupSelected).teamsGroupsTournPrices[ruleSelected];
        SavedPlayerData spd = FilesOperations.ReadSavedPlayerData();

        // Charged in one currency, soft first, as the price is shown; a price only in money can't
        // be paid with coins.
        bool canPay;
        if (price.x > 0f)
            canPay = spd.playerSoftCoins >= price.x;
        else if (price.y > 0f)
            canPay = spd.playerHardCoins >= price.y;
        else
            canPay = price.z <= 0f;

        if (!canPay)
        {
            EventManager.CallShowMessage("Ooops!", SentencesReader.instance.Translation(132, -1));
            return;
        }

        if (price.x > 0f)
        {
            EventManager.CallAddSoftCoins(Mathf.FloorToInt(price.x) * -1);
        }
        else if (price.y > 0f)
        {
            EventManager.CallAddHardCoins(Mathf.FloorToInt(price.y) * -1);
        }

        TournamentData td = new TournamentData();
        td.touPurchased = true;
        td.touGameRules = (GameRules)ruleSelected;
        td.touPlayerTg = groupSelected;
        td.touLevel = -1;
        FilesOperations.SaveTournamentData(td);

        NextMatchData nmd = FilesOperations.ReadNextMatchData();
        nmd.gameMode = 0;
        nmd.p1TeamGroup = groupSelected;
        nmd.p2TeamGroup = groupSelected;
        nmd.gr = td.touGameRules;
        FilesOperations.SaveNextMatchData(nmd);

        EventManager.CallShowLoading();
        SceneManager.LoadScene("2.0_Config-c#");
	}
}
