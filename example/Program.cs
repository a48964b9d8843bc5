// The example host: starts the game, reads one command a line and prints what a player would see.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads commands from standard input and hands each one to Run. Print shows the visible state once
/// before the first command and again after every command, including commands that fail.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed whenever Run returns false, or when a command throws one of the parse or index
	/// errors caught in Main.
	/// </summary>
	const string Usage = "usage: stage N | page chapter|skill|shop | skill N | slot N | focus N | purchase | levelup | equip | unequip | empty | popup yes|no|ok|close | shop N | aim A | shoot A | hit B WallLeft|WallRight|WallTop|WallBottom|X,Y [trigger] | blackhole B | frames N | leave | fb init|login|invite|url ID|picture ID|log CATEGORY [ID TYPE PRICE] | frame N | save | load | version | quit";

	public static void Main()
	{
		// Build wires and activates the scenes before the first Print, so Print can read the lobby
		// and game objects.
		Scenes s = Scenes.Build();
		Print(s);
		string line;
		// ReadLine returns null at the end of input, which ends the loop the same way quit does.
		while ((line = Console.ReadLine()) != null)
		{
			// quit is matched on the trimmed line, so surrounding spaces still quit. It is checked
			// before Run, so it never prints usage.
			if (line.Trim() == "quit") break;
			// RemoveEmptyEntries makes runs of spaces act as one separator. A blank line gives an
			// empty array, for which Run returns false and usage is printed.
			try { if (!Run(s, line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine(Usage); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException) { Console.WriteLine(Usage); }
			// State is printed after every line, even after usage, so the output always ends with
			// the current screen.
			Print(s);
		}
	}

	/// <summary>
	/// Sends OnClicked with no argument to the button's scripts, as a UI tap would, then makes one
	/// Engine.Step call.
	/// </summary>
	static void Tap(GameObject button) { button.SendMessage("OnClicked", null); Engine.Step(1); }

	/// <summary>A player taps only a button that is shown with its panel and not under an open popup.</summary>
	static bool Shown(params GameObject[] button)
	{
		// activeInHierarchy is true only when the object and all its parents are active. A button
		// inside a hidden panel is therefore refused, even when the button itself is active.
		if (button.Any(b => !b.activeInHierarchy)) Console.WriteLine("that button is not shown");
		else if (PopupManager.Inst.popupList.Count > 0) Console.WriteLine("a popup is open over that button");
		else return true;
		// Both refusals print why they happened and return false.
		return false;
	}

	public static bool Run(Scenes s, string[] a)
	{
		// An empty command is not handled, so Main prints usage.
		if (a.Length == 0) return false;
		PageSkill skill = s.lobby.m_pageSkill;
		// Button is resolved before the switch so that every tap command is checked for visibility
		// first. A bad number throws here, and Main catches it.
		GameObject[] button = Button(s, a);
		// A refused tap still returns true, so the player sees the reason instead of the usage
		// text.
		if (button != null && !Shown(button)) return true;
		switch (a[0])
		{
			// The last element is the button itself; any earlier elements are the panels that
			// Shown also checked. After the tap, a stage tap makes a far larger Step call than the
			// other taps.
			case "stage": Tap(button.Last()); Engine.Step(100); return true;
			// The page name is parsed ignoring case, so 'page skill' selects
			// LobbyStage.Page.Skill.
			case "page": s.lobby.SetPage((LobbyStage.Page)Enum.Parse(typeof(LobbyStage.Page), a[1], true)); Engine.Step(2); return true;
			// These four taps get only the single step that Tap makes.
			case "skill": case "slot": case "focus": case "shop": Tap(button.Last()); return true;
			// Purchase, levelup, equip and unequip call the PageSkill handlers directly. Button
			// has already checked that the info panel and the matching button are shown.
			case "purchase": skill.OnClickedPurchase(); return true;
			case "levelup": skill.OnClickedLevelUp(); return true;
			case "equip": skill.OnClickedEquip(); Engine.Step(40); return true;
			case "unequip": skill.OnClickedUnequip(); return true;
			case "empty": skill.OnClickedEmptySpace(); return true;
			// popup has no Button entry, so it is never refused for an open popup. It returns the
			// result of OnClickedButton, and false prints usage.
			case "popup": bool ok = PopupManager.Inst.OnClickedButton(a[1]); Engine.Step(2); return ok;
			// The angle is parsed with float.Parse, which follows the current culture's number
			// format.
			case "aim": s.game.Aim(float.Parse(a[1])); Engine.Step(1); return true;
			case "shoot": s.game.Shoot(float.Parse(a[1])); Engine.Step(20); return true;
			// a[1] indexes ballList. An optional fourth word 'trigger' selects the trigger path in
			// Hit, for example 'hit 0 3,2 trigger'.
			case "hit": Hit(s, s.game.ballList[int.Parse(a[1])], a[2], a.Length > 3 && a[3] == "trigger"); Engine.Step(2); return true;
			// The preview ball always takes the non-trigger path, and no step follows it.
			case "preview": Hit(s, s.game.m_goPreBall, a[1], false); return true;
			case "blackhole": s.game.ballList[int.Parse(a[1])].CollideBlackhole(); return true;
			case "frames": Engine.Step(int.Parse(a[1])); return true;
			// Activates only child N of the character and deactivates the others. An N past the
			// end deactivates every child without an error.
			case "frame": for (int i = 0; i < s.character.m_goChildren.Length; i++) s.character.m_goChildren[i].gameObject.SetActive(i == int.Parse(a[1])); Engine.Step(2); return true;
			case "leave": s.game.LeaveStage(); Engine.Step(2); return true;
			// Returns what Facebook returns, so an unknown or missing subcommand prints usage.
			case "fb": return Facebook(s, a);
			// Saves locally, then to the server. The server save is forced only when the second
			// word is exactly 'force'.
			case "save": UserData.Inst.Save(); UserData.Inst.SaveToServer(a.Length > 1 && a[1] == "force"); Console.WriteLine("saved; modified stages " + UserData.Inst.userStage.GetModifiedCount() + ", cookie " + GameGlobalManager.Instance.GetSessionCookie()); return true;
			// Each stage prints as number:points p/stars *, for example '3:120p/2*'.
			case "load": UserData.Inst.LoadFromServer(); Console.WriteLine("loaded; stages " + string.Join(" ", UserData.Inst.userStage.stageData.Values.Select(d => d.stageNum + ":" + d.gamePoint + "p/" + d.starCount + "*")) + ", average star " + UserData.Inst.userStage.GetAverageStar()); return true;
			case "version": Console.WriteLine("version " + Version.Inst.ShowVersion + " (" + Version.Inst.VersionNum + ")"); return true;
		}
		// Unknown commands fall through to false, and Main prints usage.
		return false;
	}

	/// <summary>What a tap command's button is, last, after the panel it lies on; none for other commands.</summary>
	static GameObject[] Button(Scenes s, string[] a)
	{
		PageSkill skill = s.lobby.m_pageSkill;
		switch (a[0])
		{
			// Stage numbers count from 1 for the player, so 'stage 1' taps stageButton[0].
			case "stage": return new[] { s.lobby.m_pageChapter.stageButton[int.Parse(a[1]) - 1].gameObject };
			// Page changes are refused while the lobby scene is hidden or a popup is open.
			case "page": return new[] { s.lobby.m_goLobbyScene };
			case "skill": return new[] { skill.m_parentInvenSkill.transform.GetChild(int.Parse(a[1])).gameObject };
			case "slot": return new[] { skill.m_goSkillSlotList[int.Parse(a[1])].gameObject };
			// focus needs both the focus panel and slot N to be shown.
			case "focus": return new[] { skill.m_goFocusSkillSlot, skill.m_goFocusSkillSlotList[int.Parse(a[1])].gameObject };
			case "purchase": return new[] { skill.m_goSkillInfo, skill.m_goSkillInfoPurchase };
			case "levelup": return new[] { skill.m_goSkillInfo, skill.m_goSkillInfoLevelUp };
			case "equip": return new[] { skill.m_goSkillInfo, skill.m_goSkillInfoEquip };
			case "unequip": return new[] { skill.m_goSkillInfo, skill.m_goSkillInfoUnequip };
			case "shop": return new[] { s.lobby.m_pageShop.shopItem[int.Parse(a[1])].gameObject };
			// leave needs the game scene to be active, so it is refused in the lobby.
			case "leave": return new[] { s.game.gameObject };
		}
		// Commands without a button skip the visibility check in Run.
		return null;
	}

	/// <summary>
	/// Stages a contact between a ball and a wall or a grid box by sending the physics callbacks by
	/// hand.
	/// </summary>
	static void Hit(Scenes s, Ball ball, string target, bool trigger)
	{
		GameObject other;
		// A target that contains a comma is a grid cell 'X,Y'. Any other target is taken as a wall
		// tag.
		if (target.Contains(","))
		{
			string[] xy = target.Split(',');
			BlockBox box = s.game.BlockList.GetBlockBox(int.Parse(xy[0]), int.Parse(xy[1]));
			// An empty cell prints a message and sends nothing.
			if (box == null) { Console.WriteLine("no box at " + target); return; }
			other = box.m_collider.gameObject;
		}
		else other = s.walls.First(w => w.tag == target);

		// Index 1 of m_colliderList is used for trigger contacts and index 0 for collisions.
		// Scenes builds that array with exactly two entries.
		GameObject ballCollider = ball.m_colliderList[trigger ? 1 : 0].gameObject;
		if (trigger)
		{
			// The ball's collider always receives the trigger message. The other side receives it
			// only when it carries BlockBoxCollider, so walls receive none.
			ballCollider.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
			if (other.GetComponent<BlockBoxCollider>() != null) other.SendMessage("OnTriggerEnter2D", ballCollider.GetComponent<Collider2D>());
			// A trigger contact leaves velocity and position unchanged.
			return;
		}
		// The physics part: the ball bounces off what it hit.
		Vector2 v = ball.rigid.velocity;
		// Side walls flip the x speed; top, bottom and boxes flip the y speed. For example, (3,4)
		// off WallLeft becomes (-3,4), and off a box it becomes (3,-4).
		ball.rigid.velocity = (target == "WallLeft" || target == "WallRight") ? new Vector2(-v.x, v.y) : new Vector2(v.x, -v.y);
		// A side hit also moves the ball to x -525 or 525 and keeps its y.
		if (target == "WallLeft" || target == "WallRight") ball.transform.localPosition = new Vector3(target == "WallLeft" ? -525 : 525, ball.transform.localPosition.y, 0);
		// The bounce is applied before the messages are sent, so the handlers read the new
		// velocity.
		ballCollider.SendMessage("OnCollisionEnter2D", new Collision2D(other));
		// Only a box receives the mirrored collision message.
		if (other.GetComponent<BlockBoxCollider>() != null) other.SendMessage("OnCollisionEnter2D", new Collision2D(ball.gameObject));
	}

	static bool Facebook(Scenes s, string[] a)
	{
		// With no subcommand, the empty string reaches default and returns false.
		switch (a.Length > 1 ? a[1] : "")
		{
			case "init": FacebookManager.Inst.Init(); break;
			case "login": FacebookManager.Inst.LoginFacebook(ok => Console.WriteLine("login callback " + ok)); break;
			case "invite": FacebookManager.Inst.InviteFriends(); break;
			case "url": Console.WriteLine(FacebookManager.Inst.GetProfileUrl(a[2])); break;
			case "picture": s.profile.Init(a[2]); break;
			// Missing optional words become null and the price becomes 0. For example, 'fb log
			// buy' passes only the category.
			case "log": FacebookManager.Inst.AddEventLog(a[2], a.Length > 3 ? a[3] : null, a.Length > 4 ? a[4] : null, null, a.Length > 5 ? float.Parse(a[5]) : 0); break;
			default: return false;
		}
		Engine.Step(2);
		// The friend list prints 'none' when it is null, and nothing after 'friends' when it is
		// empty.
		Console.WriteLine("fb step " + FacebookManager.Inst.step + ", id '" + FacebookManager.Inst.facebookUniqueId + "', name '" + UserData.Inst.facebookName + "', friends " + (UserData.Inst.friend.list == null ? "none" : string.Join(", ", UserData.Inst.friend.list.Select(f => f.id + " " + f.name))));
		return true;
	}

	/// <summary>
	/// Prints active fades and open popups first, then the game stage if it is active, otherwise
	/// the lobby.
	/// </summary>
	static void Print(Scenes s)
	{
		// Lists the active tweens among the main fade tween and the lobby fade tweens, and only
		// while the fade manager itself is active.
		if (FadeInOutManager.Inst.gameObject.activeSelf) foreach (TweenController t in new[] { FadeInOutManager.Inst.m_goTween }.Concat(FadeInOutManager.Inst.m_goTweenLobby)) if (t.gameObject.activeSelf) Console.WriteLine("fade " + t.name + " alpha " + t.GetComponent<UIWidget>().alpha);
		foreach (Popup p in PopupManager.Inst.popupList) Console.WriteLine("popup " + p.popupType + ": \"" + p.text + "\" [" + string.Join("/", p.buttons) + "]");
		// The game branch returns early, so lobby lines never print while a stage is up.
		if (s.game.gameObject.activeSelf)
		{
			GameStage g = s.game;
			Console.WriteLine("stage " + g.stageNum + " turn " + g.turn + " " + g.state + " point " + g.gamePoint + " skill " + (Const.SkillType)g.csvSkillInfo.skillType + " balls " + g.GetInitBallCount());
			foreach (Block b in g.BlockList.blockList)
			{
				BlockBox box = b as BlockBox;
				// Non-box blocks print only their cell and type. Boxes add duration/initDuration,
				// for example '3/10', then '(no hit)' when IsEnableDiscount is false, and their
				// challenge colour unless it is None.
				Console.WriteLine("  box (" + b.posInBlockList.x + "," + b.posInBlockList.y + ") " + b.GetType().Name + " " + (box != null ? box.duration + "/" + box.initDuration + (box.IsEnableDiscount() ? "" : " (no hit)") + (box.challengeColor != Const.ChallengeColor.None ? " " + box.challengeColor : "") : ""));
			}
			for (int i = 0; i < g.ballList.Count; i++)
			{
				Ball b = g.ballList[i];
				// Inactive balls are skipped, but i keeps counting, so each printed number is the
				// index that hit and blackhole take.
				if (b.gameObject.activeSelf) Console.WriteLine("  ball " + i + " " + b.GetType().Name + " pos " + b.transform.localPosition + " vel " + b.rigid.velocity + " power " + b.power);
			}
			if (g.m_goPreBall.gameObject.activeSelf) Console.WriteLine("  preview pos " + g.m_goPreBall.transform.localPosition + " vel " + g.m_goPreBall.rigid.velocity);
			foreach (GameObject item in g.itemList) Console.WriteLine("  item at " + item.transform.position);
			return;
		}
		LobbyStage l = s.lobby;
		if (s.profile.m_goDefault.activeSelf || s.profile.m_goProfile.activeSelf) Console.WriteLine("  profile " + (s.profile.m_goProfile.activeSelf ? "picture " + s.profile.m_goTexture.mainTexture.width + "x" + s.profile.m_goTexture.mainTexture.height : "default"));
		Console.WriteLine("  character " + (s.character.m_goTarget.enabled ? s.character.m_goTarget.spriteName : "hidden"));
		Console.WriteLine("lobby page " + l.page + " coin " + UserData.Inst.coin + " version " + l.m_goVersion.text + " cleared " + UserData.Inst.clearStageNum);
		// A star marks each stage button whose sprite colour equals its m_selectedColor.
		if (l.page == LobbyStage.Page.Chapter) Console.WriteLine("  stages " + string.Join(" ", l.m_pageChapter.stageButton.Select(b => b.m_goStageNum.text + (b.m_goSprite.color == b.m_selectedColor ? "*" : ""))));
		// Whichever of the two price objects is active decides the currency that is printed.
		if (l.page == LobbyStage.Page.Shop) foreach (ShopItem i in l.m_pageShop.shopItem) Console.WriteLine("  " + i.m_goName.text + " " + (i.m_goPriceWon.activeSelf ? i.m_goPriceWonPrice.text + " KRW" : "") + (i.m_goPriceDollar.activeSelf ? i.m_goPriceDollarPrice.text + " USD" : ""));
		if (l.page == LobbyStage.Page.Skill)
		{
			PageSkill p = l.m_pageSkill;
			Console.WriteLine("  slots " + string.Join(" | ", p.m_goSkillSlotList.Select(x => x.status + (x.csv != null ? " " + (Const.SkillType)x.csv.skillType + " Lv." + x.csv.level : ""))));
			// Only active inventory cells are listed, numbered from 0 in that order. The printed
			// number matches the child index that 'skill N' uses only while no earlier cell is
			// hidden.
			var cells = Enumerable.Range(0, p.m_parentInvenSkill.transform.childCount).Select(i => p.m_parentInvenSkill.transform.GetChild(i).gameObject.GetComponent<InvenSkill>()).Where(c => c.gameObject.activeSelf);
			Console.WriteLine("  cells " + string.Join(" | ", cells.Select((c, i) => i + ":" + (c.csv == null ? "empty" : (Const.SkillType)c.csv.skillType + " " + c.status + (c.m_goSelect.activeSelf ? " *" : "")))));
			// The name comes from the max-level label whenever the normal name label is hidden.
			if (p.m_goSkillInfo.activeSelf) Console.WriteLine("  info " + (p.m_goSkillInfoNameLevel.gameObject.activeSelf ? p.m_goSkillInfoNameLevel.text : p.m_goSkillInfoNameLevelMax.text) + " / " + p.m_goSkillInfoCurrStat.text + (p.m_goSkillInfoPurchase.activeSelf ? " [purchase " + p.m_goSkillInfoPurchasePrice.text + "]" : "") + (p.m_goSkillInfoLevelUp.activeSelf ? " [levelup " + p.m_goSkillInfoLevelUpPrice.text + "]" : "") + (p.m_goSkillInfoEquip.activeSelf ? " [equip]" : "") + (p.m_goSkillInfoUnequip.activeSelf ? " [unequip]" : ""));
			if (p.m_goFocusSkillSlot.activeSelf) Console.WriteLine("  pick a slot (focus N)");
			for (int i = 0; i < p.m_goSkillTutorialStep.Length; i++) if (p.m_goSkillTutorialStep[i].activeSelf) Console.WriteLine("  tutorial step " + i);
		}
	}
}
