/*
 * Fills four stat labels and then opens the popup, which shows its background through the base
 * class OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoStatsPopup : UIPopupManager
{
    public Text txtAttempts;
    public Text txtJumps;
    public Text txtTeleports;
    public Text txtComplete;

    public void Show(int attempts, int jumps, int teleports, float complete)
    {
        txtAttempts.text = attempts.ToString();
        // Completion is printed as given, so 42.5 becomes "42.5 %".
        txtComplete.text = string.Format("{0} %", complete);
        txtJumps.text = jumps.ToString();
        txtTeleports.text = teleports.ToString();
        gameObject.SetActive(true);
    }
}
