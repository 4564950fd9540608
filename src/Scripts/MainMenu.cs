/*
 * Drives the main menu through button handlers that play a click and start a transition coroutine.
 * A transition slides the main panels out, waits a second, then slides the target panel and the
 * back button in. Panels move only through animInOut, which fires an In or Out trigger and
 * switches the object on, or off one second later. isInAnimation blocks clicks during a
 * transition, and isBuyGunActive makes the back button close only the gold purchase panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections;

public class MainMenu : MonoBehaviour {
	private const string androidUpdateLink = "https://play.google.com/store/apps/details?id=com.example.navalbattle";
	
	public AudioSource clickMenuSound, clickBuySound;

	public Animator MenuAnimator, ShipStatsAnimator, ShipUpgradesAnimator, GunsStatsAnimator, LongRangeUpgradesAnimator, ShortRangeUpgradesAnimator, BackButtonAnimator, SettingsAnimator, SettingsGraphicsAnimator, SettingsCreditsAnimator, GameButtonsAnimator, ShopAnimator
		, ShopShipAnimator, ShopGunsAnimator, BuyGoldAnimator, LockedShipStatsAnimator, LockedGunsStatsAnimator, NavigationLockedShipsAnimator, NavigationUnlockedShipsAnimator, BonusVideoAnimator;
	
	public Text BonusText;
	
	public Animator UpdateAnimator;
	
	public GameObject LongRangeButton, ShortRangeButton;
	
	public Color GraphicsSellectedColor;
	
	/// <summary>
	/// Each transition coroutine sets isInAnimation at its start and clears it at its end, and
	/// every guarded click returns early while it is true. isBuyGunActive is true only between
	/// buyGoldAnimation and the next back press.
	/// </summary>
	private bool isInAnimation, isBuyGunActive;
	
	void Start()
	{
		// Builds the background map and stores Bonus 100, which lies outside the 0 to 8 range that
		// getRandomBonus writes. It then highlights the graphics button for the current quality
		// level; a level other than 1 to 3 leaves all three buttons white.
		GetComponent<BattleMap>().CreateRandomMap();
		SetActiveUnlockedShipsNavigation();
		SecurePlayerPrefs.SetInt("Bonus", 100);
		if (QualitySettings.GetQualityLevel() == 1)
			ClickGraphicsFast();
		else if (QualitySettings.GetQualityLevel() == 2)
			ClickGraphicsMedium();
		else if (QualitySettings.GetQualityLevel() == 3)
			ClickGraphicsGood();
	}
	
	public void ClickBattle()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		
		// Without a connection no battle starts: the player sees a message and a fresh internet
		// and version check begins.
		if (!VersionControl.IS_INTERNET_OK)
		{
			GetComponent<InAppPurchase>().ShowInfo("PLEASE CHECK YOUR INTERNET CONNECTION");
			GetComponent<VersionControl>().CheckInternetAndVersion();
			return;
		}	
		ShipStats SS = GetComponent<ShipStats>();
		// The Tutorial scene loads only when the plain PlayerPrefs Tutorial flag is 0 and none of
		// the five listed ships is unlocked. Otherwise a ready rewarded video sends the player to
		// the bonus panel first, and without one BattleMap loads directly.
		if (PlayerPrefs.GetInt("Tutorial", 0) == 0 && !SS.IsGreekScoutlUnlocked && !SS.IsChineseJunkUnlocked && !SS.IsNinaUnlocked && !SS.IsHMSSurpriseUnlocked && !SS.IsBlackPearlUnlocked)
			SceneManager.LoadScene("Tutorial");
		else
		{
			if (Advertisement.IsReady("rewardedVideo"))
				StartCoroutine(bonusVideoAnimation());
			else
				SceneManager.LoadScene("BattleMap");
		}
	}
	/// <summary>
	/// Follows the common transition pattern: hide the main buttons, wait one second so their Out
	/// clip and deactivation finish, bring in the back button and the target panel, then keep
	/// clicks locked one more second.
	/// </summary>
	IEnumerator bonusVideoAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(BackButtonAnimator, true);
		animInOut(BonusVideoAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	public void ClickUpdate()
	{
		Application.OpenURL(androidUpdateLink);
	}
	
	public void ClickBonusBattle()
	{
		if (isInAnimation)
			return;

		clickMenuSound.Play();
		SceneManager.LoadScene("BattleMap");
	}
	public void ClickBonusVideo()
	{
		if (isInAnimation)
			return;
		
		// Does nothing while the rewarded video is not ready; the outcome arrives later through
		// HandleShowResult.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}
	
	/// <summary>
	/// Only a finished ad awards a bonus. A skip or a failure just writes a message into BonusText
	/// and leaves the stored Bonus unchanged.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				getRandomBonus();
				break;
			case ShowResult.Skipped:
				BonusText.text = "THE AD WAS SKIPPED\nBEFORE REACHING THE END.";
				break;
			case ShowResult.Failed:
				BonusText.text = "THE AD FAILED TO BE SHOWN.";
				break;
		}
	}
	
	private void getRandomBonus()
	{
		// Random.Range with int arguments excludes the upper bound, so BonusNumb is 0 to 8,
		// matching the nine child icons named 0 to 8. For example, 4 stores Bonus 4, hides all
		// icons, shows child 4 and sets the text to long range guns range.
		int BonusNumb = Random.Range(0, 9);
		SecurePlayerPrefs.SetInt("Bonus", BonusNumb);
		for (int i = 0; i < 9; i++)
			BonusVideoAnimator.transform.FindChild(i.ToString()).gameObject.SetActive(false);
		
		BonusVideoAnimator.transform.FindChild(BonusNumb.ToString()).gameObject.SetActive(true);
			
		if (BonusNumb == 0) BonusText.text = "SHIPS SPEED";
		else if (BonusNumb == 1) BonusText.text = "SHIPS ROTATION SPEED";
		else if (BonusNumb == 2) BonusText.text = "SHIPS ARMOR";
		else if (BonusNumb == 3) BonusText.text = "LONG RANGE GUNS DAMAGE";
		else if (BonusNumb == 4) BonusText.text = "LONG RANGE GUNS RANGE";
		else if (BonusNumb == 5) BonusText.text = "LONG RANGE GUNS RATE OF FIRE";
		else if (BonusNumb == 6) BonusText.text = "SHORT RANGE GUNS DAMAGE";
		else if (BonusNumb == 7) BonusText.text = "SHORT RANGE GUNS RANGE";
		else if (BonusNumb == 8) BonusText.text = "SHORT RANGE GUNS RATE OF FIRE";
	}
	
	public void ClickShop()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(shopAnimation());
	}
	
	IEnumerator shopAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(BackButtonAnimator, true);
		animInOut(ShopAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	
	public void ClickSettings()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(SettingsAnimation());
	}
	
	IEnumerator SettingsAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(BackButtonAnimator, true);
		animInOut(SettingsAnimator, true);
		yield return new WaitForSeconds(0.5f);
		isInAnimation = false;
	}
	
	public void ClickQuit()
	{
		Application.Quit();
	}
	
	public void ClickGraphicsFast()
	{
		// Level 1 pairs with simple water, while levels 2 and 3 use reflective water.
		QualitySettings.SetQualityLevel(1, false);
		GetComponent<BattleMap>().WaterGO.GetComponent<UnityStandardAssets.Water.Water>().waterMode = UnityStandardAssets.Water.Water.WaterMode.Simple;
		SecurePlayerPrefs.SetInt("Quality", 1);
		// Time.time counts from game start, so the calls that Start makes at launch, within the
		// first three seconds, stay silent.
		if (Time.time > 3f)
			clickMenuSound.Play();
		
		// Highlights the chosen button and resets the other two to white. The same three child
		// paths under the graphics panel appear in every graphics handler.
		SettingsGraphicsAnimator.transform.FindChild("Low/Button").GetComponent<Image>().color = GraphicsSellectedColor;
		SettingsGraphicsAnimator.transform.FindChild("Medium/Button").GetComponent<Image>().color = Color.white;
		SettingsGraphicsAnimator.transform.FindChild("High/Button").GetComponent<Image>().color = Color.white;
	}
	
	public void ClickGraphicsMedium()
	{
		QualitySettings.SetQualityLevel(2);
		GetComponent<BattleMap>().WaterGO.GetComponent<UnityStandardAssets.Water.Water>().waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
		SecurePlayerPrefs.SetInt("Quality", 2);
		if (Time.time > 3f)
			clickMenuSound.Play();
		
		SettingsGraphicsAnimator.transform.FindChild("Low/Button").GetComponent<Image>().color = Color.white;
		SettingsGraphicsAnimator.transform.FindChild("Medium/Button").GetComponent<Image>().color = GraphicsSellectedColor;
		SettingsGraphicsAnimator.transform.FindChild("High/Button").GetComponent<Image>().color = Color.white;
	}
	
	public void ClickGraphicsGood()
	{
		QualitySettings.SetQualityLevel(3, true);
		GetComponent<BattleMap>().WaterGO.GetComponent<UnityStandardAssets.Water.Water>().waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
		SecurePlayerPrefs.SetInt("Quality", 3);
		if (Time.time > 3f)
			clickMenuSound.Play();
		
		SettingsGraphicsAnimator.transform.FindChild("Low/Button").GetComponent<Image>().color = Color.white;
		SettingsGraphicsAnimator.transform.FindChild("Medium/Button").GetComponent<Image>().color = Color.white;
		SettingsGraphicsAnimator.transform.FindChild("High/Button").GetComponent<Image>().color = GraphicsSellectedColor;
		
	}
	
	public void ClickShipStats()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(ShipStatsAnimation());
	}
	
	IEnumerator ShipStatsAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(BackButtonAnimator, true);
		animInOut(ShipUpgradesAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}

	public void ClickLongRangeGuns()
	{
		if (isInAnimation)
			return;

		clickMenuSound.Play();
		StartCoroutine(longRangeGunsAnimation());
	}
	
	IEnumerator longRangeGunsAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(BackButtonAnimator, true);
		animInOut(LongRangeUpgradesAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	
	public void ClickShortRangeGuns()
	{
		if (isInAnimation)
			return;

		clickMenuSound.Play();
		StartCoroutine(shortRangeGunsAnimation());
	}
	
	IEnumerator shortRangeGunsAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(BackButtonAnimator, true);
		animInOut(ShortRangeUpgradesAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	
	public void ClickBackButton()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(BackButtonAnimation());
	}
	
	IEnumerator BackButtonAnimation()
	{
		isInAnimation = true;
		// Normally every panel that can be open slides out, and the main panels return a second
		// later. While the gold panel is open, only that panel closes and the rest of the screen
		// stays as it is.
		if (!isBuyGunActive)
		{
			
			GetComponent<ShipStats>().ShowMyShip();
			animInOut(BackButtonAnimator, false);
			animInOut(ShipUpgradesAnimator, false);
			animInOut(LongRangeUpgradesAnimator, false);
			animInOut(ShortRangeUpgradesAnimator, false);
			animInOut(ShopAnimator, false);
			animInOut(ShopShipAnimator, false);
			animInOut(LockedShipStatsAnimator, false);
			animInOut(LockedGunsStatsAnimator, false);
			animInOut(SettingsAnimator, false);
			animInOut(SettingsGraphicsAnimator, false);
			animInOut(SettingsCreditsAnimator, false);
			animInOut(GameButtonsAnimator, false);
			animInOut(NavigationLockedShipsAnimator, false);
			animInOut(ShopGunsAnimator, false);
			animInOut(BonusVideoAnimator, false);
			
			yield return new WaitForSeconds(1f);
			animInOut(MenuAnimator, true);
			animInOut(ShipStatsAnimator, true);
			animInOut(GunsStatsAnimator, true);
			SetActiveUnlockedShipsNavigation();
			yield return new WaitForSeconds(1f);
			isInAnimation = false;
		}
		else
		{
			isBuyGunActive = false;
			animInOut(BuyGoldAnimator, false);
			yield return new WaitForSeconds(1f);
			isInAnimation = false;
		}
	}
	
	public void ClickSettingsGraphics()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(SettingsGraphicsAnimation());
	}
	
	/// <summary>
	/// Settings sub-panels replace the settings panel rather than the main buttons, so the back
	/// button opened by SettingsAnimation stays visible.
	/// </summary>
	IEnumerator SettingsGraphicsAnimation()
	{
		isInAnimation = true;
		animInOut(SettingsAnimator, false);
		yield return new WaitForSeconds(1f);
		animInOut(SettingsGraphicsAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	
	public void ClickSettingsCredits()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(SettingsCreditsAnimation());
	}
	
	IEnumerator SettingsCreditsAnimation()
	{
		isInAnimation = true;
		animInOut(SettingsAnimator, false);
		yield return new WaitForSeconds(1f);
		animInOut(SettingsCreditsAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	
	public void ClickGameButtons()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(gameButtonsAnimation());
	}
	
	IEnumerator gameButtonsAnimation()
	{
		isInAnimation = true;
		animInOut(SettingsAnimator, false);
		yield return new WaitForSeconds(1f);
		animInOut(GameButtonsAnimator, true);
		yield return new WaitForSeconds(0.5f);
		isInAnimation = false;
	}
	
	public void ClickShopShips()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(ShopShipsAnimation());
	}
	
	IEnumerator ShopShipsAnimation()
	{
		isInAnimation = true;
		hideMainButtons();
		yield return new WaitForSeconds(1f);
		animInOut(ShopShipAnimator, true);
		animInOut(LockedShipStatsAnimator, true);
		animInOut(LockedGunsStatsAnimator, true);
		animInOut(NavigationLockedShipsAnimator, true);
		animInOut(BackButtonAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
		// Runs only once the panels are active and the click lock has been released.
		GetComponent<ShipStats>().ShowLockedShips();
	}
	
	public void ClickShopGuns()
	{
		if (isInAnimation)
			return;
		
		clickMenuSound.Play();
		StartCoroutine(ShopGunsAnimation());
	}
	
	IEnumerator ShopGunsAnimation()
	{
		isInAnimation = true;
		animInOut(ShopAnimator, false);
		yield return new WaitForSeconds(1f);
		animInOut(ShopGunsAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}

	public void CallBuyGold()	
	{
		// No panel opens until the purchase system reports that it is initialized.
		if (!InAppPurchase.IS_INITIALIZED)
			return;
		
		StartCoroutine(buyGoldAnimation());
	}
	/// <summary>
	/// Opens on top of the current panel without hiding anything, and flags isBuyGunActive so that
	/// the next back press closes only this panel.
	/// </summary>
	IEnumerator buyGoldAnimation()
	{
		isInAnimation = true;
		isBuyGunActive = true;
		animInOut(BuyGoldAnimator, true);
		yield return new WaitForSeconds(1f);
		isInAnimation = false;
	}
	
	public void CallUpdateYourGame()
	{
		// Sets the click lock with no coroutine to clear it, so every guarded menu button is
		// ignored from then on.
		isInAnimation = true;
		animInOut(UpdateAnimator, true);		
	}
	
	private void SetActiveUnlockedShipsNavigation()
	{
		// The navigation arrows appear only when two or more ships are unlocked.
		if (GetComponent<ShipStats>().UnlockedShips.Count > 1)
			animInOut(NavigationUnlockedShipsAnimator, true);
		else
			animInOut(NavigationUnlockedShipsAnimator, false);
	}
	
	/// <summary>
	/// Slides out the four main-screen elements. BackButtonAnimation brings three of them back and
	/// calls SetActiveUnlockedShipsNavigation for the fourth.
	/// </summary>
	private void hideMainButtons()
	{
		animInOut(MenuAnimator, false);
		animInOut(ShipStatsAnimator, false);
		animInOut(GunsStatsAnimator, false);
		animInOut(NavigationUnlockedShipsAnimator, false);
	}
	
	private void animInOut(Animator animator, bool isIn)
	{
		// Acts only on a change of state. In runs only on an inactive object and activates it
		// first, because an Animator on an inactive object does not play. Out leaves the object
		// active for one second so the clip can play. A panel still inside that second counts as
		// active, so an In request during it is ignored.
		if (isIn)
		{
			if (!animator.gameObject.activeSelf)
			{
				animator.gameObject.SetActive(true);
				animator.SetTrigger("In");
			}
			
		}
		else
		{
			if (animator.gameObject.activeSelf)
			{
				animator.SetTrigger("Out");
				StartCoroutine(activeFalse(1, animator.gameObject));
			}
		}
	}
	
	IEnumerator activeFalse(float delay, GameObject go)
	{
		yield return new WaitForSeconds(delay);
		go.SetActive(false);
	}
	
}
