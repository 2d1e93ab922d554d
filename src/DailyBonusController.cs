/*
 * Runs the daily stamp card and its reward. The card holds up to three stamps in PlayerData, and a
 * full card plays a chain of stamp-hiding tweens, then a treasure animation, smoke and a gift
 * reveal. Entering the DailyBonus view through MenuController.OnViewChanged resets the page, and
 * GameController's open-button event goes straight to the treasure animation. The public
 * tween-finish methods carry the chain forward and do nothing unless their flag is set. genBonus
 * picks the reward from a rotating index and shows its sprites, scaled to their atlas aspect
 * ratio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusController : MonoBehaviour {
	public static Action OnFinishGetBonusGift;
	
	public DialogInfo[] dialogInfo_Stamp;

	public UISprite uis_bonusIcon;
	public UISprite uis_bonusCharacter;
	public UISprite uis_bonusEquip;

	public UIButtonTween uibt_Treasure;
	public UISlicedSprite uiss_Treasure;
	
	/// <summary>
	/// Set once the stamp-hiding chain starts; it gates the coin finish steps and is cleared by
	/// resetAll.
	/// </summary>
	private bool _isPlayingGetBonusAnimation = false;
	/// <summary>
	/// True while a bonus is being opened, from either a full card or the open button;
	/// treasureFinishAnimation proceeds only while it is set.
	/// </summary>
	public bool gettingBonus = false;

	public ParticleSystem ps_smoke;
	
	/// <summary>
	/// Icons for Resurrect, Ahead1000 and Ahead2500, in that index order, as used by genBonus.
	/// </summary>
	public string[] bonusGiftIconName;
	public string[] bonusGiftEquipName;
	
	public UILabel uiLabel_IncreaseItem;
	public UIButtonTween uibt_IncreaseItem;
	public UIButtonTween uibt_GiftIcon;
	public GameObject go_GiftIcon;
	
	public GameObject go_confirmButton;
	public GameObject go_describeLabel;
	
	/// <summary>
	/// Names used both as sprite names and as the character argument to PlayerData, handed out in
	/// turn by the character and equipment rewards.
	/// </summary>
	public string[] bonusCharacter; 
	
    private void Awake()
    {
        addListeners();
    }

    private void OnDestroy()
    {
        removeListeners();
    }

    private void Start()
    {
    }

    private void Update()
    {
        // The Q key fires the daily bonus event after the same 0.5 s delay.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("Get Bonus");
            StartCoroutine(getDailyBonus());
        }
    }
    
    /*Trigger, 當遊戲From Back TO Front觸發*/
    void OnApplicationPause(bool b)
    {
        if (!b)
		{
		}
    }
	
	private void addListeners()
	{
		// Matched one-for-one by removeListeners, so the static events stop calling this instance
		// once it is destroyed.
		MenuController.OnViewChanged += tryInitDailyBonusPage;
		
		GameController.OnDailyBonusOpenButtonPressed += this.OnDailyBonusOpenButtonPressed;
	}

	private void removeListeners()
	{
		MenuController.OnViewChanged -= tryInitDailyBonusPage;
		
		GameController.OnDailyBonusOpenButtonPressed -= this.OnDailyBonusOpenButtonPressed;
	}

	// 打開寶箱
	private void OnDailyBonusOpenButtonPressed()
	{
		gettingBonus = true;

		// Hides the confirm button and the description during the animation; resetAll shows them
		// again.
		go_confirmButton.SetActive(false);
		go_describeLabel.SetActive(false);
		
		treasureAnimation();
	}

    private void tryInitDailyBonusPage(UIViewType lastType, UIViewType thisType)
    {
        if (thisType != UIViewType.DailyBonus)
        {
            return;
        }

        // Every entry to the daily bonus view clears the bonus state, and the stamps of a full card.
        resetAll();
    }
    
    public void initDailyBonusPage()
    {
        int numCollectedStamp = PlayerData.numCollectedStamp;

        // Stamp i is shown only when i is below the collected count, so 2 stamps show slots 0 and
        // 1.
        for (int i = 0; i < dialogInfo_Stamp.Length; i++)
        {
            dialogInfo_Stamp[i].gameObject.SetActiveRecursively((i < numCollectedStamp));
        }
        
        uiLabel_IncreaseItem.enabled = false;
        go_GiftIcon.SetActiveRecursively(false);
        uiss_Treasure.color = new Color(1f, 1f, 1f, 1f);

        Debug.Log("initDailyBonusPage");
    }

    private void checkGetStamp()
    {
		// An empty time means none is stored yet; it becomes now, so the stamp counts as due once
		// the current time passes it.
		if (PlayerData.nextCollectStampTime == string.Empty)
		{
			PlayerData.nextCollectStampTime = DateTime.Now.ToString();
		}
		
		Debug.Log(PlayerData.nextCollectStampTime);
		
		// Seconds until the stored next-collect time; a negative value means that time has passed,
		// and the bonus event fires.
		float timeRemain = (float)(DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		
		if (timeRemain < 0)
		{
			StartCoroutine(getDailyBonus());
		}
    }

	private void finishedUIMoveIn()
	{
		if (MenuController.GetInstance().currentView != UIViewType.DailyBonus)
		{
			return;
		}

		if (PlayerData.nextCollectStampTime == string.Empty)
		{
			PlayerData.nextCollectStampTime = DateTime.Now.ToString();
		}
		
		Debug.Log("finishedUIMoveIn");
		float timeRemain = (float)(DateTime.Parse(PlayerData.nextCollectStampTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
	}
	
	private IEnumerator getDailyBonus()
	{
		// Waits 0.5 s before raising the DailyBonus GUI event through GameController.
		yield return new WaitForSeconds(0.5f); // show anim
		GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.DailyBonus);
	}

	private void addStamp()
	{
		// Stamps stop at 3; the next collect time is pushed one day (86400 seconds) ahead.
		if (PlayerData.numCollectedStamp < 3)
		{
			FlurryController.LogEvent("Stamp Collection - Got a Stamp");

			PlayerData.numCollectedStamp++;
			PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(86400).ToString();
		}
		
		// Plays the display tween only on stamps that are now within the count but still inactive,
		// so stamps already shown do not replay.
		for (int i = 0; i < dialogInfo_Stamp.Length; i++)
		{
			if (i < PlayerData.numCollectedStamp && dialogInfo_Stamp[i].gameObject.active == false)
			{
				dialogInfo_Stamp[i].gameObject.SetActiveRecursively(true);
				dialogInfo_Stamp[i].uib_Display.Play(true);
			}
		}
		
		checkBonus();
	}
	
	private void checkBonus()
	{
		// A count of exactly 3 completes the card and starts the bonus animation; resetAll later
		// clears the card back to 0.
		if (PlayerData.numCollectedStamp == 3)
		{
			FlurryController.LogEvent("Stamp Collection - Completed a Collection");

			gettingBonus = true;
			StartCoroutine("getBonusAnimation");
		}
	}
	
	private IEnumerator getBonusAnimation()
	{
		yield return new WaitForSeconds(1f);

		_isPlayingGetBonusAnimation = true;
		
		dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		dialogInfo_Stamp[2].uib_Hide.Play(true);
	}
	
	/// <summary>
	/// Each link in the chain sets the finished stamp's TweenScale back to BounceIn, deactivates
	/// that stamp and starts hiding the one before it, running 3, 2, 1 and then the treasure.
	/// </summary>
	public void coinThreeFinishTweening()
	{
		if (!_isPlayingGetBonusAnimation)
		{
			return;
		}
		
		dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		
		dialogInfo_Stamp[2].gameObject.SetActiveRecursively(false);
		dialogInfo_Stamp[1].uib_Hide.Play(true);
	}
	
	public void coinTwoFinishTweening()
	{
		if (!_isPlayingGetBonusAnimation)
		{
			return;
		}

		dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		
		dialogInfo_Stamp[1].gameObject.SetActiveRecursively(false);		
		dialogInfo_Stamp[0].uib_Hide.Play(true);
	}
	
	/// <summary>
	/// Last link: after stamp 1, it passes control to the treasure tween.
	/// </summary>
	public void coinOneFinishTweening()
	{
		if (!_isPlayingGetBonusAnimation)
		{
			return;
		}
		
		dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[0].gameObject.SetActiveRecursively(false);
		
		treasureAnimation();
	}
	
	private void treasureAnimation()
	{
		uibt_Treasure.Play(true);
	}
	
	/// <summary>
	/// Ignored unless gettingBonus is set, so playing the treasure tween at any other time grants
	/// nothing.
	/// </summary>
	public void treasureFinishAnimation()
	{
		if (!gettingBonus)
		{
			return;
		}

		StartCoroutine("treasureParticle");
	}
	
	/// <summary>
	/// Smoke emits for 0.25 s while genBonus grants the reward and sets up the gift icon; the
	/// treasure scale is then reset, and after one more second the +1 label plays.
	/// </summary>
	private IEnumerator treasureParticle()
	{
		ps_smoke.emissionRate = 40;
		genBonus();
		yield return new WaitForSeconds(0.25f);
		ps_smoke.emissionRate = 0;
		
		uibt_Treasure.gameObject.transform.localScale = Vector3.one;
	
		yield return new WaitForSeconds(1f);

		getBonusGift();
	}
	
	private void getBonusGift()
	{
		uiLabel_IncreaseItem.enabled = true;
		uiLabel_IncreaseItem.text = "+1";		

		uibt_IncreaseItem.Play(true);
	}
	
	public void getBonusGiftTweeningFinish()
	{
		StartCoroutine("finishGetBonusProcess");
	}
	
	private IEnumerator finishGetBonusProcess()
	{
		yield return new WaitForSeconds(1f);
	}
	
	private void genBonus()
	{
		// Reads the reward at PlayerData.dailyRewardIndex and matches its item string; an
		// unmatched string grants nothing, but the index still advances.
		DailyRewardMapping[] rewardArray = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().dailyRewardMappings;
		int rewardIndex = PlayerData.dailyRewardIndex;
		
		string spriteName = string.Empty;
		string spriteEquip = string.Empty;
		bool showCharEquip = false;
		
		if (rewardArray[rewardIndex].item == "Resurrect")		// 1. Resurrect
		{
			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item);

			spriteName = bonusGiftIconName[0];
			PlayerData.utilsResurrect++;
		}	
		else if(rewardArray[rewardIndex].item == "Ahead1000")	// 2. Ahead1000
		{
			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item);
			
			spriteName = bonusGiftIconName[1];
			PlayerData.utilsAhead1000++;
		}	
		else if(rewardArray[rewardIndex].item == "Ahead2500")	// 3. Ahead2500
		{
			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item);
			
			spriteName = bonusGiftIconName[2];
			PlayerData.utilsAhead2500++;
		}
		
		else if(rewardArray[rewardIndex].item == "helmet")	// 4-1. helmet 
		{
			// Once every character is awarded, equipment rewards are skipped: the index advances
			// and genBonus retries with the next entry.
			if (PlayerData.isAllCharacterAwarded)
			{
				PlayerData.dailyRewardIndex = (PlayerData.dailyRewardIndex + 1) % rewardArray.Length;
				genBonus();
				return;
			}
			
			// Upgrades and equips this piece for the current bonus character, which is shown as a
			// character sprite plus an equipment sprite.
			PlayerData.UpgradeHelmet(bonusCharacter[PlayerData.bonusCharacterIndex]);

			showCharEquip = true;
			spriteName = bonusCharacter[PlayerData.bonusCharacterIndex];
			spriteEquip = "UI_icon_h";

			PlayerData.EquipHelmet(bonusCharacter[PlayerData.bonusCharacterIndex]);

			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item + " " + bonusCharacter[PlayerData.bonusCharacterIndex]);
		}
		else if(rewardArray[rewardIndex].item == "shield")	// 4-2. shield
		{
			if (PlayerData.isAllCharacterAwarded)
			{
				PlayerData.dailyRewardIndex = (PlayerData.dailyRewardIndex + 1) % rewardArray.Length;
				genBonus();
				return;
			}
			
			PlayerData.UpgradeShield(bonusCharacter[PlayerData.bonusCharacterIndex]);

			showCharEquip = true;
			spriteName = bonusCharacter[PlayerData.bonusCharacterIndex];
			spriteEquip = "UI_icon_j";
			
			PlayerData.EquipShield(bonusCharacter[PlayerData.bonusCharacterIndex]);

			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item  + " " + bonusCharacter[PlayerData.bonusCharacterIndex]);
		}
		else if(rewardArray[rewardIndex].item == "boots")	// 4-3. boots
		{
			if (PlayerData.isAllCharacterAwarded)
			{
				PlayerData.dailyRewardIndex = (PlayerData.dailyRewardIndex + 1) % rewardArray.Length;
				genBonus();
				return;
			}
			
			PlayerData.UpgradeBoots(bonusCharacter[PlayerData.bonusCharacterIndex]);

			showCharEquip = true;
			spriteName = bonusCharacter[PlayerData.bonusCharacterIndex];
			spriteEquip = "UI_icon_i";
			
			PlayerData.EquipBoot(bonusCharacter[PlayerData.bonusCharacterIndex]);

			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item  + " " + bonusCharacter[PlayerData.bonusCharacterIndex]);
		}
		else if(rewardArray[rewardIndex].item == "character")	// 5. character
		{
			// Moves to the next bonus character; wrapping to 0 marks all characters as awarded and
			// skips to the next reward. With 3 characters, index 2 advances to 0, so index 0 is
			// never unlocked here.
			PlayerData.bonusCharacterIndex = (PlayerData.bonusCharacterIndex + 1) % bonusCharacter.Length;
			if (PlayerData.bonusCharacterIndex == 0 || PlayerData.isAllCharacterAwarded)
			{
				PlayerData.dailyRewardIndex = (PlayerData.dailyRewardIndex + 1) % rewardArray.Length;
				PlayerData.isAllCharacterAwarded = true;
				genBonus();
				return;
			}
			
			PlayerData.setCharacterUnlocked(bonusCharacter[PlayerData.bonusCharacterIndex], true);
			
			spriteName = bonusCharacter[PlayerData.bonusCharacterIndex];
			
			FlurryController.LogEvent("Awarded Prize", "item", rewardArray[rewardIndex].item  + " " + bonusCharacter[PlayerData.bonusCharacterIndex]);
			
		}

		// Skipped rewards advance the index before recursing and then return, so each entry moves
		// the index once.
		PlayerData.dailyRewardIndex = (PlayerData.dailyRewardIndex + 1) % rewardArray.Length;

		// The gift icon starts at 0.1 scale before its tween plays.
		go_GiftIcon.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		go_GiftIcon.SetActiveRecursively(true);
		uibt_GiftIcon.Play(true);
		
		uis_bonusIcon.spriteName = spriteName;
		uis_bonusCharacter.spriteName = spriteName;
		uis_bonusEquip.spriteName = spriteEquip;
		
		Debug.Log(spriteName);
		// The sprite's inner rect supplies the aspect ratio used for the scaling below.
		Rect inner = uis_bonusIcon.atlas.GetSprite(spriteName).inner;
		
		//先拼顯示的物件
		uis_bonusCharacter.enabled = false;
		uis_bonusEquip.enabled = false;
		uis_bonusIcon.enabled = false;
		
		// Fixed widths get heights scaled by aspect: a 30×45 character sprite becomes 60×90, and
		// equipment is 150 wide. A lone icon is 200 high, so a 100×50 icon becomes 400×200.
		if (showCharEquip)
		{
			uis_bonusCharacter.enabled = true;
			uis_bonusEquip.enabled = true;

			uis_bonusCharacter.transform.localScale = new Vector3(60 , 60/inner.width*inner.height);
			
			Rect inner2 = uis_bonusIcon.atlas.GetSprite(spriteEquip).inner;
			uis_bonusEquip.transform.localScale = new Vector3(150, 150/inner2.width*inner2.height);
		}
		else
		{
			uis_bonusIcon.enabled = true;
			uis_bonusIcon.transform.localScale = new Vector3((200f / inner.height * inner.width), 200f);
		}
	}
    
    private void resetAll()
    {
        // Only a complete card is cleared, so a partly filled card keeps its stamps across visits.
        if (PlayerData.numCollectedStamp == 3)
        {
            PlayerData.numCollectedStamp = 0;
        }
        _isPlayingGetBonusAnimation = false;		
		uiLabel_IncreaseItem.enabled = false;
		uiLabel_IncreaseItem.text = string.Empty;
		gettingBonus = false;
		
		go_confirmButton.SetActive(true);
		go_describeLabel.SetActive(true);
		
		initDailyBonusPage();
    }
    
    
    //================DEBUG==========================
	public void d_checkGetStamp()
	{
		checkGetStamp();
	}
	
	/// <summary>
	/// Editor context-menu helper: clears the next-collect time and sets two stamps, so the next
	/// stamp completes the card.
	/// </summary>
	[ContextMenu("Test Get")]
	void d_testStamp()
	{
		PlayerData.nextCollectStampTime = string.Empty;
		PlayerData.numCollectedStamp = 2;
	}
}
