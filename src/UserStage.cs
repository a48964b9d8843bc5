/*
 * Keeps the player's per-stage results in a dictionary keyed by stage number and tracks which
 * entries still need sending to the server. UpdateGamePoint only ever raises points and marks the
 * entry it changes as modified. SaveToServer packs up to 50 modified entries into a post, and
 * SaveResultFromServer clears the flag on the stages the server confirms. Save and Load mirror the
 * dictionary to SecurityPlayerPrefs under indexed keys, and AddFromServer merges server records
 * through the same higher-score rule.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 유저 스테이지 데이터
/// </summary>
public class UserStage
{
    private string debugName = "UserStage";

    /// <summary>
    /// Each value's stageNum equals its key, since every insertion here uses the stage number for
    /// both.
    /// </summary>
    private Dictionary<int, StageData> m_stageData = new Dictionary<int, StageData>();
    public Dictionary<int, StageData> stageData { get { return m_stageData; } }

    /// <summary>
    /// 수정된 데이터가 있는지
    /// </summary>
    public bool isModified
    {
        // True as soon as any entry is flagged; an empty dictionary gives false.
        get
        {
            foreach (var item in m_stageData)
            {
                if(item.Value.isModified)
                    return true;
            }
            return false;
        }
    }

    #region Server Packet

    /// <summary>
    /// 서버로의 저장이 성공적으로 끝났을 경우 회신(단, 하나라도 실패하면 오지 않음)
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public bool SaveResultFromServer(XmlNode node)
    {
        if (node == null)
			{
            Debug.LogError("[UserStage] SaveResultFromServer node = null");
            return false;
			}
        // The server confirms stages in the num attribute, unlike the no attribute that
        // AddFromServer reads. Stage numbers not held locally are skipped.
        XmlNodeList nodeList = node.SelectNodes("stage");
        foreach (XmlNode nodeStage in nodeList)
			{
            int stageNum = nodeStage.GetAttrValue("num").ToInt();
            StageData stageData;
            if (m_stageData.TryGetValue(stageNum, out stageData))
            {
                stageData.isModified = false; // Modified = false
            }
        }
        // Returns true even when the node holds no stage elements.
        return true;
    }

    /// <summary>
    /// 수정된 데이터들 Modified = false 셋팅
    /// </summary>
    public void SetModifiedFalse()
    {
        foreach (var item in m_stageData)
            item.Value.isModified = false;
    }

    /// <summary>
    /// 수정된 데이터들 Modified = true 셋팅(강제로 저장시키기)
    /// </summary>
    public void SetModified()
    {
        foreach (var item in m_stageData)
            item.Value.isModified = true;
    }

    /// <summary>
    /// 리셋
    /// </summary>
    public void Reset()
    {
        // The dictionary is already empty when SetModifiedFalse runs, and nothing is written to
        // prefs, so Save must run for the reset to persist.
        m_stageData.Clear();
        SetModifiedFalse();
    }
    #endregion

    #region Save/Load

    /// <summary>
    /// 로컬에 저장
    /// </summary>
    public void Save()
    {
        int i = 0;
        // The count is written first so Load knows how many indexed slots to read. Slots from an
        // earlier, longer save stay in prefs but are never read.
        SecurityPlayerPrefs.SetInt("StageData_Count", m_stageData.Count);
        foreach (var item in m_stageData)
        {
            // Slots are numbered by enumeration order, not by stage, and padded to three digits:
            // slot 7 is StageData_StageNum007 and slot 1234 is StageData_StageNum1234.
            SecurityPlayerPrefs.SetInt(string.Format("StageData_StageNum{0:000}", i), item.Value.stageNum);
            SecurityPlayerPrefs.SetInt(string.Format("StageData_Point{0:000}", i), item.Value.gamePoint);
            SecurityPlayerPrefs.SetInt(string.Format("StageData_Modified{0:000}", i), item.Value.isModified ? 1 : 0);
            i++;
        }
    }

    /// <summary>
    /// 로컬에서 로드
    /// </summary>
    public void Load()
    {
        // Load merges into the current dictionary instead of clearing it, so entries absent from
        // prefs stay.
        int count = SecurityPlayerPrefs.GetInt("StageData_Count", 0);
        for ( int i = 0; i<count; i++)
        {
            int stageNum = SecurityPlayerPrefs.GetInt(string.Format("StageData_StageNum{0:000}", i), 0);
            // A stage number of 0 marks an empty or missing slot, so that slot is skipped.
            if (stageNum == 0)
            {
                continue;
            }
            int point = SecurityPlayerPrefs.GetInt(string.Format("StageData_Point{0:000}", i), 0);
            // Only a stored 1 reads as modified; any other value gives false.
            bool modified = SecurityPlayerPrefs.GetInt(string.Format("StageData_Modified{0:000}", i), 0) == 1 ? true : false;
            if (m_stageData.ContainsKey(stageNum))
            {
                // A stage already held is overwritten with the stored values, even if its current
                // points are higher.
                m_stageData[stageNum].Set(stageNum, point, modified);
            }
            else
            {
                StageData stage = new StageData();
                stage.Set(stageNum, point, modified);
                m_stageData.Add(stageNum, stage);
            }
        }
    }

    /// <summary>
    /// 복사(테스트 용도)
    /// </summary>
    /// <param name="data"></param>
    public void Copy(UserStage data)
    {
        m_stageData.Clear();
        foreach (var item in data.stageData.Keys)
        {
            StageData sdata = data.stageData[item];
            // The same StageData objects are added, so both UserStage instances share them and a
            // change made through one shows in the other.
            m_stageData.Add(item, sdata);
        }

        UserData.Inst.UpdateClearStageNum();
    }
    #endregion

    #region Server Data

    /// <summary>
    /// 서버로부터 스테이지 정보 넣기 (기존 정보는 삭제되지 않음)
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public bool AddFromServer(XmlNode node)
    {
        if (node == null)
        {
            Debug.LogError("[UserStage] AddFromServer node = null");
            return false;
        }
        // Returns false when there is no stage_list child; a present but empty list still returns
        // true.
        XmlNode nodeList = node.SelectSingleNode("stage_list");
        if (nodeList != null)
        {
            XmlNodeList listStage = nodeList.SelectNodes("stage");
            foreach (XmlNode node_stage in listStage)
            {
                int stageNum = node_stage.GetAttrValue("no").ToInt();
                int point = node_stage.GetAttrValue("p").ToInt();
                // Because this goes through UpdateGamePoint, a server score replaces the local one
                // only when it is higher. New or raised entries come out marked modified.
                UpdateGamePoint(stageNum, point);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 서버에게 보낼 때
    /// </summary>
    /// <param name="message"></param>
    public void SaveToServer(Post message)
    {
        List<StageData> list = new List<StageData>();
        // Dictionary enumeration order decides which 50 modified entries are picked, and the rest
        // stay flagged for a later call.
        foreach ( var item in m_stageData.Keys)
        {
            StageData data = m_stageData[item];
            if (data.isModified)
            {
                list.Add(data);
                if (list.Count >= 50) // 최대 50개까지만.
                    break;
            }
        }

        // 50개 초과시 50개만
        if (list.Count > 0)
        {
            Debug.Log("[SaveToServer] UserStage.StageData!!");
            // Fields are stagecount followed by pairs: two entries give s_no[0], s_p[0], s_no[1]
            // and s_p[1]. Flags are not cleared here but when SaveResultFromServer confirms the
            // stages.
            message.AddField("stagecount", list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                message.AddField(string.Format("s_no[{0}]", i), list[i].stageNum);
                message.AddField(string.Format("s_p[{0}]", i), list[i].gamePoint);
            }
        }
        else
        {
            // stagecount 0 is still sent when nothing is modified.
            message.AddField("stagecount", 0);
        }
    }

    #endregion

    /// <summary>
    /// 스테이지데이터 가져오기
    /// </summary>
    /// <param name="stageNum"></param>
    /// <returns></returns>
    public StageData GetStageData(int stageNum)
    {
        StageData data = null;
        // Returns null for a stage number that is not held.
        m_stageData.TryGetValue(stageNum, out data);
        return data;
    }

    /// <summary>
    /// 포인트 업데이트(higher)
    /// </summary>
    /// <param name="stageNum"></param>
    /// <param name="gamePoint"></param>
    public void UpdateGamePoint(int stageNum, int gamePoint)
    {
        StageData data;
        if (m_stageData.TryGetValue(stageNum, out data))
        {
            // Equal or lower points are ignored and leave the modified flag as it was.
            if (gamePoint > data.gamePoint)
                data.Set(stageNum, gamePoint, true);
        }
        else
        {
            // A stage not yet held is always added and flagged, even with 0 points.
            StageData nData = new StageData();
            nData.Set(stageNum, gamePoint, true);
            m_stageData.Add(stageNum, nData);
        }
    }

    /// <summary>
    /// 스테이지의 평균 별개수 알기
    /// </summary>
    /// <returns></returns>
    public int GetAverageStar()
    {
        int count = 0;
        int sumStar = 0;
        foreach (var item in m_stageData)
        {
            StageData stageData = item.Value;
            sumStar += stageData.starCount;
            count++;
        }

        if (count == 0)
            return 0;

        // The average is scaled by 10 with integer division and then bucketed. Stars 3, 2 and 2
        // give 70/3 = 23, so 3; all stages at 3 stars give 30, so 5. A result below 10 or above 30
        // returns 0.
        int result = sumStar * 10 / count;
        if (result >= 10 && result < 15) { return 1;
        } else if (result >= 15 && result < 20){ return 2;
        } else if (result >= 20 && result < 25){ return 3;
        } else if (result >= 25 && result < 30){ return 4;
        } else if (result == 30) { return 5;
        }
        return 0;
    }

    /// <summary>
    /// 클리어한 스테이지 중 제일 숫자가 큰 스테이지 번호 반환
    /// </summary>
    /// <returns></returns>
    public int GetStageNumMax()
    {
        int stageNumMax = 0;
        foreach (var item in m_stageData)
        {
            // Returns 0 when the dictionary is empty.
            stageNumMax = Mathf.Max(stageNumMax, item.Value.stageNum);
        }
        return stageNumMax;
    }

    /// <summary>
    /// 수정된 스테이지의 개수 알기
    /// </summary>
    public int GetModifiedCount()
    {
        int count = 0;
        foreach (var item in m_stageData)
        {
            if (item.Value.isModified)
                count++;
        }
        return count;
    }

    #region Debug

    /// <summary>
    /// 테스트 용도 (클리어한 스테이지 변경)
    /// </summary>
    /// <param name="stageNum"></param>
    public void TestChangeClearStageNum(int stageNum)
    {
        // 지워야 할 것들
        List<int> removeList = new List<int>();
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        foreach (var item in m_stageData)
        {
            if (item.Key > stageNum)
                removeList.Add(item.Key);
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            m_stageData.Remove(removeList[i]);
        }
        // Ensures stages 1 through stageNum exist. For stageNum 3, any missing stage among 1, 2
        // and 3 is created at 0 points, while existing ones keep their points because 0 is not
        // higher.
        for (int i = 0; i < stageNum; i++)
        {
            UpdateGamePoint(i + 1, 0);
        }
    }
    #endregion
}
