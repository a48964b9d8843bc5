/*
 * Lazily created singleton that holds the game's version numbers and formats them for display and
 * comparison. ShowVersion prints MajorVersion followed by BinaryVersion split into two two-digit
 * parts, and on non-release servers it also appends the QA number and the server name. VersionNum
 * packs all three numbers into one int.
 */
using System;
using UnityEngine;

/// <summary>
/// 버전.
/// </summary>
public class Version
{
    #region Sigleton pattern
    static Version m_inst = null;
    public static Version Inst
    {
        get
        {
            if (m_inst == null)
            {
                m_inst = new Version();
            }
            return m_inst;
        }
    }
    /// <summary>
    /// Release drops the instance, so the next Inst access builds a fresh one with the field
    /// defaults.
    /// </summary>
    public static void Release()
    {
        m_inst = null;
    }
    #endregion

    // 테스트 버전
    public int QA_TestVersion = 0;

    public string ShowVersion { get {
            if (NetworkManager.Inst.ServerType == NetworkManager.GameServerType.Release)
            {
                // Major 1 and binary 105 give 1.01.05, since 105/100 is 1 and 105%100 is 5.
                return string.Format("{0}.{1:00}.{2:00}", MajorVersion, BinaryVersion/100, BinaryVersion%100);
            }
        return string.Format("{0}.{1:00}.{2:00}_{3:00}_{4}", MajorVersion, BinaryVersion/100, BinaryVersion%100, QA_TestVersion, NetworkManager.Inst.ServerName);
        } }

    // MajorVersion.BinaryVersion 으로 표시됨 (출시판이 1.00)
    // 큰 업데이트가 있으면 MajorVersion 를 ++
    // 그 외에는 BinaryVersion ++
    public int MajorVersion = 1;
    public int BinaryVersion = 105;
    /// <summary>
    /// The defaults give ((1*10000)+105)*100+0 = 1010500. The parts do not overlap only while
    /// BinaryVersion stays below 10000 and QA_TestVersion below 100.
    /// </summary>
    public int VersionNum { get { return ((MajorVersion * 10000) + BinaryVersion) * 100 + QA_TestVersion; } } // 자리수 만들려고..

    // 관리자용(디버그창과 로그인 파라메터에 사용)
    public static string DeviceName_Android = "Android";
    public static string DeviceName_iOS = "iOS";
    public static string DeviceName_Windows = "Windows";
}
