/*
 * Runs a turn-based battle in a Unity scene, with menus driven by the keyboard. Start maps each
 * fighter's name to its HP bar, sprite and status icon manager, fills in the HP texts and foe
 * images, and then starts TurnsLoop. Each turn first gathers one menu choice per living player
 * through polling coroutines. It then plays those choices and each foe's action in order. Skills
 * report their results through the static damageInfos and buffInfos queues, which Fighter fills.
 * ApplySkillEffects drains both queues to animate HP bars, blinks, buff messages and icons, and
 * removes dead fighters. That removal can end in a scene change or a game-over screen. The
 * selection coroutines and the cursor methods share the menu state: currentActionList,
 * currentActionIndex, currentCursorPosition and currentPlayerAction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FightManager : MonoBehaviour
{
	/// <summary>
	/// Holds the actions chosen this turn, in alivePlayers order. Its Count is also the index of
	/// the player now choosing, as used by SelectPlayerAction, ValidateCategory and
	/// ValidateInCategory.
	/// </summary>
	List<PlayerAction> playerActions = new List<PlayerAction>();
	/// <summary>
	/// Refers either to the category names or to the chosen player's unlockedSkills list itself,
	/// not to a copy of it.
	/// </summary>
	List<string> currentActionList;
	/// <summary>
	/// currentActionIndex is the item's position in currentActionList. Their difference,
	/// currentActionIndex minus currentCursorPosition, is the first item shown in the menu.
	/// </summary>
	int currentActionIndex;

	/// <summary>
	/// Gets its category in ValidateCategory and its skill and player in ValidateInCategory, and is
	/// reset after being stored.
	/// </summary>
	PlayerAction currentPlayerAction = new PlayerAction("", "", null);

	/// <summary>
	/// Slot of the cursor on screen, from 0 to the number of cursor positions minus one.
	/// </summary>
	int currentCursorPosition;

	public GameObject cursor;
	public Text attackCategoryText;
	public Text itemsCategoryText;

	public List<Text> inCategoryTexts;

	//dictionnaries of hpBar and Sprite indexed by their names
	Dictionary<string, GameObject> nameToHpBar = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> nameToSprite = new Dictionary<string, GameObject>();

	public Text actionDisplayer;

	public List<GameObject> playersHpBars;
	public List<GameObject> foesHpBars;

	public List<GameObject> playersSprites;
	public List<GameObject> foesSprites;

	/// <summary>
	/// LoadFoeSprites sets the images on these renderers. foesSprites holds the objects that
	/// BlinkEffect toggles.
	/// </summary>
	public List<SpriteRenderer> foeSprites;

	public GameObject categoryBackground;
	public GameObject inCategoryBackground;

	public GameObject skillAnimationBackground;

	/// <summary>
	/// Static, so it outlives this component. KillFoe removes entries, so the list shrinks during a
	/// fight.
	/// </summary>
	public static List<Foe> foes = new List<Foe> { new AngryKid() };

	//dict to find status manager by name
	Dictionary<string, StatusIconManager> statusIconManagers = new Dictionary<string, StatusIconManager>();
	public List<StatusIconManager> foesStatusIconManagers;
	public List<StatusIconManager> playersStatusIconManagers;

	/// <summary>
	/// Fighters leave this list through KillPlayer. TurnsLoop runs only while it is not empty.
	/// </summary>
	List<Player> alivePlayers = new List<Player>();
	List<Player> deadPlayers = new List<Player>();

	public SpriteRenderer gameOverBackground;
	public GameObject fightCanevas;

	public List<Transform> cursorCategoryPositions = new List<Transform>();
	public List<Transform> cursorInCategoryPositions = new List<Transform>();

	/// <summary>
	/// A struct, so playerActions.Add stores a copy, and resetting currentPlayerAction afterwards
	/// leaves the stored action unchanged.
	/// </summary>
	private struct PlayerAction
	{
		public static List<string> actionCategories = new List<string> { "Attack", "Items" };

		public string actionCategory;
		public string selectedAction;
		public Player player;

		public PlayerAction(string _actionCategory, string _selectedAction, Player _player)
		{
			actionCategory = _actionCategory;
			selectedAction = _selectedAction;
			player = _player;
		}
	}

	public struct DamageInfo
	{
		public string damageReceiver;
		/// <summary>
		/// Holds the receiver's HP after the hit, not the damage dealt.
		/// </summary>
		public int newHpValue;
		public int maxHp;

		public DamageInfo(string _damageReceiver, int _newHpValue, int _maxHp)
		{
			damageReceiver = _damageReceiver;
			newHpValue = _newHpValue;
			maxHp = _maxHp;
		}
	}

	public struct StatusInfo
	{
		public string statusReceiver;
		public string statusName;

		public StatusInfo(string _statusReceiver, string _statusName)
		{
			statusReceiver = _statusReceiver;
			statusName = _statusName;
		}
	}

	public struct BuffInfo
	{
		public string target;
		public StatModifier.Stat stat;
		/// <summary>
		/// Holds the change in stage, such as -1 for Seduction.
		/// </summary>
		public int modifier;

		public BuffInfo(string _target, StatModifier.Stat _stat, int _modifier)
		{
			target = _target;
			stat = _stat;
			modifier = _modifier;
		}
	}

	/// <summary>
	/// Fighter.DealDamages and Fighter.ModifyStat fill these queues during UseSkill, and
	/// ApplySkillEffects empties them after each action.
	/// </summary>
	public static Queue<DamageInfo> damageInfos = new Queue<DamageInfo>();
	public static Queue<BuffInfo> buffInfos = new Queue<BuffInfo>();

	void Start()
	{
		//initialize alive players
		foreach (Player player in Player.players)
		{
			alivePlayers.Add(player);
		}

		currentActionList = PlayerAction.actionCategories;

		DisplayCategories();

		FillFightersDicts();
		InitiateHealthBars();

		LoadFoeSprites();

		FillStatusIconManagers();

		StartCoroutine("TurnsLoop");
	}

	void Update()
	{

	}

	void FillStatusIconManagers()
	{
		// The i-th fighter is paired with the i-th entry of each inspector list, so the two orders
		// have to match.
		for (int i = 0; i < Player.players.Count; i++)
		{
			statusIconManagers[alivePlayers[i].name] = playersStatusIconManagers[i];
		}

		for (int i = 0; i < foes.Count; i++)
		{
			statusIconManagers[foes[i].name] = foesStatusIconManagers[i];
		}
	}

	void LoadFoeSprites()
	{
		for (int i = 0; i < foes.Count; i++)
		{
			foeSprites[i].sprite = Resources.Load<Sprite>("Sprites/FightInterface/Foes/" + foes[i].name);
		}
	}

	void InitiateHealthBars()
	{
		for (int i = 0; i < foes.Count; i++)
		{
			// Child 2 shows the current HP and child 3 shows "/ max". LowerHps parses child 2 back
			// as an integer.
			foesHpBars[i].transform.GetChild(2).GetComponent<Text>().text = foes[i].hp.ToString();
			foesHpBars[i].transform.GetChild(3).GetComponent<Text>().text = "/ " + foes[i].maxHp.ToString();
		}

		for (int i = 0; i < alivePlayers.Count; i++)
		{
			playersHpBars[i].transform.GetChild(2).GetComponent<Text>().text = alivePlayers[i].hp.ToString();
			playersHpBars[i].transform.GetChild(3).GetComponent<Text>().text = "/ " + alivePlayers[i].maxHp.ToString();
		}
	}

	void FillFightersDicts()
	{
		for (int i = 0; i < foes.Count; i++)
		{
			// Keys are fighter names. A second fighter with the same name overwrites the first
			// one's bar and sprite.
			nameToHpBar[foes[i].name] = foesHpBars[i];
			nameToSprite[foes[i].name] = foesSprites[i];
		}
		for (int i = 0; i < alivePlayers.Count; i++)
		{
			nameToHpBar[alivePlayers[i].name] = playersHpBars[i];
			nameToSprite[alivePlayers[i].name] = playersSprites[i];
		}
	}

	IEnumerator TurnsLoop()
	{
		while (alivePlayers.Count > 0)
		{
			yield return PlayTurn();
		}
	}

	IEnumerator PlayTurn()
	{
		playerActions = new List<PlayerAction>();

		// Each SelectPlayerAction adds exactly one action in ValidateInCategory, so this loop runs
		// once per living player.
		while (playerActions.Count < alivePlayers.Count)
		{
			yield return SelectPlayerAction();
		}

		// Hides the menu while actions play. DisplayCategories opens it again when the next
		// selection starts.
		categoryBackground.SetActive(false);
		attackCategoryText.gameObject.SetActive(false);
		itemsCategoryText.gameObject.SetActive(false);
		cursor.SetActive(false);

		// Players act before foes, in the order they chose.
		foreach (PlayerAction playerAction in playerActions)
		{
			yield return PlayPlayerAction(playerAction);
		}

		foreach (Foe foe in foes)
		{
			yield return PlayFoeAction(foe);
		}

		cursor.SetActive(true);
	}

	IEnumerator WinFight()
	{
		SceneChanger.GetBackFromFight();
		yield return null;
	}

	IEnumerator KillFoe(Foe foe)
	{
		// Removes the foe from the list only. The fight is won once no foe is left.
		foes.Remove(foe);
		if (foes.Count == 0)
		{
			yield return WinFight();
		}
	}

	IEnumerator KillPlayer(Player player)
	{
		nameToSprite[player.name].SetActive(false);
		nameToHpBar[player.name].SetActive(false);

		alivePlayers.Remove(player);
		deadPlayers.Add(player);

		yield return null;

	}

	/// <summary>
	/// Counts the shown value down by one each step and spreads the steps over about a second. For
	/// example, going from 30 to 18 gives hpDiff 12: twelve steps of 1/12 s, ending with the slider
	/// at 18/30 = 0.6.
	/// </summary>
	IEnumerator LowerHps(GameObject hpBar, int newHpValue, int maxHp)
	{
		Text hpDisplayer = hpBar.transform.GetChild(2).GetComponent<Text>();
		int currentHpValue = int.Parse(hpDisplayer.text);

		int hpDiff = currentHpValue - newHpValue;
		while (currentHpValue != newHpValue)
		{
			hpDisplayer.text = (--currentHpValue).ToString();
			hpBar.GetComponent<Slider>().value = (float)currentHpValue / maxHp;
			yield return new WaitForSeconds(1.0f / hpDiff);
		}
	}

	/// <summary>
	/// Hides and shows the sprite twice, 0.15 s apart, so it always ends visible after about 0.45
	/// s.
	/// </summary>
	IEnumerator BlinkEffect(string target)
	{
		GameObject targetSprite = nameToSprite[target];

		targetSprite.SetActive(false);
		yield return new WaitForSeconds(0.15f);
		targetSprite.SetActive(true);
		yield return new WaitForSeconds(0.15f);
		targetSprite.SetActive(false);
		yield return new WaitForSeconds(0.15f);
		targetSprite.SetActive(true);

	}


	IEnumerator GameOver()
	{
		// Restores every party member's HP, dead ones included, before the Cave scene loads.
		foreach (Player player in Player.players)
		{
			player.hp = player.maxHp;
		}

		fightCanevas.SetActive(false);
		cursor.SetActive(false);

		// Alpha rises with game time, so the fade takes one second at any frame rate.
		while (gameOverBackground.color.a < 1)
		{
			gameOverBackground.color = new Color(1, 1, 1, gameOverBackground.color.a + Time.deltaTime);
			yield return null;
		}

		while (!Input.GetKeyDown(Controls.validate))
		{
			yield return null;
		}

		SceneChanger.Cave();
	}

	IEnumerator ApplyDamage(DamageInfo damageInfo)
	{
		// The blink runs beside the HP countdown and does not hold it up.
		StartCoroutine("BlinkEffect", damageInfo.damageReceiver);

		GameObject hpBar = nameToHpBar[damageInfo.damageReceiver];

		yield return LowerHps(hpBar, damageInfo.newHpValue, damageInfo.maxHp);

		if (foes[0].hp == 0)
		{
			yield return KillFoe(foes[0]);
		}

		// Iterates a copy because KillPlayer removes from alivePlayers during the loop; a parallel
		// hit may have killed a hero of the copy meanwhile.
		foreach (Player player in alivePlayers.ToList())
		{
			if (player.hp == 0 && alivePlayers.Contains(player))
			{
				yield return KillPlayer(player);
			}
		}
		// GameOver hides the fight canvas at once, so a parallel hit starts no second one.
		if (alivePlayers.Count == 0 && fightCanevas.activeSelf)
		{
			yield return GameOver();
		}
	}

	IEnumerator ApplyDamages()
	{
		// Starts every queued hit at the same moment, so several targets animate together. The
		// fixed 1.25 s wait then covers LowerHps's roughly one-second count.
		while (damageInfos.Count != 0)
		{
			StartCoroutine("ApplyDamage", damageInfos.Dequeue());
		}
		yield return new WaitForSeconds(1.25f);
	}

	void RefreshFighterIcons(Fighter fighter)
	{
		// Sends each stat's current stage to the fighter's icon manager, which is looked up by
		// name.
		foreach (StatModifier.Stat stat in fighter.statModifiers.Keys)
		{
			statusIconManagers[fighter.name].DisplayStatModifierIcon(stat, fighter.statModifiers[stat].stage);
		}
	}

	void RefreshIcons()
	{
		// Loops over Player.players, so dead players' icons are refreshed as well.
		foreach (Player player in Player.players)
		{
			RefreshFighterIcons(player);
		}
		foreach (Foe foe in foes)
		{
			RefreshFighterIcons(foe);
		}
	}

	IEnumerator DisplayBuff(BuffInfo buffInfo)
	{
		DisplayBuffAction(buffInfo);
		// Passes "StatModifier" as the user, so a -1 change loads the prefab at
		// Sprites/Animations/Skills/StatModifier/-1/-1_0.
		yield return AnimateSkill(buffInfo.modifier.ToString(), "StatModifier");
		yield return new WaitForSeconds(1.0f);
	}

	IEnumerator DisplayBuffs()
	{
		// The short pause comes only when there is at least one buff to show.
		if (buffInfos.Count != 0)
		{
			yield return new WaitForSeconds(0.25f);
		}

		while (buffInfos.Count != 0)
		{
			yield return DisplayBuff(buffInfos.Dequeue());
		}
	}

	IEnumerator ApplySkillEffects()
	{
		// Damage plays before buffs, and icons update last so they show the final stages.
		if (damageInfos.Count > 0)
		{
			yield return ApplyDamages();

		}
		yield return DisplayBuffs();
		RefreshIcons();
	}

	void DisplayAction(string user, string action)
	{
		actionDisplayer.text = user + " " + Translate.translate("utilise") + " " + Translate.translate(action);
	}

	void DisplayBuffAction(BuffInfo buffInfo)
	{
		actionDisplayer.text = Translate.GetBuffAction(buffInfo);
	}

	void DisplayPlayerSelectAction(string player)
	{
		actionDisplayer.text = Translate.translate("Sélectionner une action pour") + " " + player;
	}

	IEnumerator AnimateSkill(string skillname, string user)
	{
		skillAnimationBackground.SetActive(true);
		// Needs a SkillAnimator component on the same GameObject.
		yield return GetComponent<SkillAnimator>().AnimateSkill((skillname, user));
		skillAnimationBackground.SetActive(false);
	}

	IEnumerator PlayPlayerAction(PlayerAction playerAction)
	{
		DisplayAction(playerAction.player.name, playerAction.selectedAction);
		// Only "Attack" actions run a skill. Any other category just shows the action text.
		if (playerAction.actionCategory == "Attack")
		{
			yield return AnimateSkill(playerAction.selectedAction, playerAction.player.name);
			// Passes every remaining foe and no players, so the skill method picks its own target;
			// Knifethrow, for instance, hits foes[0].
			playerAction.player.UseSkill(new Fighter.SkillInfos(playerAction.selectedAction, new List<Player>(), foes));
			yield return ApplySkillEffects();
		}
	}

	IEnumerator PlayFoeAction(Foe foe)
	{
		// The translated skill name is shown, but the animation looks up the untranslated name.
		Fighter.SkillInfos skillInfos = foe.ChooseSkill(alivePlayers, foes);
		DisplayAction(foe.name, Translate.TranslateFoeSkill(skillInfos.skillName));
		yield return AnimateSkill(skillInfos.skillName, foe.name);
		foe.UseSkill(skillInfos);
		yield return ApplySkillEffects();
	}

	IEnumerator SelectPlayerAction()
	{
		DisplayPlayerSelectAction(alivePlayers[playerActions.Count].name);
		DisplayCategories();
		yield return SelectActionCategory();
		yield return SelectActionInCategory();
	}

	IEnumerator SelectActionCategory()
	{
		while (!Input.GetKeyDown(Controls.validate))
		{
			if (Input.GetKeyDown(Controls.down))
			{
				CursorDown(cursorCategoryPositions);
			}

			if (Input.GetKeyDown(Controls.up))
			{
				CursorUp(cursorCategoryPositions);
			}

			yield return null;
		}
		// The extra frame means the key press that confirmed this menu cannot also confirm the
		// next one, because GetKeyDown stays true for the whole frame.
		yield return null;
		ValidateCategory();
	}

	void ValidateCategory()
	{
		currentPlayerAction.actionCategory = currentActionList[currentActionIndex];

		// For any other category, currentActionList stays the category names.
		if (currentPlayerAction.actionCategory == "Attack")
		{
			currentActionList = alivePlayers[playerActions.Count].unlockedSkills;
		}

		currentCursorPosition = 0;
		cursor.transform.position = cursorInCategoryPositions[currentCursorPosition].position;

		currentActionIndex = 0;
		DisplayInCategories();
	}

	IEnumerator SelectActionInCategory()
	{
		while (!Input.GetKeyDown(Controls.validate))
		{
			if (Input.GetKeyDown(Controls.down))
			{
				CursorDown(cursorInCategoryPositions);
			}

			if (Input.GetKeyDown(Controls.up))
			{
				CursorUp(cursorInCategoryPositions);

			}
			DisplayInCategoryTexts();
			yield return null;
		}
		yield return null;
		ValidateInCategory();
	}

	void DisplayInCategoryTexts()
	{
		// Shows a window of currentActionList that starts at currentActionIndex minus
		// currentCursorPosition. With three slots, index 4 and cursor slot 2, it shows items 2, 3
		// and 4. Slots past the end of the list keep the empty text set by DisplayInCategories.
		int displayStartIndex = currentActionIndex - currentCursorPosition;

		for (int i = 0; i < inCategoryTexts.Count; i++)
		{
			if (displayStartIndex + i >= currentActionList.Count)
			{
				break;
			}
			inCategoryTexts[i].text = currentActionList[i + displayStartIndex];
		}
	}

	void CursorDown(List<Transform> menuPositions)
	{
		if (currentActionIndex + 1 >= currentActionList.Count)
		{
			return;
		}
		currentActionIndex++;

		// Once the cursor sits in its last slot, the index still moves forward, so the list
		// scrolls under a fixed cursor.
		if (currentCursorPosition + 1 < cursorInCategoryPositions.Count)
		{
			currentCursorPosition++;

			cursor.transform.position = menuPositions[currentCursorPosition].position;
		}
	}

	void CursorUp(List<Transform> menuPositions)
	{
		if (currentActionIndex == 0)
		{
			return;
		}

		// Mirrors CursorDown: at slot 0 the index still moves back, so the list scrolls up.
		currentActionIndex--;

		if (currentCursorPosition > 0)
		{
			currentCursorPosition--;
			cursor.transform.position = menuPositions[currentCursorPosition].position;
		}
	}

	void ValidateInCategory()
	{
		currentPlayerAction.selectedAction = currentActionList[currentActionIndex];
		currentPlayerAction.player = alivePlayers[playerActions.Count];

		// Returns the menu to the category list, with both the index and the cursor on the first
		// entry, ready for the next player.
		playerActions.Add(currentPlayerAction);
		currentPlayerAction = new PlayerAction("", "", null);

		currentActionList = PlayerAction.actionCategories;

		DisplayCategories();

		currentActionIndex = 0;
		currentCursorPosition = 0;

		cursor.transform.position = cursorCategoryPositions[currentActionIndex].position;

	}

	void DisplayCategories()
	{
		skillAnimationBackground.SetActive(false);
		inCategoryBackground.SetActive(false);
		categoryBackground.SetActive(true);
		attackCategoryText.gameObject.SetActive(true);
		itemsCategoryText.gameObject.SetActive(true);
		foreach (Text inCategoryText in inCategoryTexts)
		{
			inCategoryText.gameObject.SetActive(false);
		}

	}

	void DisplayInCategories()
	{

		categoryBackground.SetActive(false);
		inCategoryBackground.SetActive(true);
		foreach (Text inCategoryText in inCategoryTexts)
		{
			inCategoryText.text = "";
			inCategoryText.gameObject.SetActive(true);
		}

	}


}
