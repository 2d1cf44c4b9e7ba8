using UnityEngine;

/// <summary>
/// Opens the privacy policy page set in the inspector.
/// </summary>
public class PrivacyPolicyButton : MonoBehaviour {
    public string privacyPolicyUrl = string.Empty;

    public void PolicyPrivacy()
    {
        Application.OpenURL(privacyPolicyUrl);
    }
}
