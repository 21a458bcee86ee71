using UnityEngine;

/// <summary>
/// 多语言：中文版按系统语言判断，文本按 id 从 language.json 的列表取
/// </summary>
public static class LanguageSys
{
    public static bool isChineseVersion;

    /// <summary>
    /// 系统语言是中文就是中文版，结果存到 isChineseVersion
    /// </summary>
    public static bool CheckAndSetUserLanguageBool()
    {
        SystemLanguage lg = Application.systemLanguage;
        isChineseVersion = lg == SystemLanguage.Chinese || lg == SystemLanguage.ChineseSimplified || lg == SystemLanguage.ChineseTraditional;
        return isChineseVersion;
    }

    /// <summary>
    /// id 就是列表下标
    /// </summary>
    public static string GetLanguage(int id)
    {
        Language lg = SingLeton<MainData>.Instance.languages_list[id];
        return isChineseVersion ? lg.Chinese : lg.English;
    }
}
