/*
 * Switches parts of the battle HUD on and off: the info panel, the four shooting buttons and the
 * two time texts. ShowNextMapTime shows the panel and the next-map time while hiding the buttons
 * and the map time. ShowMapTime swaps only the two time texts back and leaves the panel and the
 * buttons as they were. The indicator images and the ping fields are not touched here.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Battle : MonoBehaviour
{
    public GameObject GameInfo;
    public Text GameInfoNextMapTime;
    public Text MapTimeValue;

    public Image LongRangShootIndicator;
    public Image ShortRangeLeftShootIndicator;
    public Image ShortRangeRightShootIndicator;

    public GameObject ShootBtn;
    public GameObject LongRangBtn;
    public GameObject ShortRangeLeftBtn;
    public GameObject ShortRangeRightBtn;

    public GameObject PingIsToHigh;
    public Text PhotonPing;

    public void ShowGameInfoPnl(bool show)
    {
        GameInfo.SetActive(show);
    }

    public void ShowBattleButtons(bool show)
    {
        ShootBtn.SetActive(show);
        LongRangBtn.SetActive(show);
        ShortRangeLeftBtn.SetActive(show);
        ShortRangeRightBtn.SetActive(show);
    }

    public void ShowMapTime()
    {
        MapTimeValue.gameObject.SetActive(true);
        GameInfoNextMapTime.gameObject.SetActive(false);
    }

    public void ShowNextMapTime()
    {
        ShowGameInfoPnl(true);
        GameInfoNextMapTime.gameObject.SetActive(true);
        ShowBattleButtons(false);
        MapTimeValue.gameObject.SetActive(false);
    }
}
