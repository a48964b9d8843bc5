// The lobby: pages, stage buttons, the skill page with its walkthrough, the coin shop and popups.
using System.Linq;
using System.Reflection;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// These commands finish the skill tutorial; tests that replay them then close the TutorialGame
	/// popup that the tutorial ends with.
	/// </summary>
	static readonly string[] Walkthrough = { "page skill", "popup close", "skill 0", "purchase", "equip" };

	/// <summary>
	/// Finds a cell by its child order under the inventory parent, so the index is the cell's place
	/// on the page.
	/// </summary>
	static InvenSkill Cell(Play p, int i) { return p.s.lobby.m_pageSkill.m_parentInvenSkill.transform.GetChild(i).gameObject.GetComponent<InvenSkill>(); }
	static Const.SkillSlotStatus Slot(Play p, int i) { return p.s.lobby.m_pageSkill.m_goSkillSlotList[i].status; }

	[Fact]
	public void SkillPageShowsSlotsByUnlockStageAndCellsByShopOrderPadded()
	{
		var p = new Play("page skill");
		Assert.Equal(LobbyStage.Page.Skill, p.s.lobby.page);
		// At the start only the first slot is open; cells 0 and 6 hold skill types 1 and 12, cell
		// 3 is locked and cell 11 has no csv row.
		Assert.Equal(new[] { Const.SkillSlotStatus.Open, Const.SkillSlotStatus.Locked, Const.SkillSlotStatus.Locked }, Enumerable.Range(0, 3).Select(i => Slot(p, i)));
		Assert.Equal(1, Cell(p, 0).csv.skillType);
		Assert.Equal(12, Cell(p, 6).csv.skillType);
		Assert.Equal(Const.InvenSkillStatus.Locked, Cell(p, 3).status);
		Assert.Null(Cell(p, 11).csv);
	}

	[Fact]
	public void WalkthroughEndsWithAPopupThatGoesToTheChapterPageOnce()
	{
		var p = new Play("page skill");
		Assert.True(p.s.lobby.m_pageSkill.m_goSkillTutorialStep[0].activeSelf);
		// While tutorial step 0 is shown, choosing skill 1 should not select it; only skill 0
		// moves the tutorial forward.
		p.Run("popup close", "skill 1");
		Assert.False(Cell(p, 1).m_goSelect.activeSelf);
		p.Run("skill 0");
		Assert.True(p.s.lobby.m_pageSkill.m_goSkillTutorialStep[1].activeSelf);
		p.Run("purchase");
		Assert.True(p.s.lobby.m_pageSkill.m_goSkillTutorialStep[2].activeSelf);
		p.Run("equip");
		Assert.Equal(Const.SkillSlotStatus.Equipped, Slot(p, 0));
		Popup done = PopupManager.Inst.popupList.Single();
		Assert.Equal(PopupManager.PopupType.TutorialGame, done.popupType);
		p.Run("popup close");
		Assert.Equal(LobbyStage.Page.Chapter, p.s.lobby.page);
		// Opening the page again should raise no popup, so the tutorial popup appears only once.
		p.Run("page skill");
		Assert.Empty(PopupManager.Inst.popupList);
	}

	[Fact]
	public void BuyLevelUpUnequipAndLeaveThePageSaving()
	{
		var p = new Play(Walkthrough).Run("popup close", "page skill", "skill 0", "levelup");
		Assert.Equal(100, UserData.Inst.coin);
		Assert.Equal(Const.InvenSkillStatus.LevelMaxAndEquip, Cell(p, 0).status);
		Assert.Equal(2, UserData.Inst.GetSkillSlot(0).level);
		p.Run("unequip");
		Assert.Equal(Const.SkillSlotStatus.Open, Slot(p, 0));
		// Unequipping marks the data as modified; leaving the page clears the mark and should
		// leave a session cookie set.
		Assert.True(UserData.Inst.isModifiedNormal);
		p.Run("page chapter");
		Assert.False(UserData.Inst.isModifiedNormal);
		Assert.NotNull(GameGlobalManager.Instance.GetSessionCookie());
	}

	[Fact]
	public void NotEnoughCoinsAsksAndYesGoesToTheShop()
	{
		// With 100 coins left, buying skill 2 asks yes or no; answering no keeps both the page and
		// the coins.
		var p = new Play(Walkthrough).Run("popup close", "page skill", "skill 0", "levelup", "skill 2", "purchase");
		Assert.Equal(new[] { "yes", "no" }, PopupManager.Inst.popupList.Single().buttons);
		p.Run("popup no");
		Assert.Equal(LobbyStage.Page.Skill, p.s.lobby.page);
		Assert.Equal(100, UserData.Inst.coin);
		p.Run("purchase", "popup yes");
		Assert.Equal(LobbyStage.Page.Shop, p.s.lobby.page);
	}

	[Fact]
	public void EquipWithNoEmptySlotAsksForASlot()
	{
		// Slot 0 holds the walkthrough skill and the other slots are locked, so equipping asks for
		// a slot; slot 0 then takes skill type 7, and cell 0 becomes unequipped.
		var p = new Play(Walkthrough).Run("popup close", "page skill", "skill 2", "purchase", "equip");
		Assert.True(p.s.lobby.m_pageSkill.m_goFocusSkillSlot.activeSelf);
		p.Run("focus 0");
		Assert.Equal(7, UserData.Inst.GetSkillSlot(0).skillType);
		Assert.Equal(Const.InvenSkillStatus.LevelUpAndUnequip, Cell(p, 0).status);
	}

	[Fact]
	public void ShopListsPricesInTheStoresCurrencyAndOnlyAPaidPurchaseAddsCoins()
	{
		var p = new Play("page shop", "shop 0");
		ShopItem item = p.s.lobby.m_pageShop.shopItem[0];
		Assert.True(item.m_goPriceWon.activeSelf);
		Assert.False(item.m_goPriceDollar.activeSelf);
		Assert.Equal(500, UserData.Inst.coin);
		Assert.Equal(PopupManager.PopupType.Notice, PopupManager.Inst.popupList.Single().popupType);

		Prime31.IABManager.Inst.currencyCode = Prime31.IABManager.CurrencyCode.USD;
		// The private paid flag is set through reflection, and the paid buy takes the coins from
		// 500 to 1100; the finally resets the flag and the currency, because the store instance is
		// shared with later tests.
		FieldInfo paid = typeof(Prime31.IABManager).GetField("isPaidForTest", BindingFlags.NonPublic | BindingFlags.Instance);
		paid.SetValue(Prime31.IABManager.Inst, true);
		try
		{
			p.Run("popup ok", "shop 1", "frames 1");
			Assert.True(item.m_goPriceDollar.activeSelf);
			Assert.Equal(1100, UserData.Inst.coin);
		}
		finally
		{
			paid.SetValue(Prime31.IABManager.Inst, false);
			Prime31.IABManager.Inst.currencyCode = Prime31.IABManager.CurrencyCode.KRW;
		}
	}

	[Fact]
	public void ChapterPageTintsTheNextStageToPlay()
	{
		var p = new Play();
		StageButton[] buttons = p.s.lobby.m_pageChapter.stageButton.ToArray();
		Assert.Equal(2, buttons.Length);
		Assert.Equal(buttons[0].m_selectedColor, buttons[0].m_goSprite.color);
		// After 460 points on stage 1 and a new clear count, switching pages should move the
		// selected tint from the first stage button to the second.
		UserData.Inst.userStage.UpdateGamePoint(1, 460);
		UserData.Inst.UpdateClearStageNum();
		p.Run("page skill", "popup close", "page chapter");
		Assert.Equal(buttons[1].m_selectedColor, buttons[1].m_goSprite.color);
		Assert.NotEqual(buttons[0].m_selectedColor, buttons[0].m_goSprite.color);
	}
}
