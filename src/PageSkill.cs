/*
 * Drives the skill page: a grid of skill cells built from the level-1 rows of the skill table,
 * three equip slots whose unlock stage comes from system values, and an info panel for the one
 * selected skill. Clicks on cells and slots come back to the public handlers. These change
 * UserData (purchase, equip, unequip), set m_isModified, redraw only the affected slot and cell,
 * then reselect the skill so the panel shows its new state. m_csvSkillInfo holds the selection,
 * m_selectingSkillSlot marks the mode where the next slot click equips it, and OnClickedEmptySpace
 * clears both. Changes are written locally and to the server only when the page is left, and a
 * guided tutorial for one skill type limits which cell can be chosen while lighting one step
 * indicator at a time.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class PageSkill : PageListPage
{
	// ScrollView
	public UIPanel m_goScrollPanel;
	/// <summary>
	/// Scroll panel position captured in Awake before any drag; InitScrollView springs the panel
	/// back here when the page is left.
	/// </summary>
	private Vector3 m_panelPos;
	public UIScrollView m_goScrollView;

	// InvenSkill : Equip or Level up
	public GameObject m_prefabInvenSkill;
	public GameObject m_parentInvenSkill;
	public UIGrid m_goGrid;
	/// <summary>
	/// Pool of cells reused across rebuilds: InitInvenSkill hides them all, reactivates as many as
	/// it needs, and instantiates new ones only when the pool is too short.
	/// </summary>
	private List<InvenSkill> m_invenSkill = new List<InvenSkill>();

	// SkillSlot
	public SkillSlot[] m_goSkillSlotList;
	/// <summary>
	/// Set when Equip finds no free slot; while true, the next slot click puts the selected skill
	/// into that slot instead of showing its info.
	/// </summary>
	private bool m_selectingSkillSlot;
	public GameObject m_goFocusSkillSlot;
	/// <summary>
	/// Copies of the three slots shown in the focus overlay; every slot redraw in this class is
	/// done on both lists so the two stay alike.
	/// </summary>
	public SkillSlot[] m_goFocusSkillSlotList;
	public TutorialTouch[] m_goFocusSkillSlotTouch;

	// Selected Skill information
	public GameObject m_goSkillInfo;
	public SkillInfoIcon m_goSkillInfoIcon;
	public UISprite m_goSkillColor;
	public UILabel m_goSkillInfoNameLevel;
	public UILabel m_goSkillInfoNameLevelMax;
	public UILabel m_goSkillInfoCurrStat;
	public UILabel m_goSkillInfoCurrLevel;
	public GameObject m_goSkillInfoNext;
	public UILabel m_goSkillInfoNextStat;
	public UILabel m_goSkillInfoNextLevel;
	public GameObject m_goSkillInfoPurchase;
	public GameObject m_goSkillInfoLevelUp;
	public GameObject m_goSkillInfoEquip;
	public GameObject m_goSkillInfoUnequip;
	public UILabel m_goSkillInfoPurchasePrice;
	public UILabel m_goSkillInfoLevelUpPrice;
	/// <summary>
	/// Current-level row of the selected skill, or null when nothing is selected; purchase, equip
	/// and unequip all act on it.
	/// </summary>
	private CSVSkillInfo m_csvSkillInfo;

	// Tutorial
	private enum TutorialStep
	{
		/// <summary>
		/// None is -1 so no indicator index matches it; Select, Purchase and Equip are 0 to 2 and
		/// index m_goSkillTutorialStep directly, and Max is the length that array must have.
		/// </summary>
		None = -1,
		Select = 0,
		Purchase = 1,
		Equip = 2,
		Max = 3,
	}
	public GameObject[] m_goSkillTutorialStep;
	private TutorialStep m_tutorialStep = TutorialStep.None;
	/// <summary>
	/// While the tutorial runs, only cells of this skill type can be selected.
	/// </summary>
	private const Const.SkillType TutorialSkillType = Const.SkillType.MultiShot;
	private const int TextKey_TutorialSkillEquipStart = 43;
	private const int TextKey_TutorialSkillEquipComplete = 44;

	// other
	private bool m_isModified;

	private void Awake()
	{
		// The mismatch is only logged; ResetTutorialStep, called next, indexes entries 0 to 2, so
		// the array needs at least three entries.
		if( m_goSkillTutorialStep.Length != ( int )TutorialStep.Max )
		{
			Debug.LogError( string.Format( "[PageSkill] Check LobbyStage goSkillTutorialStep Length : {0}/{1}", m_goSkillTutorialStep.Length, ( int )TutorialStep.Max ) );
		}

		ResetTutorialStep();
		m_selectingSkillSlot = false;
		m_goFocusSkillSlot.SetActive( false );

		m_panelPos = m_goScrollPanel.transform.localPosition;
	}

	private IEnumerator InitScrollView()
	{
		// Waits one frame before resetting the scroll view, then pulls the panel back to
		// m_panelPos with spring strength 35.
		yield return null;
		m_goScrollView.ResetPosition();
		SpringPanel.Begin( m_goScrollPanel.gameObject, m_panelPos, 35.0f );
	}

	/// <summary>
	/// Slots and cells are rebuilt each time the page object is enabled, so they reflect the
	/// current UserData.
	/// </summary>
	private void OnEnable()
	{
		InitSkillSlot();
		InitInvenSkill();
	}

	private void LateUpdate()
	{
		// Runs every frame: marks the cell whose skill type equals the selection and unmarks all
		// others, including empty cells with a null csv, so handlers never update highlights
		// themselves.
		for( int i = 0; i < m_invenSkill.Count; ++i )
		{
			m_invenSkill[ i ].SetSelect( m_csvSkillInfo != null && !( m_invenSkill[ i ].csv == null ) && m_invenSkill[ i ].csv.skillType == m_csvSkillInfo.skillType );
		}
	}

	public override void Reload()
	{
		// Rebuilds slots and cells from UserData, then drops any selection.
		base.Reload();
		InitSkillSlot();
		InitInvenSkill();
		OnClickedEmptySpace();
	}

	/// <summary>
	/// With true, clears m_isModified and may start the tutorial. With false, resets the scroll,
	/// saves locally and to the server only when this page changed something and UserData also
	/// reports a normal modification, and cancels a pending tutorial popup. Both paths end by
	/// clearing the selection.
	/// </summary>
	public override void SetPageMyself( bool myself )
	{
		base.SetPageMyself( myself );

		if( myself == true )
		{
			m_isModified = false;
			CheckTutorialSkill();
		}
		else
		{
			// Coroutines here are started by name; that is what lets StopCoroutine with the same
			// string cancel the tutorial popup started in OnClickedEquip.
			StartCoroutine( "InitScrollView" );
			
			if( m_isModified == true )
			{
				if( UserData.Inst.isModifiedNormal == true )
				{
					UserData.Inst.Save();
					UserData.Inst.SaveToServer( false );
				}
				m_isModified = false;
			}

			StopCoroutine( "ShowTutorialCompletePopup" );
		}

		OnClickedEmptySpace();
	}

	private void InitSkillSlot()
	{
		for( int i = 0; i < 3; ++i )
		{
			// Slot i unlocks at the stage stored under UnlockStageSkillSlot0 + i, so the three
			// keys must be consecutive in the key enum; UserData turns that stage into a slot
			// status and returns the equipped row in csv.
			int stageNum = ( int )Const.Inst.GetSystemValue( CSVSystemValue.Key.UnlockStageSkillSlot0 + i );

			CSVSkillInfo csv;
			// Both slot copies receive the same status and row.
			Const.SkillSlotStatus status = UserData.Inst.GetSkillSlotStatus( i, stageNum, out csv );

			m_goSkillSlotList[ i ].Init( status, csv, stageNum, i, this );
			m_goFocusSkillSlotList[ i ].Init( status, csv, stageNum, i, this );
		}
	}

	private void InitInvenSkill()
	{
		for( int i = 0; i < m_invenSkill.Count; ++i )
		{
			m_invenSkill[ i ].gameObject.SetActive( false );
		}

		// Sorting skill by shopOrder
		SortedDictionary<int, CSVSkillInfo> sorted = new SortedDictionary<int, CSVSkillInfo>();
		// Keyed by shopOrder so iteration follows shop order; only level-1 rows are taken, one per
		// skill type. SortedDictionary.Add throws if two level-1 rows share a shopOrder.
		foreach( var pair in CSVManager.Inst.skillInfo )
		{
			CSVSkillInfo csv = pair.Value;
			if( csv.level == 1 )
			{
				sorted.Add( csv.shopOrder, csv );
			}
		}

		// Update InvenSkill
		int index = 0;
		foreach( var pair in sorted )
		{
			CSVSkillInfo skill = pair.Value;
			// Rows without a skill type are skipped and use no cell.
			if( skill.skillType == ( int )Const.SkillType.None )	// Not settings in SkillExcel
			{
				continue;
			}

			CSVSkillInfo csv;
			// The cell is initialised with the row returned here from UserData, not with the
			// level-1 row used for sorting.
			Const.InvenSkillStatus status = UserData.Inst.GetInvenSkillStatus( ( Const.SkillType )skill.skillType, out csv );

			// Grows the pool when needed; each new cell's collider gets a UIDragScrollViewDouble
			// aimed at the vertical scroll view so dragging a cell scrolls the list.
			if( index >= m_invenSkill.Count )
			{
				GameObject go = NGUITools.AddChild( m_parentInvenSkill, m_prefabInvenSkill );
				InvenSkill invenSkill = go.GetComponent<InvenSkill>();
				m_invenSkill.Add( invenSkill );

				// Config ScrollView control
				UIDragScrollViewDouble uiDSV = invenSkill.goCollider.gameObject.GetComponent<UIDragScrollViewDouble>();
				if( null == uiDSV )
				{
					uiDSV = invenSkill.goCollider.gameObject.AddComponent<UIDragScrollViewDouble>();
				}
				uiDSV.scrollViewVertical = m_goScrollView;
			}

			m_invenSkill[ index ].Init( status, csv, this );
			m_invenSkill[ index ].gameObject.SetActive( true );
			index++;
		}

		UIGrid uiGrid = m_parentInvenSkill.GetComponent<UIGrid>();

		// Pads with empty cells to the end of the current row plus one more full row. Example with
		// maxPerLine 4: 7 skills give ceil(7/4)*4+4 = 12, so cells 7 to 11 are empty; 8 skills
		// also give 12; no skills give 4.
		int emptyEnd = Mathf.CeilToInt( 1.0f * index / uiGrid.maxPerLine ) * uiGrid.maxPerLine + uiGrid.maxPerLine;
		for( int i = index; i < emptyEnd; ++i )
		{
			// index advances together with i, so this is the same pool-growing step as for real
			// skills.
			if( index >= m_invenSkill.Count )
			{
				GameObject go = NGUITools.AddChild( m_parentInvenSkill, m_prefabInvenSkill );
				InvenSkill invenSkill = go.GetComponent<InvenSkill>();
				m_invenSkill.Add( invenSkill );
				
				// Config ScrollView control
				UIDragScrollViewDouble uiDSV = invenSkill.goCollider.gameObject.GetComponent<UIDragScrollViewDouble>();
				if( null == uiDSV )
				{
					uiDSV = invenSkill.goCollider.gameObject.AddComponent<UIDragScrollViewDouble>();
				}
				uiDSV.scrollViewVertical = m_goScrollView;
			}

			m_invenSkill[ index ].Init( Const.InvenSkillStatus.Empty, null, this );
			m_invenSkill[ index ].gameObject.SetActive( true );
			index++;
		}

		// Asks the grid to lay out the active cells again; without a UIGrid on the parent only an
		// error is logged.
		if( uiGrid == true )
		{
			uiGrid.repositionNow = true;
		}
		else
		{
			Debug.LogError( "[PageSkill] None UIGrid at " + m_parentInvenSkill.name );
		}
	}

	/// <summary>
	/// Loads the skill's status and row from UserData, stores the row as the selection and fills
	/// the info panel; when no row comes back it logs and returns with the selection unchanged.
	/// </summary>
	private void SelectSkillInfo( Const.SkillType skillType )
	{
		// skillInfo
		CSVSkillInfo csv;
		Const.InvenSkillStatus status = UserData.Inst.GetInvenSkillStatus( skillType, out csv );
		if( null == csv )
		{
			Debug.LogError( "[PageSkill] Invalid CSVSkillInfo, skillType = " + skillType );
			return;
		}
		m_csvSkillInfo = csv;

		// UI
		m_goSkillInfo.SetActive( true );
		m_goSkillInfoIcon.Init( status, csv );
		m_goSkillColor.color = ColorManager.Inst.GetSkillChallengeColor( ( Const.ChallengeColor )csv.challengeColor );

		// At max level the name-only label replaces the label that shows name and level.
		if( csv.level == csv.levelMax )
		{
			m_goSkillInfoNameLevel.gameObject.SetActive( false );
			m_goSkillInfoNameLevelMax.gameObject.SetActive( true );
			m_goSkillInfoNameLevelMax.SetParam( ExLocalization.Instance.GetString( csv.nameKey.ToString() ) );
		}
		else
		{
			m_goSkillInfoNameLevel.gameObject.SetActive( true );
			m_goSkillInfoNameLevelMax.gameObject.SetActive( false );
			m_goSkillInfoNameLevel.SetParam( ExLocalization.Instance.GetString( csv.nameKey.ToString() ), csv.level.ToString() );
		}

		m_goSkillInfoCurrStat.SetKey( csv.statKey.ToString() );
		// The stat text takes four parameters, so each row needs at least four entries in param.
		m_goSkillInfoCurrStat.SetParam( csv.param[ 0 ].Data.ToString(), csv.param[ 1 ].Data.ToString(), csv.param[ 2 ].Data.ToString(), csv.param[ 3 ].Data.ToString() );
		m_goSkillInfoCurrLevel.SetParam( csv.level.ToString() );

		// Chooses which action buttons show. The status names the current equip state, so
		// ...AndEquip offers Unequip and ...AndUnequip offers Equip.
		switch( status )
		{
			case Const.InvenSkillStatus.Locked:
			{
				m_goSkillInfoPurchase.SetActive( false );
				m_goSkillInfoLevelUp.SetActive( false );
				m_goSkillInfoEquip.SetActive( false );
				m_goSkillInfoUnequip.SetActive( false );
				m_goSkillInfoNext.SetActive( false );
			}
			break;

			case Const.InvenSkillStatus.NoPurchased:
			{
				m_goSkillInfoPurchase.SetActive( true );
				m_goSkillInfoLevelUp.SetActive( false );
				m_goSkillInfoEquip.SetActive( false );
				m_goSkillInfoUnequip.SetActive( false );
				m_goSkillInfoNext.SetActive( false );

				m_goSkillInfoPurchasePrice.SetParam( csv.price );
			}
			break;

			case Const.InvenSkillStatus.LevelUpAndEquip:
			case Const.InvenSkillStatus.LevelUpAndUnequip:
			{
				// When no next-level row is found, the buttons and next-level part are not changed
				// in this call.
				CSVSkillInfo purchaseCSV = GetPurchaseCSV( csv );
				if( null != purchaseCSV )
				{
					m_goSkillInfoPurchase.SetActive( false );
					m_goSkillInfoLevelUp.SetActive( true );
					m_goSkillInfoEquip.SetActive( ( status == Const.InvenSkillStatus.LevelUpAndUnequip ) ? true : false );
					m_goSkillInfoUnequip.SetActive( ( status == Const.InvenSkillStatus.LevelUpAndEquip ) ? true : false );

					m_goSkillInfoLevelUpPrice.SetParam( purchaseCSV.price );

					m_goSkillInfoNext.SetActive( true );
					m_goSkillInfoNextLevel.SetParam( purchaseCSV.level.ToString() );
					m_goSkillInfoNextStat.SetKey( purchaseCSV.statKey.ToString() );
					m_goSkillInfoNextStat.SetParam( purchaseCSV.param[ 0 ].Data.ToString(), purchaseCSV.param[ 1 ].Data.ToString(), purchaseCSV.param[ 2 ].Data.ToString(), purchaseCSV.param[ 3 ].Data.ToString() );
				}
			}
			break;

			case Const.InvenSkillStatus.LevelMaxAndEquip:
			{
				m_goSkillInfoPurchase.SetActive( false );
				m_goSkillInfoLevelUp.SetActive( false );
				m_goSkillInfoEquip.SetActive( false );
				m_goSkillInfoUnequip.SetActive( true );
				m_goSkillInfoNext.SetActive( false );
			}
			break;

			case Const.InvenSkillStatus.LevelMaxAndUnequip:
			{
				m_goSkillInfoPurchase.SetActive( false );
				m_goSkillInfoLevelUp.SetActive( false );
				m_goSkillInfoEquip.SetActive( true );
				m_goSkillInfoUnequip.SetActive( false );
				m_goSkillInfoNext.SetActive( false );
			}
			break;

			default:
			{
				Debug.LogError( "[PageSkill] Invalid status : " + status );
			}
			break;
		}
	}

	/// <summary>
	/// Finds the row the player would buy next: level 1 while the skill is Locked or NoPurchased,
	/// otherwise the current level plus one. Example: owned level 2 searches for the level-3 row;
	/// when no row of that type and level exists, null is returned. The whole table is scanned
	/// linearly.
	/// </summary>
	private CSVSkillInfo GetPurchaseCSV( CSVSkillInfo csv )
	{
		int skillType = csv.skillType;
		int level = 1;
		
		CSVSkillInfo purchaseCsv;
		Const.InvenSkillStatus status = UserData.Inst.GetInvenSkillStatus( ( Const.SkillType )csv.skillType, out purchaseCsv );
		
		if( ( Const.InvenSkillStatus.Locked != status) && ( Const.InvenSkillStatus.NoPurchased != status) )
		{
			level = purchaseCsv.level + 1;
		}
		
		foreach( var pair in CSVManager.Inst.skillInfo )
		{
			CSVSkillInfo temp = pair.Value;
			if( ( temp.skillType == skillType ) && ( temp.level == level ) )
			{
				return temp;
			}
		}
		return null;
	}

	#region event_handler
	/// <summary>
	/// While m_selectingSkillSlot is set, equips the selected skill into slot index, replacing what
	/// was there; otherwise shows the info of the skill already in that slot, and ignores an empty
	/// slot.
	/// </summary>
	public void OnClickedSkillSlot( int index )
	{
		if( true == m_selectingSkillSlot )
		{
			CSVSkillInfo previous = UserData.Inst.GetSkillSlot( index );

			// Equip skill to skill slot
			UserData.Inst.SetSkillSlot( index, m_csvSkillInfo );
			m_isModified = true;

			// Update skill status in inven
			if( null != previous )
			{
				// The replaced skill's cell is refreshed so it no longer shows as equipped, then
				// the new skill's cell.
				UpdateInvenSkillUI( ( Const.SkillType ) previous.skillType );
			}
			UpdateInvenSkillUI( ( Const.SkillType )m_csvSkillInfo.skillType );

			// SkillSlot
			int stageNum = ( int )Const.Inst.GetSystemValue( CSVSystemValue.Key.UnlockStageSkillSlot0 + index );
			// After both slot copies are redrawn, the reselect through OnClickedInvenSkill also
			// clears m_selectingSkillSlot and hides the overlay via OnClickedEmptySpace.
			m_goSkillSlotList[ index ].Init( Const.SkillSlotStatus.Equipped, m_csvSkillInfo, stageNum, index, this );
			m_goFocusSkillSlotList[ index ].Init( Const.SkillSlotStatus.Equipped, m_csvSkillInfo, stageNum, index, this );

			// Update skillInfo
			OnClickedInvenSkill( ( Const.SkillType )m_csvSkillInfo.skillType );
		}
		else
		{
			CSVSkillInfo csv = UserData.Inst.GetSkillSlot( index );
			if( null == csv )
			{
				return;
			}

			OnClickedEmptySpace();
			SelectSkillInfo( ( Const.SkillType )csv.skillType );
		}
	}

	/// <summary>
	/// During the tutorial, clicks on other skill types are ignored. After selecting, the tutorial
	/// moves to Purchase if the skill is not bought and to Equip otherwise, overwriting the Select
	/// step that OnClickedEmptySpace just set.
	/// </summary>
	public void OnClickedInvenSkill( Const.SkillType skillType )
	{
		if( true == IsTutorial() && skillType != TutorialSkillType )
		{
			return;
		}

		OnClickedEmptySpace();
		SelectSkillInfo( skillType );

		if( true == IsTutorial() && m_csvSkillInfo.skillType == ( int )TutorialSkillType )
		{
			CSVSkillInfo csv;
			Const.InvenSkillStatus status = UserData.Inst.GetInvenSkillStatus( ( Const.SkillType )m_csvSkillInfo.skillType, out csv );
			if( status == Const.InvenSkillStatus.NoPurchased )
			{
				SetTutorialStep( TutorialStep.Purchase );
			}
			else
			{
				SetTutorialStep( TutorialStep.Equip );
			}
		}
	}

	/// <summary>
	/// Clears the selection, selection mode and overlay. In the tutorial this resets the step to
	/// Select, so each handler that calls it before reselecting must set a later step again.
	/// </summary>
	public void OnClickedEmptySpace()
	{
		m_goSkillInfo.SetActive( false );
		m_csvSkillInfo = null;
		m_selectingSkillSlot = false;
		m_goFocusSkillSlot.SetActive( false );

		if( true == IsTutorial() )
		{
			SetTutorialStep( TutorialStep.Select );
		}
	}

	/// <summary>
	/// Level-up and purchase share one path because GetPurchaseCSV returns level 1 for an unbought
	/// skill and the next level otherwise.
	/// </summary>
	public void OnClickedLevelUp()
	{
		OnClickedPurchase();
	}

	private static void OnCallbackGotoShop( int ret )
	{
		// Only a return value of 2 from the notice opens the shop; any other value does nothing.
		if( ret == 2 )
		{
			LobbyStage.Inst.SetPage( LobbyStage.Page.Shop );
		}
	}

	private static void OnCallbackGotoChapter( int ret )
	{
		// Only a return value of 0 opens the chapter page.
		if( ret == 0 )
		{
			LobbyStage.Inst.SetPage( LobbyStage.Page.Chapter );
		}
	}

	/// <summary>
	/// Buys the row GetPurchaseCSV gives for the selection. When its price exceeds the coin count,
	/// only a yes/no notice appears and nothing changes. Otherwise the purchase is made, the first
	/// slot holding this skill type and its cell are redrawn with the new level, and the skill is
	/// reselected so the panel shows the next price.
	/// </summary>
	public void OnClickedPurchase()
	{
		if( null == m_csvSkillInfo )
		{
			Debug.LogError( "[PageSkill] Invalid m_csvSkillInfo" );
			return;
		}
		CSVSkillInfo csv = GetPurchaseCSV( m_csvSkillInfo );

		if( csv.price > UserData.Inst.coin )
		{
			PopupManager.Inst.AddNoticeSimple( Notice.Type.YesNo, 14, OnCallbackGotoShop, false );
			return;
		}

		UserData.Inst.PurchaseSkill( csv );
		m_isModified = true;

		// Update skillSlot icon, level
		for( int i = 0; i < 3; ++i )
		{
			CSVSkillInfo csvSlot = UserData.Inst.GetSkillSlot( i );
			if( null == csvSlot )
			{
				continue;
			}

			if( csvSlot.skillType == m_csvSkillInfo.skillType )
			{
				int stageNum = ( int )Const.Inst.GetSystemValue( CSVSystemValue.Key.UnlockStageSkillSlot0 + i );
				m_goSkillSlotList[ i ].Init( Const.SkillSlotStatus.Equipped, csv, stageNum, i, this );
				m_goFocusSkillSlotList[ i ].Init( Const.SkillSlotStatus.Equipped, csv, stageNum, i, this );
				break;
			}
		}

		// Update inven Status, level
		UpdateInvenSkillUI( ( Const.SkillType )csv.skillType );
		// Clearing before reselecting also puts the tutorial back at Select, which the check below
		// moves on to Equip.
		OnClickedEmptySpace();

		// Update skillInfo
		SelectSkillInfo( ( Const.SkillType )csv.skillType );

		if( true == IsTutorial() && csv.skillType == ( int )TutorialSkillType )
		{
			SetTutorialStep( TutorialStep.Equip );
		}
	}

	private IEnumerator ShowTutorialCompletePopup()
	{
		// Waits 0.7 seconds; leaving the page in that time cancels the popup through StopCoroutine
		// in SetPageMyself.
		yield return new WaitForSeconds( 0.7f );
		PopupManager.Inst.AddPopup( new TutorialGameParam( PopupManager.PopupType.TutorialGame, TextKey_TutorialSkillEquipComplete, TutorialGamePopup.Status.Good, OnCallbackGotoChapter ), false );
	}

	/// <summary>
	/// Turns on selection mode, then equips straight into the first slot that is empty in UserData
	/// and drawn as Open. For the tutorial skill this ends the tutorial: it schedules the
	/// completion popup, hides all indicators, sets showTutorialSkillEquip and saves userStuff.
	/// </summary>
	public void OnClickedEquip()
	{
		if( null == m_csvSkillInfo )
		{
			Debug.LogError( "[PageSkill] Invalid m_csvSkillInfo" );
			return;
		}

		// equip when empty skillslot is existed
		m_selectingSkillSlot = true;
		for( int i = 0; i < 3; ++i )
		{
			CSVSkillInfo csv = UserData.Inst.GetSkillSlot( i );
			if( null == csv && m_goSkillSlotList[ i ].status == Const.SkillSlotStatus.Open )
			{
				OnClickedSkillSlot( i );

				// m_csvSkillInfo still holds the same skill here because OnClickedSkillSlot
				// reselects it before returning.
				if( true == IsTutorial() && m_csvSkillInfo.skillType == ( int )TutorialSkillType )
				{
					StartCoroutine( "ShowTutorialCompletePopup" );
					ResetTutorialStep();
					UserData.Inst.userStuff.showTutorialSkillEquip = true;
					UserData.Inst.userStuff.Save();
				}

				return;
			}
		}

		// equip when it needs to select from skillslot
		m_goFocusSkillSlot.SetActive( true );
		for( int i = 0; i < 3; ++i )
		{
			if( m_goFocusSkillSlotList[ i ].status != Const.SkillSlotStatus.Locked )
			{
				m_goFocusSkillSlotList[ i ].gameObject.SetActive( true );
			}
			else
			{
				m_goFocusSkillSlotList[ i ].gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Empties the first slot holding the selected skill type, redraws it as Open and refreshes the
	/// cell; the selection is cleared even when no slot held the skill.
	/// </summary>
	public void OnClickedUnequip()
	{
		if( null == m_csvSkillInfo )
		{
			Debug.LogError( "[PageSkill] Invalid m_csvSkillInfo" );
			return;
		}

		// Unequip skill to skill slot
		for( int i = 0; i < 3; ++i )
		{
			CSVSkillInfo csv = UserData.Inst.GetSkillSlot( i );
			if( null == csv )
			{
				continue;
			}

			if( csv.skillType == m_csvSkillInfo.skillType )
			{
				UserData.Inst.ResetSkillSlot( i );
				m_isModified = true;
				
				// SkillSlot
				int stageNum = ( int )Const.Inst.GetSystemValue( CSVSystemValue.Key.UnlockStageSkillSlot0 + i );
				m_goSkillSlotList[ i ].Init( Const.SkillSlotStatus.Open, null, stageNum, i, this );
				m_goFocusSkillSlotList[ i ].Init( Const.SkillSlotStatus.Open, null, stageNum, i, this );

				// Update skill status in inven
				UpdateInvenSkillUI( ( Const.SkillType )m_csvSkillInfo.skillType );

				break;
			}
		}

		OnClickedEmptySpace();
	}
	#endregion

	/// <summary>
	/// Reloads status and row for the type and reinitialises the first pooled cell with the same
	/// skill type.
	/// </summary>
	private void UpdateInvenSkillUI( Const.SkillType skillType )
	{
		CSVSkillInfo csv;
		Const.InvenSkillStatus status = UserData.Inst.GetInvenSkillStatus( skillType, out csv );

		for( int i = 0; i < m_invenSkill.Count; ++i )
		{
			if( m_invenSkill[ i ].csv.skillType == csv.skillType )
			{
				m_invenSkill[ i ].Init( status, csv, this );
				break;
			}
		}
	}

	#region Tutorial

	/// <summary>
	/// When UserData allows the equip tutorial, shows its start popup and the Select step;
	/// otherwise the step becomes None so IsTutorial returns false.
	/// </summary>
	private void CheckTutorialSkill()
	{
		if( UserData.Inst.IsEnableTutorialSkillEquip() == true )
		{
			PopupManager.Inst.AddPopup( new TutorialGameParam( PopupManager.PopupType.TutorialGame, TextKey_TutorialSkillEquipStart, TutorialGamePopup.Status.Normal, null ), false );
			SetTutorialStep( TutorialStep.Select );
		}
		else
		{
			ResetTutorialStep();
		}
	}

	/// <summary>
	/// Activates only the indicator whose index equals the step.
	/// </summary>
	private void SetTutorialStep( TutorialStep step )
	{
		m_tutorialStep = step;
		for( int i = 0; i < ( int )TutorialStep.Max; ++i )
		{
			m_goSkillTutorialStep[ i ].SetActive( ( int )step == i );
		}
	}

	private void ResetTutorialStep()
	{
		m_tutorialStep = TutorialStep.None;
		for( int i = 0; i < ( int )TutorialStep.Max; ++i )
		{
			m_goSkillTutorialStep[ i ].SetActive( false );
		}
	}

	private bool IsTutorial()
	{
		return ( m_tutorialStep != TutorialStep.None );
	}
	
	#endregion
}
