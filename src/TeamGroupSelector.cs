/*
 * Shows one team group's state on a 3D button. Selection events switch it between the selected,
 * unselected and locked textures, and an alert icon shows while the special offer for a locked
 * group runs. The unlock state is read once per enable, and the clock subscriptions exist only for
 * locked groups, so OnDisable tests the same flag to remove them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class TeamGroupSelector : MonoBehaviour {
    public int idx;
    public Texture selectedTexture;
    public Texture unselectedTexture;
    public Texture lockedTexture;
    public GameObject alertIcon;
    public ClockManager clockSpecialOffer;
    public ClockManager clockNextRestart;
    private bool isUnlocked;

    private void OnEnable()
    {
        isUnlocked = GlobalConfiguration.IsTournamentUnlocked(idx);
        EventManager.OnTeamGroupSelected -= TeamGroupSelection;
        EventManager.OnTeamGroupSelected += TeamGroupSelection;

        if(!isUnlocked)
        {
            // The icon starts from the global offer flag; the clocks then switch it on when the
            // next-restart wait ends and off when the offer wait ends.
            alertIcon.SetActive(GlobalConfiguration.isTeamPackOfferActive);
            clockNextRestart.OnFinishWait -= SpecialOfferBegins;
            clockNextRestart.OnFinishWait += SpecialOfferBegins;
            clockSpecialOffer.OnFinishWait -= SpecialOfferEnds;
            clockSpecialOffer.OnFinishWait += SpecialOfferEnds;
        }
        else
        {
            alertIcon.SetActive(false);
        }
    }

    private void OnDisable()
    {
        EventManager.OnTeamGroupSelected -= TeamGroupSelection;
        if (!isUnlocked)
        {
            clockNextRestart.OnFinishWait -= SpecialOfferBegins;
            clockSpecialOffer.OnFinishWait -= SpecialOfferEnds;
        }
    }

    void TeamGroupSelection(string tg)
    {
        // Picks the selected or unselected texture by comparing the chosen name with this object's
        // name; the next line overrides it with the locked texture while the group is locked.
        GetComponent<Renderer>().materials[0].mainTexture = (tg == gameObject.name) ? selectedTexture : unselectedTexture ;
        GetComponent<Renderer>().materials[0].mainTexture = isUnlocked ? GetComponent<Renderer>().materials[0].mainTexture : lockedTexture;
    }

    private void SpecialOfferBegins()
    {
        if (!isUnlocked)
        {
            alertIcon.SetActive(true);
        }
    }

    private void SpecialOfferEnds()
    {
        alertIcon.SetActive(false);
    }
}
