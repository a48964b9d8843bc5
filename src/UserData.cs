using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The player's own data: coins, owned skills and their levels, the three skill slots, the
/// cleared stages (UserStage), the client flags (UserStuff), and the Facebook account and
/// friends. It is kept in SecurityPlayerPrefs and sent to the game server.
/// </summary>
public class UserData
{
	private static UserData m_inst = null;
	public static UserData Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new UserData();
			}
			return m_inst;
		}
	}

	private int m_coin;
	public int coin { get { return m_coin; } set { m_coin = value; isModifiedNormal = true; } }

	// skill type -> owned level (0 = not owned)
	private Dictionary<int, int> m_skillLevel = new Dictionary<int, int>();
	// skill type in each slot (0 = empty)
	private int[] m_skillSlot = new int[3];

	private int m_clearStageNum;
	public int clearStageNum { get { return m_clearStageNum; } }

	/// <summary>
	/// Set by a change of coins, skills or slots; cleared once the server has the change.
	/// </summary>
	public bool isModifiedNormal;

	private UserStuff m_userStuff = new UserStuff();
	private UserStage m_userStage = new UserStage();
	public UserStuff userStuff { get { return m_userStuff; } }
	public UserStage userStage { get { return m_userStage; } }

	private UserAccount m_account = new UserAccount();
	private UserFriend m_friend = new UserFriend();
	public UserAccount account { get { return m_account; } }
	public UserFriend friend { get { return m_friend; } }

	public bool isFacebookId { get { return string.IsNullOrEmpty(m_account.facebookUniqueID) == false; } }

	#region Skill

	public CSVSkillInfo GetSkillInfo(int skillType, int level)
	{
		foreach (var pair in CSVManager.Inst.skillInfo)
		{
			if (pair.Value.skillType == skillType && pair.Value.level == level)
			{
				return pair.Value;
			}
		}
		return null;
	}

	int GetSkillLevel(int skillType)
	{
		int level;
		m_skillLevel.TryGetValue(skillType, out level);
		return level;
	}

	/// <summary>
	/// A slot opens once its unlock stage is cleared; an open slot holding a skill is Equipped
	/// with that skill's owned row.
	/// </summary>
	public Const.SkillSlotStatus GetSkillSlotStatus(int index, int unlockStageNum, out CSVSkillInfo csv)
	{
		csv = null;
		if (m_clearStageNum < unlockStageNum)
		{
			return Const.SkillSlotStatus.Locked;
		}

		csv = GetSkillSlot(index);
		return (csv == null) ? Const.SkillSlotStatus.Open : Const.SkillSlotStatus.Equipped;
	}

	public Const.InvenSkillStatus GetInvenSkillStatus(Const.SkillType skillType, out CSVSkillInfo csv)
	{
		csv = GetSkillInfo((int)skillType, 1);
		if (csv == null)
		{
			return Const.InvenSkillStatus.Empty;
		}
		if (m_clearStageNum < csv.openStageNum)
		{
			return Const.InvenSkillStatus.Locked;
		}

		int level = GetSkillLevel((int)skillType);
		if (level == 0)
		{
			return Const.InvenSkillStatus.NoPurchased;
		}

		csv = GetSkillInfo((int)skillType, level);
		bool equip = System.Array.IndexOf(m_skillSlot, (int)skillType) >= 0;
		if (csv.level == csv.levelMax)
		{
			return equip ? Const.InvenSkillStatus.LevelMaxAndEquip : Const.InvenSkillStatus.LevelMaxAndUnequip;
		}
		return equip ? Const.InvenSkillStatus.LevelUpAndEquip : Const.InvenSkillStatus.LevelUpAndUnequip;
	}

	public CSVSkillInfo GetSkillSlot(int index)
	{
		if (m_skillSlot[index] == 0)
		{
			return null;
		}
		return GetSkillInfo(m_skillSlot[index], GetSkillLevel(m_skillSlot[index]));
	}

	public void SetSkillSlot(int index, CSVSkillInfo csv)
	{
		m_skillSlot[index] = csv.skillType;
		isModifiedNormal = true;
	}

	public void ResetSkillSlot(int index)
	{
		m_skillSlot[index] = 0;
		isModifiedNormal = true;
	}

	/// <summary>
	/// Pays csv.price and makes csv the owned level; a slot holding the skill shows the new level.
	/// </summary>
	public void PurchaseSkill(CSVSkillInfo csv)
	{
		m_coin -= csv.price;
		m_skillLevel[csv.skillType] = csv.level;
		isModifiedNormal = true;
	}

	public bool IsEnableTutorialSkillEquip()
	{
		CSVSkillInfo csv;
		Const.InvenSkillStatus status = GetInvenSkillStatus(Const.SkillType.MultiShot, out csv);
		return m_userStuff.showTutorialSkillEquip == false && status != Const.InvenSkillStatus.Locked && status != Const.InvenSkillStatus.Empty;
	}

	#endregion

	public void UpdateClearStageNum()
	{
		m_clearStageNum = m_userStage.GetStageNumMax();
	}

	#region Save/Load

	public void Load()
	{
		m_coin = SecurityPlayerPrefs.GetInt("UserCoin", (int)Const.Inst.GetSystemValue(CSVSystemValue.Key.StartCoin));
		m_skillLevel.Clear();
		foreach (var pair in CSVManager.Inst.skillInfo)
		{
			int skillType = pair.Value.skillType;
			if (skillType != (int)Const.SkillType.None && m_skillLevel.ContainsKey(skillType) == false)
			{
				m_skillLevel[skillType] = SecurityPlayerPrefs.GetInt(string.Format("UserSkill{0:000}", skillType), 0);
			}
		}
		for (int i = 0; i < m_skillSlot.Length; ++i)
		{
			m_skillSlot[i] = SecurityPlayerPrefs.GetInt(string.Format("UserSkillSlot{0}", i), 0);
		}

		m_userStuff.Load();
		m_userStage.Load();
		UpdateClearStageNum();
	}

	public void Save()
	{
		SecurityPlayerPrefs.SetInt("UserCoin", m_coin);
		foreach (var pair in m_skillLevel)
		{
			SecurityPlayerPrefs.SetInt(string.Format("UserSkill{0:000}", pair.Key), pair.Value);
		}
		for (int i = 0; i < m_skillSlot.Length; ++i)
		{
			SecurityPlayerPrefs.SetInt(string.Format("UserSkillSlot{0}", i), m_skillSlot[i]);
		}

		m_userStuff.Save();
		m_userStage.Save();
	}

	string GetPlayerId()
	{
		return isFacebookId ? m_account.facebookUniqueID : "guest";
	}

	/// <summary>
	/// Sends coins, skills and the modified stages; force sends every stage again.
	/// </summary>
	public void SaveToServer(bool force)
	{
		if (force == true)
		{
			m_userStage.SetModified();
		}

		Post post = new Post("save");
		post.AddField("id", GetPlayerId());
		post.AddField("coin", m_coin);
		foreach (var pair in m_skillLevel)
		{
			post.AddField(string.Format("skill[{0}]", pair.Key), pair.Value);
		}
		for (int i = 0; i < m_skillSlot.Length; ++i)
		{
			post.AddField(string.Format("slot[{0}]", i), m_skillSlot[i]);
		}
		m_userStage.SaveToServer(post);

		NetworkManager.Inst.Send(post, OnSaveToServer);
	}

	void OnSaveToServer(XmlNode node)
	{
		if (m_userStage.SaveResultFromServer(node) == true)
		{
			isModifiedNormal = false;
			m_userStage.Save();
		}
	}

	/// <summary>
	/// Adds the stages that the server keeps for the player.
	/// </summary>
	public void LoadFromServer()
	{
		Post post = new Post("load");
		post.AddField("id", GetPlayerId());
		NetworkManager.Inst.Send(post, OnLoadFromServer);
	}

	void OnLoadFromServer(XmlNode node)
	{
		if (m_userStage.AddFromServer(node) == true)
		{
			UpdateClearStageNum();
			m_userStage.Save();
		}
	}

	#endregion

	#region Facebook

	private string m_facebookName = string.Empty;
	public string facebookName { get { return m_facebookName; } }

	public void SetFacebookName(string name)
	{
		m_facebookName = name;
	}

	/// <summary>
	/// Keeps the loaded friends (null when there are none) and the time they were loaded.
	/// </summary>
	public void SetFacebookFriend(List<FriendInfo> list)
	{
		m_friend.list = list;
		m_userStuff.facebookLoadFriendTime = Help.GetUnixTimeNow();
		m_userStuff.Save();
	}

	#endregion
}

/// <summary>
/// The signed-in Facebook account and its profile picture, loaded on request.
/// </summary>
public class UserAccount
{
	private Texture2D m_profile;
	private WWW m_www;
	private string m_profileId;

	public string facebookUniqueID { get { return FacebookManager.Inst.facebookUniqueId; } }

	/// <summary>
	/// Null until the picture of the signed-in id has arrived.
	/// </summary>
	public Texture2D profile
	{
		get
		{
			if (m_profileId != facebookUniqueID)
			{
				return null;
			}
			if (m_www != null && m_www.isDone)
			{
				if (m_www.error == null)
				{
					m_profile = m_www.texture;
				}
				m_www = null;
			}
			return m_profile;
		}
	}

	public void LoadFacebookProfile()
	{
		if (m_profileId == facebookUniqueID && (m_www != null || m_profile != null))
		{
			return;
		}
		m_profileId = facebookUniqueID;
		m_profile = null;
		m_www = new WWW(FacebookManager.Inst.GetProfileUrl(m_profileId));
	}
}

/// <summary>
/// The Facebook friends and their profile pictures, each loaded once on request.
/// </summary>
public class UserFriend
{
	public List<FriendInfo> list;
	private Dictionary<string, WWW> m_request = new Dictionary<string, WWW>();
	private Dictionary<string, Texture2D> m_texture = new Dictionary<string, Texture2D>();

	public Texture2D GetProfileTexture(string id)
	{
		WWW www;
		if (m_request.TryGetValue(id, out www) && www.isDone)
		{
			m_request.Remove(id);
			if (www.error == null)
			{
				m_texture[id] = www.texture;
			}
		}

		Texture2D tex;
		m_texture.TryGetValue(id, out tex);
		return tex;
	}

	public void RequestProfileTexture(string id)
	{
		if (m_request.ContainsKey(id) || m_texture.ContainsKey(id))
		{
			return;
		}
		m_request.Add(id, new WWW(FacebookManager.Inst.GetProfileUrl(id)));
	}
}
